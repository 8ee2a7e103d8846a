// Stand-in for UnityEngine.AnimationState (Unity 4 engine): a view on one clip's playback state kept by its Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		readonly Animation owner;
		readonly int index;

		internal AnimationState(Animation owner, int index) { this.owner = owner; this.index = index; }

		public string name { get { return owner.names[index]; } }
		public AnimationClip clip { get { return owner.clips[index]; } }
		public float length { get { return owner.clips[index].length; } }
		public float time { get { return owner.GetTime(index); } set { owner.SetTime(index, value); } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float speed { get { return owner.speeds[index]; } set { owner.Sync(index); owner.speeds[index] = value; } }
		public bool enabled { get { return owner.IsEnabled(index); } set { owner.Sync(index); owner.enableds[index] = value; } }
		public float weight { get { return owner.weights[index]; } set { owner.weights[index] = value; } }
		public WrapMode wrapMode { get { return owner.wrapModes[index]; } set { owner.wrapModes[index] = value; } }
		public int layer { get { return owner.layers[index]; } set { owner.layers[index] = value; } }
	}
}
