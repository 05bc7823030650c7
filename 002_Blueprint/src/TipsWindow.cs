/*
 * The part tip (PartsTips, ShowVariable): ComponentsFormat lays out FuncPara.componentString beside
 * the mouse, sized to the text; ComponentsGUI draws it while FuncPara.componentDisplay is set.
 */
using UnityEngine;

public static class TipsWindow
{
    /// <summary>
    /// 部件提示框位置与大小（屏幕坐标，左上角为原点）
    /// </summary>
    public static Rect componentRect = new Rect(0, 0, 0, 0);

    public static void ComponentsFormat()
    {
        // 每字约16像素宽，加左右边距
        float width = FuncPara.componentString.Length * 16 + 32;
        componentRect = new Rect(Input.mousePosition.x + 16, Screen.height - Input.mousePosition.y + 16, width, 40);
    }

    public static void ComponentsGUI()
    {
        if (FuncPara.componentDisplay)
            GUI.Label(componentRect, FuncPara.componentString, FuncPara.sty_TipsWindow);
    }
}
