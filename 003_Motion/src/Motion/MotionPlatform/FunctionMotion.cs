/*
 * Runs one timed scene effect as an IMotion step, with CurrentMotion choosing which effect. Init
 * applies the effect at the start of the step: it either fades or highlights objects through scene
 * components found by type name and called by reflection, places tools from a table, starts music,
 * swaps materials, attaches a marker child, toggles renderers and colliders, or sets a variable.
 * Move runs each frame but only changes the scene for a gradual fade, where it blends transparency
 * from start_transparent toward transparent_percent. TimesUp reports when the time has passed
 * EndTime, and PostProcess then undoes transparency, highlighting or music when time_Disappear is
 * set and generalMotion_Disappear is not. The component instances that are found are cached in
 * static MotionPlatformData fields that every step shares.
 */
namespace Motion.MotionPlatform
{
	using UnityEngine;
	using System.Collections;
	using System.Reflection;
	using Blueprint.Data;
	using System.Collections.Generic;
	using Motion.MotionPlatform.Tools;

	public class FunctionMotion : IMotion
	{
		private float _standardTime;
		private float _startTime;
		private float _endTime;
		private CurrentState _state = CurrentState.Active;
		public MotionType CurrentMotion;

		public float StandardTime
		{
			get { return _standardTime; }
			set { _standardTime = value; }
		}
		public float StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
		public float EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
		public CurrentState State
		{
			get { return _state; }
			set { _state = value; }
		}
		/// <summary>
		/// SpeedRate and PauseControl read and write statics on Motion_Data, so setting them
		/// through one step changes them for every step.
		/// </summary>
		public float SpeedRate
		{
			get { return Motion_Data.SpeedRate; }
			set { Motion_Data.SpeedRate = value; }
		}
		public bool PauseControl
		{
			get { return Motion_Data.PauseControl; }
			set { Motion_Data.PauseControl = value; }
		}

		private float currentTimeRate;
		public float startTimeRate;
		private float restTime;
		private float postTime;		// Move函数处理过的上一时间点
		private float lastFrameTime;		// Move函数处理过的上一帧时间点

		public CRSpline crSpline = new CRSpline();
		/// <summary>
		/// transparent_percent is the target value; a start_transparent of -1 makes Init apply the
		/// target at once, and any other value makes Move fade to it over the step.
		/// </summary>
		public float transparent_percent;
		public float start_transparent;

		public bool isHighlighting;
		public Color startColor;
		public Color endColor;
		public string sheetName;
		public BlueTable toolPos;
		public string fileName;

		/// <summary>
		/// Static, so every music step shares one source; Init and PostProcess use it without a
		/// null check, so it must be assigned before a MUSIC step runs.
		/// </summary>
		public static AudioSource audioSource;
		public static bool generalMotionSource;
		public GameObject obj;
		public List<Material> oldMats;
		public List<Material> newMats;
		public Object prefab;
		public string prefabName;
		public Vector3 markPosition;
		public Vector3 markEulerangle;
		public Vector3 markScale;
		public bool markShow;
		public bool isHide;
		public string varID;
		public object varValue;

		/// <summary>
		/// Holds the GameObjects the effect acts on; every branch casts the elements to GameObject.
		/// </summary>
		public ArrayList my_choose;

		// 所有情况消失
		public bool generalMotion_Disappear;
		// 动态调用IMotion内的场景隐藏和播放结束控制退出
		public bool time_Disappear;
		public GameObject EmptyObj;

		public FunctionMotion()
		{
			my_choose = new ArrayList();
		}

		public void ListCopy(List<Transform> child_list, List<Transform> parent_list)
		{
		}

