/*
 * Shows a draggable student information window once the launch file has been accepted. The window
 * lists three captions beside the student name, the student ID and the display text of the current
 * task's menu entry. Update picks the title language each frame. OnGUI stores the returned rect so
 * that dragging persists.
 */
using UnityEngine;

public class VisibleInfo : MonoBehaviour {
    Rect recSTU_info = new Rect();
    string titile = string.Empty;
    void Start()
    {
        // The 200x120 window sits at the left edge, 150 pixels above the bottom, so its lower 30
        // pixels stay on screen.
        recSTU_info = new Rect(0, Screen.height - 150, 200, 120);
    }
    void Update()
    {
        if (PlatformLanguage.IsEnglish)
        {
            titile = "Student Information";
        }
        else
        {
            titile = "学生信息";
        }
    }
    void OnGUI()
    {
        if (GarreFenParams.IsSuccess)
        {
            recSTU_info = GUI.Window(231, recSTU_info, mySTU_info, string.Empty);
        }
    }
    void mySTU_info(int id)
    {
        GUI.Box(new Rect(0, 0, 200, 30),titile);
        GUI.Box(new Rect(0, 30, 80, 30), GarreFenParams.INTRODUCE_INDEX[0]);
        GUI.Box(new Rect(0, 60, 80, 30), GarreFenParams.INTRODUCE_INDEX[1]);
        GUI.Box(new Rect(0, 90, 80, 30), GarreFenParams.INTRODUCE_INDEX[2]);

        GUI.Box(new Rect(80, 30, 120, 30), GarreFenParams.STU_NAME);
        GUI.Box(new Rect(80, 60, 120, 30), GarreFenParams.STU_ID);
        // The menu key is "Case" plus the task, so task 3 reads the entry "Case3".
        GUI.Box(new Rect(80, 90, 120, 30), HierarchyMenu.HierarchyMenuClass._hierarchyIDDic["Case" + GarreFenParams.STU_TASK].DisplayStr);
        GUI.DragWindow();
    }
}
