/*
 * Reloads the active scene by name when the action switches on, after clearing blueprint state
 * through BlueprintReset.Clear. It takes no parameters. Both Init and Active read the bool or int
 * switch and reload when it is on.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Blueprint.extension.Action
{
    /// <summary>
	/// 重新加载场景
    /// </summary>
    public class Blue_Action_RESTART_LEVEL : BlueActionBehaviour
    {
        bool _switch;

        public Blue_Action_RESTART_LEVEL() 
        {
			base.AddType(typeof(int));
			base.AddType(typeof(bool)); 
        }

        public override void Init(StateVariable state_variable)
        {
            //获取动作参数
            ///如果表达式中有带变量的参数，那么就应该重载基类中的GetValue()方法
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                // Any non-zero int counts as on.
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
            //截断动作
            if (_switch)
            {
                BlueprintReset.Clear();//截断动作，并重置变量值
                // GetActiveScene().name names the active scene only. The Single-mode reload
                // therefore unloads any other loaded scenes and brings back just that one.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);//重新加载场景
            }
        }

        /// <summary>
        /// Accepts any parameter list, including an empty one, because nothing is read from it.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            return true; 
        }

		public override void Active ()
		{	
			#region 获取动作参数
			///如果表达式中有带变量的参数，那么就应该重载基类中的GetValue()方法
			if (base.StateVar.ExpType == typeof(bool)) 
			{
				_switch = (bool)base.StateVar.GetValue();
			} 
			else if (base.StateVar.ExpType == typeof(int))
			{
				int stateValue = (int)(base.StateVar.GetValue ());
				if (stateValue == 0) 
				{
					_switch = false;
				}
				else 
				{
					_switch = true;
				}
			}
			#endregion
			#region 截断动作
			if (_switch) 
			{
                BlueprintReset.Clear();//截断动作，并重置变量值
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);//重新加载场景
            }
            #endregion
        }
    }
}
