// Stand-in for UnityEngine.EventSystems.BaseEventData (the Unity engine can't be had here): data of a UI event.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		protected readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		public bool used { get; private set; }

		public void Reset() { used = false; }
	}
}
