// Stand-in for UnityEngine.Touch (the Unity engine can't be had here): one finger's state, as set by a test.
namespace UnityEngine
{
	public struct Touch
	{
		public TouchPhase phase { get; set; }
	}
}
