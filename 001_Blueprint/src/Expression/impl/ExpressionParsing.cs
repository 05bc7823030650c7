using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using Blueprint.framework.impl;
using Blueprint.framework.api;
using Expression.api;

namespace Expression.impl
{
    //表达式解析器，将表达式语句解析为所创建的表达式树对象
    public class ExpressionParsing
    {
        /// <summary>
        /// Searched first when an identifier is resolved, before state variables and named
        /// formulas; it is replaced on every public Parsing call.
        /// </summary>
        static private Scope _scope;//局部变量作用域
        /// <summary>
        /// Token stream for the current formula; every parse method reads current() and next() from
        /// it and advances with consume(), and it also holds the error list.
        /// </summary>
        static private Tokenizer _tokenizer;//标识符
        /// <summary>
        /// Each opener maps to the one closer that may end its group, so '（' is only closed by '）'
        /// and '[' only by ']'.
        /// </summary>
        static private Dictionary<string, string> _bracketPair = new Dictionary<string, string>();//运算符优先级分组
        static private Dictionary<string, int> _getPriority = new Dictionary<string, int>();//表达式中没到该类运算符要优先解析
        /// <summary>
        /// Reassigned at the end of each parse to the tokenizer's own list, so read it after
        /// Parsing returns.
        /// </summary>
        static public List<ParseError> Errors = new List<ParseError>();//错误检测信息
        /// <summary>
        /// Name of the formula being parsed; each variable or formula it references is linked to
        /// this name through VarExpRelation.
        /// </summary>
        static private string _expName = "";//外部表达式变量名
        /// <summary>
        /// Project whose state variables and named formulas every FrameworkFormula lookup searches.
        /// </summary>
        static private string _projectName = "";//外部项目名称
        //初始化表达式语法
        static ExpressionParsing()
        {
            //注册内置数学函数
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
            //小括号，三大中括号，的两种字符风格
            _bracketPair.Add("(", ")");
            // AtomExp and FunctionCall look up the closing bracket here using the opener's trigger
            // text.
            _bracketPair.Add("[", "]");
            _bracketPair.Add("{", "}");
            _bracketPair.Add("（", "）");
            _bracketPair.Add("【", "】");
            //标识符优先级
            //括号式的优先检查
            _getPriority.Add("(", 1);
            _getPriority.Add("（", 1);
            _getPriority.Add("[", 1);
            _getPriority.Add("{", 1);
            _getPriority.Add("【", 1);
            //非运算符
            _getPriority.Add("!", 2);
            _getPriority.Add("！", 2);
            //指数幂运算
            _getPriority.Add("^", 3);
            _getPriority.Add("**", 3);
            //乘除运算
            _getPriority.Add("/", 4);
            _getPriority.Add("*", 4);
            _getPriority.Add("%", 4);
            //加减运算
            _getPriority.Add("+", 5);
            _getPriority.Add("-", 5);
            //关系运算
            _getPriority.Add(">", 6);
            _getPriority.Add("<", 6);
            _getPriority.Add(">=", 6);
            _getPriority.Add("<=", 6);
            _getPriority.Add("==", 6);
            _getPriority.Add("!=", 6);
            _getPriority.Add("！=", 6);
            //与或运算
            _getPriority.Add("&&", 7);
            _getPriority.Add("||", 7);
            //赋值运算符号
            _getPriority.Add("=", 8);
            //逗号是分割分组标识符
            _getPriority.Add(",", 9);
            _getPriority.Add("，", 9);
        }
        //输入表达式（字符串），分析输入的表达式算法是否合法，合法就输出表达式树对象，不合法输出：null
        static public ExpressionTree Parsing(string name_id,string input_exp,Scope scope,string project_name)
        {
            // All parse state is static, so this call replaces the scope, names and tokenizer of
            // any earlier parse; only one formula is parsed at a time.
            _expName = name_id; _scope = scope; _projectName = project_name;
            _tokenizer = new Tokenizer(input_exp);
            // Clears the list Errors refers to at this moment; the new tokenizer's list takes its
            // place when the parse ends.
            Errors.Clear();
            return Parsing();
        }
        static private ExpressionTree Parsing()
        {
            // BuildExpression stops at the first token that no level can use, such as a stray
            // closing bracket.
            ExpressionTree exp = BuildExpression();
            //content的解析完成后，检查是否解析到文件尾
            if (!_tokenizer.current().IsEnd())
            {
                // Only the first leftover token is reported and consumed. For '1 + 2 )' the tree
                // for 1 + 2 is still returned, together with one error for ')', so callers must
                // check Errors and not only the result.
                _tokenizer.AddError(_tokenizer.current(), "未定义字符：" + _tokenizer.current().GetSource() + "！");
                _tokenizer.consume();
            }
            Errors = _tokenizer.GetProblemCollector();
            return exp;
        }

