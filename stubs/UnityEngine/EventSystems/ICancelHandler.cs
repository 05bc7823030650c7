// Stand-in for UnityEngine.EventSystems.ICancelHandler (the Unity engine can't be had here): EventSystem.Click and the UI components call it.
namespace UnityEngine.EventSystems
{
	public interface ICancelHandler : IEventSystemHandler
	{
		void OnCancel(BaseEventData eventData);
	}
}
