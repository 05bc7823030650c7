// Stand-in for UnityEngine.AudioListener (the Unity engine can't be had here): hears nothing, keeps the global volume and pause.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
