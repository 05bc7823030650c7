/*
 * Loads response table rows into ActionTableManager for one project. Each row has an ID in column
 * B, a response type in column C, parameter text in column D and an optional boolean flag in
 * column E. "#start:name" and "#end" rows add and remove a package prefix on IDs, just as the
 * formula loader does. A row is accepted only if its type was registered earlier by
 * RespondExtensionInitializer. Errors are reported by cell position, every row is processed, and
 * the method returns false if any error occurred.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl
{
    class RespondTableInitializer
    {
        #region 关键
        List<BlueTableSet> _respondDataDic;
        /// <summary>
        /// The package prefix, cleared by "#end" rows and at the end of each table.
        /// </summary>
        string _packageName = "";
        public RespondTableInitializer(List<BlueTableSet> extension_data)
        {
            _respondDataDic = extension_data;
        }

        public bool Init(string project_name)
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
                        // The columns are B for the ID, C for the response type, D for the
                        // parameter text and E for the boolean flag.
                        string[] _myLine = new string[5] { _respondDataDic[i][j][v]["B"], _respondDataDic[i][j][v]["C"], _respondDataDic[i][j][v]["D"], _respondDataDic[i][j][v]["E"], _respondDataDic[i][j][v]["F"]};

                        //检查是否是分包的结束，是的话就重置_packageName，不是则检查是否分包
                        if (_myLine[0].StartsWith("#start", StringComparison.OrdinalIgnoreCase))
                        {
                            // This splits like the formula loader: an ASCII or full-width colon,
                            // and exactly two parts are needed.
                            string[] _labels = _myLine[0].Split(new[] { ':', '：' });
                            if (_labels.Length != 2)
                            {
                                FrameworkErrorManager.Add(FrameworkError.Error(_respondDataDic[i][j].Pos(v, "B"), "参数：" + _myLine[0] + "，该 #start 包格式错误，应为 #start:包名 结构！", _respondDataDic[i][j].FilePath));
                                successed = false;
                            }
                            else
                            {
                                _packageName = _labels[1];
                            }
                            continue;
                        }

                        if (_myLine[0].StartsWith("#end", StringComparison.OrdinalIgnoreCase))
                        {
                            _packageName = "";
                            continue;
                        }

                        // Unlike the formula loader, rows with an empty ID are not skipped. They
                        // go through the checks below with the key "" or "package:".
                        string key = _myLine[0];
                        if (_packageName != "")
                        {
                            key = _packageName + ":" + key;
                        }

                        // IDs must be unique within the project. For example, "ui:open" in two
                        // tables of the same project is reported twice at the second one.
                        if (!ActionTableManager.IsCreated(project_name, key)) //ID判重
                        {
                            if (ActionExtensionManager.IsCreated(_myLine[1]))
                            {
                                // The index is registered before the flag is checked, so a row
                                // with a bad flag still gets its entry and parameters and only
                                // sets the result to false.
                                ActionTableManager.AddActionIndex(project_name, key, ActionExtensionManager.GetActionType(_myLine[1]));

                                string _tempParameterBoolean = _myLine[3];
                                // Accepts an empty cell, "true" or "false" in any letter case. A
                                // value such as "yes" is reported against column E.
                                if (_tempParameterBoolean != "" && _tempParameterBoolean.ToLower() != "false" && _tempParameterBoolean.ToLower() != "true")
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Error(_respondDataDic[i][j].Pos(v, "E"), "参数：" + _tempParameterBoolean + "，参数格式错误，应为布尔值，true、false或者不填！", _respondDataDic[i][j].FilePath));
                                    successed = false;
                                }
                                // Parameters are stored as [D text, E text], with E kept in its
                                // original case, for example "TRUE".
                                ActionTableManager.AddActionPara(project_name, key, new List<string> {_myLine[2],_tempParameterBoolean});                                
                            }
                            else
                            {
                                FrameworkErrorManager.Add(FrameworkError.Error(_respondDataDic[i][j].Pos(v, "C"), "类型：" + _myLine[1] + "，该响应类型未在响应函数扩展中定义！", _respondDataDic[i][j].FilePath));
                                successed = false;
                            }
                        }
                        else
                        {
                            //配置错误的信息捕获
                            FrameworkErrorManager.Add(FrameworkError.Error(_respondDataDic[i][j].Pos(v, "B"), "ID：" + key + "，该响应ID已定义！", _respondDataDic[i][j].FilePath));
                            successed = false;
                        }
                    }
                    // This keeps an unclosed "#start" from carrying its prefix into the next
                    // table.
                    _packageName = "";
                }
            }
            return successed;
        }
        #endregion
    }
}
