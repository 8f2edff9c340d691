/// <summary>
/// When a combined map element plays its animation, relative to the element it is combined with.
/// </summary>
public enum AnimationCombinedType
{
	SameTime,
	Delayed,
	Percentaje,
	End
}
