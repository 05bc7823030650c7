using System;
namespace Expression.api
{
    /// <summary>
    /// 表达式树
    /// </summary>
    public interface ExpressionTree
    {
        /// <summary>
        /// 评估值的类型
        /// </summary>
        Type ExpType { get; set; }
        /// <summary>
        /// 评估值
        /// </summary>
        /// <returns></returns>
        object Evaluate();
        /// <summary>
        /// 克隆表达式树
        /// </summary>
        /// <returns></returns>
        ExpressionTree Clone();
    }
}
