// Stand-in for the HOTween tweening library (HOTween): the scripts import the namespace and use none of its types.
namespace HOTween
{
	/// <summary>Gives the namespace a type so that the scripts' imports resolve.</summary>
	internal static class HOTweenNamespace
	{
	}
}
