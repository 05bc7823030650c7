using System;
using System.Collections.Generic;

namespace Expression.fp_api
{
    /// <summary>
    /// All implementations of Expression.fp functions should implement this interface.
    /// </summary>
    public interface ICustomFunction
    {
        /// <summary>
        /// Gets or sets type of function.
        /// </summary>
        Type ExpType { get; set; }

        /// <summary>
        /// Function parameters number.
        /// </summary>
        /// <returns></returns>
        int ParameterNumber();

        /// <summary>
        /// Helpher method used to evaluate function.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        object Evaluate(List<ExpressionTree> args);
    }
}
