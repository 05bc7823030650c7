/*
 * Contract for an evaluator of user formulas: evaluate with or without a new expression string,
 * read the collected errors and warnings, list functions, reset, register custom functions by name
 * and set variables.
 */
using System.Collections.Generic;
using Expression.impl;

namespace Expression.api
{
    public interface ExpressionEvaluator
    {
        object Evaluate(string expression);
        
        object Evaluate();

        ParseError[] Errors();
        
        ParseError[] Warnings();
        
        List<string>ExpFunctionList();

        bool HasErrors();
        
        bool HasWarnings();

        bool HasProblems();

        void Reset();

        void RegisterFunction(string name, ICustomFunction function);

        Variable SetVariable(string name, object value);
    }
}
