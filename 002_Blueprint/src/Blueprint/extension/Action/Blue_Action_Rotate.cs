/*
 * Spins one object by a rotation on each update while the bool state is on, about either its own
 * axes or the world axes. ParaParser must succeed first. It binds the object, the rotation as one
 * vector or three separate angles, the axis space, and whether the amounts are scaled by frame
 * time. Init and Active copy the state into _switch, and each OnUpdate then applies one increment,
 * so bound variables changed by other nodes alter the spin from the next update. With time scaling
 * the amounts are degrees per second; otherwise they are degrees per update.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using DG.Tweening;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 动作:物体自转
    /// </summary>
    public class Blue_Action_Rotate : BlueActionBehaviour
    {
        /// <summary>
        /// Axis space taken from the third parameter. It starts as World, the enum default, and
        /// ParaParser sets it before returning true.
        /// </summary>
        private RefType _type;


        bool _switch;

        BlueGameObject _blueObj = new BlueGameObject();//物体
        /// <summary>
        /// True when the rotation came as one vector in _vecVar, false when it came as three
        /// comma-separated parts in _xVar, _yVar and _zVar.
        /// </summary>
        bool _isVec=true;//是否适用vec3变量
        /// <summary>
        /// Set from the fourth parameter. When true, OnUpdate multiplies each amount by
        /// Time.deltaTime.
        /// </summary>
        bool _isDeltaTime = true;//是否使用每秒变化
        /// <summary>
        /// When time scaling is off, this is applied in full again on every update while the switch
        /// is on.
        /// </summary>
        BlueVector3 _vecVar = new BlueVector3();//一次性旋转
        /// <summary>
        /// Each axis field may be a private holder filled from a literal or a shared BlueFloat
        /// bound by name.
        /// </summary>
        BlueFloat _xVar = new BlueFloat();//绕X轴旋转
        BlueFloat _yVar = new BlueFloat();//绕Y轴旋转
        BlueFloat _zVar = new BlueFloat();//绕Z轴旋转

        /// <summary>
        /// 对象注册方法
        /// </summary>
        public Blue_Action_Rotate()
        {
            this.AddType(typeof(bool));
        }
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="state_variable"></param>
        public override void Init(StateVariable state_variable)
        {
            this._switch = (bool)base.StateVar.GetValue();
            // Applies one increment right away when the switch starts on at Init.
            this.OnUpdate();
        }

        /// <summary>
        /// 开始运行时自动执行1次
        /// </summary>
        public override void Active()
        {
            // Only the switch changes here, and the next OnUpdate applies the next increment.
            this._switch = (bool)base.StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (this._switch)
            {
                // Time scaling turns the amounts into rates. With (0,90,0) and a frame of about
                // 0.0167 s at 60 frames per second, each update turns about 1.5 degrees, adding up
                // to 90 degrees per second whatever the frame rate.
                if (_isDeltaTime)
                {
                    if (_isVec)
                    {
                        // Self turns about the object's own axes and World about the scene axes.
                        // Unity applies the Euler angles z first, then x, then y.
                        if(_type==RefType.Self)
                            _blueObj.Value.transform.Rotate(_vecVar.Value * Time.deltaTime,Space.Self);
                        else
                            _blueObj.Value.transform.Rotate(_vecVar.Value*Time.deltaTime, Space.World);

                    }
                    else
                    {
                        if (_type == RefType.Self)
                            _blueObj.Value.transform.Rotate(_xVar.Value * Time.deltaTime,_yVar.Value * Time.deltaTime, _zVar.Value * Time.deltaTime,Space.Self);
                        else
                            _blueObj.Value.transform.Rotate(_xVar.Value * Time.deltaTime,_yVar.Value * Time.deltaTime,_zVar.Value * Time.deltaTime, Space.World);
                    }
                }
                else
                {
                    // Unscaled amounts are degrees per update, so the same (0,90,0) turns 90
                    // degrees on every call and the speed depends on how often OnUpdate runs.
                    if (_isVec)
                    {
                        if (_type == RefType.Self)
                            _blueObj.Value.transform.Rotate(_vecVar.Value,Space.Self);
                        else
                            _blueObj.Value.transform.Rotate(_vecVar.Value, Space.World);

                    }
                    else
                    {
                        if (_type == RefType.Self)
                            _blueObj.Value.transform.Rotate(_xVar.Value ,_yVar.Value, _zVar.Value,Space.Self);
                        else
                            _blueObj.Value.transform.Rotate(_xVar.Value,_yVar.Value,_zVar.Value, Space.World);
                    }
                    
                }
            }
        }
        /// <summary>
        /// 参数处理入口
        /// </summary>
        /// <param name="para_array">参数列表</param>
        /// <returns>值域是否合法</returns>
        public override bool ParaParser(string[] para_array)
        {
            // Parameter order is object, rotation, space, per-second flag. Any other count is
            // rejected before anything is bound.
            if (para_array.Length != 4)
            {
                Debug.LogError("ROTATE|自转 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            else
            {
                if (para_array[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                    {
                        try
                        {
                            _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }

                }
                else
                {
                    _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
                }

                // This check runs after both branches, so a bound variable holding null fails like
                // a missing scene object.
                if (_blueObj.Value == null)
                {
                    Debug.LogError("ROTATE|自转 响应中，物体" + para_array[0] + "在场景中不存在！");
                    return false;
                }

                // Any ASCII or full-width comma sends the text to the three-part branch, so the
                // vector branch below only sees text without commas, such as a "*" variable name.
                if (para_array[1].Contains(",")||para_array[1].Contains("，"))
                {
                    _isVec = false;
                    // Splitting on both comma kinds lets them mix, so "10，*spin,0" gives "10",
                    // "*spin" and "0". "1,2" gives two parts and is rejected, while "1,2," gives
                    // three with an empty last part, which float.Parse later rejects.
                    var tmp = para_array[1].Split(',','，');
                    if (tmp.Length != 3)
                    {
                        Debug.LogError("ROTATE|自转 响应传入参数格式错误： "+ para_array[1]+ "，应该为3个以逗号分隔的float类型，当前格式错误，请检查！");
                        return false;
                    }
                    // Each part is handled on its own: "*" binds a shared BlueFloat, and anything
                    // else must parse as a float.
                    if (tmp[0].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(tmp[0].Substring(1)))
                        {
                            try
                            {
                                _xVar = (BlueFloat)BlueVarManager.GetBlueVar(tmp[0].Substring(1));
                            }
                            catch
                            {
                                Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[0] + "，该BlueVar变量不是BlueFloat类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[0] + "，系统中没有该BlueVar变量！");
                            return false;
                        }

                    }
                    else
                    {
                        try
                        {
                            // float.Parse throws on bad text, and the catch turns that into a
                            // logged rejection.
                            _xVar.Value = float.Parse(tmp[0]);
                        }
                        catch
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[0] + "，应为float变量，当前值填写错误！");
                            return false;
                        }
                    }

                    if (tmp[1].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(tmp[1].Substring(1)))
                        {
                            try
                            {
                                _yVar = (BlueFloat)BlueVarManager.GetBlueVar(tmp[1].Substring(1));
                            }
                            catch
                            {
                                Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[1] + "，该BlueVar变量不是BlueFloat类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[1] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            _yVar.Value = float.Parse(tmp[1]);
                        }
                        catch
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[1] + "，应为float变量，当前值填写错误！");
                            return false;
                        }
                    }

                    if (tmp[2].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(tmp[2].Substring(1)))
                        {
                            try
                            {
                                _zVar = (BlueFloat)BlueVarManager.GetBlueVar(tmp[2].Substring(1));
                            }
                            catch
                            {
                                Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[2] + "，该BlueVar变量不是BlueFloat类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[2] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            _zVar.Value = float.Parse(tmp[2]);
                        }
                        catch
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + tmp[2] + "，应为float变量，当前值填写错误！");
                            return false;
                        }
                    }
                    

                }
                else
                {
                    // Single-value form: one vector, given either by name or as a literal.
                    _isVec = true;
                    if (para_array[1].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                        {
                            try
                            {
                                _vecVar = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                            }
                            catch
                            {
                                Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        bool parsed = true;
                        // A parse failure clears the ref flag instead of throwing.
                        _vecVar.Value = Motion_Compute.Vector3Conversion(para_array[1], ref parsed);
                        if (!parsed)
                        {
                            Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + para_array[1] + "，应为Vector3类型，请检查！");
                            return false;
                        }
                    }
                }

                // English names are compared after ToLower, so "World" and "SELF" both work, but
                // the Chinese names must match exactly. Anything else is rejected.
                if (para_array[2].ToLower()=="world"|| para_array[2] == "世界")
                {
                    _type = RefType.World;
                }else if (para_array[2].ToLower() == "self" || para_array[2] == "自身")
                {
                    _type = RefType.Self;
                }
                else
                {
                    Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + para_array[2] + "，应填self或world！");
                    return false;
                }

                //是否使用Time.deltaTime对数据进行修改,关系到是每秒旋转多少度
                try
                {
                    // bool.Parse ignores case and surrounding white space, while "1" or "yes"
                    // throws and is rejected by the catch.
                    _isDeltaTime = bool.Parse(para_array[3]);
                }
                catch
                {
                    Debug.LogError("ROTATE|自转 响应传入参数格式错误： " + para_array[3] + "，确定是否为每秒运动，应为bool类型！");
                    return false;
                }
                

            }
            // Every field that OnUpdate reads in the chosen form is bound by now.
            return true;
        }

        /// <summary>
        /// Maps the two accepted space names to Unity's Space.Self and Space.World, which OnUpdate
        /// uses.
        /// </summary>
        private enum RefType
        {
            World,
            Self
        }
    }
}
