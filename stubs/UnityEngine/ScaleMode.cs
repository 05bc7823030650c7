// Stand-in for UnityEngine.ScaleMode (the Unity engine can't be had here).
namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
}
