/*
 * Builds the editor's canvas UI and binds its controls to handlers supplied by the caller, all
 * through static members. MainUGUIInit creates the canvas and registers elements into named switch
 * groups on _uguiSwitch, where each key of a group lists the elements that make up one state. It
 * then binds buttons, toggles and input fields through _uguiEvent. Every button binding carries an
 * action name, a group and a key, and a handler can pass that group and key back to SwitchMainUGUI
 * to show that state. The static constructor registers Clear with BlueprintReset.AddContinuous,
 * and the groups exist only after MainUGUIInit has run.
 */
using System;
using Blueprint.framework.impl;

using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.TEE
{
    public class Blue_TEE_UI
    {
        /// <summary>
        /// The dotted element paths below all start with this name, so it cannot change without
        /// them.
        /// </summary>
        public static string CanvasName = "__BlueCanvas";
        /// <summary>
        /// Receives every button, toggle and input binding made in MainUGUIInit.
        /// </summary>
        private static Blue_UGUILogic _uguiEvent = new Blue_UGUILogic();
        /// <summary>
        /// Receives every group and key registration made in MainUGUIInit; SwitchMainUGUI switches
        /// through it.
        /// </summary>
        private static Blue_UGUISwitch _uguiSwitch = new Blue_UGUISwitch();

        /// <summary>
        /// 相當於某種構造函數。該自定義模組中唯一一個非外部調用的方法
        /// </summary>
         static Blue_TEE_UI()
        {
            //自動用到的方法。
            BlueprintReset.AddContinuous(Clear);
        }

        /// <summary>
        /// 主面板的UGUI初始化
        /// </summary>
        public static void MainUGUIInit(Action<string, string, string, ActionType> button_action,
                                         Action<string, bool> toggle_event, Action<string, string> input_event)
        {
            //先來創建個Canvas完事。
            Blue_UGUISwitch.CreateUGUI(CanvasName);

            //Main面板的轉換。
            //主菜單面板，弄一個對卡錯位的地方。
            _uguiSwitch.AddElement("主菜单", "主菜单", CanvasName, "EditorMainPanel");
            //自動主菜單面板
            _uguiSwitch.AddElement("主菜单", "自动记录主菜单", CanvasName, "AutoMainPanel");
            //選擇案例面板
            _uguiSwitch.AddElement("主菜单", "案例选择", CanvasName, "CaseChoosePanel");
            //新案例面板
            _uguiSwitch.AddElement("主菜单", "新案例", CanvasName, "NewCasePanel");
            //自動操作編輯器
            _uguiSwitch.AddElement("主菜单", "自动记录编辑器", CanvasName, "AutoTEEPanel");
            // All six editor panels are keys of the single group 主菜单, which SwitchMainUGUI handles
            // with an extra true argument to ElementSwitch.
            _uguiSwitch.AddElement("主菜单", "自由操作主菜单", CanvasName, "FreeMainPanel");

            //自由操作菜單
            _uguiSwitch.AddElement("自由操作菜单", "自由操作开", CanvasName, "FreeOperationOn");
            // The on and off buttons bound below move this group between its two keys, 自由操作开 and
            // 自由操作关.
            _uguiSwitch.AddElement("自由操作菜单", "自由操作关", CanvasName, "FreeOperationOff");

            //表格編輯器展示與消失
            _uguiSwitch.AddElement("表格编辑器", "表格编辑器开", CanvasName, "TableEditor");
            // A key may list several elements, which switch together: 表格编辑器开 holds TableEditor and
            // the TableBtnOff button, while 表格编辑器关 holds only TableBtn.
            _uguiSwitch.AddElement("表格编辑器", "表格编辑器开", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.TableBtnOff");
            _uguiSwitch.AddElement("表格编辑器", "表格编辑器关", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.TableBtn");

            //播放控制器伸縮
            _uguiSwitch.AddElement("播放控制器", "播放控制器开", CanvasName, "PlayControlWindow");
            _uguiSwitch.AddElement("播放控制器", "播放控制器开", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayBtnOff");
            _uguiSwitch.AddElement("播放控制器", "播放控制器关", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayBtn");


            /*自動界面的分頁效果（播放與記錄）*/
            //自動記錄頁面
            _uguiSwitch.AddElement("教练考窗口", "自动记录", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecord");
            // The record tab's key lists the record page together with PlayerPanel, the button
            // bound below to request 播放控制. The play tab's key lists AutoRecordPanel, which
            // requests 自动记录, so each tab shows the way to the other.
            _uguiSwitch.AddElement("教练考窗口", "自动记录", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecordPanelOn");
            _uguiSwitch.AddElement("教练考窗口", "自动记录", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.PlayerPanel");
            //播放控制頁面
            _uguiSwitch.AddElement("教练考窗口", "播放控制", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player");
            _uguiSwitch.AddElement("教练考窗口", "播放控制", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecordPanel");
            _uguiSwitch.AddElement("教练考窗口", "播放控制", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.PlayerPanelOn");
            _uguiSwitch.AddElement("播放控制器", "播放控制器开", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayBtnOff");
            _uguiSwitch.AddElement("播放控制器", "播放控制器关", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayBtn");

            //暫停相關
            _uguiSwitch.AddElement("播放按钮控制", "播放", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.Pause");
            // Key 播放 lists the Pause buttons of both player copies, and 暂停 lists their Play
            // buttons. Play requests 播放 and Pause requests 暂停, so the pair alternates.
            _uguiSwitch.AddElement("播放按钮控制", "播放", CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.Pause");
            _uguiSwitch.AddElement("播放按钮控制", "暂停", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.Play");
            _uguiSwitch.AddElement("播放按钮控制", "暂停", CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.Play");
            // Recording follows the same pattern: StartRecord requests 播放, which shows
            // PauseRecord, and PauseRecord requests 暂停, which shows StartRecord.
            _uguiSwitch.AddElement("记录按钮控制", "播放", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecord.PauseRecord");
            _uguiSwitch.AddElement("记录按钮控制", "暂停", CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecord.StartRecord");

            //彈出式窗口
            _uguiSwitch.AddElement("弹出式窗口", "弹出式窗口", CanvasName, "PopupWindow");

            //按鈕事件的定義與創建
            _uguiEvent.CreateButtonAction(CanvasName, "AutoTEE", "启用自动案例生成", "主菜单", "自动记录主菜单", ActionType.JustSwitch, button_action);
            // Each binding passes the canvas, the element, an action name, a group, a key and an
            // ActionType. button_action takes three strings and an ActionType. Elements are given
            // either as a short name or as a dotted path from the canvas.
            _uguiEvent.CreateButtonAction(CanvasName, "FreeTEE", "启用自由操作", "主菜单", "自由操作主菜单", ActionType.JustSwitch, button_action);
            // Key -1 is not registered in any group here; only this close button and the popup
            // confirm use it.
            _uguiEvent.CreateButtonAction(CanvasName, "CloseTEE", "关闭主面板", "主菜单", "-1", ActionType.JustSwitch, button_action);

            _uguiEvent.CreateButtonAction(CanvasName, "FreeOperationOn", "自由操作开", "自由操作菜单", "自由操作关", ActionType.ActionSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "FreeOperationOff", "自由操作关", "自由操作菜单", "自由操作开", ActionType.ActionSwitch, button_action);
            // BackToMain is bound twice under one action name: once to key 自由操作开 of 自由操作菜单 and
            // once to key 主菜单 of 主菜单.
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Free.FreeMainPanel.BackToMain", "自由操作返回", "自由操作菜单", "自由操作开", ActionType.ActionSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Free.FreeMainPanel.BackToMain", "自由操作返回", "主菜单", "主菜单", ActionType.ActionSwitch, button_action);
            
            _uguiEvent.CreateButtonAction(CanvasName, "CaseChoose", "案例选择", "主菜单", "案例选择", ActionType.ActionSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "NewCase", "创建新案例", "主菜单", "新案例", ActionType.JustSwitch, button_action);

            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoMainPanel.BackToMain", "教练考返回主面板", "主菜单", "主菜单", ActionType.JustSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.CaseChoosePanel.BackToMain", "案例选择返回", "主菜单", "自动记录主菜单", ActionType.JustSwitch, button_action);
            // Confirming a new case is the only main-menu binding with LogicSwitch; the back
            // buttons beside it use JustSwitch.
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.NewCasePanel.Submit", "创建新案例确认", "主菜单", "自动记录编辑器", ActionType.LogicSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.NewCasePanel.BackToMain", "创建新案例返回", "主菜单", "自动记录主菜单", ActionType.JustSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecordPanel", "切换到自动记录界面", "教练考窗口", "自动记录", ActionType.ActionSwitch, button_action);
            // JustAction bindings still pass a group and key; most player buttons below repeat 主菜单
            // and 自动记录编辑器.
            _uguiEvent.CreateButtonAction(CanvasName, "SetInit", "设定初始状态", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);

            //自動控制代碼
            _uguiEvent.CreateButtonAction(CanvasName, "StartRecord", "启动自动记录", "记录按钮控制", "播放", ActionType.LogicSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "PauseRecord", "暂停自动记录", "记录按钮控制", "暂停", ActionType.ActionSwitch, button_action);
            // Stop requests key 暂停, which shows StartRecord again, as after a pause.
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.AutoRecord.Stop", "停止自动记录", "记录按钮控制", "暂停", ActionType.JustAction, button_action);

            //播放控制界面代碼
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.PlayerPanel", "切换到播放控制界面", "教练考窗口", "播放控制", ActionType.ActionSwitch, button_action);

            //自動控制代碼
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.Play", "播放", "播放按钮控制", "播放", ActionType.ActionSwitch, button_action);
            // Each Duli PlayControlWindow control is bound with the same action name as its
            // AutoTEEPanel twin.
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.Play", "播放", "播放按钮控制", "播放", ActionType.ActionSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.SpeedDown", "减速", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.SpeedDown", "减速", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.LastStep", "上一步", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.LastStep", "上一步", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.Pause", "暂停", "播放按钮控制", "暂停", ActionType.ActionSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.Pause", "暂停", "播放按钮控制", "暂停", ActionType.ActionSwitch, button_action);

            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.NextStep", "下一步", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.NextStep", "下一步", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.SpeedUp", "加速", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.SpeedUp", "加速", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.Stop", "停止", "播放按钮控制", "暂停", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.PlayControlWindow.Stop", "停止", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.Jump.JumpBtn", "运行", "主菜单", "自动记录编辑器", ActionType.JustAction, button_action);
            // PlayBtn requests 播放控制器开, whose key lists PlayControlWindow and PlayBtnOff.
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayBtn", "播放控制器开", "播放控制器", "播放控制器开",
                                            ActionType.JustSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.Player.PlayBtnOff", "播放控制器关", "播放控制器", "播放控制器关",
                                            ActionType.JustSwitch, button_action);


            // Leaving the editor shows key 自动记录主菜单, as the case-choice and new-case back buttons
            // do.
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.CloseBtn", "教练考编辑返回", "主菜单", "自动记录主菜单", ActionType.JustSwitch, button_action);


            //表格可用代碼
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.TableBtn", "表格编辑器开", "表格编辑器", "表格编辑器开",
                                            ActionType.JustSwitch, button_action);
            // TableBtnOff and the table editor's own CloseBtn both request 表格编辑器关, which shows
            // TableBtn again.
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Auto.AutoTEEPanel.TableBtnOff", "表格编辑器关", "表格编辑器", "表格编辑器关",
                                            ActionType.JustSwitch, button_action);
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.TEEEditor.Duli.TableEditor.CloseBtn", "表格编辑器关", "表格编辑器", "表格编辑器关",
                                            ActionType.JustSwitch, button_action);
            //按钮事件的定义与创建
            _uguiEvent.CreateButtonAction(CanvasName, "__BlueCanvas.PopupWindow.Confirm", "弹出窗口关闭", "弹出式窗口", "-1", ActionType.JustSwitch, button_action);
            //选框事件的定义与创建
            _uguiEvent.CreateToggleAction(CanvasName, "AutoState", "当前状态", toggle_event);
            // Toggles and input fields carry only an element and a name, with no group or key;
            // their handlers take (string, bool) and (string, string).
            _uguiEvent.CreateToggleAction(CanvasName, "CoverState", "是否覆盖", toggle_event);
            //输入框事件的定义与创建
            _uguiEvent.CreateInputFieldAction(CanvasName, "NewCaseName", "新案例名", input_event);
            _uguiEvent.CreateInputFieldAction(CanvasName, "TableInput", "表序号输入", input_event);
            _uguiEvent.CreateInputFieldAction(CanvasName, "RowInput", "行序号输入", input_event);
        }

        /// <summary>
        /// 這是個歷史遺留問題。因爲我一開始沒想到有播放功能哦～。
        /// </summary>
        public static void TableEditorUGUIInit()
        {
        }

        /// <summary>
        /// 注意初始化這個方法之前。
        /// 首先要執行表格編輯器初始化
        /// </summary>
        public static void PlayerUGUIInit(Action<string, string, string, ActionType> button_action)
        {
        }


        /// <summary>
        /// 控制UGUI的顯示
        /// </summary>
        /// <param name="group_id">元素組的名稱</param>
        /// <param name="element_key">元素的查找鍵</param>
        public static void SwitchMainUGUI(string group_id, string element_key)
        {

            // Only 主菜单 uses the three-argument ElementSwitch with true; every other group uses the
            // two-argument form.
            if (group_id == "主菜单")
            {
                _uguiSwitch.ElementSwitch(group_id, element_key, true);
            }
            else
            {
                _uguiSwitch.ElementSwitch(group_id, element_key);
            }
        }


        /// <summary>
        /// The body is empty; the table editor's keys live in group 表格编辑器 and are switched through
        /// SwitchMainUGUI.
        /// </summary>
        public static void SwitchTableEditorUGUI(string group_id, string element_key)
        {

        }


        /// <summary>
        /// Runs through the registration made in the static constructor, and being public can also
        /// be called directly.
        /// </summary>
        public static void Clear()
        {
            // Empties both helpers that MainUGUIInit filled.
            _uguiEvent.Clear();
            _uguiSwitch.ClearCase();
        }
    }
}
