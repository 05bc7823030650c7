/*
 * Builds a shared dropdown hierarchy menu from the current project's menu spreadsheet (sheet MENU)
 * once at start, draws it on every GUI pass, and rebuilds it whenever the language flag changes;
 * the static field lets other code reach the current menu.
 */
using UnityEngine;
using Motion.MotionPlatform;

public class HierarchyMenu : MonoBehaviour
{
    public static HierarchyCenter HierarchyMenuClass;

    GameObject HierarchyObj;
	
	/// <summary>
	/// Language flag seen at the last build; Update compares it each frame to detect a switch.
	/// </summary>
	bool recordLanguage;

    /// 下拉层级菜单函数和其属性无关，只是一个调用

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
		recordLanguage = PlatformLanguage.IsEnglish;
        LoadHierarchyMenuInfo();
    }

    public void LoadHierarchyMenuInfo()
    {
        //创建Unity原始下拉层级菜单
        if (HierarchyObj != null)
            Destroy(HierarchyObj);
        HierarchyObj = new GameObject("HierarchyText");
        HierarchyObj.AddComponent<GUIText>();
        // The hidden GUIText is only handed to HierarchyCenter.
        HierarchyObj.GetComponent<GUIText>().enabled = false;
        HierarchyObj.GetComponent<GUIText>().font = FuncPara.defaultFont;
        HierarchyObj.GetComponent<GUIText>().fontSize = 15;

        //创建自适应的下拉层级菜单
        HierarchyMenuClass = new HierarchyCenter(FuncPara.sty_HierarchyBg, FuncPara.sty_HierarchyArrow, FuncPara.sty_HierarchyLine, FuncPara.sty_HierarchyFont, HierarchyObj);
        HierarchyMenuClass.Init(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_项目配置/下拉层级菜单.xls", "MENU");

        //层级菜单读表后，编辑器打开读取Info.xml，然后未完成的剧情主干线导致跳转按钮和分支线按钮设置为保存界面失效，所以在读完菜单表后强制重新读取Info.xml
        GetComponent<TeachWinow>().CaseAllowInfoParse();
    }

    // Update is called once per frame
    void Update()
    {
		if (recordLanguage != PlatformLanguage.IsEnglish)
		{
			LoadHierarchyMenuInfo();
			recordLanguage = PlatformLanguage.IsEnglish;
		}
    }

    void OnGUI()
    {
        GUI.depth = 0;

        HierarchyMenuClass.OnGUI(Event.current);
   }

    public void Clear()
    {
        // Destroys only the GUIText object; the static menu reference remains set.
        Destroy(HierarchyObj);
    }
}
