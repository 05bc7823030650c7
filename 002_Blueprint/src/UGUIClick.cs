/*
 * OnClick clears MotionPlatformData.triggerPlay, as the other trigger handlers do when their condition is
 * met.
 */
using UnityEngine;
using Motion.MotionPlatform;

public class UGUIClick : MonoBehaviour
{

	public void OnClick()
	{
		Motion.MotionPlatform.MotionPlatformData.triggerPlay = false;
	}
}
