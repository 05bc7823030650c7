/*
 * Runs the loaders for each table kind in a fixed order. The order is state extensions, formulas,
 * UI manager setup, trigger extensions, response extensions, trigger table, response table,
 * objects and states, and finally end-of-frame setup. The first stage that fails prints its errors
 * under the stage label and ends Init with false. After each stage, its warnings are printed. The
 * order matters because, for example, the response table accepts only types already registered by
 * the response extension stage. A static _loaded flag relaxes the rules on later loads: missing
 * extension tables no longer stop them.
 */
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;
using Blueprint.framework.impl;
using Expression;
using Expression.api;


namespace Blueprint.framework.impl
{
    public class FrameworkInitializer
    {
        #region 关键

        /// <summary>
        /// Keys name table kinds such as "Formula", "Trigger" or "State", and each maps to its
        /// sheet sets. The constructor replaces the empty dictionary created here.
        /// </summary>
        Dictionary<string, List<BlueTableSet>> _middle_Data = new Dictionary<string, List<BlueTableSet>>();
        public FrameworkInitializer(Dictionary<string, List<BlueTableSet>> middle_data)
        {
            _middle_Data = middle_data;
        }
        public bool Init(string project_name)
        {
            // In the editor, a failed key check in FrameworkTools stops initialization with a
            // warning. The first read of IsAllow runs that class's static constructor. Outside the
            // editor, this check is skipped.
            if (Application.isEditor && !FrameworkTools.IsAllow)
            {
                FrameworkErrorManager.Add(FrameworkError.Warning("无", "2代平台（Blueprint）被加密，请检查解密文件是否正确，路径：" + Application.dataPath + "/Blueprint_Key.txt", ""));
                return false;
            }

            //状态表达式扩展
            if (_middle_Data.ContainsKey("StateExtension"))
            {
                StateExtensionInitializer stateExtensionInitializer = new StateExtensionInitializer(_middle_Data["StateExtension"]);
                if (!stateExtensionInitializer.Init())
                {
                    FrameworkErrorManager.Print("状态表达式扩展初始化");
                    return false;
                }
            }
            else
            {
                // A missing state extension table gives a warning only on the first load, and
                // nothing on later loads. It never stops initialization.
                if (!_loaded)
                {
                    FrameworkErrorManager.Add(FrameworkError.Warning("无", "状态表达式扩展表无数据，如果有使用，请添加相关状态表达式扩展表格！", ""));
                }
            }

            FrameworkErrorManager.PrintWarnning("状态表达式扩展初始化");

            //公式表
            if (_middle_Data.ContainsKey("Formula"))
            {
                FormulaInitializer FormulaInitializer = new FormulaInitializer(_middle_Data["Formula"]);
                if (!FormulaInitializer.Init(project_name))
                {
                    FrameworkErrorManager.Print("公式表初始化");
                    return false;
                }
            }
            else
            {
                // A missing formula table is only a warning on every load, so projects without
                // variables still start; the trigger variables (激活触发, ActiveTrigger, 关联状态,
                // StateID) that FormulaInitializer creates are still made.
                FrameworkErrorManager.Add(FrameworkError.Warning("无", "公式表无数据，如果在框架中使用了任何变量和公式，请添加相应的公式表！", ""));
                new FormulaInitializer(new List<BlueTableSet>()).Init(project_name);
            }
            FrameworkErrorManager.PrintWarnning("公式表初始化");

            // Runs after the formula stage and before the trigger stage, and only when every
            // earlier stage has passed.
            Blue_UGUI_Manager.Init();

            //触发函数扩展初始化
            if (_middle_Data.ContainsKey("TriggerExtension"))
            {
                TriggerExtensionInitializer triggerExtensionInitializer = new TriggerExtensionInitializer(_middle_Data["TriggerExtension"]);
                if (!triggerExtensionInitializer.Init())
                {
                    FrameworkErrorManager.Print("触发函数扩展初始化");
                    return false;
                }
            }
            else
            {
                // Trigger extensions are required on the first load. Later loads reuse what
                // earlier loads registered.
                if (!_loaded)
                {
                    FrameworkErrorManager.Add(FrameworkError.Error("无", "触发函数扩展表无数据，请添加相关触发函数扩展表格！", ""));
                    FrameworkErrorManager.Print("触发函数扩展初始化");
                    return false;
                }
            }
            FrameworkErrorManager.PrintWarnning("触发函数扩展初始化");

            //响应函数扩展初始化
            if (_middle_Data.ContainsKey("RespondExtension"))
            {
                // This must run before the response table stage, which rejects rows whose type is
                // not registered here.
                RespondExtensionInitializer respondExtensionInitializer = new RespondExtensionInitializer(_middle_Data["RespondExtension"]);
                if (!respondExtensionInitializer.Init())
                {
                    FrameworkErrorManager.Print("响应函数扩展初始化");
                    return false;
                }
            }
            else
            {
                if (!_loaded)
                {
                    FrameworkErrorManager.Add(FrameworkError.Error("无", "响应函数扩展表无数据，请添加相关响应函数扩展表格！", ""));
                    FrameworkErrorManager.Print("响应函数扩展初始化");
                    return false;
                }
            }
            FrameworkErrorManager.PrintWarnning("响应函数扩展初始化");

            //触发表
            if (_middle_Data.ContainsKey("Trigger"))
            {
                TriggerTableInitializer trigger = new TriggerTableInitializer(_middle_Data["Trigger"]);
                if (!trigger.Init(project_name))
                {
                    FrameworkErrorManager.Print("触发表初始化");
                    return false;
                }
            }
            else
            {
                // The trigger, response and state tables are required on every load, with no
                // relaxation through _loaded.
                FrameworkErrorManager.Add(FrameworkError.Error("无", "触发表无数据，请添加相关触发表格！", ""));
                FrameworkErrorManager.Print("触发表初始化");
                return false;
            }
            FrameworkErrorManager.PrintWarnning("触发表初始化");

            //响应表
            if (_middle_Data.ContainsKey("Respond"))
            {
                RespondTableInitializer respond = new RespondTableInitializer(_middle_Data["Respond"]);
                if (!respond.Init(project_name))
                {
                    FrameworkErrorManager.Print("响应表初始化");
                    return false;
                }
            }
            else
            {
                FrameworkErrorManager.Add(FrameworkError.Error("无", "响应表无数据，请添加相关响应表格！", ""));
                FrameworkErrorManager.Print("响应表初始化");
                return false;
            }
            FrameworkErrorManager.PrintWarnning("响应表初始化");

            //对象与状态表
            if (_middle_Data.ContainsKey("State"))
            {
                BlueprintObjectInitializer blueprintObjectInitializer = new BlueprintObjectInitializer(_middle_Data["State"]);
                if (!blueprintObjectInitializer.Init(project_name))
                {
                    FrameworkErrorManager.Print("对象和状态初始化");
                    return false;
                }
            }
            else
            {
                FrameworkErrorManager.Add(FrameworkError.Error("无", "状态表无数据，请添加相关状态表格！", ""));
                FrameworkErrorManager.Print("对象和状态初始化");
                return false;
            }

            FrameworkErrorManager.PrintWarnning("对象和状态初始化");

            // Reached only when all stages have passed.
            Blueprint_EndOfFrame.Init(project_name);
            // Set only after full success, so a failed first load keeps the strict checks for
            // missing extension tables on the next attempt.
            _loaded = true;
            return true;
        }

        /// <summary>
        /// 是否加载过一次，二次加载可以选择某些表格未定义的时候抛出warning而不是error
        /// </summary>
        private static bool _loaded = false;
        #endregion
    }
}
