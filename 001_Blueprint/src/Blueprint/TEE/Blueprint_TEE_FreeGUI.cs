/*
 * Draws one draggable IMGUI window, id 54, that is either a three-button management menu or a
 * one-button window shown during free operation, chosen by _currentState on each OnGUI pass. The
 * switch button sets _currentState to IsFree and the shared StateGlobalVar.CurrentPlayState to
 * PlayState.Free. The stop button returns them to Main and PlayState.Empty. GUI.Window hands back
 * each rect after dragging, so the rect fields keep window positions between frames, and OnGUI has
 * to be called from a host's OnGUI on every GUI pass.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.TEE
{

    public class Blueprint_TEE_FreeGUI
    {

        private FreeState _currentState = FreeState.Main;

        //<summary>下屬選項的選項字符數組</summary>
        private string[] _options = {"切换到自由操作",
                                       "设置当前状态",
                                       "返回"};

        private string[] _freeOptions = { "停止自由操作" };

        //<summary>用於矩形的定義</summary>
        private Rect _freeMainRect = new Rect(100, 100, 40, 80);

        //<summary>用於退進菜單的定義</summary>
        private Rect _freeWindowRect = new Rect(100, 100, 40, 80);

        //<summary>用於矩形高度的定義</summary>
        private float _btnHeight = 30f;

        //<summary>用於矩形間隔的定義</summary>
        private float _btnSeparation = 15f;

        //<summary>用於矩形寬度的定義</summary>
        private float _btnWidth = 150f;

        //<summary>構造函數，初始化高度與寬度</summary>
        public Blueprint_TEE_FreeGUI()
        {
            // Height is one gap above each button plus one below the last: with three options, 4 ×
            // 15 + 3 × 30 = 150. Width adds 15 px of margin on each side, so 150 + 30 = 180.
            _freeMainRect.height = (_options.Length + 1) * _btnSeparation + _btnHeight * _options.Length;
            _freeMainRect.width = _btnWidth + 30;

            // One option gives 2 × 15 + 30 = 60.
            _freeWindowRect.height = (_freeOptions.Length + 1) * _btnSeparation + _btnHeight * _freeOptions.Length;
            _freeWindowRect.width = _btnWidth + 30;
        }



        //<summary>OnGUI函數</summary>
        public void OnGUI()
        {
            // Both windows use id 54, and at most one is drawn per pass; SetState draws neither.
            if (_currentState == FreeState.Main)
                _freeMainRect = GUI.Window(54, _freeMainRect, FreeRoot, "自由操作管理界面");
            else if (_currentState == FreeState.IsFree)
                _freeWindowRect = GUI.Window(54, _freeWindowRect, FreeIng, "自由操作中");

        }


        //<summary>主界面的GUI定義</summary>
        //<param name="window_id">拖動的窗口序號</param>
        private void FreeRoot(int window_id)
        {
            for (int i = 0; i < _options.Length; i++)
            {
                // Button i sits at y = i × 30 + (i + 1) × 15 + 5, which gives 20, 65 and 110, so
                // the last button ends at 140 inside the 150-high window.
                if (GUI.Button(new Rect(15, i * _btnHeight + (i + 1) * _btnSeparation + 5, _btnWidth, _btnHeight), _options[i]))
                {
                    // Pressing 返回 does nothing here, and 设置当前状态 only writes a log line.
                    if (_options[i] != "返回")
                    {
                        if (_options[i] == "切换到自由操作")
                        {
                            FreeOperateControl(true);
                        }
                        else if (_options[i] == "设置当前状态")
                        {
                            Debug.Log("建设中ing！");
                        }
                    }
                }
            }
            // DragWindow comes after the buttons so they receive clicks first; the rest of the
            // window area drags it.
            GUI.DragWindow();
        }


        //<summary>自由操作中界面的GUI定義</summary>
        //<param name="window_id">拖動的窗口序號</param>
        private void FreeIng(int window_id)
        {
            for (int i = 0; i < _freeOptions.Length; i++)
            {
                // The y offset does not use i, so the single stop button sits at 15 + 5 = 20.
                if (GUI.Button(new Rect(15, _btnSeparation + 5, _btnWidth, _btnHeight), _freeOptions[i]))
                {
                    if (_freeOptions[i] == "停止自由操作")
                    {
                        FreeOperateControl(false);
                    }
                }
            }
            GUI.DragWindow();
        }


        //<summary>自由操作控制</summary>
        //<param name="is_free">是否自由操作</param>
        private void FreeOperateControl(bool is_free)
        {
            if (is_free)
            {
                _currentState = FreeState.IsFree;
                StateGlobalVar.CurrentPlayState = PlayState.Free;
            }
            else
            {
                _currentState = FreeState.Main;
                StateGlobalVar.CurrentPlayState = PlayState.Empty;
            }
            // The next window opens where the main window stands. The main rect is never moved
            // here, so the menu reappears where it was last dragged.
            _freeWindowRect.x = _freeMainRect.x;
            _freeWindowRect.y = _freeMainRect.y;
        }



        //<summary>用於接受事件觸發的函數</summary>
        //<param name="event_receiver">用於接受事件觸發的函數</param>
        public void Setter(Action<string> event_receiver)
        {

        }




        //<summary>管理界面狀態的枚舉變量</summary>
        private enum FreeState
        {
            /// <summary>
            /// Main and IsFree choose which window OnGUI draws.
            /// </summary>
            Main,
            IsFree,
            SetState
        }

    }
}
