// Stand-in for UnityEngine.Texture2D (Unity 4 engine): keeps its pixels in a Color[] (row by row from the bottom); LoadImage reads only a PNG's size.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;
		public int mipmapCount;

		Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			name = "";
			this.format = format;
			mipmapCount = mipmap ? 1 + (int)Mathf.Log(Mathf.Max(width, height), 2f) : 1;
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		public override int width { get { return w; } set { } }
		public override int height { get { return h; } set { } }

		int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : v >= size ? size - 1 : v;
			v %= size;
			return v < 0 ? v + size : v;
		}

		public Color GetPixel(int x, int y) { return w == 0 || h == 0 ? Color.clear : pixels[Wrap(y, h) * w + Wrap(x, w)]; }
		public void SetPixel(int x, int y, Color color) { if (w > 0 && h > 0) pixels[Wrap(y, h) * w + Wrap(x, w)] = color; }

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height) { w = width; h = height; pixels = new Color[width * height]; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }

		/// <summary>
		/// Only a PNG's size is read and the pixels turn white; Unity decodes the image, and JPG
		/// data fails here.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
			{
				Resize(8, 8);
				for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(1f, 0f, 1f, 1f);
				return false;
			}
			Resize(ReadInt(data, 16), ReadInt(data, 20));
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
			return true;
		}
		static int ReadInt(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }
	}
}
