// Stand-in for UnityEngine.EventSystems.MoveDirection (the Unity engine can't be had here).
namespace UnityEngine.EventSystems
{
	public enum MoveDirection { Left, Up, Right, Down, None }
}
