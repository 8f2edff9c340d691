// Stand-in for the Facebook SDK (Facebook.Unity): the answer to a Graph API call.
namespace Facebook.Unity
{
	public interface IGraphResult : IResult
	{
	}
}
