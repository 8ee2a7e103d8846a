/*
 * Describes a contrail asset: a title, an id, a special flag and a list of effect prefabs, each
 * keyed by an FXHardpoint id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FXPrefab {
    public FXHardpoint.ID id;
    public GameObject prefab;
}
public class Contrail : ScriptableObject
{
	public string title;
	public string id;

    public bool isSpecial;
	public List<FXPrefab> prefabs;
}
