/*
 * Holds a global flag for English versus Chinese and passes every change to
 * MotionPlatformLanguage, so both stay in step.
 */
using UnityEngine;
using Motion.MotionPlatform;
/// <summary>
/// 运动平台语言版本，若为true，则为英语版本，否则为中文版本
/// </summary>
public class PlatformLanguage
{
    /// <summary>
    /// 英文版本标志，若为True则当前版本为英文版本，若为false则为中文版本
    /// </summary>
    static bool _IsEnglish = false;

    /// <summary>
    /// 获取运动平台版本，若为英文则返回True，若为中文则返回false
    /// </summary>
    public static bool IsEnglish
    {
        get
        {
            return _IsEnglish;
        }
    }

    public static void SetPlatformLanguageFromPC()
    {
        // Only "true" or "false", in any letter case, change the flag; any other stored value,
        // including an unset key, leaves it as it is.
        string tmpTaskName = PlayerPrefs.GetString("PlatformLanguage");
        if (tmpTaskName.ToLower() == "true")
        {
            SetPlatformLanguage(true);
        }
        else if (tmpTaskName.ToLower() == "false")
        {
            SetPlatformLanguage(false);
        }
    }

    /// <summary>
    /// 设置运动平台版本，若为英文则返回True，若为中文则返回false
    /// </summary>
    /// <param name="tmpBool"></param>
    public static void SetPlatformLanguage(bool tmpBool)
    {
        _IsEnglish = tmpBool;
        MotionPlatformLanguage.SetPlatformLanguage(_IsEnglish);
    }
}
