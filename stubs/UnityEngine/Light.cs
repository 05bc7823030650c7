// Stand-in for UnityEngine.Light (the Unity engine can't be had here): a light that lights nothing, keeping its settings.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public float shadowStrength = 1f;
		public Texture cookie;
		public Flare flare;
		public int cullingMask = -1;
	}
}
