/*
 * Function-call node of the expression tree: it holds the ICustomFunction that FunctionCall found
 * and the argument subtrees in source order, and it hands the unevaluated subtrees to the function
 * on evaluation.
 */
using System.Collections.Generic;
using UnityEngine;

using Expression.api;

namespace Expression.impl
{
    //构建函数计算表达式树节点
    public class FunctionExpression : ExpressionTree
    {
        //解析到函数的标识符则可以使用函数表达式树
        public ICustomFunction _function;
        public List<ExpressionTree> _parameters = new List<ExpressionTree>();//函数的参数集合

        //获取该表达式树的运算类型
        public System.Type ExpType { get { return _function.ExpType; } set { } }
        //求值的时候调用函数的Evaluate方法求值
        public object Evaluate()
        {
            // The argument trees are passed, not their values, so each function evaluates them
            // itself.
            return _function.Evaluate(_parameters);
        }

        //向函数标识符表达式树中添加函数标识符对应的函数
        public void SetFunction(ICustomFunction function)
        {
            _function = function;
        }
        //向函数表达式树中添加参数子表达式树
        public void AddParameter(ExpressionTree exp)
        {
            _parameters.Add(exp);
        }
        //获取函数参数个数
        public int ParameterCount()
        {
            return _parameters.Count;
        }

        public override string ToString()
        {
            // *.函数 ==> Expression.impl.SIN
            int indexOf = _function.ToString().LastIndexOf('.');
            // The function classes shown don't override ToString, so the text is the full type
            // name; the part after the last '.' gives output such as 'SIN( x )', with arguments
            // joined by ', '.
            string result = _function.ToString().Substring(indexOf + 1) + "( ";
            for(int i = 0; i < ParameterCount(); i++)
            {
                if (i > 0)
                {
                    result += ", " + _parameters[i].ToString();
                }
                else
                {
                    result += _parameters[i].ToString();
                }
            }
            return result + " )";
        }

        public ExpressionTree Clone()
        {
            FunctionExpression func = new FunctionExpression();
            // The copy shares the function object, while each argument subtree is cloned.
            func._function = this._function;
            for (int i = 0; i < _parameters.Count; i++)
            {
                func._parameters.Add(_parameters[i].Clone());
            }
            return func;
        }

    }
}
