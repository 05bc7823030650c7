/*
 * Represents one operator node of a formula tree: it holds a left child, a right child, an
 * operator and a result type inferred from the children's ExpType. Construction resolves the
 * operator, infers the type with ResultAutoType and, if the pair is rejected, logs an error and
 * leaves ExpType null. Evaluate infers the type again from the current children, evaluates both
 * children, then dispatches on the operator. It converts each operand by parsing its ToString text
 * into the inferred type. The symbol table and the priority table are static, filled once by the
 * static constructor and shared by every node.
 */
using Expression.api;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Expression.impl
{
    public class BinaryExpression : ExpressionTree
    {
        /// <summary>
        /// Inferred result type, or null when the operand types are rejected. Evaluate overwrites
        /// it on every call that gets past its null check.
        /// </summary>
        public Type ExpType { get; set; }

        /// <summary>
        /// Not also belongs to this enum. As a node it reads only its right operand.
        /// </summary>
        public enum BinaryOperator
        {
            Add, // +
            Subtract, // -
            Multiply, // *
            Divide, // /
            Modulo, // %
            Power, // **, ^

            LT, // <
            LT_EQ, // <=
            EQ, // ==
            GT_EQ, // >=
            GT, // >
            NEQ, // !=

            And, // &&
            Or, // ||
            Not, // !
        }

        /// <summary>
        /// Maps operator symbols to operators. Power has two spellings, and Not has both an ASCII
        /// and a full-width one.
        /// </summary>
        private static Dictionary<string, BinaryOperator> _opDic = new Dictionary<string, BinaryOperator>();

        public static Dictionary<string, BinaryOperator> OpDic
        {
            get { return _opDic; }
        }

        private ExpressionTree _left { get; set; }
        private ExpressionTree _right { get; set; }

        private BinaryOperator _op;

        /// <summary>
        /// Rank of each operator. Lower values go to operators that conventionally bind tighter,
        /// from Not at 2 to And and Or at 7. Every operator has an entry, so both GetPriority
        /// overloads always find one.
        /// </summary>
        private static Dictionary<BinaryOperator, int> _priority = new Dictionary<BinaryOperator, int>();

        /// <summary>
        /// Set by SetSeal and never cleared. This class only reports it through IsSealed, and Clone
        /// does not carry it over.
        /// </summary>
        private bool _isSealed = false;

        /// <summary>
        /// Runs once, before the tables are first used. Dictionary.Add throws on a repeated key, so
        /// each symbol and each operator can appear only once here.
        /// </summary>
        static BinaryExpression()
        {
            // 运算
            _opDic.Add("+", BinaryOperator.Add);
            _opDic.Add("-", BinaryOperator.Subtract);
            _opDic.Add("*", BinaryOperator.Multiply);
            _opDic.Add("/", BinaryOperator.Divide);
            _opDic.Add("%", BinaryOperator.Modulo);
            _opDic.Add("**", BinaryOperator.Power);
            _opDic.Add("^", BinaryOperator.Power);

            // 比较
            _opDic.Add("<", BinaryOperator.LT);
            _opDic.Add("<=", BinaryOperator.LT_EQ);
            _opDic.Add("==", BinaryOperator.EQ);
            _opDic.Add(">=", BinaryOperator.GT_EQ);
            _opDic.Add(">", BinaryOperator.GT);
            _opDic.Add("!=", BinaryOperator.NEQ);

            // 逻辑
            _opDic.Add("&&", BinaryOperator.And);
            _opDic.Add("||", BinaryOperator.Or);
            _opDic.Add("!", BinaryOperator.Not);
            _opDic.Add("！", BinaryOperator.Not);

            _priority.Add(BinaryOperator.Not, 2);
            _priority.Add(BinaryOperator.Power, 3);
            _priority.Add(BinaryOperator.Multiply, 4);
            _priority.Add(BinaryOperator.Divide, 4);
            _priority.Add(BinaryOperator.Modulo, 4);
            _priority.Add(BinaryOperator.Add, 5);
            _priority.Add(BinaryOperator.Subtract, 5);
            _priority.Add(BinaryOperator.LT, 6);
            _priority.Add(BinaryOperator.LT_EQ, 6);
            _priority.Add(BinaryOperator.EQ, 6);
            _priority.Add(BinaryOperator.GT_EQ, 6);
            _priority.Add(BinaryOperator.GT, 6);
            _priority.Add(BinaryOperator.NEQ, 6);
            _priority.Add(BinaryOperator.And, 7);
            _priority.Add(BinaryOperator.Or, 7);
        }

        /// <summary>
        /// 二元运算
        /// </summary>
        /// <param name="left_exp"></param>
        /// <param name="right_exp"></param>
        /// <param name="op"></param>
        public BinaryExpression(ExpressionTree left_exp, ExpressionTree right_exp, BinaryOperator op)
        {
            _left = left_exp;
            _right = right_exp;
            _op = op;
            // A rejected pair does not throw. The node is still built, the error is logged and
            // ExpType stays null, which makes Evaluate return null.
            ExpType = ResultAutoType(left_exp, right_exp, op);
            if (ExpType == null)
            {
                Debug.LogError("公式两边类型不匹配，左侧类型：" + left_exp.ExpType + "，右侧类型：" + right_exp.ExpType + "，计算类型：" + op);
            }
        }

        public BinaryExpression(ExpressionTree left_exp, ExpressionTree right_exp, string op)
        {
            _left = left_exp;
            _right = right_exp;
            // Indexing throws KeyNotFoundException for a symbol that is not in the table.
            // IsOperatorValid can check the symbol first.
            _op = _opDic[op];
            ExpType = ResultAutoType(left_exp, right_exp, _op);
            if (ExpType == null)
            {
                Debug.LogError("公式两边类型不匹配，左侧类型：" + left_exp.ExpType + "，右侧类型：" + right_exp.ExpType + "，计算类型：" + op);
            }
        }

        /// <summary>
        /// Picks the result type from the children's ExpType alone, case by case on the operator,
        /// and returns null when the combination is rejected. Within each case the first matching
        /// check wins, so the order of the branches sets the promotion rules.
        /// </summary>
        private Type ResultAutoType(ExpressionTree left, ExpressionTree right, BinaryOperator op)
        {
            if (op == BinaryOperator.Add)
            {
                // A string on either side turns + into concatenation, whatever is on the other
                // side. For example, 3 and "a" give the string "3a".
                if (left.ExpType == typeof(string) || right.ExpType == typeof(string))
                {
                    return typeof(string);
                }
                else if (left.ExpType == typeof(bool) || right.ExpType == typeof(bool))
                {
                    return null;
                }
                else if (left.ExpType == typeof(Vector3) || right.ExpType == typeof(Vector3) || left.ExpType == typeof(Vector2) || right.ExpType == typeof(Vector2))
                {
                    return left.ExpType == right.ExpType ? left.ExpType : null;
                }
                else if (left.ExpType == typeof(double) || right.ExpType == typeof(double))
                {
                    return typeof(double);
                }
                else if (left.ExpType == typeof(float) || right.ExpType == typeof(float) || left.ExpType == typeof(float) || right.ExpType == typeof(float))
                {
                    return typeof(float);
                }
                else if(left.ExpType == typeof(Vector3) || right.ExpType == typeof(Vector3))
                {
                    return typeof(Vector3);
                }
                else if (left.ExpType == typeof(Vector2) || right.ExpType == typeof(Vector2))
                {
                    return typeof(Vector2);
                }

                // Reached when neither side is string, bool, double, float or a vector, for
                // example int + int.
                return typeof(int);
            }
            else if (op == BinaryOperator.Subtract ||
                     op == BinaryOperator.Multiply ||
                     op == BinaryOperator.Divide ||
                     op == BinaryOperator.Modulo ||
                     op == BinaryOperator.Power)
            {
                // Text and booleans take part in no arithmetic other than concatenation with +.
                if (left.ExpType == typeof(string) || right.ExpType == typeof(string) || left.ExpType == typeof(bool) || right.ExpType == typeof(bool))
                {
                    return null;
                }

                // Two vectors of the same kind are accepted only for subtraction here.
                if (left.ExpType == typeof(Vector3) &&
                    right.ExpType == typeof(Vector3) &&
                    op == BinaryOperator.Subtract)
                {
                    return typeof(Vector3);
                }

                if (left.ExpType == typeof(Vector2) &&
                    right.ExpType == typeof(Vector2) &&
                    op == BinaryOperator.Subtract)
                {
                    return typeof(Vector2);
                }


                // An int or float scalar times a Vector3, in either order, gives a Vector3. A
                // double scalar does not match this check.
                if ((left.ExpType == typeof(int) || left.ExpType == typeof(float)) &&
                    (right.ExpType == typeof(Vector3) && op == BinaryOperator.Multiply) ||
                    (left.ExpType == typeof(Vector3) && op == BinaryOperator.Multiply && (right.ExpType == typeof(int) || right.ExpType == typeof(float))))
                {
                    return typeof(Vector3);
                }

                if ((left.ExpType == typeof(int) || left.ExpType == typeof(float)) &&
                    (right.ExpType == typeof(Vector2) && op == BinaryOperator.Multiply) ||
                    (left.ExpType == typeof(Vector2) && op == BinaryOperator.Multiply && (right.ExpType == typeof(int) || right.ExpType == typeof(float))))
                {
                    return typeof(Vector2);
                }

                // Only vector / scalar is accepted, not scalar / vector.
                if (left.ExpType == typeof(Vector3) && op == BinaryOperator.Divide)
                {
                    if (right.ExpType == typeof(int) || right.ExpType == typeof(float))
                    {
                        return typeof(Vector3);
                    }
                }

                if (left.ExpType == typeof(Vector2) && op == BinaryOperator.Divide)
                {
                    if (right.ExpType == typeof(int) || right.ExpType == typeof(float))
                    {
                        return typeof(Vector2);
                    }
                }

                // Every other combination that involves a vector is rejected, for example Vector3
                // % 2 or Vector2 * Vector2.
                if (left.ExpType == typeof(Vector2) ||
                    left.ExpType == typeof(Vector3) ||
                    right.ExpType == typeof(Vector2) ||
                    right.ExpType == typeof(Vector3))
                {
                    return null;
                }

                // Uses the same promotion as +, so int ^ int stays int.
                if (left.ExpType == typeof(double) || right.ExpType == typeof(double))
                {
                    return typeof(double);
                }
                else if (left.ExpType == typeof(float) || right.ExpType == typeof(float) || left.ExpType == typeof(float) || right.ExpType == typeof(float))
                {
                    return typeof(float);
                }

                return typeof(int);
            }
            else if (op == BinaryOperator.LT ||
                     op == BinaryOperator.LT_EQ ||
                     op == BinaryOperator.GT_EQ ||
                     op == BinaryOperator.GT)
            {
                // Ordering compares numbers only, so any string, bool or vector side is rejected.
                if (left.ExpType == typeof(string) || right.ExpType == typeof(string) || left.ExpType == typeof(bool) || right.ExpType == typeof(bool) ||
                    left.ExpType == typeof(Vector2) || left.ExpType == typeof(Vector3) || right.ExpType == typeof(Vector2) || right.ExpType == typeof(Vector3))
                {
                    return null;
                }
                else
                {
                    return typeof(bool);
                }
            }
            else if (op == BinaryOperator.NEQ ||
                     op == BinaryOperator.EQ)
            {
                // Equality needs identical types, so comparing an int with a double is rejected
                // rather than promoted.
                if (left.ExpType != right.ExpType)
                {
                    return null;
                }
                return typeof(bool);
            }
            else if (op == BinaryOperator.Not)
            {
                // For Not, only the right child's type is checked.
                if (right.ExpType != typeof(bool))
                {
                    return null;
                }
                return typeof(bool);
            }

            // And and Or end here. Their operand types are not checked, and GetBoolen converts the
            // operands at evaluation.
            return typeof(bool);
        }




        /// <summary>
        /// Returns a boxed value of ExpType, or null when the node is rejected or a child yields
        /// null.
        /// </summary>
        public object Evaluate()
        {
            // This check uses the type from the last inference, made at construction, by a child
            // setter or by the previous Evaluate.
            if(ExpType == null)
            {
                return null;
            }

            // Function children are evaluated once here, before the type is inferred again, and
            // once more below for their value. ResultAutoType therefore reads their ExpType as it
            // stands after a call.
            if(_left.GetType() == typeof(FunctionExpression))
            {
                _left.Evaluate();
            }

            if (_right.GetType() == typeof(FunctionExpression))
            {
                _right.Evaluate();
            }
            // Inferred again from the current children, so a child swapped in through SetLeftExp
            // or SetRightExp is typed here.
            ExpType = ResultAutoType(_left, _right, _op);
            if (ExpType == null)
            {
                return null;
            }
            object l_value = _left.Evaluate();
            object r_value = _right.Evaluate();
            // Both values must be non-null, even for Not, which uses only the right value.
            if (l_value == null || r_value == null)
            {
                return null;
            }

            if (_op == BinaryOperator.Add)
            {
                if (ExpType == typeof(string))
                {
                    // Concatenation uses each value's ToString text, so numbers print in their
                    // default format.
                    return l_value.ToString() + r_value.ToString();
                }
                else if (ExpType == typeof(double))
                {
                    // Operands are converted by parsing their text. For example, an int 3 and a
                    // float 1.5 in a float node give float.Parse("3") + float.Parse("1.5"), which
                    // is 4.5.
                    return double.Parse(l_value.ToString()) + double.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) + float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) + float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(Vector3))
                {
                    return (Vector3)l_value + (Vector3)r_value;
                }
                else if (ExpType == typeof(Vector2))
                {
                    return (Vector2)l_value + (Vector2)r_value;
                }

                // Integer fallback: each side's text is parsed with int.Parse.
                return int.Parse(l_value.ToString()) + int.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.Subtract)
            {
                if (ExpType == typeof(double))
                {
                    return double.Parse(l_value.ToString()) - double.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) - float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) - float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(Vector3))
                {
                    return (Vector3)l_value - (Vector3)r_value;
                }
                else if (ExpType == typeof(Vector2))
                {
                    return (Vector2)l_value - (Vector2)r_value;
                }

                return int.Parse(l_value.ToString()) - int.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.Multiply)
            {
                if (ExpType == typeof(double))
                {
                    return double.Parse(l_value.ToString()) * double.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) * float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) * float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(Vector3))
                {
                    // The runtime type of each value shows which side is the scalar, and that
                    // scalar is widened to float. For example, 2 * (1,0,0) gives (2,0,0).
                    if (l_value.GetType() == typeof(int) || l_value.GetType() == typeof(float))
                    {
                        return float.Parse(l_value.ToString()) * (Vector3)r_value;
                    }

                    if (r_value.GetType() == typeof(int) || r_value.GetType() == typeof(float))
                    {
                        return float.Parse(r_value.ToString()) * (Vector3)l_value;
                    }

                    return null;
                }
                else if (ExpType == typeof(Vector2))
                {
                    if (l_value.GetType() == typeof(int) || l_value.GetType() == typeof(float))
                    {
                        return float.Parse(l_value.ToString()) * (Vector2)r_value;
                    }

                    if (r_value.GetType() == typeof(int) || r_value.GetType() == typeof(float))
                    {
                        return float.Parse(r_value.ToString()) * (Vector2)l_value;
                    }

                    return null;
                }

                return int.Parse(l_value.ToString()) * int.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.Divide)
            {
                if (ExpType == typeof(double))
                {
                    return double.Parse(l_value.ToString()) / double.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) / float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) / float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(Vector3))
                {
                    // Each component is divided by the scalar, so (4,2,0) / 2 gives (2,1,0).
                    if (r_value.GetType() == typeof(int) || r_value.GetType() == typeof(float))
                    {
                        return (Vector3)l_value / float.Parse(r_value.ToString());
                    }

                    return null;
                }
                else if (ExpType == typeof(Vector2))
                {
                    if (r_value.GetType() == typeof(int) || r_value.GetType() == typeof(float))
                    {
                        return (Vector2)l_value / float.Parse(r_value.ToString());
                    }

                    return null;
                }

                // Integer division truncates toward zero, so 7 / 2 gives 3, and a zero divisor
                // throws DivideByZeroException.
                return int.Parse(l_value.ToString()) / int.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.Modulo)
            {
                if (ExpType == typeof(double))
                {
                    return double.Parse(l_value.ToString()) % double.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) % float.Parse(r_value.ToString());
                }
                else if (ExpType == typeof(float))
                {
                    return float.Parse(l_value.ToString()) % float.Parse(r_value.ToString());
                }

                // The sign follows the left operand, so -7 % 3 gives -1. A zero divisor throws
                // here too.
                return int.Parse(l_value.ToString()) % int.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.Power)
            {
                // Power always goes through Math.Pow on doubles and casts the result back to the
                // node's type.
                if (ExpType == typeof(double))
                {
                    return Math.Pow(double.Parse(l_value.ToString()), double.Parse(r_value.ToString()));
                }
                else if (ExpType == typeof(float))
                {
                    return (float)Math.Pow(double.Parse(l_value.ToString()), double.Parse(r_value.ToString()));
                }
                else if (ExpType == typeof(float))
                {
                    return (float)Math.Pow(double.Parse(l_value.ToString()), double.Parse(r_value.ToString()));
                }

                // The cast to int truncates, so 2 ^ 10 gives 1024 but 2 ^ -1 gives 0.
                return (int)Math.Pow(double.Parse(l_value.ToString()), double.Parse(r_value.ToString()));
            }
            else if (_op == BinaryOperator.And)
            {
                // The right child has already been evaluated above, so its work is done whatever
                // the left value is. Here a false left value alone decides the result.
                bool l_res = GetBoolen(l_value);
                bool r_res = GetBoolen(r_value);
                if (l_res == false)
                {
                    return false;
                }
                return r_res;
            }
            else if (_op == BinaryOperator.Or)
            {
                bool l_res = GetBoolen(l_value);
                bool r_res = GetBoolen(r_value);
                // A true left value alone decides the result; otherwise the right value's
                // truthiness is returned.
                if (l_res == true)
                {
                    return true;
                }
                return r_res;
            }
            else if (_op == BinaryOperator.LT)
            {
                // Ordering parses both sides as double, so an int and a float compare by value: 2
                // < 2.5 is true.
                return double.Parse(l_value.ToString()) < double.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.LT_EQ)
            {
                return double.Parse(l_value.ToString()) <= double.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.GT_EQ)
            {
                return double.Parse(l_value.ToString()) >= double.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.GT)
            {
                return double.Parse(l_value.ToString()) > double.Parse(r_value.ToString());
            }
            else if (_op == BinaryOperator.EQ)
            {
                // Equals on boxed values compares both runtime type and value, so an int 1 does
                // not equal a float 1.
                return l_value.Equals(r_value);
            }
            else if (_op == BinaryOperator.NEQ)
            {
                return !l_value.Equals(r_value);
            }
            else if (_op == BinaryOperator.Not)
            {
                // The right value's text must read as a boolean ("True" or "False", in any case),
                // otherwise bool.Parse throws FormatException.
                return !bool.Parse(r_value.ToString());
            }

            bool res = GetBoolen(l_value);
            return !res;
        }

        /// <summary>
        /// Works out truthiness from the runtime type. Numbers equal to zero and the empty string
        /// are false, and any other number or string is true. For example, 0.0 gives false, and "0"
        /// gives true because it is a non-empty string.
        /// </summary>
        private bool GetBoolen(object value)
        {
            if (value.GetType() == typeof(double))
            {
                if (double.Parse(value.ToString()) == 0)
                {
                    return false;
                }
                return true;
            }
            else if (value.GetType() == typeof(float) || value.GetType() == typeof(float))
            {
                if (float.Parse(value.ToString()) == 0)
                {
                    return false;
                }
                return true;
            }
            else if (value.GetType() == typeof(int))
            {
                if (int.Parse(value.ToString()) == 0)
                {
                    return false;
                }
                return true;
            }
            else if (value.GetType() == typeof(string))
            {
                if (value.ToString() == "")
                {
                    return false;
                }
                return true;
            }
            else
            {
                // Falls back to parsing the text. A bool reads back through its "True" or "False"
                // text, while a value such as a vector throws FormatException.
                return bool.Parse(value.ToString());
            }
        }

        /// <summary>
        /// Replaces a child and infers ExpType again, so a node rejected at construction is typed
        /// from its new children.
        /// </summary>
        public void SetLeftExp(ExpressionTree left_exp)
        {
            _left = left_exp;
            ExpType = ResultAutoType(_left, _right, _op);
        }

        public void SetRightExp(ExpressionTree right_exp)
        {
            _right = right_exp;
            ExpType = ResultAutoType(_left, _right, _op);
        }

        public BinaryOperator GetOp()
        {
            return _op;
        }

        public ExpressionTree GetLeftExp()
        {
            return _left;
        }

        public ExpressionTree GetRightExp()
        {
            return _right;
        }

        /// <summary>
        /// Checks a symbol against the shared static table, so the result does not depend on this
        /// instance.
        /// </summary>
        public bool IsOperatorValid(string op)
        {
            if (_opDic.ContainsKey(op))
            {
                return true;
            }
            return false;
        }

        public bool IsSealed()
        {
            return _isSealed;
        }

        public void SetSeal()
        {
            _isSealed = true;
        }

        /// <summary>
        /// Rank of this node's operator, read from the shared table.
        /// </summary>
        public int GetPriority()
        {
            return _priority[_op];
        }

        public int GetPriority(BinaryOperator op)
        {
            return _priority[op];
        }

        /// <summary>
        /// Prints enum names rather than symbols, for example ( 1 Add 2 ).
        /// </summary>
        public override string ToString()
        {
            return "( " + _left.ToString() + " " + _op.ToString() + " " + _right.ToString() + " )";
        }

        /// <summary>
        /// Clones both children and rebuilds through the enum constructor. The type is inferred
        /// again, a rejected pair logs its error again, and the clone starts unsealed.
        /// </summary>
        public ExpressionTree Clone()
        {
            return new BinaryExpression(_left.Clone(), _right.Clone(), _op);
        }
    }
}
