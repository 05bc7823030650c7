// Stand-in for UnityEngine.AnimationClip (the Unity engine can't be had here): a clip that moves nothing, with its length and frame rate.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate = 60f;
		public WrapMode wrapMode;
		public bool legacy;
	}
}
