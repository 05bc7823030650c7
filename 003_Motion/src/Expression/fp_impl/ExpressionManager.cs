/*
 * Static manager holding one shared scope of typed variables, a table of named parsed formulas, an
 * error list and two inverse index maps between formulas and the names they use. Create and change
 * calls clear Errors first, then record failures there and return false, so Errors reflects only
 * the last such call. Formulas are parsed by ExpressionParsing against the shared scope and stored
 * as trees; GetValue evaluates a formula on each call. The index maps are filled only through
 * VarExpRelation, and the Associated methods walk them transitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Expression.fp_api;

namespace Expression.fp_impl
{
    /// <summary>
    /// 表达式管理类
    /// </summary>
    public class ExpressionManager
    {
        //变量空间
        private static Scope _scope;
        //表达式变量集合
        private static Dictionary<string, ExpressionTree> _expressionVariable;
        //errors袋
        public static List<ParseError> Errors;

        //索引值与索引表达式的字典，主要是用来当变量改变时，找出与之相关的表达式
        private static Dictionary<string, List<string>> _varToExp;

        //表达式与索引项的字典，主要是用来当变量改变时，找出与之相关的表达式
        private static Dictionary<string, List<string>> _expToVar;

        //初始化各值字典，errors袋和变量空间
        static ExpressionManager()
        {
            // All state is static, so every caller in the process shares one scope and one set of
            // formulas.
            Errors = new List<ParseError>();
            _scope = Scope.Create();
            _expressionVariable = new Dictionary<string, ExpressionTree>();
            _varToExp = new Dictionary<string, List<string>>();
            _expToVar = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// 清除所有变量，公式，error等，不轻易使用
        /// </summary>
        public static void Clear()
        {
            // Replaces the scope with a fresh one instead of emptying it, and wipes formulas,
            // errors and both index maps.
            _scope = Scope.Create();
            _expressionVariable.Clear();
            Errors.Clear();

            _varToExp.Clear();
            _expToVar.Clear();
        }

        /// <summary>
        /// 创建变量
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="type">变量类型</param>
        /// <param name="value">变量值</param>
        /// <returns>是/否创建成功</returns>
        public static bool CreateVariable(string name_id, Type type, object value)
        {
            // Earlier errors are discarded at the start of the call.
            Errors.Clear();
            // Variables and formulas share one namespace, so a variable cannot reuse a formula's
            // name, nor a formula a variable's.
            if (IsCreated(name_id))
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), "变量：" + name_id + "，类型：" + type + "，该变量已创建，请勿重复创建！"));
                return false;
            }
            _scope.SetVariable(name_id, type, value);
            return true;
        }

        /// <summary>
        /// 创建变量
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="type">变量类型</param>
        /// <param name="value">变量值</param>
        /// <returns>是/否创建成功</returns>
        public static bool CreateVariable(string name_id, string type, object value)
        {
            Errors.Clear();
            // An unknown type name fails here, before the name is checked.
            Type var_type = _GetVariableType(type);
            if (var_type == null)
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), "变量：" + name_id + "，类型：" + type + "，该类型不存在！"));
                return false;
            }
            return CreateVariable(name_id, var_type, value);
        }

        /// <summary>
        /// 通过字符转化为对应的类型
        /// </summary>
        /// <param name="type">字符类型</param>
        /// <returns>适应的类型</returns>
        private static Type _GetVariableType(string type)
        {
            // Trimmed and case-insensitive: " Int " gives int, but "integer" gives null.
            if (type.Trim().ToLower() == "string")
            {
                return typeof(string);
            }
            else if (type.Trim().ToLower() == "float")
            {
                return typeof(float);
            }
            else if (type.Trim().ToLower() == "double")
            {
                return typeof(double);
            }
            else if (type.Trim().ToLower() == "bool")
            {
                return typeof(bool);
            }
            else if (type.Trim().ToLower() == "int")
            {
                return typeof(int);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 创建新表达式
        /// </summary>
        /// <param name="name_id">表达式名</param>
        /// <param name="expression_str">表达式</param>
        /// <returns>是/否创建成功</returns>
        public static bool CreateExpression(string name_id, string expression_str)
        {
            Errors.Clear();
            if (IsCreated(name_id))
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), "表达式名：" + name_id + "，表达式：" + expression_str + "，该表达式已定义，请勿重复定义！"));
                return false;
            }
            // Parse errors are read from ExpressionParsing's own list and copied, and the formula
            // is stored only when that list is empty.
            ExpressionTree expression = ExpressionParsing.Parsing( name_id, expression_str , _scope );
            if (ExpressionParsing.Errors.Count > 0)
            {
                Errors.AddRange(ExpressionParsing.Errors);
                return false;
            }
            _expressionVariable.Add(name_id, expression);
            return true;
        }

        /// <summary>
        /// 是否已经创建
        /// </summary>
        /// <param name="name_id">变量名，表达式名</param>
        /// <returns>即是/否已经创建</returns>
        public static bool IsCreated(string name_id)
        {
            // Looks in the variable scope first, then in the formulas.
            if (_scope.IsCreated(name_id))
            {
                return true;
            }
            if (_expressionVariable.ContainsKey(name_id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 该变量名是否已经创建
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <returns>即是/否已经创建</returns>
        public static bool IsCreatedVariable(string name_id)
        {
            if (_scope.IsCreated(name_id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 表达式名是否已经创建
        /// </summary>
        /// <param name="name_id">表达式名</param>
        /// <returns>即是/否已经创建</returns>
        public static bool IsCreatedExpression(string name_id)
        {
            if (_expressionVariable.ContainsKey(name_id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取变量的值，或公式的计算后的值
        /// </summary>
        /// <param name="name_id">变量名，表达式名</param>
        /// <returns>变量的值，或公式的计算后的值</returns>
        public static object GetValue(string name_id)
        {
            // Returns a variable's stored value, or evaluates the formula afresh; null means an
            // unknown name or a formula that evaluated to null.
            if (IsCreated(name_id))
            {
                if (IsCreatedVariable(name_id))
                {
                    return _scope.Find(name_id).GetValue();
                }
                return _expressionVariable[name_id].Evaluate();
            }
            return null;
        }

        /// <summary>
        /// 获取当前值的类型
        /// </summary>
        /// <param name="name_id">变量名，表达式名</param>
        /// <returns>将要返回值的类型</returns>
        public static Type GetCurrentType(string name_id)
        {
            // For a formula this is the type from its last computation; evaluating a
            // BinaryExpression recomputes it, so the value can change after GetValue.
            if (IsCreated(name_id))
            {
                if (IsCreatedVariable(name_id))
                {
                    return _scope.Find(name_id).ExpType;
                }
                return _expressionVariable[name_id].ExpType;
            }
            return null;
        }

        /// <summary>
        /// 获取表达式
        /// </summary>
        /// <param name="name_id">表达式名</param>
        /// <returns>表达式</returns>
        public static ExpressionTree GetExpression(string name_id)
        {
            if (_expressionVariable.ContainsKey(name_id))
            {
                return _expressionVariable[name_id];
            }
            return null;
        }

        /// <summary>
        /// 获得变量
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <returns>变量</returns>
        public static Variable GetVariable(string name_id)
        {
            if (IsCreatedVariable(name_id))
            {
                return _scope.Find(name_id);
            }
            return null;
        }

        /// <summary>
        /// 变量值更改
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="value">变量值</param>
        /// <returns>是/否修改成功</returns>
        public static bool ChangeValue(string name_id, object value)
        {
            // Only existing variables can be assigned; the value goes to the scope unchecked here,
            // and no formula is touched.
            Errors.Clear();
            if (IsCreatedVariable(name_id))
            {
                _scope.SetValue(name_id, value);
                return true;
            }
            Errors.Add(ParseError.Error(new NameLocation(name_id), "变量名：" + name_id + "，该变量未定义，不能赋值！"));
            return false;
        }

        /// <summary>
        /// 表达式改变
        /// </summary>
        /// <param name="name_id">表达式名</param>
        /// <param name="expression_str">表达式</param>
        /// <returns>是/否修改成功</returns>
        public static bool ChangeExpression(string name_id, string expression_str)
        {
            Errors.Clear();
            if (!IsCreatedExpression(name_id))
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), "公式名：" + name_id + "，该公式未定义，不能改变公式！"));
                return false;
            }
            List<string> old_vars = _expToVar.ContainsKey(name_id) ? new List<string>(_expToVar[name_id]) : new List<string>();
            // Removes this formula's index entries before the new text is parsed.
            _DeleteVarExpRelation(name_id);
            ExpressionTree expression = ExpressionParsing.Parsing(name_id, expression_str , _scope);
            if (ExpressionParsing.Errors.Count > 0)
            {
                Errors.AddRange(ExpressionParsing.Errors);
                _DeleteVarExpRelation(name_id);
                foreach (string var_name in old_vars)
                {
                    VarExpRelation(name_id, var_name);
                }
                return false;
            }
            _expressionVariable[name_id] = expression;
            return true;
        }

        /// <summary>
        /// 创建变量与表达式索引 表达式与变量索引
        /// </summary>
        /// <param name="exp_name">表达式名</param>
        /// <param name="var_name">变量名</param>
        public static void VarExpRelation(string exp_name, string var_name)
        {
            // Fills both directions together, so every name in a formula's list also has a key in
            // _varToExp; repeated calls append duplicates.
            if (_varToExp.ContainsKey(var_name))
            {
                _varToExp[var_name].Add(exp_name);
            }
            else
            {
                _varToExp.Add(var_name, new List<string> { exp_name });
            }
            if (_expToVar.ContainsKey(exp_name))
            {
                _expToVar[exp_name].Add(var_name);
            }
            else
            {
                _expToVar.Add(exp_name, new List<string> { var_name });
            }
        }

        /// <summary>
        /// 删除变量与表达式索引 表达式与变量索引
        /// </summary>
        /// <param name="exp_name">表达式名</param>
        private static void _DeleteVarExpRelation(string exp_name)
        {
            // Relies on the paired keys from VarExpRelation; List.Remove drops one occurrence, and
            // the formula's key stays with an empty list.
            if (_expToVar.ContainsKey(exp_name))
            {
                for (int index = 0; index < _expToVar[exp_name].Count; index++ )
                {
                    if (_varToExp[_expToVar[exp_name][index]].Contains(exp_name))
                    {
                        _varToExp[_expToVar[exp_name][index]].Remove(exp_name);
                    }
                }
                _expToVar[exp_name].Clear();
            }
        }

        /// <summary>
        /// 获取变量关联的所有表达式
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <returns>关联的所有表达式名</returns>
        public static List<string> AssociatedExpression(string name_id)
        {
            // An unindexed name gives an empty list rather than null.
            if (_varToExp.ContainsKey(name_id))
            {
                var associated_exp = new List<string>();
                _AssociatedExpRecursion(associated_exp, name_id);
                return associated_exp;
            }
            return new List<string>();
        }

        /// <summary>
        /// 递归查找相关的表达式
        /// </summary>
        /// <param name="associated_exp">存储查找到的表达式的容器</param>
        /// <param name="name_id">变量名</param>
        private static void _AssociatedExpRecursion(List<string> associated_exp, string name_id)
        {
            // A formula name can itself be a key in _varToExp, so dependents are followed
            // transitively: with a used by f1 and f1 used by f2, asking for a gives [f1, f2].
            for( int index = 0; index < _varToExp[name_id].Count; index++ )
            {
                if (!associated_exp.Contains(_varToExp[name_id][index]))
                {
                    associated_exp.Add(_varToExp[name_id][index]);
                }
                if (_varToExp.ContainsKey(_varToExp[name_id][index]))
                {
                    _AssociatedExpRecursion(associated_exp, _varToExp[name_id][index]);
                }
            }
        }

        /// <summary>
        /// 获取表达式关联的所有变量
        /// </summary>
        /// <param name="name_id">表达式名</param>
        /// <returns>关联的所有变量名</returns>
        public static List<string> AssociatedSubVariable(string name_id)
        {
            // Both checks must pass: the name must be a stored formula and have index entries.
            if (IsCreatedExpression(name_id) && _expToVar.ContainsKey(name_id))
            {
                var associated_sub_var = new List<string>();
                _AssociatedSubVarRecursion(associated_sub_var, name_id);
                return associated_sub_var;
            }
            return new List<string>();
        }


        /// <summary>
        /// 递归查找相关的变量
        /// </summary>
        /// <param name="associated_sub_var">存储查找到的变量的容器</param>
        /// <param name="name_id">表达式名</param>
        private static void _AssociatedSubVarRecursion(List<string> associated_sub_var, string name_id)
        {
            // Walks downward the same way: if f2 uses f1 and f1 uses a, asking for f2 gives [f1,
            // a], a mix of formula and variable names.
            for (int index = 0; index < _expToVar[name_id].Count; index++)
            {
                if (!associated_sub_var.Contains(_expToVar[name_id][index]))
                {
                    associated_sub_var.Add(_expToVar[name_id][index]);
                }
                if (_expToVar.ContainsKey(_expToVar[name_id][index]))
                {
                    _AssociatedSubVarRecursion(associated_sub_var, _expToVar[name_id][index]);
                }
            }
        }
    }
}
