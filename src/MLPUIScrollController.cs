using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the scroll lists: loads its data, then fills its content with one element, made from the
/// element prefab, for each data item.
/// </summary>
public class MLPUIScrollController<TData, TElement> : MonoBehaviour
	where TData : MLPUIScrollElementData
	where TElement : MLPUIScrollElementController<TData>
{
	#region Variables

	public ScrollRect Scroll;
	public RectTransform Content;
	public TElement ElementPrefab;
	public bool InverseFillScroll;

	public List<TData> Data;

	#endregion

	#region Unity

	protected virtual void OnEnable()
	{
		Singleton<GM3OrientationManager>.Instance.OnOrientationChanged += HandleOnOrientationChanged;
	}

	protected virtual void OnDisable()
	{
		if (Singleton<GM3OrientationManager>.Instance != null)
		{
			Singleton<GM3OrientationManager>.Instance.OnOrientationChanged -= HandleOnOrientationChanged;
		}
	}

	#endregion

	#region Init

	public virtual void Init()
	{
		Init(null);
	}

	/// <summary>
	/// Cleans the list, loads the data and fills the list again. A null prefab keeps the one set.
	/// </summary>
	public virtual void Init(TElement elementPrefab)
	{
		if (elementPrefab != null)
		{
			ElementPrefab = elementPrefab;
		}

		CleanScroll();
		LoadData();
		FillScroll();
		ResetScrollPosition();
	}

	#endregion

	#region Data

	public virtual void LoadData()
	{
		Data = new List<TData>();
	}

	public virtual void FillScroll()
	{
		if (Data == null)
		{
			return;
		}

		if (InverseFillScroll)
		{
			for (int i = Data.Count - 1; i >= 0; i--)
			{
				Data[i].ElementIndex = i;
				CreateNewElement(Data[i], true, Content);
			}
		}
		else
		{
			for (int i = 0, max = Data.Count; i < max; i++)
			{
				Data[i].ElementIndex = i;
				CreateNewElement(Data[i], true, Content);
			}
		}
	}

	#endregion

	#region Elements

	protected virtual TElement CreateNewElement(TData data, bool active, Transform parent)
	{
		return CreateNewElement(data, active, parent, ElementPrefab);
	}

	/// <summary>
	/// Makes one element from the prefab under the parent and shows the data in it.
	/// </summary>
	protected virtual TElement CreateNewElement(TData data, bool active, Transform parent, TElement prefab)
	{
		TElement element = null;

		if (prefab != null)
		{
			element = Instantiate(prefab);
			element.transform.SetParent(parent, false);
			element.transform.localScale = Vector3.one;
			element.Init(data);
			element.gameObject.SetActive(active);
		}
		else
		{
			Debug.LogWarning("[MLPUIScrollController] No element prefab to show " + data);
		}

		return element;
	}

	/// <summary>
	/// Destroys every element of the list.
	/// </summary>
	public virtual void CleanScroll()
	{
		if (Content != null)
		{
			for (int i = Content.childCount - 1; i >= 0; i--)
			{
				Transform child = Content.GetChild(i);
				child.SetParent(null);
				Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Moves the list back to its start (top, left).
	/// </summary>
	public virtual void ResetScrollPosition()
	{
		if (Scroll != null)
		{
			Scroll.horizontalNormalizedPosition = 0f;
			Scroll.verticalNormalizedPosition = 1f;
		}
	}

	#endregion

	#region Handlers

	/// <summary>
	/// The elements are made again for the new orientation.
	/// </summary>
	protected virtual void HandleOnOrientationChanged(GM3ScreenOrientation newOrientation)
	{
		CleanScroll();
		FillScroll();
	}

	#endregion
}
