// Stand-in for the Facebook SDK (Facebook.Unity): sign-in, Graph API calls, app requests and link shares, served by the folder
// that the setting WWW_MAP maps the host facebook.example to (a Graph path P is the file P.json there); app events are logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	/// <summary>
	/// Init succeeds at once. A sign-in succeeds for the account of the folder's me.json, and fails as "offline" when the host
	/// is not mapped. Each call answers after the frame: a GET gives the path's file; a POST sets the fields of a file that holds
	/// one object, or else adds an entry (with a new id) to the "data" list of the path's file; a DELETE of C/ID removes the
	/// entry ID from C's list. An app request adds an entry to each recipient's ID/apprequests, a share one to me/feed.
	/// Form values that are JSON text are kept as JSON.
	/// </summary>
	public static class FB
	{
		public const string OfflineError = "offline";
		const string Host = "http://facebook.example/";

		private static bool initialized;

		public static bool IsInitialized
		{
			get { return initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			Log("Init");
			initialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Log("ActivateApp");
		}

		public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Log("LogAppEvent " + logEvent + " " + valueToSum + " " + Json.Serialize(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
			Log("LogPurchase " + logPurchase + " " + currency + " " + Json.Serialize(parameters));
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Answer("LogInWithReadPermissions", callback, false, delegate
			{
				Dictionary<string, object> me = Read("me") as Dictionary<string, object>;
				if (me == null || !me.ContainsKey("id"))
				{
					throw new IOException("no account");
				}
				AccessToken.CurrentAccessToken = new AccessToken(me["id"].ToString());
				return me;
			});
		}

		public static void LogOut()
		{
			Log("LogOut");
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			string path = query.Split('?')[0].Trim('/');
			Answer("API " + method + " " + query, callback, true, delegate
			{
				if (method == HttpMethod.GET)
				{
					return Read(path);
				}
				if (method == HttpMethod.DELETE)
				{
					return Remove(path);
				}
				Dictionary<string, object> fields = new Dictionary<string, object>();
				if (formData != null)
				{
					foreach (KeyValuePair<string, string> field in formData)
					{
						fields[field.Key] = Value(field.Value);
					}
				}
				Dictionary<string, object> node = Read(path, false) as Dictionary<string, object>;
				if (node != null && !node.ContainsKey("data"))
				{
					foreach (KeyValuePair<string, object> field in fields)
					{
						node[field.Key] = field.Value;
					}
					Write(path, node);
					return Result("success", true);
				}
				return Result("id", Add(path, fields));
			});
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer("AppRequest " + message + " " + Json.Serialize(to) + " " + data, callback, true, delegate
			{
				List<object> recipients = new List<object>();
				string requestId = null;
				foreach (string id in to ?? new string[0])
				{
					Dictionary<string, object> request = Sent();
					request["to"] = Result("id", id);
					request["message"] = message;
					request["data"] = Value(data);
					requestId = Add(id + "/apprequests", request);
					recipients.Add(id);
				}
				if (recipients.Count == 0)
				{
					throw new IOException("no recipients");
				}
				Dictionary<string, object> answer = Result("request", requestId);
				answer["to"] = recipients;
				return answer;
			});
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Answer("ShareLink " + contentURL + " " + contentDescription, callback, true, delegate
			{
				Dictionary<string, object> post = Sent();
				post["link"] = contentURL != null ? contentURL.ToString() : null;
				post["name"] = contentTitle;
				post["description"] = contentDescription;
				return Result("postId", Add("me/feed", post));
			});
		}

		/// <summary>
		/// Answers the call at the end of the frame, with what work gives, or with its error.
		/// </summary>
		private static void Answer<T>(string call, FacebookDelegate<T> callback, bool signedIn, Func<object> work) where T : IResult
		{
			int startFrame = UnityEngine.PlayerLoop.frameCount;
			bool startedInFrame = UnityEngine.PlayerLoop.inFrame;
			UnityEngine.PlayerLoop.AddEndOfFrameTask(delegate
			{
				if (startedInFrame && UnityEngine.PlayerLoop.frameCount == startFrame)
				{
					return false;
				}
				FacebookResult result;
				try
				{
					if (UnityEngine.WWW.MappedFile(Host) == null)
					{
						throw new IOException(OfflineError);
					}
					if (signedIn && !IsLoggedIn)
					{
						throw new IOException("not signed in");
					}
					result = new FacebookResult(null, work());
				}
				catch (IOException e)
				{
					result = new FacebookResult(e.Message, null);
				}
				Log(call + ": " + (result.Error ?? result.RawResult));
				if (callback != null)
				{
					callback((T)(object)result);
				}
				return true;
			});
		}

		private static string FileOf(string path)
		{
			return UnityEngine.WWW.MappedFile(Host + path + ".json");
		}

		private static object Read(string path, bool mustExist = true)
		{
			string file = FileOf(path);
			if (!System.IO.File.Exists(file))
			{
				if (mustExist)
				{
					throw new IOException("not found: " + path);
				}
				return null;
			}
			return Json.Deserialize(System.IO.File.ReadAllText(file));
		}

		private static void Write(string path, object value)
		{
			string file = FileOf(path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.WriteIndented = true;
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			System.IO.File.WriteAllText(file, JsonNode.Parse(Json.Serialize(value)).ToJsonString(options));
		}

		/// <summary>
		/// Adds an entry with a new id to the "data" list of the path's file, and gives the id.
		/// </summary>
		private static string Add(string path, Dictionary<string, object> entry)
		{
			Dictionary<string, object> collection = Read(path, false) as Dictionary<string, object> ?? Result("data", new List<object>());
			string id = Guid.NewGuid().ToString("N");
			entry["id"] = id;
			((List<object>)collection["data"]).Add(entry);
			Write(path, collection);
			return id;
		}

		private static object Remove(string path)
		{
			int slash = path.LastIndexOf('/');
			Dictionary<string, object> collection = slash > 0 ? Read(path.Substring(0, slash), false) as Dictionary<string, object> : null;
			object entries = null;
			if (collection != null)
			{
				collection.TryGetValue("data", out entries);
			}
			int removed = entries is List<object> ? ((List<object>)entries).RemoveAll(delegate(object entry)
			{
				Dictionary<string, object> node = entry as Dictionary<string, object>;
				return node != null && path.Substring(slash + 1).Equals(Convert.ToString(node["id"]));
			}) : 0;
			if (removed == 0)
			{
				throw new IOException("not found: " + path);
			}
			Write(path.Substring(0, slash), collection);
			return Result("success", true);
		}

		/// <summary>
		/// A new entry sent by the signed-in account, at this time.
		/// </summary>
		private static Dictionary<string, object> Sent()
		{
			Dictionary<string, object> me = Read("me") as Dictionary<string, object>;
			Dictionary<string, object> from = Result("id", me["id"]);
			from["name"] = me.ContainsKey("name") ? me["name"] : null;
			Dictionary<string, object> entry = Result("from", from);
			entry["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'");
			return entry;
		}

		private static Dictionary<string, object> Result(string key, object value)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result[key] = value;
			return result;
		}

		/// <summary>
		/// A sent value: JSON text as its JSON, other text as it is.
		/// </summary>
		private static object Value(string text)
		{
			string trimmed = text != null ? text.Trim() : "";
			object json = trimmed.StartsWith("{") || trimmed.StartsWith("[") ? Json.Deserialize(trimmed) : null;
			return json ?? text;
		}

		private static void Log(string message)
		{
			UnityEngine.Debug.Log("[FB] " + message);
		}
	}
}
