/*
 * Node for a built-in function call: FunctionCall attaches the shared ICustomFunction and appends
 * each parsed argument tree, and evaluation hands those argument trees, still unevaluated, to the
 * function.
 */
using Expression.fp_api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Expression.fp_impl
{
/// <summary>
/// 函数表达式实体类
/// </summary>
public class FunctionExpression : ExpressionTree
{
	public ICustomFunction _function;
	public List<ExpressionTree> _parameters = new List<ExpressionTree>();

	/// <summary>
	/// The setter discards its value; the type always comes from the function, so for ABS or RANDOM
	/// it reflects their latest evaluation.
	/// </summary>
	public new System.Type ExpType
	{
		get
		{
			return this._function.ExpType;
		}
		set 
		{
		}
	}

	/// <summary>
	/// 函数表达式求值  返回函数类实体对象的求值操作结果
	/// </summary>
	public object Evaluate()
	{
		return this._function.Evaluate(this._parameters);
	}

	/// <summary>
	/// 设置函数实体对象
	/// </summary>
	public void SetFunction(ICustomFunction function)
	{
		this._function = function;
	}

	public void AddParameter(ExpressionTree exp)
	{
		this._parameters.Add(exp);
	}

	/// <summary>
	/// 获取函数中参数的个数
	/// </summary>
	public int ParameterCount()
	{
		return this._parameters.Count;
	}

	public override string ToString()
	{
		// Keeps only the text after the last '.' of the function's ToString. The built-ins do not
		// override ToString, so a POW call prints as 'POW( x, y )', with each argument's own text.
		int index = this._function.ToString().LastIndexOf('.');
		string result = this._function.ToString().Substring(index + 1) + "( ";
		for (int i = 0; i < this.ParameterCount(); i++)
		{
			if (i > 0)
			{
				result = result + ", " + this._parameters[i].ToString();
			}
			else
			{
				result += this._parameters[i].ToString();
			}
		}
		return result + " )";
	}

	/// <summary>
	/// Arguments are cloned one by one, but the function object is shared with the original.
	/// </summary>
	public new ExpressionTree Clone()
	{
		FunctionExpression exp = new FunctionExpression();
		exp._function = this._function;
		for (int i = 0; i < this._parameters.Count; i++)
		{
			exp._parameters.Add(this._parameters[i].Clone());
		}
		return exp;
	}
}
}
