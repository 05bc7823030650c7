/*
 * Keeps one process-wide registry of named plain variables and parsed formula trees, held in
 * static state that a static constructor prepares before first use. Variables live in a shared
 * Scope and formulas in a name-to-tree map, and the two kinds share one name space because each
 * create call checks both. Create and change calls clear the public Errors list first and leave
 * their failure messages there, so a caller reads it right after a false return. Two mirrored maps
 * record which formulas read which names, and the lookup methods walk them recursively to collect
 * every formula a change reaches, or every input a formula rests on.
 */
using System;
using System.Collections.Generic;
using Expression.api;

namespace Expression.impl
{
    /// <summary>
    /// 表达式变量管理器：统一管理表达式变量
    /// 1. 创建：1）创建变量  2）创建表达式
    /// 2. 改变：1）改变变量值  2）改变表达式
    /// </summary>
    public class ExpressionManager
    {
        //语法域
        private static Scope _scope;
        //声明的表达式变量（直接维护表达式变量，随用随取，直接计算当前值）
        private static Dictionary<string, ExpressionTree> _expressionVariable;
        //语法错误信息
        public static List<ParseError> Errors = new List<ParseError>();
        //与之关联的表达式
        private static Dictionary<string, List<string>> _varToExp;
        //表达式关联的自变量
        private static Dictionary<string, List<string>> _expToVar;
        //创建该公式的工程名（方便确定引用公式的工程域）
        internal static string _projectName = "__WORLD__";
        
        /// <summary>
        /// Runs once before any static member is used, so every public method can assume the scope
        /// and the three maps already exist.
        /// </summary>
        static ExpressionManager()
        {
            // This same scope instance is passed to every parse in CreateExpression and
            // ChangeExpression.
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
            _scope = Scope.Create();
            _expressionVariable.Clear();
            Errors.Clear();
            _varToExp.Clear();
            _expToVar.Clear();
        }

