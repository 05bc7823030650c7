/*
 * Shared static state for the tool: the manager, data center, playback flags, path pieces, file
 * names and the current table and row. TABLE_INDEX and ROW_INDEX push each new value into
 * on-screen UI text, so every assignment also updates the screen. The player's coroutines, the
 * manager's event handlers and the file reader all read and write these fields directly.
 */
using System.Collections.Generic;
using Blueprint.framework.impl;
using Blueprint.Data;
using UnityEngine;

namespace Blueprint.TEE
{
    public static class Blueprint_TEE_Global
    {
        public static Blueprint_TEE_EditorManager Manager = null;
        /// <summary>
        /// Writing updates the TableIndex text on the UI canvas; the backing field starts at 1.
        /// </summary>
        public static int TABLE_INDEX
        {
            get { return _tableIndex;}
            set
            {
                _tableIndex = value;
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "TableIndex", _tableIndex.ToString());
            }
        }
        public static int ROW_INDEX
        {
            get { return _rowIndex;}
            set
            {
                _rowIndex = value;
                Blue_UGUISwitch.SetTextValue(Blue_TEE_UI.CanvasName, "RowIndex", _rowIndex.ToString());
            }
        }
        /// <summary>
        /// The concrete Excel reader and writer are supplied in the manager's Start, so file access
        /// must come after that.
        /// </summary>
        public static BlueReaderFactory Reader = new BlueReaderFactory();
        public static BlueWriterFactory Writer = new BlueWriterFactory();
        
        
        public static Blueprint_TEE_DataCenter DataCenter = null;
        public static Blueprint_TEE_ActivePlay ActivePlay = new Blueprint_TEE_ActivePlay();
        
        /// <summary>
        /// TEERunning gates the player's timer in Update; TEEPause holds that timer and also
        /// suspends frame playback.
        /// </summary>
        public static bool TEERunning = false;
        public static bool TEEPause = false;

        public static string STATE_SEPARATOR = ".";

        public static string MAIN_SCRIPT = "MainScript";
        public static string FRAME_DOC_NAME = "/Blueprint/";
        
        public static string EXTENSION_TABLE = "扩展表格";
        public static string DATA_TABLE = "数据表格";

        public static string TRIGGER_EXTENSION = "触发函数扩展";
        public static string RESPOND_EXTENSION = "响应函数扩展";
        public static string STATE_EXTENSION = "状态表达式扩展";
        
        public static string TRIGGER_TABLE = "触发表.xls";
        public static string EXPRESSION_TABLE = "公式表.xls";
        public static string STATE_TABLE = "状态表.xls";
        public static string RESPOND_TABLE = "响应表.xls";
        public static string SHEET_INDEX  = "数据表格索引.txt";
        
        public static string DATA_ROOT = "";
        public static string CONFIG = "Config";
        public static string TEE_PATH = "TEE";
        
        public static string PROJECT_NAME = "";
        public static string TASK_NAME = "";
        
        public static string CASE_NAME = "";
        /// <summary>
        /// Tables and rows are numbered from these values; the player subtracts them to get
        /// zero-based offsets, so table 1, row 2 maps to offsets 0 and 0.
        /// </summary>
        public static int START_TABLE_INDEX = 1;
        public static int START_ROW_INDEX = 2;
        private static int _tableIndex = 1 ;
        private static int _rowIndex = 2 ;
        public static Dictionary<int, int> TableInformation = new Dictionary<int, int>();
        
        public static bool CREATE_STATE = true;
        public static TEEState CURRENT_TEE_STATE = TEEState.None;

        /// <summary>
        /// Set when a loaded case already has tables; the manager refuses to start auto-recording
        /// while it is false.
        /// </summary>
        public static bool HasCaseStartRecord = false;
        public static bool AllowOverwrite = false;
    }
}
