/*
 * Builds a set-variable motion step: the target variable ID comes from column 3, and its new value
 * from the expression text in column 4. The text is evaluated through a scratch expression or a
 * scratch string variable, so the target variable itself is not changed while the row is read. The
 * result is converted to the target's current type, stored on a near-instant step and appended to
 * motion_list. In the editor, in CreateState mode, a snapshot of all variables is recorded
 * through the reflected ReflectionManager, with the target shown at its new value.
 */
using Blueprint.Data;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
namespace Motion.MotionPlatform
{
    public class Motion_Program_SetVariable : IMotionFunctionInfo
    {
        /// <summary>
        /// Always returns true, because every problem with the ID or the value is only logged.
        /// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            FunctionMotion mothion = new FunctionMotion();

            mothion.CurrentMotion = MotionType.SetVariable;

            string varID = data_row[3].ToString();
            // An unknown ID is logged, but the step is still built with it.
            if (!Expression.impl.ExpressionManager.IsCreatedVariable(varID))
            {
                Debug.LogError(data_row.Pos(3) + "对应的公式表参数ID填写错误！");
            }
            mothion.varID = varID;

            //创建一个临时公式设置临时变量，这样可以对变量表的表达式数值任意设定不改变原始的变量值
            string formula = data_row[4].ToString();
            // A non-string target evaluates the formula as the expression tmpValue, while a string
            // target stores the text as the string variable tmpValue2. Both names are reused
            // across rows: each is created on first use and overwritten afterwards.
            if (Expression.impl.ExpressionManager.GetCurrentType(mothion.varID) != typeof(string))
            {
                if (!Expression.impl.ExpressionManager.IsCreatedExpression("tmpValue"))
                {
                    Expression.impl.ExpressionManager.CreateExpression("tmpValue", formula);
                }
                else
                {
                    Expression.impl.ExpressionManager.ChangeExpression("tmpValue", formula);
                }
            }
            else
            {
                if (!Expression.impl.ExpressionManager.IsCreated("tmpValue2"))
                {
                    Expression.impl.ExpressionManager.CreateVariable("tmpValue2", "string", formula);
                }
                else
                {
                    Expression.impl.ExpressionManager.ChangeValue("tmpValue2", formula);
                }
            }

            float varValue = 0;
            int tmpintValue = 0;
            double doubleValue = 0;
            bool tmpBoolValue = false;

            string tmpValue = "";
            try
            {
                // An evaluation error is only logged and leaves tmpValue empty, so the numeric and
                // bool parses below then fail.
                if (Expression.impl.ExpressionManager.GetCurrentType(mothion.varID) != typeof(string))
                {
                    tmpValue = Expression.impl.ExpressionManager.GetValue("tmpValue").ToString();
                }
                else
                {
                    tmpValue = Expression.impl.ExpressionManager.GetValue("tmpValue2").ToString();
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
            // The evaluated text is parsed to the target's type. On failure the parse leaves the
            // default, 0 or false, which is still stored after the error is logged; e.g. "3.5" for
            // an int target logs an error and stores 0.
            if (Expression.impl.ExpressionManager.GetCurrentType(mothion.varID) == typeof(float))
            {
                if (!float.TryParse(tmpValue, out varValue))
                {
                    Debug.LogError(data_row.Pos(3) + "对应的公式表参数ID的设置值填写错误！");
                }
                mothion.varValue = varValue;
            }
            else if (Expression.impl.ExpressionManager.GetCurrentType(mothion.varID) == typeof(double))
            {
                if (!double.TryParse(tmpValue, out doubleValue))
                {
                    Debug.LogError(data_row.Pos(3) + "对应的公式表参数ID的设置值填写错误！");
                }
                mothion.varValue = doubleValue;
            }
            else if (Expression.impl.ExpressionManager.GetCurrentType(mothion.varID) == typeof(bool))
            {
                if (!bool.TryParse(tmpValue, out tmpBoolValue))
                {

                    Debug.LogError(data_row.Pos(3) + "对应的公式表参数ID的设置值填写错误！");
                }
                mothion.varValue = tmpBoolValue;
            }
            else if (Expression.impl.ExpressionManager.GetCurrentType(mothion.varID) == typeof(int))
            {
                if (!int.TryParse(tmpValue, out tmpintValue))
                {
                    Debug.LogError(data_row.Pos(3) + "对应的公式表参数ID的设置值填写错误！");
                }
                mothion.varValue = tmpintValue;
            }
            else
            {
                // String targets, and any other type, keep the evaluated text as it is.
                mothion.varValue = tmpValue;
            }

            // A fixed 0.01 duration makes the assignment an almost instantaneous step.
            mothion.StandardTime = 0.01f;

            mothion.EndTime = mothion.StandardTime / mothion.SpeedRate;
            motion_list.Add(mothion);

            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                Hashtable ht = new Hashtable();//用于参数传递
                // Every known variable goes into the snapshot: the target gets its pending value
                // and the others their current values from VariableManager. Hashtable.Add throws
                // if a name appears twice in _varList.
                for (int i = 0; i < VariableManager._varList.Count; i++)
                {
                    if (mothion.varID == VariableManager._varList[i])
                    {
                        ht.Add(VariableManager._varList[i], mothion.varValue);
                    }
                    else
                    {
                        ht.Add(VariableManager._varList[i], VariableManager.GetValue(VariableManager._varList[i]));
                    }
                }

                System.Type rmType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                // Uses the same lazy lookup and caching of the manager as the hide/show step.
                if (MotionPlatformData.st_ReflectionManager == null && rmType != null)
                {
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(rmType);
                }
                if (MotionPlatformData.st_ReflectionManager != null && rmType != null)
                {
                    System.Reflection.MethodInfo mi = rmType.GetMethod("ReflectionAddState");
                    System.Reflection.BindingFlags bf = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
                    // One "State_Variables" entry per row is recorded under the fixed name
                    // "Variables".
                    mi.Invoke(MotionPlatformData.st_ReflectionManager, bf, System.Type.DefaultBinder, new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Variables", "Variables", ht }, null);
                }
            }

            return true;
        }
    }
}
