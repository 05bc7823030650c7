// Stand-in for UnityEngine.EventSystems.AxisEventData (the Unity engine can't be had here): data of a move event.
namespace UnityEngine.EventSystems
{
	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
}
