/*
 * Draws a full-screen overlay for the race. Awake applies the track's overlay texture, hides the
 * renderer and clears the color. The overlay becomes visible at the countdown and is hidden at the
 * finish. Flash tints the overlay along a gradient and then clears it. Resize scales the overlay
 * to fill the camera view on every state change.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// With this attribute Awake also runs in the editor, so the material setup is applied there too.
/// </summary>
[ExecuteInEditMode]
public class OverlayController : MonoBehaviour
{
    public Camera uiCamera;
	public Material material;

    public static OverlayController Instance { get; private set; }

    void Awake()
    {
        Instance = this;

        RaceController.OnRaceStateChanged += OnRaceStateChanged;
        
        Track track = GameObject.FindObjectOfType<Track>();

        if(track)
        {
            material.mainTexture = track.overlayTexture;
        }
        
        renderer.sharedMaterial = material;
        renderer.enabled = false;
		// A clear color keeps the overlay invisible until Flash tints it.
		material.color = Color.clear;
    }

    void OnDestroy()
    {
        RaceController.OnRaceStateChanged -= OnRaceStateChanged;
    }
    
    void OnRaceStateChanged(RaceController raceController, RaceControllerState currentState)
    {
        if(currentState == RaceControllerState.Countdown)
        {
            renderer.enabled = true;
            // Lighting for the overlay is sampled at the player's position.
            renderer.lightProbeAnchor = raceController.Player.transform;
        }

        if(currentState == RaceControllerState.Finished)
        {
            renderer.enabled = false;
        }

        // This runs on every state change, not only at the countdown.
        Resize();
    }

    public void Flash(Gradient gradient, float duration)
    {
        StopAllCoroutines();
        StartCoroutine(AnimateColor(gradient, duration));
    }

    /// <summary>
    /// With a duration of 0.5 s, the gradient is read at 0.5 after 0.25 s. The color returns to
    /// clear at the end. A new Flash restarts from the gradient's start.
    /// </summary>
    IEnumerator AnimateColor(Gradient gradient, float duration)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;

        while(Time.time < endTime)
        {
            material.color = gradient.Evaluate((Time.time - startTime) / duration);
            yield return null;
        }

        material.color = Color.clear;
    }

    void Resize()
    {
        // The overlay's z serves as the viewport depth when the camera's corners are projected.
        float z = transform.position.z;
        Vector3 maxBoundry = uiCamera.ViewportToWorldPoint(new Vector3(1, 1, z));
        Vector3 minBoundry = uiCamera.ViewportToWorldPoint(new Vector3(0, 0, z));

        float width = Mathf.Abs(maxBoundry.x - minBoundry.x);
        float height = Mathf.Abs(maxBoundry.y - minBoundry.y);

        // The overlay is made 2% larger than the view so the edges stay covered: a width of 10
        // becomes 10.2.
        transform.localScale = new Vector3(width * 1.02f, height * 1.02f, 1);
    }
}
