/*
 * Makes an object a navigable member of the nearest parent ControlGroup, which records one current
 * element. Select moves the group's selection, and Refresh broadcasts OnControlSelect to this
 * object and its children. While the object is enabled, action presses are rebroadcast as
 * OnControlPress, but only if this element is selected and its group is focused.
 */
using UnityEngine;

public class ControlElement : MonoBehaviour {

	[System.Serializable]
	public class Neighbours
	{
		public ControlElement up;
		public ControlElement down;
		public ControlElement left;
		public ControlElement right;
	}
	
	
	
	private ControlGroup controlGroup;
	public Neighbours neighbours;
	
	public bool defaultSelection;
	public bool clickOnActivate = false;//activates when enterpressed
	
	public bool activateOnStart = false;

	public bool activateOnAction = true;
	
	public bool isSelected
	{
		get
		{
			return controlGroup!=null && controlGroup.currentElement == this;
		}
	}
	
	public void Activate()
	{
		if(clickOnActivate)
		{
			gameObject.BroadcastMessage("OnClick",null,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Select()
	{
		if(controlGroup==null) return;
		// The previous element is refreshed after this one so that it receives
		// OnControlSelect(false); this step is skipped when an element reselects itself.
		ControlElement old = controlGroup.currentElement;
		controlGroup.currentElement = this;
		this.Refresh();
		if(old!=null && old!=this) 
		{
			old.Refresh();
		}
	}
	

	public void Refresh()
	{
		if(controlGroup!= null && controlGroup.currentElement == this)
		{
			gameObject.BroadcastMessage("OnControlSelect",true, SendMessageOptions.DontRequireReceiver);
			
		}
		else
		{
			gameObject.BroadcastMessage("OnControlSelect",false, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnDestroy()
	{
	}
		
	
	void Start()
	{
	}

	void Awake()
	{
		// Looked up once; with no group, isSelected stays false and Select does nothing.
		controlGroup = NGUITools.FindInParents<ControlGroup>(transform);
	}
	
	void OnEnable()
	{
		ControlManager.OnActionPress += ControlManager_OnActionPress;
	}
	
	void OnDisable()
	{
		ControlManager.OnActionPress -= ControlManager_OnActionPress;
		
	}

	void ControlManager_OnActionPress (bool isPressed)
	{
		// isSelected being true implies controlGroup is non-null here.
		if(isSelected && controlGroup.isFocused)
		{
			gameObject.BroadcastMessage("OnControlPress", isPressed, SendMessageOptions.DontRequireReceiver);
			
		}		
	}
}
