/*
 * OnClick clears MotionPara.triggerPlay, as the other trigger handlers do when their condition is
 * met.
 */
using UnityEngine;

public class UGUIClick : MonoBehaviour
{

	public void OnClick()
	{
		Motion.MotionPlatform.MotionPara.triggerPlay = false;
	}
}
