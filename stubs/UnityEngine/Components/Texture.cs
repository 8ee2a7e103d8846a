// Stand-in for UnityEngine.Texture (Unity 4 engine): inert, stores its size and sampling settings.
namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		protected int w, h;
		public TextureWrapMode wrapMode;

		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}
}
