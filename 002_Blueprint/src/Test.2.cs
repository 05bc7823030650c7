/*
 * Exercises the ExpressionManager API once at startup and logs what happens. It creates variables
 * and formulas, changes a variable and then a formula, and prints which formulas depend on a
 * variable and which variables a formula uses. Errors gathered in ExpressionManager.Errors are
 * logged by PrintError, split by severity.
 */
using UnityEngine;
using System.Collections.Generic;
using Expression.impl;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // A type can be given either as a type-name string or as a System.Type, as the next two
        // calls show.
        ExpressionManager.CreateVariable("a", "int", 5);
        ExpressionManager.CreateVariable("b", typeof(float), 50f);
        // c depends on a and b, and d depends on c, so with a at 5 and b at 50, d works out to 55
        // - 3 = 52.
        ExpressionManager.CreateExpression("c", "a + b");
        if (ExpressionManager.Errors.Count > 0)
        {
            PrintError(ExpressionManager.Errors);
        }
        if (ExpressionManager.CreateExpression("d", "c - 3"))
        {
            Debug.Log("第一次打印公式d————————————————————————————————");
            Debug.Log("公式：" + ExpressionManager.GetExpression("d"));
            Debug.Log("值：" + ExpressionManager.GetValue("d"));
            Debug.Log("类型：" + ExpressionManager.GetCurrentType("d"));
        }
        else
        {
            PrintError(ExpressionManager.Errors);
        }
        // The change to b must flow through c into d: with b at 100, c becomes 105 and d becomes
        // 102. AssociatedExpression then lists the formulas that b affects.
        if (ExpressionManager.ChangeValue("b", 100f))
        {
            Debug.Log("改变变量b的值后打印公式d————————————————————————————————");
            Debug.Log("公式：" + ExpressionManager.GetExpression("d"));
            Debug.Log("变量：" + ExpressionManager.GetVariable("b"));
            Debug.Log("值：" + ExpressionManager.GetValue("d"));
            Debug.Log("类型：" + ExpressionManager.GetCurrentType("d"));
            Debug.Log("改变变量后受影响的公式*************************************************************");
            List<string> tempList = ExpressionManager.AssociatedExpression("b");
            for (int i = 0; i < tempList.Count; i++)
            {
                Debug.Log("关联公式：" + tempList[i] + "，当前值：" + ExpressionManager.GetValue(tempList[i]));
            }
            Debug.Log("Over*******************************************************************************");
        }
        // Once d is a * 3 it no longer uses b, so the second list shows whether
        // AssociatedExpression drops d.
        if (ExpressionManager.ChangeExpression("d", "a * 3"))
        {
            Debug.Log("改变公式d的公式后打印公式d————————————————————————————————");
            Debug.Log("公式：" + ExpressionManager.GetExpression("d"));
            Debug.Log("值：" + ExpressionManager.GetValue("d"));
            Debug.Log("类型：" + ExpressionManager.GetCurrentType("d"));
            Debug.Log("此时与b关联的公式*************************************************************");
            List<string> tempList = ExpressionManager.AssociatedExpression("b");
            for (int i = 0; i < tempList.Count; i++)
            {
                Debug.Log("关联公式：" + tempList[i] + "，当前值：" + ExpressionManager.GetValue(tempList[i]));
            }
            Debug.Log("Over*******************************************************************************");
        }
        ExpressionManager.ChangeExpression("d", "c + 5");
        Debug.Log("改变d公式后，此时与d相关的变量*************************************************************");
        // AssociatedSubVariable works in the other direction and lists the names that d is built
        // from.
        List<string> tempList2 = ExpressionManager.AssociatedSubVariable("d");
        for (int i = 0; i < tempList2.Count; i++)
        {
            Debug.Log("相关变量：" + tempList2[i] + "，当前值："+ ExpressionManager.GetValue(tempList2[i]));
        }
        Debug.Log("Over*******************************************************************************");

        // A formula can call random with a range, and both its value and its text are logged.
        ExpressionManager.CreateExpression("test", "random(0.1, 0.9)");
        Debug.Log(ExpressionManager.GetValue("test"));
        Debug.Log(ExpressionManager.GetExpression("test").ToString());

        ExpressionManager.CreateVariable("testStr", "string", "nihao");
        Debug.Log(ExpressionManager.GetValue("testStr"));
	}

    //打印错误列表
    public void PrintError(List<ParseError> error_list)
    {
        // Entries of Error severity go to the error log, and all others go to the warning log.
        for (int i = 0; i < error_list.Count; i++)
        {
            if (error_list[i].GetSeverity() == ParseError.Severity.ERROR)
            {
                Debug.LogError(error_list[i].GetMessage());
            }
            else
            {
                Debug.LogWarning(error_list[i].GetMessage());
            }
        }
    }

}
