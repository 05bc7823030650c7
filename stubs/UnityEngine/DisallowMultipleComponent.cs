// Stand-in for the Unity engine's script attribute DisallowMultipleComponent (the Unity engine can't be had here): it only marks.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class DisallowMultipleComponent : Attribute { }
}
