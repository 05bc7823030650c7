using System;
namespace Blueprint.framework.api
{
    /// <summary>
    /// 业务变量
    /// </summary>
    public interface IBlueVar
    {
        /// <summary>
        /// 变量类型
        /// </summary>
        Type VarType { get; }
        /// <summary>
        /// 变量名称
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="value">值对象</param>
        void SetValue(object value);
        /// <summary>
        /// 取值
        /// </summary>
        /// <returns></returns>
        object GetValue();
    }
}
