// Stand-in for the Facebook SDK (Facebook.Unity): the HTTP method of a Graph API call.
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
