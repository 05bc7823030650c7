/*
 * Registers trigger function types from extension sheets. Column A holds IDs separated by '|', and
 * column B holds the class name registered for each ID in TriggerExtensionManager. Errors for
 * duplicate IDs and unresolved classes are reported against column A. Processing continues through
 * every row, and the method returns false if any error was seen. FrameworkInitializer requires
 * this table on the first load.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;

namespace Blueprint.framework.impl
{
    class TriggerExtensionInitializer
    {
        private List<BlueTableSet> _triggerDataDic;

        public TriggerExtensionInitializer(List<BlueTableSet> extension_data)
        {
            _triggerDataDic = extension_data;
        }

        public bool Init()
        {
            bool successed = true;

            //大外循环,把每一个bp表拿出来
            for (int i = 0; i < _triggerDataDic.Count; i++)
            {
                //中循环,把一个bp表里的每一表拿出来
                for (int j = 0; j < _triggerDataDic[i].Count; j++)
                {
                    //小循环,每个表的每一行拿出来
                    for (int v = 0; v < _triggerDataDic[i][j].RowCount; v++)
                    {
                        // For example, "click|tap" maps both IDs to the column B class. An empty A
                        // cell produces a single empty ID.
                        string[] _keys = _triggerDataDic[i][j][v]["A"].Split(new char[] { '|' });
                        for (int k = 0; k < _keys.Length; k++)
                        {
                            if (!TriggerExtensionManager.IsCreated(_keys[k]))
                            {
                                // A false result means no type could be found for the column B
                                // text, so this ID is left unregistered.
                                if (!TriggerExtensionManager.AddExtension(_keys[k], _triggerDataDic[i][j][v]["B"]))
                                {
                                    FrameworkErrorManager.Add(FrameworkError.Error(_triggerDataDic[i][j].Pos(v, "A"), "FullClass：" + _triggerDataDic[i][j][v]["B"] + "，该触发函数类型无法在系统中找到！", _triggerDataDic[i][j].FilePath));
                                    successed = false;
                                }
                            }
                            else
                            {
                                // Any ID already known to TriggerExtensionManager is rejected,
                                // including a repeat inside the same cell.
                                FrameworkErrorManager.Add(FrameworkError.Error(_triggerDataDic[i][j].Pos(v, "A"), "ID：" + _keys[k] + "，该触发函数ID已定义！", _triggerDataDic[i][j].FilePath));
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
