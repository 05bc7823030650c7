using UnityEngine;

namespace Blueprint.ExcelLoad
{
    /// <summary>
    /// Unity定义的常量
    /// </summary>
    public class ExcelLoadConst
    {

        /// <summary>
        /// 分隔符
        /// </summary>
        public const string STATE_SEPARATOR = ".";

        /// <summary>
        /// 主控脚本（Main）
        /// </summary>
        public const string MAIN_SCRIPT = "MainScript";

        /// <summary>
        /// 数据表格读取用的目录（Blueprint）
        /// </summary>
        public const string FRAME_DOC_NAME = "/Blueprint/";

        /// <summary>
        /// 扩展表格文件夹名称（扩展表格）
        /// </summary>
        public const string EXTENSION_TABLE = "扩展表格";

        /// <summary>
        /// 数据表格文件夹名称（数据表格）
        /// </summary>
        public const string DATA_TABLE = "数据表格";

        /// <summary>
        /// 触发函数扩展文件夹名称（触发函数扩展）
        /// </summary>
        public const string TRIGGER_EXTENSION = "触发函数扩展";

        /// <summary>
        /// 响应函数扩展文件夹名称（响应函数扩展）
        /// </summary>
        public const string RESPOND_EXTENSION = "响应函数扩展";

        /// <summary>
        /// 状态表达式扩展文件夹名称（状态表达式扩展）
        /// </summary>
        public const string STATE_EXTENSION = "状态表达式扩展";

        /// <summary>
        /// 触发表名称（触发表.xls）
        /// </summary>
        public const string TRIGGER_TABLE = "触发表.xls";

        /// <summary>
        /// 公式表名称（公式表.xls）
        /// </summary>
        public const string EXPRESSION_TABLE = "公式表.xls";

        /// <summary>
        /// 状态表名称（状态表.xls）
        /// </summary>
        public const string STATE_TABLE = "状态表.xls";

        /// <summary>
        /// 响应表名称（响应表.xls）
        /// </summary>
        public const string RESPOND_TABLE = "响应表.xls";

        /// <summary>
        /// 数据表格索引文件名称（数据表格索引.txt）
        /// </summary>
        public const string SHEET_INDEX = "数据表格索引.txt";

        /// <summary>
        /// 系统变量扩展表相对StreamingAssets的路径
        /// </summary>
        public const string BLUEVAR_EXTENSION_PATH = "Config/系统变量扩展/BlueVar变量扩展.xls";

        /// <summary>
        /// 系统变量初始化扩展表相对StreamingAssets的路径
        /// </summary>
        public const string SYSTEMVAR_EXTENSION_PATH = "Config/系统变量扩展/系统变量及初始化扩展.xls";

    }
}
