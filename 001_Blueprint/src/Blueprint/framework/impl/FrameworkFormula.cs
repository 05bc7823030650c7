/*
 * Keeps, for each project name, three separate stores: plain typed variables (Scope), object state
 * variables (StateScope) under the key "object.state", and parsed formula trees. Alongside them it
 * keeps two-way dependency maps between formulas and the names they use, and an optional
 * decimal-place count per name. Create methods always work on StateGlobalVar.ActiveProjectName,
 * while lookups, evaluation and changes take the project name as an argument. IsCreated gates all
 * creation: it checks a name against all three stores and adds empty stores for a project it has
 * not seen, and later indexing relies on that. Failures return false and leave their messages in
 * the shared Errors list, which each create or change call empties first.
 */
using System.Collections.Generic;
using System;
using Expression.impl;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 变量和公式管理器
    /// </summary>
    public class FrameworkFormula
    {
        /// <summary>
        /// 公式作用域集合<工程名，作用域>
        /// </summary>
        private static Dictionary<string, Scope> _scopeSet = null;
        /// <summary>
        /// 状态变量集合<工程名，状态变量集合>
        /// </summary>
        private static Dictionary<string, StateScope> _stateScopeSet = null;
        /// <summary>
        /// 公式集合<工程名，公式集合>
        /// </summary>
        private static Dictionary<string, Dictionary<string, Expression.api.ExpressionTree>> _expSet = null;
        /// <summary>
        /// 公式变量解析错误的伪堆栈
        /// </summary>
        public static List<ParseError> Errors = new List<ParseError>();
        /// <summary>
        /// 变量与公式的前向引用关系<工程名，<变量名，依赖变量的所有公式名>>
        /// </summary>
        private static Dictionary<string, Dictionary<string, List<string>>> _varToExp = null;
        /// <summary>
        /// 公式与变量的后向引用关系<工程名，<公式名，依赖变量名>>
        /// </summary>
        private static Dictionary<string, Dictionary<string, List<string>>> _expToVar = null;
        /// <summary>
        /// 公式的数值要求小数点后的位数<工程名，<公式名，位数>>
        /// </summary>
        private static Dictionary<string, Dictionary<string, int>> _decimalDigits = null;
        /// <summary>
        /// 公式的包名
        /// </summary>
        public static string PackageName = "";
        /// <summary>
        /// 变量值转换成可En分析的字符
        /// </summary>
        private static VariableToString _toString = new VariableToString();
        /// <summary>
        /// 静态初始化器
        /// </summary>
        static FrameworkFormula()
        {
            // All per-project maps start empty. A project gets its stores through IsCreated, its
            // digit map through AddDigits and its link maps through VarExpRelation.
            _scopeSet = new Dictionary<string, Scope>();
            _stateScopeSet = new Dictionary<string, StateScope>();
            _expSet = new Dictionary<string, Dictionary<string, Expression.api.ExpressionTree>>();
            _varToExp = new Dictionary<string, Dictionary<string, List<string>>>();
            _expToVar = new Dictionary<string, Dictionary<string, List<string>>>();
            _decimalDigits = new Dictionary<string, Dictionary<string, int>>();
            // Registers both Clear overloads. The compiler picks the overload whose parameters
            // match the delegate each registration method expects, so one clears every project and
            // the other clears a single project.
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        /// <summary>
        /// 创建变量
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="type">变量类型</param>
        /// <param name="value">变量初始值</param>
        /// <returns>True：创建成功，False：创建失败</returns>
        public static bool CreateVariable(string name_id, Type type, object value)
        {
            // Variables are always created in the active project, never in one passed by the
            // caller.
            string project_name = StateGlobalVar.ActiveProjectName;
            // Errors only holds the outcome of the latest create or change call, so callers must
            // read it before making the next such call.
            Errors.Clear();
            // 如果变量名已存在
            if (IsCreated(project_name, name_id))
            {
                // Names are unique across variables, formulas and state variables of one project,
                // so an existing formula or state variable with this name also blocks creation.
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目：" + project_name + "，变量：" + name_id + "，类型：" + type + "，该变量已创建，请勿重复创建！"));
                return false;
            }

            // Indexing does not throw here because IsCreated above has just added a Scope for a
            // project seen for the first time.
            _scopeSet[project_name].SetVariable(name_id, type, value);
            return true;
        }

        /// <summary>
        /// 创建变量
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="type">变量类型，如int，float，double，string，Transform，Vector3，bool</param>
        /// <param name="value">变量初始值</param>
        /// <returns>True：创建成功，False：创建失败</returns>
        public static bool CreateVariable(string name_id, string type, object value)
        {
            Errors.Clear();
            // 类型名转成类型
            Type varType = InputTypeConfig.InputTypeGet(type);
            // InputTypeGet maps a type name to a Type. A null result means the name is unknown,
            // and nothing is created.
            if (varType == null)
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "变量：" + name_id + "，类型：" + type + "，该类型不存在！"));
                return false;
            }
            // The Type overload clears Errors again and then runs the duplicate check, so an
            // unknown type is reported before any name clash is looked for.
            return CreateVariable(name_id, varType, value);
        }

        /// <summary>
        /// 创建公式
        /// </summary>
        /// <param name="name_id">公式名</param>
        /// <param name="expression_str">公式字符串</param>
        /// <returns>True：创建成功，False：创建失败</returns>
        public static bool CreateExpression(string name_id, string expression_str)
        {
            // An empty package name is passed on, which also resets the shared PackageName.
            return CreateExpression(name_id, expression_str, "");
        }

        /// <summary>
        /// 创建公式
        /// </summary>
        /// <param name="name_id">公式名</param>
        /// <param name="expression_str">公式字符串</param>
        /// <param name="package_name">公式包名</param>
        /// <returns>True：创建成功，False：创建失败</returns>
        public static bool CreateExpression(string name_id, string expression_str, string package_name)
        {
            // Like variables, formulas are always created in the active project.
            string project_name = StateGlobalVar.ActiveProjectName;
            // 去掉公式中的$符号
            expression_str = expression_str.Replace("$", "");
            // PackageName is shared state. It is set before parsing and stays set after return, so
            // it holds the package of the most recent CreateExpression call until Clear runs.
            PackageName = package_name;
            Errors.Clear();
            // 如果公式名已创建
            if (IsCreated(project_name, name_id))
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目名：" + project_name + "，表达式名：" + name_id + "，表达式：" + expression_str + "，该表达式已定义，请勿重复定义！"));
                return false;
            }
            // 解析公式
            Expression.api.ExpressionTree tree = ExpressionParsing.Parsing(name_id, expression_str, _scopeSet[project_name], project_name);

            // The parser keeps its own error list. Any entry in it means the tree is discarded and
            // nothing is stored, and the parser's messages are copied into Errors.
            if (ExpressionParsing.Errors.Count > 0)
            {
                Errors.AddRange(ExpressionParsing.Errors);
                return false;
            }
            // 把公式添加进集合
            _expSet[project_name].Add(name_id, tree);
            return true;
        }

        /// <summary>
        /// 创建状态变量
        /// </summary>
        /// <param name="object_id">物体ID</param>
        /// <param name="state_id">状态ID</param>
        /// <param name="type">状态变量类型</param>
        /// <param name="value">状态变量初始值</param>
        /// <returns>是否成功创建状态变量</returns>
        public static bool CreateStateVariable(string object_id, string state_id, Type type, object value)
        {
            string project_name = StateGlobalVar.ActiveProjectName;
            // State variables share the name space of the other stores under the joined key. For
            // example, object "door" and state "open" give "door.open", which would also clash
            // with a plain variable of that exact name.
            string name_id = object_id + "." + state_id;
            Errors.Clear();
            // 如果变量名已存在
            if (IsCreated(project_name, name_id))
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目：" + project_name + "，变量：" + name_id + "，类型：" + type + "，该变量已创建，请勿重复创建！"));
                return false;
            }

            // The two parts are passed separately. IsCreated above guarantees that the StateScope
            // for this project exists.
            _stateScopeSet[project_name].SetVariable(object_id, state_id, type, value);
            return true;
        }

        /// <summary>
        /// 创建状态变量
        /// </summary>
        /// <param name="object_id">物体ID</param>
        /// <param name="state_id">状态ID</param>
        /// <param name="type">库状态变量类型</param>
        /// <param name="value_str">库状态变量的字符串形式</param>
        /// <returns>是否成功创建状态变量</returns>
        public static bool CreateStateVariable(string object_id, string state_id, string type, string value_str)
        {
            // Here the joined name only serves as the error location; the Type overload builds it
            // again for the duplicate check.
            string name_id = object_id + "." + state_id;
            
            Errors.Clear();
            Type varType = InputTypeConfig.InputTypeGet(type);
            object value = null;
            if (varType == null)
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目名：" + StateGlobalVar.ActiveProjectName + "，变量：" + name_id + "，类型：" + type + "，该类型不存在！"));
                return false;
            }
            // is_right starts true and error starts empty. InitValueGet may change both through
            // ref, and a false is_right stops creation with error appended to the message.
            bool is_right = true;
            string error = "";
            value = InputTypeConfig.InitValueGet(varType, value_str, ref is_right, ref error);
            if (!is_right)
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目名：" + StateGlobalVar.ActiveProjectName + "，变量：" + name_id + "，类型：" + type + "，" + error));
                return false;
            }

            // The Type overload runs only after both the type and the value have converted, and it
            // then checks for name clashes.
            return CreateStateVariable(object_id, state_id, varType, value);

        }

        /// <summary>
        /// 判断某个变量名或公式名是否已定义
        /// </summary>
        /// <param name="name_id">变量名或公式名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>True：已定义，False：未定义</returns>
        public static bool IsCreated(string project_name, string name_id)
        {
            // Checks the stores in order (variables, then formulas, then state variables) and
            // returns at the first hit. For an unknown project each branch adds an empty store, so
            // even a query that returns false leaves the project registered in all three maps.
            // Create methods depend on this before they index the maps.
            if (_scopeSet.ContainsKey(project_name))
            {
                if (_scopeSet[project_name].IsCreated(name_id))
                {
                    return true;
                }
            }
            else
            {
                _scopeSet.Add(project_name, Scope.Create());
            }
            if (_expSet.ContainsKey(project_name))
            {
                if (_expSet[project_name].ContainsKey(name_id))
                {
                    return true;
                }
            }
            else
            {
                _expSet.Add(project_name, new Dictionary<string, Expression.api.ExpressionTree>());
            }
            if (_stateScopeSet.ContainsKey(project_name))
            {
                if (_stateScopeSet[project_name].IsCreated(name_id))
                {
                    return true;
                }
            }
            else
            {
                _stateScopeSet.Add(project_name, StateScope.CreateInstance());
            }
            return false;
        }

        /// <summary>
        /// 判断某个变量名是否已定义
        /// </summary>
        /// <param name="name_id">变量名或公式名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>True：已定义，False：未定义</returns>
        public static bool IsCreatedVariable(string project_name, string name_id)
        {
            // Unlike IsCreated, the three single-store checks change nothing and simply return
            // false for an unknown project.
            if (_scopeSet.ContainsKey(project_name))
            {
                if (_scopeSet[project_name].IsCreated(name_id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断某个公式名是否已定义
        /// </summary>
        /// <param name="name_id">变量名或公式名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>True：已定义，False：未定义</returns>
        public static bool IsCreatedExpression(string project_name, string name_id)
        {
            if (_expSet.ContainsKey(project_name))
            {
                if (_expSet[project_name].ContainsKey(name_id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断某个状态变量是否已定义
        /// </summary>
        /// <param name="name_id">状态变量名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>True：已定义，False：未定义</returns>
        public static bool IsCreatedStateVariable(string project_name, string name_id)
        {
            if (_stateScopeSet.ContainsKey(project_name))
            {
                if (_stateScopeSet[project_name].IsCreated(name_id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取变量或公式的计算结果
        /// </summary>
        /// <param name="name_id">变量名或者公式名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>计算好的结果</returns>
        public static object GetValue(string project_name, string name_id)
        {
            // An unknown name gives null. Otherwise the value comes from the first store that
            // holds the name; the formula store is the remaining case because IsCreated has
            // already matched one of the three.
            if (IsCreated(project_name, name_id))
            {
                object value = null;
                Type type = null;
                if (IsCreatedVariable(project_name, name_id))
                {
                    value = _scopeSet[project_name].Find(name_id).GetValue();
                    type = _scopeSet[project_name].Find(name_id).ExpType;
                }
                else if (IsCreatedStateVariable(project_name, name_id))
                {
                    // type stays null for state variables, so the decimal rounding below never
                    // applies to them.
                    value = _stateScopeSet[project_name].Find(name_id).GetValue();
                }
                else
                {
                    // A formula is evaluated through its tree on every call to GetValue.
                    value = _expSet[project_name][name_id].Evaluate();
                    type = _expSet[project_name][name_id].ExpType;
                }
                // Rounding applies only when AddDigits stored a count for this name and the type
                // is float or double. The value is formatted with DigitsString and parsed back:
                // float 3.14159 with 2 digits gives format "0.00", text "3.14" and value 3.14.
                // Both steps use the current culture.
                if (_decimalDigits.ContainsKey(project_name))
                {
                    if (_decimalDigits[project_name].ContainsKey(name_id))
                    {
                        if (type == typeof(float) || type == typeof(double))
                        {
                            if (value != null)
                            {
                                if (type == typeof(float))
                                {
                                    try
                                    {
                                        string str = ((float)value).ToString(DigitsString(_decimalDigits[project_name][name_id]));
                                        value = float.Parse(str);
                                    }
                                    catch
                                    {
                                        // If the cast or the text round trip throws, the unrounded
                                        // value is returned.
                                        return value;
                                    }
                                }
                                else if (type == typeof(double))
                                {
                                    try
                                    {
                                        string str = ((double)value).ToString(DigitsString(_decimalDigits[project_name][name_id]));
                                        value = double.Parse(str);
                                    }
                                    catch
                                    {
                                        return value;
                                    }
                                }
                            }
                            
                        }
                    }
                }
                return value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取变量或公式的计算结果的字符串形式
        /// </summary>
        /// <param name="name_id">变量名或者公式名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>计算好的字符串结果</returns>
        public static string GetValueToString(string project_name, string name_id)
        {
            // Uses the same lookup as GetValue, but an unknown name yields the text "null" instead
            // of a null reference.
            if (IsCreated(project_name, name_id))
            {
                object value = null;
                Type type = null;
                if (IsCreatedVariable(project_name, name_id))
                {
                    value = _scopeSet[project_name].Find(name_id).GetValue();
                    type = _scopeSet[project_name].Find(name_id).ExpType;
                }
                else if (IsCreatedStateVariable(project_name, name_id))
                {
                    value = _stateScopeSet[project_name].Find(name_id).GetValue();
                }
                else
                {
                    value = _expSet[project_name][name_id].Evaluate();
                    type = _expSet[project_name][name_id].ExpType;
                }
                // For a float or double name with a stored count, the formatted text is returned
                // directly; for example, 1.5 with 3 digits gives "1.500". All other cases fall
                // through to the null check and VariableToString below.
                string value_string = "";
                if (_decimalDigits.ContainsKey(project_name))
                {
                    if (_decimalDigits[project_name].ContainsKey(name_id))
                    {
                        if (type == typeof(float) || type == typeof(double))
                        {
                            if (value != null)
                            {
                                if (type == typeof(float))
                                {
                                    try
                                    {
                                        value_string = ((float)value).ToString(DigitsString(_decimalDigits[project_name][name_id]));
                                    }
                                    catch
                                    {
                                        // If formatting throws, the plain ToString text is used
                                        // instead.
                                        value_string = value.ToString();
                                    }
                                    return value_string;
                                }
                                else if (type == typeof(double))
                                {
                                    try
                                    {
                                        value_string = ((double)value).ToString(DigitsString(_decimalDigits[project_name][name_id]));
                                    }
                                    catch
                                    {
                                        value_string = value.ToString();
                                    }
                                    return value_string;
                                }
                            }
                        }
                    }
                }
                // A null value becomes the literal text "null". Otherwise VariableToString builds
                // the text from type and value, and type is null for state variables.
                if (value == null)
                {
                    value_string = "null";
                }
                else
                {
                    value_string = _toString.GetString(type, value);
                }
                return value_string;
            }
            else
            {
                return "null";
            }
        }

        /// <summary>
        /// 返回数字转换成字符串形式的格式
        /// </summary>
        /// <param name="digit">小数位数</param>
        /// <returns>代表转成字符串的格式</returns>
        private static string DigitsString(int digit)
        {
            // Builds a custom numeric format with a fixed number of decimal places: 0 gives "0", 1
            // gives "0.0", and 3 gives "0." plus three zeros, i.e. "0.000". The 1 case matches
            // what the loop would build. A negative count gives the empty format, though AddDigits
            // never stores one.
            string digits_string = "";
            if (digit == 0)
            {
                digits_string = "0";
            }
            else if (digit == 1)
            {
                digits_string = "0.0";
            }
            else if (digit > 1)
            {
                digits_string = "0.";
                for (int i = 0; i < digit; ++i)
                {
                    digits_string += "0";
                }
            }
            else
            {
                digits_string = "";
            }
            return digits_string;
        }

        /// <summary>
        /// 添加小数点位数
        /// </summary>
        /// <param name="name">有公式的名字</param>
        /// <param name="digits">公式的小数点位数</param>
        public static void AddDigits(string project_name, string name, int digits)
        {
            // Empty names and negative counts are ignored. The first count stored for a name wins,
            // and later calls for the same name leave it unchanged. The name is not checked
            // against the stores, so a count can be set before its variable or formula exists.
            if (name != "" && digits >= 0)
            {
                if (_decimalDigits.ContainsKey(project_name))
                {
                    if (!_decimalDigits[project_name].ContainsKey(name))
                    {
                        _decimalDigits[project_name].Add(name, digits);
                    }
                }
                else
                {
                    // A project seen here for the first time gets its own digit map.
                    _decimalDigits.Add(project_name, new Dictionary<string, int>());
                    _decimalDigits[project_name].Add(name, digits);
                }
            }
        }

        /// <summary>
        /// 获取变量或公式的类型
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>返回类型</returns>
        public static Type GetCurrentType(string project_name, string name_id)
        {
            // Uses the same store order as GetValue, but here state variables report their
            // ExpType. Unknown names give null.
            if (IsCreated(project_name, name_id))
            {
                if (IsCreatedVariable(project_name, name_id))
                {
                    return _scopeSet[project_name].Find(name_id).ExpType;
                }
                else if (IsCreatedStateVariable(project_name, name_id))
                {
                    return _stateScopeSet[project_name].Find(name_id).ExpType;
                }
                else
                {
                    return _expSet[project_name][name_id].ExpType;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取公式对象
        /// </summary>
        /// <param name="project_name">工程名</param>
        /// <param name="name_id">公式名</param>
        /// <returns>公式对象</returns>
        public static Expression.api.ExpressionTree GetExpression(string project_name, string name_id)
        {
            // Reads only the formula store and changes nothing. It returns null when the project
            // or the name is missing.
            if (_expSet.ContainsKey(project_name))
            {
                if (_expSet[project_name].ContainsKey(name_id))
                {
                    return _expSet[project_name][name_id];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取变量
        /// </summary>
        /// <param name="name_id">获取变量ID</param>
        /// <param name="project_name">工程名</param>
        /// <returns>变量</returns>
        public static Variable GetVariable(string project_name, string name_id)
        {
            // Plain variables only; a formula or state variable with this name gives null.
            if (IsCreatedVariable(project_name, name_id))
            {
                return _scopeSet[project_name].Find(name_id);
            }
            return null;
        }

        /// <summary>
        /// 获取状态变量对象
        /// </summary>
        /// <param name="name_id">状态变量ID</param>
        /// <param name="project_name">工程名</param>
        /// <returns>状态变量对象</returns>
        public static StateVariable GetStateVariable(string project_name, string name_id)
        {
            if (IsCreatedStateVariable(project_name, name_id))
            {
                return _stateScopeSet[project_name].Find(name_id);
            }
            return null;
        }

        /// <summary>
        /// 按两部分获取状态变量
        /// </summary>
        /// <param name="project_name">工程名</param>
        /// <param name="object_id">目标物体ID</param>
        /// <param name="state_id">状态变量ID</param>
        /// <returns>找到的状态变量</returns>
        public static StateVariable GetStateVariable(string project_name, string object_id, string state_id)
        {
            // Looks up the joined key, the same one CreateStateVariable builds.
            string name_id = object_id + "." + state_id;
            if (IsCreatedStateVariable(project_name, name_id))
            {
                return _stateScopeSet[project_name].Find(name_id);
            }
            return null;
        }

        /// <summary>
        /// 改变变量或者状态变量的值
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="value">修改值</param>
        /// <param name="project_name">工程名</param>
        /// <returns>修改变量的值，True：成功修改，False：修改失败</returns>
        public static bool ChangeValue(string project_name, string name_id, object value)
        {
            // Plain variables are checked before state variables. Formulas and unknown names
            // cannot be assigned and leave an error. The value is handed to the store as given;
            // nothing here compares it with the variable's type.
            Errors.Clear();
            if (IsCreatedVariable(project_name, name_id))
            {
                _scopeSet[project_name].SetValue(name_id, value);
                return true;
            }
            else if (IsCreatedStateVariable(project_name, name_id))
            {
                _stateScopeSet[project_name].SetValue(name_id, value);
                return true;
            }
            else
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目名：" + project_name + "，变量名：" + name_id + "，该变量未定义或为公式，不能赋值！"));
                return false;
            }
        }

        /// <summary>
        /// 仅改变变量的值
        /// </summary>
        /// <param name="project_name">工程名</param>
        /// <param name="name_id">变量名</param>
        /// <param name="value">修改值</param>
        /// <returns>修改变量的值，True：成功修改，False：修改失败</returns>
        public static bool ChangeVariableValue(string project_name, string name_id, object value)
        {
            // Restricted to plain variables; for any other name the message is the same as in
            // ChangeValue.
            Errors.Clear();
            if (IsCreatedVariable(project_name, name_id))
            {
                _scopeSet[project_name].SetValue(name_id, value);
                return true;
            }
            else
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目名：" + project_name + "，变量名：" + name_id + "，该变量未定义或为公式，不能赋值！"));
                return false;
            }
        }

        /// <summary>
        /// 仅改变状态变量的值
        /// </summary>
        /// <param name="project_name">工程名</param>
        /// <param name="name_id">变量名</param>
        /// <param name="value">修改值</param>
        /// <returns>修改变量的值，True：成功修改，False：修改失败</returns>
        public static bool ChangeStateVariableValue(string project_name, string name_id, object value)
        {
            Errors.Clear();
            if (IsCreatedStateVariable(project_name, name_id))
            {
                _stateScopeSet[project_name].SetValue(name_id, value);
                return true;
            }
            else
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id),
                    "项目名：" + project_name + "，变量名：" + name_id + "，该变量未定义或为公式，不能赋值！"));
                return false;
            }
        }

        /// <summary>
        /// 改变公式
        /// </summary>
        /// <param name="name_id">公式名</param>
        /// <param name="expression_str">公式字符串</param>
        /// <param name="project_name">所属工程名</param>
        /// <returns>True：成功改变公式，False：改变公式失败</returns>
        public static bool ChangeExpression(string project_name, string name_id, string expression_str)
        {
            // Only an existing formula can be replaced; new names go through CreateExpression.
            Errors.Clear();
            // 如果公式名已创建
            if (IsCreatedExpression(project_name, name_id))
            {
                // 去掉公式中的$符号
                expression_str = expression_str.Replace("$", "");
                List<string> old_vars = new List<string>();
                if (_expToVar.ContainsKey(project_name) && _expToVar[project_name].ContainsKey(name_id))
                {
                    old_vars.AddRange(_expToVar[project_name][name_id]);
                }
                // 删除原有的公式和变量的关系
                DeleteVarExpRelation(project_name, name_id);
                // 解析后获得公式
                Expression.api.ExpressionTree tree = ExpressionParsing.Parsing(name_id, expression_str, _scopeSet[project_name], project_name);
                // On a parse error the tree already stored stays in _expSet together with its
                // earlier links, and the parser's messages are copied into Errors.
                if (ExpressionParsing.Errors.Count > 0)
                {
                    DeleteVarExpRelation(project_name, name_id);
                    foreach (string var_name in old_vars)
                    {
                        VarExpRelation(project_name, name_id, var_name);
                    }
                    Errors.AddRange(ExpressionParsing.Errors);
                    return false;
                }
                // 把公式添加进集合
                _expSet[project_name][name_id] = tree;
                return true;
            }
            else
            {
                Errors.Add(ParseError.Error(new NameLocation(name_id), 
                    "项目名：" + project_name + "，公式名：" + name_id + "，该公式未定义，不能改变公式！"));
                return false;
            }
        }

        /// <summary>
        /// 添加变量和公式的映射关系
        /// </summary>
        /// <param name="project_name">工程名</param>
        /// <param name="exp_name">公式名</param>
        /// <param name="var_name">变量名</param>
        public static void VarExpRelation(string project_name, string exp_name, string var_name)
        {
            // Records one link in both directions: var_name to exp_name in _varToExp, and exp_name
            // to var_name in _expToVar. The project map and lists are created on first use.
            // Neither name is checked against the stores, and repeats are not filtered, so
            // recording the same pair twice stores it twice; the Associated walks drop repeats
            // from their results.
            if (_varToExp.ContainsKey(project_name))
            {
                if (_varToExp[project_name].ContainsKey(var_name))
                {
                    _varToExp[project_name][var_name].Add(exp_name);
                }
                else
                {
                    _varToExp[project_name].Add(var_name, new List<string>() { exp_name });
                }
            }
            else
            {
                _varToExp.Add(project_name, new Dictionary<string, List<string>>());
                _varToExp[project_name].Add(var_name, new List<string>() { exp_name });
            }

            if (_expToVar.ContainsKey(project_name))
            {
                if (_expToVar[project_name].ContainsKey(exp_name))
                {
                    _expToVar[project_name][exp_name].Add(var_name);
                }
                else
                {
                    _expToVar[project_name].Add(exp_name, new List<string>() { var_name });
                }
            }
            else
            {
                _expToVar.Add(project_name, new Dictionary<string, List<string>>());
                _expToVar[project_name].Add(exp_name, new List<string>() { var_name });
            }
        }

        /// <summary>
        /// 删除变量和公式的映射关系
        /// </summary>
        /// <param name="project_name">工程名</param>
        /// <param name="exp_name">公式名</param>
        private static void DeleteVarExpRelation(string project_name, string exp_name)
        {
            // Uses the formula's own dependency list to find each of those variables and remove
            // the formula from their lists. It then empties that list but keeps its key.
            if (_expToVar.ContainsKey(project_name))
            {
                if (_expToVar[project_name].ContainsKey(exp_name))
                {
                    for (int i = 0; i < _expToVar[project_name][exp_name].Count; ++i)
                    {
                        if (_varToExp[project_name][_expToVar[project_name][exp_name][i]].Contains(exp_name))
                        {
                            _varToExp[project_name][_expToVar[project_name][exp_name][i]].Remove(exp_name);
                        }
                    }
                    _expToVar[project_name][exp_name].Clear();
                }
            }
            
        }

        /// <summary>
        /// 获得变量相关联的公式，包含间接相关联
        /// </summary>
        /// <param name="name_id">变量名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>相关联公式列表</returns>
        public static List<string> AssociatedExpression(string project_name, string name_id)
        {
            // Returns the formulas that depend on the variable, either directly or through other
            // formulas. An unknown project, or a variable with no recorded dependents, gives an
            // empty list, never null.
            if (_varToExp.ContainsKey(project_name))
            {
                if (_varToExp[project_name].ContainsKey(name_id))
                {
                    List<string> associated_exp = new List<string>();
                    AssociatedExpRecursion(associated_exp, name_id, project_name);
                    return associated_exp;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// 递归寻找所有关联的公式
        /// </summary>
        /// <param name="associated_exp">列表容器</param>
        /// <param name="name_id">变量名</param>
        /// <param name="project_name">工程名</param>
        private static void AssociatedExpRecursion(List<string> associated_exp, string name_id, string project_name)
        {
            // Each dependent formula name is added once and then used as a variable key, so if
            // other formulas depend on it the walk goes deeper. For example, with x→F1 and F1→F2
            // recorded, x yields [F1, F2] in visit order.
            for (int i = 0; i < _varToExp[project_name][name_id].Count; ++i)
            {
                if (!associated_exp.Contains(_varToExp[project_name][name_id][i]))
                {
                    associated_exp.Add(_varToExp[project_name][name_id][i]);
                }
                if (_varToExp[project_name].ContainsKey(_varToExp[project_name][name_id][i]))
                {
                    AssociatedExpRecursion(associated_exp, _varToExp[project_name][name_id][i], project_name);
                }
            }
        }

        /// <summary>
        /// 获得公式相关联的变量，包含间接相关联
        /// </summary>
        /// <param name="name_id">公式名</param>
        /// <param name="project_name">工程名</param>
        /// <returns>相关联变量列表</returns>
        public static List<string> AssociatedSubVariable(string project_name, string name_id)
        {
            // Works in the opposite direction, from a formula to everything it depends on. The
            // name must be a created formula with recorded dependencies; otherwise the result is
            // empty.
            if (IsCreatedExpression(project_name, name_id))
            {
                if (_expToVar.ContainsKey(project_name) && _expToVar[project_name].ContainsKey(name_id))
                {
                    List<string> associated_sub_var = new List<string>();
                    AssociatedSubVarRecursion(associated_sub_var, name_id, project_name);
                    return associated_sub_var;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// 递归寻找所有关联的变量
        /// </summary>
        /// <param name="associated_sub_var">列表容器</param>
        /// <param name="name_id">公式名</param>
        /// <param name="project_name">工程名</param>
        private static void AssociatedSubVarRecursion(List<string> associated_sub_var, string name_id, string project_name)
        {
            // Each dependency is added once. If it is itself a formula with recorded dependencies,
            // its own dependencies follow: with F2→F1 and F1→x, F2 gives [F1, x].
            for (int i = 0; i < _expToVar[project_name][name_id].Count; ++i)
            {
                if (!associated_sub_var.Contains(_expToVar[project_name][name_id][i]))
                {
                    associated_sub_var.Add(_expToVar[project_name][name_id][i]);
                }
                if (_expToVar[project_name].ContainsKey(_expToVar[project_name][name_id][i]))
                {
                    AssociatedSubVarRecursion(associated_sub_var, _expToVar[project_name][name_id][i], project_name);
                }
            }
        }

        /// <summary>
        /// 清除所有的成员
        /// </summary>
        private static void Clear()
        {
            // Full reset: empties every project's stores, links and digit counts, plus the shared
            // error list and PackageName. The maps are cleared rather than replaced, so the same
            // dictionary instances stay in use.
            Errors.Clear();
            _varToExp.Clear();
            _expToVar.Clear();
            _decimalDigits.Clear();
            PackageName = "";

            _scopeSet.Clear();
            _stateScopeSet.Clear();
            _expSet.Clear();
        }

        private static void Clear(string project_name)
        {
            // Removes one project's entries from every map while other projects keep theirs. The
            // shared Errors and PackageName are still reset for everyone. A later IsCreated for
            // this project creates empty stores again.
            Errors.Clear();
            if (_varToExp.ContainsKey(project_name))
            {
                _varToExp.Remove(project_name);
            }
            if (_expToVar.ContainsKey(project_name))
            {
                _expToVar.Remove(project_name);
            }
            if (_decimalDigits.ContainsKey(project_name))
            {
                _decimalDigits.Remove(project_name);
            }
            PackageName = "";

            if (_scopeSet.ContainsKey(project_name))
            {
                _scopeSet.Remove(project_name);
            }
            if (_stateScopeSet.ContainsKey(project_name))
            {
                _stateScopeSet.Remove(project_name);
            }
            if (_expSet.ContainsKey(project_name))
            {
                _expSet.Remove(project_name);
            }
        }
    }
}
