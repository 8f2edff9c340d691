using UnityEngine;

/// <summary>
/// Base of one element of a scroll list, showing its data.
/// </summary>
public class MLPUIScrollElementController<T> : MonoBehaviour where T : MLPUIScrollElementData
{
	public T Data;

	public virtual void Init(T data)
	{
		Data = data;
	}
}
