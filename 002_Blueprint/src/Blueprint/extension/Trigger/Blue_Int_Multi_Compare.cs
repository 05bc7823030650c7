/*
 * Fires an event on each update while a combination of integer comparisons holds. ParaParser must
 * run first: it reads the first parameter as the logical combiner and each later parameter as a
 * "left,right,operator" group. For every group it adds one entry to each of three parallel lists:
 * the operand pair in _intList, the comparison in _operatorList, and a placeholder in _resultList.
 * OnUpdate re-evaluates every group against the operands' current values, folds the outcomes left
 * to right with the single combiner, and calls SendEvent when the fold is true. Operands written
 * as "*name" are shared BlueInt variables, so changes made elsewhere show up on the next update,
 * while literal operands stay fixed.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;
using System.Collections.Generic;

namespace Blueprint.extension.Trigger
{
    public class Blue_Int_Multi_Compare : BlueViewBehaviour
    {
         /// <summary>
         /// Holds both the per-group comparisons and the two combiners. The parser stores AND and
         /// OR only in _boolOperator, never in _operatorList.
         /// </summary>
         enum OperatorType
        {
            EQ,
            GT,
            GE,
            LT,
            LE,
            AND,
            OR,
        }
        /// <summary>
        /// One combiner applies between every pair of group results, so a mix of and/or within one
        /// trigger cannot be written.
        /// </summary>
        OperatorType _boolOperator = OperatorType.AND;
        /// <summary>
        /// Index i in these three lists always refers to the same group. Each successfully parsed
        /// group adds one entry to each list.
        /// </summary>
        List<BlueInt[]> _intList = new List<BlueInt[]>();
        List<OperatorType> _operatorList = new List<OperatorType>();
        List<bool> _resultList = new List<bool>();

        public override void OnUpdate()
        {
            for (int i = 0; i < _operatorList.Count; i++)
            {
                // Every branch overwrites the entry at index i. Since _operatorList only ever
                // holds EQ to LE, every entry is refreshed on each update.
                if (_operatorList[i] == OperatorType.EQ)
                {
                    if (_intList[i][0].Value == _intList[i][1].Value)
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
                    if (_intList[i][0].Value > _intList[i][1].Value)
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
                    if (_intList[i][0].Value >= _intList[i][1].Value)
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
                    if (_intList[i][0].Value < _intList[i][1].Value)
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
                    if (_intList[i][0].Value <= _intList[i][1].Value)
                    {
                        _resultList[i] = true;
                    }
                    else
                    {
                        _resultList[i] = false;
                    }

                }
            }
            bool result = false;
            // A single group's outcome is the result directly. ParaParser requires at least one
            // group, so index 0 always exists once parsing has succeeded.
            if (_resultList.Count == 1)
            {
                result = _resultList[0];
            }
            else
            {
                // Folds left to right without stopping early. For example, outcomes [true, false,
                // true] give true && false = false, then false && true = false under AND; under OR
                // they give true.
                result = _resultList[0];
                for (int i = 1; i < _resultList.Count; i++)
                {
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

            // The event is sent on every update while the combination holds, not only when it
            // changes from false to true.
            if (result)
            {
                SendEvent();
            }
        }

        /// <summary>
        /// Returns false at the first bad parameter after logging an error. Groups parsed before
        /// that point stay in the lists.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length < 2)
            {
                Debug.LogError("INT_MULTI_COMPARE|整数多重比较 触发传入参数个数应>=2个，请检查传入参数！");
                return false;
            }

            // The English forms are matched case-insensitively through ToLower, so "AND" and "Or"
            // are accepted; the symbol forms must match exactly.
            if (para_array[0] == "&&" || para_array[0].ToLower() == "and" || para_array[0] == "与")
            {
                _boolOperator = OperatorType.AND;
            }
            else if (para_array[0] == "||" || para_array[0].ToLower() == "or" || para_array[0] == "或")
            {
                _boolOperator = OperatorType.OR;
            }
            else
            {
                Debug.LogError("INT_MULTI_COMPARE|整数多重比较 触发参数格式错误，当前应传入“&&”、“and”或“与”表示“与计算”， “||”、“or”或“或”表示“或运算”，当前传入值为：" + para_array[0] + "！");
                return false;
            }

            for (int i = 1; i < para_array.Length; i++)
            {
                // Splits on either an ASCII or a full-width comma. For example, "*score, 10, >="
                // gives "*score", " 10" and " >=", which the trims below clean up. Exactly three
                // pieces are required.
                string[] split = para_array[i].Split(',', '，');
                if (split.Length != 3)
                {
                    Debug.LogError("INT_MULTI_COMPARE|整数多重比较 触发参数格式错误，一组浮点数运算应包含3个参数，当前传入值为：" + para_array[i] + "，不符合，请检查！");
                    return false;
                }

                BlueInt[] intArray = new BlueInt[2];
                for (int j = 0; j < 2; j++)
                {
                    split[j] = split[j].Trim();
                    // A "*" prefix names an existing shared variable. GetType is compared exactly,
                    // so the variable must be a BlueInt itself and not a subtype.
                    if (split[j].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(split[j].Substring(1)))
                        {
                            IBlueVar iv = BlueVarManager.GetBlueVar(split[j].Substring(1));
                            if (iv.GetType() == typeof(BlueInt))
                            {
                                intArray[j] = (BlueInt)iv;
                            }
                            else
                            {
                                Debug.LogError("INT_MULTI_COMPARE|整数多重比较  响应传入参数格式错误，第"+i+"组中的：" + split[j] + "，该BlueVar变量不是Int类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("INT_MULTI_COMPARE|整数多重比较  响应传入参数格式错误，第" + i + "组中的：" + split[j] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        // A literal is wrapped in a fresh BlueInt so OnUpdate reads both kinds of
                        // operand the same way. int.Parse throws on text that is not a number or
                        // falls outside the int range; the catch turns that into a logged parse
                        // failure.
                        try
                        {
                            intArray[j] = new BlueInt();
                            intArray[j].Value = int.Parse(split[j]);
                        }
                        catch
                        {
                            Debug.LogError("INT_MULTI_COMPARE|整数多重比较  响应传入参数格式错误，第" + i + "组中的：" + split[j] + "，应为Int变量，请检查参数填写！");
                            return false;
                        }
                    }
                }
                // The operand pair is stored before the operator is validated.
                _intList.Add(intArray);

                // The operator is trimmed and matched exactly. Both "=" and "==" mean equality,
                // and the EQ default is replaced by whichever branch matches.
                split[2] = split[2].Trim();
                OperatorType op = OperatorType.EQ;
                if (split[2] == "=" || split[2] == "==")
                {
                    op = OperatorType.EQ;
                }
                else if (split[2] == ">")
                {
                    op = OperatorType.GT;
                }
                else if (split[2] == ">=")
                {
                    op = OperatorType.GE;
                }
                else if (split[2] == "<")
                {
                    op = OperatorType.LT;
                }
                else if (split[2] == "<=")
                {
                    op = OperatorType.LE;
                }
                else
                {
                    Debug.LogError("INT_MULTI_COMPARE|整数多重比较  响应传入参数格式错误，应填“==”、“>”、 “>=”、 “<”、“<=”，当前值为：" + split[2] + "，请检查！");
                    return false;
                }
                _operatorList.Add(op);
                // This placeholder is overwritten on the first OnUpdate before it is ever read.
                _resultList.Add(true);
            }
            return true;
        }
    }

}
