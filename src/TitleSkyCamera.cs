/*
 * Follows a fixed targetCamera, copying its rotation and field of view and placing itself at the
 * target's position times movementScale; targetCamera must be assigned before Awake.
 */
using UnityEngine;

public class TitleSkyCamera : MonoBehaviour {
    private Transform cachedTransform;
    private Camera cachedCamera;

    private Transform targetTransform;
    public Camera targetCamera;
    private bool cameraIsActive = false;
    public float movementScale = 0.1f;

    void Awake() {
        cachedCamera = camera;
        cachedTransform = transform;

        targetTransform = targetCamera.transform;
    }

    void LateUpdate() {
        cachedTransform.localPosition = targetTransform.position * movementScale;
        cachedTransform.rotation = targetTransform.rotation;
        cachedCamera.fieldOfView = targetCamera.fieldOfView;
    }
}
