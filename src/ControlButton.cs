/*
 * Drives a button's visuals from the selection and press messages that ControlElement broadcasts.
 * The background colour follows the enabled and pressed state, and highlight visibility follows
 * selection and whether a controller is connected. The component subscribes to ControlManager's
 * static events in Awake and unsubscribes in OnDestroy, so the handlers stay attached for the
 * object's whole lifetime.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(ControlElement))]
public class ControlButton : MonoBehaviour {

	private ControlElement _element;
	
	public UISprite highlight;
	
	public UISprite background;
	
	public GameObject highlightObject;
	
	public bool enableHighlightOnTouch = false;
	
	public Color pressColor;

	public Color hoverColor;

	public Color highlightColour;

	public Color normalColor;

	public Color disableColor;

	public bool alwaysShowHighlight = false;

	private bool _isEnabled = true;
	
	/// <summary>
	/// Cached on first use rather than in Awake, so any caller gets the component.
	/// </summary>
	private ControlElement element
	{
		get
		{
			if(_element == null) _element = GetComponent<ControlElement>();
			return _element;
		}
	}
	
	/// <summary>
	/// Resting colour: normalColor when enabled, disableColor otherwise.
	/// </summary>
	private Color currentColor
	{
		
		get
		{
			return _isEnabled ? normalColor : disableColor;
		}
	}
	
	public bool isEnabled {
		get {
			return _isEnabled;
		}
		
		// Setting this recolours the background immediately instead of waiting for the next press.
		set
		{
			_isEnabled = value;
			if(background!=null)
			{
				background.color = currentColor;
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void Awake()
	{
		ControlManager.OnControllerAttatched += ControlManager_OnControllerAttatched;
		ControlManager.OnControllerDetatched += ControlManager_OnControllerDetatched;
		ControlManager.OnActiveDeviceChanged += ControlManager_OnActiveDeviceChanged;
	}

	void OnDestroy()
	{
		ControlManager.OnControllerAttatched -= ControlManager_OnControllerAttatched;
		ControlManager.OnControllerDetatched -= ControlManager_OnControllerDetatched;
		ControlManager.OnActiveDeviceChanged -= ControlManager_OnActiveDeviceChanged;
	}
	
	public void Select()
	{
		element.Select();
	}
	
	void ControlManager_OnActiveDeviceChanged (ControlMode mode)
	{
		
	}

	/// <summary>
	/// With no controller attached, the highlight stays visible only if alwaysShowHighlight is set.
	/// </summary>
	void ControlManager_OnControllerDetatched ()
	{
		EnableHighlight(element.isSelected && alwaysShowHighlight);
	}

	void ControlManager_OnControllerAttatched ()
	{
		EnableHighlight(element.isSelected);
	}
	// Update is called once per frame
	void Update () 
	{

	}
	
	/// <summary>
	/// pressColor is used only while the button is down and enabled; otherwise the background falls
	/// back to the resting colour.
	/// </summary>
	void OnPress(bool isDown)
	{
		
		if(background!=null)
		{
			background.color = isDown && isEnabled ? pressColor : currentColor;	
		}
	}
	
	/// <summary>
	/// A controller press counts only for the selected element.
	/// </summary>
	void OnControlPress(bool isDown)
	{
		OnPress(element.isSelected && isDown);
	}

	void OnControlSelect(bool isSelected)
	{
		EnableHighlight(isSelected);

		if(!isSelected) 
		{
			OnPress(false);
		}
		else
		{
			// On selection, show the press state if the action button is already held.
			OnPress(ControlManager.isActionPressed);
		}
		
	}
	
	/// <summary>
	/// The sprite also needs touch highlighting, a connected controller or alwaysShowHighlight, but
	/// highlightObject follows selection alone. For example, if the button is selected with no
	/// controller and both flags are false, the sprite is hidden and highlightObject is shown.
	/// </summary>
	void EnableHighlight(bool setEnabled)
	{
		if(highlight!=null)
		{
			highlight.gameObject.SetActive(
			                               (enableHighlightOnTouch || ControlManager.controllerConnected || alwaysShowHighlight)
			                               && setEnabled);
		}
		
		if(highlightObject!=null)
		{
			highlightObject.SetActive(setEnabled);
		}
	}

	void OnEnable()
	{
		// Guarded so that edit mode does not toggle highlight objects.
		if(Application.isPlaying)
		{
			EnableHighlight(element.isSelected);
		}
	}
	
	void OnDisable()
	{
		// Restores the resting colour so a button disabled mid-press does not stay in pressColor.
		OnPress(false);
	}
	
	public bool isSelected
	{
		get
		{
			return element.isSelected;
		}
	}
}
