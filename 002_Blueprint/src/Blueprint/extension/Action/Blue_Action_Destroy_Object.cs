/*
 * Destroys one scene object after a delay, and can first detach its direct children so they are
 * not destroyed with it. ParaParser must succeed before Init or Active run. It takes three
 * positional settings: the target, the delay in seconds and the detach flag. Each setting is
 * either literal text or a "*"-prefixed name of a shared variable. Init and Active then do the
 * same work: read the bool state, and if it is true, detach the children when asked and schedule
 * DestroyObj through Invoke.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 销毁物体，可以设置销毁时间，默认的是马上销毁（0）
    /// </summary>
    public class Blue_Action_Destroy_Object : BlueActionBehaviour
    {
        /// <summary>
        /// Target to destroy. It becomes the fetched shared variable when the first setting starts
        /// with "*"; otherwise a name lookup fills it once, at parse time.
        /// </summary>
        private BlueGameObject _blueDeleObj = new BlueGameObject();
        /// <summary>
        /// Delay in seconds, 0 by default. When it is a shared variable, its value is read each
        /// time Init or Active schedules the destroy, not only at parse time.
        /// </summary>
        private BlueFloat _time = new BlueFloat(0);
        /// <summary>
        /// When true, the target's direct children are unparented before the destroy is scheduled.
        /// </summary>
        private BlueBool _childFlag = new BlueBool();

        /// <summary>
        /// Last bool read from StateVar. It keeps its previous value, false at first, whenever the
        /// state is not bool-typed.
        /// </summary>
        private bool _switch;
        public Blue_Action_Destroy_Object()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            // Any count other than three fails before any lookup, so no field is changed.
            if (para_array.Length != 3)
            {
                UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应参数个数传入错误，应为3个");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                // The variable name is the text after the star; for example, "*door" names the
                // variable door.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueDeleObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        // A shared target must already hold an object at parse time, not only when
                        // Init or Active runs.
                        if (_blueDeleObj.Value == null)
                        {
                            UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应中，物体" + para_array[0].Substring(1) + "不存在！");
                            return false;
                        }
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueDeleObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // This check covers the literal-name path, where the lookup may return nothing.
            if (_blueDeleObj.Value == null)
            {
                UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应中，物体" + para_array[0] + "不存在！");
                return false;
            }
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _time = (BlueFloat)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _time.SetValue(float.Parse(para_array[1]));
                }
                catch
                {
                    UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[1] + "，该变量不是float类型！");
                    return false;
                }
            }
            // Negative delays are clamped once, here; for example, "-2" becomes 0. If the delay is
            // a shared variable, the 0 is written into that shared variable, and a negative value
            // set later is not clamped again.
            if (_time.Value < 0)
            {
                _time.Value = 0;
            }
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _childFlag = (BlueBool)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是bool类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // bool.Parse accepts "true" or "false" in any letter case and throws on other
                    // text, which the catch reports as a parse failure.
                    _childFlag.Value = bool.Parse(para_array[2]);
                }
                catch
                {
                    UnityEngine.Debug.LogError("DESTROY_OBJECT|删除物体 响应传入参数格式错误： " + para_array[2] + "，该变量不是bool类型！");
                    return false;
                }
            }
            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            // Every call made while the switch is on schedules another destroy, so repeated
            // activations queue repeated DestroyObj calls on the same target.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                if (_childFlag.Value)
                {
                    // Children are detached at once, before the delay, so they leave the target's
                    // hierarchy while the target still exists.
                    RemoveParent();
                    // Invoke finds the method by its name string, so renaming DestroyObj breaks
                    // the schedule with no compile error.
                    Invoke("DestroyObj", _time.Value);
                }
                else
                {
                    Invoke("DestroyObj", _time.Value);
                }
            }
        }
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                if (_childFlag.Value)
                {
                    RemoveParent();
                    Invoke("DestroyObj", _time.Value);
                }
                else
                {
                    Invoke("DestroyObj", _time.Value);
                }
            }
        }

        public void RemoveParent()
        {
            // Only direct children are unparented. Each one moves to the scene root and keeps its
            // own descendants under it.
            for (int i = _blueDeleObj.Value.transform.childCount - 1; i >= 0; i--)
            {
                _blueDeleObj.Value.transform.GetChild(i).parent = null;
            }
        }

        public void DestroyObj()
        {
            // Unity's Destroy removes the object at the end of the current frame, together with
            // any children still attached to it.
            UnityEngine.Object.Destroy(_blueDeleObj.Value);
        }
    }
}