        /// <summary>
        /// 创建数据类型变量
        /// </summary>
        /// <param name="name_id">变量名称</param>
        /// <param name="type">变量类型</param>
        /// <param name="value">变量值</param>
        /// <returns></returns>
        public static bool CreateVariable(string name_id, Type type, object value)
        {
            // Clearing first means that, after this call, Errors reflects only this call's
            // outcome.
            Errors.Clear();
            // The check covers formula names too, so a variable can't take a name already held by
            // a formula.
            if (IsCreated(name_id))
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), "变量：" + name_id + "，类型：" + type + "，该变量已创建，请勿重复创建！"));
                return false;
            }
            _scope.SetVariable(name_id, type, value);
            return true;
        }

        /// <summary>
        /// 创建数据类型变量
        /// </summary>
        /// <param name="name_id"></param>
        /// <param name="type">类型名：string、float、double、bool、int</param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool CreateVariable(string name_id, string type, object value)
        {
            Errors.Clear();
            // Resolution trims spaces and ignores case, so " Float " maps to float; any name
            // outside the five listed gives null.
            Type data_type = GetVariableType(type);
            if (data_type == null)
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), "变量：" + name_id + "，类型：" + type + "，该类型不存在！"));
                return false;
            }
            // Delegates to the Type overload, which clears Errors again; nothing has been recorded
            // on this path yet, so nothing is lost.
            return CreateVariable(name_id, data_type, value);
        }

        /// <summary>
        /// 根据类型定义
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static Type GetVariableType(string type)
        {
            if (type.Trim().ToLower() == "string")
            {
                return typeof(string);
            }
            if (type.Trim().ToLower() == "float")
            {
                return typeof(float);
            }
            if (type.Trim().ToLower() == "double")
            {
                return typeof(double);
            }
            if (type.Trim().ToLower() == "bool")
            {
                return typeof(bool);
            }
            if (type.Trim().ToLower() == "int")
            {
                return typeof(int);
            }
            // Unknown names such as "long" fall through to null, which the caller turns into an
            // error entry.
            return null;
        }
        
        /// <summary>
        /// 创建表达式变量
        /// </summary>
        /// <param name="name_id">变量名称</param>
        /// <param name="expression_str">表达式内容</param>
        /// <returns></returns>
        public static bool CreateExpression(string name_id, string expression_str)
        {
            Errors.Clear();
            // Rejects names held by either a variable or a formula, which keeps each name pointing
            // at exactly one kind of entry.
            if (IsCreated(name_id))
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), "表达式名：" + name_id + "，表达式：" + expression_str + "，该表达式已定义，请勿重复定义！"));
                return false;
            }
            // The parser's own Errors list is checked below, not the returned tree, to decide
            // success.
            ExpressionTree tree = ExpressionParsing.Parsing(name_id, expression_str, _scope, _projectName);
            if (ExpressionParsing.Errors.Count > 0)
            {
                // Parser messages are copied into Errors so callers have one list to read, and the
                // failed tree is not stored.
                Errors.AddRange(ExpressionParsing.Errors);
                return false;
            }
            // Add cannot hit a duplicate key here because IsCreated already excluded this name
            // above.
            _expressionVariable.Add(name_id, tree);
            return true;
        }

        ///////////////////////////////////////////////////////////////////
        //获取数据

        /// <summary>
        /// 是否已经创建了变量或者表达式
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static bool IsCreated(string name_id)
        {
            // Variables are looked up in the scope and formulas in the map; a name counts as taken
            // if either holds it.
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
        /// 是否已经创建了变量
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static bool IsCreatedVariable(string name_id)
        {
            if (_scope.IsCreated(name_id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否已经创建了表达式
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static bool IsCreatedExpression(string name_id)
        {
            if (_expressionVariable.ContainsKey(name_id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取某一个变量值
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static object GetValue(string name_id)
        {
            // Variables are tried first; since creation keeps names unique across both kinds, the
            // order only decides which lookup runs.
            if (IsCreated(name_id))
            {
                if (IsCreatedVariable(name_id))
                {
                    return _scope.Find(name_id).GetValue();
                }
                // Evaluate is called on every request, and no result is stored here.
                return _expressionVariable[name_id].Evaluate();
            }
            // Unknown names give null rather than an error entry; Errors is not touched by
            // getters.
            return null;
        }

        /// <summary>
        ///  得到值时需要获取值的类型
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static Type GetCurrentType(string name_id)
        {
            // Uses the same lookup order as GetValue, giving the type that goes with the object
            // GetValue returns for the same name.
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
        /// 获取某一个表达式
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static ExpressionTree GetExpression(string name_id)
        {
            // Looks in formulas only, so a plain variable name gives null here.
            if (_expressionVariable.ContainsKey(name_id))
            {
                return _expressionVariable[name_id];
            }
            return null;
        }
        
        /// <summary>
        /// 获取某一个变量
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static Variable GetVariable(string name_id)
        {
            // Looks in the scope only, so a formula name gives null here.
            if (IsCreatedVariable(name_id))
            {
                return _scope.Find(name_id);
            }
            return null;
        }

        ///////////////////////////////////////////////////////////////////
        //改变数据

        /// <summary>
        /// 改变变量的值：变量未定义时记录错误并返回false
        /// </summary>
        /// <param name="name_id"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ChangeValue(string name_id, object value)
        {
            // Only plain variables can be assigned; a formula name fails here even though
            // IsCreated accepts it.
            Errors.Clear();
            if (IsCreatedVariable(name_id))
            {
                // The dependency maps are not touched; AssociatedExpression is the way to find
                // which formulas this variable reaches.
                _scope.SetValue(name_id, value);
                return true;
            }
            Errors.Add(ParseError.Error(new NameLocation(name_id), "变量名：" + name_id + "，该变量未定义，不能赋值！"));
            return false;
        }

        /// <summary>
        /// 改变表达式
        /// （1）变量值改变不影响表达式（2）变量引用关系不同，导致和该变量改变相关联的表达式的生存状态改变
        /// （3）表达式一改变，对应行程的依赖变量认识随即改变
        /// </summary>
        /// <param name="name_id"></param>
        /// <param name="expression_str"></param>
        /// <returns></returns>
        public static bool ChangeExpression(string name_id, string expression_str)
        {
            Errors.Clear();
            // Only an existing formula can be changed; new names must go through CreateExpression.
            if (IsCreatedExpression(name_id))
            {
                List<string> old_vars = _expToVar.ContainsKey(name_id) ? new List<string>(_expToVar[name_id]) : new List<string>();
                //首先将指向关系删除
                DeleteVarExpRelation(name_id);
                // The new text is parsed against the same scope and project name used at creation.
                ExpressionTree tree = ExpressionParsing.Parsing(name_id, expression_str, _scope, _projectName);
                if (ExpressionParsing.Errors.Count > 0)
                {
                    Errors.AddRange(ExpressionParsing.Errors);
                    DeleteVarExpRelation(name_id);
                    foreach (string var_name in old_vars)
                    {
                        VarExpRelation(name_id, var_name);
                    }
                    return false;
                }
                // The tree is replaced under the same key, so the name keeps its place in the map.
                _expressionVariable[name_id] = tree;
                return true;
            }
            Errors.Add(ParseError.Error(new NameLocation(name_id), "公式名：" + name_id + "，该公式未定义，不能改变公式！"));
            return false;
        }

        /// <summary>
        /// 记录表达式与自变量的依赖关系
        /// </summary>
        /// <param name="exp_name">表达式名</param>
        /// <param name="var_name">变量名</param>
        public static void VarExpRelation(string exp_name, string var_name)
        {
            //表达式指向于特定的变量
            if (_varToExp.ContainsKey(var_name))
            {
                // A name's first dependent creates its list; later dependents append to it.
                _varToExp[var_name].Add(exp_name);
            }
            else
            {
                _varToExp.Add(var_name, new List<string>() { exp_name });
            }

            //变量被表达式指向
            if(_expToVar.ContainsKey(exp_name))
            {
                // The reverse map lets DeleteVarExpRelation find every dependent list that names
                // this formula without scanning the whole forward map.
                _expToVar[exp_name].Add(var_name);
            }
            else
            {
                _expToVar.Add(exp_name, new List<string>(){var_name});
            }
        }

        /// <summary>
        /// 表达式依赖的自变量改变
        /// </summary>
        /// <param name="exp_name"></param>
        private static void DeleteVarExpRelation(string exp_name)
        {
            // A formula with no recorded inputs is left as it is.
            if (_expToVar.ContainsKey(exp_name))
            {
                for (int i = 0; i < _expToVar[exp_name].Count; i++)
                {
                    // For each recorded input, this formula's name is taken out of that input's
                    // list of dependents.
                    if (_varToExp[_expToVar[exp_name][i]].Contains(exp_name))
                    {
                        _varToExp[_expToVar[exp_name][i]].Remove(exp_name);
                    }
                }
                // The key stays with an empty list, so later lookups still find it but walk
                // nothing.
                _expToVar[exp_name].Clear();
            }
        }

        ///////////////////////////////////////////////////////////////////
        //变量连锁变化依赖

        /// <summary>
        /// 获取当前变量变化后引起的级联变化的表达式全集
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static List<string> AssociatedExpression(string name_id)
        {
            // A name with no recorded dependents returns a new empty list instead of running the
            // walk.
            if (_varToExp.ContainsKey(name_id))
            {
                List<string> associated_exp = new List<string>();
                // The same list is passed down through every recursion level, collecting the whole
                // set in one pass.
                AssociatedExpRecursion(associated_exp, name_id);
                return associated_exp;
            }
            return new List<string>();
        }

        /// <summary>
        /// 关联的变量用成递归的方式获取
        /// </summary>
        /// <param name="name_id"></param>
        private static void AssociatedExpRecursion(List<string> associated_exp, string name_id)
        {
            for (int i = 0; i < _varToExp[name_id].Count; i++)
            {
                // The Contains check keeps each formula once in the result even when it is reached
                // through several paths.
                if (!associated_exp.Contains(_varToExp[name_id][i]))
                {
                    associated_exp.Add(_varToExp[name_id][i]);
                }
                // A dependent formula that has dependents of its own is also a key here, so the
                // walk goes on past it; for example {a:[e1], e1:[e2]} gives [e1, e2] for "a".
                if (_varToExp.ContainsKey(_varToExp[name_id][i]))
                {
                    AssociatedExpRecursion(associated_exp, _varToExp[name_id][i]);
                }
            }
        }

        /// <summary>
        /// 获取依赖表达式的所有自变量
        /// </summary>
        /// <param name="name_id"></param>
        /// <returns></returns>
        public static List<string> AssociatedSubVariable(string name_id)
        {
            // The name must be a formula and have recorded inputs; a plain variable or a formula
            // with no links gives an empty list.
            if (IsCreatedExpression(name_id) && _expToVar.ContainsKey(name_id))
            {
                List<string> associated_sub_var = new List<string>();
                AssociatedSubVarRecursion(associated_sub_var, name_id);
                return associated_sub_var;
            }
            return new List<string>();
        }

        /// <summary>
        /// 获取依赖表达式变量的自变量
        /// </summary>
        /// <param name="name_id"></param>
        private static void AssociatedSubVarRecursion(List<string> associated_sub_var, string name_id)
        {
            for (int i = 0; i < _expToVar[name_id].Count; i++)
            {
                // Each input is listed once even if several formulas in the chain read it.
                if (!associated_sub_var.Contains(_expToVar[name_id][i]))
                {
                    associated_sub_var.Add(_expToVar[name_id][i]);
                }
                // An input that is itself a formula with inputs is expanded further; for example
                // {e2:[e1], e1:[a]} gives [e1, a] for "e2", listing both the intermediate formula
                // and the variable.
                if (_expToVar.ContainsKey(_expToVar[name_id][i]))
                {
                    AssociatedSubVarRecursion(associated_sub_var, _expToVar[name_id][i]);
                }
            }
        }
    }
}
