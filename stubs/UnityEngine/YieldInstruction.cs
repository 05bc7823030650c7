// Stand-in for UnityEngine.YieldInstruction (the Unity engine can't be had here): base of the waits a coroutine yields.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
