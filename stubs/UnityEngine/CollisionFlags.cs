// Stand-in for UnityEngine.CollisionFlags (the Unity engine can't be had here).
using System;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}
}
