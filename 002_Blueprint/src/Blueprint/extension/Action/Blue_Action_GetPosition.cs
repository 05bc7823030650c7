/*
 * Reads a target object's position and writes it into a script variable each update while the
 * action's bool state is true. ParaParser must run first: it binds the target, the space (self,
 * world or relative to a reference object), the axis and the output variable into the fields. Init
 * and Active read the on/off switch from StateVar, and OnUpdate calls DoGetPosition when it is on.
 * One axis goes into a float variable. The whole position goes into a Vector3 variable.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_GetPosition : BlueActionBehaviour
    {
        /// <summary>
        /// Self and World read the transform directly. ParaParser picks Ref whenever the second
        /// parameter is neither self nor world, and then the position is measured in _ref's space.
        /// </summary>
        private enum PosSpace
        {
            World,
            Self,
            Ref,
        }

        /// <summary>
        /// Values 0 to 2 write one component into _posValue. Any other value writes the whole
        /// vector into _posVec, and ParaParser only ever sets 3.
        /// </summary>
        private int _axis; //0=x; 1=y; 2=z; 3=vector3
        private bool _switch = false; //True = auto update
        private BlueFloat _posValue = new BlueFloat(0f); //BlueVar bound variable
        private BlueVector3 _posVec = new BlueVector3();
        private PosSpace _space = PosSpace.Self;
        private BlueGameObject _tran = new BlueGameObject(); //The transform to get position
        private BlueGameObject _ref = new BlueGameObject(); //Reference GameObject, for getting local position only

        /// <summary>
        /// Registers bool as the state type, since Init and Active cast StateVar's value to bool.
        /// </summary>
        public Blue_Action_GetPosition()
        {
            this.AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Runs one update right away so the output holds a value as soon as the action starts
            // with the switch on, without waiting for the first OnUpdate.
            _switch = (bool)this.StateVar.GetValue();
            this.OnUpdate();
        }

        public override void Active()
        {
            // Only refreshes the switch. The value itself is next written by OnUpdate.
            _switch = (bool)this.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            // With the switch off nothing is written, so the output variable keeps whatever it
            // last held.
            if (_switch) DoGetPosition();
        }

        private void DoGetPosition()
        {
            // A target that has become null is skipped silently, and the output keeps its old
            // value.
            if (_tran.Value != null)
            {
                if (_space == PosSpace.Self)
                {
                    if (_axis == 0) _posValue.Value = _tran.Value.transform.localPosition.x;
                    else if (_axis == 1) _posValue.Value = _tran.Value.transform.localPosition.y;
                    else if (_axis == 2) _posValue.Value = _tran.Value.transform.localPosition.z;
                    else _posVec.Value = _tran.Value.transform.localPosition;
                }
                else if (_space == PosSpace.World)
                {
                    if (_axis == 0) _posValue.Value = _tran.Value.transform.position.x;
                    else if (_axis == 1) _posValue.Value = _tran.Value.transform.position.y;
                    else if (_axis == 2) _posValue.Value = _tran.Value.transform.position.z;
                    else _posVec.Value = _tran.Value.transform.position;
                }
                else if (_ref.Value != null)
                {
                    // The target's world position is converted into _ref's local space, giving
                    // the offset in _ref's space. Example: the target is at
                    // world (5,0,0) and an unrotated, unscaled _ref is at (2,0,0), so the x axis
                    // gives 3.
                    var localPos = _ref.Value.transform.InverseTransformPoint(_tran.Value.transform.position);
                    if (_axis == 0) _posValue.Value = localPos.x;
                    else if (_axis == 1) _posValue.Value = localPos.y;
                    else if (_axis == 2) _posValue.Value = localPos.z;
                    else _posVec.Value = localPos;
                }
            }
        }

        /// <summary>
        /// Expects exactly four entries: target, space, axis and output variable. It logs and
        /// returns false at the first bad entry. Fields bound before that point stay bound.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_POSITION|获取位置 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }

            //check whether the first param is legal
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        // If the variable is not a BlueGameObject, the cast throws and the catch
                        // reports the type error. Unlike the GetType checks further down, this
                        // cast also accepts subclasses.
                        _tran = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain name is resolved once here into the action's own _tran, and the null
                // check below then rejects a name that finds nothing.
                _tran.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_tran.Value == null)
            {
                Debug.LogError("GET_POSITION|获取位置 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            //check whether the second param is legal
            if (para_array[1].ToLower() == "self" || para_array[1] == "自身") _space = PosSpace.Self;
            else if (para_array[1].ToLower() == "world" || para_array[1] == "世界") _space = PosSpace.World;
            else
            {
                _space = PosSpace.Ref;
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        var _blueVar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        // This is an exact type match, so subclasses of BlueGameObject or
                        // BlueString are rejected with the error below.
                        if (_blueVar.GetType() == typeof(BlueGameObject))  //同时支持BlueGameObject和BlueString引用参考物体
                        {
                            _ref = (BlueGameObject)_blueVar;
                            if (_ref.Value == null)
                            {
                                Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[1] + "，该BlueGameObject变量值是null，没有参考物体！");
                                return false;
                            }
                        }
                        else if (_blueVar.GetType() == typeof(BlueString))
                        {
                            // The string variable's current text is looked up once, while parsing.
                            // Later changes to that string do not move the reference.
                            _ref.Value = GameObjectTools.FindGameObject(((BlueString)_blueVar).Value);
                            if (_ref.Value == null)
                            {
                                Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[1] + "，该BlueString变量值为：" + ((BlueString)_blueVar).Value + "，场景中没有该参考物体！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueGameObject类型或者BlueString类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    _ref.Value = GameObjectTools.FindGameObject(para_array[1]);
                    if (_ref.Value == null)
                    {
                        Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[1] + "，场景中没有该参考物体！");
                        return false;
                    }
                }
            }

            //check whether the third param is legal
            if (para_array[2].ToLower() == "x") _axis = 0;
            else if (para_array[2].ToLower() == "y") _axis = 1;
            else if (para_array[2].ToLower() == "z") _axis = 2;
            else if (para_array[2].ToLower() == "vector3") _axis = 3;
            else
            {
                Debug.LogError("GET_POSITION|获取位置 响应参数格式错误，轴参数应为x、y、z或者vector3，当前为：" + para_array[2] + "，请检查！");
                return false;
            }

            //check whether the fourth param is legal
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    var _blueVar = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    // An axis of x, y or z needs a BlueFloat output. For "vector3" the output must
                    // be a BlueVector3.
                    if (_axis != 3)
                    {
                        if (_blueVar.GetType() == typeof(BlueFloat)) _posValue = (BlueFloat)_blueVar;
                        else
                        {
                            Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是float类型！");
                            return false;
                        }
                    }
                    else
                    {
                        if (_blueVar.GetType() == typeof(BlueVector3)) _posVec = (BlueVector3)_blueVar;
                        else
                        {
                            Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                            return false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("GET_POSITION|获取位置 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The output must always be a "*" variable. A literal value is rejected because
                // there would be nowhere to write the result.
                Debug.LogError("GET_POSITION|获取位置 响应参数格式错误，记录位置参数应为*开头的BlurVar变量，类型为float或者Vector3，当前填写为：" + para_array[3] + "，请检查！");
                return false;
            }

            return true; //initialization succeeded
        }
    }
}
