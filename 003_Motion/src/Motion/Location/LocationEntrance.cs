/*
 * Records the per-column object positions of a table into "<table>NewLocation.json" and restores
 * them later. A LocationCenter holds three things: a baseline for every controlled object
 * (BaseLocationData), a chain for each column (DynamicLocationChain), and records per object and
 * column (DynamicRecorder, keyed by object name, "_" and column number). LocationWrite compares
 * each object with the baseline and keeps only the objects that moved. LocationSet first resets
 * every object to the baseline and then applies the records that the column's chain points to.
 * Both methods reload the whole file when the path changes and otherwise work on the copy already
 * in memory.
 */
using Motion.MotionPlatform;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Motion.Location
{
    public class LocationEntrance
    {
        /// <summary>
        /// In-memory position data, replaced by a new instance whenever a file is loaded.
        /// </summary>
        private  LocationCenter _locationData;
        /// <summary>
        /// Path of the file that _locationData was last loaded for. A different path triggers a
        /// clear and a reload, while the same path reuses what is in memory.
        /// </summary>
        private string _formerPath = "";
        /// <summary>
        /// Column 2 is the start column, and its positions serve as the baseline.
        /// </summary>
        private readonly int START_COL_NUM = 2;//开始列，这里预设开始列为B列
        //创建时间，只需要创建一次，并且在建立位置信息的时候也只需要创建一次
        public LocationEntrance()
        {
            // The start column is handed to LocationCenter at construction; data loaded from a
            // file later replaces this instance.
            _locationData = new LocationCenter(START_COL_NUM);
        }
        /// <summary>
        /// 记录数据
        /// </summary>
        /// <param name="obj_name_list">受列控制的obj列表</param>
        /// <param name="obj_trans_dic">受列控制的obj，GameObject列表</param>
        /// <param name="table_name">该表格名称</param>
        /// <param name="table_col">横向记录行数</param>
        /// <param name="last_col">前一行的记录值</param>
        /// <param name="file_path">存储路劲</param>
        /// <param name="create_position">是否将位置信息写入文件</param>
        public void LocationWrite(List<string> obj_name_list, Dictionary<string, Transform> obj_trans_dic, string table_name, int table_col, int last_col, string file_path, bool create_position)
        {
            //生成该行位置信息列表
            file_path = file_path + table_name + "NewLocation.json";
            //如果为第一列，并且在Asset文件夹下不存在excel表格名+"NewLocation"文件，就创建文件，不然就不创建任何文件
            if (_formerPath != file_path)//如果上次存储路径和现在的存储路劲不同，则
            {
                // A path change clears the data first, so a table with no file on disk starts
                // empty.
                _formerPath = file_path;//更新上次存储路径值
                _locationData.Clear();//清楚原有信息，重新记录
                //如果文件存在，就读取数据
                if (File.Exists(file_path))
                {
                    string filejson = "";
                    filejson += File.ReadAllText(file_path);
                    // CreateObjIndex is called on the deserialized object before anything else
                    // uses it.
                    _locationData = JsonConvert.DeserializeObject<LocationCenter>(filejson);
                    _locationData.CreateObjIndex();
                }
            }
            //如果该表格obj列表数信息不同，就重新创建BaseLocation,否则不创建
            if (_locationData.BaseLocationData.Count != obj_name_list.Count || table_col == START_COL_NUM)
            {
                // The baseline is rebuilt from the current transforms when the start column is
                // written, or when the number of controlled objects differs from the stored count;
                // otherwise the stored baseline is kept. For example, 5 stored objects and 6
                // passed in trigger a rebuild even outside the start column.
                _locationData.BaseLocationData.Clear();
                for (int i = 0; i < obj_name_list.Count; i++)
                {
                    _locationData.BaseLocationData.Add(obj_name_list[i], new LocationUnit(obj_trans_dic[obj_name_list[i]]));
                }
                if (table_col == START_COL_NUM)
                {
                    // Marks that a start column exists, which LocationSet requires before it
                    // restores column 2.
                    _locationData.HasStartLine = true;
                }
                else
                {
                    // Outside the start column, a rebuild also opens this column with an empty
                    // chain if the column has none yet.
                    if (!_locationData.DynamicLocationChain.ContainsKey(table_col))
                    {
                        _locationData.AddNewColumn(table_col);
                        _locationData.DynamicLocationChain.Add(table_col, new LocationChain(true));
                    }
                }
            }
            //判断该行的物体位置是否由变化，如果由变化，则记录变化了的物体的位置信息，
            if (table_col != START_COL_NUM)
            {
                //获取链路
                int index_col = _locationData.GetLastIndex(table_col, last_col);
                // Only objects that Moved reports as changed against the baseline go into
                // vary_obj_dic. For example, 3 objects with only "Arm" moved yield {Arm}.
                Dictionary<string, Transform> vary_obj_dic = new Dictionary<string, Transform>();
                for (int i = 0; i < obj_name_list.Count; i++)
                {
                    //将该行中变化了的物体信息记录
                    if (_locationData.BaseLocationData[obj_name_list[i]].Moved(obj_trans_dic[obj_name_list[i]]))
                    {
                        vary_obj_dic.Add(obj_name_list[i], obj_trans_dic[obj_name_list[i]]);
                    }
                }
                //当该行中没有物体變化时
                if (vary_obj_dic.Count == 0)
                {
                    //如果该列已经存在
                    if (_locationData.ColumnRecorder.IndexOf(table_col) != -1)
                    {
                        //清空该列动态变化的物体记录，该动态物体在这一列中从上一行开始就没有发生了位移，
                        //如果这一行为空（即依据上一行状态显追随上一行的信息），则清空该行所有动态变化的数据
                        if (_locationData.DynamicLocationChain[table_col].IndexDic.Count > 0)
                        {
                            // Removes only the records this column owns, meaning those whose chain
                            // value equals table_col. DynamicRecorder keys are the object name
                            // followed by "_" and the column, so "Arm" in column 5 is "Arm_5".
                            foreach (int key in _locationData.DynamicLocationChain[table_col].IndexDic.Keys)
                            {
                                if (_locationData.DynamicLocationChain[table_col].IndexDic[key] == table_col)
                                {
                                    if (_locationData.DynamicRecorder.ContainsKey(_locationData.ChangedObjRecorder[key] + "_" + table_col.ToString()))
                                    {
                                        _locationData.DynamicRecorder.Remove(_locationData.ChangedObjRecorder[key] + "_" + table_col.ToString());
                                    }
                                }
                            }
                            // Once the chain is cleared, LocationSet restores this column as the
                            // plain baseline.
                            _locationData.DynamicLocationChain[table_col].Clear();
                        }
                    }
                    else
                    {
                        //如果该行为空，并且该行并没有被记录，则创建新的链路，该链路所尤记录的物体值相同
                        _locationData.AddNewColumn(table_col);
                        // A column seen for the first time with no movement gets an empty chain,
                        // so LocationSet finds it and restores only the baseline.
                        if (_locationData.DynamicLocationChain.ContainsKey(table_col))
                        {
                            _locationData.DynamicLocationChain[table_col].Clear();
                        }
                        else
                        {
                            _locationData.DynamicLocationChain.Add(table_col, new LocationChain(true));
                        }
                    }
                }
                else
                {
                    // The moved objects are handed to LocationCenter together with this column and
                    // the index that GetLastIndex returned for it and last_col.
                    _locationData.AddColVariation(vary_obj_dic, table_col, index_col);
                }
            }
            //如果需要生成位置信息，则将数据写入文件，否则则不写入文件
            if (create_position)
            {
                // Without create_position the updates stay in memory only; a later call with it
                // set, or WriteTest, writes them out.
                string _location_value = JsonConvert.SerializeObject(_locationData, Formatting.Indented);
                File.WriteAllText(file_path, _location_value, Encoding.UTF8);
            }
        }
        //创建或者修改
        public void WriteTest(string table_name, string file_path)
        {
            file_path = file_path + table_name + "NewLocation.json";

            // Writes the in-memory data as it is, without reloading, under the same
            // "<table>NewLocation.json" name that the other methods use.
            string _location_value = JsonConvert.SerializeObject(_locationData, Formatting.Indented);
            File.WriteAllText(file_path, _location_value, Encoding.UTF8);

        }
        /// <summary>
        /// 读取表格中的物体位置信息，从而改变场景中物体的坐标值
        /// </summary>
        /// <param name="obj_name_list">受列控制的obj列表</param>
        /// <param name="obj_trans_dic">受列控制的obj，GameObject列表</param>
        /// <param name="table_name">该表格名称</param>
        /// <param name="table_col">横向记录行数</param>
        /// <param name="file_path">存储路劲</param>
        public void LocationSet(List<string> obj_name_list, Dictionary<string, Transform> obj_trans_dic, string table_name, int table_col, string file_path)
        {
            // Example: file_path "Data/" and table "Step1" give "Data/Step1NewLocation.json", so
            // switching tables means reading a different file.
            file_path = file_path + table_name + "NewLocation.json";
            //如果上次读取路径和现在的路径不同，则重新读取文件
            if (_formerPath != file_path)//如果上次存储路径和现在的存储路劲不同，则
            {
                _formerPath = file_path;//更新上次存储路径值
                // Uses the same reload rule as LocationWrite: a new path clears the data and reads
                // the file if it exists.
                _locationData.Clear();
                //如果文件存在，就读取数据
                if (File.Exists(file_path))
                {
                    string filejson = "";
                    filejson += File.ReadAllText(file_path);
                    _locationData = JsonConvert.DeserializeObject<LocationCenter>(filejson);
                    _locationData.CreateObjIndex();
                }
            }
            //生成该行位置信息列表
            if (table_col == START_COL_NUM)
            {
                // Restoring column 2 needs both HasStartLine and a non-empty baseline; otherwise
                // an error is logged and nothing moves.
                if (_locationData.HasStartLine)
                {
                    if (_locationData.BaseLocationData.Count == 0)
                    {
                        Debug.LogError("该表格动画（" + table_name + "）无第" + table_col + "行位置信息记录，请先生成位置信息！");
                        return;
                    }
                    for (int i = 0; i < obj_name_list.Count; i++)
                    {
                        // In either branch the object is reset from its baseline entry. A name
                        // missing from BaseLocationData or obj_trans_dic throws
                        // KeyNotFoundException, which is logged, and the loop goes on.
                        if (Motion_Data.isEditor)
                        {
                            try
                            {
                                _locationData.BaseLocationData[obj_name_list[i]].SetLocation(obj_trans_dic[obj_name_list[i]]);
                            }
                            catch
                            {
                                Debug.LogError(obj_name_list[i] + "，ObjectName表中该物体信息已变更，最好删除NewLocation文件们重新生成一遍位置信息，或者你也可以选择不理我，重新生成一遍时间位置信息！");
                            }
                        }
                        else
                        {
                            try
                            {
                                _locationData.BaseLocationData[obj_name_list[i]].SetLocation(obj_trans_dic[obj_name_list[i]]);
                            }
                            catch
                            {
                                Debug.LogError(obj_name_list[i] + "，ObjectName表中该物体信息已变更，最好删除NewLocation文件们重新生成一遍位置信息，或者你也可以选择不理我，重新生成一遍时间位置信息！");
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("该表格动画（" + table_name + "）无第" + table_col + "行位置信息记录，请先生成位置信息！");
                    return;
                }
            }
            else
            {
                // Other columns are restored only if they have a chain. The baseline is applied to
                // every object first, so any object without a record for this column returns to
                // its start position.
                if (_locationData.DynamicLocationChain.ContainsKey(table_col))
                {
                    for (int i = 0; i < obj_name_list.Count; i++)
                    {
                        if (Motion_Data.isEditor)
                        {
                            try
                            {
                                _locationData.BaseLocationData[obj_name_list[i]].SetLocation(obj_trans_dic[obj_name_list[i]]);
                            }
                            catch
                            {
                                Debug.LogError(obj_name_list[i] + "，ObjectName表中该物体信息已变更，最好删除NewLocation文件们重新生成一遍位置信息，或者你也可以选择不理我，重新生成一遍时间位置信息！");
                            }
                        }
                        else
                        {
                            try
                            {
                                _locationData.BaseLocationData[obj_name_list[i]].SetLocation(obj_trans_dic[obj_name_list[i]]);
                            }
                            catch
                            {
                                Debug.LogError(obj_name_list[i] + "，ObjectName表中该物体信息已变更，最好删除NewLocation文件们重新生成一遍位置信息，或者你也可以选择不理我，重新生成一遍时间位置信息！");
                            }
                        }
                    }
                    if (_locationData.DynamicLocationChain.ContainsKey(table_col))
                    {
                        string _key_name = "";
                        foreach (int key in _locationData.DynamicLocationChain[table_col].IndexDic.Keys)
                        {
                            // The column stored in the chain, not table_col, picks the record. For
                            // example, object "Arm" with stored column 4 reads
                            // DynamicRecorder["Arm_4"].
                            _key_name = _locationData.ChangedObjRecorder[key] + "_" + _locationData.DynamicLocationChain[table_col].IndexDic[key].ToString();
                            if (_locationData.DynamicRecorder.ContainsKey(_key_name))
                            {
                                try
                                {
                                    // The transform is found by object name in obj_trans_dic. On
                                    // failure, the log shows the key, the name and whether
                                    // obj_trans_dic holds that name.
                                    _locationData.DynamicRecorder[_key_name].SetLocation(obj_trans_dic[_locationData.ChangedObjRecorder[key]]);
                                }
                                catch
                                {
                                    Debug.Log("3-----" + key + "," + _locationData.ChangedObjRecorder[key] + "," + obj_trans_dic.ContainsKey(_locationData.ChangedObjRecorder[key]).ToString());
                                }

                            }
                            else
                            {
                                // A chain entry that points to a missing record is logged and
                                // skipped, and the object keeps its baseline position.
                                Debug.LogError("动态Location Recorder中不存在Key：" + _key_name);
                            }
                        }
                    }
                }
                else
                {
                    // With no chain for this column, an error is logged and no object is moved.
                    Debug.LogError("该表格动画（" + table_name + "）无第" + table_col + "行位置信息记录，请先生成位置信息！");
                    return;
                }
            }
        }
    }
}
