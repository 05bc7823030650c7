using System;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 扩展变量
    /// </summary>
    public interface IExtensionVariable
    {
        /// <summary>
        /// 变量类型
        /// </summary>
        Type VarType { get; }
        /// <summary>
        /// 初始化变量
        /// </summary>
        /// <param name="value_str">值字符串</param>
        /// <param name="is_right">是否合理</param>
        /// <param name="error_info">错误信息</param>
        /// <returns></returns>
        object InitValue(string value_str, ref bool is_right, ref string error_info);
    }
}
