// Stand-in for UnityEngine.CameraClearFlags (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}
}
