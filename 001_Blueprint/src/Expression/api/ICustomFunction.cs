using System;
using System.Collections.Generic;

namespace Expression.api
{
    /// <summary>
    /// 自定义函数
    /// </summary>
    public interface ICustomFunction
    {
        /// <summary>
        /// 评估值类型
        /// </summary>
        Type ExpType { get; set; }
        /// <summary>
        /// 参数个数
        /// </summary>
        /// <returns></returns>
        int ParameterNumber();
        /// <summary>
        /// 评估值
        /// </summary>
        /// <param name="args">参数列表</param>
        /// <returns></returns>
        object Evaluate(List<ExpressionTree> args);
    }
}
