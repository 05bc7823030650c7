// Stand-in for the Standard Assets depth-of-field camera effect: a component on a camera that keeps
// its focal distance (CameraDepthOfField sets it each frame); nothing is drawn.
using UnityEngine;

public class DepthOfField34 : MonoBehaviour
{
	public float focalPoint = 1f;
}
