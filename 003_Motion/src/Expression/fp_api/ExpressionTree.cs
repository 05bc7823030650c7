using System;

namespace Expression.fp_api
{
    /// <summary>
    /// Expression language second draft object model interface.
    /// </summary>
    public interface ExpressionTree
    {
        /// <summary>
        /// Gets or sets Type of ExpressionTree.
        /// </summary>
        Type ExpType { get; set; }

        /// <summary>
        /// Evaluate subtree.
        /// </summary>
        /// <returns></returns>
        object Evaluate();

        /// <summary>
        /// Clone the subtree.
        /// </summary>
        /// <returns></returns>
        ExpressionTree Clone();
    }
}