        static public List<ParseError> GetProblemCollector()
        {
            // Returns the list of the tokenizer from the latest Parsing call, which is the same
            // list Errors holds once that call has returned.
            return _tokenizer.GetProblemCollector();
        }

        //解析表达式conetnt语句
        static private ExpressionTree BuildExpression()
        {
            //创建关系运算（一阶段）
            ExpressionTree left = RelationalExp();

            //判断是否为 && 运算逻辑
            if (_tokenizer.current().IsOperator("&&"))
            {
                // The rest of the formula is parsed recursively, so 'a && b && c' arrives as a &&
                // (b && c); ReOrder can then regroup it to (a && b) && c when both operators
                // report the same level.
                _tokenizer.consume();
                //创建表达式运算（二阶段）
                ExpressionTree right = BuildExpression();
                //中间位置顺序优先处理语序
                return ReOrder(left, right, BinaryExpression.BinaryOperator.And);
            }
            //判断是否为 || 运算逻辑
            else if (_tokenizer.current().IsOperator("||"))
            {
                // || follows the same path as &&. Whether a mixed chain such as 'a && b || c' is
                // regrouped depends on the levels BinaryExpression reports for And and Or.
                _tokenizer.consume();
                //创建表达式运算（二阶段）
                ExpressionTree right = BuildExpression();
                //中间位置顺序优先处理语序
                return ReOrder(left, right, BinaryExpression.BinaryOperator.Or);
            }

            //创建一阶段返回的表达式树
            return left;
        }

        //解析一阶段语句(关系运算) <,<=,==,>=,>,!=
        static private ExpressionTree RelationalExp()
        {
            //创建初等运算（区分初中高级运算）
            ExpressionTree left = AlgebraExp();
            //查看后续是否还有关系运算符 即： <,<=,==,>=,>,!=
            if (_tokenizer.current().IsOperator("<"))
            {
                // Each relational operator recurses into RelationalExp for the rest, so 'a < b ==
                // c' is first built as a < (b == c) and then passed to ReOrder.
                _tokenizer.consume();
                //继续解析表达式
                ExpressionTree right = RelationalExp();
                //中间位置顺序优先处理语序
                //创建关系一阶段表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.LT);
            }
            else if (_tokenizer.current().IsOperator("<="))
            {
                _tokenizer.consume();
                //继续解析表达式
                ExpressionTree right = RelationalExp();
                //中间位置顺序优先处理语序
                //创建关系一阶段表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.LT_EQ);
            }
            else if (_tokenizer.current().IsOperator("=="))
            {
                _tokenizer.consume();
                //继续解析表达式
                ExpressionTree right = RelationalExp();
                //中间位置顺序优先处理语序
                //创建关系一阶段表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.EQ);
            }
            else if (_tokenizer.current().IsOperator(">="))
            {
                _tokenizer.consume();
                //继续解析表达式
                ExpressionTree right = RelationalExp();
                //中间位置顺序优先处理语序
                //创建关系一阶段表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.GT_EQ);
            }
            else if (_tokenizer.current().IsOperator(">"))
            {
                _tokenizer.consume();
                //继续解析表达式
                ExpressionTree right = RelationalExp();
                //中间位置顺序优先处理语序
                //创建关系一阶段表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.GT);
            }
            else if (_tokenizer.current().IsOperator("!="))
            {
                _tokenizer.consume();
                //继续解析表达式
                ExpressionTree right = RelationalExp();
                //中间位置顺序优先处理语序
                //创建关系一阶段表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.NEQ);
            }
            // No relational operator follows, so the +/- level result goes up unchanged.
            return left;
        }

        //解析内部基本表达式
        static private ExpressionTree AlgebraExp()
        {
            //创建乘除运算（区分初级运算）
            ExpressionTree left = ProductExp();
            //查下同级别是否还有 + - 运算符号
            if (_tokenizer.current().IsOperator("+"))
            {
                // '+' recurses into AlgebraExp, so every term after the first is parsed before
                // ReOrder combines them.
                _tokenizer.consume();
                //创建剩余表达式树
                ExpressionTree right = AlgebraExp();
                //创建初级运算表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.Add);
            }
            else if (_tokenizer.current().IsOperator("-"))
            {
                // Worked case 'a - b - c': the recursion returns the unsealed node b - c, and
                // ReOrder makes a - b its left child, giving (a - b) - c instead of a - (b - c).
                _tokenizer.consume();
                //创建剩余表达式树
                ExpressionTree right = AlgebraExp();
                //创建初级运算表达式树
                return ReOrder(left, right, BinaryExpression.BinaryOperator.Subtract);
            }
            return left;
        }

