// Stand-in for UnityEngine.SceneManagement.LoadSceneMode (the Unity engine can't be had here).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}
}
