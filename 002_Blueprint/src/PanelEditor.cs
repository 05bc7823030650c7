/*
 * Runs an in-game editor that loads panel layouts from a per-task JSON window list and a
 * spreadsheet into the static PanelData model, draws them live, and lets the user create windows,
 * add, edit, drag, delete and group controls, measure rectangles, then save. Update does the mouse
 * work in GUI coordinates. OnGUI draws the menu, the one sub-window picked by _showIndex, each
 * visible panel and the measure box. Edits go straight into PanelData, while ModifiedWindowDic and
 * NewWindowList record what changed so SaveAndExit can replay it onto the loaded table rows.
 * InitWindow must run first, because it fills _blueTableSet and that tracking.
 */
using Blueprint.Data;
using DG.Tweening;
using Motion.MotionPlatform;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PanelEditor : MonoBehaviour
{
    //初始窗口ID
    public static int _startID = 1688; 
    /// <summary>
    /// Shared static model of all loaded panels, and the editor reads and writes it directly.
    /// PanelWindowDic is keyed by window name. Inside each window, ComponentDic[0] is the window
    /// itself, and its RectValue is the window's screen rectangle that every control rect is
    /// measured from.
    /// </summary>
    public static Motion.MotionPlatform.PanelController PanelData = new PanelController();

    //控件编辑窗口
    private Rect PanelEditorWindow;
    /// <summary>
    /// Static flag for the whole editor being open. Update calls InitWindow only when this turns
    /// from false to true, and the two exit buttons in EditWindow are the only places that set it
    /// back to false.
    /// </summary>
    public static bool show;

    private Rect _guiEditorRect;//编辑窗口坐标
    /// <summary>
    /// Position of the create-window form. It is moved beside the menu each time the create button
    /// is pressed, so the value from Start only matters before then.
    /// </summary>
    private Rect _newWindowRect;
    public float _windowStartX = 30f;
    public float _windowStartY = 60f;
    public float _windowWidth = 200f;
    public float _windowHeight = 29f;
    public float _windowHDelta = 5f;
    /// <summary>
    /// Chooses which sub-window FirstWindow draws: 0 none, 1 create window, 2 window list, 3
    /// measure list, 4 component list, 5 edit component, 6 group list, 7 group control list, 8 edit
    /// group control. Update only takes mouse picks and drags in 4, 5, 7 and 8, where _windowName
    /// has been set to a window known to PanelData.
    /// </summary>
    private int _showIndex;
    /// <summary>
    /// Labels of the create-window form, with _windowArrayValue holding the matching text at the
    /// same positions. The array's Length also fixes the y of the OK and Cancel buttons in every
    /// sub-window: 60 + 10 × (29 + 5) + 1 = 401.
    /// </summary>
    private string[] _windowArray;
    private string[] _windowArrayValue;
    /// <summary>
    /// Labels for the 21 component fields, with _componentArrayValue holding the edited text at the
    /// same index. That index plus 2 is the spreadsheet column, so field 0 (the index) lands in
    /// column 2 and field 20 (the view size) lands in column 22.
    /// </summary>
    private string[] _componentArray;
    private string[] _componentArrayValue;
    /// <summary>
    /// Shared by every sub-window except the create form, so they all open at the same spot, and
    /// dragging one moves where the next one appears.
    /// </summary>
    private Rect _editorRect;

    /// <summary>
    /// Parsed window-list file. Its WindowName list names the spreadsheet sheets to read, and new
    /// window names are appended to it before it is written back.
    /// </summary>
    private WindowPanel _currentWindowList = new WindowPanel();//Model
    public float _btnWindowStartX;
    /// <summary>
    /// One scroll position shared by every BeginScrollView control in every drawn panel, so all
    /// such views scroll together.
    /// </summary>
    private Vector2 scrollPos = new Vector2(0, 0);
    /// <summary>
    /// Fixed visible area of the list sub-windows. _guiViewRect's height is recomputed by each list
    /// every frame from its row count, so a scroll bar appears only once the rows pass 350 pixels.
    /// </summary>
    private Rect _guiScrollRect;
    private Rect _guiViewRect;
    public float _btnWindowStartY = 20;
    public float _btnWindowWidth = 200;
    public float _btnWindowHeight = 30;
    public float _btnWindowHDelta = 5;
    /// <summary>
    /// Scroll position of whichever list or form is open. The buttons that switch sub-windows
    /// mostly reset it to zero, so the next one starts at the top.
    /// </summary>
    private Vector2 _guiScrollPos = new Vector2(0, 0);

    /// <summary>
    /// Readout shown on the measure box, as "x,y,width,height", where x and y are relative to
    /// _measureDiff.
    /// </summary>
    private string _rectString = "0,0,50,50";
    /// <summary>
    /// Turns on both the measure box drawing in OnGUI and its mouse handling in Update.
    /// </summary>
    private bool _showMeasureBox;
    /// <summary>
    /// The measure box in GUI screen coordinates. Start resets it to 100 by 100 at the top-left
    /// corner of the screen.
    /// </summary>
    private Rect _measureRect = new Rect(0, 0, 50, 50);
    /// <summary>
    /// Offset from the box's top-left corner to the mouse when a move or resize started, so the box
    /// keeps its grip point instead of jumping to the cursor.
    /// </summary>
    private Vector2 _cornerPos = Vector2.zero;
    /// <summary>
    /// _isMoving and _isSizing are exclusive drag modes. They are set on left mouse down and
    /// cleared on mouse up.
    /// </summary>
    private bool _isMoving;
    private bool _isSizing;

    /// <summary>
    /// Mouse position at the start of a resize. Combined with _cornerPos it cancels out, so the new
    /// size is simply the cursor minus the box's top-left.
    /// </summary>
    private Vector2 _mouseDiff = Vector2.zero;
    /// <summary>
    /// Resize handle in screen coordinates, a _handlerSize square inside the box's bottom-right
    /// corner. It is rebuilt after every move, resize or SetMeasureWindow, so Update's hit test
    /// matches the square that MeasureWindow draws.
    /// </summary>
    private Rect _handlerRect = new Rect(0, 0, 50, 50);
    private float _handlerSize = 10;
    /// <summary>
    /// Style with no background, used for the label window above the measure box so that only its
    /// text shows.
    /// </summary>
    public GUIStyle sty_Empty = new GUIStyle();
    /// <summary>
    /// Origin that _rectString is measured from: the chosen panel window's top-left, or zero for
    /// full-screen measuring.
    /// </summary>
    private Vector2 _measureDiff = Vector2.zero;
    /// <summary>
    /// Name of the window being edited. It keys PanelData.PanelWindowDic and ModifiedWindowDic, and
    /// while a control is dragged it also tells ShowPanelWindow which panel must not move.
    /// </summary>
    private string _windowName = string.Empty;

    /// <summary>
    /// True from a left click on a control until mouse up. While it is set, Update moves the
    /// control at _movingIndex every frame.
    /// </summary>
    private bool _isComponentMoving;
    /// <summary>
    /// Index of the control shown in the edit form, so dragging that same control can refresh the
    /// form's rect field live.
    /// </summary>
    private int _componentIndex;
    /// <summary>
    /// Index of the control being dragged. During the hit tests it also takes each tested index in
    /// turn, so it is only meaningful once _isComponentMoving is true.
    /// </summary>
    private int _movingIndex;
    /// <summary>
    /// Whether the list sub-windows also show the green add-control buttons. It also tells
    /// EditComponentWindow and ComponentUpdate that the form holds a new control rather than an
    /// existing one.
    /// </summary>
    private bool _isShowingAdd;
    /// <summary>
    /// Holds the panel window's top-left while hit testing. Once a drag starts, it holds the mouse
    /// position where the drag began.
    /// </summary>
    private Vector2 _componentVec = Vector2.zero;
    /// <summary>
    /// The dragged control's window-relative position at drag start.
    /// </summary>
    private Vector2 _componentCorner = Vector2.zero;
    /// <summary>
    /// Type captions for the add buttons. The chosen caption is put into both the type field and
    /// the text field of a new control.
    /// </summary>
    private string[] _addStringArray;

    /// <summary>
    /// Names of the windows SaveAndExit visits: every loaded window plus every window created this
    /// session.
    /// </summary>
    private List<string> ModifedWindowList = new List<string>();
    /// <summary>
    /// For each window, this tracks the component indices added (IncreasedList), changed
    /// (ModifiedList) and deleted (DeletedList) since InitWindow. It also holds CurrentIndex, the
    /// last index handed out to a new control.
    /// </summary>
    private Dictionary<string, ModifiedWindow> ModifiedWindowDic = new Dictionary<string, ModifiedWindow>();
    /// <summary>
    /// Windows created this session. SaveAndExit skips them in the row-patching pass and writes
    /// each one as a whole new sheet instead.
    /// </summary>
    private List<string> NewWindowList = new List<string>();
    /// <summary>
    /// _eidtorPanelFile and _windowListFile are bare file names, joined to the task's _Panel folder
    /// wherever they are read or written.
    /// </summary>
    private string _eidtorPanelFile;
    private string _windowListFile;
    private string _addGroupID;
    /// <summary>
    /// All sheets read from the spreadsheet by InitWindow. They are kept so SaveAndExit can patch
    /// rows in place and write every sheet back, untouched ones included.
    /// </summary>
    private Blueprint.Data.BlueTableSet _blueTableSet;

    // Use this for initialization
    void Start()
    {
        // Fixed start positions for the menu and the create form. The create form is moved next to
        // the menu whenever it opens.
        _guiEditorRect = new Rect(300f, 50f, 260f, 330f );
        _newWindowRect = new Rect(550f, 50f, 380f, 460f);
        _windowArray = new string[10] { "窗口ID：", "皮肤：", "窗口大小：", "窗口标题：", "正常显示背景：", "正常显示字体颜色：", "字体路径：", "字体大小：", "字体风格：", "对齐方式：" };
        // Default values for the create form. Only the window rect has a starting value,
        // "100,100,500,400".
        _windowArrayValue = new string[10] { string.Empty, string.Empty, "100,100,500,400", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        _componentArray = new string[21] { "控件序号：", "控件类型：", "控件大小：", "控件显示内容：", "正常显示背景：", "正常显示字体颜色：", "鼠标悬停背景：", "鼠标悬停字体颜色：", "激活显示背景：", "激活显示字体颜色：", "字体路径：", "字体大小：", "字体风格：", "对齐方式：", "单选控件默认值：", "滑动条默认值：", "滑动条最小值：", "滑动条最大值：", "工具栏窗口默认值：", "输入最大字符数：", "View大小：" };
        // The form starts with a default control rect of "10,10,100,30", the same value that
        // AddComponent and AddGroupComponent put in for new controls.
        _componentArrayValue = new string[21] { string.Empty, string.Empty, "10,10,100,30", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

        _editorRect = new Rect(550f, 50f, 380f, 460f);
        _guiScrollRect = new Rect(30f, 50f, 325f, 350f);
        // Scroll content area. Each list sub-window overwrites its height before use, so only the
        // 280 width stays fixed.
        _guiViewRect = new Rect(0f, 0f, 280f, 380f);
        _measureRect = new Rect(0, 0, 100, 100);
        // The handle sits inside the box's bottom-right corner. For the 100 by 100 box at the
        // origin, that is the square (90, 90, 10, 10).
        _handlerRect = new Rect(_measureRect.width - _handlerSize, _measureRect.height - _handlerSize, _handlerSize, _handlerSize);
        // Eleven add-control captions. Their count is added to the list length whenever the add
        // buttons are showing.
        _addStringArray = new string[11] { "按钮", "标签", "图片", "输入框", "密码输入框", "文字输入框", "工具栏", "开关", "水平拖动条", "垂直拖动条", "框" };
        _windowListFile = "WindowList.json";
        _eidtorPanelFile = "Panel.xls";
        _addGroupID = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        // F3 only opens the editor, and the menu's exit buttons close it. InitWindow runs only on
        // the closed-to-open change, so pressing F3 again while the editor is open does not reload
        // the files and drop unsaved edits.
        if (Input.GetKeyUp(KeyCode.F3))
        {
            if (!show)
            {
                InitWindow();
            }
            show = true;
        }
        if (show)
        {
            if (_showMeasureBox)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Input.mousePosition counts y up from the bottom, while IMGUI counts down
                    // from the top, so y is flipped with Screen.height before comparing against
                    // GUI rectangles. For example, on a 1080-pixel-high screen a mouse y of 1000
                    // becomes GUI y 80.
                    Vector2 vec = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    // The handle is tested before the box because the handle lies inside the box
                    // and would otherwise always start a move.
                    if (_handlerRect.Contains(vec))
                    {
                        _isSizing = true;
                        _isMoving = false;
                        // For a resize this offset is about the box size. For example, grabbing a
                        // 100 by 100 box at (200, 150) near its corner at (295, 245) gives (95,
                        // 95).
                        _cornerPos = vec - new Vector2(_measureRect.x, _measureRect.y);
                        _mouseDiff = vec;
                    }
                    else if (_measureRect.Contains(vec))
                    {
                        _isSizing = false;
                        _isMoving = true;
                        _cornerPos = vec - new Vector2(_measureRect.x, _measureRect.y);
                    }
                }
                // For a resize, width = mouse.x − _mouseDiff.x + _cornerPos.x, which reduces to
                // mouse.x − box.x, the distance from the box's left edge to the cursor. For
                // example, a box at x 200 with the cursor at 350 gives width 150. Height works the
                // same way with the flipped y.
                if (_isSizing && Input.GetMouseButton(0))
                {
                    _measureRect.width = Input.mousePosition.x - _mouseDiff.x + _cornerPos.x;
                    // Sizes are floored at 15 pixels, so the box and its 10-pixel handle cannot
                    // collapse or turn inside out when the cursor passes the top-left corner.
                    if (_measureRect.width < 15f)
                    {
                        _measureRect.width = 15f;
                    }
                    _measureRect.height = Screen.height - Input.mousePosition.y - _mouseDiff.y + _cornerPos.y;
                    if (_measureRect.height < 15f)
                    {
                        _measureRect.height = 15f;
                    }
                    // The handle and the readout are rebuilt after every change, so the next
                    // click's hit test and the label stay in step with the box.
                    _handlerRect = new Rect(_measureRect.x + _measureRect.width - _handlerSize, _measureRect.y + _measureRect.height - _handlerSize, _handlerSize, _handlerSize);
                    _rectString = (_measureRect.x - _measureDiff.x) + "," + (_measureRect.y - _measureDiff.y) + "," + _measureRect.width + "," + _measureRect.height;
                }
                else if (_isMoving && Input.GetMouseButton(0))
                {

                    // A move keeps the grip offset: the box's corner goes to the cursor minus
                    // _cornerPos.
                    _measureRect.x = (Input.mousePosition.x - _cornerPos.x);
                    _measureRect.y = (Screen.height - Input.mousePosition.y - _cornerPos.y);

                    _handlerRect = new Rect(_measureRect.x + _measureRect.width - _handlerSize, _measureRect.y + _measureRect.height - _handlerSize, _handlerSize, _handlerSize);
                    _rectString = (_measureRect.x - _measureDiff.x) + "," + (_measureRect.y - _measureDiff.y) + "," + _measureRect.width + "," + _measureRect.height;
                }
                // Both drag modes end on mouse up, even when the release happens off the box.
                if (Input.GetMouseButtonUp(0))
                {
                    _isSizing = false;
                    _isMoving = false;
                }
            }
            // Control picking and dragging only work while a component or group list or edit form
            // is open, because only then does _windowName name a window known to PanelData.
            if (_showIndex == 4 || _showIndex == 5 || _showIndex == 7 || _showIndex == 8 )
            {
                // A right click picks the topmost control under the cursor and opens it in the
                // edit form, switching mode 4 to 5 and mode 7 to 8.
                if (Input.GetMouseButtonDown(1))
                {
                    Vector2 vec = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    // Control rects are relative to the panel window, whose own rect is
                    // ComponentDic[0]. Adding the window's x and y puts them in screen space for
                    // the test.
                    _componentVec.x = PanelData.PanelWindowDic[_windowName].ComponentDic[0].RectValue.x;
                    _componentVec.y = PanelData.PanelWindowDic[_windowName].ComponentDic[0].RectValue.y;
               
                    // The walk goes backwards because later controls are drawn over earlier ones,
                    // so the first hit is the one on top. Stopping at i > 0 skips position 0, the
                    // window itself, which would otherwise catch every click inside the panel.
                    for (int i = PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - 1; i > 0; i--)
                    {
                        int index = PanelData.PanelWindowDic[_windowName].ComponentIndex[i];
                        //如果有分组，判断当前控件是否属于分组
                        if (PanelData.PanelWindowDic[_windowName]._windowGroupID!=string.Empty && PanelData.PanelWindowDic[_windowName].GroupIDDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Contains(index))
                        {
                            continue;
                        }
                        // Rect is a struct, so shifting this local copy into screen space leaves
                        // the stored RectValue unchanged.
                        Rect rect = PanelData.PanelWindowDic[_windowName].ComponentDic[index].RectValue;
                        rect.x += _componentVec.x;
                        rect.y += _componentVec.y;
                        if (rect.Contains(vec))
                        {
                            // The form's scroll is reset so the edit form opens at its first
                            // field.
                            _guiScrollPos = Vector2.zero;
                            ComponentFill(PanelData.PanelWindowDic[_windowName].ComponentDic[index], index);
                            _componentIndex = index;
                            // In modes 5 and 8 the form is already open and is only refilled, so
                            // only the list modes need switching.
                            if (_showIndex == 4)
                            {
                                _showIndex = 5;
                            }
                            else if (_showIndex == 7)
                            {
                                _showIndex = 8;
                            }
                            break;
                        }
                    }
                    // Group copies are tested after the base controls and regardless of an earlier
                    // hit. A group copy under the cursor therefore wins and forces the group edit
                    // form (mode 8).
                    if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty)
                    {
                        string groupIDStr = PanelData.PanelWindowDic[_windowName]._windowGroupID;
                        for (int i = 0; i < PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[groupIDStr].Count; i++)
                        {
                            int index = _movingIndex=PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[groupIDStr][i];
                            Rect rect = PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][index].RectValue;
                            rect.x += _componentVec.x;
                            rect.y += _componentVec.y;
                            if (rect.Contains(vec))
                            {
                                _showIndex = 8;
                                _guiScrollPos = Vector2.zero;
                                ComponentFill(PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][index], index);
                                _componentIndex = index;
                                break;
                            }
                        }
                    }
                }
                // A left click starts a drag on the topmost control under the cursor. It uses the
                // same reverse walk and group skip as the right-click pick.
                if (Input.GetMouseButtonDown(0))
                {
                    Vector2 vec = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    _componentVec.x = PanelData.PanelWindowDic[_windowName].ComponentDic[0].RectValue.x;
                    _componentVec.y = PanelData.PanelWindowDic[_windowName].ComponentDic[0].RectValue.y;

                    for (int i = PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - 1; i > 0; i--)
                    {
                        // The loop leaves _movingIndex at each tested index in turn. Only a hit
                        // followed by the break makes the value meaningful.
                        _movingIndex = PanelData.PanelWindowDic[_windowName].ComponentIndex[i];

                        if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty && PanelData.PanelWindowDic[_windowName].GroupIDDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Contains(_movingIndex))
                        {
                            continue;
                        }
                        Rect rect = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue;
                        rect.x += _componentVec.x;
                        rect.y += _componentVec.y;
                        if (rect.Contains(vec))
                        {
                            _isComponentMoving = true;
                            // From here on, _componentVec is the drag anchor (the mouse position
                            // at the press) instead of the window origin.
                            _componentVec = vec;
                            // The control's window-relative start position is stored, so each
                            // frame's new position is that start plus the mouse travel.
                            _componentCorner.x = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.x;
                            _componentCorner.y = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.y;
                            break;
                        }
                    }
                    // Group copies are tried only when no base control was hit. At this point
                    // _componentVec still holds the window origin, because no hit overwrote it.
                    if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty && !_isComponentMoving)
                    {
                        string groupIDStr = PanelData.PanelWindowDic[_windowName]._windowGroupID;
                        for (int i = 0; i < PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count; i++)
                        {
                            _movingIndex = PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID][i];
                            Rect rect = PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue;
                            rect.x += _componentVec.x;
                            rect.y += _componentVec.y;
                            if (rect.Contains(vec))
                            {
                                _isComponentMoving = true;
                                _componentVec = vec;
                                _componentCorner.x = PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.x;
                                _componentCorner.y = PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.y;
                                break;
                            }
                        }
                    }
                }
                // Update runs before OnGUI each frame, so _isComponentMoving is already set when
                // ShowPanelWindow decides whether to call GUI.DragWindow. The panel therefore
                // stays put while its control moves.
                if (_isComponentMoving && Input.GetMouseButton(0))
                {
                    // Without an active group, the base control itself is moved and recorded as
                    // modified.
                    if (PanelData.PanelWindowDic[_windowName]._windowGroupID == string.Empty)
                    {
                        // New position = start + mouse travel, with y flipped. For example, a
                        // control at (40, 20), pressed at GUI (300, 200) with the cursor now at
                        // GUI (330, 210), moves to (70, 30).
                        PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.x = (_componentCorner.x + Input.mousePosition.x - _componentVec.x);
                        PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.y = (_componentCorner.y + Screen.height - Input.mousePosition.y - _componentVec.y);
                        // Only negative coordinates are clamped, and they are clamped to 0 on the
                        // left and top.
                        if (PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.x < 0f)
                        {
                            PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.x = 0f;
                        }
                        if (PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.y < 0f)
                        {
                            PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.y = 0f;
                        }
                        // RectStr is the text form written to the spreadsheet, so it is rebuilt
                        // from RectValue on every move.
                        PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectStr = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.x + "," + PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.y + "," + PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.width + "," + PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue.height;
                        // Listing the index in ModifiedList makes SaveAndExit rewrite its row. The
                        // check keeps the list free of duplicates across frames of one drag.
                        if (!ModifiedWindowDic[_windowName].ModifiedList.Contains(_movingIndex))
                        {
                            ModifiedWindowDic[_windowName].ModifiedList.Add(_movingIndex);
                        }
                        // The open edit form's rect field is kept in step while dragging the
                        // control it shows, so a later OK does not write back the old position.
                        if (_showIndex == 5)
                        {
                            if (_movingIndex == _componentIndex)
                            {
                                _componentArrayValue[2] = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectStr;
                            }
                        }
                    }
                    else
                    {
                        // With an active group, the base control is left alone and a group copy is
                        // moved instead.
                        string groupIDStr = PanelData.PanelWindowDic[_windowName]._windowGroupID;
                        // On the first drag of a base control within this group, the control is
                        // copied field by field into a new group component named "window_index".
                        // Its index is then registered in all four group collections.
                        if (!PanelData.PanelWindowDic[_windowName].GroupIDDic[groupIDStr].Contains(_movingIndex))
                        {
                            PanelData.PanelWindowDic[_windowName].GroupIDDic[groupIDStr].Add(_movingIndex);
                            PanelComponent panel = new PanelComponent(_windowName + "_" + _movingIndex);
                            panel.Style = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].Style;
                            panel.ComponentType = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ComponentType;
                            // RectValue is a Rect struct, so the copy gets its own position, and
                            // moving the copy leaves the base control where it was.
                            panel.RectValue = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectValue;
                            panel.RectStr = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].RectStr;
                            panel.Txt = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].Txt;
                            panel.TxtStr = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].TxtStr;
                            panel.ChineseTxt = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ChineseTxt;
                            panel.EnglishTxt = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].EnglishTxt;
                            panel.ToolbarArray = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ToolbarArray;
                            panel.BackgroundStr = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].BackgroundStr;
                            panel.FontStr = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].FontStr;
                            panel.FontSizeStr = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].FontSizeStr;
                            panel.FontStyle = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].FontStyle;
                            panel.FontAalignment = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].FontAalignment;
                            panel.ToggleBool = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ToggleBool;
                            panel.SliderMinValue = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].SliderMinValue;
                            panel.SliderMaxValue = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].SliderMaxValue;
                            panel.SliderValue = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].SliderValue;
                            panel.SliderMin = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].SliderMin;
                            panel.SliderMax = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].SliderMax;
                            panel.ToolbarString = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ToolbarString;
                            panel.MaxLengthValue = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].MaxLengthValue;
                            panel.MaxLengthStr = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].MaxLengthStr;
                            panel.IsDefaultStyle = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].IsDefaultStyle;
                            panel.ScrollViewRect = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ScrollViewRect;
                            panel.ScrollViewRectString = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ScrollViewRectString;
                            panel.ShowVertical = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ShowVertical;
                            panel.ShowHorizontal = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].ShowHorizontal;
                            panel.AreaID = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].AreaID;
                            panel.AreaRectList = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].AreaRectList;
                            panel.OriginRect = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].OriginRect;
                            panel.btnResponse = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].btnResponse;
                            panel.btnSetVaraible = PanelData.PanelWindowDic[_windowName].ComponentDic[_movingIndex].btnSetVaraible;
                            // ADDGroupDic holds the copy, and ADDGroupIDIndex holds its index,
                            // kept sorted for drawing order and for AddGroupComponent's next-index
                            // rule. GroupIDDic marks the base control as replaced in this group,
                            // and GroupDeleteUpdateDic lets the list heights subtract it.
                            PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr].Add(_movingIndex, panel);
                            PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[groupIDStr].Add(_movingIndex);
                            PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[groupIDStr].Sort();
                            PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic[groupIDStr].Add(_movingIndex);
                        }
                        // The group copy moves by the same start-plus-travel rule and zero clamp
                        // as base controls.
                        PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.x = (_componentCorner.x + Input.mousePosition.x - _componentVec.x);
                        PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.y = (_componentCorner.y + Screen.height - Input.mousePosition.y - _componentVec.y);
                        if (PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.x < 0f)
                        {
                            PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.x = 0f;
                        }
                        if (PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.y < 0f)
                        {
                            PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.y = 0f;
                        }
                        PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectStr = PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.x + "," + PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.y + "," + PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.width + "," + PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectValue.height;
                        // The group edit form's rect field is refreshed while the control it shows
                        // is dragged.
                        if (_showIndex == 8)
                        {
                            if (_movingIndex == _componentIndex)
                            {
                                _componentArrayValue[2] = PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_movingIndex].RectStr;
                            }
                         }
                    }
                }
                // Mouse up ends the control drag wherever the cursor is.
                if (Input.GetMouseButtonUp(0))
                {
                    _isComponentMoving = false;
                }
            }
        }
    }
    /// <summary>
    /// Loads the current task's window list and spreadsheet into PanelData and resets change
    /// tracking. Both files sit under
    /// Application.dataPath/Resources/_Sketch/&lt;project&gt;/&lt;task&gt;/_Panel. A malformed JSON
    /// list or a missing spreadsheet logs an error and returns early. When there is no list file at
    /// all, the editor starts from an empty set so windows can be built from scratch.
    /// </summary>
    public void InitWindow()
    {
        // Tracking is cleared first, so records from an earlier editing session cannot leak into
        // the next save.
        ModifiedWindowDic.Clear();
        ModifedWindowList.Clear();
        for (int i = 0; i < NewWindowList.Count; i++)
        {
            PanelData.PanelWindowDic.Remove(NewWindowList[i]);
            PanelData.WindowNameList.Remove(NewWindowList[i]);
            PanelData.ShowCurrentWindow.Remove(NewWindowList[i]);
        }
        NewWindowList.Clear();
        string filepath = Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + MotionPlatformData.taskName + "/_Panel/" + _windowListFile;

        if (File.Exists(filepath))
        {
            try
            {
                string resPath = string.Empty;
                resPath += File.ReadAllText(filepath);
                // Any exception while parsing counts as a malformed file. The list is emptied so
                // that later code sees no windows.
                _currentWindowList = JsonConvert.DeserializeObject<WindowPanel>(resPath);
            }
            catch
            {
                Debug.LogError("路径：" + filepath + "，窗口列表json文件格式错误，请检查该文件！");
                _currentWindowList.Clear();
                _blueTableSet = null;
                return;
            }
            string editorFile = Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + MotionPlatformData.taskName + "/_Panel/" + _eidtorPanelFile;
            if (File.Exists(editorFile))
            {
                NewExcelOperator excel = new NewExcelOperator();
                // The full sheet set for all listed windows is kept in _blueTableSet for
                // SaveAndExit. Each sheet is then read again on its own to build the in-memory
                // model.
                _blueTableSet = excel.ExcelReader(editorFile, _currentWindowList.WindowName.ToArray());
                string strError = string.Empty;
                for (int i = 0; i < _currentWindowList.WindowName.Count; i++)
                {
                    string name = _currentWindowList.WindowName[i];
                    Blueprint.Data.BlueTable table = excel.ExcelReader(editorFile, name);
                    // Missing or empty sheets are skipped without an error, so a listed window
                    // with no rows simply does not load.
                    if (table == null || table.RowCount == 0)
                    {
                        continue;
                    }
                    // Load failures are logged but the loop continues, so one bad sheet does not
                    // stop the others.
                    if (!PanelData.Load(table, name, ref strError))
                    {
                        Debug.LogError(strError);
                    }
                }
                // Every loaded window is queued for saving and gets a tracking entry. CurrentIndex
                // starts at the index of the window's last component, so with components 0..4 the
                // first new control gets 5. Each loaded window must have at least its window
                // component, or the last-index lookup fails.
                for (int i = 0; i < PanelData.WindowNameList.Count; i++)
                {
                    ModifedWindowList.Add(PanelData.WindowNameList[i]);
                    ModifiedWindowDic.Add(PanelData.WindowNameList[i], new ModifiedWindow());
                    ModifiedWindowDic[PanelData.WindowNameList[i]].Name = PanelData.WindowNameList[i];
                    int lastIndex = PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentIndex.Count - 1;
                    ModifiedWindowDic[PanelData.WindowNameList[i]].CurrentIndex = PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentIndex[lastIndex];
                }
            }
            else
            {
                Debug.LogError("路径：" + editorFile + "文件不存在！");
                _blueTableSet = null;
                return;
            }
        }
        else
        {
            // With no window list yet, the editor starts with an empty sheet set and list so that
            // new windows can be created and saved.
            _blueTableSet = new BlueTableSet();
            _currentWindowList.Clear();
        }
    }
    /// <summary>
    /// Snaps the measure box's top-left to a panel window's corner and makes that corner the
    /// readout origin, keeping the box's size. For example, with the window at (100, 80), dragging
    /// a 100 by 100 box to (130, 120) shows "30,40,100,100", a window-relative rect ready to type
    /// into a control's rect field.
    /// </summary>
    private void SetMeasureWindow(Rect rect)
    {
        _measureDiff.x = rect.x;
        _measureDiff.y = rect.y;
        _measureRect.x = rect.x;
        _measureRect.y = rect.y;
        _handlerRect = new Rect(_measureRect.x + _measureRect.width - _handlerSize, _measureRect.y + _measureRect.height - _handlerSize, _handlerSize, _handlerSize);
        _rectString = (_measureRect.x - _measureDiff.x) + "," + (_measureRect.y - _measureDiff.y) + "," + _measureRect.width + "," + _measureRect.height;
    }
    /// <summary>
    /// Draws the editor only in editor mode. The order matters: the editor skin is used for the
    /// menu and sub-window, then each panel is drawn with its own skin, which is put back to the
    /// default skin afterwards so it does not carry into the next panel. The measure box is drawn
    /// last and brought to the front.
    /// </summary>
    void OnGUI()
    {
        if (Motion_Data.isEditor)
        {
            GUI.skin = FuncPara.EditorSkin;
            if (show)
            {
                // GUI.Window returns the rect after any user drag, so assigning it back is what
                // makes the menu movable.
                _guiEditorRect = GUI.Window(1116, _guiEditorRect, EditWindow, "GUI界面编辑窗口");
                FirstWindow();
                GUI.skin = FuncPara.defaultSkin;
                // Panels get window IDs _startID + i, where i is their position in WindowNameList.
                // ShowPanelWindow subtracts _startID to find the name again, so the list must not
                // change order between the two.
                for (int i = 0; i < PanelData.WindowNameList.Count; i++)
                {
                    if (PanelData.ShowCurrentWindow[PanelData.WindowNameList[i]])
                    {
                        if (PanelData.PanelWindowDic[PanelData.WindowNameList[i]].WindowSkin != null)
                        {
                            GUI.skin = PanelData.PanelWindowDic[PanelData.WindowNameList[i]].WindowSkin;
                        }
                        // The window component's IsDefaultStyle chooses between the skin's window
                        // style and the component's own Style.
                        if (PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].IsDefaultStyle)
                        {
                            // Assigning the returned rect into ComponentDic[0].RectValue lets the
                            // user drag a panel. Hit tests and the measure list read that moved
                            // rect from then on.
                            PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].RectValue = GUI.Window(_startID + i, PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].RectValue, ShowPanelWindow, PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].Txt );

                        }
                        else
                        {
                            PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].RectValue = GUI.Window(_startID + i, PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].RectValue, ShowPanelWindow, PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].Txt, PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].Style);

                        }
                        GUI.skin = FuncPara.defaultSkin;
                    }
                }
                if (_showMeasureBox)
                {
                    // The measure box uses IDs 1168 and 1169 and is brought to the front each
                    // frame, so panels never cover it.
                    GUI.depth = 10;
                    GUI.skin = FuncPara.defaultSkin;
                    GUI.BringWindowToFront(1169);
                    // A borderless window above the box carries the coordinate text. It is placed
                    // at the box's top-left every frame and has no drag call, so it follows the
                    // box.
                    GUI.Window(1169, new Rect(_measureRect.x, _measureRect.y, 320, 65), StringWindow, string.Empty, sty_Empty);
                    GUI.BringWindowToFront(1168);
                    // MeasureWindow never calls GUI.DragWindow, so this returns the rect
                    // unchanged, and all moving and sizing comes from Update.
                    _measureRect = GUI.Window(1168, _measureRect, MeasureWindow, string.Empty);
                    GUI.Label(new Rect(_measureRect.x, _measureRect.y, 300, 50), _rectString);
                    GUI.skin = null;
                    GUI.depth = 0;

                }
            }
            GUI.skin = null;
        }
    }
    /// <summary>
    /// Draws the measure box's contents in coordinates local to the box. The close button appears
    /// only once the box is larger than 50 by 50, so it does not cover a small box. The small
    /// square at the bottom-right is the handle that Update tests against _handlerRect.
    /// </summary>
    void MeasureWindow(int WindowID)
    {
        if (_measureRect.width > 50 && _measureRect.height > 50)
        {
            if (GUI.Button(new Rect(_measureRect.width - 40, 0, 40, 30), "关闭"))
            {
                _showMeasureBox = false;
            }
        }
        GUI.Box(new Rect(_measureRect.width - _handlerSize, _measureRect.height - _handlerSize, _handlerSize, _handlerSize), string.Empty);
    }
    /// <summary>
    /// Shows only the readout. A 300 by 50 label is enough for an "x,y,w,h" string.
    /// </summary>
    void StringWindow(int WindowID)
    {
        GUI.Label(new Rect(0, 0, 300, 50), _rectString);
    }
    /// <summary>
    /// Draws the main menu. Font sizes and white text are set on the current skin object each time
    /// the menu draws, so they also hold for the sub-window FirstWindow draws next with that same
    /// skin.
    /// </summary>
    void EditWindow(int WindowID)
    {
        GUI.skin.button.fontSize = 14;
        GUI.skin.label.fontSize = 14;
        GUI.skin.textArea.fontSize = 14;
        GUI.skin.textField.fontSize = 14;
        GUI.contentColor = Color.white;
        GUI.skin.label.normal.textColor = Color.white;
        GUI.skin.button.normal.textColor = Color.white;
        // Each menu choice only sets _showIndex, and FirstWindow draws the matching sub-window in
        // the same OnGUI pass.
        if (GUI.Button(new Rect(30f, 60f, 200f, 40f), "1.创建新窗口"))
        {
            _showIndex = 1;
            // Sub-windows open 30 pixels inside the menu's right edge at the same top, so they
            // overlap the menu slightly.
            _newWindowRect.x = _guiEditorRect.x + _guiEditorRect.width - 30f;
            _newWindowRect.y = _guiEditorRect.y;
        }
        if (GUI.Button(new Rect(30f, 110f, 200f, 40f), "2.编辑窗口"))
        {
            _showIndex = 2;
            // Opening the window list clears the add-buttons state, so component lists start
            // without the type buttons.
            _isShowingAdd = false;
            _editorRect.x = _guiEditorRect.x + _guiEditorRect.width - 30f;
            _editorRect.y = _guiEditorRect.y;
        }
        if (GUI.Button(new Rect(30f, 160f, 200f, 40f), "3.测量位置和大小"))
        {
            _showIndex = 3;
            _editorRect.x = _guiEditorRect.x + _guiEditorRect.width - 30f;
            _editorRect.y = _guiEditorRect.y;
        }
        // Save-and-exit writes the files before closing. The next F3 then runs InitWindow, which
        // reads them again.
        if (GUI.Button(new Rect(30f, 210f, 200f, 40f), "4.退出并保存"))
        {
            SaveAndExit();
            _showIndex = 0;
            show = false;
            _showMeasureBox = false;
            _isShowingAdd = false;
        }
        // Exit without saving only hides the editor and resets its state flags. Nothing is written
        // to the files, and the next F3 runs InitWindow again.
        if (GUI.Button(new Rect(30f, 260f, 200f, 40f), "5.退出但不保存"))
        {
            _showIndex = 0;
            show = false;
            _showMeasureBox = false;
            _isShowingAdd = false;
        }
        GUI.DragWindow();
    }
    /// <summary>
    /// Writes the session's changes back. For each loaded window it patches that window's sheet in
    /// _blueTableSet using the tracking lists and regenerates its group rows. It then builds whole
    /// sheets for new windows, rewrites the window list if any were created, and writes the whole
    /// sheet set. Rows have 23 columns: 0 description, 1 group ID, 2 index (the skin for the window
    /// row), 3 type, 4 rect, 5 text, 6–11 background and colour pairs, then the font and extra
    /// fields.
    /// </summary>
    void SaveAndExit()
    {
        // Nothing is written when InitWindow could not read the files, so they are not
        // overwritten with a partial set.
        if (_blueTableSet == null)
        {
            Debug.LogError("窗口列表或表格文件读取失败，无法保存！");
            return;
        }
        
        for (int i = 0; i < ModifedWindowList.Count; i++)
        {
            // The loop reuses the _windowName field as the current window for the PanelData
            // lookups below, so after saving it holds the last window's name.
            _windowName = ModifedWindowList[i];
            // New windows have no sheet yet, so they are written whole further down.
            if (NewWindowList.Contains(ModifedWindowList[i]))
            {
                continue;
            }
            int startRow = -1;
            List<string[]> ToolBarList = new List<string[]>();
            // Group rows are expected at the sheet's end, starting at the first row with anything
            // in column 1. Everything from that row on is cut so the groups can be rewritten from
            // memory below.
            for (int j = 0; j < this._blueTableSet[ModifedWindowList[i]].RowCount; j++)
            {
                if (_blueTableSet[ModifedWindowList[i]][j][1] != string.Empty)
                {
                    startRow = j;
                }
                if (startRow >= 0)
                {
                    for (int k = startRow; k < _blueTableSet[ModifedWindowList[i]].RowCount; k++)
                    {
                        string[] str = new string[_blueTableSet[ModifedWindowList[i]][k].Count];
                        for (int m = 0; m < _blueTableSet[ModifedWindowList[i]][k].Count; m++)
                        {
                            str[m] = _blueTableSet[ModifedWindowList[i]][k][m];
                        }
                        ToolBarList.Add(str);
                    }
                    _blueTableSet[ModifedWindowList[i]].RemoveRowRange(startRow, _blueTableSet[ModifedWindowList[i]].RowCount - startRow);
                    break;
                }
            }

            // Each deleted index removes its row, which is found by matching column 2. The rows
            // after the match are copied, the tail from the match onward is cut, and the copies
            // are added back, which leaves the other rows in their order.
            for (int j = 0; j < ModifiedWindowDic[ModifedWindowList[i]].DeletedList.Count; j++ )
            {
                Debug.LogWarning("DeletedList:" + ModifiedWindowDic[ModifedWindowList[i]].DeletedList[j]);
                int deleteStartRow = -1;
                List<string[]> NextRows = new List<string[]>();
                for (int k = 0; k < this._blueTableSet[ModifedWindowList[i]].RowCount; k++)
                {
                    if (ModifiedWindowDic[ModifedWindowList[i]].DeletedList[j].ToString() == _blueTableSet[ModifedWindowList[i]][k][2])
                    {
                        deleteStartRow = k;
                    }
                    if (deleteStartRow >= 0)
                    {
                        for (int m = deleteStartRow + 1; m < _blueTableSet[ModifedWindowList[i]].RowCount; m++)
                        {
                            string[] str = new string[_blueTableSet[ModifedWindowList[i]][m].Count];
                            for (int n = 0; n < _blueTableSet[ModifedWindowList[i]][m].Count; n++)
                            {
                                str[n] = _blueTableSet[ModifedWindowList[i]][m][n];
                            }
                            NextRows.Add(str);
                        }
                        break;
                    }
                }
                // After this, the rows that followed the deleted one are back at the sheet's end
                // in their original order.
                _blueTableSet[ModifedWindowList[i]].RemoveRowRange(deleteStartRow, _blueTableSet[ModifedWindowList[i]].RowCount - deleteStartRow);
                for (int m = 0; m < NextRows.Count; m++)
                {
                    _blueTableSet[ModifedWindowList[i]].AddRow(NextRows[m]);
                }
            }

            // Added controls are appended as new rows. Because the group rows were cut above,
            // these land before the regenerated group block.
            for (int j = 0; j < ModifiedWindowDic[ModifedWindowList[i]].IncreasedList.Count; j++)
            {
                Debug.LogWarning("IncreasedList:" + ModifiedWindowDic[ModifedWindowList[i]].IncreasedList[j]);
                int index = ModifiedWindowDic[ModifedWindowList[i]].IncreasedList[j];
                // Added, changed and group rows all use the same 23-column layout. The description
                // and group cells stay empty for plain controls.
                string[] list = new string[_componentArrayValue.Length + 2];
                list[0] = string.Empty;
                list[1] = string.Empty;
                list[2] = index.ToString();
                list[3] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ComponentType.ToString();
                list[4] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].RectStr;
                list[5] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].TxtStr;
                list[6] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[0];
                list[7] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[1];
                list[8] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[2];
                list[9] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[3];
                list[10] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[4];
                list[11] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[5];
                list[12] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontStr;
                list[13] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontSizeStr;
                list[14] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontStyle;
                list[15] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontAalignment;
                list[16] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ToggleBool;
                list[17] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].SliderValue;
                list[18] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].SliderMin;
                list[19] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].SliderMax;
                list[20] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ToolbarString;
                list[21] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].MaxLengthStr;
                list[22] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ScrollViewRectString;
                _blueTableSet[ModifedWindowList[i]].AddRow(list);
            }
            // Changed controls overwrite their existing row cell by cell, so the row keeps its
            // place.
            for (int j = 0; j < ModifiedWindowDic[ModifedWindowList[i]].ModifiedList.Count; j++)
            {
                Debug.LogWarning("ModifiedList:" + ModifiedWindowDic[ModifedWindowList[i]].ModifiedList[j]);
                int index = ModifiedWindowDic[ModifedWindowList[i]].ModifiedList[j];
                string[] list = new string[_componentArrayValue.Length + 2];
                list[0] = string.Empty;
                list[1] = string.Empty;
                list[2] = index.ToString();
                list[3] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ComponentType.ToString();
                list[4] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].RectStr;
                list[5] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].TxtStr;
                list[6] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[0];
                list[7] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[1];
                list[8] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[2];
                list[9] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[3];
                list[10] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[4];
                list[11] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].BackgroundStr[5];
                list[12] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontStr;
                list[13] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontSizeStr;
                list[14] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontStyle;
                list[15] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].FontAalignment;
                list[16] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ToggleBool;
                list[17] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].SliderValue;
                list[18] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].SliderMin;
                list[19] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].SliderMax;
                list[20] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ToolbarString;
                list[21] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].MaxLengthStr;
                list[22] = PanelData.PanelWindowDic[_windowName].ComponentDic[index].ScrollViewRectString;
                // The window row carries the skin in column 2 instead of an index, so it is found
                // by its type text in column 3 (the first row whose type matches). The skin is
                // then written back into column 2.
                if (index == 0)//Window
                {
                    list[2] = PanelData.PanelWindowDic[_windowName].SkinString;
                    for (int m = 0; m < _blueTableSet[ModifedWindowList[i]].RowCount; m++)
                    {
                        if (list[3] == _blueTableSet[ModifedWindowList[i]][m][3])
                        {
                            for (int k = 0; k < _blueTableSet[ModifedWindowList[i]].ColumnCount; k++)
                            {
                                _blueTableSet[ModifedWindowList[i]].UpdateCell(m, k, list[k]);
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // Other controls are found by their index text in column 2. If no row matches,
                    // nothing is written for that index.
                    for (int m = 0; m < _blueTableSet[ModifedWindowList[i]].RowCount; m++)
                    {
                        if (list[2] == _blueTableSet[ModifedWindowList[i]][m][2])
                        {
                            for (int k = 0; k < _blueTableSet[ModifedWindowList[i]].ColumnCount; k++)
                            {
                                _blueTableSet[ModifedWindowList[i]].UpdateCell(m, k, list[k]);
                            }
                            break;
                        }
                    }
                }
            }

            //分组
            foreach (string[] list in GroupRows(_windowName))
            {
                _blueTableSet[ModifedWindowList[i]].AddRow(list);
            }

        }
        // For each new window, the name joins the window list, and a sheet is built with a title
        // row of column names and one row per control. The list file is rewritten only when at
        // least one window was created.
        if (NewWindowList.Count > 0)
        {
            for (int i = 0; i < NewWindowList.Count; i++)
            {
                _currentWindowList.WindowName.Add(NewWindowList[i]);
                string windowName = NewWindowList[i];

                // The column titles name the 23 columns and end in their position, matching the
                // layout the row arrays use.
                List<string> firstValue = new List<string>() {
                    "description_0",
                    "ID_1",
                    "component_index_2",
                    "type_3", 
                    "rect_4", 
                    "txt_5", 
                    "normal_bg_6", 
                    "normal_color_7", 
                    "hover_bg_8", 
                    "hover_color_9", 
                    "active_bg_10", 
                    "active_color_11", 
                    "font_12", 
                    "fontsize_13", 
                    "fontstyle_14", 
                    "alignment_15",
                    "toggle_bool_16",
                    "slider_value_17",
                    "slider_min_18",
                    "slider_max_19",
                    "tool_bar_20",
                    "max_length_21",
                    "scrollview_22"};
                List<string[]> ComponentList = new List<string[]>();
                for (int j = 0; j < PanelData.PanelWindowDic[windowName].ComponentIndex.Count; j++ )
                {
                    string[] list = new string[_componentArrayValue.Length + 2];
                    int index = PanelData.PanelWindowDic[windowName].ComponentIndex[j];
                    list[0] = string.Empty;
                    list[1] = string.Empty;

                    // The first position is the window component, so its column 2 carries the skin
                    // instead of an index.
                    if (j == 0)//Window
                    {
                        list[2] = PanelData.PanelWindowDic[windowName].SkinString;
                    }
                    else
                    {
                        list[2] = index.ToString();
                    }
                    list[3] = PanelData.PanelWindowDic[windowName].ComponentDic[index].ComponentType.ToString();
                    list[4] = PanelData.PanelWindowDic[windowName].ComponentDic[index].RectStr;
                    list[5] = PanelData.PanelWindowDic[windowName].ComponentDic[index].TxtStr;
                    list[6] = PanelData.PanelWindowDic[windowName].ComponentDic[index].BackgroundStr[0];
                    list[7] = PanelData.PanelWindowDic[windowName].ComponentDic[index].BackgroundStr[1];
                    list[8] = PanelData.PanelWindowDic[windowName].ComponentDic[index].BackgroundStr[2];
                    list[9] = PanelData.PanelWindowDic[windowName].ComponentDic[index].BackgroundStr[3];
                    list[10] = PanelData.PanelWindowDic[windowName].ComponentDic[index].BackgroundStr[4];
                    list[11] = PanelData.PanelWindowDic[windowName].ComponentDic[index].BackgroundStr[5];
                    list[12] = PanelData.PanelWindowDic[windowName].ComponentDic[index].FontStr;
                    list[13] = PanelData.PanelWindowDic[windowName].ComponentDic[index].FontSizeStr;
                    list[14] = PanelData.PanelWindowDic[windowName].ComponentDic[index].FontStyle;
                    list[15] = PanelData.PanelWindowDic[windowName].ComponentDic[index].FontAalignment;
                    list[16] = PanelData.PanelWindowDic[windowName].ComponentDic[index].ToggleBool;
                    list[17] = PanelData.PanelWindowDic[windowName].ComponentDic[index].SliderValue;
                    list[18] = PanelData.PanelWindowDic[windowName].ComponentDic[index].SliderMin;
                    list[19] = PanelData.PanelWindowDic[windowName].ComponentDic[index].SliderMax;
                    list[20] = PanelData.PanelWindowDic[windowName].ComponentDic[index].ToolbarString;
                    list[21] = PanelData.PanelWindowDic[windowName].ComponentDic[index].MaxLengthStr;
                    list[22] = PanelData.PanelWindowDic[windowName].ComponentDic[index].ScrollViewRectString;
                    ComponentList.Add(list);
                }
                // Group rows follow the controls, in the same layout as for loaded windows.
                ComponentList.AddRange(GroupRows(windowName));
                BlueTable table = new BlueTable(windowName);
                table.AddTitleRow(firstValue.ToArray());
                for (int j = 0; j < ComponentList.Count; j++)
                {
                    string[] list = ComponentList[j];
                    table.AddRow(list); 
                }
                _blueTableSet.AddTable(windowName, table);           
            }
            // The window list is saved as indented JSON in UTF-8 so the next InitWindow finds the
            // new sheets.
            string resPath0 = JsonConvert.SerializeObject(_currentWindowList, Formatting.Indented);
            File.WriteAllText(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + MotionPlatformData.taskName + "/_Panel/" + _windowListFile, resPath0, System.Text.Encoding.UTF8);
        }

        // The whole sheet set, including untouched windows, is written on every save, even when
        // nothing changed.
        NewExcelOperator excel = new NewExcelOperator();
        excel.ExcelWriter(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/" + MotionPlatformData.taskName + "/_Panel/" + _eidtorPanelFile, _blueTableSet, true);
    }
    
    /// <summary>
    /// The group rows of a window's sheet, in the layout the sheet loader reads back.
    /// </summary>
    List<string[]> GroupRows(string windowName)
    {
        List<string[]> rows = new List<string[]>();
        List<string> GroupList = new List<string>(PanelData.PanelWindowDic[windowName].ADDGroupDic.Keys);
        // Group rows are rebuilt from memory, one row per index in each group's GroupIDDic,
        // with the group name only in column 1 of that group's first row. An index with no
        // group copy gets a placeholder of type "None". An index with a copy gets the copy's
        // full row. For example, group "A" holding 3 (hidden) and 5 (moved) gives ("", "A",
        // "3", "None", …) and then ("", "", "5", type, rect, …).
        for (int j = 0; j < GroupList.Count; j++)
        {
            string groupName = GroupList[j];
            for (int k = 0; k < PanelData.PanelWindowDic[windowName].GroupIDDic[groupName].Count; k++)
            {
                int index = PanelData.PanelWindowDic[windowName].GroupIDDic[groupName][k];
                if (!PanelData.PanelWindowDic[windowName].ADDGroupIDIndex[groupName].Contains(index))
                {
                    // Placeholder row: all 23 cells start empty, and only the group name, the
                    // index and the "None" type are filled.
                    string[] list = new string[_componentArrayValue.Length + 2];
                    for (int m = 0; m < list.Length; m++)
                    {
                        list[m] = string.Empty;
                    }
                    if (k==0)
                    {
                        list[1] = groupName;
                    }
                    list[2] = index.ToString();
                    list[3] = "None";
                    rows.Add(list);
                }
                else
                {
                    string[] list = new string[_componentArrayValue.Length + 2];
                    list[0] = string.Empty;
                    list[1] = string.Empty;
                    if (k==0)
                    {
                        list[1] = groupName;
                    }
                    list[2] = index.ToString();
                    list[3] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].ComponentType.ToString();
                    list[4] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].RectStr;
                    list[5] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].TxtStr;
                    list[6] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].BackgroundStr[0];
                    list[7] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].BackgroundStr[1];
                    list[8] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].BackgroundStr[2];
                    list[9] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].BackgroundStr[3];
                    list[10] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].BackgroundStr[4];
                    list[11] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].BackgroundStr[5];
                    list[12] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].FontStr;
                    list[13] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].FontSizeStr;
                    list[14] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].FontStyle;
                    list[15] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].FontAalignment;
                    list[16] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].ToggleBool;
                    list[17] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].SliderValue;
                    list[18] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].SliderMin;
                    list[19] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].SliderMax;
                    list[20] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].ToolbarString;
                    list[21] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].MaxLengthStr;
                    list[22] = PanelData.PanelWindowDic[windowName].ADDGroupDic[groupName][index].ScrollViewRectString;
                    rows.Add(list);
                }
            }
        }
        return rows;
    }
    /// <summary>
    /// Draws the one sub-window chosen by _showIndex. All of them share window ID 1117, so only one
    /// exists at a time and switching reuses the same slot. Mode 4 is drawn only while _windowName
    /// is a known window.
    /// </summary>
    private void FirstWindow()
    {
        if (_showIndex == 1)
        {
            _newWindowRect = GUI.Window(1117, _newWindowRect, CreateNewWindow, "创建新窗口");
        }
        else if (_showIndex == 2)
        {
            _editorRect = GUI.Window(1117, _editorRect, ShowWindowList, "编辑窗口");
        }
        else if (_showIndex == 3)
        {
            _editorRect = GUI.Window(1117, _editorRect, ShowMeasureList, "选择测量窗口");
        }
        else if (_showIndex == 4)
        {
            if (PanelData.PanelWindowDic.ContainsKey(_windowName))
            {
                _editorRect = GUI.Window(1117, _editorRect, ShowComponentWindow, "控件选择窗口");
            }
        }
        else if (_showIndex == 5)
        {
            _editorRect = GUI.Window(1117, _editorRect, EditComponentWindow, "控件编辑窗口");
        }
        else if (_showIndex == 6)
        {
            _editorRect = GUI.Window(1117, _editorRect,ShowGroupWindow, "控件分组窗口");
        }
        else if (_showIndex == 7)
        {
            _editorRect = GUI.Window(1117, _editorRect, ShowGroupComponentWindow, "分组控件列表窗口");
        }
        else if (_showIndex == 8)
        {
            _editorRect = GUI.Window(1117, _editorRect, EditGroupComponentWindow, "分组控件编辑窗口");
        }
    }
    /// <summary>
    /// Form for a new panel window. On OK, the 10 fields are mapped into a 23-column row with type
    /// "Window" and handed to PanelData.Load as the window's first component. On success the window
    /// is tracked as new and shown. On failure, any half-built entry is removed.
    /// </summary>
    void CreateNewWindow(int window_id)
    {
        GUI.skin.button.fontSize = 14;
        GUI.skin.label.fontSize = 14;
        GUI.skin.textArea.fontSize = 14;
        GUI.skin.textField.fontSize = 14;
        GUI.contentColor = Color.white;
        GUI.skin.label.normal.textColor = Color.white;
        GUI.skin.button.normal.textColor = Color.white;
        // Rows are 34 pixels apart (29 + 5), starting at y 60. Each text field sits 135 pixels to
        // the right of its label (200 − 65).
        for (int i = 0; i < _windowArray.Length; i++)
        {
            GUI.Label(new Rect(_windowStartX, _windowStartY + i * (_windowHeight + _windowHDelta), _windowWidth + 121f, _windowHeight), _windowArray[i]);
            _windowArrayValue[i] = GUI.TextField(new Rect(_windowStartX + _windowWidth - 65, _windowStartY + i * (_windowHeight + _windowHDelta) + 2, _windowWidth - 20, _windowHeight - 4), _windowArrayValue[i]);
        }
        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            // An empty ID is ignored without a message. A duplicate ID only logs a warning,
            // because the name keys every window dictionary.
            if (_windowArrayValue[0] == string.Empty)
            {
                return;
            }
            if (PanelData.PanelWindowDic.ContainsKey(_windowArrayValue[0]))
            {
                Debug.LogWarning("已含有ID为" + _windowArrayValue[0] + "的窗口！");
                return;
            }
            // The 23-column row is built with every cell empty and then filled: column 2 gets the
            // skin, 3 the type, 4 the rect, 5 the title, 6 and 7 the normal background and font
            // colour, and 12–15 the font path, size, style and alignment.
            string[] stringArr = new string[_componentArray.Length+2];
            _windowArray = new string[10] { "窗口ID：", "皮肤：", "窗口大小：", "窗口标题：", "正常显示背景：", "正常显示字体颜色：", "字体路径：", "字体大小：", "字体风格：", "对齐方式："};
            for (int i = 0; i < stringArr.Length; i++)
            {
                stringArr[i] = string.Empty;
            }
            _windowName = _windowArrayValue[0];
            stringArr[2] = _windowArrayValue[1];
            stringArr[3] = "Window";
            stringArr[4] = _windowArrayValue[2];
            stringArr[5] = _windowArrayValue[3];
            stringArr[6] = _windowArrayValue[4];
            stringArr[7] = _windowArrayValue[5];
            stringArr[12] = _windowArrayValue[6];
            stringArr[13] = _windowArrayValue[7];
            stringArr[14] = _windowArrayValue[8];
            stringArr[15] = _windowArrayValue[9];
            string resultStr = string.Empty;
            // The form values are not cleared afterwards, so the next create starts with the same
            // text.
            if (PanelData.Load(stringArr, _windowName, ref resultStr))
            {
                if (!NewWindowList.Contains(_windowName))
                {
                    NewWindowList.Add(_windowName);
                }
                ModifedWindowList.Add(_windowName);

                ModifiedWindowDic.Add(_windowName, new ModifiedWindow());
                ModifiedWindowDic[_windowName].Name = _windowName;
                // A CurrentIndex of 0 means the first control added to this window gets index 1.
                ModifiedWindowDic[_windowName].CurrentIndex = 0;
                PanelData.ShowCurrentWindow[_windowName] = true;
                _showIndex = 0;
            }
            else
            {
                // Load may have registered the window before failing. Removing it from all three
                // collections frees the name for another try.
                if (PanelData.PanelWindowDic.ContainsKey(_windowName))
                {
                    PanelData.PanelWindowDic.Remove(_windowName);
                    PanelData.WindowNameList.Remove(_windowName);
                    PanelData.ShowCurrentWindow.Remove(_windowName);
                }
                Debug.LogError("新建窗口错误："+resultStr);
            }
        }
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 0;
            _guiScrollPos = Vector2.zero;
        }
        GUI.DragWindow();
    }
    /// <summary>
    /// Lists all windows. Clicking a name toggles that window's visibility, shown in red when
    /// visible. Edit shows the window, makes it current, and opens its component list with no
    /// active group.
    /// </summary>
    void ShowWindowList(int window_id)
    {
        // Rows are 35 pixels apart (30 + 5). Past 350 pixels the content grows to fit plus 20 (for
        // example 12 windows → 420 → 440); otherwise it stays 350 so no scroll bar shows.
        if (PanelData.WindowNameList.Count * (_btnWindowHeight + _btnWindowHDelta) > 350f)
        {
            _guiViewRect.height = (PanelData.WindowNameList.Count * (_btnWindowHeight + _btnWindowHDelta) + 20);
        }
        else
        {
            _guiViewRect.height = 350f;
        }

        _guiScrollPos = GUI.BeginScrollView(_guiScrollRect, _guiScrollPos, _guiViewRect, false, false);


        for (int i = 0; i < PanelData.WindowNameList.Count; i++)
        {
            if (PanelData.ShowCurrentWindow[PanelData.WindowNameList[i]])
            {
                GUI.contentColor = Color.red;
            }
            else
            {
                GUI.contentColor = Color.white;
            }
            if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 15f, _btnWindowWidth, _btnWindowHeight), PanelData.WindowNameList[i]))
            {
                PanelData.ShowCurrentWindow[PanelData.WindowNameList[i]] = !PanelData.ShowCurrentWindow[PanelData.WindowNameList[i]];
            }
            GUI.contentColor = Color.white;
            if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 20, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 15f, 80f, _btnWindowHeight), "编辑"))
            {
                // Edit always makes the panel visible, so its controls can be seen and picked on
                // screen.
                PanelData.ShowCurrentWindow[PanelData.WindowNameList[i]] = true;
                _windowName = PanelData.WindowNameList[i];
                _showIndex = 4;
                _editorRect.x = _guiEditorRect.x + _guiEditorRect.width - 30f;
                _editorRect.y = _guiEditorRect.y;
                // Clearing the group ID means both the component list and the panel show the base
                // controls rather than a group's view.
                PanelData.PanelWindowDic[_windowName]._windowGroupID = string.Empty;
            }
        }
        GUI.EndScrollView();
        // OK and Cancel both just close the list, since the visibility toggles have already taken
        // effect.
        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            _showIndex = 0;
            _guiScrollPos = Vector2.zero;
        }
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 0;
            _guiScrollPos = Vector2.zero;
        }
        GUI.DragWindow();
    }
    /// <summary>
    /// Lists each window with a Measure button, plus a last row for measuring the full screen,
    /// which is why the height rule uses Count + 1 rows.
    /// </summary>
    void ShowMeasureList(int window_id)
    {
        if ((PanelData.WindowNameList.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
        {
            _guiViewRect.height = ((PanelData.WindowNameList.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) + 20);
        }
        else
        {
            _guiViewRect.height = 350f;
        }

        _guiScrollPos = GUI.BeginScrollView(_guiScrollRect, _guiScrollPos, _guiViewRect, false, false);

        for (int i = 0; i < PanelData.WindowNameList.Count + 1; i++)
        {
            if (i == PanelData.WindowNameList.Count)
            {
                GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 15f, _btnWindowWidth, _btnWindowHeight), "测量全屏幕");
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 20, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 15f, 80f, _btnWindowHeight), "测量"))
                {
                    // Full-screen measuring zeroes the origin so the readout is in plain screen
                    // coordinates. The box stays where it currently is.
                    _showMeasureBox = true;
                    _measureDiff = Vector2.zero;
                }
            }
            else
            {
                GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 15f, _btnWindowWidth, _btnWindowHeight), PanelData.WindowNameList[i]);
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 20, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 15f, 80f, _btnWindowHeight), "测量"))
                {
                    // Measuring against a window also makes that window visible and moves the box
                    // to its corner.
                    _showMeasureBox = true;
                    PanelData.ShowCurrentWindow[PanelData.WindowNameList[i]] = true;
                    SetMeasureWindow(PanelData.PanelWindowDic[PanelData.WindowNameList[i]].ComponentDic[0].RectValue);
                }
            }
        }

        GUI.EndScrollView();

        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            _showIndex = 0;
            _guiScrollPos = Vector2.zero;
        }
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 0;
            _guiScrollPos = Vector2.zero;
        }
        GUI.DragWindow();
    }
    /// <summary>
    /// Lists the current window's controls, each with Modify and Delete, then a row with the
    /// add-control and grouping buttons. Once add is pressed, the eleven type buttons appear below
    /// that row.
    /// </summary>
    void ShowComponentWindow(int window_id)
    {
        if (_isShowingAdd)
        {
            // The height counts every control row and the add row, plus the eleven type buttons
            // while adding, all 35 pixels apart.
            if ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1+ _addStringArray.Length) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
            {
                _guiViewRect.height = ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1 + _addStringArray.Length) * (_btnWindowHeight + _btnWindowHDelta) + 20);
            }
            else
            {
                _guiViewRect.height = 350f;
            }
        }
        else if ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
        {
            _guiViewRect.height = ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) + 20);
        }
        else
        {
            _guiViewRect.height = 350f;
        }

        _guiScrollPos = GUI.BeginScrollView(_guiScrollRect, _guiScrollPos, _guiViewRect, false, false);

        for (int i = 0; i < PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1; i++)
        {
            // The row after the last control holds the add and grouping buttons.
            if (i == PanelData.PanelWindowDic[_windowName].ComponentIndex.Count)
            {
                if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), "添加新控件"))
                {
                    _isShowingAdd = true;
                    // Scrolls down by roughly the list height so the newly shown type buttons come
                    // into view.
                    _guiScrollPos.y = PanelData.PanelWindowDic[_windowName].ComponentIndex.Count * _btnWindowHeight;
                }
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 10f, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, 100f, _btnWindowHeight), "分组控制"))
                {
                    _showIndex = 6;
                }
            }
            else
            {
                int _index = PanelData.PanelWindowDic[_windowName].ComponentIndex[i];
                if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), PanelData.PanelWindowDic[_windowName].ComponentDic[_index].Name +"--"+ PanelData.PanelWindowDic[_windowName].ComponentDic[_index].ComponentType.ToString()))
                {
                }
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 10, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "修改"))
                {
                    // Modify fills the form from the live control and remembers its index for drag
                    // syncing.
                    _showIndex = 5;
                    _guiScrollPos = Vector2.zero;
                    ComponentFill(PanelData.PanelWindowDic[_windowName].ComponentDic[_index], _index);
                    _componentIndex = _index;
                }
                // Index 0 is the window itself and cannot be deleted.
                if (_index != 0)
                {
                    if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 65, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "删除"))
                    {
                        // A control added this session just drops out of IncreasedList, so no row
                        // is ever written for it. An older control is put in DeletedList so
                        // SaveAndExit removes its row.
                        if (ModifiedWindowDic[_windowName].IncreasedList.Contains(_index))
                        {
                            ModifiedWindowDic[_windowName].IncreasedList.Remove(_index);
                        }
                        else
                        {
                            ModifiedWindowDic[_windowName].DeletedList.Add(_index);
                        }
                        // A deleted control must not be rewritten, so it also leaves ModifiedList.
                        if (ModifiedWindowDic[_windowName].ModifiedList.Contains(_index))
                        {
                            ModifiedWindowDic[_windowName].ModifiedList.Remove(_index);
                        }
                        PanelData.PanelWindowDic[_windowName].ComponentDic.Remove(_index);
                        PanelData.PanelWindowDic[_windowName].ComponentIndex.Remove(_index);
                    }
                }
            }
        }

        GUI.contentColor = Color.green;
        if (_isShowingAdd)
        {
            // The type buttons start one row below the add row.
            int addIndex = PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1;
            for (int i = 0; i < _addStringArray.Length; i++)
            {
                if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + (i + addIndex) * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth-40, _btnWindowHeight), _addStringArray[i]))
                {
                    AddComponent(_addStringArray[i]);
                }
            }
        }
        GUI.contentColor = Color.white;
        GUI.EndScrollView();
        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            // OK returns to the window list, while Cancel closes the sub-window entirely.
            _showIndex = 2;
            _guiScrollPos = Vector2.zero;
            _isShowingAdd = false;
        }
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 0;
            _isShowingAdd = false;
            _guiScrollPos = Vector2.zero;
        }

        GUI.DragWindow();
    }
    /// <summary>
    /// Form for one control's 21 fields. At 21 × 34 = 714 pixels, the content is 724 high and
    /// always scrolls. Field 0, the index, is drawn as a label, so it cannot be edited.
    /// </summary>
    void EditComponentWindow(int window_id)
    {
        if (_componentArray.Length * (_windowHeight + _windowHDelta) > 350f)
        {
            _guiViewRect.height = (_componentArray.Length * (_windowHeight + _windowHDelta) + 10);
        }
        else
        {
            _guiViewRect.height = 350f;
        }

        _guiScrollPos = GUI.BeginScrollView(_guiScrollRect, _guiScrollPos, _guiViewRect, false, false);
        for (int i = 0; i < _componentArray.Length; i++)
        {
            // Labels sit at x 0 and fields at x 130 (200 − 70), one row every 34 pixels inside the
            // scroll view.
            GUI.Label(new Rect(0f, i * (_windowHeight + _windowHDelta) + 5f, _windowWidth + 110f, _windowHeight), _componentArray[i]);
            if (i == 0)
            {
                GUI.Label(new Rect(_windowWidth - 70, i * (_windowHeight + _windowHDelta) + 7, _windowWidth - 25f, _windowHeight - 4), _componentArrayValue[i]);
            }
            else
            {
                _componentArrayValue[i] = GUI.TextField(new Rect(_windowWidth-70, i * (_windowHeight + _windowHDelta) + 7, _windowWidth-25f, _windowHeight - 4), _componentArrayValue[i]);
            }
        }
        GUI.EndScrollView();
        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            // A new control also advances CurrentIndex, so the next add gets the following number.
            if (_isShowingAdd)
            {
                ComponentUpdate();
                _showIndex = 4;
                _guiScrollPos = Vector2.zero;
                ModifiedWindowDic[_windowName].CurrentIndex = int.Parse(_componentArrayValue[0]);
            }
            else
            {
                ComponentUpdate();
                _showIndex = 4;
                _guiScrollPos = Vector2.zero;
            }
            _isShowingAdd = false;
        }
        // Cancel returns to the list without calling ComponentUpdate, so the form's text is not
        // applied.
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 4;
            _guiScrollPos = Vector2.zero;
        }
        GUI.DragWindow();
    }
    /// <summary>
    /// Lists the window's groups. A group is four parallel entries keyed by its name: GroupIDDic
    /// (base indices hidden or replaced), ADDGroupDic (group copies by index), ADDGroupIDIndex
    /// (sorted copy indices) and GroupDeleteUpdateDic (indices subtracted from list heights).
    /// Clicking a name toggles it as the window's active group, which changes what the panel shows
    /// and which controls can be picked.
    /// </summary>
    void ShowGroupWindow(int window_id)
    {
        //添加组名，修改控件列表
        if ((PanelData.PanelWindowDic[_windowName].GroupIDDic.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
        {
            _guiViewRect.height = ((PanelData.PanelWindowDic[_windowName].GroupIDDic.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) + 20);
        }
        else
        {
            _guiViewRect.height = 350f;
        }
        _guiScrollPos = GUI.BeginScrollView(_guiScrollRect, _guiScrollPos, _guiViewRect, false, false);

        List<string> GroupIDList = new List<string>( PanelData.PanelWindowDic[_windowName].GroupIDDic.Keys);

        // Copying the keys into a list lets the Delete button remove a group without changing a
        // dictionary that is being enumerated.
        for (int i = 0; i < PanelData.PanelWindowDic[_windowName].GroupIDDic.Count + 1; i++)
        {
            if (i == PanelData.PanelWindowDic[_windowName].GroupIDDic.Count)
            {
                if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), "添加新控件分组"))
                {
                    // A new group needs a non-empty name that is not already used. Either failure
                    // only logs an error.
                    if (_addGroupID != string.Empty)
                    {
                        if (!PanelData.PanelWindowDic[_windowName].GroupIDDic.ContainsKey(_addGroupID))
                        {
                            List<int> grouplist = new List<int>();
                            PanelData.PanelWindowDic[_windowName].GroupIDDic.Add(_addGroupID, grouplist);
                            Dictionary<int, PanelComponent> groupdic = new Dictionary<int, PanelComponent>();
                            PanelData.PanelWindowDic[_windowName].ADDGroupDic.Add(_addGroupID, groupdic);
                            List<int> adddlist = new List<int>();
                            PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex.Add(_addGroupID, adddlist);
                            List<int> updatelist = new List<int>();
                            PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic.Add(_addGroupID, updatelist);
                        }
                        else
                        {
                            Debug.LogError("添加的分组号已存在：" + _addGroupID);
                        }
                    }
                    else
                    {
                        Debug.LogError("添加的分组号为空：" + _addGroupID);
                    }
                }
                // The typed name stays in _addGroupID, so the field still shows it after the group
                // is added.
                _addGroupID = GUI.TextField(new Rect(_btnWindowStartX + 10 + _btnWindowWidth, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, 100f, _btnWindowHeight), _addGroupID);
            }
            else
            {
                // The active group's name is drawn in red.
                if (GroupIDList[i] == PanelData.PanelWindowDic[_windowName]._windowGroupID)
                {
                    GUI.contentColor = Color.red;
                }
                if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), GroupIDList[i]))
                {
                    if (GroupIDList[i] == PanelData.PanelWindowDic[_windowName]._windowGroupID)
                    {
                        PanelData.PanelWindowDic[_windowName]._windowGroupID = string.Empty;
                    }
                    else
                    {
                        PanelData.PanelWindowDic[_windowName]._windowGroupID = GroupIDList[i];
                    }
                }
                GUI.contentColor = Color.white;
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 10, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "修改"))
                {
                    // Modify makes this group active and opens its control list.
                    PanelData.PanelWindowDic[_windowName]._windowGroupID = GroupIDList[i];
                    _showIndex = 7;
                }
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 65, _btnWindowStartY + i * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "删除"))
                {
                    // Deleting removes all four entries and clears the active group if it was this
                    // one, so later lookups never hit a missing key.
                    PanelData.PanelWindowDic[_windowName].GroupIDDic.Remove(GroupIDList[i]);
                    PanelData.PanelWindowDic[_windowName].ADDGroupDic.Remove(GroupIDList[i]);
                    PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex.Remove(GroupIDList[i]);
                    PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic.Remove(GroupIDList[i]);
                    if (PanelData.PanelWindowDic[_windowName]._windowGroupID == GroupIDList[i])
                    {
                        PanelData.PanelWindowDic[_windowName]._windowGroupID = string.Empty;
                    }
                }
            }
        }

        GUI.EndScrollView();
        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            _showIndex = 4;
        }
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 4;
        }
        GUI.DragWindow();
    }
    /// <summary>
    /// Shows the control list as seen by the active group: base controls not in the group's
    /// GroupIDDic, then the group's copies, then the add button, and the type buttons while adding.
    /// The row count for heights is base count − group entries + copies + 1, plus 11 while adding,
    /// each row 35 pixels.
    /// </summary>
    void ShowGroupComponentWindow(int window_id)//分组控件窗口
    {
        if (_isShowingAdd)
        {
            if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty)
            {
                if ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count + 1 + _addStringArray.Length + PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
                {
                    _guiViewRect.height = (PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count + 1 + _addStringArray.Length + PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count) * (_btnWindowHeight + _btnWindowHDelta) + 20f;
                }
                else
                {
                    _guiViewRect.height = 350f;
                }
            }
            else if ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1 + _addStringArray.Length) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
            {
                _guiViewRect.height = ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1 + _addStringArray.Length) * (_btnWindowHeight + _btnWindowHDelta) + 20);
            }
            else
            {
                _guiViewRect.height = 350f;
            }
        }
        else if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty)
        {
            if ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count + 1 + PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
            {
                _guiViewRect.height = (PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count + 1 + PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count) * (_btnWindowHeight + _btnWindowHDelta) + 20f;
            }
            else
            {
                _guiViewRect.height = 350f;
            }
        }
        else if ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) > 350f)
        {
            _guiViewRect.height = ((PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1) * (_btnWindowHeight + _btnWindowHDelta) + 20);
        }
        else
        {
            _guiViewRect.height = 350f;
        }

        _guiScrollPos = GUI.BeginScrollView(_guiScrollRect, _guiScrollPos, _guiViewRect, false, false);


        // groupCount counts the skipped base controls so the shown rows close up without gaps: the
        // row for position i goes at i − groupCount.
        int groupCount = 0;
        {
            for (int i = 0; i < PanelData.PanelWindowDic[_windowName].ComponentIndex.Count; i++)
            {
                int _index = PanelData.PanelWindowDic[_windowName].ComponentIndex[i];
                if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty && PanelData.PanelWindowDic[_windowName].GroupIDDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Contains(_index))
                {
                    groupCount++;
                    continue;
                }
                else
                {
                    if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + (i - groupCount) * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), PanelData.PanelWindowDic[_windowName].ComponentDic[_index].Name + "--" + PanelData.PanelWindowDic[_windowName].ComponentDic[_index].ComponentType.ToString()))
                    {
                       
                    }
                }
                // Modify opens the group edit form filled from the base control. OK then passes it
                // to PanelData.AddGroupComponent under the active group.
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 10, _btnWindowStartY + (i - groupCount) * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "修改"))
                {
                    _showIndex = 8;
                    _guiScrollPos = Vector2.zero;
                    ComponentFill(PanelData.PanelWindowDic[_windowName].ComponentDic[_index], _index);
                    _componentIndex = _index;
                }
                if (_index != 0)
                {
                    if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 65, _btnWindowStartY + (i - groupCount) * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "删除"))
                    {
                        // Deleting a base control in group view hides it only in this group: its
                        // index joins GroupIDDic and GroupDeleteUpdateDic, and SaveAndExit writes
                        // a "None" row for it.
                        PanelData.PanelWindowDic[_windowName].GroupIDDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Add(_index);
                        PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Add(_index);
                    }
                }
            }
        }
        if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty)
        {
            string groupIDStr = PanelData.PanelWindowDic[_windowName]._windowGroupID;
            for (int i = 0; i < PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count; i++)
            {
                int _index = PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID][i];
                // Copies are placed after the base rows, at base count − groupCount + i.
                if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + (i + PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - groupCount) * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_index].Name + "--" + PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_index].ComponentType.ToString()))
                {

                }
                if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 10, _btnWindowStartY + (i + PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - groupCount) * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "修改"))
                {
                    _showIndex = 8;
                    _guiScrollPos = Vector2.zero;
                    ComponentFill(PanelData.PanelWindowDic[_windowName].ADDGroupDic[groupIDStr][_index], _index);
                    _componentIndex = _index;
                }
                if (_index != 0)
                {
                    if (GUI.Button(new Rect(_btnWindowStartX + _btnWindowWidth + 65, _btnWindowStartY + (i + PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - groupCount) * (_btnWindowHeight + _btnWindowHDelta) - 10f, 50f, _btnWindowHeight), "删除"))
                    {
                        // If the index is in the group's GroupIDDic, it stays there after the copy
                        // is removed. The base control then stays hidden in the group and is saved
                        // as a "None" row.
                        PanelData.PanelWindowDic[_windowName].ADDGroupDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Remove(_index);
                        PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Remove(_index);
                    }
                }
            }
            // The add button follows the last copy.
            if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + (PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - groupCount + PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count) * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), "添加新控件"))
            {
                _isShowingAdd = true;
                _guiScrollPos.y = (PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - groupCount+ PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count) * _btnWindowHeight;
            }
        }
        else if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + (PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - groupCount) * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth, _btnWindowHeight), "添加新控件"))
        {
            _isShowingAdd = true;
            _guiScrollPos.y = (PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - groupCount) * _btnWindowHeight;
        }

        GUI.contentColor = Color.green;
        if (_isShowingAdd)
        {
            // The type buttons start one row after the add button, using the same count as the
            // height rule.
            int addIndex = PanelData.PanelWindowDic[_windowName].ComponentIndex.Count + 1;
            if (PanelData.PanelWindowDic[_windowName]._windowGroupID != string.Empty)
            {
                addIndex = PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - PanelData.PanelWindowDic[_windowName].GroupDeleteUpdateDic[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count + 1 + PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[PanelData.PanelWindowDic[_windowName]._windowGroupID].Count;
            }
            for (int i = 0; i < _addStringArray.Length; i++)
            {
                if (GUI.Button(new Rect(_btnWindowStartX, _btnWindowStartY + (i + addIndex) * (_btnWindowHeight + _btnWindowHDelta) - 10f, _btnWindowWidth - 40, _btnWindowHeight), _addStringArray[i]))
                {
                    // The group add path picks an index past both the base controls and the
                    // group's copies.
                    AddGroupComponent(_addStringArray[i]);
                }
            }
        }
        GUI.contentColor = Color.white;
        GUI.EndScrollView();
        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            // OK and Cancel both return to the group list, since adds and edits were already
            // applied.
            _showIndex = 6;
            _isShowingAdd = false;
        }
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 6;
            _isShowingAdd = false;
        }

        GUI.DragWindow();
    }
    /// <summary>
    /// Uses the same form as EditComponentWindow, but OK sends the fields to GroupComponentUpdate
    /// for the active group and returns to the group control list (mode 7).
    /// </summary>
    void EditGroupComponentWindow(int window_id)//分组组件编辑窗口
    {
        if (_componentArray.Length * (_windowHeight + _windowHDelta) > 350f)
        {
            _guiViewRect.height = (_componentArray.Length * (_windowHeight + _windowHDelta) + 10);
        }
        else
        {
            _guiViewRect.height = 350f;
        }

        _guiScrollPos = GUI.BeginScrollView(_guiScrollRect, _guiScrollPos, _guiViewRect, false, false);


        for (int i = 0; i < _componentArray.Length; i++)
        {
            GUI.Label(new Rect(0f, i * (_windowHeight + _windowHDelta) + 5f, _windowWidth + 110f, _windowHeight), _componentArray[i]);
            if (i == 0)
            {
                GUI.Label(new Rect(_windowWidth - 70, i * (_windowHeight + _windowHDelta) + 7, _windowWidth - 25f, _windowHeight - 4), _componentArrayValue[i]);
            }
            else
            {
                _componentArrayValue[i] = GUI.TextField(new Rect(_windowWidth - 70, i * (_windowHeight + _windowHDelta) + 7, _windowWidth - 25f, _windowHeight - 4), _componentArrayValue[i]);
            }
        }
        GUI.EndScrollView();
        if (GUI.Button(new Rect(_windowStartX, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "确定"))
        {
            GroupComponentUpdate();
            _isShowingAdd = false;
            _showIndex = 7;
            _guiScrollPos = Vector2.zero;
        }
        if (GUI.Button(new Rect(_windowStartX + 180f, _windowStartY + _windowArray.Length * (_windowHeight + _windowHDelta) + 1f, 140f, 35f), "取消"))
        {
            _showIndex = 7;
            _guiScrollPos = Vector2.zero;
        }
        GUI.DragWindow();
    }
    /// <summary>
    /// Prepares the group form for a new control. Its index is one past the larger of the last base
    /// index and the last group copy index; ADDGroupIDIndex is kept sorted, so its last entry is
    /// the largest. For example, base ending at 7 with copies [3, 9] gives max(8, 10) = 10. The
    /// type caption also becomes the text, and the rect starts at "10,10,100,30".
    /// </summary>
    void AddGroupComponent(string type)
    {
        int currentMaxIndex = PanelData.PanelWindowDic[_windowName].ComponentIndex[PanelData.PanelWindowDic[_windowName].ComponentIndex.Count - 1]+1;
        string groupIDStr = PanelData.PanelWindowDic[_windowName]._windowGroupID;
        // The copies are checked only when the group has any. Otherwise the base rule alone
        // applies.
        if (PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[groupIDStr].Count > 0)
        {
            int lastIndex = PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[groupIDStr][PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex[groupIDStr].Count - 1]+1;
            if (lastIndex > currentMaxIndex)
            {
                currentMaxIndex = lastIndex;
            }
        }
        _componentArrayValue[0] = currentMaxIndex.ToString();
        _componentArrayValue[1] = type;
        _componentArrayValue[2] = "10,10,100,30";
        _componentArrayValue[3] = type;
        for (int i = 4; i < _componentArrayValue.Length; i++)
        {
            _componentArrayValue[i] = string.Empty;
        }
        _showIndex = 8;
        _guiScrollPos = Vector2.zero;
        _componentIndex = currentMaxIndex;
    }
    /// <summary>
    /// Sends the form, shifted two columns into a 23-cell row, to PanelData.AddGroupComponent under
    /// the active group. Nothing is recorded in ModifiedWindowDic, because SaveAndExit rebuilds
    /// group rows whole from memory. Failures only log an error.
    /// </summary>
    void GroupComponentUpdate()
    {
        // Field 0 is always set by code (ComponentFill or AddGroupComponent) and shown as a label,
        // so it holds an integer.
        int index = int.Parse(_componentArrayValue[0]);
        string errorStr = string.Empty;
        string[] array = new string[_componentArrayValue.Length+2];
        array[0] = string.Empty;
        array[1] = string.Empty;
        for (int i = 0; i < _componentArrayValue.Length; i++)
        {
            array[i + 2] = _componentArrayValue[i];
        }
        if (PanelData.AddGroupComponent(PanelData.PanelWindowDic[_windowName]._windowGroupID, _windowName, array, index,ref errorStr))
        {
        }
        else
        {
            Debug.LogError("修改错误：" + errorStr);
            return;
        }
    }
    /// <summary>
    /// Prepares the form for a new base control with index CurrentIndex + 1, or one past the highest
    /// group control index when that is larger (for example, 5 after components 0..4). The caption
    /// becomes both type and text, the rect gets its default, and the
    /// other fields are emptied. CurrentIndex itself only advances when the form is confirmed.
    /// </summary>
    void AddComponent(string type)
    {
        int newIndex = ModifiedWindowDic[_windowName].CurrentIndex + 1;
        foreach (var groupIndex in PanelData.PanelWindowDic[_windowName].ADDGroupIDIndex.Values)
        {
            if (groupIndex.Count > 0 && groupIndex[groupIndex.Count - 1] + 1 > newIndex)
            {
                newIndex = groupIndex[groupIndex.Count - 1] + 1;
            }
        }
        _componentArrayValue[0] = newIndex.ToString();
        _componentArrayValue[1] = type;
        _componentArrayValue[2] = "10,10,100,30";
        _componentArrayValue[3] = type;
        for (int i = 4; i < _componentArrayValue.Length; i++)
        {
            _componentArrayValue[i] = string.Empty;
        }
        _showIndex = 5;
        _guiScrollPos = Vector2.zero;
        _componentIndex = newIndex;
    }
    /// <summary>
    /// Copies a control into the form. The rect text is rebuilt from RectValue rather than RectStr,
    /// so it reflects any drag made since loading. Background strings 0–5 fill the normal, hover
    /// and active background and colour fields in that order.
    /// </summary>
    void ComponentFill(PanelComponent component, int index)
    {
        // The form now holds an existing control rather than a new one.
        _isShowingAdd = false;
        _componentArrayValue[0] = index.ToString();
        _componentArrayValue[1] = component.ComponentType.ToString();
        _componentArrayValue[2] = component.RectValue.x + "," + component.RectValue.y + "," + component.RectValue.width + "," + component.RectValue.height;
        _componentArrayValue[3] = component.TxtStr;
        _componentArrayValue[4] = component.BackgroundStr[0];
        _componentArrayValue[5] = component.BackgroundStr[1];
        _componentArrayValue[6] = component.BackgroundStr[2];
        _componentArrayValue[7] = component.BackgroundStr[3];
        _componentArrayValue[8] = component.BackgroundStr[4];
        _componentArrayValue[9] = component.BackgroundStr[5];
        _componentArrayValue[10] = component.FontStr;
        _componentArrayValue[11] = component.FontSizeStr;
        _componentArrayValue[12] = component.FontStyle;
        _componentArrayValue[13] = component.FontAalignment;
        _componentArrayValue[14] = component.ToggleBool;
        _componentArrayValue[15] = component.SliderValue;
        _componentArrayValue[16] = component.SliderMin;
        _componentArrayValue[17] = component.SliderMax;
        _componentArrayValue[18] = component.ToolbarString;
        _componentArrayValue[19] = component.MaxLengthStr;
        _componentArrayValue[20] = component.ScrollViewRectString;
    }
    /// <summary>
    /// Applies the form to PanelData through AddComponent, shifting the 21 fields two places into a
    /// 23-cell row with empty description and group cells. On success, the index goes to
    /// IncreasedList when adding, or once only to ModifiedList when editing. Failures log an error
    /// and record nothing.
    /// </summary>
    void ComponentUpdate()
    {
        int index = int.Parse(_componentArrayValue[0]);
        string errorStr = string.Empty;
        string[] array = new string[_componentArrayValue.Length + 2];
        array[0] = string.Empty;
        array[1] = string.Empty;
        for (int i = 0; i < _componentArrayValue.Length; i++)
        {
            array[i + 2] = _componentArrayValue[i];
        }
        if (PanelData.AddComponent(_windowName, array, index, ref errorStr))
        {
            if (_isShowingAdd)
            {
                ModifiedWindowDic[_windowName].IncreasedList.Add(index);
            }
            else
            {
                if (!ModifiedWindowDic[_windowName].ModifiedList.Contains(index))
                {
                    ModifiedWindowDic[_windowName].ModifiedList.Add(index);
                }
            }
        }
        else
        {
            Debug.LogError("修改错误：" + errorStr);
            return;
        }
    }
    /// <summary>
    /// Draws one panel's contents each frame: the base controls the active group does not hide,
    /// then extra textures, then the active group's copies. The window ID minus _startID gives the
    /// position in WindowNameList, so ID 1690 maps to position 2.
    /// </summary>
    void ShowPanelWindow(int window_id)
    {
        string s = PanelData.WindowNameList[window_id - _startID];
        for (int j = 0; j < PanelData.PanelWindowDic[s].ComponentIndex.Count; j++)
        {
            int index = PanelData.PanelWindowDic[s].ComponentIndex[j];
            //如果有分组，判断当前控件是否属于分组
            if (PanelData.PanelWindowDic[s]._windowGroupID != string.Empty && PanelData.PanelWindowDic[s].GroupIDDic[PanelData.PanelWindowDic[s]._windowGroupID].Contains(index))
            {
                // Controls hidden or replaced by the active group are skipped here, and their
                // copies are drawn further down.
                continue;
            }
            // Controls are drawn in ComponentIndex order, so later entries are drawn over earlier
            // ones. Update's reverse hit test relies on this order.
            if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.Label)
            {
                // Text starting with "$" is a variable name. The rest of the text is looked up in
                // VariableManager and its value is shown, so the label follows the variable live.
                if (PanelData.PanelWindowDic[s].ComponentDic[index].Txt.StartsWith("$"))
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        GUI.Label(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ComponentDic[index].Txt.Substring(1)).ToString());
                    }
                    else
                    {
                        GUI.Label(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ComponentDic[index].Txt.Substring(1)).ToString(), PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
                else
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        GUI.Label(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt);
                    }
                    else
                    {
                        GUI.Label(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
               
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.Box)
            {
                if (PanelData.PanelWindowDic[s].ComponentDic[index].Txt.StartsWith("$"))
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        GUI.Box(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ComponentDic[index].Txt.Substring(1)).ToString());
                    }
                    else
                    {
                        GUI.Box(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ComponentDic[index].Txt.Substring(1)).ToString(), PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
                else
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        GUI.Box(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt);
                    }
                    else
                    {
                        GUI.Box(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
               
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.Button)
            {
                if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].Txt.StartsWith("$"))
                    {
                        // The button is drawn first, and only then is FuncPara.currentMotion
                        // compared with MotionState.None, so the button always appears but fires only
                        // when a motion is set. The event name is "WINDOW_INDEX" in upper case.
                        if (GUI.Button(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ComponentDic[index].Txt.Substring(1)).ToString()) && FuncPara.currentMotion != MotionState.None)
                        {
                            TriggerManager.GUIButtonEvent((s + "_" + index).ToUpper());//触发GUI事件
                        }
                    }
                    else
                    {
                        if (GUI.Button(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt) && FuncPara.currentMotion != MotionState.None)
                        {
                            TriggerManager.GUIButtonEvent((s + "_" + index).ToUpper());//触发GUI事件
                            // Only buttons with plain text also copy their linked text fields into
                            // variables. "$" buttons just raise the event.
                            BtnSetVar(s + "_" + index);
                        }
                    }
                }
                else
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].Txt.StartsWith("$"))
                    {
                        if (GUI.Button(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ComponentDic[index].Txt.Substring(1)).ToString(), PanelData.PanelWindowDic[s].ComponentDic[index].Style) && FuncPara.currentMotion != MotionState.None)
                        {
                            TriggerManager.GUIButtonEvent((s + "_" + index).ToUpper());//触发GUI事件
                        }
                    }
                    else
                    {
                        if (GUI.Button(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].Style) && FuncPara.currentMotion != MotionState.None)
                        {
                            TriggerManager.GUIButtonEvent((s + "_" + index).ToUpper());//触发GUI事件
                            BtnSetVar(s + "_" + index);
                        }
                    }
                }
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.Texture2D)
            {
                // Image controls draw their Style's normal background, so such a control needs a
                // style with that texture set.
                GUI.DrawTexture(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Style.normal.background);
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.TextField)
            {
                // A MaxLengthValue of 0 means no length limit, so the overload without a limit is
                // used.
                if (PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue == 0)
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        // Assigning the result back to Txt is what keeps typed text between
                        // frames, and it is the value BtnSetVar later reads.
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt);
                    }
                    else
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
                else
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue);
                    }
                    else
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.TextArea)
            {
                if (PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue == 0)
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt);
                    }
                    else
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
                else
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue);
                    }
                    else
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.PasswordField)
            {
                //转换掩码
                if (PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue == 0)
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        // The field shows '*' for each character, while Txt still holds the plain
                        // text.
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, '*');
                    }
                    else
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, '*', PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
                else
                {
                    if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, '*', PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue);
                    }
                    else
                    {
                        PanelData.PanelWindowDic[s].ComponentDic[index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelData.PanelWindowDic[s].ComponentDic[index].Txt, '*', PanelData.PanelWindowDic[s].ComponentDic[index].MaxLengthValue, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                    }
                }
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.Toggle)
            {
                if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                {
                    // Toggle, toolbar and slider states live in static PanelWindow dictionaries
                    // keyed "window_index". The key must already exist, because reading a missing
                    // key from a Dictionary throws.
                    PanelWindow.ToggleValue[s + "_" + index] = GUI.Toggle(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelWindow.ToggleValue[s + "_" + index], PanelData.PanelWindowDic[s].ComponentDic[index].Txt);
                }
                else
                {
                    PanelWindow.ToggleValue[s + "_" + index] = GUI.Toggle(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelWindow.ToggleValue[s + "_" + index], PanelData.PanelWindowDic[s].ComponentDic[index].Txt, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                }
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.Toolbar)
            {
                if (PanelData.PanelWindowDic[s].ComponentDic[index].IsDefaultStyle)
                {
                    // The toolbar's selection is an index into ToolbarArray.
                    PanelWindow.ToolbarValue[s + "_" + index] = GUI.Toolbar(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelWindow.ToolbarValue[s + "_" + index], PanelData.PanelWindowDic[s].ComponentDic[index].ToolbarArray);
                }
                else
                {
                    PanelWindow.ToolbarValue[s + "_" + index] = GUI.Toolbar(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelWindow.ToolbarValue[s + "_" + index], PanelData.PanelWindowDic[s].ComponentDic[index].ToolbarArray, PanelData.PanelWindowDic[s].ComponentDic[index].Style);
                }
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.HorizontalSlider)
            {
                // Sliders take no Style and use the current skin. The stored min and max bound the
                // value.
                PanelWindow.SliderValue[s + "_" + index] = GUI.HorizontalSlider(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelWindow.SliderValue[s + "_" + index], PanelData.PanelWindowDic[s].ComponentDic[index].SliderMinValue, PanelData.PanelWindowDic[s].ComponentDic[index].SliderMaxValue);
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.VerticalSlider)
            {
                PanelWindow.SliderValue[s + "_" + index] = GUI.VerticalSlider(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, PanelWindow.SliderValue[s + "_" + index], PanelData.PanelWindowDic[s].ComponentDic[index].SliderMinValue, PanelData.PanelWindowDic[s].ComponentDic[index].SliderMaxValue);
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.BeginScrollView)
            {
                // A scroll view is split over two controls, a Begin and a later End, so the
                // control order must pair them. All such views share the single scrollPos.
                scrollPos = GUI.BeginScrollView(PanelData.PanelWindowDic[s].ComponentDic[index].RectValue, scrollPos, PanelData.PanelWindowDic[s].ComponentDic[index].ScrollViewRect, PanelData.PanelWindowDic[s].ComponentDic[index].ShowHorizontal, PanelData.PanelWindowDic[s].ComponentDic[index].ShowVertical);
            }
            else if (PanelData.PanelWindowDic[s].ComponentDic[index].ComponentType == GUIType.EndScrollView)
            {
                GUI.EndScrollView();
            }

        }
        // Extra components are drawn only when they are textures, after the base controls, so they
        // sit on top.
        for (int j = 0; j < PanelData.PanelWindowDic[s].ExtComponentIndex.Count; j++)
        {
            PanelComponent pc = PanelData.PanelWindowDic[s].ExtComponentDic[PanelData.PanelWindowDic[s].ExtComponentIndex[j]];
            if (pc.ComponentType == GUIType.Texture2D)
            {
                GUI.DrawTexture(pc.RectValue, pc.Style.normal.background);
            }
        }
        //PanelGroupID
        if (PanelData.PanelWindowDic[s]._windowGroupID != string.Empty)
        {
            // The active group's copies are drawn last, in ascending index order, using the same
            // rules as base controls. Their events use the same "WINDOW_INDEX" name as the base
            // control with that index.
            string groupIDStr = PanelData.PanelWindowDic[s]._windowGroupID;
            for (int i = 0; i < PanelData.PanelWindowDic[s].ADDGroupIDIndex[PanelData.PanelWindowDic[s]._windowGroupID].Count; i++)
            {
                int _index = PanelData.PanelWindowDic[s].ADDGroupIDIndex[PanelData.PanelWindowDic[s]._windowGroupID][i];
                if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.Label)
                {
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.StartsWith("$"))
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            GUI.Label(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.Substring(1)).ToString());
                        }
                        else
                        {
                            GUI.Label(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.Substring(1)).ToString(), PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                    else
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            GUI.Label(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt);
                        }
                        else
                        {
                            GUI.Label(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                    
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.Box)
                {
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.StartsWith("$"))
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            GUI.Box(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.Substring(1)).ToString());
                        }
                        else
                        {
                            GUI.Box(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.Substring(1)).ToString(), PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                    else
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            GUI.Box(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt);
                        }
                        else
                        {
                            GUI.Box(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                   
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.Button)
                {
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.StartsWith("$"))
                        {
                            if (GUI.Button(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.Substring(1)).ToString()) && FuncPara.currentMotion != MotionState.None)
                            {
                                TriggerManager.GUIButtonEvent((s + "_" + _index).ToUpper());//触发GUI事件
                            }
                        }
                        else
                        {
                            if (GUI.Button(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt) && FuncPara.currentMotion != MotionState.None)
                            {
                                TriggerManager.GUIButtonEvent((s + "_" + _index).ToUpper());//触发GUI事件
                                BtnSetVar(s + "_" + _index);
                            }
                        }
                    }
                    else
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.StartsWith("$"))
                        {
                            if (GUI.Button(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, VariableManager.GetValue(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt.Substring(1)).ToString(), PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style) && FuncPara.currentMotion != MotionState.None)
                            {
                                TriggerManager.GUIButtonEvent((s + "_" + _index).ToUpper());//触发GUI事件
                            }
                        }
                        else
                        {
                            if (GUI.Button(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style) && FuncPara.currentMotion != MotionState.None)
                            {
                                TriggerManager.GUIButtonEvent((s + "_" + _index).ToUpper());//触发GUI事件
                                BtnSetVar(s + "_" + _index);
                            }
                        }
                    }
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.Texture2D)
                {
                    GUI.DrawTexture(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style.normal.background);
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.TextField)
                {
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue == 0)
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt);
                        }
                        else
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                    else
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue);
                        }
                        else
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.TextArea)
                {
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue == 0)
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt);
                        }
                        else
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                    else
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue);
                        }
                        else
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.TextArea(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.PasswordField)
                {
                    //转换掩码
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue == 0)
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, '*');
                        }
                        else
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, '*', PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                    else
                    {
                        if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, '*', PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue);
                        }
                        else
                        {
                            PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt = GUI.PasswordField(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, '*', PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].MaxLengthValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                        }
                    }
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.Toggle)
                {
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                    {
                        PanelWindow.ToggleValue[s + "_" + _index] = GUI.Toggle(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelWindow.ToggleValue[s + "_" + _index], PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt);
                    }
                    else
                    {
                        PanelWindow.ToggleValue[s + "_" + _index] = GUI.Toggle(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelWindow.ToggleValue[s + "_" + _index], PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Txt, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                    }
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.Toolbar)
                {
                    if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].IsDefaultStyle)
                    {
                        PanelWindow.ToolbarValue[s + "_" + _index] = GUI.Toolbar(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelWindow.ToolbarValue[s + "_" + _index], PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ToolbarArray);
                    }
                    else
                    {
                        PanelWindow.ToolbarValue[s + "_" + _index] = GUI.Toolbar(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelWindow.ToolbarValue[s + "_" + _index], PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ToolbarArray, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].Style);
                    }
                }

                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.HorizontalSlider)
                {
                    PanelWindow.SliderValue[s + "_" + _index] = GUI.HorizontalSlider(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelWindow.SliderValue[s + "_" + _index], PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].SliderMinValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].SliderMaxValue);
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.VerticalSlider)
                {
                    PanelWindow.SliderValue[s + "_" + _index] = GUI.VerticalSlider(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, PanelWindow.SliderValue[s + "_" + _index], PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].SliderMinValue, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].SliderMaxValue);
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.BeginScrollView)
                {
                    scrollPos = GUI.BeginScrollView(PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].RectValue, scrollPos, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ScrollViewRect, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ShowHorizontal, PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ShowVertical);
                }
                else if (PanelData.PanelWindowDic[s].ADDGroupDic[groupIDStr][_index].ComponentType == GUIType.EndScrollView)
                {
                    GUI.EndScrollView();
                }
            }
        }

        // A panel can be dragged unless it is the window whose control is being dragged, so moving
        // a control does not also move the panel.
        if (s != _windowName || !_isComponentMoving)
        {
            GUI.DragWindow();
        }
    }

    /// <summary>
    /// For a clicked button "window_index", copies each linked text field into a variable:
    /// ButtonValueDic lists the field keys, and InputValueDic maps each key to a variable name. A
    /// key must split on '_' into exactly a window name and an integer index, so window names
    /// containing '_' are rejected; for example, "Main_3" reads ComponentDic[3].Txt of window Main.
    /// Each bad key or non-numeric text logs an error and is skipped while the rest continue.
    /// </summary>
    void BtnSetVar(string id)
    {
        if (PanelData.ButtonValueDic.ContainsKey(id))
        {
            for (int i = 0; i < PanelData.ButtonValueDic[id].Count; i++)
            {
                string txtField = PanelData.ButtonValueDic[id][i];
                // Keys without a variable in InputValueDic are skipped without a message.
                if (PanelData.InputValueDic.ContainsKey(txtField))
                {
                    string[] wid = txtField.Split('_');
                    if (wid.Length != 2)
                    {
                        Debug.LogError("按钮：" + id + "，对应提交确认的TextField：" + txtField + "，该Field填写格式错误；");
                        continue;
                    }
                    int wc = 0;
                    try
                    {
                        wc=int.Parse(wid[1]);
                    }
                    catch
                    {
                        Debug.LogError("按钮：" + id + "，对应提交确认的TextField：" + txtField + "，该Field填写格式错误；");
                        continue;
                    }
                    string wvalue = string.Empty;
                    if (PanelData.PanelWindowDic.ContainsKey(wid[0]) && PanelData.PanelWindowDic[wid[0]].ComponentDic.ContainsKey(wc))
                    {
                        wvalue = PanelData.PanelWindowDic[wid[0]].ComponentDic[wc].Txt;
                    }
                    else
                    {
                        Debug.LogError("按钮：" + id + "，对应提交确认的TextField：" + txtField + "，该Field填写格式错误，无法在表格中找到；");
                        continue;
                    }
                    float value = 0f;

                    // The text must parse as a float: "12.5" sets the variable to 12.5, while
                    // "abc" logs an error and this call leaves the variable unchanged.
                    if (float.TryParse(wvalue, out value))
                    {
                        VariableManager.SetValue(PanelData.InputValueDic[txtField], value, false);
                    }
                    else
                    {
                        Debug.LogError("按钮：" + id + "，对应提交确认的TextField：" + txtField + "，该Field填写内容不是float类型；");
                        continue;
                    }
                }
            }
        }
    }
}
