using UnityEngine;

/// <summary>
/// The race scene's camera owner. Once the racers are loaded it puts the race camera on the
/// player's racer, in the view the options name, and carries the audio listener with it; later
/// changes of the camera option switch the player's view until the player finishes. defaultPath
/// is the trackside camera path the race camera turns to after the race.
/// </summary>
public class CameraController : MonoBehaviour
{
	public delegate void CameraChangedHandler(Camera camera);
	public static event CameraChangedHandler OnCameraChanged;

	public static CameraController Instance { get; private set; }

	public FixedCameraPath defaultPath;

	void Awake()
	{
		Instance = this;
		RaceController.OnRaceLoadComplete += OnRaceLoadComplete;
		OptionsManager.OnCameraModeChanged += OnCameraModeChanged;
	}

	void OnDestroy()
	{
		RaceController.OnRaceLoadComplete -= OnRaceLoadComplete;
		OptionsManager.OnCameraModeChanged -= OnCameraModeChanged;
		if (Instance == this)
		{
			Instance = null;
			if (OnCameraChanged != null)
			{
				OnCameraChanged(null);
			}
		}
	}

	private void OnRaceLoadComplete(RaceController raceController)
	{
		Racer player = raceController.Player;
		RacerCamera racerCamera = RacerCamera.Instance;

		player.cameraTarget = player.modelController.GetCameraTarget(OptionsManager.GetCameraMode());
		racerCamera.SetTarget(player, true);
		AudioManager.AttachListener(racerCamera.transform);

		if (OnCameraChanged != null)
		{
			OnCameraChanged(racerCamera.camera);
		}
	}

	private void OnCameraModeChanged(CameraTarget.Mode mode)
	{
		RaceController raceController = RaceController.Instance;
		if (raceController == null || raceController.Player == null || raceController.Player.FinishedRace)
		{
			return;
		}

		Racer player = raceController.Player;
		player.cameraTarget = player.modelController.GetCameraTarget(mode);
		RacerCamera.Instance.Snap();
	}
}
