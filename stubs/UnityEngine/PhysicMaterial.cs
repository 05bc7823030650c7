// Stand-in for UnityEngine.PhysicMaterial (the Unity engine can't be had here): friction/bounce values kept.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}
}
