/*
 * Fires the trigger's event on every frame in which a set of float comparisons, joined all by AND
 * or all by OR, comes out true. ParaParser reads the joining operator from the first parameter and
 * then one comparison group from each further parameter. Each group is a comma-separated string
 * holding the first operand, the second operand, a tolerance and an operator. Parsing fills three
 * lists in step, so index i of the operand, operator and result lists describes the same group.
 * OnUpdate recomputes every group's result into the result list and then folds the results left to
 * right with the joining operator.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Globalization;

namespace Blueprint.extension.Trigger
{
    public class Blue_Float_Multi_Compare : BlueViewBehaviour
    {
        /// <summary>
        /// One enum holds both the five comparison kinds stored per group and the two joining kinds
        /// stored in _boolOperator.
        /// </summary>
        enum OperatorType
        {
            EQ, //以下是判断条件的运算符
            GT, //大于
            GE, //大于等于
            LT, //小于
            LE, //小于等于
            AND,    //以下是逻符运算符
            OR
        }
        /// <summary>
        /// Stays AND unless the first parameter selects OR.
        /// </summary>
        private OperatorType _boolOperator = OperatorType.AND;   //判断条件的逻辑运算符

        /// <summary>
        /// Each array has three entries, the two operands and then the tolerance, and only EQ reads
        /// the tolerance.
        /// </summary>
        private List<BlueFloat[]> _floatList = new List<BlueFloat[]>();  //浮点数列表 
        private List<OperatorType> _operatorList = new List<OperatorType>();    //对应每个比较结果的操作符列表
        /// <summary>
        /// Reused every frame; each entry is seeded true at parse time and overwritten in OnUpdate
        /// before the fold reads it.
        /// </summary>
        private List<bool> _resultList = new List<bool>();      //过程的结果列表
        
        public override void OnUpdate()
        {
            //首先进行比较计算
            for (int i = 0; i < _operatorList.Count; i++)
            {
                // The rules match the single comparison trigger: EQ holds when the values lie
                // within a strict tolerance, and the other operators compare the raw values.
                if (_operatorList[i] == OperatorType.EQ)
                {
                    if (Mathf.Abs(_floatList[i][0].Value - _floatList[i][1].Value) < _floatList[i][2].Value)
                    {
                        _resultList[i] = true;
                    }
                    else
                    {
                        _resultList[i] = false;
                    }
                }
                else if (_operatorList[i] == OperatorType.GT)
                {
                    if (_floatList[i][0].Value > _floatList[i][1].Value)
                    {
                        _resultList[i] = true;
                    }
                    else
                    {
                        _resultList[i] = false;
                    }
                }
                else if (_operatorList[i] == OperatorType.GE)
                {
                    if (_floatList[i][0].Value >= _floatList[i][1].Value)
                    {
                        _resultList[i] = true;
                    }
                    else
                    {
                        _resultList[i] = false;
                    }
                }
                else if (_operatorList[i] == OperatorType.LT)
                {
                    if (_floatList[i][0].Value < _floatList[i][1].Value)
                    {
                        _resultList[i] = true;
                    }
                    else
                    {
                        _resultList[i] = false;
                    }
                }
                else if (_operatorList[i] == OperatorType.LE)
                {
                    if (_floatList[i][0].Value <= _floatList[i][1].Value)
                    {
                        _resultList[i] = true;
                    }
                    else
                    {
                        _resultList[i] = false;
                    }
                }
            }

            //再根据逻辑运算符计算结果
            bool result = false;
            // ParaParser refuses fewer than two parameters, so after a successful parse there is
            // at least one group and index 0 exists.
            if(_resultList.Count == 1)
            {
                result = _resultList[0];
            }
            else    //评估大于1
            {
                // Left fold over the results. With results true, false, true, AND goes true,
                // false, false, while OR goes true, true, true. Every group is still evaluated
                // each frame before the fold runs.
                result = _resultList[0];
                for (int i = 1; i < _resultList.Count; i++)
                {
                    // Any value other than AND is treated as OR here, and ParaParser only ever
                    // stores one of those two.
                    if (_boolOperator == OperatorType.AND)
                    {
                        result = result && _resultList[i];
                    }
                    else
                    {
                        result = result || _resultList[i];
                    }
                }
            }
            // The event is sent on every frame in which the combined result is true, not only when
            // it changes.
            if (result)
            {
                SendEvent();
            }
        }
        

        //解析传入参数，分两步：1、解析表示逻辑运算符的符号 2、解析表示各组浮点数比较的变量或者浮点数
        public override bool ParaParser(string[] para_array)
        {
            // Needs at least the joining operator plus one group.
            if(para_array.Length < 2)
            {
                Debug.LogError("FLOAT_MULTI_COMPARE|浮点数多重比较 触发传入参数个数应>=2个，请检查传入参数！");
                return false;
            }

            // AND is written as &&, "and" in any letter case, or 与; OR is ||, "or" in any case, or
            // 或. This parameter is not trimmed.
            if (para_array[0] == "&&" || para_array[0].ToLower() == "and" || para_array[0] == "与")
            {
                this._boolOperator = OperatorType.AND;
            }
            else if(para_array[0] == "||" || para_array[0].ToLower() == "or" || para_array[0] == "或")
            {
                this._boolOperator = OperatorType.OR;
            }
            else
            {
                Debug.LogError("FLOAT_MULTI_COMPARE|浮点数多重比较 触发参数格式错误，当前应传入“&&”、“and”或“与”表示“与计算”， “||”、“or”或“或”表示“或运算”，当前传入值为："+para_array[0]+"！");
                return false;
            }
            // Group numbers in error messages start at 1 because parameter 0 is the joining
            // operator.
            for (int i = 1; i < para_array.Length; i++)
            {
                //第一步：分割字符串，可能由浮点数数组并非符合要求则报错
                string[] float_array = para_array[i].Split(new char[] { ',', '，' });
                // The split accepts both the ASCII comma and the full-width comma '，', so "*hp, 0,
                // 0, <=" becomes four parts. A group with more or fewer parts is refused.
                if (float_array.Length != 4)
                {
                    Debug.LogError("FLOAT_MULTI_COMPARE|浮点数多重比较 触发参数格式错误，一组浮点数运算应包含4个参数，当前传入值为："+para_array[i]+"，不符合，请检查！");    
                    return false;
                }
                // A new array is made for each group, so groups never share literal operands.
                BlueFloat[] bf_array = new BlueFloat[3];
                for (int j = 0; j < 3; j++)
                {
                    // Each part is trimmed before it is inspected, so spaces after the commas are
                    // allowed.
                    float_array[j] = float_array[j].Trim();
                    if (float_array[j].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(float_array[j].Substring(1)))
                        {
                            IBlueVar var = BlueVarManager.GetBlueVar(float_array[j].Substring(1));
                            if (var.GetType() == typeof(BlueFloat))
                            {
                                bf_array[j] = (BlueFloat)var;
                            }
                            else
                            {
                                Debug.LogError("FLOAT_MULTI_COMPARE|浮点数多重比较 " + " 响应传入参数格式错误，第"+i+"组中的："+float_array[j] + "，该BlueVar变量不是Float类型！"); 
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("FLOAT_MULTI_COMPARE|浮点数多重比较 " + " 响应传入参数格式错误，第" + i + "组中的：" + float_array[j] + "，系统中没有该BlueVar变量！"); 
                            return false;
                        }
                    }
                    else
                    {
                        //是否可强制转换为float被检测
                        try
                        {
                            // A literal gets a new BlueFloat created here, while a "*name" part
                            // uses the object returned by the manager.
                            bf_array[j] = new BlueFloat();
                            bf_array[j].Value = float.Parse(float_array[j], CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            Debug.LogError("FLOAT_MULTI_COMPARE|浮点数多重比较 " + " 响应传入参数格式错误，第" + i + "组中的：" + float_array[j] + "，应为Float变量，请检查参数填写！"); 
                            return false;
                        }
                    }
                }
                // Entries are appended and these lists are never cleared in this method, so each
                // call adds its groups to any already present.
                this._floatList.Add(bf_array);

                //第二步：与前面几组对应，解析运算符
                float_array[3] = float_array[3].Trim();
                // This is a placeholder: every path below either assigns an operator or returns
                // false.
                OperatorType ot = OperatorType.EQ;
                if (float_array[3] == "=" || float_array[3] == "==")
                {
                    ot = OperatorType.EQ;
                }
                else if (float_array[3] == ">")
                {
                    ot = OperatorType.GT;
                }
                else if (float_array[3] == ">=")
                {
                    ot = OperatorType.GE;
                }
                else if (float_array[3] == "<")
                {
                    ot = OperatorType.LT;
                }
                else if (float_array[3] == "<=")
                {
                    ot = OperatorType.LE;
                }
                else
                {
                    Debug.LogError("FLOAT_MULTI_COMPARE|浮点数多重比较 " + " 响应传入参数格式错误，应填“==”、“>”、 “>=”、 “<”、“<=”，当前值为：" + float_array[3] + "，请检查！"); 
                    return false;
                }
                // The operator and its seed result are appended together, so the three lists have
                // the same length for each fully parsed group.
                this._operatorList.Add(ot);
                // The seed is replaced on the first OnUpdate before the fold reads it.
                this._resultList.Add(true);     //先默认设定为真
            }
            
            return true;
        }

    }
}
