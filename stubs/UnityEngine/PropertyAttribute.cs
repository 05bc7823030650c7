// Stand-in for the Unity engine's script attribute PropertyAttribute (the Unity engine can't be had here): it only marks.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class PropertyAttribute : Attribute
	{
		public int order { get; set; }
	}
}
