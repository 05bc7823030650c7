/*
 * Registers state expression types from extension sheets. Column A holds IDs separated by '|', and
 * column B holds the class name each ID maps to in StateExtensionManager. Duplicate IDs and class
 * names that cannot be resolved are reported against column A. The loop still finishes all rows
 * and then returns false. FrameworkInitializer runs this stage first, and a missing table for it
 * is at most a warning.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;

namespace Blueprint.framework.impl
{
    class StateExtensionInitializer
    {
        private List<BlueTableSet> _stateDataDic;

        public StateExtensionInitializer(List<BlueTableSet> extension_data)
        {
            _stateDataDic = extension_data;
        }

        public bool Init()
        {
            bool successed = true;

            //大外循环,把每一个bp表拿出来
            for (int i = 0; i < _stateDataDic.Count; i++)
            {
                //中循环,把一个bp表里的每一表拿出来
                for (int j = 0; j < _stateDataDic[i].Count; j++)
                {
                    //小循环,每个表的每一行拿出来
                    for (int v = 0; v < _stateDataDic[i][j].RowCount; v++)
                    {
                        // For example, "near|close" registers two IDs for one class. An empty cell
                        // gives one empty ID.
                        string[] _keys = _stateDataDic[i][j][v]["A"].Split(new char[] { '|' });
                        for (int k = 0; k < _keys.Length; k++)
                        {
                            if (!StateExtensionManager.IsCreated(_keys[k]))
                            {
                                // A false result means the column B class could not be resolved.
                                // The ID stays unregistered, so a later row may still define it.
                                if (!StateExtensionManager.AddExtension(_keys[k], _stateDataDic[i][j][v]["B"]))
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Error(_stateDataDic[i][j].Pos(v, "A"), "完整类型：" + _stateDataDic[i][j][v]["B"] + "，该状态表达式类型无法在系统中找到！", _stateDataDic[i][j].FilePath));
                                    successed = false;
                                }
                            }
                            else
                            {
                                // Any earlier registration counts as a duplicate, including one
                                // from the same row, such as "x|x".
                                FrameworkErrorManager.Add(FrameworkError.Error(_stateDataDic[i][j].Pos(v, "A"), "ID：" + _keys[k] + "，该状态表达式已定义！", _stateDataDic[i][j].FilePath));
                                successed = false;
                            }
                        }
                    }
                }
            }
            return successed;
        }

        /// <summary>
        /// Empties the list given to the constructor. That is the caller's own list, not a copy.
        /// </summary>
        private void Clear()
        {
            _stateDataDic.Clear();
        }

    }
}
