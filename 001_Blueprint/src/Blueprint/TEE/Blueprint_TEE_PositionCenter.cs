/*
 * Holds the pose history of every object in a case, keyed by object name, with a name list that
 * fixes the order in which objects are written. Load parses the text produced by Wirte back into
 * per-object units, linking each unit to its live Transform. AddPosition and Moved record new
 * poses, and the table and row edits are applied to every object alike. _hasStartRecord notes
 * whether any pose exists at the configured start table and row.
 */
namespace Blueprint.TEE
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using UnityEngine;

    internal class Blueprint_TEE_PositionCenter
	{
		private bool _hasStartRecord = false;

		/// <summary>
		/// 总数量
		/// </summary>
		public int Count { get { return _posDic.Count; } }

		/// <summary>
		/// 是否包含初始记录
		/// </summary>
		public bool ContainStartRecord { get { return _hasStartRecord; } set { _hasStartRecord = value; } }






		/// <summary>
		/// 初始状态索引
		/// </summary>
		private int START_TABLE_INDEX = 1;

		/// <summary>
		/// 初始状态行
		/// </summary>
		private int START_ROW_INDEX = 2;

		/// <summary>
		/// 是否使用世界坐标
		/// </summary>
		private bool _isWorld = true;

		private StringBuilder _infoBuilder = new StringBuilder();

		/// <summary>
		/// Holds the insertion order of objects; Wirte follows it, and it holds the same names as
		/// the keys of _posDic.
		/// </summary>
		private List<string> _nameList = new List<string>();

		private Dictionary<string, Blueprint_TEE_PositionStateUnit> _posDic = new Dictionary<string, Blueprint_TEE_PositionStateUnit>();


		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="start_table_index">启动状态表索引</param>
		/// <param name="start_row_index">启动状态行索引</param>
		public Blueprint_TEE_PositionCenter(int start_table_index, int start_row_index)
		{
			START_TABLE_INDEX = start_table_index;
			START_ROW_INDEX = start_row_index;
		}







		/// <summary>
		/// 加载位置信息文件
		/// </summary>
		/// <param name="file_path">文件路径</param>
		public bool Load(string file_path, Dictionary<string, Transform> trans_dic)
		{
			// Lines are handled one at a time: blank lines and // lines are skipped, a __name:
			// line (prefix matched ignoring case) selects the object for the lines after it, and
			// every other line must read table,row:px,py,pz,rx,ry,rz.
			if (File.Exists(file_path))
			{
				FileStream fs_read = new FileStream(file_path, FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fs_read);
				try
				{
				string line = sr.ReadLine();

				string name = "";
				while (line != null)
				{
					line = line.Trim();
					line = line.Trim('\n');
					line = line.Trim('\r');
					if (line != "")
					{
						if ((!line.StartsWith("//")))
						{
							if (line.StartsWith("__name:", System.StringComparison.CurrentCultureIgnoreCase))
							{
								// Takes everything after the 7-character __name: prefix as the
								// object name.
								name = line.Substring(7);
								// A name seen twice only warns; its later data lines still go to
								// the first unit, so the two blocks merge and the later block
								// overwrites rows the two share.
								if (_posDic.ContainsKey(name))
								{
									TEEDebug.LogWarning("教练考---位置信息加载警告，当前物体：" + name + "，在信息位置记录中出现两次，可能导致位置信息记录错误，需要手工检查位置信息.ini文件！");
								}
								else if (trans_dic.ContainsKey(name))
								{
									// A unit is created only when the scene has a Transform of
									// that name, and it starts empty.
									_nameList.Add(name);
									_posDic.Add(name, new Blueprint_TEE_PositionStateUnit(trans_dic[name], START_TABLE_INDEX, START_ROW_INDEX));
								}
								line = sr.ReadLine();
								continue;
							}
							// Both ASCII and full-width colons and commas are accepted as
							// separators, so files typed with either load the same way.
							string[] arr = line.Split(new char[] { ':', '：' });
							if (arr.Length != 2)
							{
								TEEDebug.LogError("教练考---位置信息记录当前行格式错误：" + line + "，文件路径：" + file_path);
								line = sr.ReadLine();
								continue;
							}
							string[] index_arr = arr[0].Split(new char[] { ',', '，' });
							if (index_arr.Length != 2)
							{
								TEEDebug.LogError("教练考---位置信息记录当前行格式错误，索引信息错误：" + arr[0] + "，文件路径：" + file_path);
								line = sr.ReadLine();
								continue;
							}
							int table_index = int.Parse(index_arr[0]);
							int row_index = int.Parse(index_arr[1]);

							string[] pos_arr = arr[1].Split(new char[] { ',', '，' });
							if (pos_arr.Length != 6)
							{
								TEEDebug.LogError("教练考---位置信息记录当前行格式错误，位置数据格式错误：" + arr[1] + "，文件路径：" + file_path);
								line = sr.ReadLine();
								continue;
							}

							// The first vector is the position and the second the Euler angles, in
							// the order Wirte writes them; for example, 1,2:0,1.5,0,0,90,0 places
							// the object at (0,1.5,0), turned 90 degrees about y, for table 1 row
							// 2.
							Vector3[] v3_arr = new Vector3[2];
							v3_arr[0] = new Vector3(float.Parse(pos_arr[0], CultureInfo.InvariantCulture), float.Parse(pos_arr[1], CultureInfo.InvariantCulture), float.Parse(pos_arr[2], CultureInfo.InvariantCulture));
							v3_arr[1] = new Vector3(float.Parse(pos_arr[3], CultureInfo.InvariantCulture), float.Parse(pos_arr[4], CultureInfo.InvariantCulture), float.Parse(pos_arr[5], CultureInfo.InvariantCulture));

							if (!_posDic.ContainsKey(name))
							{
								line = sr.ReadLine();
								continue;
							}
							_posDic[name].AddPosition(table_index, row_index, v3_arr);
							// A record from any one object at the start table and row marks the
							// whole center as having a start record.
							if (!_hasStartRecord && table_index == START_TABLE_INDEX && row_index == START_ROW_INDEX)
							{
								_hasStartRecord = true;
							}
						}
					}
					line = sr.ReadLine();
				}
				}
				finally
				{
					sr.Close();
					fs_read.Close();
				}
			}
			else
			{
				TEEDebug.LogError("教练考---无法加载位置信息，文件路径：" + file_path);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 添加位置信息
		/// </summary>
		/// <param name="name">对象名称</param>
		/// <param name="trans">位置指针</param>
		/// <param name="table_index">表索引</param>
		/// <param name="row_index">行索引</param>
		public void AddPosition(string name, Transform trans, int table_index, int row_index)
		{
			// Objects are created on first capture, so recording a new name needs no prior load.
			if (!_posDic.ContainsKey(name))
			{
				_posDic.Add(name, new Blueprint_TEE_PositionStateUnit(trans, START_TABLE_INDEX, START_ROW_INDEX));
				_nameList.Add(name);
			}

			if (_isWorld)
			{
				// The unit is a struct copied out of the dictionary, but its lists and
				// dictionaries are shared references, so adding through the copy still updates the
				// stored unit.
				Blueprint_TEE_PositionStateUnit unit = _posDic[name];
				unit.AddPosition(table_index, row_index, new Vector3[] { trans.position, trans.eulerAngles });
			}
			else
			{
				Blueprint_TEE_PositionStateUnit unit = _posDic[name];
				unit.AddPosition(table_index, row_index, new Vector3[] { trans.localPosition, trans.localEulerAngles });
			}
		}

		/// <summary>
		/// 物体位置是否发生改变
		/// </summary>
		/// <param name="name">物体名称</param>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		/// <returns>发生改变返回true，否则返回false</returns>
		public bool Moved(string name, int table_index, int row_index)
		{
			// An unknown name logs an error and counts as not moved, so it is never recorded at a
			// non-start step.
			if (!_posDic.ContainsKey(name))
			{
				TEEDebug.LogError("教练考---当前物体：" + name + "，该物体尚未生成初始位置信息，请先生成初始位置信息！");
				return false;
			}
			return _posDic[name].Moved(table_index, row_index);
		}

		/// <summary>
		/// 写入文件
		/// </summary>
		/// <param name="file_path">文件路径</param>
		public void Wirte(string file_path)
		{
			// Rebuilds the full text each time and overwrites the file as UTF-8, one block per
			// object in _nameList order.
			_infoBuilder.Remove(0, _infoBuilder.Length);
			for (int i = 0; i < _nameList.Count; i++)
			{
				_infoBuilder.Append(_posDic[_nameList[i]].PosInfo());
			}


            File.WriteAllText(file_path, _infoBuilder.ToString(), Encoding.UTF8);
		}

		/// <summary>
		/// 移除冗余的物体
		/// </summary>
		public void RemoveSpare(Dictionary<string, Transform> name_dic)
		{
			// Stepping i back after RemoveAt revisits the slot the next name shifted into, so
			// consecutive stale names are all removed.
			for (int i = 0; i < _nameList.Count; i++)
			{
				if (!name_dic.ContainsKey(_nameList[i]))
				{
					_posDic.Remove(_nameList[i]);
					_nameList.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// 是否包含指定表数据
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <returns>包含返回true，否则返回false</returns>
		public bool HasTableData(int table_index)
		{
			// Returns true only when every object has data for the table; with no objects it
			// returns true.
			List<string> tmp_list = new List<string>(_posDic.Keys);
			for (int i = 0; i < tmp_list.Count; i++)
			{
				if (!_posDic[tmp_list[i]].HasTableData(table_index))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 分割表
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void DivideTable(int table_index, int row_index)
		{
			// Each of these edits is applied to every object, so the objects' step numbers stay
			// aligned.
			List<string> tmp_list = new List<string>(_posDic.Keys);
			for (int i = 0; i < tmp_list.Count; i++)
			{
				_posDic[tmp_list[i]].DivideTable(table_index, row_index);
			}
		}


		/// <summary>
		/// 插入指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void InsertStateAt(int table_index, int row_index)
		{
			List<string> tmp_list = new List<string>(_posDic.Keys);
			for (int i = 0; i < tmp_list.Count; i++)
			{
				_posDic[tmp_list[i]].InsertStateAt(table_index, row_index);
			}
		}

		/// <summary>
		/// 移除指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void RemoveStateAt(int table_index, int row_index)
		{
			List<string> tmp_list = new List<string>(_posDic.Keys);
			for (int i = 0; i < tmp_list.Count; i++)
			{
				_posDic[tmp_list[i]].RemoveStateAt(table_index, row_index);
			}
		}

		/// <summary>
		/// 移除低于指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		/// <param name="include_current">当前状态是否有移除</param>
		public void RemoveStateBelow(int table_index, int row_index, bool inclue_current = false)
		{
			List<string> tmp_list = new List<string>(_posDic.Keys);
			for (int i = 0; i < tmp_list.Count; i++)
			{
				_posDic[tmp_list[i]].RemoveStateBelow(table_index, row_index, inclue_current);
			}
		}

		/// <summary>
		/// 设置物体位置
		/// </summary>
		/// <param name="name">物体名称</param>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void SetPosition(string name, int table_index, int row_index)
		{
			_posDic[name].SetPosition(table_index, row_index);
		}

		/// <summary>
		/// 清理
		/// </summary>
		public void Clear()
		{
			_nameList.Clear();
			_posDic.Clear();
		}

		/// <summary>
		/// 是否包含物体记录
		/// </summary>
		/// <param name="name">物体名称</param>
		/// <returns>包含返回true，否则返回false</returns>
		public bool HasRecord(string name)
		{
			return _posDic.ContainsKey(name);
		}

		/// <summary>
		/// 物体是否包含初始记录
		/// </summary>
		/// <param name="name">物体名称</param>
		/// <returns>包含返回true，否则返回false</returns>
		public bool HasStartRecord(string name)
		{
			if (_posDic.ContainsKey(name))
			{
				// Checks the exact start table and row, not an earlier fallback record.
				return _posDic[name].HasRecord(START_TABLE_INDEX, START_ROW_INDEX);
			}
			else
			{
				return false;
			}
		}
	}
}
