// Stand-in for UnityEngine.WaitForSeconds (the Unity engine can't be had here): resumes after that much game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
