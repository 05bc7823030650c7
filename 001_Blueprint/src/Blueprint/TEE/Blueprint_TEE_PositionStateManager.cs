/*
 * Records and replays object poses for one case file at a time, keeping the data in a position
 * center built with the same start table and row. PositionWrite captures the current transforms
 * for a step and can save them; PositionSet loads the saved file and moves objects to a step's
 * pose. Both reload from disk only when the directory or case changes from the last call, so
 * consecutive calls share in-memory data. The other methods forward step edits, and Clear forces a
 * reload.
 */
namespace Blueprint.TEE 
{
    /// <summary>
    /// 巡检执行 - 位置信息状态管理 类（面向项目执行）
    /// </summary>
    using System.Collections.Generic;

    using UnityEngine;

    internal class Blueprint_TEE_PositionStateManager
	{
		private Blueprint_TEE_PositionCenter _positionCenter;






		/// <summary>
		/// 启动状态索引
		/// </summary>
		private int START_TABLE_INDEX = 1;

		/// <summary>
		/// 启动行索引
		/// </summary>
		private int START_ROW_INDEX = 2;

		/// <summary>
		/// 前一次记录路径
		/// </summary>
		private string _formerDir = "";

		/// <summary>
		/// 位置信息记录文件路径
		/// </summary>
		private string _posFileName = "位置信息.txt";






		/// <summary>
		/// 构造方法
		/// </summary>
		public Blueprint_TEE_PositionStateManager(int start_table_index, int start_row_index)
		{
			START_TABLE_INDEX = start_table_index;
			START_ROW_INDEX = start_row_index;
			_positionCenter = new Blueprint_TEE_PositionCenter(start_table_index, start_row_index);
		}






		/// <summary>
		/// 记录物体位置
		/// </summary>
		/// <param name="name_list">物体列表</param>
		/// <param name="trans_dic">位置信息字典</param>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		/// <param name="is_write">是否将状态信息记录到文件中</param>
		/// <param name="file_dir">文件路径</param>
		/// <param name="case_name">案例名称</param>
		public void PositionWrite(List<string> name_list, Dictionary<string, Transform> trans_dic, string file_dir, int table_index, int row_index, string case_name, bool is_write)
		{
			// The file path is file_dir + case name + / + the fixed file name, so file_dir must
			// end with a separator; for example, dir D/ and case A give D/A/位置信息.txt.
			string file_path = file_dir + case_name + "/" + _posFileName;
			// The case name is part of the reload check. If no file exists yet, recording
			// starts from an empty center.
			if (file_dir + case_name != _formerDir)
			{
				_positionCenter.Clear();
				if (System.IO.File.Exists(file_path))
				{
					_positionCenter.Load(file_path, trans_dic);
				}
			}

			// At the start step every listed object is recorded unconditionally, after objects no
			// longer in trans_dic are dropped, so the start pose is complete.
			if (table_index == this.START_TABLE_INDEX && row_index == this.START_ROW_INDEX)
			{
				_positionCenter.RemoveSpare(trans_dic);
				for (int i = 0; i < name_list.Count; i++)
				{
					// Every name in name_list must be a key in trans_dic; the dictionary lookups
					// here and below throw otherwise.
					_positionCenter.AddPosition(name_list[i], trans_dic[name_list[i]], table_index, row_index);
				}
				_positionCenter.ContainStartRecord = true;
			}
			else
			{
				for (int i = 0; i < name_list.Count; i++)
				{
					// Moved compares the live transform with the latest record before this step;
					// when nothing changed it also deletes any record at this step, so the file
					// keeps only steps where the object changed.
					if (_positionCenter.Moved(name_list[i], table_index, row_index))
					{
						_positionCenter.AddPosition(name_list[i], trans_dic[name_list[i]], table_index, row_index);
					}
				}
			}
			_formerDir = file_dir + case_name;
			// When is_write is false, the capture stays in memory until a later call with is_write
			// true, provided file_dir and case_name do not change in between.
			if (is_write)
			{
				_positionCenter.Wirte(file_path);
			}
		}

