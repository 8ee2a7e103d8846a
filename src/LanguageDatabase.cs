/*
 * Stores localization entries as id/value pairs, each tagged with an export id, along with a
 * capture flag and a database-level exportId.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageDatabase : ScriptableObject
{
	[System.Serializable]
	public class LanguageKey
	{
		public int exportId;
		public string id;
		public string value;
	}

	public bool capture = false;
	public List<LanguageKey> keys = new List<LanguageKey>();
	public int exportId = 1;
}
