// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (the Unity engine can't be had here): EventSystem.Click and the UI components call it.
namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
