using UnityEngine;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 操作该变量相当于操作全局间变量，只能通过static访问
    /// </summary>
	public class StateGlobalVar
    {
        /// <summary>
        /// 记录当前的物体ID
        /// </summary>
        public static string CurrentStateID = "";
        /// <summary>
        /// 添加是否为调试模式，打开后，显示模型信息，方便调试
        /// </summary>
        public static bool Debug = false;
        /// <summary>
        /// 添加是否为编辑器模式的开关，false表示在打包后，true表示在编辑器模式
        /// </summary>
        public static bool IsEditor = false;
        /// <summary>
        /// 添加录制模式的标记
        /// </summary>
        public static bool IsRecorder = false;
        /// <summary>
        /// 当前的播放状态
        /// </summary>
        public static PlayState CurrentPlayState = PlayState.Free;
        /// <summary>
        /// 模型名字
        /// </summary>
        public static string TaskName = "";
        /// <summary>
        /// Unity坐标系
        /// </summary>
        public static Transform MAIN_TRANSFORM = null;
        /// <summary>
        /// 是否对文本文件加密
        /// </summary>
        public static bool IsEncrypted = false;
        /// <summary>
        /// 肯定每一个 触发事件里 有来自 TriggerFunction 的实现
        /// </summary>
        public static bool IsTriggerIDSet = false;
        /// <summary>
        /// 肯定 当载入配置表来描述模型时 需要导入 CurrentStateID
        /// </summary>
        public static bool IsStateIDSet = false;
        /// <summary>
        /// 当前激活工程
        /// </summary>
        public static string ActiveProjectName = "";
	}
}
