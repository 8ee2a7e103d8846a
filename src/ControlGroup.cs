using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of ControlElements that takes input focus as a whole. Focus is kept as a stack: Discard
/// gives it back to the group focused before. The focused group gets each press from ControlManager,
/// moves its selection through the elements' neighbours, activates the selected element on action,
/// and then passes the press on to its own object as the message "OnPress" + input.
/// </summary>
public class ControlGroup : MonoBehaviour
{
	private static readonly List<ControlGroup> focusStack = new List<ControlGroup>();

	public static ControlGroup focused { get; private set; }

	public ControlElement currentElement { get; set; }

	public bool isFocused
	{
		get { return focused == this; }
	}

	public void Focus()
	{
		focusStack.Remove(this);
		focusStack.Add(this);
		focused = this;
	}

	public void Discard()
	{
		focusStack.Remove(this);
		// Groups destroyed while further down the stack are skipped.
		focusStack.RemoveAll(g => g == null);
		focused = focusStack.Count > 0 ? focusStack[focusStack.Count - 1] : null;
	}

	public void SetDefaultControl()
	{
		foreach(ControlElement element in GetComponentsInChildren<ControlElement>(true))
		{
			if(element.defaultSelection && NGUITools.FindInParents<ControlGroup>(element.transform) == this)
			{
				element.Select();
				return;
			}
		}
	}

	public void Press(ControlInput input)
	{
		switch(input)
		{
			case ControlInput.Up:
			case ControlInput.Down:
			case ControlInput.Left:
			case ControlInput.Right:
				Move(input);
				break;
			case ControlInput.Action:
				if(currentElement != null && currentElement.activateOnAction)
				{
					currentElement.Activate();
				}
				break;
		}
		gameObject.SendMessage("OnPress" + input, SendMessageOptions.DontRequireReceiver);
	}

	void Move(ControlInput direction)
	{
		// With nothing selected yet, the first direction press selects the default element.
		if(currentElement == null)
		{
			SetDefaultControl();
			return;
		}
		ControlElement.Neighbours n = currentElement.neighbours;
		if(n == null) return;
		ControlElement next = direction == ControlInput.Up ? n.up
			: direction == ControlInput.Down ? n.down
			: direction == ControlInput.Left ? n.left
			: n.right;
		if(next != null && next.gameObject.activeInHierarchy)
		{
			next.Select();
		}
	}

	void Start()
	{
		foreach(ControlElement element in GetComponentsInChildren<ControlElement>())
		{
			if(element.activateOnStart && NGUITools.FindInParents<ControlGroup>(element.transform) == this)
			{
				element.Activate();
			}
		}
	}

	void OnDestroy()
	{
		Discard();
	}
}
