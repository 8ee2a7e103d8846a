// Stand-in for UnityEngine.WWW (Unity 4 engine): no network; a request is done at once. A file:// URL reads the local file; any other URL fails with the error "no network".
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public string url;
		public string error;
		public byte[] bytes = new byte[0];
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { error = "no network"; return; }
			string path = url.Substring("file://".Length);
			if (path.StartsWith("//") || (path.Length > 2 && path[0] == '/' && path[2] == ':')) path = path.Substring(1);
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = "Couldn't open file " + path + ": " + e.Message; }
		}

		public Texture2D texture
		{
			get
			{
				if (error != null) return null;
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }
	}
}
