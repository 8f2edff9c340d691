// Stand-in for Unity's engine (UnityEngine): a download. The setting WWW_MAP ("host=folder;host2=folder2") serves a host
// from a local folder (the URL's path under it), for .NET's web requests too; any other URL fails as offline. Either way it
// completes after a frame.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		string m_Url;
		bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			m_Url = url;
			// Looking the URL up also routes .NET's web requests for the mapped hosts to their folders.
			MappedFile(url);
			int startFrame = PlayerLoop.frameCount;
			bool startedInFrame = PlayerLoop.inFrame;
			PlayerLoop.AddEndOfFrameTask(delegate
			{
				if (startedInFrame && PlayerLoop.frameCount == startFrame)
				{
					return false;
				}
				Fetch();
				m_Done = true;
				return true;
			});
		}

		void Fetch()
		{
			string file = MappedFile(m_Url);
			if (file == null)
			{
				m_Error = "offline";
			}
			else if (!File.Exists(file))
			{
				m_Error = "404 Not Found";
			}
			else
			{
				m_Bytes = File.ReadAllBytes(file);
			}
		}

		/// <summary>The local file a mapped URL is read from; null for a host that is not mapped.</summary>
		internal static string MappedFile(string url)
		{
			string map = Environment.GetEnvironmentVariable("WWW_MAP");
			Uri uri;
			if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				return null;
			}
			foreach (string entry in map.Split(';'))
			{
				int eq = entry.IndexOf('=');
				if (eq <= 0)
				{
					continue;
				}
				MappedWebRequest.Register(entry.Substring(0, eq).Trim());
				if (string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
				{
					string folder = entry.Substring(eq + 1).Trim();
					return Path.Combine(folder, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
				}
			}
			return null;
		}

		public override bool keepWaiting
		{
			get { return !m_Done; }
		}

		public string url
		{
			get { return m_Url; }
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		public float progress
		{
			get { return m_Done ? 1f : 0f; }
		}

		public string error
		{
			get { return m_Error; }
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(m_Bytes); }
		}

		public void Dispose()
		{
		}
	}
}
