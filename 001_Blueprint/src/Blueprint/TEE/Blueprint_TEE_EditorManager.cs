/*
 * Hosts the training tool in the scene. On Awake it creates the shared data center and a player
 * component. On Start it wires the auto-recorder, data center and player so that all their
 * notifications come back through CallBack, and each frame it feeds the recorder and watches
 * hotkeys. GUI actions arrive in TEEEvent, which drives recording, drives playback or loads a
 * case. State reads and writes all go to one static state-control object built before any instance
 * exists, and the playback position lives in the static Blueprint_TEE_Global indices that TEEEvent
 * and CallBack both read and update.
 */
using System;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint.Data;
using UnityEngine.UI;

namespace Blueprint.TEE
{
	public class Blueprint_TEE_EditorManager : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Start, so it is null for any code that runs before this component's first
		/// Start.
		/// </summary>
		public static Blueprint_TEE_Continuous Continuous;
		
		private Blueprint_TEE_AutoRecorder _autoTEERecorder = new Blueprint_TEE_AutoRecorder();

		private Blueprint_TEE_EditorGUI _rootGUI;
		private Blueprint_TEE_FileManager _fileManager = new Blueprint_TEE_FileManager();
        
		public static Blueprint_TEE_Player Player;
		private static Blueprint_TEE_StateControlManager _stateControl;
		private bool _switch = true;
        
		/// <summary>
		/// Runs once for the type before first use, so the state control exists even before a
		/// manager is in the scene; registering Clear with BlueprintReset ties that reset path to
		/// the player and state control.
		/// </summary>
		static Blueprint_TEE_EditorManager()
		{
			_stateControl = new Blueprint_TEE_StateControlManager(Blueprint_TEE_Global.START_TABLE_INDEX, Blueprint_TEE_Global.START_ROW_INDEX);
			BlueprintReset.AddContinuous(Clear);
		}
        
		private void Awake()
		{
			// The data center must exist before the player gets it below and before Start hands it
			// to the recorder; later steps reach it through the global rather than a field.
			Blueprint_TEE_Global.DataCenter = new Blueprint_TEE_DataCenter();
			Blueprint_TEE_Global.Manager = this;
            
			Player = gameObject.AddComponent<Blueprint_TEE_Player>();
			Player.Setter(Blueprint_TEE_Global.DataCenter);
			
			_rootGUI = new Blueprint_TEE_EditorGUI(this);
		}


		private void Start()
		{
			Continuous = gameObject.AddComponent<Blueprint_TEE_Continuous>();
			// The recorder's per-frame work hangs on the end-of-frame list, while its input
			// handling runs from Update below.
			Blueprint_TEE_Continuous.AddEndOfFrame(_autoTEERecorder.EndOfAFrame);
            
			// Two trigger handlers are registered, one for the continuous component and one that
			// lets the recorder capture triggers as they happen.
			StateMediation.SetAddTriggerAction(Blueprint_TEE_Continuous.AddTriggerID);
			StateMediation.SetAddTriggerAction(_autoTEERecorder.ReceiveTrigger);
            
			_autoTEERecorder.Setter(Blueprint_TEE_Global.DataCenter);
			// Recorder, data center and player all report through CallBack, so a new notification
			// needs only a branch there.
			_autoTEERecorder.SetterCallBack(CallBack);
            
			Blueprint_TEE_Global.DataCenter.SetterCallback(CallBack);
			Player.SetterCallBack(CallBack);
			
			Blueprint_TEE_Global.Reader.Setter(new BlueExcelReader());
			Blueprint_TEE_Global.Writer.Setter(new BlueExcelWriter());
		}

		/// <summary>
		/// Prepares the state control for the current task and mirrors the task name into the
		/// global and the debug logger; it needs StateGlobalVar.TaskName to be set first.
		/// </summary>
		public void TaskInit()
		{
			_stateControl.InitTask(StateGlobalVar.TaskName);
			
			Blueprint_TEE_Global.TASK_NAME = StateGlobalVar.TaskName;
			
			TEEDebug.SetterTaskName(Blueprint_TEE_Global.TASK_NAME);
		}

		private void OnGUI()
		{
		}

		/// <summary>
		/// Starts at table 1, row 2, the same as the start globals, but neither stops earlier
		/// coroutines nor makes the play-state and flag changes that PlayEntrance makes.
		/// </summary>
		public void StartPlaying()
		{
			Player.StartCoroutine(Player.TEE_Main(1, 2));
		}

		public void Play(int tab, int row)
		{
			// Stopping every coroutine first keeps two TEE_Main loops from driving the globals at
			// once.
			Player.StopAllCoroutines();
			Player.StartCoroutine(Player.TEE_Main(tab, row));
		}

