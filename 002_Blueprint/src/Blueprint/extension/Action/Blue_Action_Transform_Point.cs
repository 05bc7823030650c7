/*
 * Converts a point given in a scene object's local space into world space and stores it in a
 * vector variable each update while the node's switch is on. ParaParser has to succeed first. It
 * resolves the object, the local point and the result variable from three text parameters. Each
 * parameter is either a "*"-prefixed variable name or, for the first two, a literal. Init and
 * Active copy the bool StateVar into _switch, and OnUpdate does the conversion only while it is
 * true.
 */
namespace Blueprint.extension.Action
{
	using Blueprint.framework.api;
	using Blueprint.framework.impl;
	using System;
	using UnityEngine;
	using Motion.MotionPlatform;
	
	public class Blue_Action_Transform_Point : BlueActionBehaviour
	{
        /// <summary>
        /// Copy of the bool StateVar value, refreshed only when Init or Active runs.
        /// </summary>
        private bool _switch;
        private BlueGameObject _blueObj = new BlueGameObject();
        private BlueVector3 _directionVec = new BlueVector3();
        /// <summary>
        /// Output of the conversion. ParaParser refuses a literal here, so after a successful parse
        /// this field always holds the named variable that receives each converted point.
        /// </summary>
        private BlueVector3 _resultVec = new BlueVector3();

		public Blue_Action_Transform_Point()
		{
			// Declares bool as the StateVar type, because Init and Active cast StateVar.GetValue()
			// straight to bool.
			this.AddType(typeof(bool));
		}

		public override void Init(StateVariable state_variable)
		{
            this._switch = (bool)(this.StateVar.GetValue());
            // Runs one update at once, so the result exists before the next regular update when
            // the switch starts on. This relies on ParaParser having already resolved _blueObj and
            // the vectors.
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
                // TransformPoint applies the object's position, rotation and scale. For example,
                // local (1,0,0) on an unrotated object at (5,0,0) with scale 2 gives (7,0,0). The
                // local point is read again each update, so a bound vector that changes is
                // followed.
                this._resultVec.Value = this._blueObj.Value.transform.TransformPoint(this._directionVec.Value);
            }
		}

		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 3)
			{
				Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应需要3个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
				return false;
			}
            // A leading * names an existing BlueVar, and the rest of the string is its key, so
            // "*target" looks up "target". A variable of the wrong type makes the cast throw,
            // which is caught and reported as a false return.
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
                        Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                this._blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }

            // Covers both paths: a name FindGameObject cannot resolve, and a bound variable whose
            // Value is null.
            if (this._blueObj.Value == null)
            {
                Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        this._directionVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                this._directionVec.Value = Motion_Compute.Vector3Conversion(para_array[1], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应中，传入参数" + para_array[1] + "不是Vector3类型！");
                    return false;
                }
            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        this._resultVec = (BlueVector3)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueVector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal output would leave the result nowhere readable, so the third parameter
                // must name a variable.
                Debug.LogError("TRANSFORM_POINT|相对坐标点转世界坐标点 响应中，传入参数格式错误" + para_array[2] + "，不存在该BlueVector3变量！");
                return false;
            }
                        
			return true;
		}
	}
}
