/*
 * Keeps an object oriented the same way as the camera that renders the Default layer, which is
 * found once in Start. LateUpdate copies that camera's rotation every frame, and does nothing if
 * no camera was found.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	
	//For now, just hardcode this
	private static readonly string mainCameraLayer = "Default";
	
	private Camera targetCamera;
	
	[HideInInspector]
	public Transform cachedTransform;
	
	[HideInInspector]
	private Transform targetTransform;

	void Awake()
	{
		cachedTransform = this.transform;
	}
	
	void Start()
	{
		targetCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer(mainCameraLayer));
		if(targetCamera == null)
		{
			Debug.LogWarning("Could not find camera on layer "+mainCameraLayer+" for billboard");
		}
		else
		{
			targetTransform = targetCamera.transform;
		}
	}
	
	void LateUpdate()
	{
		if(targetCamera !=null)
		{
			// The rotation assignment that follows replaces this forward, so the final orientation
			// equals the camera's rotation.
			cachedTransform.forward = -targetCamera.transform.forward;
			cachedTransform.rotation = targetCamera.transform.rotation;
		}
	}
}