		private void Update()
		{
			_autoTEERecorder.Update();
			// F2 toggles the editor GUI; which branch runs depends on the GUI's own Switch, not on
			// _switch.
			if (Input.GetKeyDown(KeyCode.F2))
			{
				_switch = !_switch;
				if (!_rootGUI.Switch)
				{
					_rootGUI.Open(StateGlobalVar.TaskName, Blueprint_TEE_Global.TEE_PATH);
				}
				else
				{
					_rootGUI.Close();
				}
			} 
			if (Input.GetKeyDown(KeyCode.Z))
			{
				Blueprint_TEE_Global.DataCenter.Test();
			}
		}
        
		public void StateSet(string file_dir , int table_index, int row_index, string case_name)
		{
			_stateControl.StateSet(file_dir, table_index, row_index, case_name);
		}

		public void StateWrite(string file_dir, int table_index, int row_index, string case_name, bool is_write)
		{
			_stateControl.StateWrite(file_dir, table_index, row_index, case_name, is_write);
		}

		public void RemoveStateAt(int table_index, int row_index)
		{
			_stateControl.RemoveStateAt(table_index,row_index);
		}

		public void InsertStateAt(int table_index, int row_index)
		{
			_stateControl.InsertStateAt(table_index, row_index);
		}
        
		public static void AddVariable(string var_name, Type t)
		{
			_stateControl.AddVariable(var_name, t);
		}
		
		public static void AddStateVar(string var_name, Type t)
		{
			_stateControl.AddStateVar(var_name, t);
		}
		
		public static void AddActionVar(string var_name, Type t)
		{
			_stateControl.AddActionVar(var_name, t);
		}
		
		public static void AddBlueVar(string var_name, Type t)
		{
			_stateControl.AddBlueVar(var_name, t);
		}
        
		/// <summary>
		/// Entry point for GUI actions: None is ignored, Auto covers recording and playback
		/// control, and Edit covers case loading. An unmatched Auto event ID is ignored silently,
		/// while an unmatched non-empty Edit ID is logged.
		/// </summary>
		public void TEEEvent(string event_id, TEEDataCenterEventArgs e)
		{
			if (e.Type == TEEDataCenterEventArgs.ActionType.None)
			{
				return;
			}
			else if (e.Type == TEEDataCenterEventArgs.ActionType.Auto)
			{
				if (event_id == "自由操作开")
				{
					_autoTEERecorder.RecordEvent(event_id, e.CaseName);
				}
				else if (event_id == "自由操作关" || event_id == "自由操作返回")
				{
					_autoTEERecorder.RecordEvent(event_id, e.CaseName);
				}
				else if (event_id == "设定初始状态")
				{
					// Writes the current state at the start table and row, the same position
					// StartPlaying begins from.
					StateWrite(Blueprint_TEE_Global.TEE_PATH, Blueprint_TEE_Global.START_TABLE_INDEX, Blueprint_TEE_Global.START_ROW_INDEX, e.CaseName, true);
				}
				else if (event_id == "启动自动记录")
				{
					// Recording is refused while a demonstration plays and until the case has a
					// start record; both cases only show a warning.
					if (StateGlobalVar.CurrentPlayState == PlayState.Teach)
					{
						_rootGUI.PopupWarnningWindow("案例：" + e.CaseName + "，当前为播放状态，请先停止播放再启用教练考自己记录功能！");
					} 
					else if (Blueprint_TEE_Global.HasCaseStartRecord == true)
					{
						_autoTEERecorder.RecordEvent(event_id, e.CaseName);
						_rootGUI.TEEStateSet(event_id);
					}
					else
					{
						_rootGUI.PopupWarnningWindow("案例：" + e.CaseName + "，当前案例还未设定初始状态，请先手动设定初始状态！");
					}
				}
				else if (event_id == "暂停自动记录")
				{
					// Pausing, resuming and stopping recording take effect only in Recording
					// state; otherwise nothing happens and the GUI is not updated.
					if (StateGlobalVar.CurrentPlayState == PlayState.Recording)
					{
						_autoTEERecorder.RecordEvent(event_id, e.CaseName);
						_rootGUI.TEEStateSet(event_id);
					}
				}
				else if (event_id == "恢复自动记录")
				{
					if (StateGlobalVar.CurrentPlayState == PlayState.Recording)
					{
						_autoTEERecorder.RecordEvent(event_id,e.CaseName);
						_rootGUI.TEEStateSet(event_id);
					}
				}
				else if (event_id == "停止自动记录")
				{
					if (StateGlobalVar.CurrentPlayState == PlayState.Recording)
					{
						_autoTEERecorder.RecordEvent(event_id, e.CaseName);
						_rootGUI.TEEStateSet(event_id);
					}
				}
				else if (event_id == "播放")
				{
					// Recording is stopped before playback. A paused player resumes in place;
					// otherwise play starts from the table and row held in the globals.
					_autoTEERecorder.RecordEvent("停止自动记录", e.CaseName);
					if (Blueprint_TEE_Global.TEEPause == true)
					{
						Player.Resume();
						_rootGUI.TEEStateSet(event_id);
					}
					else
					{
						Player.PlayEntrance(Blueprint_TEE_Global.TABLE_INDEX, Blueprint_TEE_Global.ROW_INDEX);
						_rootGUI.TEEStateSet(event_id);
					}
				}
				else if (event_id == "暂停")
				{
					Player.Pause();
					_rootGUI.TEEStateSet(event_id);
				} 
				else if (event_id == "停止")
				{
					Player.Stop();
					_rootGUI.TEEStateSet(event_id);
				}
				else if (event_id == "运行")
				{
					// Ends running coroutines, applies the stored state for the chosen row, then
					// plays from that row.
					Player.Stop();
					StateSet(Blueprint_TEE_Global.TEE_PATH, e.TableIndex, e.RowIndex, Blueprint_TEE_Global.CASE_NAME);
					Player.PlayEntrance(e.TableIndex, e.RowIndex);
					_rootGUI.TEEStateSet(event_id);
				}
				else if (event_id == "切换到自动记录界面")
				{
					// Switching to the recording screen stops playback and shows the stopped
					// state.
					Player.Stop();
					_rootGUI.TEEStateSet("停止");
				}
				else if (event_id == "切换到播放控制界面")
				{
					_autoTEERecorder.RecordEvent("停止自动记录", e.CaseName);
					_rootGUI.TEEStateSet("停止自动记录");
				}
			} 
			else if (e.Type == TEEDataCenterEventArgs.ActionType.Edit)
			{
				if (event_id == "加载新案例")
				{
					// Clearing and resetting first keeps tables from the previous case apart from
					// the new one. HasCaseStartRecord is set only when at least one table loaded
					// and is left unchanged otherwise.
					Blueprint_TEE_Global.DataCenter.Clear();
					Blueprint_TEE_Global.DataCenter.Reset();
					_fileManager.CaseFileLoad(e.CaseName);
					if (Blueprint_TEE_Global.DataCenter.TableCount > 0)
					{
						Blueprint_TEE_Global.HasCaseStartRecord = true;
					}
					Blueprint_TEE_Global.DataCenter.CaseName = e.CaseName;
				}
				else if(event_id == "")
				{
					return;
				}
				else
				{
					TEEDebug.LogWarning("事件ID："+event_id+"，该事件ID未定义！");
				}
			}
		}

