/*
 * Reads a per-project spreadsheet into three dictionaries keyed by task, then plays the matching
 * video in an IMGUI window. SetVedioName decides whether the current task may show a video, stores
 * its key in the static _vedioString and shows or hides the menu icon. StartMovie, or the P key,
 * passes that key's video name and rect to StartPlayMovie. StartPlayMovie loads the video, sizes
 * the window and sets _showMovie, which makes OnGUI draw the window until it is closed. Initial
 * runs from Start, so the lookups only find entries after Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Blueprint.Data;
using System;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;

public class TestVedioCamera : MonoBehaviour
{
		/// <summary>
		/// Key of the task whose video can play now; empty means none. It is static, so every
		/// instance shares it, and StartPlayMovie also reads it to pick the display mode.
		/// </summary>
		public static string _vedioString=string.Empty;
        /// <summary>
        /// Display mode used when the sheet's show-type cell is neither true nor false: true keeps
        /// the sheet's window, false sends the video to the second screen when multi-screen is
        /// enabled.
        /// </summary>
        public static bool _isVedioMinmap = true;
        HidingMenu _myHidingMenu;

        GUIStyle _guistyleBG = new GUIStyle();
        GUIStyle _guistylePlay = new GUIStyle();
        GUIStyle _guistylePause = new GUIStyle();
        GUIStyle _guistyleClose = new GUIStyle();
        Texture2D _texBG;
        Texture2D _texPlay;
        Texture2D _texPause;
        Texture2D _texClose;
        Texture2D _texUP;
        Texture2D _texDOWN;

        /// <summary>
        /// Window position and size; GUI.Window writes the dragged position back into it each time
        /// the window is drawn.
        /// </summary>
        Rect _movieWindowRect;
        /// <summary>
        /// OnGUI checks this flag; StartPlayMovie sets it, and both close paths clear it.
        /// </summary>
        public static bool _showMovie = false;

        /// <summary>
        /// Area the video is drawn in; DrawWindow uses only its width and height, measured from the
        /// window's top-left corner.
        /// </summary>
        Rect _movieRect;
        private MovieTexture _movieTexture;

        /// <summary>
        /// Cache of loaded videos by file name, so each one is loaded from Resources only once.
        /// </summary>
        Dictionary<string, MovieTexture> _movieTexDic = new Dictionary<string, MovieTexture>();

        Dictionary<string, string> _taskMovieNameDic = new Dictionary<string, string>();//<任务名，动画名>
        Dictionary<string, string> _taskMovieShowTypeTDic = new Dictionary<string, string>();//<任务名，是否小地图显示>
        Dictionary<string, Rect> _taskMovieRectTDic = new Dictionary<string, Rect>();//<任务名，动画显示的坐标大小>

     

        void Awake()
        {
            // Loads the background, button and bar textures; the first four also become the
            // backgrounds of the GUI styles.
            _texBG = (Texture2D)Resources.Load("_Sketch/Texture/VedioTexture/背景");
            _texPlay = (Texture2D)Resources.Load("_Sketch/Texture/VedioTexture/播放按钮");
            _texPause = (Texture2D)Resources.Load("_Sketch/Texture/VedioTexture/暂停按钮");
            _texClose = (Texture2D)Resources.Load("_Sketch/Texture/VedioTexture/关闭按钮");
            _texUP = (Texture2D)Resources.Load("_Sketch/Texture/VedioTexture/上");
            _texDOWN = (Texture2D)Resources.Load("_Sketch/Texture/VedioTexture/下");
            _guistyleBG.normal.background = _texBG;
            _guistylePlay.normal.background = _texPlay;
            _guistylePause.normal.background = _texPause;
            _guistyleClose.normal.background = _texClose;

        }
        void Start()
        {
            // Default window area until a video starts and replaces it with the task's rect.
            _movieRect = new Rect(100f, 100f, 320f, 240f);



            _myHidingMenu = gameObject.GetComponent<HidingMenu>();
            Initial();
        }

        void Initial()
        {
            //读取视频列表信息           

            NewExcelOperator excelOperator = new NewExcelOperator();
            // Reads columns A to F of the Main sheet in the project's folder under Resources; the
            // loop uses indexes 1 to 5, and index 0 is not read.
            BlueTable table = excelOperator.ExcelReader(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/视频.xls", "Main", "A", "F");

            if (table != null)
            {
                for (int i = 0; i < table.RowCount; i++)
                {
                    // The key joins index 1 and index 2 with a tilde, so A and B give A~B;
                    // SetVedioName lookups must use the same form.
                    BlueTableRow dataRow = table[i];
                    
                    //获取视频列表信息的各个字段
                    string tmpTaskCName = dataRow[1].ToString() + "~" + dataRow[2].ToString();//英文任务名
                    string tmpVedioName = dataRow[3].ToString();//文件名
                    // The show type is kept only as true or false, ignoring case; any other value
                    // leaves it empty, so StartPlayMovie falls back to _isVedioMinmap.
                    string tmpShowType = string.Empty;
                    if (dataRow[4].ToString().ToLower() == "false")
                    {
                        tmpShowType = "false";
                    }
                    else if (dataRow[4].ToString().ToLower() == "true")
                    {
                        tmpShowType = "true";
                    }
                    Rect tmpRect = new Rect(0, 0, 100, 100);
                    if (dataRow[5].ToString() != string.Empty)
                    {
                        bool isRight = true;
                        tmpRect = Motion_Compute.RectConversion(dataRow[5].ToString(), ref isRight);
                        if(!isRight)
                        {
                            // The error gives the sheet row as i + 2, so the first data row is
                            // reported as row 2; the row is still stored with the converted rect.
                            Debug.LogError(MotionPlatformData.taskRootPath + "/视频.xls文件里面第" + (i + 2) + "行的屏幕显示区域出现错误");
                        }
                    }


                    // Only the first row for a task is kept and later duplicates are ignored, so
                    // the three dictionaries always hold the same keys.
                    if (!_taskMovieNameDic.ContainsKey(tmpTaskCName))
                    {
                        _taskMovieNameDic.Add(tmpTaskCName, tmpVedioName);
                        _taskMovieShowTypeTDic.Add(tmpTaskCName, tmpShowType);
                        _taskMovieRectTDic.Add(tmpTaskCName, tmpRect);
                    }

                }
            }
            else
            {
                Debug.LogWarning(MotionPlatformData.taskRootPath + "/视频.xls文件不存在，或内容为空");
            }
        }

        void OnGUI()
        {
            // The P key is a shortcut for StartMovie.
            if (Input.GetKeyDown(KeyCode.P))
            {
                StartMovie();
            }
            if (_showMovie)
            {
                //播放剧情动画
                GUI.skin = FuncPara.defaultSkin;
                // Storing the returned rect keeps the window where it was dragged; the skin is set
                // only around this call and then reset to the default.
                _movieWindowRect = GUI.Window(11011, _movieWindowRect, DrawWindow, string.Empty, _guistyleBG);
                GUI.skin = null;                
            }
        }
        /// <summary>
        /// Needs a video to have been started first, because only StartPlayMovie assigns
        /// _movieTexture.
        /// </summary>
        public void CloseMovie()
        {
            _movieTexture.Stop();
            gameObject.GetComponent<AudioSource>().Stop();
            _showMovie = false;
        }
        void DrawWindow(int id)
        {
            // The video fills _movieRect's size from the window's top-left corner, and the
            // 35-pixel top bar is drawn over it.
            GUI.DrawTexture(new Rect(0f, 0f, _movieRect.width, _movieRect.height), _movieTexture, ScaleMode.StretchToFill);
            GUI.DrawTexture(new Rect(0f, 0f, _movieWindowRect.width, 35f), _texUP, ScaleMode.StretchToFill);
            // The close button is a 10-pixel square 20 pixels in from the right edge; closing also
            // ends the case intro when CaseIntro.GetCaseIntroShow_Only returns true.
            if (GUI.Button(new Rect(_movieWindowRect.width - 30 + 10f, 10f + 2f, 10f, 10f), string.Empty, _guistyleClose))
            {
                _movieTexture.Stop();
                gameObject.GetComponent<AudioSource>().Stop();
                _showMovie = false;
                if (CaseIntro.GetCaseIntroShow_Only())
				{
					gameObject.GetComponent<CaseIntro> ().CaseEnd ();
				}
            }

            // Bottom bar of 65 pixels; its 40-pixel button, whose top is 53 pixels above the
            // bottom, shows play while the video is stopped or paused and pause while it plays.
            GUI.DrawTexture(new Rect(0f, _movieWindowRect.height - 65f, _movieWindowRect.width, 65f), _texDOWN, ScaleMode.StretchToFill);
            if (!_movieTexture.isPlaying)
            {
                if (GUI.Button(new Rect(12f, _movieWindowRect.height - 53, 40f, 40f), string.Empty, _guistylePlay))
                {
                    _movieTexture.Play();
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }
            else
            {
                if (GUI.Button(new Rect(12f, _movieWindowRect.height - 53, 40f, 40f), string.Empty, _guistylePause))
                {
                    _movieTexture.Pause();
                    gameObject.GetComponent<AudioSource>().Pause();
                }
            }
            // Called last so the buttons get their clicks first and the rest of the window works
            // as a drag handle.
            GUI.DragWindow();
        }
        /// <summary>
        /// Loads the video on first use, plays it with its audio on this object's AudioSource, and
        /// sizes the window; the mode is looked up by _vedioString, so that must hold a key from
        /// the sheet.
        /// </summary>
        void StartPlayMovie(string tmpMovieTitle, string movieName, Rect tmpRect)
        {
            if (!_movieTexDic.ContainsKey(movieName))
            {
                _movieTexDic.Add(movieName, (MovieTexture)Resources.Load("_Sketch/Vedio/" + movieName));
            }
            _movieTexture = _movieTexDic[movieName];

            // In window mode the sheet's rect is used for both the window and the video area.
            _movieRect = tmpRect;
            _movieWindowRect = tmpRect;


            // A true or false in the sheet overrides the static default.
            bool isMinMapVedio = _isVedioMinmap;
            if (_taskMovieShowTypeTDic[_vedioString] == "false")
            {
                isMinMapVedio = false;
            }
            else if (_taskMovieShowTypeTDic[_vedioString] == "true")
            {
                isMinMapVedio = true;
            }

            //软件第二屏动画设置               
            if (!isMinMapVedio && MultiScreenManager._enableMultiScreen)
            {
                Debug.Log("1----" + _movieWindowRect + "----------" + _movieRect);
                // In second-screen mode _viceScreenRect holds fractions of _screenRect's width:
                // with a screen 3840 wide at x 0 and a vice rect at x 0.5, width 0.5, the window
                // starts at 1920, is 1920 wide and takes the full height.
                float tmpMovieWidth = MultiScreenManager._viceScreenRect.width * MultiScreenManager._screenRect.width;//movie在第二屏中的宽度
                _movieWindowRect = new Rect(
                    MultiScreenManager._screenRect.x + MultiScreenManager._viceScreenRect.x * MultiScreenManager._screenRect.width,//视频显示在的第二屏的左端点
                    0,//视频的上端从软件的最上面显示
                    tmpMovieWidth,
                    MultiScreenManager._screenRect.height);

                _movieRect = _movieWindowRect;
                Debug.Log("2----" + _movieWindowRect + "----------" + _movieRect);

                // Keeps the video's aspect ratio: a wider video takes the full width and gets y
                // set to half the spare height, a narrower one takes the full height. For 640x480
                // in 1920x1080, 1.33 is below 1.78, giving 1440x1080 with x moved by 240. Equal
                // ratios keep the whole area.
                if ((_movieTexture.width * 1f) / _movieTexture.height > tmpMovieWidth / MultiScreenManager._screenRect.height)
                {
                    _movieRect.width = tmpMovieWidth;
                    _movieRect.height = _movieRect.width / _movieTexture.width * _movieTexture.height;

                    _movieRect.y = (MultiScreenManager._screenRect.height - _movieRect.height) / 2;
                    Debug.Log("1");
                }
                else if ((_movieTexture.width * 1f) / _movieTexture.height < tmpMovieWidth / MultiScreenManager._screenRect.height)
                {
                    _movieRect.height = MultiScreenManager._screenRect.height;
                    _movieRect.width = _movieRect.height / _movieTexture.height * _movieTexture.width;

                    _movieRect.x = _movieRect.x + (tmpMovieWidth - _movieRect.width) / 2;
                    Debug.Log("2");
                }
                Debug.Log("3----" + _movieWindowRect + "----------" + _movieRect );
            }

            // The clip is set on every call, but video and audio start only when the video is not
            // already playing, so a second call does not restart it.
            gameObject.GetComponent<AudioSource>().clip = _movieTexture.audioClip;
            if (!_movieTexture.isPlaying)
            {
                _movieTexture.Play();
                gameObject.GetComponent<AudioSource>().Play();
            }
            _showMovie = true;

           
        }

        /// <summary>
        /// A task in the sheet qualifies under BasicOperation at any time, and under Case only in
        /// the None or Exercising motion state; in every other case the key is cleared and the icon
        /// hidden.
        /// </summary>
        public void SetVedioName(string tmpTaskCName)
        {

            if (_taskMovieNameDic.ContainsKey(tmpTaskCName))
            {
                if (FuncPara.taskActive == Task.Case)//总任务是剧情
                {
                    if ((FuncPara.currentMotion == MotionState.None) || (FuncPara.currentMotion == MotionState.Exercising))//总任务是剧情并且是准备阶段或练习才显示视频
                    {
                        _vedioString = tmpTaskCName;
                        _myHidingMenu.SetVedioIcon(true);
                    }
                    else
                    {
                        _vedioString = string.Empty;
                        _myHidingMenu.SetVedioIcon(false);
                    }
                }
                else if (FuncPara.taskActive == Task.BasicOperation)//总任务是基本操作练习
                {
                    _vedioString = tmpTaskCName;
                    _myHidingMenu.SetVedioIcon(true);
                }
                else
                {
                    _vedioString = string.Empty;
                    _myHidingMenu.SetVedioIcon(false);
                }
            }
            else
            {
                _vedioString = string.Empty;
                _myHidingMenu.SetVedioIcon(false);
            }
        }

        //播放这个任务的视频
        public void StartMovie()
        {
            // An empty key means the current task has no video, so nothing happens.
            if (_vedioString != string.Empty)
            {
                StartPlayMovie(string.Empty, _taskMovieNameDic[_vedioString], _taskMovieRectTDic[_vedioString]);
            }          
        }

        /// <summary>
        /// Includes any dragging and the second-screen sizing.
        /// </summary>
        public Rect GetMovieRect()
        {
            return _movieWindowRect;
        }
}
