/*
 * Stores one object's poses per step, as position and Euler angles keyed first by table number and
 * then by row number, and moves its Transform to a stored pose on replay. Three collections stay
 * in step: a sorted list of tables, a sorted row list per table, and the pose map; a table exists
 * in all three only while it has at least one row. A step without its own record falls back to the
 * latest earlier record, which is why only changed poses need storing. Because this is a struct,
 * copies share these collections.
 */
namespace Blueprint.TEE
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    using UnityEngine;

    internal struct Blueprint_TEE_PositionStateUnit 
	{
		/// <summary>
		/// Only the start row is kept, not the start table; DivideTable uses it to clear later
		/// tables from that row on.
		/// </summary>
		private int START_ROW_INDEX;

		/// <summary>
		/// 世界坐标
		/// </summary>
		private bool _isWorld;

		/// <summary>
		/// 位置指针
		/// </summary>
		public Transform PosTrans;

		/// <summary>
		/// 表索引
		/// </summary>
		private List<int> _tableIndexList;

		/// <summary>
		/// 索引字典
		/// </summary>
		private Dictionary<int, List<int>> _indexDic;

		/// <summary>
		/// 位置信息记录
		/// </summary>
		private Dictionary<int, Dictionary<int, Vector3[]>> _posDic;


		/// <summary>
		/// 信息缓冲
		/// </summary>
		private StringBuilder _infoBuilder;

		/// <summary>
		/// 构造方法
		/// </summary>
		public Blueprint_TEE_PositionStateUnit(Transform trans, int start_table_index, int start_row_index)
		{
			PosTrans = trans;

			_isWorld = true;

			_tableIndexList = new List<int>();

			_indexDic = new Dictionary<int, List<int>>();

			_posDic = new Dictionary<int, Dictionary<int, Vector3[]>>();

			_infoBuilder = new StringBuilder();

			this.START_ROW_INDEX = start_row_index;
		}


		/// <summary>
		/// 添加位置信息
		/// </summary>
		/// <param name="table_index">表索引</param>
		/// <param name="row_index">行索引</param>
		/// <param name="pos">位置信息</param>
		public void AddPosition(int table_index, int row_index, Vector3[] pos)
		{
			// A new table is added to all three collections and the table list is re-sorted, so
			// LastData can scan from the end and PosInfo writes tables in ascending order.
			if (!_indexDic.ContainsKey(table_index))
			{
				_tableIndexList.Add(table_index);
				_tableIndexList.Sort();

				_indexDic.Add(table_index, new List<int>());
				_posDic.Add(table_index, new Dictionary<int, Vector3[]>());
			}

			// Recording a step that already has a pose overwrites it; otherwise the row is added
			// and the row list is re-sorted.
			if (_indexDic[table_index].Contains(row_index))
			{
				_posDic[table_index][row_index] = pos;
			}
			else
			{
				_indexDic[table_index].Add(row_index);
				_indexDic[table_index].Sort();
				_posDic[table_index].Add(row_index, pos);
			}
		}

		/// <summary>
		/// 是否发生移动
		/// </summary>
		/// <param name="table_index">表索引</param>
		/// <param name="row_index">行索引</param>
		/// <returns>发生移动情况返回true，否则返回false</returns>
		public bool Moved(int table_index, int row_index)
		{
			// Compares against the latest record strictly before this step, not against a record
			// at the step itself.
			Vector3[] value = LastData(table_index, row_index);
			if (_isWorld)
			{
				// All six components must match within Mathf.Approximately's float tolerance for
				// the object to count as unchanged.
				if (Mathf.Approximately(PosTrans.position.x, value[0].x) &&
				   Mathf.Approximately(PosTrans.position.y, value[0].y) &&
				   Mathf.Approximately(PosTrans.position.z, value[0].z) &&
				   Mathf.Approximately(PosTrans.eulerAngles.x, value[1].x) &&
				   Mathf.Approximately(PosTrans.eulerAngles.y, value[1].y) &&
				   Mathf.Approximately(PosTrans.eulerAngles.z, value[1].z))
				{
					// An unchanged object also loses any record already stored at this step, so
					// the step falls back to the earlier pose.
					this.Remove(table_index, row_index);
					return false;
				}
			}
			else
			{
				if (Mathf.Approximately(PosTrans.localPosition.x, value[0].x) &&
				   Mathf.Approximately(PosTrans.localPosition.y, value[0].y) &&
				   Mathf.Approximately(PosTrans.localPosition.z, value[0].z) &&
				   Mathf.Approximately(PosTrans.localEulerAngles.x, value[1].x) &&
				   Mathf.Approximately(PosTrans.localEulerAngles.y, value[1].y) &&
				   Mathf.Approximately(PosTrans.localEulerAngles.z, value[1].z))
				{
					this.Remove(table_index, row_index);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 设置位置状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void SetPosition(int table_index, int row_index)
		{
			Vector3[] pos = new Vector3[2];
			// Prefers an exact record and otherwise takes the latest earlier one, because
			// unchanged steps are not stored.
			if (_posDic.ContainsKey(table_index) && _posDic[table_index].ContainsKey(row_index))
			{
				pos = _posDic[table_index][row_index];
			}
			else
			{
				pos = LastData(table_index, row_index);
			}

			if (_isWorld)
			{
				PosTrans.position = pos[0];
				PosTrans.eulerAngles = pos[1];
			}
			else
			{
				PosTrans.localPosition = pos[0];
				PosTrans.localEulerAngles = pos[1];
			}
		}

		/// <summary>
		/// 最近一次位置信息数据
		/// </summary>
		/// <param name="table_index">表索引</param>
		/// <param name="row_index">行索引</param>
		/// <returns>位置信息</returns>
		public Vector3[] LastData(int table_index, int row_index)
		{
			Vector3[] value = new Vector3[2];
			// Scans tables from highest to lowest and skips those after table_index. In the same
			// table only rows strictly below row_index qualify, and any earlier table contributes
			// its last row. For example, with records at 1,2, 1,5 and 2,3: step 2,4 gives 2,3;
			// step 2,3 gives 1,5; step 1,2 finds nothing.
			for (int i = _tableIndexList.Count - 1; i >= 0; i--)
			{
				if (_tableIndexList[i] <= table_index)
				{
					int tmp_table_index = _tableIndexList[i];

					for (int j = _indexDic[tmp_table_index].Count - 1; j >= 0; j--)
					{
						int tmp_row_index = _indexDic[tmp_table_index][j];


						if (table_index == tmp_table_index)
						{
							if (tmp_row_index < row_index)
							{
								value = _posDic[tmp_table_index][tmp_row_index];
								return value;
							}
						}
						else
						{
							value = _posDic[tmp_table_index][tmp_row_index];
							return value;
						}
					}
				}
			}
			// With no earlier record the error is logged and both vectors are zero, so the object
			// would go to the origin with no rotation.
			TEEDebug.LogError("教练考---物体名：" + PosTrans.name + "，表序号：" + table_index + "，行号：" + row_index + "，获取位置信息为空，初始位置信息可能未记录，请检查！");
			value[0] = Vector3.zero;
			value[1] = Vector3.zero;
			return value;
		}

		/// <summary>
		/// 设置坐标系
		/// </summary>
		/// <param name="is_world">True—世界坐标，False—本地坐标</param>
		public void SetCoordinate(bool is_world)
		{
			this._isWorld = is_world;
		}

		/// <summary>
		/// 移除指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void Remove(int table_index, int row_index)
		{
			// Dropping a table's last row removes the table from all three collections, which
			// keeps every listed table non-empty.
			if (_posDic.ContainsKey(table_index) && _posDic[table_index].ContainsKey(row_index))
			{
				_posDic[table_index].Remove(row_index);
				_indexDic[table_index].Remove(row_index);
				if (_indexDic[table_index].Count == 0)
				{
					_posDic.Remove(table_index);
					_indexDic.Remove(table_index);
					_tableIndexList.Remove(table_index);
				}
			}
		}

		/// <summary>
		/// 包含指定表数据
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <returns>包含返回true，否则返回false</returns>
		public bool HasTableData(int table_index)
		{
			return _indexDic.ContainsKey(table_index);
		}

		/// <summary>
		/// 分割表
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void DivideTable(int table_index, int row_index)
		{
			// Clears this table from row_index onward, then every later table from the start row
			// onward; tables before table_index are untouched.
			RemoveStateBelow(table_index, row_index, true);
			List<int> tmp_list = new List<int>(_tableIndexList);
			for (int i = 0; i < tmp_list.Count; i++)
			{
				if (tmp_list[i] > table_index)
				{
					RemoveStateBelow(tmp_list[i], START_ROW_INDEX, true);
				}
			}
		}

		/// <summary>
		/// 插入指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void InsertStateAt(int table_index, int row_index)
		{
			if (_indexDic.ContainsKey(table_index))
			{
				// Walks the rows from highest down and bumps each row at or above row_index by
				// one, so the target slot is always freed first; for example, rows 2,4,5 with an
				// insert at 4 become 2,5,6.
				for (int i = _indexDic[table_index].Count - 1; i >= 0; i--)
				{
					int index = _indexDic[table_index][i];
					if (index >= row_index)
					{
						Vector3[] tmp = _posDic[table_index][index];
						_posDic[table_index].Remove(index);
						if (!_posDic[table_index].ContainsKey(index + 1))
						{
							_posDic[table_index].Add(index + 1, tmp);
						}
						// Adding the same amount to every shifted row keeps the row list sorted.
						_indexDic[table_index][i] = index + 1;
					}
				}
			}
		}

		/// <summary>
		/// 移除指定状态
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		public void RemoveStateAt(int table_index, int row_index)
		{
			if (_indexDic.ContainsKey(table_index))
			{
				// Walks upward: the matching row is removed and i is stepped back to revisit the
				// shifted slot, and each higher row moves down by one; for example, rows 2,4,5
				// with 4 removed become 2,4.
				for (int i = 0; i < _indexDic[table_index].Count; i++)
				{
					int index = _indexDic[table_index][i];
					if (index == row_index)
					{
						this.Remove(table_index, row_index);
						if (!_indexDic.ContainsKey(table_index))
						{
							// Removing the only row deletes the table, so the loop must stop
							// before indexing it again.
							return;
						}
						i--;
					}
					else if (index > row_index)
					{
						Vector3[] tmp = _posDic[table_index][index];
						_posDic[table_index].Remove(index);
						if (!_posDic[table_index].ContainsKey(index - 1))
						{
							_posDic[table_index].Add(index - 1, tmp);
						}
						_indexDic[table_index][i] = index - 1;
					}
				}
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
			if (_indexDic.ContainsKey(table_index))
			{
				for (int i = 0; i < _indexDic[table_index].Count; i++)
				{
					int index = _indexDic[table_index][i];
					// Removes the rows after row_index, and row_index itself when inclue_current
					// is true; for example, rows 2,4,5 at 4 keep 2,4, or just 2 when the current
					// row is included.
					if ((index == row_index && inclue_current != false) || index > row_index)
					{
						this.Remove(table_index, index);
						if (!_indexDic.ContainsKey(table_index))
						{
							return;
						}
						i--;
					}
				}
			}
		}

		/// <summary>
		/// 包含指定物体状态记录
		/// </summary>
		/// <param name="table_index">表序号</param>
		/// <param name="row_index">行序号</param>
		/// <returns>包含返回true，否则返回false</returns>
		public bool HasRecord(int table_index, int row_index)
		{
			if (_posDic.ContainsKey(table_index) && _posDic[table_index].ContainsKey(row_index))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 物体位置信息
		/// </summary>
		/// <returns>物体位置信息</returns>
		public string PosInfo()
		{
			_infoBuilder.Remove(0, _infoBuilder.Length);

			_infoBuilder.Append("__name:");
			_infoBuilder.Append(PosTrans.name);
			// Emits the layout Load reads: a __name: line, one table,row:px,py,pz,rx,ry,rz line
			// per record in ascending order, then a blank line between objects.
			_infoBuilder.Append("\r\n");

			int table_index = 0;
			int row_index = 0;
			for (int i = 0; i < _tableIndexList.Count; i++)
			{
				table_index = _tableIndexList[i];
				for (int j = 0; j < _indexDic[table_index].Count; j++)
				{
					row_index = _indexDic[table_index][j];
					_infoBuilder.Append(table_index.ToString());
					_infoBuilder.Append(",");
					_infoBuilder.Append(row_index.ToString());
					_infoBuilder.Append(":");

					_infoBuilder.Append(_posDic[table_index][row_index][0].x.ToString(CultureInfo.InvariantCulture));
					_infoBuilder.Append(",");
					_infoBuilder.Append(_posDic[table_index][row_index][0].y.ToString(CultureInfo.InvariantCulture));
					_infoBuilder.Append(",");
					_infoBuilder.Append(_posDic[table_index][row_index][0].z.ToString(CultureInfo.InvariantCulture));
					_infoBuilder.Append(",");
					_infoBuilder.Append(_posDic[table_index][row_index][1].x.ToString(CultureInfo.InvariantCulture));
					_infoBuilder.Append(",");
					_infoBuilder.Append(_posDic[table_index][row_index][1].y.ToString(CultureInfo.InvariantCulture));
					_infoBuilder.Append(",");
					_infoBuilder.Append(_posDic[table_index][row_index][1].z.ToString(CultureInfo.InvariantCulture));
					_infoBuilder.Append("\r\n");
				}
			}
			_infoBuilder.Append("\r\n");
			return _infoBuilder.ToString();
		}
	}
}