		// 函数的初始状态
		public void Init()
		{
			// TimeRate divides by restTime, so Init must run before Move.
			restTime = EndTime;

			// Transparent
			if (CurrentMotion == MotionType.ToolTransparent)
			{
				System.Type t_Transparent = Motion_TypeGet.MotionTypeGet("Transparent");
				if (!MotionPlatformData.st_Transparent && t_Transparent != null)
				{
					MotionPlatformData.st_Transparent = (MonoBehaviour)Object.FindObjectOfType(t_Transparent);
				}

				// 普通Transparent，使用时需要把透明度传给相应reload函数，函数类型1
				ArrayList notTransparent = new ArrayList();
				// Objects whose first material already has alpha below 1 are collected and passed
				// alongside the full list; every chosen object must have a Renderer or this loop
				// throws.
				for (int i = 0; i < my_choose.Count; i++)
				{
					GameObject ga = (GameObject)my_choose[i];
					if (ga.GetComponent<Renderer>().materials[0].color.a < 1.0f)
					{
						notTransparent.Add(ga);
					}
				}

				// Only the instant case (-1) is handled here; a gradual fade is applied frame by
				// frame in Move.
				if (start_transparent == -1.0f && MotionPlatformData.st_Transparent && t_Transparent != null)
				{
					System.Reflection.MethodInfo t_method = t_Transparent.GetMethod("ReflectionFunc");
					System.Reflection.BindingFlags t_flags = System.Reflection.BindingFlags.InvokeMethod |
						System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
					object[] values_01 = new object[] { 1, notTransparent, my_choose, transparent_percent };
					t_method.Invoke(MotionPlatformData.st_Transparent, t_flags, System.Type.DefaultBinder, values_01, null);
				}
			}
			// Highlighting
			else if (CurrentMotion == MotionType.ToolHighlighting)
			{
				System.Type t_HightLighting = Motion_TypeGet.MotionTypeGet("HighlightingControl");
				if (!MotionPlatformData.st_HightLighting && t_HightLighting != null)
				{
					MotionPlatformData.st_HightLighting = (MonoBehaviour)Object.FindObjectOfType(t_HightLighting);
				}

				// Highlighting is sent once with both colours; the component receives no per-frame
				// updates from this class.
				if (MotionPlatformData.st_HightLighting && t_HightLighting != null)
				{
					System.Reflection.MethodInfo t_method = t_HightLighting.GetMethod("ReflectionFunc");
					System.Reflection.BindingFlags t_flags = System.Reflection.BindingFlags.InvokeMethod |
						System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
					object[] values_01 = new object[] { my_choose, isHighlighting, startColor, endColor };
					t_method.Invoke(MotionPlatformData.st_HightLighting, t_flags, System.Type.DefaultBinder, values_01, null);
				}
			}
			// 设置工具运动的初始位置和角度
			else if (CurrentMotion == MotionType.SetToolPos)
			{
				int i, j = 0;
				for (i = 0; i < toolPos.RowCount; i++)
				{
					BlueTableRow data_row = toolPos[i];

					// Rows whose named object is not among the chosen objects are skipped.
					if (my_choose.Contains(GameObject.Find(data_row[0].ToString())))
					{
						Transform t_tool = null;
						bool selectCondition = true;
						try
						{
							t_tool = GameObject.Find(data_row[0].ToString()).transform;
						}
						catch
						{
							Debug.LogError(data_row[0].ToString() + "，该物体在当前场景中不存在，请确认！");
							return;
						}
						
						// A bad vector logs and returns, so tools in later rows keep their current
						// placement.
						t_tool.position = Motion_Compute.Vector3Conversion(data_row[1].ToString(), ref selectCondition);
						if(!selectCondition)
						{
							Debug.LogError(data_row[1].ToString() + "，位置向量转化错误，请检查！");
							return;
						}
						
						t_tool.eulerAngles = Motion_Compute.Vector3Conversion(data_row[2].ToString(), ref selectCondition);
						if(!selectCondition)
						{
							Debug.LogError(data_row[2].ToString() + "，角度向量转化错误，请检查！");
							return;
						}
						j++;
					}
				}
			}
			else if (CurrentMotion == MotionType.MUSIC)
			{
				// Play is skipped while the source is already playing, so a clip that is still
				// going is not restarted.
				if (!audioSource.isPlaying)
				{
					audioSource.Play();
				}
			}
			else if (CurrentMotion == MotionType.ChangeMat)
			{
				// 更改材质的motion
				Material[] materialsTemp = obj.GetComponent<Renderer>().materials;
				// New materials replace slots from index 0 in order, so with three materials and
				// one new material only the first changes. The array is written back because the
				// copy returned by materials does not affect the renderer by itself.
				for (int i = 0; i < newMats.Count; i++)
				{
					materialsTemp[i] = newMats[i];
				}
				obj.GetComponent<Renderer>().materials = materialsTemp;
			}
			else if (CurrentMotion == MotionType.Mark)
			{
				GameObject mark_obj = null;
				// The marker is named after the object plus "~" and the prefab name, for example
				// "Pump~Arrow". A direct child with that name is reused, so running the step again
				// does not stack copies.
				foreach (Transform t in obj.transform)
				{
					if (t.gameObject.name == obj.name + "~" + prefabName)
					{
						mark_obj = t.gameObject;
						break;
					}
				}

				if (mark_obj == null)
				{
					mark_obj = Object.Instantiate(prefab) as GameObject;
					mark_obj.name = obj.name + "~" + prefabName;
				}

				// The position, rotation and scale are local to obj, so the marker follows it.
				mark_obj.transform.parent = obj.transform;
				mark_obj.transform.localPosition = markPosition;
				mark_obj.transform.localEulerAngles = markEulerangle;
				mark_obj.transform.localScale = markScale;
				mark_obj.GetComponent<Renderer>().enabled = markShow;
			}
			else if (CurrentMotion == MotionType.HideShow)
			{
				// Hiding disables both the Renderer and the Collider where present, so hidden
				// objects are neither drawn nor hit by physics queries.
				for (int i = 0; i < my_choose.Count; i++)
				{
					if (((GameObject)my_choose[i]).GetComponent<Renderer>() != null)
						((GameObject)my_choose[i]).GetComponent<Renderer>().enabled = !isHide;

					if (((GameObject)my_choose[i]).GetComponent<Collider>() != null)
						((GameObject)my_choose[i]).GetComponent<Collider>().enabled = !isHide;
				}
			}
			else if (CurrentMotion == MotionType.SetVariable)
			{
				VariableManager.SetValue(varID, varValue, false);
			}
		}

