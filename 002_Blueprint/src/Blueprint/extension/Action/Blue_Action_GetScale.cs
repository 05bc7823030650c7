/*
 * Reads a target object's scale into a script variable each update while the action's bool state
 * is true. ParaParser binds the target, the space, the axis and the output variable. Init and
 * Active read the switch, and OnUpdate calls DoGetScale when it is on. Self space reads localScale
 * and World reads lossyScale. One axis goes to a float variable, or the whole scale to a Vector3
 * variable.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using System;

namespace Blueprint.extension.Action
{
    public class Blue_Action_GetScale : BlueActionBehaviour
    {
        private int _axis; //0=x; 1=y; 2=z; 3=vector3
        private bool _switch = false; //True = auto update
        private BlueFloat _scaleValue = new BlueFloat(0f); //BlueVar bound variable
        private BlueVector3 _scaleVec = new BlueVector3();
        /// <summary>
        /// Uses Unity's Space enum. DoGetScale treats Self as local scale and every other value as
        /// world scale.
        /// </summary>
        private Space _space = Space.Self;
        private BlueGameObject _tran = new BlueGameObject(); //The transform to get scale

        public Blue_Action_GetScale()
        {
            // Registers bool as the state type, matching the casts in Init and Active.
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Reads the switch and runs one update at once, so the output is filled before the
            // first OnUpdate.
            _switch = (bool)this.StateVar.GetValue();
            this.OnUpdate();
        }

        public override void Active()
        {
            // Only updates the switch. The next OnUpdate does the read.
            _switch = (bool)this.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (_switch) DoGetScale();
        }

        private void DoGetScale()
        {
            // A null target skips the update, leaving the output unchanged.
            if (_tran.Value != null)
            {
                if (_space == Space.Self)
                {
                    if (_axis == 0) _scaleValue.Value = _tran.Value.transform.localScale.x;
                    else if (_axis == 1) _scaleValue.Value = _tran.Value.transform.localScale.y;
                    else if (_axis == 2) _scaleValue.Value = _tran.Value.transform.localScale.z;
                    else _scaleVec.Value = _tran.Value.transform.localScale;
                }
                else
                {
                    // lossyScale is the accumulated world scale. Example: a child with local x
                    // scale 3 under an unrotated parent with x scale 2 gives 6.
                    if (_axis == 0) _scaleValue.Value = _tran.Value.transform.lossyScale.x;
                    else if (_axis == 1) _scaleValue.Value = _tran.Value.transform.lossyScale.y;
                    else if (_axis == 2) _scaleValue.Value = _tran.Value.transform.lossyScale.z;
                    else _scaleVec.Value = _tran.Value.transform.lossyScale;
                }
            }
        }

        /// <summary>
        /// Takes four entries: target, space, axis and output variable. It returns false after
        /// logging at the first invalid entry.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_SCALE|获取比例值 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //check whether the first param is legal
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // The cast throws for a variable of another type, and the catch turns that
                        // into a logged failure.
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_SCALE|获取比例值 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_SCALE|获取比例值 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is resolved once into the action's own _tran, then checked for null
                // below.
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_tran.Value == null)
            {
                Debug.LogError("GET_SCALE|获取比例值 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //check whether the second param is legal
            if (para_array[1].ToLower() == "self" || para_array[1] == "自身") _space = Space.Self;
            else if (para_array[1].ToLower() == "world" || para_array[1] == "世界") _space = Space.World;
            else
            {
                // An unknown space is not an error. It only warns and keeps the current _space,
                // which is Self on a fresh instance.
                Debug.LogWarning("GET_SCALE|获取比例值 响应物体坐标是自身相对坐标还是世界坐标格式错误，默认设置为self，应填world或者self，当前为：" + para_array[1] + "，请注意！");
            }

            //check whether the third param is legal
            if (para_array[2].ToLower() == "x") _axis = 0;
            else if (para_array[2].ToLower() == "y") _axis = 1;
            else if (para_array[2].ToLower() == "z") _axis = 2;
            else if (para_array[2].ToLower() == "vector3") _axis = 3;
            else
            {
                Debug.LogError("GET_SCALE|获取比例值 响应参数格式错误，轴参数应为x、y、z或者vector3，当前为：" + para_array[2] + "，请检查！");
                return false;
            }

            //check whether the fourth param is legal
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    var _blueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (_axis != 3)
                    {
                        // This is an exact type check, so subclasses of BlueFloat are rejected.
                        if (_blueVar.GetType() == typeof(BlueFloat)) _scaleValue = (BlueFloat)_blueVar;
                        else
                        {
                            Debug.LogError("GET_SCALE|获取比例值 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (_blueVar.GetType() == typeof(BlueVector3)) _scaleVec = (BlueVector3)_blueVar;
                        else
                        {
                            Debug.LogError("GET_SCALE|获取比例值 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_SCALE|获取比例值 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The output cannot be a literal. It has to name a variable with a leading "*".
                Debug.LogError("GET_SCALE|获取比例值 响应参数格式错误，记录位置参数应为*开头的BlurVar变量，类型为float或者Vector3，当前填写为：" + para_array[3] + "，请检查！");
                return false;
            }

            return true; //initialization succeeded
        }
    }
}
