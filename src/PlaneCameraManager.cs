using UnityEngine;

/// <summary>
/// Menu camera that turns toward a target each frame, after other objects have moved.
/// </summary>
public class PlaneCameraManager : MonoBehaviour {

    public Transform target;
    public Transform dragViewTransform;
    public Transform dragViewPivot;
    private Transform _myTransform;
	public Transform defaultPosition;

    public float damping = 6.0f;
    public bool smooth = true;
    public string property = string.Empty;
    public float sentitivity = 0.3f;

	// when exiting a state, need to swing back to centre
	public void Reset(bool immediate = false)
	{
        target = defaultPosition;

		dragViewPivot.localRotation = Quaternion.identity;

		if (immediate)
		{
			// Without immediate, the camera swings back over later frames through LookAtUpdate.
			_myTransform.LookAt(target);
		}
	}

	// make the camera look towards a target
	public void LookAt(Transform newTarget)
	{
		target = newTarget;
	}

    void Awake()
    {
        _myTransform = transform;
		// Runs in Awake after _myTransform is cached, because Reset uses it when immediate.
		Reset(immediate : true);
    }

	// Use this for initialization
	void Start () {
	}

	void LookAtUpdate()
	{
        if (target)
        {
            if (smooth)
            {
                // The direction runs from the camera to the target, so smooth mode turns toward the
                // target, as the non-smooth branch does.
                Quaternion rotation = Quaternion.LookRotation(target.position - _myTransform.position);
                // Moves a fraction damping × deltaTime of the way each frame. For example, 6 ×
                // 0.016 is about 10%.
                _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                _myTransform.rotation = Quaternion.FromToRotation(Vector3.forward,
                    (target.position - _myTransform.position).normalized);
            }
        }
    }

    public void DragView(Vector2 delta)
    {
		target = dragViewTransform;

        // Converts a horizontal drag to degrees as a share of screen width times sensitivity. A
        // full-width drag at 0.3 gives 0.3 degrees.
        float degrees = Mathf.Clamp(delta.x / Screen.width * sentitivity, -179f, 179f);

        dragViewPivot.eulerAngles += new Vector3(0f, degrees, 0f);
    }

    void LateUpdate()
    {
        LookAtUpdate();
    }    
}
