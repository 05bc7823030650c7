/*
 * Builds one node of the expression tree from two child nodes and an operator, given either as the
 * enum or as its text symbol. When the node is built, and again on every evaluation, it works out
 * the result type from the children's ExpType; null marks an invalid combination. Evaluate first
 * checks that type, then evaluates both children and returns null if either value is null. It
 * converts values by parsing their ToString text into the numeric type chosen, and returns the
 * result boxed. The static tables map symbols to operators and operators to priority numbers for
 * callers that build trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Expression.fp_api;


namespace Expression.fp_impl
{
    /// <summary>
    /// 二元运算表达式，如2+1，a-b，3*(1+2)<3等
    /// </summary>
    public class BinaryExpression : ExpressionTree
    {
        /// <summary>
        /// 运算符
        /// </summary>
        public enum BinaryOperator
        {
            /// <summary>
            /// Not is stored as a binary operator: Evaluate negates only the left value, though the
            /// right value must still be non-null.
            /// </summary>
            Add, Subtract, Multiply, Divide, Modulo, Power,
            LT, LT_EQ, EQ, GT_EQ, GT, NEQ, And, Or, Not,
        }

        /// <summary>
        /// Symbol-to-operator table shared by all instances, used by the string constructor and
        /// IsOperatorValid; keys must match exactly.
        /// </summary>
        private static Dictionary<string, BinaryOperator> _opDic;

        /// <summary>
        /// Operator fixed at construction; nothing in this class changes it.
        /// </summary>
        private BinaryOperator _op;

        /// <summary>
        /// Priority number per operator; every operator except Not has an entry, so GetPriority is
        /// safe for any stored _op.
        /// </summary>
        private static Dictionary<BinaryOperator, int> _priority;

        /// <summary>
        /// Starts false, and only SetSeal changes it, one way; Clone does not carry it over.
        /// </summary>
        private bool _isSealed;

        //为Expression/Variable添加表达式类型属性，方便判断
        public Type ExpType { get; set; }


        //左右子树
        private ExpressionTree _left
        {
            get;
            set;
        }

        private ExpressionTree _right
        {
            get;
            set;
        }

        //设置运算符字典和优先级
        static BinaryExpression()
        {
            // Runs once, before any member is first used, so both tables are filled before any
            // lookup.
            _opDic = new Dictionary<string, BinaryOperator>();
            _priority = new Dictionary<BinaryOperator, int>();

            _opDic.Add("+" , BinaryOperator.Add);
            _opDic.Add("-" , BinaryOperator.Subtract);
            _opDic.Add("*" , BinaryOperator.Multiply);
            _opDic.Add("/" , BinaryOperator.Divide);
            _opDic.Add("%" , BinaryOperator.Modulo);
            // Two spellings give the same operator, so "2**3" and "2^3" both mean Power.
            _opDic.Add("**", BinaryOperator.Power);
            _opDic.Add("^" , BinaryOperator.Power);


            _opDic.Add("<" , BinaryOperator.LT);
            _opDic.Add("<=", BinaryOperator.LT_EQ);
            _opDic.Add("==", BinaryOperator.EQ);
            _opDic.Add(">=", BinaryOperator.GT_EQ);
            _opDic.Add(">" , BinaryOperator.GT);
            _opDic.Add("!=", BinaryOperator.NEQ);


            _opDic.Add("&&", BinaryOperator.And);
            _opDic.Add("||", BinaryOperator.Or);
            // The ASCII and the full-width exclamation mark both map to Not.
            _opDic.Add("!" , BinaryOperator.Not);
            _opDic.Add("！" , BinaryOperator.Not);


            // Operators of one group share a value: * / % are all 4 and + - are both 5; Not has
            // the smallest value and And/Or the largest.
            _priority.Add(BinaryOperator.Not     ,   2);
            _priority.Add(BinaryOperator.Power   ,   3);

            _priority.Add(BinaryOperator.Multiply,   4);
            _priority.Add(BinaryOperator.Divide  ,   4);
            _priority.Add(BinaryOperator.Modulo  ,   4);

            _priority.Add(BinaryOperator.Add     ,   5);
            _priority.Add(BinaryOperator.Subtract,   5);

            _priority.Add(BinaryOperator.LT      ,   6);
            _priority.Add(BinaryOperator.LT_EQ   ,   6);
            _priority.Add(BinaryOperator.EQ      ,   6);
            _priority.Add(BinaryOperator.GT_EQ   ,   6);
            _priority.Add(BinaryOperator.GT      ,   6);
            _priority.Add(BinaryOperator.NEQ     ,   6);

            _priority.Add(BinaryOperator.And     ,   7);
            _priority.Add(BinaryOperator.Or      ,   7);
        }


        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="left_exp">左子树表达式</param>
        /// <param name="right_exp">右子树表达式</param>
        /// <param name="op">运算符</param>
        public BinaryExpression(ExpressionTree left_exp, ExpressionTree right_exp, BinaryOperator op)
        {
            // The type is computed from the children's current ExpType, so both children must be
            // non-null here.
            _left = left_exp;
            _right = right_exp;
            _op = op;
            ExpType = ResultAutoType(left_exp , right_exp , op);
        }

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="left_exp">左子树表达式</param>
        /// <param name="right_exp">右子树表达式</param>
        /// <param name="op">字符串运算符</param>
        public BinaryExpression(ExpressionTree left_exp, ExpressionTree right_exp, string op)
        {
            _left = left_exp;
            _right = right_exp;
            // An unknown symbol throws KeyNotFoundException; IsOperatorValid can check the text
            // first.
            _op = _opDic[op];
            ExpType = ResultAutoType(left_exp, right_exp, _op);
        }

        /// <summary>
        /// 根据运算符的不同，返回相应的XXXX类型
        /// </summary>
        /// <param name="left">左子树</param>
        /// <param name="right">右子树</param>
        /// <param name="op">运算符</param>
        /// <returns></returns>
        private Type ResultAutoType(ExpressionTree left, ExpressionTree right, BinaryOperator op)
        {
            //根据不同的运算类型，返回适配的类型
            if (op == BinaryOperator.Add)
            {
                //当对字符串操作时，不论另一个是什么类型，都返回string类型，如果有布尔运算的话就返回null及布尔返回null
                if (left.ExpType == typeof(string) || right.ExpType == typeof(string))
                {
                    // Tests run in this order, so string beats bool, bool beats double and double
                    // beats float: 1 + "a" gives string, true + 1 gives null and 2 + 1.5 gives
                    // double. Operators not matched by any branch (And, Or, Not) always get bool.
                    return typeof(string);
                }
                else if (left.ExpType == typeof(bool) || right.ExpType == typeof(bool))
                {
                    // A null type marks an invalid node, and Evaluate returns null for it.
                    return null;
                }
                else if (left.ExpType == typeof(double) || right.ExpType == typeof(double))
                {
                    return typeof(double);
                }
                else if (left.ExpType == typeof(float) || right.ExpType == typeof(float) || left.ExpType == typeof(System.Single) || right.ExpType == typeof(System.Single))
                {
                    return typeof(float);
                }
                else
                {
                    // Reached when neither side is string, bool, double or float, e.g. int + int.
                    return typeof(int);
                }
            }
            else if (op == BinaryOperator.Divide || op == BinaryOperator.Multiply || op == BinaryOperator.Modulo || op == BinaryOperator.Power || op == BinaryOperator.Subtract)
            {
                //当不是求加操作时，其他请求操作不能操作string类型或者bool类型
                if (left.ExpType == typeof(string) || right.ExpType == typeof(string) || left.ExpType == typeof(bool) || right.ExpType == typeof(bool))
                {
                    // For - * / % and Power, either side being string or bool makes the node
                    // invalid, e.g. "a" * 2 gives null.
                    return null;
                }
                else if (left.ExpType == typeof(double) || right.ExpType == typeof(double))
                {
                    // The wider type wins: int * double gives double and int - float gives float.
                    return typeof(double);
                }
                else if (left.ExpType == typeof(float) || right.ExpType == typeof(float) || left.ExpType == typeof(System.Single) || right.ExpType == typeof(System.Single))
                {
                    return typeof(float);
                }
                else
                {
                    return typeof(int);
                }
            }
            //当请求操作为< ，<= ，>= ，> 时，两个值只能是数字，返回bool，如果存在bool，string，返回null
            else if (op == BinaryOperator.LT || op == BinaryOperator.LT_EQ || op == BinaryOperator.GT_EQ || op == BinaryOperator.GT)
            {
                if (left.ExpType == typeof(string) || right.ExpType == typeof(string) || left.ExpType == typeof(bool) || right.ExpType == typeof(bool))
                {
                    // Ordering comparisons reject text and bool; any numeric mix, such as int <
                    // double, gives bool.
                    return null;
                }
                else
                {
                    return typeof(bool);
                }
            }
            //当请求操作为！= ，== 时，两个值类型需相同，如果不相同返回null
            else if (op == BinaryOperator.NEQ || op == BinaryOperator.EQ)
            {
                // Declared types must match exactly, so an int compared with a double gives null
                // even for 1 == 1.0.
                if (left.ExpType != right.ExpType)
                {
                    return null;
                }
                else
                {
                    return typeof(bool);
                }
            }
            //布尔操作的话可任意的两个使得其返回的值类型都为bool类型，其他的转化为bool操作执行布尔运算
            return typeof(bool);
        }

        /// <summary>
        /// 根据操作类型和左右子树的值执行相应操作
        /// </summary>
        /// <returns>运算后的正确表达式的解析计算得到的值</returns>
        public object Evaluate()
        {
            // This is the type from construction, from a child setter or from the last
            // evaluation.
            if (ExpType == null)
            {
                return null;
            }
            // The test is for the exact class, so subclasses of FunctionExpression are skipped; a
            // child that matches is evaluated here and again below.
            if (_left.GetType() == typeof(FunctionExpression))
            {
                _left.Evaluate();
            }
            if (_right.GetType() == typeof(FunctionExpression))
            {
                _right.Evaluate();
            }
            // Children's ExpType is read after those calls, so the result type follows the
            // children's current state rather than the one at construction.
            ExpType = ResultAutoType(_left, _right, _op);
            if (ExpType == null)
            {
                return null;
            }
            var left_value = _left.Evaluate();
            var right_value = _right.Evaluate();
            // A null from either side, such as an empty constant, makes the whole node null.
            if (left_value == null || right_value == null)
            {
                return null;
            }
            //根据不同的操作符来执行表达式运算
            if (_op == BinaryOperator.Add)
            {
                if (ExpType == typeof(string))
                {
                    // Concatenates the text forms: "a" + 1 gives "a1".
                    return left_value.ToString() + right_value.ToString();
                }
                else if (ExpType == typeof(double))
                {
                    // Each side goes through its text form, e.g. int 2 and double 1.5 become
                    // Double.Parse("2") + Double.Parse("1.5") = 3.5.
                    return Double.Parse(left_value.ToString()) + Double.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(left_value.ToString()) + float.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(System.Single))
                {
                    return Single.Parse(left_value.ToString()) + Single.Parse(right_value.ToString());
                }
                else
                {
                    return Int32.Parse(left_value.ToString()) + Int32.Parse(right_value.ToString());
                }
            }
            else if (_op == BinaryOperator.Subtract)
            {
                if (ExpType == typeof(double))
                {
                    return Double.Parse(left_value.ToString()) - Double.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(left_value.ToString()) - float.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(System.Single))
                {
                    return Single.Parse(left_value.ToString()) - Single.Parse(right_value.ToString());
                }
                else
                {
                    return Int32.Parse(left_value.ToString()) - Int32.Parse(right_value.ToString());
                }
            }
            else if (_op == BinaryOperator.Multiply)
            {
                if (ExpType == typeof(double))
                {
                    return Double.Parse(left_value.ToString()) * Double.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(left_value.ToString()) * float.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(System.Single))
                {
                    return Single.Parse(left_value.ToString()) * Single.Parse(right_value.ToString());
                }
                else
                {
                    return Int32.Parse(left_value.ToString()) * Int32.Parse(right_value.ToString());
                }
            }
            else if (_op == BinaryOperator.Divide)
            {
                if (ExpType == typeof(double))
                {
                    return Double.Parse(left_value.ToString()) / Double.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(left_value.ToString()) / float.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(System.Single))
                {
                    return Single.Parse(left_value.ToString()) / Single.Parse(right_value.ToString());
                }
                else
                {
                    // Integer division truncates toward zero, 7 / 2 gives 3, and a zero divisor
                    // throws DivideByZeroException; double division by zero instead yields
                    // infinity or NaN.
                    return Int32.Parse(left_value.ToString()) / Int32.Parse(right_value.ToString());
                }
            }
            else if (_op == BinaryOperator.Modulo)
            {
                if (ExpType == typeof(double))
                {
                    return Double.Parse(left_value.ToString()) % Double.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(left_value.ToString()) % float.Parse(right_value.ToString());
                }
                else if (ExpType == typeof(System.Single))
                {
                    return Single.Parse(left_value.ToString()) % Single.Parse(right_value.ToString());
                }
                else
                {
                    // The sign of an integer remainder follows the dividend: -7 % 3 gives -1.
                    return Int32.Parse(left_value.ToString()) % Int32.Parse(right_value.ToString());
                }
            }
            else if (_op == BinaryOperator.Power)
            {
                if (ExpType == typeof(double))
                {
                    // Power is always computed in double and then cast, so in the int branch 2 ^
                    // 10 gives 1024, while 2 ^ -1 gives 0.5, truncated to 0.
                    return Math.Pow(Double.Parse(left_value.ToString()), Double.Parse(right_value.ToString()));
                }
                else if (ExpType == typeof(float))
                {
                    return (float)Math.Pow(Double.Parse(left_value.ToString()), Double.Parse(right_value.ToString()));
                }
                else if (ExpType == typeof(System.Single))
                {
                    return (float)Math.Pow(Double.Parse(left_value.ToString()), Double.Parse(right_value.ToString()));
                }
                else
                {
                    return (int)Math.Pow(Double.Parse(left_value.ToString()), Double.Parse(right_value.ToString()));
                }
            }
            else if (_op == BinaryOperator.And)
            {
                // Both values were already computed above, so And and Or never skip the right
                // side.
                var left_bool_value = _GetBoolen(left_value);
                var right_bool_value = _GetBoolen(right_value);
                return left_bool_value && right_bool_value;
            }
            else if (_op == BinaryOperator.Or)
            {
                var left_bool_value = _GetBoolen(left_value);
                var right_bool_value = _GetBoolen(right_value);
                return left_bool_value || right_bool_value;
            }
            else if (_op == BinaryOperator.LT)
            {
                // Every ordering comparison is done in double, so int 3 < float 2.5 gives false.
                return Double.Parse(left_value.ToString()) < Double.Parse(right_value.ToString());
            }
            else if (_op == BinaryOperator.LT_EQ)
            {
                return Double.Parse(left_value.ToString()) <= Double.Parse(right_value.ToString());
            }
            else if (_op == BinaryOperator.GT_EQ)
            {
                return Double.Parse(left_value.ToString()) >= Double.Parse(right_value.ToString());
            }
            else if (_op == BinaryOperator.GT)
            {
                return Double.Parse(left_value.ToString()) > Double.Parse(right_value.ToString());
            }
            else if (_op == BinaryOperator.EQ)
            {
                // Uses the boxed values' Equals, which also checks the runtime type: boxed int 1
                // against boxed double 1.0 gives false.
                return left_value.Equals(right_value);
            }
            else if (_op == BinaryOperator.NEQ)
            {
                // Inverse of the Equals test above; only Not reaches past this branch.
                return !left_value.Equals(right_value);
            }
            //默认操作，布尔，取反
            return !_GetBoolen(left_value);
        }

        /// <summary>
        /// 根据值类型返回对应的布尔值
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>对应的布尔值</returns>
        private bool _GetBoolen(object value)
        {
            // Numbers are true when non-zero: 0.0 gives false, 3.2 gives true.
            if (value.GetType() == typeof(double))
            {
                if (double.Parse(value.ToString()) == 0.0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (value.GetType() == typeof(float) || value.GetType() == typeof(System.Single))
            {
                // float and System.Single are the same type, so this one test covers both names.
                if (float.Parse(value.ToString()) == 0.0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (value.GetType() == typeof(int))
            {
                if (Int32.Parse(value.ToString()) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (value.GetType() == typeof(string))
            {
                // Only the empty string is false; "0" and "false" are both true here.
                if (value.ToString() == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            // Reached for bool and any other type; Boolean.Parse accepts "True" or "False" in any
            // case and throws FormatException for other text.
            return Boolean.Parse(value.ToString());
        }


        /// <summary>
        /// 设置左子树
        /// </summary>
        /// <param name="left_exp">左子树表达式</param>
        public void SetLeftExp(ExpressionTree left_exp)
        {
            // The setters infer ExpType again, so a node rejected at construction is typed from
            // its new children.
            _left = left_exp;
            ExpType = ResultAutoType(_left, _right, _op);
        }

        /// <summary>
        /// 设置右子树
        /// </summary>
        /// <param name="right_exp">右子树表达式</param>
        public void SetRightExp(ExpressionTree right_exp)
        {
            _right = right_exp;
            ExpType = ResultAutoType(_left, _right, _op);
        }

        /// <summary>
        /// 获取运算符
        /// </summary>
        /// <returns>运算符</returns>
        public BinaryOperator GetOp()
        {
            return _op;
        }

        /// <summary>
        /// 获取左子树
        /// </summary>
        /// <returns>左子树表达式</returns>
        public ExpressionTree GetLeftExp()
        {
            return _left;
        }

        /// <summary>
        /// 获取右子树
        /// </summary>
        /// <returns>右子树表达式</returns>
        public ExpressionTree GetRightExp()
        {
            return _right;
        }

        /// <summary>
        /// 判断传入的操作符是不是二元运算符
        /// </summary>
        /// <param name="op">操作符</param>
        /// <returns>即是/否</returns>
        public bool IsOperatorValid(string op)
        {
            // Exact key lookup, so "**", "^" and both exclamation marks count, but a padded symbol
            // such as " +" does not.
            if (_opDic.ContainsKey(op))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 返回是否结束标志
        /// </summary>
        /// <returns>是/否表达式结束</returns>
        public bool IsSealed()
        {
            return _isSealed;
        }

        /// <summary>
        /// 设置表达式结束标志
        /// </summary>
        public void SetSeal()
        {
            // Nothing in this class clears the flag again.
            _isSealed = true;
        }

        /// <summary>
        /// 获取表达式的优先级
        /// </summary>
        /// <returns>优先级</returns>
        public int GetPriority()
        {
            // Value for this node's own operator, e.g. 4 for Multiply.
            return _priority[_op];
        }

        /// <summary>
        /// 获取传入运算符的优先级
        /// </summary>
        /// <param name="op">二元运算符</param>
        /// <returns>优先级</returns>
        public int GetPriority(BinaryExpression.BinaryOperator op)
        {
            // Reads only the static table, so the answer does not depend on this node; Not and
            // every other operator have an entry.
            return _priority[op];
        }

        /// <summary>
        /// 通过调用左右子树的ToString方法和运算符，得到该二元表达式的字符表达
        /// </summary>
        /// <returns>表达式的字符表达</returns>
        public override string ToString()
        {
            // Fully parenthesised and uses enum names, e.g. "( a Add 2 )"; the text is for display
            // and does not use the input symbols.
            return "( " + _left.ToString() + " " + _op.ToString() + " " + _right.ToString() + " )";
        }

        /// <summary>
        /// 递归创建二元表达式
        /// </summary>
        /// <returns>创建的二元表达式</returns>
        public ExpressionTree Clone()
        {
            // Builds through the enum constructor, so the copy's type is recomputed from the
            // cloned children and the copy starts unsealed.
            return new BinaryExpression(_left.Clone(), _right.Clone(), _op);
        }
    }
}
