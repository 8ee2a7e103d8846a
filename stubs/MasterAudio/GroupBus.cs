// Stand-in for Master Audio's GroupBus: a named bus with a volume and a mute state.
[System.Serializable]
public class GroupBus
{
	public string busName;
	public float volume = 1f;
	public bool isMuted;
}
