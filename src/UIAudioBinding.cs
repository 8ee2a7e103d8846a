/*
 * Plays one sound group from AudioManager in response to whichever of the menu open or close,
 * press, enable or click messages have their flag set. The flags are independent, so one binding
 * can sound on several events.
 */
using UnityEngine;

public class UIAudioBinding : MonoBehaviour {

	[SerializeField] 
	AudioManager.SoundGroup audioGroup;
	
	public bool playOnClick;
	public bool playOnPress;
	public bool playOnEnable;
	public bool playOnMenuOpen;
	public bool playOnMenuClose;

	void Start () {
		
	}

	void OnMenuOpen () {
		if (playOnMenuOpen) {
			AudioManager.Instance.PlaySoundGroup(audioGroup);
		}
	}

	void OnMenuClose () {
		if (playOnMenuClose) {
			AudioManager.Instance.PlaySoundGroup(audioGroup);
		}
	}

	/// <summary>
	/// Only the press down plays, not the release.
	/// </summary>
	void OnPress (bool isDown) {
		if (isDown && playOnPress) {
			AudioManager.Instance.PlaySoundGroup(audioGroup);
		}
	}

	void OnEnable () {
		if (playOnEnable) {
			AudioManager.Instance.PlaySoundGroup(audioGroup);
		}
	}

	void OnClick () {
		if (playOnClick) {
			AudioManager.Instance.PlaySoundGroup(audioGroup);
		}
	}
	
}
