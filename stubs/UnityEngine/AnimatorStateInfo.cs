// Stand-in for UnityEngine.AnimatorStateInfo (the Unity engine can't be had here): the state an Animator plays.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal float m_Length;

		public float length { get { return m_Length; } }
	}
}
