/*
 * Mirrors whichever camera CameraController reports as current, copying its rotation and field of
 * view and moving by a scaled-down copy of its position. It stays disabled until a camera is
 * reported, and also whenever the reported camera is null.
 */
using UnityEngine;

public class SkyCamera : MonoBehaviour {
    private CameraController cameraController;
    private Transform cachedTransform;
    private Camera cachedCamera;

    private Transform targetTransform;
    private Camera targetCamera;
    private bool cameraIsActive = false;
    public float movementScale = 0.1f;

    void Awake() {
        // Removing before adding keeps the handler from being registered twice.
        CameraController.OnCameraChanged -= OnCameraChanged;
        CameraController.OnCameraChanged += OnCameraChanged;

        cachedCamera = camera;
        cachedTransform = transform;

        enabled = false;
    }

    void OnDestroy() {
        CameraController.OnCameraChanged -= OnCameraChanged;
    }

    private void OnCameraChanged(Camera camera) {
        if (camera == null) {
            enabled = false;
            return;
        }

        enabled = true;
        targetCamera = camera;
        targetTransform = camera.transform;
    }

    void LateUpdate() {
        // With movementScale 0.1, a target at (100, 0, 50) puts this camera at local (10, 0, 5).
        cachedTransform.localPosition = targetTransform.position * movementScale;
        cachedTransform.rotation = targetTransform.rotation;
        cachedCamera.fieldOfView = targetCamera.fieldOfView;
    }
}
