// Stand-in for the Facebook SDK (Facebook.Unity): an answer carrying an error.
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal class FacebookResult : ILoginResult, IGraphResult
	{
		private readonly string error;

		public FacebookResult(string error)
		{
			this.error = error;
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
			get { return null; }
		}
	}
}
