// Stand-in for UnityEngine.EventSystems.IDropHandler (the Unity engine can't be had here): EventSystem.Click and the UI components call it.
namespace UnityEngine.EventSystems
{
	public interface IDropHandler : IEventSystemHandler
	{
		void OnDrop(PointerEventData eventData);
	}
}
