// Stand-in for UnityEngine.GUILayer (the Unity engine can't be had here): a camera component that draws nothing.
namespace UnityEngine
{
	public class GUILayer : Behaviour
	{
	}
}
