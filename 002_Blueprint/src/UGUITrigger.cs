/*
 * Turns a table row into a trigger bound to a uGUI button. InfoGet finds the named object,
 * attaches a UGUIClick component and routes the button's click to it, then registers a trigger
 * unit with TriggerManager. AfterMotionInvalid undoes that wiring.
 */
using Blueprint.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary> UGUI类型的触发器。 </summary>
public class UGUITrigger : TriggerInfo
{
    GameObject btnObj;
    /// <summary> 按钮组件 </summary>
    Button button;
    /// <summary> 点击按钮触发的响应 </summary>
    UGUIClick _uguiClick;

    private TriggerUnit tempUnit = new TriggerUnit();//当前触发器

    /// <summary>UGUITrigger 表格写法 ：UGUI ,UI的名字</summary>
    public UGUITrigger()
    {
    }

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow)
    {
        // Column offset, so the UI name is read from column 4 rather than column 3.
        int n = 1;//增加列数偏移量

        string tempValue1 = tmpDataRow[3 + n].ToString();//获取UI名

        btnObj = null;
        if (tempValue1 != string.Empty)
        {
            btnObj = Blueprint.framework.impl.GameObjectTools.FindGameObject(tempValue1);
        }
        if (btnObj == null)
        {
            Debug.LogError(tmpDataRow.Pos(3 + n) + "，UGUI触发的UI物体不存在：" + tempValue1);
            button = null;
            _uguiClick = null;
            return;
        }

        button = btnObj.GetComponent<Button>();
        // Every InfoGet adds a new UGUIClick, so each call must be matched by AfterMotionInvalid,
        // which removes and destroys that component.
        _uguiClick = btnObj.AddComponent<UGUIClick>();
        button.onClick.AddListener(_uguiClick.OnClick);

        TriggerManager.triggerUnitList.Add(tempUnit);
    }

    public override void SingleTrigger(Event current_event)
    {

    }

    //清除消息
    public override void AfterMotionInvalid(bool triggerFinish)
    {
        if (button == null || _uguiClick == null) return;
        button.onClick.RemoveListener(_uguiClick.OnClick);
        Destroy(_uguiClick);
    }

}
