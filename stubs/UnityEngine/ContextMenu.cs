// Stand-in for the Unity engine's script attribute ContextMenu (the Unity engine can't be had here): it only marks.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { menuItem = itemName; }
		public ContextMenu(string itemName, bool isValidateFunction) { menuItem = itemName; validate = isValidateFunction; }
		public string menuItem { get; private set; }
		public bool validate { get; private set; }
	}
}
