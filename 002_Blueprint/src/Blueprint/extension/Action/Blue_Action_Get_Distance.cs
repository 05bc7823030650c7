/*
 * Keeps a shared float equal to the distance between two objects' world positions. ParaParser
 * resolves both objects and the output float. Init sets the on/off flag and measures once right
 * away, while Active only refreshes the flag. The measurement itself happens in OnUpdate, so while
 * the flag stays true, every OnUpdate call recomputes the distance and the value follows moving
 * objects.
 */
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 计算两物体的距离，该计算每帧都会计算一次，因此可以在FrameClick接口中加入该action
    /// </summary>
    public class Blue_Action_Get_Distance : BlueActionBehaviour
    {
        /// <summary>
        /// Literal names are resolved once at parse time, while a shared variable is read at every
        /// measurement; the same holds for _obj2.
        /// </summary>
        private BlueGameObject _obj1 = new BlueGameObject();
        private BlueGameObject _obj2 = new BlueGameObject();
        /// <summary>
        /// Output. Only a "*"-prefixed shared float is accepted.
        /// </summary>
        private BlueFloat _blueFloat = new BlueFloat(0);
        /// <summary>
        /// Gate for OnUpdate. When it turns false, the output keeps its last measured value.
        /// </summary>
        private bool _switch;
        public Blue_Action_Get_Distance()
        {
            AddType(typeof(bool));
        }
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应参数个数传入错误，应为3个");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _obj1 = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _obj1.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            // This check runs after both paths, so a shared variable holding null fails just as a
            // missing name does.
            if (_obj1.Value == null)
            {
                UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应中，传入参数" + para_array[0] + "，场景中没有该物体，请检查！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _obj2 = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _obj2.Value = GameObjectTools.FindGameObject(para_array[1]);
            }
            // Same requirement for the second object: it must exist at parse time.
            if (_obj2.Value == null)
            {
                UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应中，传入参数" + para_array[1] + "，场景中没有该物体，请检查！");
                return false;
            }
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _blueFloat = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("GET_DISTANCE|计算距离 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Literal output names are rejected; the distance always goes to a shared float.
                UnityEngine.Debug.LogError("GET_DISTANCE|计算距离中，传入参数" + para_array[2] + "不是\"*\"开头的BlueFlaot！");
                return false;
            }
            return true;
        }
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            if (_switch)
            {
                // Measures immediately instead of waiting for the first OnUpdate, so the value is
                // ready as soon as Init returns.
                OnUpdate();
            }
        }
        public override void Active()
        {
            // Active computes nothing itself; it only decides whether later OnUpdate calls
            // measure.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
        }
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Euclidean length of the difference between world positions. For example, (0,0,0)
                // and (3,4,0) give 5, and movement of either object's parent counts.
                _blueFloat.Value = (_obj1.Value.transform.position - _obj2.Value.transform.position).magnitude;
            }
        }
    }
}
