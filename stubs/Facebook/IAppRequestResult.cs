// Stand-in for the Facebook SDK (Facebook.Unity): the answer to an app request.
namespace Facebook.Unity
{
	public interface IAppRequestResult : IResult
	{
	}
}
