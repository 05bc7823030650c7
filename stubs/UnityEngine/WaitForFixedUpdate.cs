// Stand-in for UnityEngine.WaitForFixedUpdate (the Unity engine can't be had here): resumes at the next physics step.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
