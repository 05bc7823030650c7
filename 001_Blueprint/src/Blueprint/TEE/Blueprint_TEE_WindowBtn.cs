/*
 * Draws a draggable IMGUI window, id 52, with one button per option string in a single column, and
 * passes the pressed option's text to the receiver set by SetterReceiver. Setter and SetterSize
 * both end in WindowInit, which recomputes the window size and caches each button's y position, so
 * options and sizes have to go through them. The X, Y, Width and Height properties read and write
 * the same rect that GUI.Window updates while dragging.
 */
using System;
using UnityEngine;

namespace Blueprint.TEE
{

    public class Blueprint_TEE_WindowBtn
    {

        //<summary>下屬選項的選項字符數組</summary>
        private string[] _options = { "自动教练考",
                                      "表格编辑",
                                      "播放控制"};

        /// <summary>
        /// Starts null and is filled only by WindowInit, so Setter or SetterSize has to run before
        /// the first OnGUI.
        /// </summary>
        private float[] _heightCollection;

        //<summary>用於矩形的定義</summary>
        private Rect _winRect = new Rect(100, 100, 40, 80);


        //<summary>用於矩形高度的定義</summary>
        private float _btnHeight = 30f;

        //<summary>用於矩形間隔的定義</summary>
        private float _btnSeparation = 15f;

        //<summary>用於矩形寬度的定義</summary>
        private float _btnWidth = 150f;

        private string _title = "";

        //<summary>事件傳送器的定義</summary>
        private Action<string> _distribute;


        public void Setter(string[] options, string title_str)
        {
            _options = options;
            _title = title_str;
            WindowInit();
        }


        public void SetterReceiver(Action<string> receiver)
        {
            _distribute = receiver;
        }


        //<summary>設置尺寸</summary>
        //<param name="win_rect">窗口的大小與基點</param>
        //<param name="btn_height">按鈕高度</param>
        //<param name="btn_width">按鈕寬度</param>
        //<param name="btn_sep">按鈕的間隔</param>
        public void SetterSize(Rect win_rect, float btn_height, float btn_width, float btn_sep)
        {
            _winRect = win_rect;

            _btnHeight = btn_height;
            _btnWidth = btn_width;
            _btnSeparation = btn_sep;

            WindowInit();
        }



        private void WindowInit()
        {
            // Uses a gap above each button plus one below the last, with 5 px extra: three options
            // at the defaults give 4 × 15 + 90 + 5 = 155.
            _winRect.height = (_options.Length + 1) * _btnSeparation + _btnHeight * _options.Length + 5;
            _winRect.width = _btnWidth + 30;

            _heightCollection = new float[_options.Length];
            for (int i = 0; i < _options.Length; i++)
            {   
                // With the defaults this gives 20, 65 and 110.
                _heightCollection[i] = i * _btnHeight + (i + 1) * _btnSeparation + 5;
            }

        }

        public void OnGUI()
        {
            _winRect = GUI.Window(52, _winRect, Window, _title);
        }


        private void Window(int window_id)
        {
            for(int i = 0; i < _options.Length; i++)
            {
                if(GUI.Button(new Rect(15, _heightCollection[i], _btnWidth, _btnHeight), _options[i]))
                {
                    // Clicks are dropped until a receiver is set.
                    if(_distribute != null)
                    {
                        // The receiver gets the visible label, so it has to match on the option
                        // strings.
                        _distribute(_options[i]);
                    }
                }
            }
            GUI.DragWindow();
        }

        public float X
        {
            get
            {
                return _winRect.x;
            }
            set
            {
                _winRect.x = value;
            }
        }

        public float Y
        {
            get
            {
                return _winRect.y;
            }
            set
            {
                _winRect.y = value;
            }
        }

        /// <summary>
        /// A width or height set here is overwritten by the next Setter or SetterSize call.
        /// </summary>
        public float Width
        {
            get
            {
                return _winRect.width;
            }
            set
            {
                _winRect.width = value;
            }
        }

        public float Height
        {
            get
            {
                return _winRect.height;
            }
            set
            {
                _winRect.height = value;
            }
        }
    }
}
