// Stand-in for PlayMaker's ActionCategory attribute: only names the action's category.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { Category = category; }

		public string Category { get; private set; }
	}
}
