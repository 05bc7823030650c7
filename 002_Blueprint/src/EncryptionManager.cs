/*
 * The licence manager that Main asks before it loads a project. Decrypt runs the project's own
 * checks in turn: IDParser reads the project's ID and the company ID, FileDecode checks the key
 * file licence, and the trial record (EncryptionTimer) is the fallback. A project passes only when
 * one of them passes; otherwise Decrypt reports it locked and Main loads nothing.
 */
using UnityEngine;
using Blueprint.framework.impl;

public class EncryptionManager : MonoBehaviour
{
	public static EncryptionManager Instance = null;

	/// <summary>
	/// 当前项目的项目ID（IDParser读取）
	/// </summary>
	public static string SoftwareID = "unknow";

	/// <summary>
	/// 通过试用期验证时的计时器，退出时记录使用时间
	/// </summary>
	private EncryptionTimer _timer = null;

	/// <summary>
	/// 解密项目，返回是否通过授权验证
	/// </summary>
	public bool Decrypt(string project)
	{
		EncryptionData.SoftwareName = project;
		SoftwareID = new IDParser().ReadProjectID(project);

		DecodingFlag flag = new FileDecode().IsFileIdentitySuccess();
		if (flag == DecodingFlag.Fail)
		{
			EncryptionTimer timer = new EncryptionTimer();
			if (timer.Start())
			{
				_timer = timer;
				flag = DecodingFlag.TrialVersionDecoding;
			}
		}

		if (flag == DecodingFlag.Fail)
		{
			Debug.LogError("项目：" + project + "，未通过授权验证，该项目已加密锁定，不能加载！");
			return false;
		}
		return true;
	}

	void OnApplicationQuit()
	{
		if (_timer != null)
		{
			_timer.BeforeQuit();
		}
	}
}
