// Stand-in for Unity's engine (UnityEngine): the network of the phone for .NET's own web requests (WebClient), serving the
// hosts that the setting WWW_MAP maps to folders the same way WWW does.
using System;
using System.IO;
using System.Net;

#pragma warning disable SYSLIB0014

namespace UnityEngine
{
	internal class MappedWebRequest : WebRequest
	{
		class Creator : IWebRequestCreate
		{
			public WebRequest Create(Uri uri)
			{
				return new MappedWebRequest(uri);
			}
		}

		class Response : WebResponse
		{
			Uri m_Uri;
			byte[] m_Data;

			public Response(Uri uri, byte[] data)
			{
				m_Uri = uri;
				m_Data = data;
			}

			public override Stream GetResponseStream()
			{
				return new MemoryStream(m_Data);
			}

			public override long ContentLength
			{
				get { return m_Data.Length; }
				set { }
			}

			public override Uri ResponseUri
			{
				get { return m_Uri; }
			}

			public override WebHeaderCollection Headers
			{
				get { return new WebHeaderCollection(); }
			}
		}

		Uri m_Uri;
		WebHeaderCollection m_Headers = new WebHeaderCollection();

		MappedWebRequest(Uri uri)
		{
			m_Uri = uri;
			Method = "GET";
		}

		/// <summary>Sends the requests for each mapped host here.</summary>
		internal static void Register(string host)
		{
			WebRequest.RegisterPrefix("http://" + host + "/", new Creator());
			WebRequest.RegisterPrefix("https://" + host + "/", new Creator());
		}

		public override Uri RequestUri
		{
			get { return m_Uri; }
		}

		public override string Method { get; set; }

		public override WebHeaderCollection Headers
		{
			get { return m_Headers; }
			set { m_Headers = value; }
		}

		public override ICredentials Credentials { get; set; }

		public override IWebProxy Proxy { get; set; }

		public override bool UseDefaultCredentials { get; set; }

		public override int Timeout { get; set; }

		public override WebResponse GetResponse()
		{
			string file = WWW.MappedFile(m_Uri.AbsoluteUri);
			if (file == null || !File.Exists(file))
			{
				throw new WebException(file == null ? "offline" : "404 Not Found", WebExceptionStatus.ProtocolError);
			}
			return new Response(m_Uri, File.ReadAllBytes(file));
		}
	}
}
