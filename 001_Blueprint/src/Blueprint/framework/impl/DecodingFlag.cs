namespace Blueprint.framework.impl
{
    /// <summary>
    /// 解码标识
    /// </summary>
    public enum DecodingFlag
    {
        /// <summary>
        /// 失败
        /// </summary>
        Fail,
        /// <summary>
        /// 局域网
        /// </summary>
        LANDecoding,
        /// <summary>
        /// 加密狗
        /// </summary>
        SoftdogDecoding,
        /// <summary>
        /// 文件
        /// </summary>
        FileDecoding,
        /// <summary>
        /// 网络
        /// </summary>
        NetworkDecoding,
        /// <summary>
        /// 试用版
        /// </summary>
        TrialVersionDecoding,
        /// <summary>
        /// 人工调试
        /// </summary>
        Manual
    }
}
