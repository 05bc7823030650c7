// Stand-in for UnityEngine.AnimatorStateInfo (the Unity engine can't be had here): the state an Animator plays.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_Length;
		internal float m_NormalizedTime;
		internal float m_Speed;
		internal bool m_Loop;

		public float length { get { return m_Length; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return m_Loop; } }
		public int shortNameHash { get { return Animator.StringToHash(m_Name); } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
		public int nameHash { get { return fullPathHash; } }

		public bool IsName(string name)
		{
			return name == m_Name || name == "Base Layer." + m_Name;
		}
	}
}