        //解析基础表达式
        static private ExpressionTree ProductExp()
        {
            //创建指数幂表达式（表达式分块）
            ExpressionTree left = ExponentExp();
            //查看是否有 * / % 运算符
            if (_tokenizer.current().IsOperator("*"))
            {
                // 'a * b * c' comes back as a * (b * c) and is flattened to the left by ReOrder.
                // Because this level consumes '*' first, AtomExp only sees a '*' in operand
                // position, as in 'a * *v'.
                _tokenizer.consume();
                //创建剩余表达式树
                ExpressionTree right = ProductExp();
                return ReOrder(left, right, BinaryExpression.BinaryOperator.Multiply);
            }
            else if (_tokenizer.current().IsOperator("/"))
            {
                // 'a / b / c' returns from the recursion as a / (b / c) and ReOrder regroups it to
                // (a / b) / c, which changes the value, since division does not associate.
                _tokenizer.consume();
                //创建剩余表达式树
                ExpressionTree right = ProductExp();
                return ReOrder(left, right, BinaryExpression.BinaryOperator.Divide);

            }
            else if (_tokenizer.current().IsOperator("%"))
            {
                // '%' is handled like '/' here; a '%' placed directly before a name in operand
                // position is read by AtomExp as a BlueVar value instead.
                _tokenizer.consume();
                //创建剩余表达式树
                ExpressionTree right = ProductExp();
                return ReOrder(left, right, BinaryExpression.BinaryOperator.Modulo);
            }
            return left;
        }

        //解析指数幂表达式
        static private ExpressionTree ExponentExp()
        {
            //创建取反运算（表达式分块）
            ExpressionTree left = AtomExp();
            //查看是否有 ^ 或 ** 运算符
            if (_tokenizer.current().IsOperator("^") || _tokenizer.current().IsOperator("**"))
            {
                // '^' and '**' both produce Power; the right side recurses at this level and
                // passes through ReOrder like the lower levels.
                _tokenizer.consume();
                //创建剩余表达式树
                ExpressionTree right = ExponentExp();
                return ReOrder(left, right, BinaryExpression.BinaryOperator.Power);
            }
            return left;
        }

        //解析取非表达式
        static private ExpressionTree OppositeExp()
        {
            //创建基础表达式 （表达式分块）
            ExpressionTree left = AtomExp();
            //查看是否有! 或 ！的运算符
            if (_tokenizer.current().IsOperator("!") || _tokenizer.current().IsOperator("！"))
            {
                left = new BinaryExpression(left, left, BinaryExpression.BinaryOperator.Not);
            }
            return left;
        }

        //处理运算优先顺序
        //解析语句构成的表达式 left op right
        //尽可能地将运算符，放在表达式节之间，左子树最少的地方
        static private ExpressionTree ReOrder(ExpressionTree left,ExpressionTree right,BinaryExpression.BinaryOperator op)
        {
            // Only an unsealed binary right side can be regrouped. Constants, variables, function
            // calls and sealed nodes (brackets, unary minus, referenced formulas) are wrapped
            // unchanged.
            if (right.GetType() == typeof(BinaryExpression))
            {
                //解析表达式是否为二元树表达式
                //将右侧的表达式转换为bin_exp
                BinaryExpression r_exp = (BinaryExpression)right;
                //是二元树表达式之前要判断该二元树表达式是否已经被封印
                if (!r_exp.IsSealed())
                {
                    //检测该运算的优先级排序，数值小的优先级高 ，
                    //left op(1) --- xxx right(3)
                    //高的放在上面
                    //right 3) lo(3) --- < lo(1), right(3) op(3) ---;
                    //优先级相等处理为相加和相乘属于左结合率 如： a+b+c == (a+b)+c 
                    if (r_exp.GetPriority() == r_exp.GetPriority(op))
                    {
                        //还要判断当前的left 表达式是否也为二元表达式，并从中提取优先级也是一致的
                        //构成一个左结合的优先级分块
                        //还要处理好左子树已经有了的表达式，要尽可能地将left运算符号放在最左侧，左子树最少的地方
                        ReplaceLeft(r_exp, left, op);
                        // Returns the old right root, whose leftmost same-level branch now starts
                        // with left. For example, left = a, right = (b*c) - d and op Subtract give
                        // (a - b*c) - d.
                        return right;
                    }
                }
            }
            //优先级不同不需要重新排序
            return new BinaryExpression(left, right, op);
        }
        //处理没有封印的二元表达式树
        //target 为没有被封印的二元表达式
        //target_op 为target的运算符
        //newLeft 传入的left表达式
        //op newLeft要添加的或运算符op
        //通过该方法的递归实现，将newLeft对象尽可能的以左结合律的方式挂在target的左侧，以target.GetLeftExp的路线的方式
        static private void ReplaceLeft(BinaryExpression target, ExpressionTree newLeft, BinaryExpression.BinaryOperator op)
        {
            //这里由于非运算的存在，这里不能再直接取出newLeft的运算符进行优先级判断处理
            //必须是严格的传入op
            if (target.GetLeftExp().GetType() == typeof(BinaryExpression))
            {
                //解析target是否还有对应的二元表达式
                BinaryExpression exp = (BinaryExpression)target.GetLeftExp();
                //还要判断是否已经被封印
                if (!exp.IsSealed())
                {
                    //再判断是否为同类运算符
                    if (exp.GetPriority() == exp.GetPriority(op))
                    {
                        //调用递归
                        ReplaceLeft(exp, newLeft, op);
                        // The walk goes down the left spine only while each left child is an
                        // unsealed node of the same level. The first node where this fails gets
                        // Binary(newLeft, itsOldLeft, op) as its new left child. For 'a - b - c -
                        // d' the walk reaches the node b - c and yields ((a - b) - c) - d.
                        return;
                    }
                }
            }
            //将newLeft表达式对象 挂载在target的左侧 
            target.SetLeftExp(new BinaryExpression(newLeft, target.GetLeftExp(), op));
        }

