/*
 * Loads a dark GUI skin, then builds a ConfigurationCenter menu from the MENU sheet of the
 * project's Configuration.xls and draws it on every GUI pass. triggerCenter switches full screen
 * off or on for two specific buttons.
 */
using UnityEngine;
using System.Collections;
using Blueprint;
using Motion.MotionPlatform;
 
/// <summary>
/// 系统配置文件，系统显示图形界面。
/// </summary>
public class SystemConfiguratin :MonoBehaviour
{
    public static bool show;
    public static ConfigurationCenter ConfigurationMenuClass;
    public static GUISkin skin_Black;

    void Awake()
    {
        skin_Black = (GUISkin)Resources.Load("_Sketch/GUISkin/SystemConfigSkin/DarkBlack");
    }

	// Use this for initialization
	void Start ()
	{
        ConfigurationMenuClass = new ConfigurationCenter();
        // This is a file path under Application.dataPath, built from MotionPlatformData.projectName.
        ConfigurationMenuClass.Init(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_项目配置/Configuration.xls", "MENU");
	}

    void OnGUI()
    {
        ConfigurationMenuClass.OnGUI();
    }

    public void triggerCenter(string type, string windowname, string componentname, Hashtable txt)
    {
        // All three strings must match exactly; any other event is ignored.
        if (type == "Button" && windowname == "退出全屏" && componentname == "QuitFullScreen")
        {
            Screen.fullScreen = false;
        }
        else if (type == "Button" && windowname == "恢复全屏" && componentname == "FullScreen")
        {
            Screen.fullScreen = true;
        }
    }
}
