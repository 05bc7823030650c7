// Stand-in for UnityEngine.RuntimeAnimatorController (the Unity engine can't be had here): an Animator's controller and its clips.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}
}
