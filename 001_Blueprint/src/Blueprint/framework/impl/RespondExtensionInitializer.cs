/*
 * Registers response function types from extension sheets. Column A holds one or more IDs
 * separated by '|', and column B holds the class name those IDs map to in ActionExtensionManager.
 * Every row is processed even after a failure, so all bad IDs and class names are reported
 * together. The method returns false if any were found. It must run before
 * RespondTableInitializer, which checks its type column against these IDs.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;

namespace Blueprint.framework.impl
{
    class RespondExtensionInitializer
    {
        private List<BlueTableSet> _respondDataDic;

        public RespondExtensionInitializer(List<BlueTableSet> extension_data)
        {
            _respondDataDic = extension_data;
        }

        public bool Init()
        {
            bool successed = true;

            //大外循环,把每一个bp表拿出来
            for (int i = 0; i < _respondDataDic.Count; i++)
            {
                //中循环,把一个bp表里的每一表拿出来
                for (int j = 0; j < _respondDataDic[i].Count; j++)
                {
                    //小循环,每个表的每一行拿出来
                    for (int v = 0; v < _respondDataDic[i][j].RowCount; v++)
                    {
                        // For example, "move|walk" registers both IDs with the same class from
                        // column B. An empty A cell yields a single empty ID.
                        string[] _keys = _respondDataDic[i][j][v]["A"].Split(new char[] { '|' });
                        for (int k = 0; k < _keys.Length; k++)
                        {
                            if (!ActionExtensionManager.IsCreated(_keys[k]))
                            {
                                // A false result means the column B text could not be turned into
                                // a type. That ID stays unregistered.
                                if (!ActionExtensionManager.AddExtension(_keys[k], _respondDataDic[i][j][v]["B"]))
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Error(_respondDataDic[i][j].Pos(v, "A"), "FullClass：" + _respondDataDic[i][j][v]["B"] + "，该响应函数类型无法在系统中找到！", _respondDataDic[i][j].FilePath));
                                    successed = false;
                                }
                            }
                            else
                            {
                                // Repeats are rejected even within the same row, so "a|a" reports
                                // the second "a".
                                FrameworkErrorManager.Add(FrameworkError.Error(_respondDataDic[i][j].Pos(v, "A"), "ID：" + _keys[k] + "，该响应函数已定义！", _respondDataDic[i][j].FilePath));
                                successed = false;
                            }
                        }
                    }
                }
            }
            return successed;
        }
    }
}
