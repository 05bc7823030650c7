/*
 * A queued step that, when started, writes one lab-report value or a whole scroll table into
 * DataManager._newDataDic. Entries are grouped by report name and then by variable name, and each
 * one is stored as row~column~text. Timing works as in the export step: Move only tracks the last
 * frame, and TimesUp ends the step once the time passes EndTime. SpeedRate and PauseControl act on
 * the shared Motion_Data values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.Data;
using Motion.MotionPlatform;

//－－－－实验过程信息记录

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 实验过程数据记录
	/// </summary>
	public class Motion_DataRecord : IMotion
	{
		
		//IMotion 需要的参数
		private float _standardTime;
		private float _startTime, _endTime;
		public MotionType CurrentMotion;
		private float currentTimeRate;
		public float startTimeRate;
		private float restTime;
		private float postTime;
		private float lastFrameTime;//上一帧的时间
		private CurrentState _state = CurrentState.Active;  //当前的状态

		//用户数据
		public string dataInstruction;
		public string dataSheetName=string.Empty;
		public string dataVariable = string.Empty;
		public string dataValue=string.Empty;

		#region IMotion 成员

		/// <summary>
		/// 动作当前状态
		/// </summary>
		public CurrentState State
		{
			get { return _state; }
            set { _state = value; }
		}

		/// <summary>
		/// Standard动作标准时间
		/// </summary>
		public float StandardTime
		{
			get { return _standardTime; }
			set { _standardTime = value; }
		}

		/// <summary>
		/// 动作开始时间
		/// </summary>
		public float StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
		
		/// <summary>
		/// 动作结束时间
		/// </summary>
		public float EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		/// <summary>
		/// 控制动作运行速度
		/// </summary>
		public float SpeedRate
		{
			get { return Motion_Data.SpeedRate; }
			set { Motion_Data.SpeedRate = value; }
		}

		/// <summary>
		/// 暂停控制动作
		/// </summary>
		public bool PauseControl
		{
			get { return Motion_Data.PauseControl; }
			set
			{
				Motion_Data.PauseControl = value;
			}
		}

		/// <summary>
		/// 动作初始化,例如某行动作的参数 
		/// </summary>
		public void Init()
		{
			// The instruction needs four ~-separated parts, and the table path parses parts 2 and
			// 3 as integers. Fewer parts throw IndexOutOfRangeException.
			string[] instrcution=dataInstruction.Split('~');
			string sheetName=instrcution[0];
			string variableName=instrcution[1];
			// Creates the report's variable table on first use, so later steps for the same report
			// add to it.
			if(!DataManager._newDataDic.ContainsKey(sheetName))
			{
				Dictionary<string,List<string>> tempSheetDic=new Dictionary<string, List<string>>();
				DataManager._newDataDic.Add(sheetName,tempSheetDic);
			}
			if(dataVariable!=string.Empty)
			{
				if(DataManager._newDataDic[sheetName].ContainsKey(variableName))
				{
					// A single value is appended under its variable, keeping any earlier entries
					// for that variable.
					DataManager._newDataDic[sheetName][variableName].Add(instrcution[2]+"~"+instrcution[3]+"~"+dataValue.ToString());
				}
				else
				{
					List<string> tempList=new List<string>();
					tempList.Add(instrcution[2]+"~"+instrcution[3]+"~"+dataValue.ToString());
					DataManager._newDataDic[sheetName].Add(variableName,tempList);
				}

			}
			else
			{
				// The value is name_id. Joined together, the two parts key RecordScrollData, which
				// gives the key of the scroll component whose recorded cells are read.
				string[] dataAddValue=dataValue.Split('_');
				
				string dataScrollName = dataAddValue[0];
				string scrollWindowID = dataAddValue[1];
				string showKeyName= PanelManager.ScrollData.RecordScrollData[dataScrollName + scrollWindowID];
				ScrollViewComponent scrollComponent = PanelManager.ScrollData.ScrollCompnentDic[showKeyName];
				List<string> keys = new List<string>(scrollComponent.RecordData.Keys);
				int currentSplitValue = 0;//key默认从0开始
				for (int i = 0; i < keys.Count; i++)
				{
					int keyValue = int.Parse(keys[i]);
					if (keyValue > currentSplitValue)
					{
						currentSplitValue = keyValue;
					}
				}

				// currentComponentNumber is the index in ShowComponent where the current key's
				// cells start. lastYNumber is the row offset already used by earlier keys.
				int currentComponentNumber = 0,lastYNumber=0;
				for (int i=0;i<scrollComponent.RecordData.Count;i++)
				{
					// Each key is the number of cells per output row, and its list length is the
					// total cell count. Keys must therefore parse as positive integers: int.Parse
					// throws on text, and a key of 0 divides by zero. Keys are processed in the
					// order the Keys collection yields them.
					int YNumber=int.Parse(keys[i]); //获取第一个key值也就是表格的行数
					int XNumber = scrollComponent.RecordData[keys[i]].Count / YNumber;//表格的列数

					for (int j = 0; j < scrollComponent.RecordData[keys[i]].Count; j++)
					{
						
						// Cell j goes to column offset j % key and row offset j / key plus
						// lastYNumber. For a key of 3 with 6 cells and the instruction at row 5,
						// column 2, the cells land at rows 5,5,5,6,6,6 and columns 2,3,4,2,3,4.
						int newXNumber=j%YNumber;

						//获取控件中内容数据
						
					    string newData=scrollComponent.ShowComponent[j+currentComponentNumber].Txt;
	
						
						if(DataManager._newDataDic[sheetName].ContainsKey(variableName))
						{
							DataManager._newDataDic[sheetName][variableName].Add((int.Parse(instrcution[2])+ j / YNumber+lastYNumber)+"~"+(int.Parse(instrcution[3])+newXNumber)+"~"+newData);
						}
						else
						{
							List<string> tempList=new List<string>();
							tempList.Add((int.Parse(instrcution[2])+ j / YNumber+lastYNumber)+"~"+(int.Parse(instrcution[3])+newXNumber)+"~"+newData);
							DataManager._newDataDic[sheetName].Add(variableName,tempList);
						}
					}
					// The next key reads ShowComponent from where this one ended and starts its
					// rows below these. In the example, lastYNumber becomes 6 / 3 = 2, so the next
					// key starts at row 7.
					currentComponentNumber += scrollComponent.RecordData[keys[i]].Count ;
					lastYNumber += XNumber;
				}
				
			}
		}
		/// <summary>
		/// 动作暂停
		/// </summary>
		public void Pause(bool play_status)
		{
			if (play_status == false)
			{
				//播放状态转为暂停状态
				
			}
			else
			{
				//暂停状态转为播放状态
				
			}
			
		}
		
		/// <summary>
		/// 改变动作的速度
		/// </summary>
		public void ChangeRate(float current_rate, float current_time)
		{
			
		}
		
		/// <summary>
		/// 控制对象移动
		/// </summary>
		public void Move(float current_time, float speed_rate, float delta_time)
		{
			// Only records the last frame inside the step; nothing else moves.
			if (TimeRate(current_time) > 1.001f || current_time > EndTime)  
			{
				
				return;
			}
			//上一帧时间跟着更新记录
			lastFrameTime = current_time;
		}
		
		/// <summary>
		/// 控制独自动作结束的进度比，应该设置为灵活可控的输入
		/// </summary>
		private float TimeRate(float current_time)
		{
			currentTimeRate = startTimeRate+ (current_time - postTime) / restTime;
			return currentTimeRate;
		}

		/// <summary>
		/// 动作结束
		/// </summary>
		public bool TimesUp(float current_time)
		{
			// Returns true on the first call after EndTime. Any gap since the last frame goes to
			// TimeCorrection.
			if (current_time > EndTime)  
			{
				//如果运动结束时存在误差，即未走完统一的时间。将误差重新反馈给：时间计算
				//--常规纠正 纠正
				if ((EndTime - lastFrameTime) > 0)
				{
					TimeCorrection(EndTime - lastFrameTime, SpeedRate);
				}
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// 动作的后处理
		/// </summary>
		public void PostProcess()
		{
			
		}
		/// <summary>
		/// 重新变换时间的比例
		/// </summary>
		private void TimeCorrection(float delta_time, float speed_rate)
		{
			
		}
		
		#endregion
	}
}
