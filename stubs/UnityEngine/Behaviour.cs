// Stand-in for UnityEngine.Behaviour (the Unity engine can't be had here): a component that can be enabled or disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				OnEnabledChanged();
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && !m_Destroyed && m_GameObject.activeInHierarchy; } }

		internal virtual void OnEnabledChanged() { }
	}
}
