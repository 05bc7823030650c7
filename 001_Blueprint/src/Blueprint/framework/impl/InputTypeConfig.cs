/*
 * Holds the static tables that link type names used in blueprint configuration to .NET types and
 * to the converter that turns text into values of those types. Init reads rows that pair an alias
 * with a converter class name, creates the converter, and records alias to value type, value type
 * to converter, and alias to type name. InputTypeGet answers any name from the cache first and by
 * reflection second; InitValueGet hands text to the converter registered for a type. All callers
 * share this state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Blueprint.Data;

/*
 输入类型配置文件有以下几个功能：
 1、A类型转化为B类型，只需要更换配置表
 2、对编辑器输入端提供类型判断条件
 3、对帮助节点输入栏提供类型判断条件
 4、将不同类型的值转化为一定格式的string，生成蓝图逻辑脚本
 5、当蓝图逻辑启动后，将从蓝图逻辑脚本中读取的string类型的值转化为对应类型的值
 
 InputInfo中的InputType属性会存储类型的字符串，但是Type类型变量无法通过反射进行赋值，因此需要使用SYSTEM_TYPE类型
 text类型也是SYSTEM_TYPE类型的一种
 */

namespace Blueprint.framework.impl
{
    public class InputTypeConfig
    {
        /// <summary>
        /// Maps a trimmed, lower-cased name to a type; holds both Init aliases, such as "int" to
        /// System.Int32, and every name InputTypeGet has resolved by reflection, including
        /// converter class names.
        /// </summary>
        private static Dictionary<string, Type> InputTypeDic = new Dictionary<string, Type>();
        private static Dictionary<string, string> TypeMapping = new Dictionary<string, string>();

        #region 类型转化函数接口

        /// <summary>
        /// One converter per value type; when two aliases yield the same VarType, the converter
        /// from the earlier row is kept.
        /// </summary>
        private static Dictionary<Type, IExtensionVariable> _initValueDic = new Dictionary<Type, IExtensionVariable>();

        #endregion

        public static bool Init(BlueTable table)
        {
            for (int i = 0; i < table.RowCount; i++)
            {
                // Rows with an empty alias or an empty class name are skipped without an error.
                if (table[i][0] == "" || table[i][1] == "")
                {
                    continue;
                }

                table[i][0] = table[i][0].ToLower();
                // Resolving the converter class also caches its lower-cased class name in
                // InputTypeDic, as a side effect of InputTypeGet.
                Type standard_type = InputTypeGet(table[i][1]);
                if (standard_type == null)
                {
                    FrameworkErrorManager.Add(FrameworkError.Error(table.Pos(i, 1),
                        "系统变量类型：" + table[i][0] + "对应类：" + table[i][1] + "，该B系统变量类不存在，未在系统中实现！",
                        table.FilePath));
                    // Init stops at the first bad row, so rows before it stay registered and later
                    // rows are never read.
                    return false;
                }

                // The named class needs a public parameterless constructor and must implement
                // IExtensionVariable, or this line throws.
                IExtensionVariable iExtensionVariable = (IExtensionVariable) Activator.CreateInstance(standard_type);
                if (InputTypeDic.ContainsKey(table[i][0]))
                {
                    FrameworkErrorManager.Add(FrameworkError.Error(table.Pos(i, 0),
                        "系统变量类型：" + table[i][0] + "，该系统变量已创建，请检查！",
                        table.FilePath));

                    return false;
                }

                InputTypeDic.Add(table[i][0], iExtensionVariable.VarType);

                if (!_initValueDic.ContainsKey(iExtensionVariable.VarType))
                {
                    _initValueDic.Add(iExtensionVariable.VarType, iExtensionVariable);
                }

                TypeMapping.Add(table[i][0], iExtensionVariable.VarType.ToString());
            }

            return true;
        }

        public static Type InputTypeGet(string type_string)
        {
            if (type_string == "")
            {
                return null;
            }

            string type_key = type_string.Trim().ToLower();
            if (InputTypeDic.ContainsKey(type_key))
            {
                return InputTypeDic[type_key];
            }

            if (TypeMapping.ContainsKey(type_key))
            {
                type_string = TypeMapping[type_key];
            }

            // Type.GetType with a plain name searches only the executing assembly and mscorlib,
            // hence the searches of Assembly-CSharp and of every loaded assembly below; the final
            // true makes the match case-insensitive.
            Type vt_type = Type.GetType(type_string, false, true);
            if (vt_type == null)
            {
                //Unity程序集为：Assembly-CSharp
                Assembly ass = Assembly.Load("Assembly-CSharp");
                vt_type = ass.GetType(type_string, false, true);
            }

            //当前域下所有载入的程序集都找一下
            if (vt_type == null)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var ass in assemblies)
                {
                    vt_type = ass.GetType(type_string, false, true);
                    if (vt_type != null)
                    {
                        break;
                    }
                }
            }

            if (vt_type == null)
            {
                // Unresolved names are logged but not cached, so each later lookup of the same
                // name repeats the search and logs again.
                FrameworkErrorManager.Add(FrameworkError.Error("",
                    "Type: " + type_string + "，该类型在所有程序集中都不存在！",
                    ""));
            }

            //不等于null代表有这个类型：
            //可能是自定义变量配置文件中写的A类型，实际上是B类型，BLenVar_Type.type="MyLib.B"，这样的话就会生成新的映射关系
            //在InputBasic.xml表格中输入任何类型，都会先判断，如果是自定义变量配置表中对应过的类型，就会是对应该类型
            if (vt_type != null && !InputTypeDic.ContainsKey(type_key))
            {
                InputTypeDic.Add(type_key, vt_type);
            }

            return vt_type;
        }

        public static object InitValueGet(Type type, string value_str, ref bool is_right, ref string error_info)
        {
            // Lookup is by exact Type, so a type that InputTypeGet resolved but that Init never
            // registered has no converter and yields null.
            if (_initValueDic.ContainsKey(type))
            {
                return _initValueDic[type].InitValue(value_str, ref is_right, ref error_info);
            }
            else
            {
                is_right = false;
                error_info = "Type: " + type + ", 值: " + value_str + "，该类型未定义，不可使用，当前返回null！";
                return null;
            }
        }

        private static void Clear()
        {
            InputTypeDic.Clear();
            TypeMapping.Clear();
            _initValueDic.Clear();
        }
    }
}