		public void FileEvent(string action_id)
		{
		}
		
		/// <summary>
		/// Single sink for notifications from the recorder, data center and player; unknown event
		/// IDs have no effect.
		/// </summary>
		public void CallBack(string event_id, TEEDataCenterEventArgs e)
		{
			if (event_id == "警告窗口")
			{
				_rootGUI.PopupWarnningWindow(e.StringPara);
			}
			else if (event_id == "记录状态")
			{
				StateWrite(Blueprint_TEE_Global.TEE_PATH, e.TableIndex, e.RowIndex, e.CaseName, true);
			}
			else if (event_id == "跳转")
			{
				Debug.Log(event_id);
				// Setting the globals also updates the on-screen table and row text; the data
				// center's current position is then set to the same row.
				Blueprint_TEE_Global.TABLE_INDEX = e.TableIndex;
				Blueprint_TEE_Global.ROW_INDEX = e.RowIndex;
				StateSet(Blueprint_TEE_Global.TEE_PATH, e.TableIndex, e.RowIndex, Blueprint_TEE_Global.CASE_NAME);
				Blueprint_TEE_Global.DataCenter.CurrentTableIndex = Blueprint_TEE_Global.TABLE_INDEX;
				Blueprint_TEE_Global.DataCenter.CurrentRowIndex = Blueprint_TEE_Global.ROW_INDEX;
			}
			else if (event_id == "触发覆盖停止")
			{
				_autoTEERecorder.RecordEvent("停止自动记录", e.CaseName);
				_rootGUI.TEEStateSet("停止自动记录");
				// Reuses the warning branch with the same arguments, so StringPara carries the
				// message.
				CallBack("警告窗口" , e);
			}
			else if (event_id == "删除行")
			{
				// Row removal and insertion keep the state control's rows in step at the same
				// indices.
				RemoveStateAt(e.TableIndex, e.RowIndex);
			}
			else if (event_id == "添加行")
			{
				InsertStateAt(e.TableIndex, e.RowIndex);
			}
			else if (event_id == "停止")
			{
				// Reached when the player reports bad motion data, as well as from any other
				// sender of this event.
				Player.Stop();
				_rootGUI.TEEStateSet(event_id);
			}
			else if (event_id == "重命名表格")
			{
				// Updates the case's ID table, with StringPara as the new table name.
				_fileManager.UpdateIDTable(e.TableIndex, Blueprint_TEE_Global.CASE_NAME , e.StringPara);
			}
		}

		public static void Stop()
		{
		}

		/// <summary>
		/// Static so the reset hook from the static constructor can call it. Player may still be
		/// null if no manager has woken yet, while the state control always exists.
		/// </summary>
		public static void Clear()
		{
			if (Player != null)
			{
				Player.Clear();
			}
			_stateControl.Clear();
		}
	}
}