		public void Pause(bool play_status)
		{
		}

		public void ChangeRate(float current_rate, float current_time)
		{
		}

		public void Move(float current_time, float speed_rate, float delta_time)
		{
			// 一帧动画可能把单个运动刷没了，添加时间判定
			if (TimeRate(current_time) > 1.001f || current_time > EndTime) return;

			lastFrameTime = current_time;

			// 普通Transparent，使用时需要把透明度传给相应reload函数，函数类型1
			if (CurrentMotion == MotionType.ToolTransparent && start_transparent != -1.0f)
			{
				System.Type t_Transparent = Motion_TypeGet.MotionTypeGet("Transparent");
				if (!MotionPlatformData.st_Transparent && t_Transparent != null)
				{
					MotionPlatformData.st_Transparent = (MonoBehaviour)Object.FindObjectOfType(t_Transparent);
				}

				ArrayList notTransparent = new ArrayList();
				for (int i = 0; i < my_choose.Count; i++)
				{
					GameObject ga = (GameObject)my_choose[i];
					if (ga.GetComponent<Renderer>().materials[0].color.a < 1.0f)
					{
						notTransparent.Add(ga);
					}
				}

				// Linear blend on the EndTime scale: with start 1, target 0.2 and EndTime 4, a
				// time of 2 gives 1 + (0.2 - 1) * 0.5 = 0.6.
				float t_percent = start_transparent + (transparent_percent - start_transparent) * (current_time / EndTime);
				if (MotionPlatformData.st_Transparent && t_Transparent != null)
				{
					System.Reflection.MethodInfo t_method = t_Transparent.GetMethod("ReflectionFunc");
					System.Reflection.BindingFlags t_flags = System.Reflection.BindingFlags.InvokeMethod |
						System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
					object[] values_01 = new object[] { 1, notTransparent, my_choose, t_percent };
					t_method.Invoke(MotionPlatformData.st_Transparent, t_flags, System.Type.DefaultBinder, values_01, null);
				}
			}
		}

