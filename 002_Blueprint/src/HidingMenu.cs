/*
 * The hidden side menu on the main object. Its video icon is shown while the current table has a
 * teaching video (TestVedioCamera.SetVedioName).
 */
using UnityEngine;

public class HidingMenu : MonoBehaviour
{
	/// <summary>
	/// 视频图标是否显示
	/// </summary>
	public bool vedioIcon = false;

	public void SetVedioIcon(bool is_show)
	{
		vedioIcon = is_show;
	}
}
