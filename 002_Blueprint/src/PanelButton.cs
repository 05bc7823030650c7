/*
 * Thin panel-button helper: ButtonLocation forwards to PanelManager.GetButtonPos, which fills
 * is_right by reference, while Btn_Function does nothing and DetectionLongPress always returns
 * false.
 */
using UnityEngine;
using Blueprint.Data;


public class PanelButton: MonoBehaviour
{
    void Start()
    {
       
    }

    /// <summary>
    /// 得到按钮的位置，以及是否挨着右侧边缘
    /// </summary>
    public Vector2 ButtonLocation(string btn_name,ref bool is_right)
    { 
        return PanelManager.GetButtonPos(btn_name, ref is_right);
    }

    public void Btn_Function(string btn_name)
    {
     
    }

    /// <summary>
    /// 长按按钮
    /// </summary>
    public bool DetectionLongPress(string btn_string, float step_LongPress)
    {
        return false;
    }
}
