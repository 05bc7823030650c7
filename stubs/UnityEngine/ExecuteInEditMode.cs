// Stand-in for the Unity engine's script attribute ExecuteInEditMode (the Unity engine can't be had here): it only marks.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute { }
}
