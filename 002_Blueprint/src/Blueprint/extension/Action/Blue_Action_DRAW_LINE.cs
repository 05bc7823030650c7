/*
 * Draws a one-frame debug line in the scene. Each endpoint can be a fixed point or an object found
 * in the scene. ParaParser runs first and resolves the colour and both endpoints from text or from
 * named BlueVars. It records in _isGameObj1 and _isGameObj2 which form each endpoint took. Init
 * and Active turn the bool or int state into _switch, and OnUpdate draws from the resolved fields
 * while that switch is on. Init also draws once as soon as it starts switched on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Motion.MotionPlatform;

namespace Blueprint.extension.Action
{
    /// <summary>
	/// 画线
    /// </summary>
    public class Blue_Action_DRAW_LINE : BlueActionBehaviour
    {
        /// <summary>
        /// Whether drawing is on. It is set only from StateVar in Init and Active, and it keeps its
        /// previous value when StateVar's type is neither bool nor int.
        /// </summary>
        private bool _switch;
        private BlueColor _blueColor = new BlueColor();
        /// <summary>
        /// True when the start comes from _startGameObj's position, false when it comes from
        /// _startPoint. OnUpdate picks one of four DrawLine calls from this flag and _isGameObj2.
        /// </summary>
        private bool _isGameObj1 = false;
        private BlueVector3 _startPoint = new BlueVector3();
        private BlueGameObject _startGameObj = new BlueGameObject();
        /// <summary>
        /// The same choice for the end, between _endGameObj and _endPoint.
        /// </summary>
        private bool _isGameObj2 = false;
        private BlueVector3 _endPoint = new BlueVector3();
        private BlueGameObject _endGameObj = new BlueGameObject();

        public Blue_Action_DRAW_LINE() 
        {
			// Registers int and bool as the state types this action accepts, matching the two
			// branches that Init and Active read.
			base.AddType(typeof(int));
			base.AddType(typeof(bool)); 
        }

		/// <summary>
		/// Reads the switch the same way as Active and, if it is on, calls OnUpdate once, so a line
		/// is drawn as soon as the action starts switched on.
		/// </summary>
		public override void Init( StateVariable state_variable ) 
		{
            //获取动作参数
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                // An int state counts as on for any non-zero value: 0 gives off, while 1 or -3
                // give on.
                int stateValue = (int)(base.StateVar.GetValue());
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            if (_switch)
            {
                OnUpdate();
            }
		}

        /// <summary>
	    /// 因为该方法耗时，所以将该方法放到参数解析中，而不放到具体动作执行中
        /// </summary>
        /// <param name="para_array">传入参数</param>
        /// <returns>bool：参数解析成功还是失败，true：成功，false：失败</returns>
        public override bool ParaParser(string[] para_array)
        {
            //绘制线段的颜色参数解析
            if (para_array.Length != 3)
            {
                // Exactly three entries are required: colour, start, end. Any other count fails
                // before anything is resolved.
                Debug.LogError("DRAW_LINE|调试画线 响应参数个数错误，应该为3个参数！");
                return false;
            }
            // A leading * marks the rest of the entry as a BlueVar name, so *lineColor looks up
            // lineColor. Only a BlueColor variable is accepted for the colour.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (tmp_bluevar.GetType() == typeof(BlueColor))
                    {
                        this._blueColor = (BlueColor)tmp_bluevar;
                    }
                    else
                    {
                        Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool success = true;
                // Text without * goes to Motion_Compute.ColorConversion. A false success flag
                // fails the parse and leaves the previous colour in place.
                Color color = Motion_Compute.ColorConversion(para_array[0], ref success);
                if (!success)
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入颜色参数格式错误，请参考相关文档： " + para_array[0] + "，请检查相关变量！");
                    return false;
                }
                this._blueColor.Value = color;
            }

            //绘制线段的第一个点的参数解析
            if (para_array[1].StartsWith("*"))
            {
                // For the start, a BlueVar may be a BlueVector3 (a fixed point), a BlueString (an
                // object name looked up now) or a BlueGameObject (which must already hold an
                // object). Each branch sets _isGameObj1 to match.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (tmp_bluevar.GetType() == typeof(BlueVector3))
                    {
                        this._startPoint = (BlueVector3)tmp_bluevar;
                        this._isGameObj1 = false;
                    }
                    else if (tmp_bluevar.GetType() == typeof(BlueString))
                    {
                        BlueString tmp_affstr = (BlueString)tmp_bluevar;
                        // The object is found once here and stored, so OnUpdate reads the stored
                        // object's position instead of searching by name every frame.
                        this._startGameObj.Value = GameObjectTools.FindGameObject(tmp_affstr.Value);
                        if (this._startGameObj.Value == null)
                        {
                            Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[1] + "，该BlueString值对应的物体：" + tmp_affstr.Value + "，该物体不存在，请检查！");
                            return false;
                        }
                        this._isGameObj1 = true;
                    }
                    else if (tmp_bluevar.GetType() == typeof(BlueGameObject))
                    {
                        this._startGameObj = (BlueGameObject)tmp_bluevar;
                        if (this._startGameObj.Value == null)
                        {
                            Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[1] + "，该BlueGameObject对应物体为null不存在，请检查！");
                            return false;
                        }
                        this._isGameObj1 = true;
                    }
                    else
                    {
                        Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Vector3、BlueString和BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[1].Contains(",") || para_array[1].Contains("，"))
            {
                // Text with an ASCII or full-width comma is read as x,y,z. Both comma kinds split,
                // so "1，2,3" gives (1,2,3), while "1,2" gives two parts and fails.
                string[] tmp_str = para_array[1].Split(',', '，');
                if (tmp_str.Length == 3)
                {
                    try
                    {
                        // Any float.Parse failure, such as in "1,a,3", is caught and returned as
                        // false instead of an exception.
                        this._startPoint.Value = new Vector3(float.Parse(tmp_str[0]), float.Parse(tmp_str[1]), float.Parse(tmp_str[2]));
                    }
                    catch
                    {
                        Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，如（1，1，1），请查看填写是否正确！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[1] + "，应为Vector3格式，如（1，1，1），请检查！");
                    return false;
                }
                this._isGameObj1 = false;
            }
            else 
            {
                // Any other text is taken as an object name, and a name that finds nothing fails
                // the parse.
                this._startGameObj.Value = GameObjectTools.FindGameObject(para_array[1]);
                if (this._startGameObj.Value == null)
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[1] + "，该变量下的物体不存在，请检查！");
                    return false;
                }
                this._isGameObj1 = true;
            }

            //绘制线段的第二个点的参数解析
            if (para_array[2].StartsWith("*"))
            {
                // The end point accepts the same three forms as the start point and sets
                // _isGameObj2 instead.
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    if (tmp_bluevar.GetType() == typeof(BlueVector3))
                    {
                        this._endPoint = (BlueVector3)tmp_bluevar;
                        this._isGameObj2 = false;
                    }
                    else if (tmp_bluevar.GetType() == typeof(BlueString))
                    {
                        BlueString tmp_affstr = (BlueString)tmp_bluevar;
                        this._endGameObj.Value = GameObjectTools.FindGameObject(tmp_affstr.Value);
                        if (this._endGameObj.Value == null)
                        {
                            Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[2] + "，该BlueString变量对应的物体：" + tmp_affstr.Value + "，该物体不存在，请检查！");
                            return false;
                        }
                        this._isGameObj2 = true;
                    }
                    else if (tmp_bluevar.GetType() == typeof(BlueGameObject))
                    {
                        this._endGameObj = (BlueGameObject)tmp_bluevar;
                        if (this._endGameObj.Value == null)
                        {
                            Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[2] + "，该BlueGameObject变量对应的物体为null不存在，请检查！");
                            return false;
                        }
                        this._isGameObj2 = true;
                    }
                    else
                    {
                        Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Vector3、BlueString或BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else if (para_array[2].Contains(",") || para_array[2].Contains("，"))
            {
                string[] tmp_str = para_array[2].Split(',', '，');
                if (tmp_str.Length == 3)
                {
                    try
                    {
                        this._endPoint.Value = new Vector3(float.Parse(tmp_str[0]), float.Parse(tmp_str[1]), float.Parse(tmp_str[2]));
                    }
                    catch
                    {
                        Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[2] + "，应为Vector3格式，请查看填写是否正确！");
                        return false;
                    }
                    this._isGameObj2 = false;
                }
                else
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[2] + "，应为Vector3格式，请检查！");
                    return false;
                }
            }
            else
            {
                this._endGameObj.Value = GameObjectTools.FindGameObject(para_array[2]);
                if (this._endGameObj.Value == null)
                {
                    Debug.LogError("DRAW_LINE|调试画线 响应传入参数格式错误： " + para_array[2] + "，该变量对应的物体不存在，请检查！");
                    return false;
                }
                this._isGameObj2 = true;
            }
            // Reaching here means the colour and both endpoints resolved. An earlier failure
            // returns false, but fields set before that point keep their new values.
            return true;
        }

        /// <summary>
        /// Only refreshes _switch from the state; the drawing itself is left to OnUpdate.
        /// </summary>
        public override void Active ()
        {
            //获取动作参数
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)(base.StateVar.GetValue());
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        /// <summary>
        /// Debug.DrawLine without a duration lasts a single frame, so the line stays visible only
        /// while this runs every frame with _switch on. Object endpoints use the current transform
        /// position, so the line follows moving objects.
        /// </summary>
        public override void OnUpdate ()
        {
            if (_switch)
            {
                // Four cases come from the two flags: object to object, object to point, point to
                // object, and point to point as the fall-through.
                if (_isGameObj1 && _isGameObj2)
                {
                    Debug.DrawLine(_startGameObj.Value.transform.position, _endGameObj.Value.transform.position, _blueColor.Value);
                    return;
                }
                if (_isGameObj1 && !_isGameObj2)
                {
                    Debug.DrawLine(_startGameObj.Value.transform.position, _endPoint.Value, _blueColor.Value);
                    return;
                }
                if (!_isGameObj1 && _isGameObj2)
                {
                    Debug.DrawLine(_startPoint.Value, _endGameObj.Value.transform.position, _blueColor.Value);
                    return;
                }
                Debug.DrawLine(_startPoint.Value, _endPoint.Value, _blueColor.Value);
                return;
            }
        }
    }
}
