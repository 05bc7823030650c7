/*
 * Moves a scene object in a straight line every update while the node's switch is on, using
 * Transform.Translate. The amount is applied in world space, along the object's own axes, or along
 * a reference object's axes. ParaParser reads four text parameters into fields: the object, the
 * amount (one Vector3 or three separate floats), the space, and whether the amount is per second.
 * OnUpdate then picks one of twelve Translate calls from _isDeltaTime, _isVec and _type. Init and
 * Active copy the bool StateVar into _switch, and Init also runs one update at once, so ParaParser
 * must have succeeded before Init.
 */
namespace Blueprint.extension.Action
{
	using Blueprint.framework.api;
	using Blueprint.framework.impl;
	using System;
	using UnityEngine;
	using Motion.MotionPlatform;
	
	public class Blue_Action_Translate : BlueActionBehaviour
	{
        /// <summary>
        /// Defaults to World, the first enum member, until ParaParser sets it.
        /// </summary>
        private RefType _type;
        private bool _switch;
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Used only when _type is Ref, where its rotated axes orient the movement.
        /// </summary>
        private BlueGameObject _refObj = new BlueGameObject();
        /// <summary>
        /// True when the amount is one Vector3 in _vecVar, false when it is three floats in _xVar,
        /// _yVar and _zVar. ParaParser sets it from whether the amount text contains a comma.
        /// </summary>
        private bool _isVec = true;
        /// <summary>
        /// When true, the amount is scaled by Time.deltaTime, which turns it into a speed in units
        /// per second instead of a fixed step per update.
        /// </summary>
        private bool _isDeltaTime = true;
        private BlueVector3 _vecVar = new BlueVector3();
        /// <summary>
        /// Each component is resolved on its own, so one axis can follow a variable while the
        /// others stay literal.
        /// </summary>
        private BlueFloat _xVar = new BlueFloat();
        private BlueFloat _yVar = new BlueFloat();
        private BlueFloat _zVar = new BlueFloat();

		public Blue_Action_Translate()
		{
			this.AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
            this._switch = (bool)(this.StateVar.GetValue());
            // Performs one step right away when the switch starts on. OnUpdate checks _switch
            // itself, so nothing moves while it is off.
            this.OnUpdate();
		}

        public override void Active()
        {
            this._switch = (bool)(this.StateVar.GetValue());
        }

