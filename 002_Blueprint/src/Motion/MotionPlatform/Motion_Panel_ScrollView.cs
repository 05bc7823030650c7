/*
 * Turns one script row into a scrolling chart step, then feeds that chart samples as simulated
 * time passes. Motion_Panel_ScrollView.InfoGet checks columns 3 to 10 and creates or removes the
 * view through PanelManager.ScrollData. It writes the parsed settings straight into the shared
 * ScrollCompnentDic entry, keyed by window name plus right group, and then queues a
 * Motion_ScrollView that carries the same key in ScrollSymbol. At run time, Init may add a sample
 * at time 0 and Move adds one sample per elapsed Frequency interval. PostProcess then fills in any
 * missing samples and reports the total time.
 */
using System.Collections;
using System.Collections.Generic;
using Expression.impl;
using UnityEngine;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 读取Excel中滚动区域的相关数据 
	/// </summary>
	public class Motion_Panel_ScrollView : IMotionFunctionInfo
	{
		/// <summary>
		/// Returns false on the first malformed cell, and logs the message only in editor mode.
		/// Returns true without queuing a motion when the view is removed. Settings already written
		/// into ScrollCompnentDic before a later failure stay there.
		/// </summary>
		public bool InfoGet(Blueprint.Data.BlueTableRow data_row, string row_id, Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
		{
			Motion_ScrollView motion_item = new Motion_ScrollView();
			Hashtable data = new Hashtable();
			//获取滚动界面的组件信息
			string[] arry = data_row[3].ToString().Trim().Split('_');
			if (arry.Length != 2)
			{
			    if (Motion_Data.isEditor)
				{
					Debug.LogError(data_row.Pos(3) + "，滚动区域指定窗口参数格式错误！");
				}
				return false;
			}
			string windowStr = arry[0];
			string leftGroup = arry[1];

			//创建滚动界面信息
			string rightGroup = data_row[4].ToString().Trim();
			string key = string.Empty;
			// On failure CreateScrollView may put a message into key, and that message is logged.
			if (!PanelManager.ScrollData.CreateScrollView(windowStr, leftGroup, rightGroup,ref key))
			{
			    if (Motion_Data.isEditor)
				{
					Debug.LogError(key);
					Debug.LogError(data_row.Pos(4) + "，滚动区域指定窗口参数格式错误！");
				}
				return false;
			}

			//删除滚动区域
			if (data_row[5].ToString().Trim() != string.Empty)
			{
				// The words null or none, in any letter case, remove the view instead of
				// configuring it, record Show=false for the editor and queue no motion; any other
				// non-empty text must parse as a bool for IsVertical.
				if (data_row[5].ToString().Trim().ToLower() == "null" ||
				    data_row[5].ToString().Trim().ToLower() == "none")
				{
					PanelManager.ScrollData.RemoveScrollView(windowStr,rightGroup);
					data.Add("Show", "false");

					if (Motion_Data.isEditor)
					{
						if (MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
						{
							MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_ScrollView", windowStr + "_" + rightGroup, data);
						}
					}
					return true;
				}

				try
				{
					PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].IsVertical = bool.Parse(data_row[5].ToString().Trim());
				}
				catch
				{
					if (Motion_Data.isEditor)
					{
						Debug.LogError(data_row.Pos(5) + "，滚动区域数据增长方向格式错误！");
					}
					return false;
				}
			}

			//符号
			motion_item.ScrollSymbol = windowStr + rightGroup;

			//是否是一次性操作
			if (data_row[6].ToString().Trim() != string.Empty)
			{
				try
				{
					motion_item.JustOnce = bool.Parse(data_row[6].ToString().Trim());
					PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].IsJustOnce = motion_item.JustOnce;
				}
				catch
				{
					if (Motion_Data.isEditor)
					{
						Debug.LogError(data_row.Pos(6) + "，滚动区域数据是否只调用一次格式错误！");
					}
					return false;
				}
			}

			//当为只调用一次的时候
			if (motion_item.JustOnce)
			{
				// A one-shot step skips frequency and duration. It is queued with TimesCount 1 and
				// EndTime left at 0, so its single sample comes from Init and TimesUp succeeds
				// once time passes 0.
				motion_item.TimesCount = 1;
				motion_list.Add(motion_item);
				return true;
			}

			//增长频率
			try
			{
				// Column 7 is required for repeating steps; an empty or non-numeric cell fails the
				// row.
				PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].Frequency = float.Parse(data_row[7].ToString().Trim());
				motion_item.Frequency = PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].Frequency;
			}
			catch
			{
				if (Motion_Data.isEditor)
				{
					Debug.LogError(data_row.Pos(7) + "，采样频率格式错误！");
				}
				return false;
			}

			//持续时间
			if (data_row[8].ToString().Trim().StartsWith("$"))
			{
				
                // A leading $ names an expression, e.g. "$T" reads expression T; its value is
                // converted through its text, so any numeric type works.
                if (ExpressionManager.IsCreated(data_row[8].ToString().Trim().Substring(1)))
                {
                    try
                    {
                        PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].TotalTime = float.Parse(ExpressionManager.GetValue(data_row[8].ToString().Trim().Substring(1)).ToString());
						
                    }
                    catch
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(8) + "，ScrollView持续时间变量转化错误，请确认时间为float或者int类型！");
                        }
                        return false;
                    }
                }
                else
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(8) + "，ScrollView持续时间变量在公式表中不存在，请检查是否已记录状态信息！");
                    }
                    return false;
                }
			}
			else
			{
				try
				{
					PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].TotalTime = float.Parse(data_row[8].ToString().Trim());
				}
				catch
				{
					if (Motion_Data.isEditor)
					{
						Debug.LogError(data_row.Pos(8) + "，持续时间格式错误！");
					}
					return false;
				}
			}

			// The raw cell text, including any $ prefix, is kept alongside the resolved number.
			PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].TotalTimeStr = data_row[8].ToString().Trim();
			motion_item.StandardTime = PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].TotalTime;
			// EndTime scales the duration by the shared speed rate, e.g. 10 at rate 2 gives 5;
			// TimesCount truncates, e.g. duration 10 with frequency 3 gives 3 samples.
			motion_item.EndTime = motion_item.StandardTime / motion_item.SpeedRate;
			motion_item.TimesCount = (int)(motion_item.StandardTime / motion_item.Frequency);

			//是否需要开始值
			if (data_row[9].ToString().Trim() != string.Empty)
			{
				try
				{
					PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].RecordStart = bool.Parse(data_row[9].ToString().Trim());
					motion_item.RecordStart = PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].RecordStart;
				}
				catch
				{
					if (Motion_Data.isEditor)
					{
						Debug.LogError(data_row.Pos(9) + "，是否需要起始值格式错误！");
					}
					return false;
				}
			}
			else
			{
				// An empty column 9 resets RecordStart on the shared component, so a value from an
				// earlier row is not carried over.
				PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].RecordStart = false;
				motion_item.RecordStart = false;
			}

			//存在异常数据保留小数位数的情况
			if (data_row.Table.ColumnCount > 10)
			{
				if (data_row[10].ToString().Trim() != string.Empty)
				{
					try
					{
						PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].DecimalDigits = int.Parse(data_row[10].ToString().Trim());
					}
					catch
					{
						if (Motion_Data.isEditor)
						{
							Debug.LogError(data_row.Pos(10) + "，小数位数格式错误！");
						}
						return false;
					}
				}
			}

			//添加界面状态信息
			if (PanelManager.ScrollData.ScrollState.ContainsKey(windowStr))
			{
				if (PanelManager.ScrollData.ScrollState[windowStr].ContainsKey(rightGroup))
				{
					PanelManager.ScrollData.ScrollState[windowStr][rightGroup].Add(PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].Clone());
				}
				else
				{
					PanelManager.ScrollData.ScrollState[windowStr].Add(rightGroup, new List<ScrollViewComponent> { PanelManager.ScrollData.ScrollCompnentDic[windowStr + rightGroup].Clone() });
				}
			}
			else
			{
				PanelManager.ScrollData.ScrollState.Add(windowStr, new Dictionary<string, List<ScrollViewComponent>>() { { rightGroup, new List<ScrollViewComponent>() { PanelManager.ScrollData.ScrollCompnentDic[windowStr+rightGroup].Clone()} } } );
			}

			//将State信息保存在dictionary里面
			if (Motion_Data.isEditor)
			{
				if (MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
				{
					data.Add("Show", "true");
					for (int i = 0; i < PanelManager.ScrollData.ScrollState[windowStr][rightGroup].Count; i++)
					{
						data.Add(i.ToString(), PanelManager.ScrollData.ScrollState[windowStr][rightGroup][i].ToString());
					}
					MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_ScrollView", windowStr + "_" + rightGroup, data);
				}
			}

			motion_list.Add(motion_item);
			return true;
		}
	
	}

	/// <summary>
	/// 滚动区域数据
	/// </summary>
	public class Motion_ScrollView : IMotion
	{
		#region 实现接口
		private CurrentState _state = CurrentState.Active;
		
		public CurrentState State
		{
			get
			{
				return this._state;
			}
			set
			{
				this._state = value;
			}
		}

		private float _standardTime;
		public float StandardTime
		{
			get { return this._standardTime; }
			set { this._standardTime = value; }
		}

		private float _startTime;
		public float StartTime
		{
			get { return this._startTime; }
			set { this._startTime = value; }
		}

		private float _endTime;
		public float EndTime
		{
			get { return this._endTime; }
			set { this._endTime = value; }
		}

		/// <summary>
		/// 速度变化的补偿系数
		/// </summary>
		public float SpeedRate
		{
			// Reads and writes the shared Motion_Data.SpeedRate, so a change here affects every
			// motion.
			get { return Motion_Data.SpeedRate; }
			set { Motion_Data.SpeedRate = value; }
		}

		#endregion

		#region MyRegion

		//滚动视图符号
		public string ScrollSymbol = string.Empty;

		//数据增长频率
		public float Frequency = 1.0f;

		//数据添加次数
		public int TimesCount = 1;

		//是否只添加一次
		public bool JustOnce = false;

		//是否参考起始值
		public bool RecordStart = false;

		//记录时间
		private float _timeRecoder = 0.0f;

		//频率记录
		private float _frequencyRecoder = 0.0f;

		//次数记录
		private int _timesCount = 0;

		#endregion
		
		/// <summary>
		/// Adds a sample at time 0 for a one-shot step, or for a repeating step whose RecordStart
		/// asks for its starting value.
		/// </summary>
		public void Init()
		{
			if (JustOnce)
			{
				PanelManager.ScrollData.ScrollCompnentDic[ScrollSymbol].AddData(0);
			}
			else
			{
				if (RecordStart)
				{
					PanelManager.ScrollData.ScrollCompnentDic[ScrollSymbol].AddData(0);
				}
			}
		}

		public void Pause(bool play_status)
		{
			if (play_status)
			{
				return;
			}
			else
			{
				return;
			}
		}

		public void ChangeRate(float current_rate, float current_time)
		{
			// Treats the shared SpeedRate as the old rate and rescales the remaining time; e.g. at
			// time 2 with EndTime 6, old rate 1 and new rate 2, EndTime becomes 2 + 4 × 1 / 2 = 4.
			EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
		}

		/// <summary>
		/// Accumulates scaled frame time and emits one sample per whole Frequency interval, each
		/// stamped with the running time. For example, Frequency 0.5, delta 0.3 and rate 2 add 0.6,
		/// emit one sample and keep 0.1 for the next frame.
		/// </summary>
		public void Move(float current_time, float speed_rate, float delta_time)
		{
			//只执行一次
			if (!JustOnce)
			{
				//增加时间函数
				if (_timeRecoder > _standardTime)
				{
					return;
				}

				//时间补偿
				_frequencyRecoder += delta_time * speed_rate;
				// Clamps the accumulator so that sample times never pass the standard time; e.g.
				// at 9.8 of 10 with 0.5 accumulated, only 0.2 is kept.
				if (_timeRecoder + _frequencyRecoder > _standardTime)
				{
					_frequencyRecoder = _standardTime - _timeRecoder;
				}

				//数据更新
				if (Frequency <= _frequencyRecoder)
				{
					int times = (int)(_frequencyRecoder / Frequency);
					for (int i = 1; i <= times; i++)
					{
						_timeRecoder += Frequency;
						PanelManager.ScrollData.ScrollCompnentDic[ScrollSymbol].AddData(_timeRecoder);
						_timesCount++;
					}
					_frequencyRecoder -= Frequency * times;
				}
			}
		}

		public bool TimesUp(float current_time)
		{
			if (current_time > EndTime)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void PostProcess()
		{
			if (!JustOnce)
			{
				// In auto-time mode every planned sample is appended here, which lifts _timesCount
				// to at least TimesCount, so the catch-up below does not run.
				if (Motion_Data.IsAutoTime) //自动测试的需要添加追补的代码
				{
					for (int i = 1; i <= TimesCount; i++)
					{
						_timeRecoder += Frequency;
						PanelManager.ScrollData.ScrollCompnentDic[ScrollSymbol].AddData(_timeRecoder);
						_timesCount++;
					}
				}

				// When fewer samples ran than planned, the time advances one Frequency per missing
				// sample but only one sample is added; e.g. 3 of 5 at Frequency 1 from time 3 adds
				// one sample at 5.
				if (_timesCount < TimesCount)
				{
					for (int i = 1; i <= TimesCount - _timesCount; i++)
					{
						_timeRecoder += Frequency;
					}
					PanelManager.ScrollData.ScrollCompnentDic[ScrollSymbol].AddData(_timeRecoder);
				}
				// Only repeating steps report the full standard time; one-shot steps skip this
				// method's work entirely.
				PanelManager.ScrollData.ScrollCompnentDic[ScrollSymbol].TimeAccumulation(_standardTime);
			}
		}
	}
}
