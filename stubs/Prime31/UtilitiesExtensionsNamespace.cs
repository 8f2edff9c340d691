// Stand-in for Prime31's utilities (P31.Utilities.Extensions): the scripts import the namespace and use none of its types.
namespace P31.Utilities.Extensions
{
	/// <summary>Gives the namespace a type so that the scripts' imports resolve.</summary>
	internal static class UtilitiesExtensionsNamespace
	{
	}
}