		public override void OnUpdate()
		{
            if (this._switch)
            {
                // Per-second branch. For example, an amount of (0,0,2) with deltaTime 0.02 moves
                // 0.04 units in this update, which is about 2 units per second at any frame rate.
                if (this._isDeltaTime)
                {
                    if (this._isVec)
                    {
                        if (this._type == RefType.Ref)
                        {
                            // Translate with a Transform moves along that transform's rotated
                            // axes. The reference's rotation is read every update, so turning the
                            // reference changes the direction of travel.
                            this._blueObj.Value.transform.Translate(this._vecVar.Value * UnityEngine.Time.deltaTime, this._refObj.Value.transform);
                        }
                        else if (this._type == RefType.Self)
                        {
                            // Space.Self uses the moved object's own rotation, so the same vector
                            // follows the way the object faces.
                            this._blueObj.Value.transform.Translate(this._vecVar.Value * UnityEngine.Time.deltaTime, Space.Self);
                        }
                        else
                        {
                            // Handles RefType.World and any other value, so World is the fallback
                            // space.
                            this._blueObj.Value.transform.Translate(this._vecVar.Value * UnityEngine.Time.deltaTime, Space.World);
                        }
                    }
                    else
                    {
                        if (this._type == RefType.Ref)
                        {
                            // Each float is scaled separately, and all three are read from their
                            // BlueFloat fields every update.
                            this._blueObj.Value.transform.Translate(this._xVar.Value * UnityEngine.Time.deltaTime, this._yVar.Value * UnityEngine.Time.deltaTime, this._zVar.Value * UnityEngine.Time.deltaTime, this._refObj.Value.transform);
                        }
                        else if (this._type == RefType.Self)
                        {
                            this._blueObj.Value.transform.Translate(this._xVar.Value * UnityEngine.Time.deltaTime, this._yVar.Value * UnityEngine.Time.deltaTime, this._zVar.Value * UnityEngine.Time.deltaTime, Space.Self);
                        }
                        else
                        {
                            this._blueObj.Value.transform.Translate(this._xVar.Value * UnityEngine.Time.deltaTime, this._yVar.Value * UnityEngine.Time.deltaTime, this._zVar.Value * UnityEngine.Time.deltaTime, Space.World);
                        }
                    }                    
                }
                else
                {
                    // Fixed-step branch: the full amount is applied on every update, so distance
                    // per second depends on frame rate. For example, (0,0,2) at 50 updates per
                    // second moves 100 units per second.
                    if (this._isVec)
                    {
                        if (this._type == RefType.Ref)
                        {
                            this._blueObj.Value.transform.Translate(this._vecVar.Value, this._refObj.Value.transform);
                        }
                        else if (this._type == RefType.Self)
                        {
                            this._blueObj.Value.transform.Translate(this._vecVar.Value, Space.Self);
                        }
                        else
                        {
                            this._blueObj.Value.transform.Translate(this._vecVar.Value, Space.World);
                        }
                    }
                    else
                    {
                        if (this._type == RefType.Ref)
                        {
                            this._blueObj.Value.transform.Translate(this._xVar.Value, this._yVar.Value, this._zVar.Value, this._refObj.Value.transform);
                        }
                        else if (this._type == RefType.Self)
                        {
                            this._blueObj.Value.transform.Translate(this._xVar.Value, this._yVar.Value, this._zVar.Value, Space.Self);
                        }
                        else
                        {
                            this._blueObj.Value.transform.Translate(this._xVar.Value, this._yVar.Value, this._zVar.Value, Space.World);
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Selects the space of the movement. World is value 0, which is why a node that has not
        /// been parsed moves in world space.
        /// </summary>
        enum RefType
        {
            World,
            Self,
            Ref
        }

		public override bool ParaParser(string[] para_array)
		{
			// Parameters are read in order: object, amount, space, per-second flag. A false return
			// leaves any fields already set by earlier steps in place.
			if (para_array.Length != 4)
			{
				Debug.LogError("TRANSLATE|直线运动 响应需要4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
				return false;
			}
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        this._blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                this._blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            // Rejects a name FindGameObject cannot resolve and a bound variable whose Value is
            // null. This check happens only here; OnUpdate does not test the object again.
            if (this._blueObj.Value == null)
            {
                Debug.LogError("TRANSLATE|直线运动 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            // Any ASCII or full-width comma selects the three-float form, so Vector3Conversion
            // only ever sees text without commas. For example, "1,*speed,0" splits into "1",
            // "*speed" and "0", giving x = 1, y bound to the variable speed, and z = 0.
            if (para_array[1].Contains(",") || para_array[1].Contains("，"))
            {
                this._isVec = false;
                string[] resultArray = para_array[1].Split(new char[] { ',', '，' });

                // Exactly three parts are required. "1,2" gives two parts and is rejected here,
                // while "1,,2" passes this check but float.Parse then fails on the empty middle
                // part.
                if (resultArray.Length != 3)
                {
                    Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + para_array[1] + "，应该为3个以逗号分隔的float类型，当前格式错误，请检查！");
                    return false;
                }

                if (resultArray[0].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(resultArray[0].Substring(1)))
                    {
                        try
                        {
                            this._xVar = (BlueFloat)BlueVarManager.GetBlueVar(resultArray[0].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[0] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[0] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        // A literal part is written into the node's own BlueFloat instead of
                        // binding a named variable.
                        this._xVar.Value = float.Parse(resultArray[0]);
                    }
                    catch
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[0] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }


                if (resultArray[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(resultArray[1].Substring(1)))
                    {
                        try
                        {
                            this._yVar = (BlueFloat)BlueVarManager.GetBlueVar(resultArray[1].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[1] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        this._yVar.Value = float.Parse(resultArray[1]);
                    }
                    catch
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[1] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }


                if (resultArray[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(resultArray[2].Substring(1)))
                    {
                        try
                        {
                            this._zVar = (BlueFloat)BlueVarManager.GetBlueVar(resultArray[2].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[2] + "，该BlueVar变量不是BlueFloat类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        this._zVar.Value = float.Parse(resultArray[2]);
                    }
                    catch
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + resultArray[2] + "，应为float变量，当前值填写错误！");
                        return false;
                    }
                }
            }
            else
            {
                // Without a comma, the whole parameter is a single Vector3, either a bound
                // variable or a literal.
                this._isVec = true;
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        try
                        {
                            this._vecVar = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    bool parsed = true;
                    this._vecVar.Value = Motion_Compute.Vector3Conversion(para_array[1], ref parsed);
                    if (!parsed)
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + para_array[1] + "，应为Vector3类型，请检查！");
                        return false;
                    }
                }
            }
            



            // English keywords are matched case-insensitively through ToLower, and the Chinese
            // keywords exactly. Any other text is taken as a reference object.
            if (para_array[2].ToLower() == "world" || para_array[2] == "世界")
            {
                this._type = RefType.World;
            }
            else if (para_array[2].ToLower() == "self" || para_array[2] == "自身")
            {
                this._type = RefType.Self;
            }
            else
            {
                if (para_array[2].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                    {
                        try
                        {
                            this._refObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                            // _type is set only after the cast succeeds, so a variable of the
                            // wrong type leaves it unchanged.
                            this._type = RefType.Ref;
                        }
                        catch
                        {
                            Debug.LogError("TRANSLATE|直线运动 响应传入参数（参考物体）格式错误： " + para_array[2] + "，该BlueVar变量不是BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("TRANSLATE|直线运动 响应传入参数（参考物体）格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    // The literal path sets Ref before the lookup, so a failed lookup returns
                    // false with _type already set to Ref.
                    this._type = RefType.Ref;
                    this._refObj.Value = GameObjectTools.FindGameObject(para_array[2]);
                }

                // Applies to both reference paths, so a bound variable with a null Value is
                // rejected just like an unknown name.
                if (this._refObj.Value == null)
                {
                    Debug.LogError("TRANSLATE|直线运动 响应传入参数（参考物体）格式错误： " + para_array[2] + "，该参考物体在场景中无法找到！");
                    return false;
                }
            }

            try
            {
                // bool.Parse accepts "true" or "false" in any letter case and ignores surrounding
                // white space. Inputs such as "1", "yes" or an empty string throw and are
                // reported.
                this._isDeltaTime = bool.Parse(para_array[3]);
            }
            catch
            {
                Debug.LogError("TRANSLATE|直线运动 响应传入参数格式错误： " + para_array[3] + "，确定是否为每秒运动，应为bool类型！");
                return false;
            }

			return true;
		}
	}
}
