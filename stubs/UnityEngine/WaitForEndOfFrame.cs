// Stand-in for UnityEngine.WaitForEndOfFrame (the Unity engine can't be had here): resumes after this frame's OnGUI.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
