/*
 * Carries a case name, action type, table and row indices and a string parameter between the data
 * center, its displays and the outside callback.
 */
using System;
using Blueprint.Data;

namespace Blueprint.TEE
{
    public class TEEDataCenterEventArgs : EventArgs
    {
        public string CaseName { get; set; }

        public enum ActionType { Play, Auto, Edit, None };

        public ActionType Type { get; set; }

        //被修改数据所在的表格的序列
        public int TableIndex { get; set; }

        //被修改数据所在的行数
        public int RowIndex { get; set; }

        public string StringPara { get; set; }

        public TEEDataCenterEventArgs()
        { 
        
        }

        /// <summary>
        /// Resets only the name and type; indices and StringPara keep their values.
        /// </summary>
        public void Clear()
        {
            CaseName = "";
            Type = ActionType.None;
        }
    }
}
