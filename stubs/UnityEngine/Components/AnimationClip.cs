// Stand-in for UnityEngine.AnimationClip (Unity 4 engine): holds no curves, only a name, a length and a wrap mode.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public float frameRate = 60f;
		public WrapMode wrapMode;

		public AnimationClip() { name = ""; }
	}
}
