/*
 * Walks every row of the formula sheets and turns columns B to E into framework variables,
 * expressions and BlueVar live values. A row whose B cell says Variable, Expression or BlueVar
 * switches the mode for all later rows. "#start:name" and "#end" rows open and close a package,
 * and names inside one become "name:item". Each bad row is reported to FrameworkErrorManager with
 * its cell position and the file path. Processing continues so that every error is collected, and
 * Init returns false if any row cleared formulaStatus.
 */
using System.Collections.Generic;
using Blueprint.Data;
using Blueprint.framework.impl;
using System;
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    class FormulaInitializer
    {
        #region 关键
        /// <summary>
        /// A list of sheet sets. Each set is indexed by table, each table by row, and each row by
        /// column letter.
        /// </summary>
        List<BlueTableSet> _formulaDataDic;
        /// <summary>
        /// The current package prefix, kept from row to row. It is cleared by an "#end" row and at
        /// the end of every table.
        /// </summary>
        string _packageName = "";
        string _projectName = "";
        public FormulaInitializer(List<BlueTableSet> formula_data)
        {
            _formulaDataDic = formula_data;
        }

        /// <summary>
        /// Must run after the state extension stage and before the trigger and response tables in
        /// FrameworkInitializer. The project name is used for duplicate checks and expression
        /// lookups.
        /// </summary>
        public bool Init(string project_name)
        {
            _projectName = project_name;

            //创建激活触发与关联状态
            FrameworkFormula.CreateVariable("激活触发", "string", "");
            FrameworkFormula.CreateVariable("ActiveTrigger", "string", "");
            FrameworkFormula.CreateVariable("关联状态", "string", "");
            FrameworkFormula.CreateVariable("StateID", "string", "");

            // Holds the upper-cased mode keyword. Unlike _packageName, it is not reset at the end
            // of a table, so a table without its own header row inherits the previous mode.
            string str = "";
            bool sucessed = true;
            string failedMessage = "";
            bool formulaStatus = true;
            //大外循环,把每一个bp表拿出来
            for (int i = 0; i < _formulaDataDic.Count; i++)
            {

                //中循环,把一个bp表里的每一表拿出来
                for (int j = 0; j < _formulaDataDic[i].Count; j++)
                {
                    //小循环,每个表的每一行拿出来
                    for (int v = 0; v < _formulaDataDic[i][j].RowCount; v++)
                    {
                        // These are reset for every row because InitValueGet writes to them by
                        // ref.
                        sucessed = true;
                        failedMessage = "";
                        // The columns are B for the name, C for the type, D for the initial value
                        // or expression text, and E for the decimal digits.
                        string[] _myLine = new string[4] { _formulaDataDic[i][j][v]["B"], _formulaDataDic[i][j][v]["C"], _formulaDataDic[i][j][v]["D"], _formulaDataDic[i][j][v]["E"] };

                        if (_myLine[0].StartsWith("#start", StringComparison.OrdinalIgnoreCase))
                        {
                            // Splits on an ASCII or a full-width colon. "#start:ui" gives
                            // ["#start","ui"], so the package becomes "ui". "#start:a:b" gives
                            // three parts, which is reported, and the previous package stays in
                            // effect.
                            string[] _labels = _myLine[0].Split(new[] { ':', '：' });
                            if (_labels.Length != 2)
                            {
                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "变量名：" + _myLine[0] + "，该 #start 包格式错误，应为 #start:包名 结构！", _formulaDataDic[i][j].FilePath));
                                formulaStatus = false;
                            }
                            else
                            {
                                _packageName = _labels[1];
                            }
                            // Marker rows never create entries, whether or not their format was
                            // valid.
                            continue;
                        }

                        if (_myLine[0].StartsWith("#end", StringComparison.OrdinalIgnoreCase))
                        {
                            _packageName = "";
                            continue;
                        }

                        // The header match ignores case. ToUpper lets the mode comparisons below
                        // use exact strings.
                        if (_myLine[0].Equals("Variable", StringComparison.OrdinalIgnoreCase) || _myLine[0].Equals("Expression", StringComparison.OrdinalIgnoreCase) || _myLine[0].Equals("BlueVar", StringComparison.OrdinalIgnoreCase)) //Form表的关键字（第一行）
                        { str = _myLine[0].ToUpper(); }
                        else  //Form表的数据
                        {
                            // Rows with an empty name are skipped silently, even before any header
                            // row has been seen.
                            if (_myLine[0] == "")      //空行处理
                            { }
                            else   //数据
                            {

                                string key = _myLine[0];
                                if (_packageName != "")
                                {
                                    // For example, package "ui" with name "hp" gives the key
                                    // "ui:hp". This full key is used for duplicate checks,
                                    // creation and error messages.
                                    key = _packageName + ":" + _myLine[0];
                                }
                                if (str == "VARIABLE")
                                {
                                    if (_myLine[1] == "")
                                    {
                                        //配置错误的信息捕获
                                        FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "C"), "变量名：" + key + "，该变量没有指定类型！", _formulaDataDic[i][j].FilePath));
                                    }
                                    else
                                    {
                                        if (!FrameworkFormula.IsCreated(_projectName, key))//如果没重复
                                        {
                                            // Maps the type text in column C to a System.Type. A
                                            // null result means the text names no known type.
                                            System.Type _tempType = InputTypeConfig.InputTypeGet(_myLine[1]);

                                            if (_tempType == null)
                                            {
                                                //配置错误的信息捕获
                                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "C"), "变量名：" + key + "，该变量类型不存在！", _formulaDataDic[i][j].FilePath));
                                                formulaStatus = false;
                                                continue;
                                            }
                                            // Converts the column D text to the chosen type. On
                                            // failure it sets sucessed to false and fills
                                            // failedMessage.
                                            object _tempValue = InputTypeConfig.InitValueGet(_tempType, _myLine[2], ref sucessed, ref failedMessage);

                                            if (!sucessed)
                                            {
                                                //配置错误的信息捕获
                                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "D"), "变量名：" + key + "，" + failedMessage, _formulaDataDic[i][j].FilePath));
                                                formulaStatus = false;
                                                continue;
                                            }

                                            //创建变量写入数据区，失败就报错
                                            if (!FrameworkFormula.CreateVariable(key, _tempType, _tempValue))
                                            {
                                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "变量名：" + key + "，该变量创建错误！", _formulaDataDic[i][j].FilePath));
                                                formulaStatus = false;
                                                continue;
                                            }
                                            // Only variables that were created successfully are
                                            // registered with the mediation layer.
                                            Blueprint_TEE_Mediation.AddVariable(key, _tempType);
                                        }
                                        else //重复报错
                                        {
                                            FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "变量名：" + key + "，该变量名已被使用！", _formulaDataDic[i][j].FilePath));
                                            continue;
                                        }
                                        //添加小数偏移
                                        if (_myLine[3] != "")
                                        {
                                            int _tempDigits = 0;
                                            try
                                            {
                                                // int.Parse rejects text such as "2.0" or "two",
                                                // which triggers the error below. " 2 " is accepted
                                                // because surrounding whitespace is allowed.
                                                _tempDigits = int.Parse(_myLine[3]);
                                            }
                                            catch
                                            {
                                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "E"), "变量名：" + key + "，小数位数格式错误，应为int类型！", _formulaDataDic[i][j].FilePath));
                                                continue;
                                            }
                                            FrameworkFormula.AddDigits(StateGlobalVar.ActiveProjectName, key, _tempDigits);
                                        }
                                    }
                                }
                                else if (str == "EXPRESSION")
                                {

                                    if (!FrameworkFormula.IsCreated(_projectName, key))
                                    {
                                        // Builds the expression from the raw column D text and
                                        // passes the current package name. A false result leaves
                                        // one or more messages in FrameworkFormula.Errors.
                                        if (!FrameworkFormula.CreateExpression(key, _myLine[2], _packageName))
                                        {

                                            // Every collected expression error becomes its own
                                            // report against column B of this row.
                                            for (int k = 0; k < FrameworkFormula.Errors.Count; k++)
                                            {
                                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "公式名：" + key + "，" + FrameworkFormula.Errors[k].GetMessage(), _formulaDataDic[i][j].FilePath));
                                            }

                                            formulaStatus = false;
                                            continue;
                                        }
                                        else
                                        {
                                            //添加小数偏移
                                            if (_myLine[3] != "")
                                            {
                                                int _tempDigits = 0;
                                                try
                                                {
                                                    _tempDigits = int.Parse(_myLine[3]);
                                                }
                                                catch
                                                {
                                                    FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "E"), "变量名：" + key + "，小数位数格式错误，应为int类型！", _formulaDataDic[i][j].FilePath));
                                                    continue;
                                                }
                                                FrameworkFormula.AddDigits(StateGlobalVar.ActiveProjectName, key, _tempDigits);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "公式名：" + key + "，该公式名已被使用！", _formulaDataDic[i][j].FilePath));
                                        continue;
                                    }
                                }
                                else if (str == "BLUEVAR")
                                {
                                    // In BlueVar mode, the error message uses the bare column B
                                    // name instead of the package-prefixed key.
                                    if (_myLine[1] == "")
                                    {
                                        //配置错误的信息捕获
                                        FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "C"), "BlueVar变量名：" + _myLine[0] + "，该变量没有指定类型！", _formulaDataDic[i][j].FilePath));
                                    }
                                    else
                                    {
                                        //BlueVar支持【int】【float】【string】【Vector3】和【Vector2】类型
                                        if (!BlueVarManager.IsCreated(key))//不存则创建
                                        {
                                            bool isExpression = false;
                                            Expression.api.ExpressionTree expressionTree = null;

                                            System.Type _tempType = BlueVarManager.GetVarType(_myLine[1].ToLower());
                                            if (_tempType == null)
                                            {
                                                //配置错误的信息捕获
                                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "C"), "BlueVar变量名：" + key + "，该变量类型不存在！", _formulaDataDic[i][j].FilePath));
                                                formulaStatus = false;
                                                continue;
                                            }
                                            object _tempValue = InputTypeConfig.InitValueGet(_tempType, _myLine[2], ref sucessed, ref failedMessage);

                                            // If column D does not convert to the declared type,
                                            // the row gets a second chance as an expression, but
                                            // only for these five types.
                                            if (!sucessed)
                                            {
                                                //当初始值不能被转换时，支持表达式
                                                if (_tempType == typeof(int) || _tempType == typeof(float) || _tempType == typeof(Vector3) || _tempType == typeof(Vector2) || _tempType == typeof(string))
                                                {
                                                    //检查是否为合法的公式
                                                    if (FrameworkFormula.CreateExpression(key + "__BlueExp__", _myLine[2], _packageName))
                                                    {
                                                        isExpression = true;
                                                        expressionTree = FrameworkFormula.GetExpression(_projectName, key + "__BlueExp__");

                                                        //先给一个默认值，每帧公式更新后把它顶替掉（用_myLine[2]去转）
                                                        if (_tempType == typeof(int))
                                                        {
                                                            _tempValue = 0;
                                                        }
                                                        else if (_tempType == typeof(Vector3))
                                                        {
                                                            _tempValue = Vector3.zero;
                                                        }
                                                        else if (_tempType == typeof(Vector2))
                                                        {
                                                            _tempValue = Vector2.zero;
                                                        }
                                                        else if (_tempType == typeof(string))
                                                        {
                                                            _tempValue = "";
                                                        }
                                                        else
                                                        {
                                                            _tempValue = 0.0f;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //配置错误的信息捕获
                                                        FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "D"), "BlueVar变量名：" + key + "，初始值既不符合格式，也不是合理的公式，错误信息：" + failedMessage, _formulaDataDic[i][j].FilePath));
                                                        formulaStatus = false;
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    //配置错误的信息捕获
                                                    FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "D"), "BlueVar变量名：" + key + "，" + failedMessage, _formulaDataDic[i][j].FilePath));
                                                    formulaStatus = false;
                                                    continue;
                                                }

                                            }

                                            //创建变量写入数据区，失败就报错
                                            if (!BlueVarManager.CreateVar(_projectName, key, _myLine[1].ToLower(), _tempValue))
                                            {
                                                FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "变量名：" + key + "，该变量创建错误！", _formulaDataDic[i][j].FilePath));
                                                formulaStatus = false;
                                                continue;
                                            }

                                            if (isExpression)
                                            {
                                                // The exact runtime type of the stored BlueVar
                                                // decides which concrete SetExpression is called.
                                                // Any other type gets no expression attached.
                                                IBlueVar blueValue = BlueVarManager.GetBlueVar(key);
                                                if (blueValue.GetType() == typeof(BlueFloat))
                                                {
                                                    BlueFloat blueFloat = (BlueFloat)blueValue;
                                                    blueFloat.SetExpression(expressionTree);
                                                }
                                                else if (blueValue.GetType() == typeof(BlueInt))
                                                {
                                                    BlueInt blueInt = (BlueInt)blueValue;
                                                    blueInt.SetExpression(expressionTree);
                                                }
                                                else if (blueValue.GetType() == typeof(BlueVector3))
                                                {
                                                    BlueVector3 blueVector3 = (BlueVector3)blueValue;
                                                    blueVector3.SetExpression(expressionTree);
                                                }
                                                else if (blueValue.GetType() == typeof(BlueVector2))
                                                {
                                                    BlueVector2 blueVector2 = (BlueVector2)blueValue;
                                                    blueVector2.SetExpression(expressionTree);
                                                }
                                                else if (blueValue.GetType() == typeof(BlueString))
                                                {
                                                    BlueString blueString = (BlueString)blueValue;
                                                    blueString.SetExpression(expressionTree);
                                                }
                                            }
                                            else
                                            {
                                                // Only BlueVars with a plain initial value are
                                                // registered with the mediation layer.
                                                // Expression-backed ones are not.
                                                Blueprint_TEE_Mediation.AddBlueVar(key, _tempType);
                                            }
                                        }
                                        else //重复报错
                                        {
                                            // Unlike the Variable and Expression branches, this
                                            // duplicate report has no continue. That makes no
                                            // difference here because nothing follows inside the
                                            // loop.
                                            FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "BlueVar变量名：" + key + "，该变量名已被使用！", _formulaDataDic[i][j].FilePath));
                                        }
                                    }
                                }
                                else
                                {
                                    // Reached by a data row whose mode is not one of the three
                                    // keywords, such as a row before any header in the first
                                    // table.
                                    FrameworkErrorManager.Add(FrameworkError.Error(_formulaDataDic[i][j].Pos(v, "B"), "当前行类型未知，不确定是变量还是公式！", _formulaDataDic[i][j].FilePath));
                                    formulaStatus = false;
                                }
                            }
                        }
                    }
                    // Resetting here keeps an unclosed "#start" from leaking its prefix into the
                    // next table.
                    _packageName = "";
                }
            }
            return formulaStatus;
        }
        #endregion
    }
}
