/*
 * Measures frames per second and adjusts shader LOD from it. Update counts frames and, once at
 * least a second has passed, stores the count as frameRate. The UpdateQuality coroutine started in
 * Start reads that value every 2 seconds, and OnGUI can show both values.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Every 2 seconds moves the shader LOD by one step of shaderLODStepSize toward the measured frame
/// rate, staying within minShaderLOD and maxShaderLOD.
/// </summary>
public class PerformanceManager : MonoBehaviour
{
	public bool showFPS;
	public GUIStyle labelStyle;

	public float fpsTarget = 60; // Target Frames Per Second

	public Shader[] shaders;
	public int defaultShaderLOD = 200;
	public int minShaderLOD = 100;
	public int maxShaderLOD = 400;
	public int shaderLODStepSize = 100;
	public int minFramerate = 20;
	/// <summary>
	/// A frame rate between minFramerate and maxFramerate, inclusive, leaves the LOD unchanged.
	/// </summary>
	public int maxFramerate = 40;

	// Private Vars
	private float time;
	private float lastTick;
	private float deltaTick;
	private int frameCount;
	private int frameRate;



	// Messages
	public void Start()
	{
		// Zero out variables
		lastTick = Time.realtimeSinceStartup;
		frameCount = 0;

		SetShaderLOD(defaultShaderLOD);

		// Initialize the FPS monitoring coroutine
		StopAllCoroutines();
		StartCoroutine(UpdateQuality());
	}


	private void Update()
	{
		frameCount++;
		time = Time.realtimeSinceStartup;
		deltaTick = time - lastTick;

		if (deltaTick >= 1)
		{
			// The count is published only once at least a second has passed, so frameRate stays 0
			// until then. After a slow frame the count can cover more than one second.
			frameRate = frameCount;
			lastTick = time;
			frameCount = 0;
		}
	}

	// Coroutines
	private IEnumerator UpdateQuality()
	{
		while (true)
		{
			yield return new WaitForSeconds(2f);
			Debug.Log("SHADER LOD " + Shader.globalMaximumLOD + " | FR: " + frameRate);

			if (frameRate < minFramerate && Shader.globalMaximumLOD > minShaderLOD)
			{
				// Example: at LOD 200 with a frame rate of 15 and a step of 100, this sets
				// max(100, 100) = 100; at LOD 100 the guard stops further drops.
				SetShaderLOD(Mathf.Max(minShaderLOD, Shader.globalMaximumLOD - shaderLODStepSize));
			}

			if(frameRate > maxFramerate && Shader.globalMaximumLOD < maxShaderLOD)
			{
				SetShaderLOD(Mathf.Min(maxShaderLOD, Shader.globalMaximumLOD + shaderLODStepSize));
			}
			
		}
	}

	private void SetShaderLOD(int quality)
	{
		Debug.Log("SHADER QUALITY SET TO: " + quality);
		Shader.globalMaximumLOD = quality;

		foreach (Shader shader in shaders)
		{
			// Each listed shader also gets its own maximumLOD set to the same value.
			shader.maximumLOD = quality;
		}
	}


	// GUI
	private void OnGUI()
	{
		if (!showFPS)
		{
			return;
		}

		GUILayout.BeginHorizontal(new[] {GUILayout.Width(Screen.width)});
		GUILayout.FlexibleSpace();

		// Colour bands: above 60 is green, 31 to 60 is yellow, 21 to 30 is halfway between yellow
		// and red, and 20 or less is red.
		if (frameRate > 60)
		{
			GUI.contentColor = Color.green;
		}
		else if (frameRate > 30)
		{
			GUI.contentColor = Color.yellow;
		}
		else if (frameRate > 20)
		{
			GUI.contentColor = Color.Lerp(Color.yellow, Color.red, 0.5f);			
		}
		else
		{
			GUI.contentColor = Color.red;
		}


		GUI.backgroundColor = Color.black;
		GUILayout.Label(string.Format("{0:n1} FPS\nShader LOD " + Shader.globalMaximumLOD, frameRate), labelStyle);
		GUILayout.Space(5);
		GUILayout.EndHorizontal();
	}
}
