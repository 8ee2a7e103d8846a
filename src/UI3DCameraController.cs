/*
 * Moves the 3D title camera between menu targets and lets it drift while idle. MoveToMenu finds
 * the TitleCameraTarget collected at Start for a menu, detaches the camera and records where it
 * starts. LateUpdate then blends position and rotation toward the target along moveCurve; on
 * arrival it snaps to the target, parents itself to it and raises onMoveComplete. While idle, a
 * coroutine picks a new drift point every floatUpdatePeriod seconds, and LateUpdate eases toward
 * it if the menu target allows floating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI3DCameraController : MonoBehaviour {

	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it is null before the first frame and after the
	/// camera is destroyed.
	/// </summary>
	public static UI3DCameraController Instance {get;private set;}

	List<TitleCameraTarget> targets;

	public Transform startPosition;

	public Transform targetTransform;
	public Transform targetPanel;
    public TitleMenuTarget target;
    public float transitionNormal;
    
	Transform originalParent;

	public AnimationCurve moveCurve;
	public float moveDuration;

	Vector3 floatTarget;
    float moveStart;
    Vector3 moveStartPosition;
    Quaternion moveStartRotation;
    
    bool isMoving = false;
	bool isInstant = false;

    public bool disableInputWhileMoving = true;
    public bool animateFloat = true;
    public float floatUpdatePeriod = 1.0f;
    public float floatDistance = 10.0f;
    public float floatSpeed = 1.0f;

    public UIFader fader;

    public event System.Action onMoveComplete;
    public event System.Action onMoveStart;

	void Start () {
		transform.position = startPosition.position;
		transform.rotation = startPosition.rotation;	
        originalParent = transform.parent;
		
		targets = new List<TitleCameraTarget>(GameObject.FindObjectsOfType<TitleCameraTarget>());
		targetTransform = startPosition;

		Instance = this;
        GlobalUI.FadeIn();

        StartCoroutine(DoFloat());
	}

    void OnDestroy () 
	{
		Instance = null;
	}

    IEnumerator DoFloat () 
    {   
        while (true) {
            // A random direction in the local XY plane scaled to floatDistance, for example 10
            // units from the parent. Because the camera is parented to its target on arrival, the
            // drift is around that target.
            floatTarget = Random.insideUnitCircle;
            floatTarget.Normalize();
            floatTarget *= floatDistance;
            yield return new WaitForSeconds(floatUpdatePeriod);
        }
    }

    void LateUpdate () 
    {
		if (targetTransform != null) {

			if (isMoving) {
				var timeSinceStart = Time.time - moveStart;

				// For example, with moveDuration 2, one second after the start the curve is
				// sampled at 0.5. An instant move samples 1 straight away and finishes on the
				// first frame.
				var normalizedTime = isInstant ? 1.0f : (timeSinceStart / moveDuration);
                transitionNormal = moveCurve.Evaluate(normalizedTime);
					
				var cPos = Vector3.Lerp(moveStartPosition, targetTransform.position, transitionNormal);
				var cRot = Quaternion.Slerp(moveStartRotation, targetTransform.rotation, transitionNormal);

				transform.position = cPos;
				transform.rotation = cRot;
				
				if (normalizedTime >= 1.0f) {
					if (disableInputWhileMoving)
                    {
                        UIMenuRoot.EnableAllInput(true);
					}
					transform.position = targetTransform.position;
					transform.rotation = targetTransform.rotation;
					transform.parent = targetTransform;
					isMoving = false;
                    if (onMoveComplete != null) {
                        onMoveComplete();
                    }
				}
			}

            else if (target.allowFloat) {
                transform.localPosition = Vector3.Slerp(transform.localPosition, floatTarget, Time.deltaTime * floatSpeed);
            }
		}
	}

	public void MoveToMenu (MenuType menu, bool instant = false) 
    {		
		// The loop variable shadows the field of the same name, so the field is written through
		// this. It uses the controller's own camera target if set, else the marker's transform.
		// Input stays off until LateUpdate sees the move finish, and an unknown menu only logs a
		// warning.
		foreach (var target in targets) 
        {
			if (target.menu == menu) 
            {
                this.target = target.menuTarget;
                transform.parent = originalParent;
                if (target.menuTarget.menuController.internalCameraTarget != null)
                {
                    targetTransform = target.menuTarget.menuController.internalCameraTarget;
                }
                else 
                {
				    targetTransform = target.transform;                    
                }
				moveStart = Time.time;
				moveStartPosition = transform.position;
				moveStartRotation = transform.rotation;
				
				if (disableInputWhileMoving)
                {
                    UIMenuRoot.EnableAllInput(false);
				}
			
				isMoving = true;
				isInstant = instant;
                
                if (onMoveStart != null) {
                    onMoveStart();
                }
                
                return;
            }
		}
        
        Debug.LogWarning("3D Camera could not find target menu " + menu);
	}
}
