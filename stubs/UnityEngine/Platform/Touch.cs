// Stand-in for UnityEngine.Touch (Unity 4 engine): one finger on the screen, as the host sets it through Input.SetTouches.
namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default(Vector2), int tapCount = 1) : this()
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			this.deltaPosition = deltaPosition;
			this.tapCount = tapCount;
		}

		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
		public float deltaTime { get { return Time.deltaTime; } }
		public int tapCount { get; private set; }
		public TouchPhase phase { get; private set; }
	}
}
