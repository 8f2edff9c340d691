// Stand-in for the Facebook SDK (Facebook.Unity): an answer, carrying its JSON object or an error.
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	internal class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		private readonly string error;
		private readonly IDictionary<string, object> result;

		public FacebookResult(string error, object result)
		{
			this.error = error;
			this.result = result as IDictionary<string, object>;
		}

		public string Error
		{
			get { return error; }
		}

		public bool Cancelled
		{
			get { return false; }
		}

		public IDictionary<string, object> ResultDictionary
		{
			get { return result; }
		}

		public string RawResult
		{
			get { return result != null ? Json.Serialize(result) : null; }
		}
	}
}
