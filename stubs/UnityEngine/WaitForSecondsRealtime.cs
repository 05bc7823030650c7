// Stand-in for UnityEngine.WaitForSecondsRealtime (the Unity engine can't be had here): unscaled time.
namespace UnityEngine
{
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_WaitUntil;
		public WaitForSecondsRealtime(float time) { m_WaitUntil = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
	}
}