        //解析內部原子表达式
        static private ExpressionTree AtomExp()
        {
            //负数标记的处理方法
            //判断是否含有负数标记
            if(_tokenizer.current().IsOperator("-"))
            {
                // Unary minus becomes 0 - operand and is sealed, so ReOrder never regroups through
                // it. In 'a - -b' the right side stays (0 - b), whereas an unsealed node would be
                // rebuilt as (a - 0) - b. Only the next atom is negated, so '-a*b' parses as (0 -
                // a) * b.
                _tokenizer.consume();
                //前置负数标记的处理方法，是利用二元表达式中的封印机制实现的
                BinaryExpression bin = new BinaryExpression(new ConstantExpression(0, typeof(int)),AtomExp(),BinaryExpression.BinaryOperator.Subtract);
                //将表达式封印，
                bin.SetSeal();
                return bin;
            }
            //前置非运算符号的解析
            if(_tokenizer.current().IsOperator("!"))
            {
                //因为有了新的前置非运算符，所以在写表达式的时候不能带后置非
                if(_tokenizer.next().IsIdentifier() || _tokenizer.next().IsKeyword() || _tokenizer.next().IsStartBracket())
                {
                    // Prefix ! is accepted only before a name, keyword or opening bracket. In any
                    // other case the ! is left unconsumed and ends in the invalid-character error
                    // at the bottom.
                    _tokenizer.consume();
                    ExpressionTree right = AtomExp();//先将右侧的结构处理好
                    //判断该表达式接收到的类型是否为bool要求，若是就创建一个左侧为所接受到的表达式为right的非布尔表达式
                    if(right.ExpType == typeof(bool))
                    {
                        // Not is stored with the operand as both children. The check reads the
                        // operand's ExpType, so '!(a > b)' passes only if the bracketed node
                        // reports bool.
                        return new BinaryExpression(right , right , BinaryExpression.BinaryOperator.Not);
                    }
                    else
                    {
                        // The error is attached to the token after the operand, and
                        // ConstantExpression.Empty() is returned so parsing continues.
                        _tokenizer.AddError(_tokenizer.current() ,"取非运算(!)后应跟着bool值类型!");
                        return ConstantExpression.Empty();
                    }
                }
            }
            // A leading + before a bracket, literal or name is dropped, and the checks below then
            // parse the operand.
            if(_tokenizer.current().IsOperator("+") && _tokenizer.next().IsStartBracket())
            {
                _tokenizer.consume();
            }
            if(_tokenizer.current().IsOperator("+") && _tokenizer.next().IsConstant())
            {
                _tokenizer.consume();
            }
            if(_tokenizer.current().IsOperator("+") && _tokenizer.next().IsIdentifier())
            {
                _tokenizer.consume();
            }
            #region 对于在外部创建的BlueVar变量的处理
            //*BlueVarName 引用变量表达式，直接调用当前变量
            if (_tokenizer.current().IsOperator("*") && _tokenizer.next().IsIdentifier())
            {
                // '*Name' yields a BlueVarExpression bound to the BlueVar object itself. With a
                // package set, 'Package:Name' is tried before the bare name. An unknown name is
                // reported and consumed, and an empty constant is returned.
                _tokenizer.consume();
                IBlueVar bluevar = null;
                if (FrameworkFormula.PackageName != "")
                {
                    if (BlueVarManager.IsCreated(FrameworkFormula.PackageName + ":" + _tokenizer.current().GetContents()))
                    {
                        bluevar = BlueVarManager.GetBlueVar(FrameworkFormula.PackageName + ":" + _tokenizer.consume().GetContents());
                        return new BlueVarExpression(bluevar);
                    }
                    else if (BlueVarManager.IsCreated(_tokenizer.current().GetContents()))
                    {
                        bluevar = BlueVarManager.GetBlueVar(_tokenizer.consume().GetContents());
                        return new BlueVarExpression(bluevar);
                    }
                    else
                    {
                        _tokenizer.AddError(_tokenizer.current(), "BlueVar变量名：" + _tokenizer.current().GetContents() + "，该BlueVar变量未定义，无法识别!");
                        _tokenizer.consume();
                        return ConstantExpression.Empty();
                    }
                }
                else
                {
                    if (BlueVarManager.IsCreated(_tokenizer.current().GetContents()))
                    {
                        bluevar = BlueVarManager.GetBlueVar(_tokenizer.consume().GetContents());
                        return new BlueVarExpression(bluevar);
                    }
                    else
                    {
                        _tokenizer.AddError(_tokenizer.current(), "BlueVar变量名：" + _tokenizer.current().GetContents() + "，该BlueVar变量未定义，无法识别!");
                        _tokenizer.consume();
                        return ConstantExpression.Empty();
                    }
                }


            }
            //%BlueVarName 先取出值在使用的想
            if (_tokenizer.current().IsOperator("%") && _tokenizer.next().IsIdentifier())
            {
                // '%Name' reads the BlueVar's value once, here, and the ConstantExpression holds
                // that value rather than the BlueVar, unlike '*Name'. Lookup order and error
                // handling match the '*' case.
                _tokenizer.consume();
                //若输入的变量为一个常量就需要常量表达式进行处理
                IBlueVar bluevar = null;
                if (FrameworkFormula.PackageName != "")
                {
                    if (BlueVarManager.IsCreated(FrameworkFormula.PackageName + ":" + _tokenizer.current().GetContents()))
                    {
                        bluevar = BlueVarManager.GetBlueVar(FrameworkFormula.PackageName + ":" + _tokenizer.consume().GetContents());

                        ExpressionTree var = null;
                        if (bluevar.VarType == typeof(string))
                        {
                            // Strings get double quotes and chars single quotes around their text;
                            // other types keep the raw value object.
                            var = new ConstantExpression("\"" + bluevar.GetValue().ToString() + "\"", bluevar.VarType);
                        }
                        else if (bluevar.VarType == typeof(char))
                        {
                            var = new ConstantExpression("'" + bluevar.GetValue().ToString() + "'", bluevar.VarType);
                        }
                        else
                        {
                            var = new ConstantExpression(bluevar.GetValue(), bluevar.VarType);
                        }

                        return var;
                    }
                    else if (BlueVarManager.IsCreated(_tokenizer.current().GetContents()))
                    {
                        bluevar = BlueVarManager.GetBlueVar(_tokenizer.consume().GetContents());

                        ExpressionTree var = null;
                        if (bluevar.VarType == typeof(string))
                        {
                            var = new ConstantExpression("\"" + bluevar.GetValue().ToString() + "\"", bluevar.VarType);
                        }
                        else if (bluevar.VarType == typeof(char))
                        {
                            var = new ConstantExpression("'" + bluevar.GetValue().ToString() + "'", bluevar.VarType);
                        }
                        else
                        {
                            var = new ConstantExpression(bluevar.GetValue(), bluevar.VarType);
                        }
                        return var;
                    }
                    else
                    {
                        _tokenizer.AddError(_tokenizer.current(), "BlueVar变量名：" + _tokenizer.current().GetContents() + "，该BlueVar变量未定义，无法识别!");
                        _tokenizer.consume();
                        return ConstantExpression.Empty();
                    }
                }
                else
                {
                    if (BlueVarManager.IsCreated(_tokenizer.current().GetContents()))
                    {
                        bluevar = BlueVarManager.GetBlueVar(_tokenizer.consume().GetContents());

                        ExpressionTree var = null;
                        if (bluevar.VarType == typeof(string))
                        {
                            var = new ConstantExpression("\"" + bluevar.GetValue().ToString() + "\"", bluevar.VarType);
                        }
                        else if(bluevar.VarType == typeof(char))
                        {
                            var = new ConstantExpression("\'" + bluevar.GetValue().ToString() + "\'", bluevar.VarType);
                        }
                        else
                        {
                            var = new ConstantExpression(bluevar.GetValue(), bluevar.VarType);
                        }
                        return var;
                    }
                    else
                    {
                        _tokenizer.AddError(_tokenizer.current(), "BlueVar变量名：" + _tokenizer.current().GetContents() + "，该BlueVar变量未定义，无法识别!");
                        _tokenizer.consume();
                        return ConstantExpression.Empty();
                    }
                }
            }
            #endregion

            //若是左括号的表达式优先级为最高
            if (_tokenizer.current().IsStartBracket())
            {
                // The closer must be the partner of this opener, so '[' needs ']'. A different
                // closer is reported by ExpectTrigger and left unconsumed.
                string end_bracket = _bracketPair[_tokenizer.consume().GetTrigger()];
                ExpressionTree exp = BuildExpression();
                // Sealing keeps the bracket's grouping: in 'a - (b - c)' ReOrder does not pull the
                // inner node apart, so the result stays a - (b - c) and not (a - b) - c.
                if(exp.GetType() == typeof(BinaryExpression))
                {
                    //若是优先级为括号的表达式，那就需要封印上
                    //解析到二元表达式进行封印
                    ((BinaryExpression)exp).SetSeal();
                }
                //解析到非括号跳出，记录报错信息，补全或删除
                ExpectTrigger(Token.TokenType.OPERATOR, end_bracket);
                return exp;
            }
            //解析常量
            else if (_tokenizer.current().IsConstant())
            {
                object value = null;
                // Literal kinds are tested as bool, double, float, then integer, so the first
                // predicate the token satisfies decides the stored value type. Anything else keeps
                // its raw text.
                if (_tokenizer.current().IsBool())
                {
                    value = bool.Parse(_tokenizer.current().GetContents());
                }
                else if (_tokenizer.current().IsDouble())
                {
                    value = double.Parse(_tokenizer.current().GetContents(), CultureInfo.InvariantCulture);
                }
                else if (_tokenizer.current().IsFloat())
                {
                    value = float.Parse(_tokenizer.current().GetContents(), CultureInfo.InvariantCulture);
                }
                else if (_tokenizer.current().IsInteger())
                {
                    value = int.Parse(_tokenizer.current().GetContents());
                }
                else
                {
                    value = _tokenizer.current().GetContents();
                }
                // The recorded type is the type field of the token that consume() returns, which
                // is the literal just read.
                return new ConstantExpression(value, _tokenizer.consume().type);
            }
            //解析标识符 可能是变量或是函数的标识符（声明的函数有例行条件要求，若条件不满足就没办法转换为函数表达式树）
            else if (_tokenizer.current().IsIdentifier())
            {
                // A name followed directly by an opening bracket is a function call, and its
                // argument list must end with that bracket's partner.
                if (_tokenizer.next().IsStartBracket())
                {
                    //解析函数parameter列表的end_bracket
                    string end_bracket = _bracketPair[_tokenizer.next().GetTrigger()];
                    //标识符为一个函数，开启函数解析机制
                    return FunctionCall(end_bracket);
                }



                Variable var = null;
                string name_id = "";
                // Resolution order with a package set is local 'Package:Name', local 'Name', state
                // 'Package:Name', state 'Name', formula 'Package:Name', formula 'Name', then
                // ExpressionManager's formula 'Name'. Without a package, each of the three
                // framework stages tries only the bare name. name_id keeps the
                // form that matched, and that form is what VarExpRelation records.
                if (FrameworkFormula.PackageName != "")
                {
                    //解析到IDPackage类标识符，调用表达式的形式，省去前缀，直接调用表达式
                    name_id = FrameworkFormula.PackageName + ":" + _tokenizer.current().GetContents();
                    //（1）.局部变量作用域中带包名的变量标识符进行解析，找到了就返回
                    var = _scope.Find(name_id);
                    if (var == null)
                    {
                        //（2）.在局部变量作用域中找不到，下一步：全局变量作用域中寻找
                        name_id = _tokenizer.current().GetContents();
                        var = _scope.Find(name_id);
                    }
                }
                else
                {
                    //解析到普通类标识符
                    name_id = _tokenizer.current().GetContents();
                    //先检查局部变量作用域，
                    var = _scope.Find(name_id);
                }

                // The local scope found nothing, so the project's state variables are searched
                // next.
                if (var == null)
                {
                    //如果局部变量作用域中找不到，检查一定有无一个全局变量和他对应
                    //若没找到var，也需要处理包名调用问题，先创建一个测试变量

                    StateVariable stateVar = null;
                    //（3）.检查在全局变量作用域中是否能找到带包名的变量
                    switch (FrameworkFormula.PackageName)
                    {
                        case "":
                            //检查在全局变量作用域中是否能找到
                            name_id = _tokenizer.current().GetContents();
                            stateVar = FrameworkFormula.GetStateVariable(_projectName, name_id);
                            break;
                        default:
                            //检查在全局变量作用域中是否能找到带包名的变量
                            name_id = FrameworkFormula.PackageName + ":" + _tokenizer.current().GetContents();
                            stateVar = FrameworkFormula.GetStateVariable(_projectName, name_id);
                            if (stateVar == null)
                            {
                                //（4）.检查在全局变量作用域中是否能找到，看那部花样
                                name_id = _tokenizer.current().GetContents();
                                stateVar = FrameworkFormula.GetStateVariable(_projectName, name_id);
                            }
                            break;
                    }
                    // No state variable matched either, so the name may refer to another named
                    // formula in the project.
                    if (stateVar == null)
                    {
                        //（4）.检查是否为一个独立的表达式名（作用域中没有和一般变量就说明这两个标识的区域优先级是不同的表达式标识符优先级是高过变量标识符的！）
                        switch (FrameworkFormula.PackageName)
                        {
                            case "":
                                // A referenced formula is first linked to this one, and then the
                                // tree returned by Clone() is embedded and sealed when binary. If
                                // formula f is 'b - c', then 'a - f' keeps the grouping a - (b -
                                // c).
                                if (FrameworkFormula.IsCreatedExpression(_projectName, _tokenizer.current().GetContents()))
                                {
                                    //建立表达式链接
                                    FrameworkFormula.VarExpRelation(_projectName, _expName, _tokenizer.current().GetContents());
                                    //调用该表达式
                                    ExpressionTree exp = FrameworkFormula.GetExpression(_projectName, _tokenizer.consume().GetContents()).Clone();

                                    //！！！注意这里需要判断exp是不是二元表达式，将该二元表达式封印，不这样解析会错乱
                                    if (exp.GetType() == typeof(BinaryExpression))
                                    {
                                        ((BinaryExpression)exp).SetSeal();
                                    }

                                    return exp;
                                }
                                else
                                {
                                    // No framework formula matched: ExpressionManager's are tried last.
                                    return ManagerExpression();
                                }
                            default:
                                // With a package set, 'Package:Name' takes precedence over the
                                // bare name when both formulas exist.
                                if (FrameworkFormula.IsCreatedExpression(_projectName, FrameworkFormula.PackageName + ":" + _tokenizer.current().GetContents()))
                                {
                                    //建立表达式链接
                                    FrameworkFormula.VarExpRelation(_projectName, _expName, FrameworkFormula.PackageName + ":" + _tokenizer.current().GetContents());
                                    //调用该表达式
                                    ExpressionTree exp = FrameworkFormula.GetExpression(_projectName, FrameworkFormula.PackageName + ":" + _tokenizer.consume().GetContents()).Clone();

                                    //！！！注意这里需要判断exp是不是二元表达式，将该二元表达式封印，不这样解析会错乱
                                    if (exp.GetType() == typeof(BinaryExpression))
                                    {
                                        ((BinaryExpression)exp).SetSeal();
                                    }

                                    return exp;
                                }
                                else if (FrameworkFormula.IsCreatedExpression(_projectName, _tokenizer.current().GetContents()))
                                {
                                    //建立表达式链接
                                    FrameworkFormula.VarExpRelation(_projectName, _expName, _tokenizer.current().GetContents());
                                    //调用该表达式
                                    ExpressionTree exp = FrameworkFormula.GetExpression(_projectName, _tokenizer.consume().GetContents()).Clone();

                                    //！！！注意这里需要判断exp是不是二元表达式，将该二元表达式封印，不这样解析会错乱
                                    if (exp.GetType() == typeof(BinaryExpression))
                                    {
                                        ((BinaryExpression)exp).SetSeal();
                                    }

                                    return exp;
                                }
                                else
                                {
                                    return ManagerExpression();
                                }

                        }

                    }
                    else
                    {
                        //消费该标识符
                        _tokenizer.consume().GetContents();
                        //建立表达式链接
                        FrameworkFormula.VarExpRelation(_projectName, _expName, name_id);
                        return new StateVariableExpression(stateVar);
                    }
                }
                else
                {
                    //消费该标识符
                    _tokenizer.consume().GetContents();
                    //建立表达式链接（ExpressionManager的公式记在它自己的映射里）
                    if (_projectName == ExpressionManager._projectName)
                        ExpressionManager.VarExpRelation(_expName, name_id);
                    else
                        FrameworkFormula.VarExpRelation(_projectName, _expName, name_id);
                    // A variable found in scope becomes a VariableExpression. The link uses
                    // name_id as resolved above, so with a package set it may be 'Package:Name'.
                    return new VariableExpression(var);

                }
               
            }
            //处理表头自适应调用方法的机制
            else if (_tokenizer.current().IsKeyword())
            {
                //若是this的调用方式，拿到state的头变量
                if (_tokenizer.current().GetContents().ToLower() == "this")
                {
                    // 'this', in any letter case, resolves to the state variable whose ID is
                    // StateGlobalVar.CurrentStateID in this project, so its result depends on
                    // which state is current at parse time.
                    StateVariable stateVar = FrameworkFormula.GetStateVariable(_projectName, StateGlobalVar.CurrentStateID);

                    if (stateVar == null)
                    {
                        _tokenizer.AddError(_tokenizer.current(), "状态ID："+ StateGlobalVar.CurrentStateID + "，无法获取该状态变量！");
                        _tokenizer.consume();
                        return ConstantExpression.Empty();
                    }
                    else
                    {
                        _tokenizer.consume();
                        return new StateVariableExpression(stateVar);
                    }
                }
                else
                {
                    // Every keyword other than this is reported and consumed.
                    _tokenizer.AddError(_tokenizer.current(), "关键词ID：" + _tokenizer.current().GetSource() + "暂时未定义！");
                    _tokenizer.consume();
                    return ConstantExpression.Empty();
                }
            }
            //解析到特殊标识符
            else if (_tokenizer.current().IsSpecialIdentifier())
            {
                _tokenizer.AddError(_tokenizer.current(), "特殊ID: " + _tokenizer.current().GetSource() + "暂时未定义！");
                _tokenizer.consume();
                return ConstantExpression.Empty();
            }
            
            // Reached by any token that no branch accepted, including a '!' not followed by a
            // name, keyword or bracket. Every branch of AtomExp calls consume at least once, which
            // keeps the argument loop in FunctionCall moving.
            _tokenizer.AddError(_tokenizer.current(), "检测到无效字符: " + _tokenizer.current().GetSource() + "！");
            _tokenizer.consume();
            return ConstantExpression.Empty();
        }

