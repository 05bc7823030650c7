/*
 * Loads a scene by its build index when the action switches on, with the same choices of replace
 * or add and sync or async as the name-based loader. ParaParser fixes the index and flags and
 * checks that the index can be loaded. Init and Active read the bool or int switch and call
 * LoadLevelByIndex each time it is on. There is no empty check, so the stored index is used as
 * parsed.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
 
namespace Blueprint.extension.Action
{
    /// <summary>
	/// 按索引加载关卡
    /// </summary>
    public class Blue_Action_LOAD_LEVEL_NUM : BlueActionBehaviour
    {
        private bool _switch;//执行开关
        private bool _restoreScene;//是否检索当前场景
        private bool _synchronizes = true;//是否同步加载
        /// <summary>
        /// Build index of the scene. A * entry replaces it with a BlueInt variable; plain text sets
        /// it through int.Parse.
        /// </summary>
        private BlueInt _sceneNum= new BlueInt();//场景索引
  
        public Blue_Action_LOAD_LEVEL_NUM() 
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
            // Init loads right away when the state starts switched on.
            if (_switch == true)
            {
                LoadLevelByIndex(_sceneNum.Value, _restoreScene, _synchronizes);
            }
		}

        /// <summary>
	    /// 因为该方法耗时，所以将该方法放到参数解析中，而不放到具体动作执行中
        /// </summary>
        /// <param name="para_array">传入参数</param>
        /// <returns>bool：参数解析成功还是失败，true：成功，false：失败</returns>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length!=3)
            {
                Debug.LogError("LOAD_LEVEL_NUM|按索引加载场景 响应参数个数错误，应该为3个参数！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // Only a BlueInt replaces _sceneNum. A variable of another type leaves the
                    // current index in place for the check below.
                    if (tmp_bluevar.GetType() == typeof(BlueInt))
                    {
                        this._sceneNum = (BlueInt)tmp_bluevar;
                    }
                }
                else
                {
                    Debug.LogError("LOAD_LEVEL_NUM|按索引加载场景 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else 
            {
                try
                {
                    // int.Parse rejects text such as "2.0" or "two", and the catch returns false
                    // instead.
                    this._sceneNum.Value = int.Parse(para_array[0]);
                }
                catch
                {
                    Debug.LogError("LOAD_LEVEL_NUM|按索引加载场景 响应传入参数格式错误，应为int类型： " + para_array[0] + "，请检查填入数据！");
                    return false;
                }
            }
            //判断该scene是否存在
            if (!Application.CanStreamedLevelBeLoaded(_sceneNum.Value))
            {
                // With an index, CanStreamedLevelBeLoaded checks it against the build's scene
                // list, so index 5 fails in a build with three scenes.
                Debug.LogError("LOAD_LEVEL_NUM|按索引加载场景 响应传入参数格式错误： " + _sceneNum.Value + "，当前程序中没有该Level场景！");
                return false;
            }
            if (para_array[1].ToLower() == "true")
            {
                this._restoreScene = true;
            }
            // Synchronous loading stays on unless this entry reads false, in any case.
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
			if (_switch==true) 
			{
				LoadLevelByIndex (_sceneNum.Value, _restoreScene, _synchronizes);
			}

		}

		/// <summary>
		/// Does nothing per frame; loading happens only from Init and Active.
		/// </summary>
		public override void OnUpdate ()
		{	
		}

        /// <summary>
	    /// 加载场景
	    /// </summary>
		/// <param name="scene_num">场景id</param> 
		/// <param name="restore_scene">是否检索当前场景</param> 
		/// <param name="synchronizes">是否同步加载</param> 
		private void LoadLevelByIndex(int scene_num, bool restore_scene, bool synchronizes)
        {
            //截断动作
            if (!restore_scene && synchronizes)
            {
                // Single-mode loads clear the blueprint state first; additive loads leave it.
                BlueprintReset.Clear();//截断动作，并重置变量值
                SceneManager.LoadScene(scene_num);
                return;
            }
			if (restore_scene && !synchronizes) 
			{
				// Asynchronous additive load: the call returns before the scene finishes loading.
				SceneManager.LoadSceneAsync(scene_num, LoadSceneMode.Additive);
				return;
			}
			if (!restore_scene && !synchronizes) 
			{
				BlueprintReset.Clear();//截断动作，并重置变量值
				SceneManager.LoadSceneAsync(scene_num);
				return;
			}
			// With both flags true, this is a synchronous additive load.
			SceneManager.LoadScene(scene_num,LoadSceneMode.Additive);//加载场景
        }
    }
}
