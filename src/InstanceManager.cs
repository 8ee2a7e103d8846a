/*
 * Looks up InstanceGroup objects by GameObject name through a static dictionary that groups fill
 * when they register.
 */
using System.Collections.Generic;
using UnityEngine;

public static class InstanceManager
{
	private static Dictionary<string, InstanceGroup> groups = new Dictionary<string, InstanceGroup>();

	private static Indexer staticIndexer;
	public static Indexer Groups
	{
		get { return staticIndexer != null ? staticIndexer : staticIndexer = new Indexer(); }
	}


	public sealed class Indexer
	{
		public Indexer() { }


		public InstanceGroup this[string name]
		{
			get
			{
				// An unregistered name throws KeyNotFoundException.
				return InstanceManager.groups[name];
			}
		}
	}


	public static void RegisterGroup(InstanceGroup instanceGroup)
	{
		// A later group with the same name replaces the earlier one.
		groups[instanceGroup.name] = instanceGroup;
	}
}
