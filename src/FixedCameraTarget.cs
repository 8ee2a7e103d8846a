using UnityEngine;

/// <summary>
/// The racer's trackside camera: once it follows a path, it stands on the path's post nearest to
/// the racer and looks at it. Moving to another post raises OnFixedCameraChanged, so a camera on
/// it cuts instead of sweeping.
/// </summary>
public class FixedCameraTarget : CameraTarget
{
	public delegate void FixedCameraChangedHandler(Racer racer, FixedCameraTarget target);
	public static event FixedCameraChangedHandler OnFixedCameraChanged;

	private Racer racer;
	private FixedCameraPath path;
	private Transform post;

	protected override void Awake()
	{
		base.Awake();
		mode = Mode.Track;
		orientation = Orientation.ObjectUp;
	}

	public void SetRacer(Racer racer)
	{
		this.racer = racer;
	}

	public void Follow(FixedCameraPath path)
	{
		this.path = path;
		post = null;
		LateUpdate();
	}

	void LateUpdate()
	{
		if (path == null || racer == null)
		{
			return;
		}

		Transform nearest = path.GetNearest(racer.cachedTransform.position);
		if (nearest == null)
		{
			return;
		}

		cachedTransform.position = nearest.position;
		Vector3 toRacer = racer.cachedTransform.position - cachedTransform.position;
		if (toRacer != Vector3.zero)
		{
			cachedTransform.rotation = Quaternion.LookRotation(toRacer, racer.cachedTransform.up);
		}

		if (nearest != post)
		{
			post = nearest;
			if (OnFixedCameraChanged != null)
			{
				OnFixedCameraChanged(racer, this);
			}
		}
	}
}
