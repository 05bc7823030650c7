/*
 * Parses the initial-value text of a list variable. The first segment names the element type, and
 * each later segment is either "*name" for an existing variable or a literal that becomes a new
 * element. The elements are gathered under the type name as the single key of a dictionary. Any
 * failure sets is_right to false, fills error_info and returns null.
 */
using Blueprint.framework.api;
using System.Collections.Generic;
using System;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 这里是BlueVar算法库的扩展；
    /// </summary>
    public class Blueprint_Unity_BlueList : IExtensionVariable
    {
        public Blueprint_Unity_BlueList()
        {
            
        }

        public Type VarType
        {
            get { return typeof(List<IBlueVar>); }
        }

        /// <summary>
        /// 该方法是解析这个变量类型的初始化参数；
        /// </summary>
        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            // With segments such as a type name, "*v" and a literal, the list gets the existing
            // variable v and a new instance holding the literal.
            List<string> tmpParaList = BlueStringFormat.StrSubsection(value_str);
            // An empty string, which yields no segments, has no type name and fails here.
            if (tmpParaList.Count < 1)
            {
                is_right = false;
                error_info = value_str + ",不存在参数!";
                return null;
            }

            Type tmpType = BlueVarManager.BlueVarTypeGet(tmpParaList[0]);
            if (tmpType == null)
            {
                is_right = false;
                error_info = value_str + ",该Type类型不存在!";
                return null;
            }

            // The dictionary always holds exactly one entry, keyed by the type name from the first
            // segment.
            Dictionary<string, List<IBlueVar>> tmpVarListDic = new Dictionary<string, List<IBlueVar>>();

            tmpVarListDic[tmpParaList[0]] = new List<IBlueVar>();

            //准备获取该类型的输入数组类型；
            Type tmpInput = InputTypeConfig.InputTypeGet(tmpParaList[0]);

            // Starting at 1 skips the type name; a type with no further segments yields an empty
            // list.
            for (int i = 1; i < tmpParaList.Count; i++)
            {
                //如果是变量；
                if (tmpParaList[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(tmpParaList[i].Substring(1)))
                    {
                        IBlueVar tmpVar = BlueVarManager.GetBlueVar(tmpParaList[i].Substring(1));
                        // A referenced variable must have exactly the configured input type, or
                        // the whole parse fails.
                        if (tmpVar.VarType == tmpInput)
                        {
                            tmpVarListDic[tmpParaList[0]].Add(tmpVar);
                        }
                        else
                        {
                            is_right = false;
                            error_info = tmpParaList[i] + ",该Type为" + tmpVar.VarType + ",不符合要求，应该是" + tmpInput + "类型!";
                            return null;
                        }
                    }
                    else
                    {
                        is_right = false;
                        error_info = tmpParaList[i] + "，系统中没有该BlueVar变量！";
                        return null;
                    }
                }
                else//如果是静态值；
                {
                    // Each literal gets its own new instance of the element type, so the type
                    // needs a parameterless constructor.
                    IBlueVar tmpVar = (IBlueVar)Activator.CreateInstance(tmpType);
                    object tmpObj = InputTypeConfig.InitValueGet(tmpInput, tmpParaList[i], ref is_right, ref error_info);
                    // InitValueGet reports failure through is_right, and error_info as well; the
                    // partly built list is discarded.
                    if (!is_right) return null;

                    tmpVar.SetValue(tmpObj);

                    tmpVarListDic[tmpParaList[0]].Add(tmpVar);
                }
            }

            return tmpVarListDic;
        }
    }
}
