/*
 * Loads a scene by name when the action switches on, either replacing the current scene or adding
 * to it, synchronously or asynchronously. ParaParser fixes the scene name and two option flags,
 * and checks that the scene can be loaded. Init and Active read the bool or int switch and call
 * LoadLevel when it is on and a name is set. LoadLevel calls BlueprintReset.Clear only in the two
 * modes that replace the current scene.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Blueprint.extension.Action
{
    /// <summary>
	/// 加载关卡
    /// </summary>
    public class Blue_Action_LOAD_LEVEL : BlueActionBehaviour
    {
        private bool _switch;//执行开关
        /// <summary>
        /// Set from the second entry; true selects additive loading in LoadLevel.
        /// </summary>
        private bool _restoreScene = false;//是否检索当前场景
        /// <summary>
        /// Cleared only when the third entry reads false, in any case; any other text keeps
        /// synchronous loading.
        /// </summary>
        private bool _synchronizes=true;//是否同步加载
        private BlueString _sceneName = new BlueString();//场景名称

        public Blue_Action_LOAD_LEVEL() 
        {
			base.AddType(typeof(int));
			base.AddType(typeof(bool)); 
        }

		public override void Init( StateVariable state_variable ) 
		{
			//获取动作参数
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
            // Loading also happens here in Init, so a node that starts switched on loads its scene
            // right away.
            if (_switch == true && _sceneName.Value != string.Empty)
            {
                LoadLevel(_sceneName.Value, _restoreScene,_synchronizes);    
            }
		}

        /// <summary>
	    /// 因为该方法耗时，所以将该方法放到参数解析中，而不放到具体动作执行中
        /// </summary>
        /// <param name="para_array">传入参数</param>
        /// <returns>bool：参数解析成功还是失败，true：成功，false：失败</returns>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("LOAD_LEVEL|加载场景 响应参数个数错误，应该为3个参数！");
                return false;
            }
            // A * entry reads the scene name from a BlueVar. Only a BlueString replaces
            // _sceneName, and the check below then applies to whatever name is held.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (tmp_bluevar.GetType() == typeof(BlueString))
                    {
                        this._sceneName = (BlueString)tmp_bluevar;
                    }
                }
                else
                {
                    Debug.LogError("LOAD_LEVEL|加载场景 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                this._sceneName.Value = para_array[0];
            }
            //判断该scene是否存在
            if(!Application.CanStreamedLevelBeLoaded(_sceneName.Value))
            {
                // Application.CanStreamedLevelBeLoaded checks the name against the scenes this
                // build can load, so a misspelt name fails at parse time instead of at load time.
                Debug.LogError("LOAD_LEVEL|加载场景 响应传入参数格式错误： " + _sceneName.Value + "，当前程序中没有该Level场景！");
                return false;
            }
            // Only the text true, in any case, turns on additive mode. Otherwise the flag keeps
            // its default of false.
            if (para_array[1].ToLower() == "true")
            {
                this._restoreScene = true;
            }
            if (para_array[2].ToLower() == "false")
            {
                this._synchronizes = false;
            }
            return true;
        }

        public override void Active ()
		{
			//获取动作参数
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
			if (_switch==true && _sceneName.Value!=string.Empty) 
			{
				LoadLevel (_sceneName.Value, _restoreScene, _synchronizes);    
			}
        }

        /// <summary>
	    /// 加载场景
	    /// </summary>
		/// <param name="str">场景的名称</param>
		/// <param name="restore_scene">是否检索当前场景</param> 
		/// <param name="synchronizes">是否同步加载场景</param> 
        private void LoadLevel(string str,bool restore_scene,bool synchronizes)
        {
            //截断动作
            if (!restore_scene && synchronizes)
            {
                // A Single-mode load that replaces the scene calls BlueprintReset.Clear first,
                // which by its comment cuts running actions and resets variables. Additive loads
                // keep them.
                BlueprintReset.Clear();//截断动作，并重置变量值
                SceneManager.LoadScene(str);
                return;
            }
            if (restore_scene && !synchronizes)
            {
                // Asynchronous additive load: the current scene and the blueprint state stay, and
                // the call returns before loading ends.
                SceneManager.LoadSceneAsync(str, LoadSceneMode.Additive);
                return;
            }
            if (!restore_scene && !synchronizes) 
            {
                BlueprintReset.Clear();//截断动作，并重置变量值
                SceneManager.LoadSceneAsync(str);
                return;
            }
            // The remaining case, with both flags true, is a synchronous additive load.
            SceneManager.LoadScene(str,LoadSceneMode.Additive);//加载场景
        }
    }
}
