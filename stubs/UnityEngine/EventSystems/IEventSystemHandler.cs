// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (the Unity engine can't be had here): base of the UI event handlers.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