        //框架中找不到的标识符，检查是否为ExpressionManager中的公式（运动平台的公式表）
        static private ExpressionTree ManagerExpression()
        {
            if (ExpressionManager.IsCreatedExpression(_tokenizer.current().GetContents()))
            {
                //建立表达式链接
                ExpressionManager.VarExpRelation(_expName, _tokenizer.current().GetContents());
                //调用该表达式，二元表达式封印
                ExpressionTree exp = ExpressionManager.GetExpression(_tokenizer.consume().GetContents()).Clone();
                if (exp.GetType() == typeof(BinaryExpression))
                {
                    ((BinaryExpression)exp).SetSeal();
                }
                return exp;
            }
            // Nothing matched at any stage, so one error is added, the name is consumed and an
            // empty constant is returned.
            _tokenizer.AddError(_tokenizer.current(), "变量名：" + _tokenizer.current().GetContents() + "，该变量在变量作用域中未定义，也未定义该表达式，无法识别!");
            _tokenizer.consume();
            return ConstantExpression.Empty();
        }

        //解析函数标识符
        static ExpressionTree FunctionCall(string end_bracket)
        {
            //函数表达式
            FunctionExpression exp = new FunctionExpression();
            //函数标识符提取
            Token token = _tokenizer.consume();
            //函数定义检查
            ICustomFunction custom_function = CustomFunctions.Find(token.GetContents());
            // An unknown function is reported, but its argument list is still parsed, so the
            // tokens up to the closing bracket are consumed before the empty constant is returned
            // below.
            if (custom_function == null)
            {
                _tokenizer.AddError(token, "未定义函数：" + token.GetContents() + "！");
            }
            exp.SetFunction(custom_function);
            //消费左括号
            _tokenizer.consume().GetTrigger();
            //(...)中间的parameter列表解析
            while(!_tokenizer.current().IsOperator(end_bracket) && !_tokenizer.current().IsEnd())
            {
                // From the second argument on, a ',' is expected first, and only the ASCII comma
                // is accepted. When it is missing, the error is logged and the next argument is
                // parsed anyway, so 'f(a b)' yields two arguments and one error.
                if(exp.ParameterCount() != 0)
                {
                    //识别到','
                    //期望分隔符
                    ExpectTrigger(Token.TokenType.OPERATOR, ",");
                }
                //进行子表达式分治解析
                exp.AddParameter(BuildExpression());
            }
            //若没有顺利退出，说明缺少右括号
            ExpectTrigger(Token.TokenType.OPERATOR, end_bracket);

            //函数标识符未定义错误处理
            if(custom_function == null)
            {
                return ConstantExpression.Empty();
            }

            //进行参数数量检测，规定参数个数为负数表示不定长参数列表
            exp.Evaluate();
            // Only too many arguments are rejected: POW(1, 2, 3) gives 3 > 2 and an error, and a
            // negative ParameterNumber disables the check. Fewer arguments than the limit pass
            // here.
            if (exp.ParameterCount() > custom_function.ParameterNumber() && custom_function.ParameterNumber() >= 0)
            {
                _tokenizer.AddError(token, "函数参数不一致，当前函数：" + token.GetContents() + "，规定参数个数Max：" + custom_function.ParameterNumber() + "，当前参数个数：" + exp.ParameterCount() + "！");
                return ConstantExpression.Empty();
            }

            //函数标识符解析无异常
            return exp;
        }

        //操作符检查，检查
        static void ExpectTrigger(Token.TokenType type,string trigger)
        {
            // Both the token type and the trigger text must match. On a match the token is
            // consumed; on a mismatch only an error is added and the token stays current, so the
            // caller goes on parsing from it.
            if (_tokenizer.current().Matches(type, trigger))
            {
                _tokenizer.consume();
                return;
            }
            _tokenizer.AddError(_tokenizer.current(), "期望获得 " + trigger + "，当前值为 " + _tokenizer.current().GetTrigger() + "！");
        }
    }

}
