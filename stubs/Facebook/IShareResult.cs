// Stand-in for the Facebook SDK (Facebook.Unity): the answer to a share.
namespace Facebook.Unity
{
	public interface IShareResult : IResult
	{
	}
}
