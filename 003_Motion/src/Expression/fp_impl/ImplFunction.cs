/*
 * Built-in math functions that ExpressionParsing registers by name; each reports its result type,
 * its required argument count, and an Evaluate that works on argument trees. Each Evaluate
 * evaluates its arguments, turns each value into text and parses it back as a number. Any failure,
 * including a bool such as True or a null value, logs a Unity error naming the argument type and
 * returns null instead of throwing. Trigonometric functions take and return angles in radians, as
 * System.Math does.
 */
using Expression.fp_api;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Expression.fp_impl
{
/// <summary>
/// 数学计算函数sin
/// </summary>
public class SIN : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		// Going through text means an int 1 and a double 1.0 both reach System.Math.Sin as 1.0.
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Sin函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		return System.Math.Sin(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数asin
/// </summary>
public class ASIN : ICustomFunction
{ 
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Sin函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		// Inputs outside [-1, 1] give NaN from System.Math.Asin rather than an error.
		return System.Math.Asin(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数cos
/// </summary>
public class COS : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Cos函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		return System.Math.Cos(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数acos
/// </summary>
public class ACOS : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Cos函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		// As with asin, inputs outside [-1, 1] give NaN.
		return System.Math.Acos(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数tan
/// </summary>
public class TAN : ICustomFunction
{
	public System.Type ExpType 
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Tan函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		// Near odd multiples of π/2 the result grows very large instead of failing.
		return System.Math.Tan(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数atan
/// </summary>
public class ATAN : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Atan函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		return System.Math.Atan(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数pow
/// </summary>
public class POW : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param1 = 0.0;
		try
		{
			param1 = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Pow函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		// The second argument is only evaluated after the first has converted; pow(2, 3) gives
		// 8.0.
		double param2 = 0.0;
		try
		{
			param2 = double.Parse(args[1].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Pow函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
			return null;
		}
		return System.Math.Pow(param1, param2);
	}

	public int ParameterNumber()
	{
		return 2;
	}
}

/// <summary>
/// 数学计算函数ln
/// </summary>
public class LN : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			string name = args[0].ExpType.ToString();
			Debug.LogError("错误>>>ln对数函数中不能填写类型为" + name + "的参数！");
			return null;
		}
		// Natural logarithm: an input of 0 gives negative infinity, and negative input gives NaN.
		return System.Math.Log(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数lg
/// </summary>
public class LG : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>lg对数函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		// Base-10 logarithm, so lg(1000) is 3.
		return System.Math.Log10(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数log
/// </summary>
public class LOG : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param1 = 0.0;
		try
		{
			param1 = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Log函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		double param2 = 0.0;
		try
		{
			param2 = double.Parse(args[1].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Log函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
			return null;
		}
		// The first argument is the value and the second the base, so log(8, 2) is 3.
		return System.Math.Log(param1, param2);
	}

	public int ParameterNumber()
	{
		return 2;
	}
}

/// <summary>
/// 数学计算函数sqrt
/// </summary>
public class SQRT : ICustomFunction
{
	public System.Type ExpType
	{
		get
		{
			return typeof(double);
		}
		set
		{
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		double param = 0.0;
		try
		{
			param = double.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>Sqrt函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		// Negative input gives NaN.
		return System.Math.Sqrt(param);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 数学计算函数abs
/// </summary>
public class ABS : ICustomFunction
{
	/// <summary>
	/// Recorded by Evaluate, so it is null until the first evaluation and follows the argument
	/// type. One ABS instance is registered, so every abs call shares it.
	/// </summary>
	private System.Type _expType;
	public System.Type ExpType
	{
		get
		{
			return this._expType;
		}
		set 
		{
			this._expType = value;
		}
	}

	public object Evaluate(List<ExpressionTree> args)
	{
		// The branch is chosen by the argument's declared type, compared by reference. Double and
		// float keep their type; any other type goes through int.Parse, so its value must be
		// whole-number text such as -3.
		if (object.ReferenceEquals(args[0].ExpType, typeof(double)))//参数为浮点类型
		{
			double param = 0.0;
			try
			{
				param = double.Parse(args[0].Evaluate().ToString());
			}
			catch
			{
				Debug.LogError("错误>>>ABS函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
				return null;
			}
			this._expType = typeof(double);
			return System.Math.Abs(param);
		}
		if (object.ReferenceEquals(args[0].ExpType, typeof(float)))//参数为浮点类型
		{
			float param = 0f;
			try
			{
				param = float.Parse(args[0].Evaluate().ToString());
			}
			catch
			{
				Debug.LogError("错误>>>ABS函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
				return null;
			}
			this._expType = typeof(float);
			return System.Math.Abs(param);
		}
		int param2 = 0;//参数为整形类型
		try
		{
			param2 = int.Parse(args[0].Evaluate().ToString());
		}
		catch
		{
			Debug.LogError("错误>>>ABS函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
			return null;
		}
		this._expType = typeof(int);
		// For int.MinValue, Math.Abs throws OverflowException, which this method does not catch.
		return System.Math.Abs(param2);
	}

	public int ParameterNumber()
	{
		return 1;
	}
}

/// <summary>
/// 随机数函数
/// </summary>
public class RANDOM : ICustomFunction
{
	/// <summary>
	/// Set to double or int by Evaluate according to the argument types; shared by every random
	/// call through the one registered instance.
	/// </summary>
	private System.Type _expType;
	public System.Type ExpType
	{
		get
		{
			return this._expType;
		}
		set
		{
			this._expType = value;
		}
	}

	/// <summary>
	/// One generator per instance, seeded when ExpressionParsing registers the function.
	/// </summary>
	private System.Random _random;
	public RANDOM()
	{
		this._random = new System.Random();
	}

	/// <summary>
	/// 函数求值方法
	/// </summary>
	public object Evaluate(List<ExpressionTree> args)
	{
		//两个参数中有一个是浮点类型，则返回类型是double，否则是int类型
		if (object.ReferenceEquals(args[0].ExpType, typeof(double)) || 
			object.ReferenceEquals(args[0].ExpType, typeof(float)) || 
			object.ReferenceEquals(args[1].ExpType, typeof(double)) || 
			object.ReferenceEquals(args[1].ExpType, typeof(float)))//参数为浮点类型
		{
			double param1 = 0.0;
			try
			{
				param1 = double.Parse(args[0].Evaluate().ToString());
			}
			catch
			{
				Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
				return null;
			}
			double param2 = 0.0;
			try
			{
				param2 = double.Parse(args[1].Evaluate().ToString());
			}
			catch
			{
				Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
				return null;
			}
			this._expType = typeof(double);
			// Scales NextDouble's [0, 1) range onto [param1, param2): random(1.0, 3.0) with
			// NextDouble 0.5 gives 2.0. When param2 is below param1, the range runs downward
			// instead.
			return this._random.NextDouble() * (param2 - param1) + param1;
		}
		else//参数为整数类型
		{
			int param1 = 0;
			try
			{
				param1 = int.Parse(args[0].Evaluate().ToString());
			}
			catch
			{
				Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
				return null;
			}
			int param2 = 0;
			try
			{
				param2 = int.Parse(args[1].Evaluate().ToString());
			}
			catch
			{
				Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
				return null;
			}
			this._expType = typeof(int);
			// The lower bound is inclusive and the upper exclusive, so random(1, 4) yields 1, 2 or
			// 3. Equal bounds return that bound, and param1 above param2 makes Next throw
			// ArgumentOutOfRangeException.
			return this._random.Next(param1, param2);
		}
	}

	public int ParameterNumber()
	{
		// FunctionCall rejects random calls that do not have exactly two arguments.
		return 2;
	}
}
}
