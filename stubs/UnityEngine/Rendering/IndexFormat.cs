// Stand-in for UnityEngine.Rendering.IndexFormat (the Unity engine can't be had here): a mesh keeps the
// format it is given; the stand-in's meshes hold any vertex count.
namespace UnityEngine.Rendering
{
	public enum IndexFormat
	{
		UInt16 = 0,
		UInt32 = 1
	}
}
