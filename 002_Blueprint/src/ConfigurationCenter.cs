/*
 * Builds a draggable settings window with IMGUI from spreadsheet data and forwards each control's
 * value to a SystemConfiguratin component. Init reads an index sheet whose column A lists tab
 * names, then reads columns A to P of each named sheet into ConfigData records kept per tab in a
 * dictionary. Every OnGUI call while the window is shown opens it with DrawWindow, which draws a
 * vertical tab column through CreatToolbar and then the selected tab's controls, handing their
 * values to Configtrigger. One tab, matched by a fixed name, shows the CameraObserver background
 * presets instead. Init must run before the window is shown, because DrawWindow indexes
 * config_string and style_button.
 */
using Blueprint.Data;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ConfigurationCenter
{
    /// <summary>
    /// Visibility flag read by OnGUI; SetActive sets it and the close button inside the window
    /// clears it.
    /// </summary>
    private bool _show = false;
    /// <summary>
    /// Window rectangle in screen pixels. GUI.Window returns the dragged position and OnGUI stores
    /// it back here, so a drag persists; SetActive recentres it.
    /// </summary>
    private Rect Total_rect = new Rect(500, 300, 600, 400);
    /// <summary>
    /// Title passed to GUI.Window; nothing in this class assigns it, so it stays empty.
    /// </summary>
    private string Total_string = string.Empty;
    private Texture2D t2d_black;

    /// <summary>
    /// Close button in window-local coordinates: x 550 plus width 40 ends at 590, inside the
    /// 600-pixel window width.
    /// </summary>
    private Rect off_rect = new Rect(550, 10, 40, 40);
    private Texture2D t2d_Close;
    private GUIStyle off_style = new GUIStyle();

    /// <summary>
    /// One style per tab, in the same order and length as config_string; DrawWindow gives the
    /// selected entry lan_style and the rest hui_style.
    /// </summary>
    private GUIStyle[] style_button;
    /// <summary>
    /// Tab names from column A of the index sheet, also used as sheet names to read and as keys
    /// into _ConfigStrDic.
    /// </summary>
    private string[] config_string;
    private Dictionary<string, List<ConfigData>> _ConfigStrDic = new Dictionary<string, List<ConfigData>>();

    /// <summary>
    /// Layout of the tab column: the first button sits at x 5, y 40, and each is 145 by 40, stacked
    /// with no gap.
    /// </summary>
    private float dis_y=40;
    private float dis_x=5;
    private float config_Width=145;
    private float config_Hieght = 40;

    /// <summary>
    /// Index into config_string of the selected tab; starts at the first tab.
    /// </summary>
    private int select = 0;

    private GUIStyle hui_style = new GUIStyle();
    private GUIStyle lan_style = new GUIStyle();

    /// <summary>
    /// Content area right of the tab column: x 150 plus width 450 reaches the 600-pixel window
    /// edge, and the black texture is drawn over it.
    /// </summary>
    private Rect Component_rect = new Rect(150, 0, 450, 400);
    private Rect Title_rect = new Rect(200, 30, 300, 200);
    private GUIStyle Title_sty = new GUIStyle();

    /// <summary>
    /// Supplies fallback styles per control type when a row gives no normal background.
    /// </summary>
    private GUISkin configSkin;

    /// <summary>
    /// Looked up lazily and cached by Configtrigger.
    /// </summary>
    private SystemConfiguratin st_SystemConfiguratin;

    /// <summary>
    /// Loads the fixed textures and the skin through Resources.Load, so those assets must sit under
    /// a Resources folder; a missing asset leaves a null texture rather than failing here.
    /// </summary>
    public ConfigurationCenter()
    {
        //#huise
        hui_style.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/Config/huise"); ;
        // hui_style and lan_style differ only in background, so swapping them between tab buttons
        // changes only the highlight.
        hui_style.padding.right = 15;
        hui_style.normal.textColor = Color.white;
        hui_style.fontSize = 15;
        hui_style.alignment = TextAnchor.MiddleRight;
        //#heise
        t2d_black = (Texture2D)Resources.Load("_Sketch/Texture/Config/heise");
        lan_style.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/Config/lan"); ;
        lan_style.padding.right = 15;
        lan_style.normal.textColor = Color.white;
        lan_style.fontSize = 15;
        lan_style.alignment = TextAnchor.MiddleRight;

        //#guanbi
        t2d_Close = (Texture2D)Resources.Load("_Sketch/Texture/Config/guanbi");
        // The close button has no normal background, so only its icon shows until it is hovered or
        // pressed.
        off_style.active.background = (Texture2D)Resources.Load("_Sketch/Texture/Config/lan");
        off_style.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/Config/lan");

        //#标题
        Title_sty.fontSize = 30;
        Title_sty.normal.textColor = Color.white;
        configSkin = (GUISkin)Resources.Load("_Sketch/GUISkin/configSkin");
    }

    /// <summary>
    /// Reads the index sheet, then one sheet per row; each sheet's rows become ConfigData in sheet
    /// order, which is also draw order. Call it once: tab names become dictionary keys, and
    /// Dictionary.Add throws on a duplicate key, both on a second call and for repeated names in
    /// column A.
    /// </summary>
    public void Init(string file_path,string sheet_name)
    {
        NewExcelOperator reader = new NewExcelOperator();
        BlueTable tabNames = reader.ExcelReader(file_path, sheet_name, "A", "A");
        if (tabNames != null)
        {
            // An empty first cell returns with nothing loaded and no log, leaving config_string
            // null.
            if (tabNames[0][0].ToString() != string.Empty)
            {
                // A single error flag for every row of every sheet. It is passed by ref to each
                // parser and checked by Debug_logError after each field.
                bool is_right = true;

               
                config_string = new string[tabNames.RowCount];
                style_button = new GUIStyle[tabNames.RowCount];

                // All tabs start with the unselected style; DrawWindow sets the highlight on its
                // first draw.
                for (int i = 0; i < tabNames.RowCount; i++)
                {
                  
                    style_button[i] = hui_style;
                }


                for (int i = 0; i < tabNames.RowCount; i++)
                {
                    List<ConfigData> _CDlist = new List<ConfigData>();
                    config_string[i] = tabNames[i][0].ToString();
                    // Columns A to P give sixteen cells per row, read below by index 0 to 15:
                    // name, type, rect, text, normal and active background, font, font size, text
                    // colour, alignment, max length, toolbar index, toggle state, slider value,
                    // slider minimum, slider maximum.
                    BlueTable table = reader.ExcelReader(file_path, tabNames[i][0].ToString(), "A", "P");
                    if (table != null && table.RowCount != 0)
                    {
                        for (int j = 0; j < table.RowCount; j++)
                        {
                            ConfigData CData = new ConfigData();
                            // A blank name is logged and leaves name null. Hashtable.Add in
                            // DrawWindow throws on a null key, so every control that reports a
                            // value needs a name.
                            if (table[j][0].ToString() == string.Empty)
                            {
                                is_right = false;
                                Debug_logError(is_right, file_path, config_string[i], j, "name");//#错误输出
                            }
                            else
                            {
                                CData.name = table[j][0].ToString();
                            }

                            CData.type = getGUIType(table[j][1].ToString(), ref is_right);
                            Debug_logError(is_right, file_path, config_string[i], j, "type");//#错误输出
                            // Column C is parsed by RectConversion into the control's window-local
                            // position and size.
                            CData.rect = Motion_Compute.RectConversion(table[j][2].ToString(), ref is_right);
                            Debug_logError(is_right, file_path, config_string[i], j, "rect");//#错误输出
                            CData.txt = table[j][3].ToString();
                            // Toolbar labels come from the text column split on commas, so
                            // "Low,Mid,High" makes three segments.
                            if (CData.type == GUIType.Toolbar)
                            {
                                CData.toolbarStrings = CData.txt.Split(',');
                            }
                            // Each background column holds a Resources path. The path string is
                            // kept alongside the loaded texture, and a filled normal background
                            // stops DrawWindow from replacing the style with the skin default.
                            if (table[j][4].ToString() != string.Empty)
                            {
                                CData.str_normal_bac = table[j][4].ToString();
                                CData.guiStyle.normal.background = (Texture2D)Resources.Load(table[j][4].ToString());
                            }
                            if (table[j][5].ToString() != string.Empty)
                            {
                                CData.str_active_bac = table[j][5].ToString();
                                CData.guiStyle.active.background = (Texture2D)Resources.Load(table[j][5].ToString());
                            }
                            if (table[j][6].ToString() != string.Empty)
                            {
                                CData.str_font = table[j][6].ToString();
                                CData.guiStyle.font = (Font)Resources.Load(table[j][6].ToString());
                            }

                            // Numeric columns are parsed only when filled; a blank cell keeps the
                            // ConfigData default of 0, false or 0.0, so a blank max length means
                            // no limit.
                            if (table[j][7].ToString() != string.Empty)
                            {
                                CData.guiStyle.fontSize = Motion_Compute.IntConversion(table[j][7].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "fontsize");//#错误输出

                            if (table[j][8].ToString() != string.Empty)
                            {
                                CData.guiStyle.normal.textColor = getColor(table[j][8].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "textcolor");//#错误输出

                            if (table[j][9].ToString() != string.Empty)
                            {
                                CData.guiStyle.alignment = getAlignment(table[j][9].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "alignment");//#错误输出


                            if (table[j][10].ToString() != string.Empty)
                            {
                                CData.maxLength = Motion_Compute.IntConversion(table[j][10].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "maxLength");//#错误输出


                            // Starting segment of a toolbar; a blank cell selects the first
                            // segment.
                            if (table[j][11].ToString() != string.Empty)
                            {
                                CData.toolbarInt = Motion_Compute.IntConversion(table[j][11].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "toolbarInt");//#错误输出


                            if (table[j][12].ToString() != string.Empty)
                            {
                                CData.toggleBool = Motion_Compute.BoolConversion(table[j][12].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "toggleBool");//#错误输出

                            // Slider start value and range; a blank minimum or maximum stays 0, so
                            // both ends need filling for a usable range.
                            if (table[j][13].ToString() != string.Empty)
                            {
                                CData.sliderValue = Motion_Compute.FloatConversion(table[j][13].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "sliderValue");//#错误输出


                            if (table[j][14].ToString() != string.Empty)
                            {
                                CData.slideMinValue = Motion_Compute.FloatConversion(table[j][14].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "sliderMinValue");//#错误输出


                            if (table[j][15].ToString() != string.Empty)
                            {
                                CData.slideMaxValue = Motion_Compute.FloatConversion(table[j][15].ToString(), ref is_right);
                            }
                            Debug_logError(is_right, file_path, config_string[i], j, "sliderMaxValue");//#错误输出

                            // Rows typed None are still stored but match no branch in DrawWindow,
                            // so they draw nothing.
                            _CDlist.Add(CData);
                        }
                    }
                    else
                    {
                        // Stops at the first empty or missing sheet. Tabs read before it stay in the
                        // dictionary, and the remaining config_string entries stay null.
                        Debug.LogError("路径：" + file_path + "，Sheet：" + tabNames[i][0].ToString() + "，表格加载为空，请检查！");
                        return;
                    }
                    _ConfigStrDic.Add(config_string[i], _CDlist);
                }
            }
            else
            {

                return;
            }
        }
        else
        {
            Debug.LogError("路径：" + file_path + "，Sheet：" + sheet_name + "，表格不存在或为空，请检查！");
        }
    }
    /// <summary>
    /// Must be called during an OnGUI event and does nothing while hidden. Window id 100 must not
    /// be shared with another GUI.Window call in the same frame.
    /// </summary>
    public void OnGUI()
    {
        if (_show)
        {
            Total_rect = GUI.Window(100, Total_rect, DrawWindow, Total_string,hui_style);
            GUI.skin.button = null;
        }
    }

    /// <summary>
    /// Shows or hides the window and centres it on show: on a 1920 by 1080 screen the 600 by 400
    /// window lands at x 660, y 340.
    /// </summary>
    public void SetActive(bool is_enabled)
    {
        _show = is_enabled;
        if (_show)
        {
            Total_rect.x = (Screen.width - Total_rect.width) / 2;
            Total_rect.y = (Screen.height - Total_rect.height) / 2;
        }
    }

    /// <summary>
    /// Window body callback, so coordinates are relative to the window. Draws the tab column,
    /// highlight, panel and title, then either the background presets or the selected tab's
    /// controls, and finally the close button and the drag area.
    /// </summary>
    public void DrawWindow(int windowID)
    {
        // Sets the skin's button style and the default font at size 15 before the tab column is
        // drawn.
        GUI.skin.button = SystemConfiguratin.skin_Black.button;
        GUI.skin.button.font = FuncPara.defaultFont;
        GUI.skin.button.fontSize = 15;
        GUI.skin.button.fontStyle = FontStyle.Normal;
        // Returns the clicked tab index or keeps the current one. The style loop runs after the
        // buttons are drawn, so a new highlight appears on the next repaint, not on this event.
        select = CreatToolbar(dis_x,dis_y,config_Width, config_Hieght, select, config_string);
        for (int i = 0; i < style_button.Length; i++)
        {
            if (i == select)
            {
                style_button[i] = lan_style;
            }
            else
            {
                style_button[i] = hui_style;
            }
        }
        GUI.DrawTexture(Component_rect, t2d_black);
        GUI.Label(Title_rect,config_string[select],Title_sty);
        // Exact match on the tab name taken from the sheet; only that tab shows the colour
        // swatches.
        if (config_string[select] == "背景色")
        {
            // Reads three CameraObserver lists by the same index, so BGStyleList and BGColorList
            // must hold at least as many entries as BGT2dList.
            for (int i = 0; i < CameraObserver.BGT2dList.Count; i++)
            {
                // Four swatches per row, 100 pixels apart: index 5 sits at x = 5 % 4 * 100 + 180 =
                // 280 and y = 5 / 4 * 100 + 100 = 200.
                if (GUI.Button(new Rect(i % 4 * 100 + 180, i / 4 * 100 + 100, 80, 62), string.Empty, CameraObserver.BGStyleList[i]))
                {
                    CameraObserver.SetBGColor(CameraObserver.BGColorList[i]);
                }
            }
        }
        else
        {
            // The new list copies only references. ConfigData is a class, so the values written
            // back below (text, toggle, slider, toolbar index, style) persist in _ConfigStrDic
            // across frames.
            List<ConfigData> list_by_key = new List<ConfigData>(_ConfigStrDic[config_string[select].ToString()]);
            // One table per call, shared by every control of the tab, so each Configtrigger
            // receives all entries added so far in this event, not just its own. Names must be
            // unique within a sheet because Hashtable.Add throws on a duplicate key.
            Hashtable hs_configInfo = new Hashtable();

            for (int i = 0; i < list_by_key.Count; i++)
            {
                if (list_by_key[i].type == GUIType.Button)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.button;
                    }
                    if (GUI.Button(list_by_key[i].rect, list_by_key[i].txt))
                    {
                        // Buttons report only when clicked, with an empty value; the input
                        // controls below report on every event.
                        hs_configInfo.Add(list_by_key[i].name, string.Empty);

                        Configtrigger("Button", config_string[select], list_by_key[i].name, hs_configInfo);
                    }
                }
                else if (list_by_key[i].type == GUIType.Label)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.label;
                    }

                    // Saves and restores the skin's label font size around the draw.
                    int savedFontSize = GUI.skin.label.fontSize;
                    GUI.Label(list_by_key[i].rect, list_by_key[i].txt, list_by_key[i].guiStyle);
                    GUI.skin.label.fontSize = savedFontSize;
                }
                else if (list_by_key[i].type == GUIType.Texture2D)
                {
                    // Draws the texture loaded from the normal background column, so rows of this
                    // type need that column filled.
                    GUI.DrawTexture(list_by_key[i].rect, list_by_key[i].guiStyle.normal.background);
                }
                else if (list_by_key[i].type == GUIType.TextField)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.textField;
                    }
                    // A max length of 0, the blank default, selects the overload without a length
                    // limit.
                    if (list_by_key[i].maxLength == 0)
                    {
                        list_by_key[i].txt = GUI.TextField(list_by_key[i].rect, list_by_key[i].txt, list_by_key[i].guiStyle);
                    }
                    else
                    {
                        list_by_key[i].txt = GUI.TextField(list_by_key[i].rect, list_by_key[i].txt, list_by_key[i].maxLength, list_by_key[i].guiStyle);
                    }
                    hs_configInfo.Add(list_by_key[i].name, list_by_key[i].txt);

                    Configtrigger("TextField", config_string[select], list_by_key[i].name, hs_configInfo);
                }
                else if (list_by_key[i].type == GUIType.PasswordField)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.textField;
                    }
                    if (list_by_key[i].maxLength == 0)
                    {
                        // Masks input with '*'; otherwise it follows the same flow as TextField.
                        list_by_key[i].txt = GUI.PasswordField(list_by_key[i].rect, list_by_key[i].txt, '*', list_by_key[i].guiStyle);
                    }
                    else
                    {
                        list_by_key[i].txt = GUI.PasswordField(list_by_key[i].rect, list_by_key[i].txt,'*', list_by_key[i].maxLength, list_by_key[i].guiStyle);
                    }
                    hs_configInfo.Add(list_by_key[i].name, list_by_key[i].txt);

                    Configtrigger("PasswordField", config_string[select], list_by_key[i].name, hs_configInfo);
                }
                else if (list_by_key[i].type == GUIType.TextArea)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.textArea;
                    }
                    // Word wrap is set on the style in use. After the fallback that style is
                    // configSkin.textArea, so the setting reaches the skin's style too.
                    list_by_key[i].guiStyle.wordWrap = true;
                    if (list_by_key[i].maxLength == 0)
                    {
                        list_by_key[i].txt = GUI.TextArea(list_by_key[i].rect, list_by_key[i].txt, list_by_key[i].guiStyle);
                    }
                    else
                    {
                        list_by_key[i].txt = GUI.TextArea(list_by_key[i].rect, list_by_key[i].txt, list_by_key[i].maxLength, list_by_key[i].guiStyle);
                    }

                    hs_configInfo.Add(list_by_key[i].name, list_by_key[i].txt);
                    Configtrigger("TextArea", config_string[select], list_by_key[i].name, hs_configInfo);
                }
                else if (list_by_key[i].type == GUIType.Toolbar)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.button;
                    }
                    // The value is the selected segment index, stored in the table as an int.
                    list_by_key[i].toolbarInt = GUI.Toolbar(list_by_key[i].rect, list_by_key[i].toolbarInt, list_by_key[i].toolbarStrings);

                    hs_configInfo.Add(list_by_key[i].name, list_by_key[i].toolbarInt);

                    Configtrigger("Toolbar", config_string[select], list_by_key[i].name, hs_configInfo);
                }
                else if (list_by_key[i].type == GUIType.Toggle)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.toggle;
                    }
                    list_by_key[i].toggleBool = GUI.Toggle(list_by_key[i].rect, list_by_key[i].toggleBool, list_by_key[i].txt, list_by_key[i].guiStyle);

                    hs_configInfo.Add(list_by_key[i].name, list_by_key[i].toggleBool);

                    Configtrigger("Toggle", config_string[select], list_by_key[i].name, hs_configInfo);
                }
                else if (list_by_key[i].type == GUIType.HorizontalSlider)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.horizontalSlider;
                    }
                    // IMGUI keeps the returned value between the minimum and maximum.
                    list_by_key[i].sliderValue = GUI.HorizontalSlider(list_by_key[i].rect, list_by_key[i].sliderValue, list_by_key[i].slideMinValue, list_by_key[i].slideMaxValue);

                    hs_configInfo.Add(list_by_key[i].name, list_by_key[i].sliderValue);

                    Configtrigger("HorizontalSlider", config_string[select], list_by_key[i].name, hs_configInfo);
                }
                else if (list_by_key[i].type == GUIType.VerticalSlider)
                {
                    if (list_by_key[i].guiStyle.normal.background == null)
                    {
                        list_by_key[i].guiStyle = configSkin.verticalSlider;
                    }
                    // The maximum is passed as the top value and the minimum as the bottom, so the
                    // slider rises toward the maximum.
                    list_by_key[i].sliderValue = GUI.VerticalSlider(list_by_key[i].rect, list_by_key[i].sliderValue, list_by_key[i].slideMaxValue, list_by_key[i].slideMinValue);

                    hs_configInfo.Add(list_by_key[i].name, list_by_key[i].sliderValue);

                    Configtrigger("VerticalSlider", config_string[select], list_by_key[i].name, hs_configInfo);
                }
              
            }

           

        }
        // Drawn after the content so it sits on top; hiding takes effect on the next OnGUI call.
        if (GUI.Button(off_rect, t2d_Close, off_style))
        {
            _show = false;
        }
        // Called last, so the window can be dragged from any spot that an earlier control did not
        // consume.
        GUI.DragWindow();
    }

    /// <summary>
    /// Draws one button per name, stacked downward; tab i starts at dis_y + i * height, so the
    /// third tab (i = 2) starts at 40 + 80 = 120. Returns the incoming select unless a button was
    /// clicked, and style_button must be at least as long as toolbarstring.
    /// </summary>
    public int CreatToolbar(float dis_x, float dis_y, float toolbar_width, float toolbar_hieght, int select, string[] toolbarstring)
    {
        for (int i = 0; i < toolbarstring.Length; i++)
        {
            if (GUI.Button(new Rect(dis_x, dis_y + i * toolbar_hieght, toolbar_width, toolbar_hieght), toolbarstring[i], style_button[i]))
            {
                select = i;
            }
        }
        return select;
    }

  

    /// <summary>
    /// Maps the type column by exact, case-sensitive match. An unknown word clears is_right and
    /// falls back to Label, so the row still renders as text.
    /// </summary>
    private GUIType getGUIType(string str, ref bool is_right)
    {
        if (str == "Button")
        {
           return  GUIType.Button;
        }
        else if (str == "Label")
        {
            return GUIType.Label;
        }
        else if (str == "Texture2D")
        {
            return GUIType.Texture2D;
        }
        else if (str == "TextField")
        {
            return GUIType.TextField;
        }
        else if (str == "PasswordField")
        {
            return GUIType.PasswordField;
        }
        else if (str == "TextArea")
        {
            return GUIType.TextArea;
        }
        else if (str == "Toolbar")
        {
            return GUIType.Toolbar;
        }
        else if (str == "Toggle")
        {
            return GUIType.Toggle;
        }
        else if (str == "HorizontalSlider")
        {
            return GUIType.HorizontalSlider;
        }
        else if (str == "VerticalSlider")
        {
            return GUIType.VerticalSlider;
        }
        else if (str == "None")
        {
            return GUIType.None;
        }
        else
        {
            is_right = false;
            return GUIType.Label;
        }
    }

    /// <summary>
    /// Parses the text colour column. Four comma-separated numbers go through RectConversion, and
    /// its x, y, width and height become red, green, blue and alpha, with Unity expecting 0 to 1
    /// per channel. Otherwise one of eight lowercase names is accepted; anything else clears
    /// is_right and gives white.
    /// </summary>
    private Color getColor(string str, ref bool is_right)
    {
        Color color = Color.white;
        if (str.Contains(","))
        {
            Rect rect = Motion_Compute.RectConversion(str, ref is_right);
            color = new Vector4(rect.x, rect.y, rect.width, rect.height);
        }
        else if (str == "white")
        {
            color = Color.white;
        }
        else if (str == "black")
        {
            color = Color.black;
        }
        else if (str == "red")
        {
            color = Color.red;
        }
        else if (str == "yellow")
        {
            color = Color.yellow;
        }
        else if (str == "blue")
        {
            color = Color.blue;
        }
        else if (str == "green")
        {
            color = Color.green;
        }
        else if (str == "gray")
        {
            color = Color.gray;
        }
        else if (str == "grey")
        {
            color = Color.grey;
        }
        else
        {
            is_right = false;
        }
        return color;
    }

    /// <summary>
    /// Accepts the nine TextAnchor names spelt exactly; anything else clears is_right and gives
    /// MiddleCenter.
    /// </summary>
    private TextAnchor getAlignment(string str, ref bool is_right)
    {
        TextAnchor textAnchor = TextAnchor.MiddleCenter;
        if (str == "MiddleCenter")
        {
            textAnchor = TextAnchor.MiddleCenter;
        }
        else if (str == "MiddleLeft")
        {
            textAnchor = TextAnchor.MiddleLeft;
        }
        else if (str == "MiddleRight")
        {
            textAnchor = TextAnchor.MiddleRight;
        }
        else if (str == "UpperCenter")
        {
            textAnchor = TextAnchor.UpperCenter;
        }
        else if (str == "UpperLeft")
        {
            textAnchor = TextAnchor.UpperLeft;
        }
        else if (str == "UpperRight")
        {
            textAnchor = TextAnchor.UpperRight;
        }
        else if (str == "LowerCenter")
        {
            textAnchor = TextAnchor.LowerCenter;
        }
        else if (str == "LowerLeft")
        {
            textAnchor = TextAnchor.LowerLeft;
        }
        else if (str == "LowerRight")
        {
            textAnchor = TextAnchor.LowerRight;
        }
        else
        {
            is_right = false;
        }
        return textAnchor;
    }

    /// <summary>
    /// Logs only when the flag is false and Motion_Data.isEditor is set. The reported row is id +
    /// 2, so data row index 0 is reported as row 2.
    /// </summary>
    private void Debug_logError(bool is_right, string filename, string sheetname, int id, string str)
    {
        if (!is_right)
        {
            if (Motion_Data.isEditor)
            {
                Debug.LogError(filename + "，Sheet：" + sheetname + "表格的第" + (id + 2) + "行组件的" + str + "填写错误");
            }
        }
    }

    /// <summary>
    /// Finds SystemConfiguratin on FuncPara.Main_GameObject once and caches it. While it is not
    /// found, every call repeats the lookup and the event is dropped; type is the control kind as
    /// text and windowname the tab name.
    /// </summary>
    public void Configtrigger(string type, string windowname, string componentname, Hashtable txt)
    {
        if (st_SystemConfiguratin == null)
        {
            st_SystemConfiguratin = FuncPara.Main_GameObject.GetComponent<SystemConfiguratin>();
        }
        if (st_SystemConfiguratin != null)
        {
            st_SystemConfiguratin.triggerCenter(type, windowname, componentname, txt);
        }
    }
}

/// <summary>
/// One row of a tab sheet: the layout, text, style and live value of a single control, edited in
/// place by DrawWindow.
/// </summary>
public class ConfigData
{
    public string name;

    public GUIType type;

    public Rect rect;
    public string txt;

    public int toolbarInt;
    public string[] toolbarStrings;

    public bool toggleBool;

    public int maxLength;

    public float sliderValue;
    public float slideMaxValue;
    public float slideMinValue;

    public string str_normal_bac;
    public string str_active_bac;

    public string str_font;

    /// <summary>
    /// Each record gets its own style, so per-row backgrounds, fonts and colours do not leak
    /// between rows until DrawWindow swaps in a skin style.
    /// </summary>
    public GUIStyle guiStyle=new GUIStyle();
}
