// Stand-in for UnityEngine.EventSystems.IDeselectHandler (the Unity engine can't be had here): EventSystem.Click and the UI components call it.
namespace UnityEngine.EventSystems
{
	public interface IDeselectHandler : IEventSystemHandler
	{
		void OnDeselect(BaseEventData eventData);
	}
}