		/// <summary>
		/// 设置状态位置
		/// </summary>
		/// <param name="name_list">物体列表</param>
		/// <param name="trans_dic">位置信息字典</param>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void PositionSet(List<string> name_list, Dictionary<string, Transform> trans_dic, string file_dir, int table_index, int row_index, string case_name)
		{
			if (file_dir + case_name != _formerDir)
			{
				_positionCenter.Clear();
				string file_path = file_dir + case_name + "/" + _posFileName;
				if (System.IO.File.Exists(file_path))
				{
					_positionCenter.Load(file_path, trans_dic);
				}
				else
				{
					// Returns before updating _formerDir, so the next call retries the load.
					TEEDebug.LogError("教练考---案例名：" + case_name + "，该案例不存在位置信息记录文件，请先生成位置信息，文件目录：" + file_dir);
					return;
				}
			}

			if (table_index == this.START_TABLE_INDEX && row_index == this.START_ROW_INDEX)
			{
				for (int i = 0; i < name_list.Count; i++)
				{
					if (_positionCenter.HasRecord(name_list[i]))
					{
						// Replay of the start step needs an exact start record; one missing start
						// record ends the method, leaving later objects unplaced and _formerDir
						// unchanged.
						if (!_positionCenter.HasStartRecord(name_list[i]))
						{
							TEEDebug.LogError("教练考---案例名：" + case_name + "，物体名：" + name_list[i] + "，当前物体没有初始信息，请重新生成位置信息！");
							return;
						}
						_positionCenter.SetPosition(name_list[i], table_index, row_index);
					}
					else
					{
						TEEDebug.LogError("教练考---案例名：" + case_name + "，物体名：" + name_list[i] + "，该物体在位置信息文中没有记录，当前可能在ObjectName表中增加了物体，但是未重新生成位置信息，请重新生成位置信息！");
					}
				}
			}
			else
			{
				for (int i = 0; i < name_list.Count; i++)
				{
					if (_positionCenter.HasRecord(name_list[i]))
					{
						// Uses the record at this step if one exists, otherwise the latest earlier
						// one, which matches how PositionWrite stores only changes.
						_positionCenter.SetPosition(name_list[i], table_index, row_index);
					}
					else
					{
						TEEDebug.LogError("教练考---案例名：" + case_name + "，物体名：" + name_list[i] + "，该物体在位置信息文中没有记录，当前可能在ObjectName表中增加了物体，但是未重新生成位置信息，请重新生成位置信息！");
					}
				}
			}
			_formerDir = file_dir + case_name;
		}

		/// <summary>
		/// 包含初始状态位置记录
		/// </summary>
		public bool HasStartRecord()
		{
			return _positionCenter.ContainStartRecord;
		}

		/// <summary>
		/// 包含指定表记录
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <returns>包含返回true，否则返回false</returns>
		public bool HasTableData(int table_index)
		{
			return _positionCenter.HasTableData(table_index);
		}

		/// <summary>
		/// 分割表
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void DivideTable(int table_index, int row_index)
		{
			_positionCenter.DivideTable(table_index, row_index);
		}


		/// <summary>
		/// 插入指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void InsertStateAt(int table_index, int row_index)
		{
			_positionCenter.InsertStateAt(table_index, row_index);
		}

		/// <summary>
		/// 移除指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void RemoveStateAt(int table_index, int row_index)
		{
			_positionCenter.RemoveStateAt(table_index, row_index);
		}

		/// <summary>
		/// 移除低于指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		/// <param name="include_current">当前状态是否有移除</param>
		public void RemoveStateBelow(int table_index, int row_index, bool include_current = false)
		{
			_positionCenter.RemoveStateBelow(table_index, row_index, include_current);
		}

		/// <summary>
		/// 清理
		/// </summary>
		public void Clear()
		{
			_positionCenter.Clear();
			// Clearing the remembered directory forces the next write or set to reload from disk.
			_formerDir = "";
		}
	}
}
