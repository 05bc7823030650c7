// Stand-in for UnityEngine.TerrainCollider (the Unity engine can't be had here): a unit box around the transform.
namespace UnityEngine
{
	public class TerrainCollider : Collider
	{
	}
}
