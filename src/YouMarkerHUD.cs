/*
 * A label parented to a racer. Its text is localised on Awake, and each frame its rotation is set
 * to face along the marker's forward. Attach snaps it to the racer's origin and clears both the
 * text and the background.
 */
using UnityEngine;

public class YouMarkerHUD : BaseHUD
{
	public TextMesh text;
	public GameObject background;
	
	public Transform cachedTransform;
	public Transform textTransform;

	void Awake()
	{
		cachedTransform = transform;
		textTransform = text.transform;
		text.text = ServiceManager.Localise(text.text, null);
	}
	
	void Start()
	{
	}

	void OnDestroy()
	{
	}
	
	void LateUpdate()
	{
		textTransform.rotation = Quaternion.LookRotation(cachedTransform.forward, Vector3.up);
	}
	
	public void Attach(Racer racer)
	{
		cachedTransform.parent = racer.cachedTransform;
		cachedTransform.localPosition = Vector3.zero;
		cachedTransform.localRotation = Quaternion.identity;
		cachedTransform.localScale = Vector3.one;
		text.text = string.Empty;
		background.SetActive(false);
	}
}
