/*
 * Event object that a handler marks as handled; once set, the flag cannot be cleared.
 */
using UnityEngine;

public class ControlEvent
{
	public bool isHandled {get;private set;}
	
	public void Handle()
	{
		isHandled = true;
	}
}
