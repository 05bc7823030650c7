/*
 * Turns an expression string into an evaluable tree by recursive descent. All parser state lives
 * in static fields that each public Parsing call overwrites: the scope for variable lookup, a
 * fresh Tokenizer, and the name of the expression being built. Parsing descends BuildExpression
 * (&&, ||) → RelationalExp → AlgebraExp → ProductExp → ExponentExp → OppositeExp → AtomExp, and
 * each level parses its right operand by recursing into itself. ReOrder then rotates same-priority
 * chains so they group from the left. Problems are recorded on the tokenizer rather than thrown,
 * an empty constant stands in for bad input so parsing runs to the end, and the collected list is
 * published in Errors.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Expression.fp_impl
{
/// <summary>
/// 数学表达式解析入口类
/// </summary>
public class ExpressionParsing
{
	/// <summary>
	/// Variable scope consulted by AtomExp for bare identifiers; replaced on each public Parsing
	/// call.
	/// </summary>
	private static Scope _scope = null;

	/// <summary>
	/// Token stream for the current parse; it is null until the first Parsing call.
	/// </summary>
	private static Tokenizer _tokenizer = null;

	/// <summary>
	/// Maps each opening bracket, ASCII or full-width, to the closing bracket that must end its
	/// group; AtomExp and FunctionCall use it to know which closer to expect.
	/// </summary>
	private static Dictionary<string, string> _bracketPair = new Dictionary<string, string>();

	private static Dictionary<string, int> _getPriority = new Dictionary<string, int>();

	/// <summary>
	/// Problems from the latest parse; at the end of each parse it is replaced with the tokenizer's
	/// collector.
	/// </summary>
	public static List<ParseError> Errors = new List<ParseError>();

	/// <summary>
	/// Name of the expression being parsed, recorded as the dependent side whenever an identifier
	/// resolves to a variable or to another named expression.
	/// </summary>
	private static string _expName = "";

	static ExpressionParsing()
	{
		// Registers one shared instance per function name, and FunctionCall looks names up here.
		// Every parsed call to the same function therefore uses the same object, including its
		// random generator or its last recorded result type.
		CustomFunctions.Add("sin", new SIN());
		CustomFunctions.Add("asin", new ASIN());
		CustomFunctions.Add("cos", new COS());
		CustomFunctions.Add("acos", new ACOS());
		CustomFunctions.Add("tan", new TAN());
		CustomFunctions.Add("atan", new ATAN());
		CustomFunctions.Add("pow", new POW());
		CustomFunctions.Add("ln", new LN());
		CustomFunctions.Add("lg", new LG());
		CustomFunctions.Add("log", new LOG());
		CustomFunctions.Add("sqrt", new SQRT());
		CustomFunctions.Add("abs", new ABS());
		CustomFunctions.Add("random", new RANDOM());


		// Full-width brackets pair with full-width closers, so '（' must be closed with '）' and not
		// with ')'.
		ExpressionParsing._bracketPair.Add("(", ")");
		ExpressionParsing._bracketPair.Add("[", "]");
		ExpressionParsing._bracketPair.Add("{", "}");
		ExpressionParsing._bracketPair.Add("（", "）");
		ExpressionParsing._bracketPair.Add("【", "】");
		ExpressionParsing._getPriority.Add("(", 1);
		ExpressionParsing._getPriority.Add("（", 1);
		ExpressionParsing._getPriority.Add("[", 1);
		ExpressionParsing._getPriority.Add("{", 1);
		ExpressionParsing._getPriority.Add("【", 1);
		ExpressionParsing._getPriority.Add("!", 2);
		ExpressionParsing._getPriority.Add("！", 2);
		ExpressionParsing._getPriority.Add("^", 3);
		ExpressionParsing._getPriority.Add("**", 3);
		ExpressionParsing._getPriority.Add("/", 4);
		ExpressionParsing._getPriority.Add("*", 4);
		ExpressionParsing._getPriority.Add("%", 4);
		ExpressionParsing._getPriority.Add("+", 5);
		ExpressionParsing._getPriority.Add("-", 5);
		ExpressionParsing._getPriority.Add(">", 6);
		ExpressionParsing._getPriority.Add("<", 6);
		ExpressionParsing._getPriority.Add(">=", 6);
		ExpressionParsing._getPriority.Add("<=", 6);
		ExpressionParsing._getPriority.Add("==", 6);
		ExpressionParsing._getPriority.Add("!=", 6);
		ExpressionParsing._getPriority.Add("！=", 6);
		ExpressionParsing._getPriority.Add("&&", 7);
		ExpressionParsing._getPriority.Add("||", 7);
		ExpressionParsing._getPriority.Add("=", 8);
		ExpressionParsing._getPriority.Add(",", 9);
		ExpressionParsing._getPriority.Add("，", 9);
	}

	/// <summary>
	/// 表达式解析入口函数
	/// </summary>
	public static Expression.fp_api.ExpressionTree Parsing(string name_id, string input_exp, Scope scope)
	{
		// These fields must be set before the inner Parsing runs, because every parse method reads
		// them instead of taking parameters.
		ExpressionParsing._expName = name_id;
		ExpressionParsing._scope = scope;
		ExpressionParsing._tokenizer = new Tokenizer(input_exp);
		// Empties the list left from the previous parse before it is replaced with the new
		// tokenizer's collector.
		ExpressionParsing.Errors.Clear();		
		return ExpressionParsing.Parsing();
	}

	/// <summary>
	/// 表达式解析内部入口函数
	/// </summary>
	private static Expression.fp_api.ExpressionTree Parsing()
	{
		Expression.fp_api.ExpressionTree result = ExpressionParsing.BuildExpression();
		// BuildExpression stops at the first token it cannot use, so anything left over is
		// reported here, for example the ')' in 'a+b)'. Only that one token is consumed; the rest
		// is not parsed.
		if (!ExpressionParsing._tokenizer.current().IsEnd())
		{
			ExpressionParsing._tokenizer.AddError(ExpressionParsing._tokenizer.current(), "未定义字符：" + ExpressionParsing._tokenizer.current().GetSource() + "！");
			ExpressionParsing._tokenizer.consume();
		}
		ExpressionParsing.Errors = ExpressionParsing._tokenizer.GetProblemCollector();
		return result;
	}

	/// <summary>
	/// 获取解析表达式过程中的错误对象集合
	/// </summary>
	public static List<ParseError> GetProblemCollector()
	{
		// Reads from the most recent tokenizer; before any Parsing call _tokenizer is null and
		// this throws.
		return _tokenizer.GetProblemCollector();
	}

	/// <summary>
	/// 递归解析完整表达式 如：a+b
	/// </summary>
	private static Expression.fp_api.ExpressionTree BuildExpression()
	{
		// && and || are tried at the same level, with the right operand parsed by recursing into
		// BuildExpression; ReOrder decides how the pair groups.
		Expression.fp_api.ExpressionTree left = ExpressionParsing.RelationalExp();
		Expression.fp_api.ExpressionTree result;
		if (_tokenizer.current().IsOperator(new string[]
		{
			"&&"
		}))
		{
			_tokenizer.consume();
			Expression.fp_api.ExpressionTree right = ExpressionParsing.BuildExpression();
			result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.And);
		}
		else
		{
			if (_tokenizer.current().IsOperator(new string[]
			{
				"||"
			}))
			{
				_tokenizer.consume();
				Expression.fp_api.ExpressionTree right = ExpressionParsing.BuildExpression();
				result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.Or);
			}
			else
			{
				result = left;
			}
		}
		return result;
	}

	/// <summary>
	/// 递归解析逻辑操作符 如：&lt;=、&gt;= 、&lt;、&gt;、!=、==
	/// </summary>
	private static Expression.fp_api.ExpressionTree RelationalExp()
	{
		// Each comparison parses its right side with RelationalExp again, so a chain such as 'a <
		// b < c' is built and then regrouped by ReOrder.
		Expression.fp_api.ExpressionTree left = ExpressionParsing.AlgebraExp();
		Expression.fp_api.ExpressionTree result;
		if (_tokenizer.current().IsOperator(new string[]
		{
			"<"
		}))
		{
			_tokenizer.consume();
			Expression.fp_api.ExpressionTree right = ExpressionParsing.RelationalExp();
			result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.LT);
		}
		else
		{
			if (_tokenizer.current().IsOperator(new string[]
			{
				"<="
			}))
			{
				_tokenizer.consume();
				Expression.fp_api.ExpressionTree right = ExpressionParsing.RelationalExp();
				result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.LT_EQ);
			}
			else
			{
				if (_tokenizer.current().IsOperator(new string[]
				{
					"=="
				}))
				{
					_tokenizer.consume();
					Expression.fp_api.ExpressionTree right = ExpressionParsing.RelationalExp();
					result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.EQ);
				}
				else
				{
					if (_tokenizer.current().IsOperator(new string[]
					{
						">="
					}))
					{
						_tokenizer.consume();
						Expression.fp_api.ExpressionTree right = ExpressionParsing.RelationalExp();
						result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.GT_EQ);
					}
					else
					{
						if (_tokenizer.current().IsOperator(new string[]
						{
							">"
						}))
						{
							_tokenizer.consume();
							Expression.fp_api.ExpressionTree right = ExpressionParsing.RelationalExp();
							result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.GT);
						}
						else
						{
							if (_tokenizer.current().IsOperator(new string[]
							{
								"!="
							}))
							{
								_tokenizer.consume();
								Expression.fp_api.ExpressionTree right = ExpressionParsing.RelationalExp();
								result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.NEQ);
							}
							else
							{
								result = left;
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// 递归解析加法和减法的表达式 如：+、-操作符
	/// </summary>
	private static Expression.fp_api.ExpressionTree AlgebraExp()
	{
		// Right recursion first builds 'a-b-c' as a-(b-c). ReOrder then finds the unsealed
		// subtraction on the right and rewrites the tree to (a-b)-c, so subtraction runs left to
		// right.
		Expression.fp_api.ExpressionTree left = ExpressionParsing.ProductExp();
		Expression.fp_api.ExpressionTree result;
		if (_tokenizer.current().IsOperator(new string[]
		{
			"+"
		}))
		{
			_tokenizer.consume();
			Expression.fp_api.ExpressionTree right = ExpressionParsing.AlgebraExp();
			result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.Add);
		}
		else
		{
			if (_tokenizer.current().IsOperator(new string[]
			{
				"-"
			}))
			{
				_tokenizer.consume();
				Expression.fp_api.ExpressionTree right = ExpressionParsing.AlgebraExp();
				result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.Subtract);
			}
			else
			{
				result = left;
			}
		}
		return result;
	}

	/// <summary>
	/// 递归解析乘法和除法的表达式，如 *、/ 操作符
	/// </summary>
	private static Expression.fp_api.ExpressionTree ProductExp()
	{
		// '%' shares this level with '*' and '/', and chains of the three are regrouped by ReOrder
		// the same way as in AlgebraExp.
		Expression.fp_api.ExpressionTree left = ExpressionParsing.ExponentExp();
		Expression.fp_api.ExpressionTree result;
		if (_tokenizer.current().IsOperator(new string[]
		{
			"*"
		}))
		{
			_tokenizer.consume();
			Expression.fp_api.ExpressionTree right = ExpressionParsing.ProductExp();
			result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.Multiply);
		}
		else
		{
			if (_tokenizer.current().IsOperator(new string[]
			{
				"/"
			}))
			{
				_tokenizer.consume();
				Expression.fp_api.ExpressionTree right = ExpressionParsing.ProductExp();
				result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.Divide);
			}
			else
			{
				if (_tokenizer.current().IsOperator(new string[]
				{
					"%"
				}))
				{
					_tokenizer.consume();
					Expression.fp_api.ExpressionTree right = ExpressionParsing.ProductExp();
					result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.Modulo);
				}
				else
				{
					result = left;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// 递归解析指数的表达式，如^或**操作符, 如：2^3即2的3次方
	/// </summary>
	private static Expression.fp_api.ExpressionTree ExponentExp()
	{
		// Both '^' and '**' build a Power node; the exponent is parsed by ExponentExp itself and
		// then passed through ReOrder like the other levels.
		Expression.fp_api.ExpressionTree left = ExpressionParsing.OppositeExp();
		Expression.fp_api.ExpressionTree result;
		if (_tokenizer.current().IsOperator(new string[]
		{
			"^"
		}) || _tokenizer.current().IsOperator(new string[]
		{
			"**"
		}))
		{
			_tokenizer.consume();
			Expression.fp_api.ExpressionTree right = ExpressionParsing.ExponentExp();
			result = ExpressionParsing.ReOrder(left, right, BinaryExpression.BinaryOperator.Power);
		}
		else
		{
			result = left;
		}
		return result;
	}

	/// <summary>
	/// 递归解析逻辑表达式的非运算
	/// </summary>
	private static Expression.fp_api.ExpressionTree OppositeExp()
	{
		// Looks for '!' or full-width '！' after the atom and builds a Not node that holds the atom
		// as both of its operands.
		Expression.fp_api.ExpressionTree left = ExpressionParsing.AtomExp();
		if (_tokenizer.current().IsOperator(new string[]
		{
			"!"
		}) || _tokenizer.current().IsOperator(new string[]
		{
			"！"
		}))
		{
			_tokenizer.consume();
			left = new BinaryExpression(left, left, BinaryExpression.BinaryOperator.Not);
		}
		return left;
	}

	/// <summary>
	/// 将两个表达式组合成同一个二叉树
	/// </summary>
	private static Expression.fp_api.ExpressionTree ReOrder(Expression.fp_api.ExpressionTree left, Expression.fp_api.ExpressionTree right, BinaryExpression.BinaryOperator op)
	{
		// When the right operand is an unsealed BinaryExpression whose operator has op's priority,
		// the new left operand is pushed down to its leftmost same-priority slot instead of
		// nesting on the right. Otherwise a plain node (left op right) is made. Sealed nodes from
		// brackets, unary minus or referenced expressions are never rotated.
		if (object.ReferenceEquals(right.GetType(), typeof(BinaryExpression)))
		{
			BinaryExpression right_cur = (BinaryExpression)right;
			if (!right_cur.IsSealed() && right_cur.GetPriority() == right_cur.GetPriority(op))
			{
				ExpressionParsing.ReplaceLeft(right_cur, left, op);
				return right;
			}
		}
		return new BinaryExpression(left, right, op);
	}

	/// <summary>
	/// 将一个二叉树节点为运算符的表达式式 重新组合成一个新的二叉树节点，其左侧节点为表达式left,右侧节点为原运算符节点
	/// </summary>
	private static void ReplaceLeft(BinaryExpression target, Expression.fp_api.ExpressionTree newLeft, BinaryExpression.BinaryOperator op)
	{
		// Walks down the left spine while nodes are unsealed and share op's priority, then
		// replaces the deepest such left operand X with (newLeft op X). For a-b-c-d, the right
		// side arrives already regrouped as (b-c)-d, and newLeft a ends up in ((a-b)-c)-d.
		if (object.ReferenceEquals(target.GetLeftExp().GetType(), typeof(BinaryExpression)))
		{
			BinaryExpression left_cur = (BinaryExpression)target.GetLeftExp();
			if (!left_cur.IsSealed() && left_cur.GetPriority() == left_cur.GetPriority(op))
			{
				ExpressionParsing.ReplaceLeft(left_cur, newLeft, op);
				return;
			}
		}
		target.SetLeftExp(new BinaryExpression(newLeft, target.GetLeftExp(), op));
	}

	/// <summary>
	/// 解析表达式最小原子
	/// </summary>
	private static Expression.fp_api.ExpressionTree AtomExp()
	{
		Expression.fp_api.ExpressionTree result;
		// Unary minus becomes 0 - operand, with an int zero, and binds only to the next atom, so
		// '-2^2' parses as (0-2)^2 and '-a*b' as (0-a)*b. Sealing keeps ReOrder from merging it
		// into a surrounding subtraction.
		if (_tokenizer.current().IsOperator(new string[]
		{
			"-"
		}))
		{
			_tokenizer.consume();
			Expression.fp_api.ExpressionTree opp = ExpressionParsing.AtomExp();
			BinaryExpression exp = new BinaryExpression(new ConstantExpression(0, typeof(int)), opp, BinaryExpression.BinaryOperator.Subtract);
			exp.SetSeal();
			result = exp;
		}
		else
		{
			// A leading '+' is dropped only before a bracket, a constant or an identifier; any
			// other '+' falls through to the invalid-character error at the end.
			if (_tokenizer.current().IsOperator(new string[]
			{
				"+"
			}) && _tokenizer.next().IsStartBracket())
			{
				_tokenizer.consume();
			}
			if (_tokenizer.current().IsOperator(new string[]
			{
				"+"
			}) && _tokenizer.next().IsConstant())
			{
				_tokenizer.consume();
			}
			if (_tokenizer.current().IsOperator(new string[]
			{
				"+"
			}) && _tokenizer.next().IsIdentifier(new string[0]))
			{
				_tokenizer.consume();
			}
			if (_tokenizer.current().IsStartBracket())
			{
				// Consumes the opener and remembers its partner, so '[a+b)' is reported as a
				// missing ']'. The inner tree is sealed so that ReOrder treats the whole group as
				// one operand.
				string match = ExpressionParsing._bracketPair[_tokenizer.consume().GetTrigger()];
				Expression.fp_api.ExpressionTree inner = ExpressionParsing.BuildExpression();
				if (object.ReferenceEquals(inner.GetType(), typeof(BinaryExpression)))
				{
					((BinaryExpression)inner).SetSeal();
				}
				ExpressionParsing.ExpectTrigger(Token.TokenType.OPERATOR, match);
				result = inner;
			}
			else
			{
				if (_tokenizer.current().IsConstant())
				{
					object value = null;
					// The type tests run in the order bool, double, float, int, and the first
					// match picks the parse; a constant that matches none keeps its raw text. The
					// token's own type is passed into the ConstantExpression.
					if (_tokenizer.current().IsBool())
					{
						value = bool.Parse(_tokenizer.current().GetContents());
					}
					else
					{
						if (_tokenizer.current().IsDouble())
						{
							value = double.Parse(_tokenizer.current().GetContents(), CultureInfo.InvariantCulture);
						}
						else
						{
							if (_tokenizer.current().IsFloat())
							{
								value = float.Parse(_tokenizer.current().GetContents(), CultureInfo.InvariantCulture);
							}
							else
							{
								if (_tokenizer.current().IsInteger())
								{
									value = int.Parse(_tokenizer.current().GetContents());
								}
								else
								{
									value = _tokenizer.current().GetContents();
								}
							}
						}
					}
					result = new ConstantExpression(value, _tokenizer.consume().type);
				}
				else
				{
					if (_tokenizer.current().IsIdentifier(new string[0]))
					{
						// An identifier directly followed by an opening bracket is a function
						// call; the closer it must end with is taken from the bracket after the
						// name.
						if (_tokenizer.next().IsStartBracket())
						{
							result = ExpressionParsing.FunctionCall(ExpressionParsing._bracketPair[_tokenizer.next().GetTrigger()]);
						}
						else
						{
							// A scope variable wins over a named expression with the same name.
							Variable var = ExpressionParsing._scope.Find(_tokenizer.current().GetContents());
							if (var == null)
							{
								// A reference to another named expression records the dependency,
								// then inlines a clone of that expression, sealed so ReOrder
								// treats it as one operand.
								if (ExpressionManager.IsCreatedExpression(_tokenizer.current().GetContents()))
								{
									ExpressionManager.VarExpRelation(ExpressionParsing._expName, _tokenizer.current().GetContents());
									Expression.fp_api.ExpressionTree exptree = ExpressionManager.GetExpression(_tokenizer.consume().GetContents()).Clone();
									if (object.ReferenceEquals(exptree.GetType(), typeof(BinaryExpression)))
									{
										((BinaryExpression)exptree).SetSeal();
									}
									result = exptree;
								}
								else
								{
									// Unknown names, keywords, special identifiers and any other
									// token each record an error, consume the token and yield an
									// empty constant. Together with the other branches, this means
									// AtomExp always consumes at least one token, which keeps
									// FunctionCall's argument loop and the operator recursion
									// moving forward.
									_tokenizer.AddError(_tokenizer.current(), "变量名：" + _tokenizer.current().GetContents() + "，该变量在变量作用域中未定义，也未定义该表达式，无法识别!");
									_tokenizer.consume();
									result = ConstantExpression.Empty();
								}
							}
							else
							{
								ExpressionManager.VarExpRelation(ExpressionParsing._expName, _tokenizer.consume().GetContents());
								result = new VariableExpression(var);
							}
						}
					}
					else
					{
						if (_tokenizer.current().IsKeyword(new string[0]))
						{
							_tokenizer.AddError(_tokenizer.current(), "关键词ID：" + _tokenizer.current().GetSource() + "暂时未定义！");
							_tokenizer.consume();
							result = ConstantExpression.Empty();
						}
						else
						{
							if (_tokenizer.current().IsSpecialIdentifier(new string[0]))
							{
								_tokenizer.AddError(_tokenizer.current(), "特殊ID: " + _tokenizer.current().GetSource() + "暂时未定义！");
								_tokenizer.consume();
								result = ConstantExpression.Empty();
							}
							else
							{
								_tokenizer.AddError(_tokenizer.current(), "检测到无效字符: " + _tokenizer.current().GetSource() + "！");
								_tokenizer.consume();
								result = ConstantExpression.Empty();
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// 函数解析
	/// </summary>
	private static Expression.fp_api.ExpressionTree FunctionCall(string end_bracket)
	{
		// Reads 'name(arg, arg, ...)': the name token, the opener, then arguments until the
		// expected closer or the end of input. An unknown name still has its arguments parsed, so
		// parsing resumes after them, and the call then yields an empty constant.
		FunctionExpression fun_exp = new FunctionExpression();
		Token tok = _tokenizer.consume();
		Expression.fp_api.ICustomFunction fun_impl = CustomFunctions.Find(tok.GetContents());
		if (fun_impl == null)
		{
			_tokenizer.AddError(tok, "未定义函数：" + tok.GetContents() + "！");
		}
		fun_exp.SetFunction(fun_impl);
		string begin_bracket = _tokenizer.consume().GetTrigger();
		while (!_tokenizer.current().IsOperator(new string[]
		{
			end_bracket
		}) && !_tokenizer.current().IsEnd())
		{
			// From the second argument on, a ',' is required; if it is missing, an error is logged
			// and the next argument is parsed anyway.
			if (fun_exp.ParameterCount() != 0)
			{
				ExpressionParsing.ExpectTrigger(Token.TokenType.OPERATOR, ",");
			}
			Expression.fp_api.ExpressionTree exp = ExpressionParsing.BuildExpression();
			fun_exp.AddParameter(exp);
		}
		// Input that ends before the closer, such as 'sqrt(4', gets an 'expected' error here.
		ExpressionParsing.ExpectTrigger(Token.TokenType.OPERATOR, end_bracket);
		if (fun_impl == null)
		{
			return ConstantExpression.Empty();
		}
		// Runs the function once at parse time, before the argument count is checked; ABS and
		// RANDOM record their result type during this call.
		fun_exp.Evaluate();
		// A negative ParameterNumber turns the count check off. Otherwise a mismatch such as
		// pow(2), with 1 argument given and 2 required, records an error and returns an empty
		// constant.
		if (fun_exp.ParameterCount() != fun_impl.ParameterNumber() && fun_impl.ParameterNumber() >= 0)
		{
			_tokenizer.AddError(tok, string.Concat(new object[]
			{
				"函数参数不一致，当前函数：",
				tok.GetContents(),
				"，规定参数个数：",
				fun_impl.ParameterNumber(),
				"，当前参数个数：",
				fun_exp.ParameterCount(),
				"！"
			}));
			return ConstantExpression.Empty();
		}
		return fun_exp;
	}

	private static void ExpectTrigger(Token.TokenType type, string trigger)
	{
		// On a match the token is consumed; on a mismatch only an error is recorded, and the token
		// stays current for the caller.
		if (ExpressionParsing._tokenizer.current().Matches(type, trigger))
		{
			ExpressionParsing._tokenizer.consume();
			return;
		}
		ExpressionParsing._tokenizer.AddError(ExpressionParsing._tokenizer.current(), "期望获得 " + trigger + "，当前值为 " + ExpressionParsing._tokenizer.current().GetTrigger() + "！");
	}
}
}
