/*
 * Opens a TriggerWindow on the main scene object, configured with an input count and several row
 * fields, and removes the window when the step ends. The main object comes from
 * FuncPara.Main_GameObject and is cached by its name in the shared trigger object dictionary.
 */
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;

public class InputTrigger : TriggerInfo {
    public GameObject MyObj;

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow) {
        int addInt = 1;
        GameObject triggerOBJ;
        if (!TriggerFunctionManager._triggerObjs.
            ContainsKey(FuncPara.Main_GameObject.name))
        {
            triggerOBJ =  FuncPara.Main_GameObject;
            TriggerFunctionManager._triggerObjs.Add(FuncPara.Main_GameObject.name, triggerOBJ);
        }
        else
        {
            triggerOBJ = TriggerFunctionManager._triggerObjs[FuncPara.Main_GameObject.name];
        }
        MyObj = triggerOBJ;
        int tempTimes = 0;
        // A non-numeric count only logs, and the window still opens with 0.
        if (!int.TryParse(tmpDataRow[5 + addInt].ToString(), out tempTimes))
        {
            Debug.LogError("输入次数出错");
        }

        TriggerWindow triggerWindow = triggerOBJ.AddComponent<TriggerWindow>();
        // Arguments follow Initial's parameter order, not column order: the count from column 6,
        // then columns 7, 5, 8, 9 and 10.
        triggerWindow.Initial(
            tempTimes, 
            tmpDataRow[6 + addInt].ToString(),
            tmpDataRow[4 + addInt].ToString(),
            tmpDataRow[7 + addInt].ToString(),
            tmpDataRow[8 + addInt].ToString(),
            tmpDataRow[9+addInt].ToString()
            );
    }

    public override void SingleTrigger(Event current_event) {
    }

    public override void AfterMotionInvalid(bool triggerFinish) {
        // Removes the window only if one is still attached.
        if (MyObj.GetComponent<TriggerWindow>() != null)
        {
            Component.Destroy(MyObj.GetComponent<TriggerWindow>());
        }
    }
}
