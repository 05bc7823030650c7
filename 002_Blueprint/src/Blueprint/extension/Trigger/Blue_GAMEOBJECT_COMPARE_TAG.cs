/*
 * Fires the trigger's event on every frame in which the tag of the object held by a GameObject
 * variable equals a fixed text, or in the other mode differs from it, and writes the outcome to an
 * optional bool variable. ParaParser takes the variable, the tag text, the result variable or
 * none, and the mode, in that order. OnUpdate reads the object's current tag each frame, so
 * retagging the object or placing another object in the variable changes the outcome without
 * reparsing.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Trigger
{
    public class Blue_GAMEOBJECT_COMPARE_TAG : BlueViewBehaviour
    {
        /// <summary>
        /// Being a bool, it is false, the not-equal mode, until ParaParser sets it from the fourth
        /// parameter.
        /// </summary>
        bool _activeMode;   //true为“=”，false为“≠”操作
        /// <summary>
        /// Stays a private default when the third parameter is none or null, so the outcome is
        /// computed but not published.
        /// </summary>
        private BlueBool _resultBool = new BlueBool();
        private BlueGameObject _inGameObject = new BlueGameObject();
        private string _gameObjectTag = string.Empty;

        public override void OnUpdate()
        {
            if (_inGameObject.Value == null)
            {
                _resultBool.Value = false;
                return;
            }
            if (_activeMode)
            {
                // The tag is compared with ordinal, case-sensitive string ==, so the tag "Player"
                // against the text "player" does not match.
                if (_inGameObject.Value.tag == _gameObjectTag)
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
                // Not-equal mode fires on every frame the tags differ, not only when they first
                // start to differ.
                if (_inGameObject.Value.tag != _gameObjectTag)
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
                Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数需要为4个，请检查传入参数！");
                return false;
            }
            // The object must come from a *name variable. The tag text follows as the second
            // parameter and is taken exactly as written, without trimming.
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
                        Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueGameObject变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数格式错误： + " + para_array[0] + "，该BlueGameObject变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数格式错误： + " + para_array[0] + "，应为BlueGameObject类型，请检查公式表填写！");
                return false;
            }

            //另一个物体的标签是string类型参数
            this._gameObjectTag = para_array[1];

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
                        Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量，请检查！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数格式错误： + " + para_array[2] + "，该BlueBool变量未创建，请检查公式表填写！");
                    return false;
                }
            }
            else //如果没有bool返回值也可以是空值，在这种情况下是用默认的throw
            {
                // "none" or "null" in any letter case keeps the private result bool, and any other
                // literal is refused.
                if (para_array[2].ToLower() != "none" && para_array[2].ToLower() != "null")
                {
                    Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数格式错误： + " + para_array[2] + "，应为以*开头的BlueBool变量或者None，请检查！");
                    return false;
                }
            }

            //最后判断操作类型
            try
            {
                // Only true or false, in any letter case, pass bool.Parse. Other text is refused
                // and the mode is left unchanged.
                this._activeMode = bool.Parse(para_array[3]);
            }
            catch
            {
                Debug.LogError("GAMEOBJECT_COMPARE_TAG|物体标签比较 触发传入参数格式错误： + " + para_array[3] + "，应为bool类型，请检查！");
                return false;
            }

            return true;
        }

    }
}
