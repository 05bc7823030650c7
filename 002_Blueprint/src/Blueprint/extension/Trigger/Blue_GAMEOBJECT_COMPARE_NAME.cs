/*
 * Fires the trigger's event on every frame in which the name of the object held by a GameObject
 * variable equals a fixed text, or in the other mode differs from it, and writes the outcome to an
 * optional bool variable. ParaParser takes the variable, the name text, the result variable or
 * none, and the mode, in that order. OnUpdate reads the object's current name each frame. A
 * rename, or a different object placed in the variable, therefore changes the outcome without
 * reparsing.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_GAMEOBJECT_COMPARE_NAME : BlueViewBehaviour
    {

        
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();
        private string _gameObjectName = string.Empty;
        /// <summary>
        /// Starts true, the equal-name mode, but a successful ParaParser always overwrites it from
        /// the fourth parameter.
        /// </summary>
        private bool _activeMode = true;

        public override void OnUpdate()
        {
            if (_inGameObject.Value == null)
            {
                _resultBool.Value = false;
                return;
            }
            if (_activeMode)
            {
                // String == is ordinal and case-sensitive: the name "Door" against the text "door"
                // does not match, so equal mode stays silent while not-equal mode fires.
                if (_inGameObject.Value.name == _gameObjectName)
                {
                    _resultBool.Value = true;
                    SendEvent();
                }
                else
                {
                    _resultBool.Value = false;
                }
            }
            else
            {
                // The result bool is true only on frames where the event is sent.
                if (_inGameObject.Value.name != _gameObjectName)
                {
                    _resultBool.Value = true;
                    SendEvent();
                }
                else
                {
                    _resultBool.Value = false;
                }
            }
        }
        /// <summary>
        /// 触发公用的传入参数解析器，请在这里规范传入参数的个数和类型
        /// </summary>
        /// <param name="para_array">字符串传入参数数组，请参照数组规范</param>
        /// <returns>自动传入参数规范的返回值，成功为真</returns>
        public override bool ParaParser(string[] para_array)
        {
            //只需要4个参数
            if (para_array.Length != 4)
            {
                Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较 触发传入参数需要为4个，请检查传入参数！");
                return false;
            }
            // The first parameter must be a *name GameObject variable. The second is taken as the
            // name exactly as written, with no trimming and no * handling, so "*x" is compared as
            // literal text.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (var.GetType() == typeof(BlueGameObject))
                    {
                        this._inGameObject = (BlueGameObject)var;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }

            //另一个物体
            this._gameObjectName = para_array[1];

            //判断结果的bool量，这里可以是 none 空 或者填写一个变量
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (var.GetType() == typeof(BlueBool))
                    {
                        this._resultBool = (BlueBool)var;
                    }
                    else
                    {
                        Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较 触发传入参数格式错误： + " + para_array[2] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else //如果没有bool返回值也可以是空值，在这种情况下是用默认的throw
            {
                // "null" and "none" in any letter case keep the private default result bool.
                if (para_array[2].ToLower() != "null" && para_array[2].ToLower() != "none")
                {
                    Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }
            
            //最后判断操作类型
            try
            {
                // Only true or false, in any letter case, pass bool.Parse. Other text is refused
                // and the mode keeps its earlier value.
                this._activeMode = bool.Parse(para_array[3]);
            }
            catch
            {
                Debug.LogError("GAMEOBJECT_COMPARE_NAME|物体名字比较： + " + para_array[3] + "，应为bool类型，请检查！");
                return false;
            }

            return true;
        }

    }
}