		// 计算当前速率
		private float TimeRate(float current_time)
		{
			// postTime is never assigned in this class and stays 0, so with startTimeRate 0 and
			// restTime 4 a time of 3 gives 0.75.
			currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
			return currentTimeRate;
		}

		public bool TimesUp(float current_time)
		{
			// Returning true tells the caller the step is finished; TimesUp also clears the music
			// clip here, before PostProcess runs.
			if (current_time > EndTime)
			{
				// 播放最后一个渐变状态
				if (EndTime - lastFrameTime > 0)
				{
					TimeCorrection(EndTime - lastFrameTime, SpeedRate);
				}

				// IMotion内调用，只实现在运动结束时候的退出
				// transparent和highlighting自身有时间控制判断消失
				if (!generalMotion_Disappear && time_Disappear)
				{
					// Mp3运动特殊处理
					if (CurrentMotion == MotionType.MUSIC)
					{
						audioSource.clip = null;
					}
				}

				return true;
			}

			return false;
		}

		// 运动结束后的后期处理
		public void PostProcess()
		{
			// IMotion内调用，只实现在运动结束时候的退出
			// transparent和highlighting自身有时间控制判断消失
			if (!generalMotion_Disappear && time_Disappear)
			{
				// Undo goes through ReflectionFunc2 with the same type 1 that Init and Move pass
				// to ReflectionFunc.
				if (CurrentMotion == MotionType.ToolTransparent)
				{
					System.Type t_Transparent = Motion_TypeGet.MotionTypeGet("Transparent");
					if (!MotionPlatformData.st_Transparent && t_Transparent != null)
					{
						MotionPlatformData.st_Transparent = (MonoBehaviour)Object.FindObjectOfType(t_Transparent);
					}

					if (MotionPlatformData.st_Transparent && t_Transparent != null)
					{
						System.Reflection.MethodInfo t_method = t_Transparent.GetMethod("ReflectionFunc2");
						System.Reflection.BindingFlags t_flags = System.Reflection.BindingFlags.InvokeMethod |
							System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
						object[] values_01 = new object[] { 1, my_choose };
						t_method.Invoke(MotionPlatformData.st_Transparent, t_flags, System.Type.DefaultBinder, values_01, null);
					}
				}
				else if (CurrentMotion == MotionType.ToolHighlighting)
				{
					System.Type t_HightLighting = Motion_TypeGet.MotionTypeGet("HighlightingControl");
					if (!MotionPlatformData.st_HightLighting && t_HightLighting != null)
					{
						MotionPlatformData.st_HightLighting = (MonoBehaviour)Object.FindObjectOfType(t_HightLighting);
					}

					if (MotionPlatformData.st_HightLighting && t_HightLighting != null)
					{
						System.Reflection.MethodInfo t_method = t_HightLighting.GetMethod("ReflectionFunc2");
						System.Reflection.BindingFlags t_flags = System.Reflection.BindingFlags.InvokeMethod |
							System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
						object[] values_01 = new object[] { my_choose };
						t_method.Invoke(MotionPlatformData.st_HightLighting, t_flags, System.Type.DefaultBinder, values_01, null);
					}
				}
				// Mp3运动特殊处理
				else if (CurrentMotion == MotionType.MUSIC)
				{
					// The clip is stopped and cleared so the shared static source is free for the
					// next music step.
					if (audioSource.isPlaying)
					{
						audioSource.Stop();
					}
					audioSource.clip = null;
				}
			}
		}

		private void TimeCorrection(float delta_time, float speed_rate)
		{
		}
	}
}
