/*
 * Holds a track's id, display name and scene name.
 */
using UnityEngine;

public class TrackSettings : ScriptableObject
{
	public string id;
	public string sceneName;	
	public string name;
}
