/*
 * Raises a visual-script event whenever the scene manager finishes loading a scene whose build
 * index equals a configured number. ParaParser takes either a literal integer or a shared BlueInt
 * variable. The sceneLoaded subscription is tied to OnEnable and OnDisable, so only an enabled
 * node reacts.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Blueprint.extension.Trigger
{
	/// <summary>
	/// 场景加载
	/// </summary>
	public class Blue_LEVEL_LOADED : BlueViewBehaviour
	{
		//场景索引号
		private BlueInt _blueInt = new BlueInt();

		public Blue_LEVEL_LOADED()
		{
			base.Record();
		}

		public override void OnUpdate()
		{}

		/// <summary>
		/// 场景开始时调用
		/// </summary>
		private void OnEnable()
		{
			// Pairing this with the removal in OnDisable keeps one subscription per enable, so
			// repeated enable cycles do not fire the event twice.
			SceneManager.sceneLoaded += OnLevelFinishedLoading;
		}

		/// <summary>
		/// 场景加载
		/// </summary>
		/// <param name="scene">场景</param>
		/// <param name="mode">场景加载模式</param>
		private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
		{
			// The value is read at load time, so with a *variable a later change to it changes
			// which scene matches. With the entry "2", only loading build index 2 fires.
			if (scene.buildIndex == _blueInt.Value)
			{
				SendEvent();
			}
		}

		/// <summary>
		/// 场景结束时调用
		/// </summary>
		private void OnDisable()
		{
			SceneManager.sceneLoaded -= OnLevelFinishedLoading;
		}

		/// <summary>
		/// 触发器参数
		/// </summary>
		/// <param name="para_array"></param>
		/// <returns></returns>
		public override bool ParaParser(string[] para_array)
		{
			if (para_array.Length != 1)
			{
				Debug.LogError("LEVEL_LOADED|场景加载 触发传入参数需要为1个，请检查传入参数！");
				return false;
			}		

			if (para_array[0].StartsWith("*"))
			{
				if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
				{
					IBlueVar tmp_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
					if (tmp_var.GetType() == typeof(BlueInt))
					{
						// The shared variable is stored by reference rather than copied.
						_blueInt = (BlueInt) tmp_var;
					}
					else
					{
						Debug.LogError("LEVEL_LOADED|场景加载 触发传入参数格式错误： + " + para_array[0] + "，应为以*开头的BlueInt变量，请检查！");
						return false;
					}
				}
				else
				{
					Debug.LogError("LEVEL_LOADED|场景加载 触发传入参数格式错误： + " + para_array[0] + "，该BlueInt变量未创建，请检查公式表填写！");
					return false;
				}
			}
			else
			{
				try
				{
					// int.Parse throws on input such as "abc" or a value beyond int range, and the
					// catch turns that into false.
					_blueInt.Value = int.Parse(para_array[0]);
				}
				catch
				{
					Debug.LogError("LEVEL_LOADED|场景加载 触发传入参数格式错误： + " + para_array[0] + "，应为Int类型，请检查！");
					return false;
				}
			}

			return true;
		}
	}
}
