// Stand-in for UnityEngine.EventSystems.IDragHandler (the Unity engine can't be had here): EventSystem.Click and the UI components call it.
namespace UnityEngine.EventSystems
{
	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
