/*
 * Fills the static fields of FuncPara with the skins, fonts, textures, materials, GUIStyle
 * settings, lookup tables and layout rectangles that the IMGUI drawing code reads. All the work is
 * one unbranched run of Resources.Load calls and property assignments inside Awake, which Unity
 * calls once per instance before that object's first OnGUI. The order matters in one place:
 * defaultFont is loaded first, and several styles later copy that reference. Unity does not order
 * Awake calls across objects unless script execution order is set, so another script that reads
 * FuncPara from its own Awake may see these fields still unset.
 */
using UnityEngine;

/// <summary>
/// Has no state of its own and only runs the setup below. Awake runs only while its GameObject is
/// active, so this component must sit on an object that is active before any of the styles are
/// drawn.
/// </summary>
public class GUIInitial : MonoBehaviour {	

	/// <summary>
	/// Every statement changes an object FuncPara already holds, such as a GUIStyle's normal state
	/// or a dictionary, so those fields must hold instances beforehand. A null one throws
	/// NullReferenceException, which ends the method and leaves every later field unset.
	/// Resources.Load searches Resources folders by path without file extension and returns null
	/// when nothing is found. The cast lets null through without error, so a renamed or moved asset
	/// shows up only as a missing image. An asset of a different type at the path makes the cast
	/// throw.
	/// </summary>
	void Awake ()
	{
		FuncPara.defaultSkin = (GUISkin)Resources.Load("_Sketch/GUISkin/DefaultSkin");
        // The input bar, square button, tree labels and hierarchy font copy this reference when
        // their own lines run. If this load moved below them, their font fields would keep
        // whatever they held before, typically null.
        FuncPara.defaultFont = (Font)Resources.Load("_Public/Font/msyh");
		FuncPara.EditorSkin= (GUISkin)Resources.Load("_Sketch/GUISkin/EditorSkin");
        FuncPara.sty_TipsWindow.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Tips");
        FuncPara.sty_TipsWindow.wordWrap= true;						
        // Border marks the image margins IMGUI draws unstretched, and padding insets the content.
        // For a 300x200 tips window the stretched centre of the image covers 300-16-16=268 by
        // 200-36-17=147 pixels. Text gets 268 by 200-4-20=176 pixels and starts 4 pixels from the
        // top, inside the 36-pixel top border.
        FuncPara.sty_TipsWindow.border.left=16;
        FuncPara.sty_TipsWindow.border.right=16;
        FuncPara.sty_TipsWindow.border.top=36;
		FuncPara.sty_TipsWindow.border.bottom=17;
		FuncPara.sty_TipsWindow.padding.left=16;
		FuncPara.sty_TipsWindow.padding.right=16;
        FuncPara.sty_TipsWindow.padding.top=4;
		FuncPara.sty_TipsWindow.padding.bottom=20;
        // The same Tips image is also stored as a bare Texture2D, so it can be drawn without going
        // through sty_TipsWindow.
        FuncPara.t2d_tipsWindow= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Tips");
		
		// Maps each WindowColor value to its background image, one Add per key. A Dictionary's Add
		// throws on a key that is already present. Because these tables are static, each is cleared
		// before its Adds, so running this Awake a second time in one session, for example from a
		// second copy of the component, refills them.
		FuncPara.t2d_colorWindow.Clear();
		FuncPara.t2d_colorWindow.Add(WindowColor.Blue,   (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Blue") );
		FuncPara.t2d_colorWindow.Add(WindowColor.Black,  (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Black") );
		FuncPara.t2d_colorWindow.Add(WindowColor.BlueViolet, (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/BlueViolet") );
		FuncPara.t2d_colorWindow.Add(WindowColor.DarkBlue,   (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/DarkBlue") );
		FuncPara.t2d_colorWindow.Add(WindowColor.Green,  (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Green") );
		FuncPara.t2d_colorWindow.Add(WindowColor.LightBlue,  (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/LightBlue") );
		FuncPara.t2d_colorWindow.Add(WindowColor.Orange, (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Orange") );
		FuncPara.t2d_colorWindow.Add(WindowColor.Pink,   (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Pink") );
		FuncPara.t2d_colorWindow.Add(WindowColor.Purple,  (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Purple") );		
		FuncPara.t2d_colorWindow.Add(WindowColor.Yellow, (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Yellow") );		
		
		// The cursor style is assigned the same asset again further down, so its value after Awake
		// is this image.
		FuncPara.sty_Cursor.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/HandsEyes/free_for_job");
		
		// Resources.Load hands back the shared GUISkin asset, so the border change on
		// customStyles[0] reaches everything that uses GeneralSkin. In the editor during play
		// mode, edits to a loaded asset stay in the asset. The skin must define at least one
		// custom style, or the [0] index throws.
		FuncPara.skin_hiMenu= (GUISkin)Resources.Load("_Sketch/GUISkin/GeneralSkin");
		FuncPara.skin_hiMenu.customStyles[0].border.bottom=5;
		FuncPara.skin_hiMenu.customStyles[0].border.right=5;
        FuncPara.sty_Close.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Close");

        // The font is loaded by path here instead of being copied from defaultFont. Resources.Load
        // returns the already loaded object for a path it has loaded before, so both refer to the
        // same Font.
        FuncPara.sty_MsyhBlack15.font = (Font)Resources.Load("_Public/Font/msyh");
        FuncPara.sty_MsyhBlack15.fontSize = 15;
		FuncPara.sty_MsyhBlack15.wordWrap=true;
		
		// Differs from the 15-point style in two ways: it is larger, and it sets opaque white
		// text, Color(1,1,1,1). The 15-point style leaves its text color at the style's default.
		FuncPara.sty_MsyhWhite19.font = (Font)Resources.Load("_Public/Font/msyh");
		FuncPara.sty_MsyhWhite19.fontSize = 19;
		FuncPara.sty_MsyhWhite19.wordWrap=true;
		FuncPara.sty_MsyhWhite19.normal.textColor= new Color(1,1,1,1);
		
        // Each playback button uses a numbered image for its idle state and the doubled name, such
        // as 5-5, for its pressed (active) state.
        FuncPara.sty_SlowDown.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/5");
        FuncPara.sty_SlowDown.active.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/5-5");
        FuncPara.sty_SpeedUp.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/4");
        FuncPara.sty_SpeedUp.active.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/4-4");

        // The play and pause pairs are kept as separate fields, and sty_Play starts out with the
        // play pair. The pause pair is not attached to any style in this method, so showing a
        // pause button means copying t2d_pauseN and t2d_pauseA into sty_Play's normal and active
        // backgrounds.
        FuncPara.t2d_playN= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/7");
        FuncPara.t2d_playA= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/7-7");
        FuncPara.t2d_pauseN= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/6");
        FuncPara.t2d_pauseA= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/6-6");
        FuncPara.sty_Play.normal.background= FuncPara.t2d_playN;
        FuncPara.sty_Play.active.background= FuncPara.t2d_playA;
        FuncPara.sty_Exercise.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/1");
        FuncPara.sty_Exercise.active.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/1-1");
        FuncPara.sty_Prev.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/3");
        FuncPara.sty_Prev.active.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/3-3");
        FuncPara.sty_Next.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/2");
        FuncPara.sty_Next.active.background= (Texture2D)Resources.Load("_Sketch/Texture/TeachWindow/2-2");
		
		FuncPara.sty_Cursor.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/HandsEyes/free_for_job");
        // The input bar draws 17-point black text, vertically centred and left-aligned.
        // contentOffset then moves the text 5 pixels to the right of the left edge.
        FuncPara.sty_InputBar.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/InputBar");
        FuncPara.sty_InputBar.font= FuncPara.defaultFont;
		FuncPara.sty_InputBar.fontSize = 17;
		FuncPara.sty_InputBar.normal.textColor = Color.black;
		FuncPara.sty_InputBar.alignment = TextAnchor.MiddleLeft;
		FuncPara.sty_InputBar.contentOffset = new Vector2(5,0);
		
        // While pressed, the button switches to the active image and its text turns from white to
        // black. The border is 3 pixels on the top and left and 5 on the bottom and right.
        // contentOffset raises the centred label 3 pixels, so on a 40-pixel-high button text
        // centred at y=20 is drawn around y=17.
        FuncPara.sty_SquareBtn.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/SquareBtnNormal");
		FuncPara.sty_SquareBtn.normal.textColor= Color.white;
        FuncPara.sty_SquareBtn.active.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/SquareBtnActive");
		FuncPara.sty_SquareBtn.active.textColor = Color.black;
        FuncPara.sty_SquareBtn.font= FuncPara.defaultFont;
		FuncPara.sty_SquareBtn.fontSize = 17;
		FuncPara.sty_SquareBtn.alignment = TextAnchor.MiddleCenter;
		FuncPara.sty_SquareBtn.border.top=3;
		FuncPara.sty_SquareBtn.border.bottom=5;
		FuncPara.sty_SquareBtn.border.left=3;
		FuncPara.sty_SquareBtn.border.right=5;
		FuncPara.sty_SquareBtn.contentOffset = new Vector2(0, -3);
		
        FuncPara.sty_WarnningWindow.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/InformationDesk");
		
        // Kept as a separate skin so scroll views can use it by switching GUI.skin, without
        // altering the default or editor skins.
        FuncPara.skin_Scroll= (GUISkin)Resources.Load("_Sketch/GUISkin/ScrollSkin");
		
        FuncPara.sty_PopupWindow.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/PopupWindow");
		
        // The help and parts windows repeat the tips window's border of 16/16/36/17 and padding of
        // 16/16/4/20 exactly. Frames of the same size therefore line up, and changing one set
        // without the others makes the windows differ.
        FuncPara.sty_HelpWindow.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Help");
        FuncPara.sty_HelpWindow.wordWrap= true;						
        FuncPara.sty_HelpWindow.border.left=16;
        FuncPara.sty_HelpWindow.border.right=16;
        FuncPara.sty_HelpWindow.border.top=36;
		FuncPara.sty_HelpWindow.border.bottom=17;
		FuncPara.sty_HelpWindow.padding.left=16;
		FuncPara.sty_HelpWindow.padding.right=16;
        FuncPara.sty_HelpWindow.padding.top=4;
		FuncPara.sty_HelpWindow.padding.bottom=20;
		
        // Uses the same Purple image as the WindowColor.Purple entry in t2d_colorWindow.
        FuncPara.sty_PartsWindow.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/Purple");
        FuncPara.sty_PartsWindow.wordWrap= true;						
        FuncPara.sty_PartsWindow.border.left=16;
        FuncPara.sty_PartsWindow.border.right=16;
        FuncPara.sty_PartsWindow.border.top=36;
		FuncPara.sty_PartsWindow.border.bottom=17;
		FuncPara.sty_PartsWindow.padding.left=16;
		FuncPara.sty_PartsWindow.padding.right=16;
        FuncPara.sty_PartsWindow.padding.top=4;
		FuncPara.sty_PartsWindow.padding.bottom=20;
		
        // The expand, collapse and icon images are plain textures, not styles, so the tree code
        // chooses which one to draw for each node.
        FuncPara.tree_plus = (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/plus");
        FuncPara.tree_minus = (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/minus");
        FuncPara.tree_icon1 = (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/icon1");
        FuncPara.tree_icon2 = (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/icon2");
		// tree_label shows the rightClick image and red text only while hovered. tree_label2
		// always shows that image, with white text. Both use defaultFont at size 13, so switching
		// between them changes only the highlight.
		FuncPara.tree_label.normal.textColor= Color.white;
		FuncPara.tree_label.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/rightClick");
		FuncPara.tree_label.hover.textColor = Color.red;
		FuncPara.tree_label.font= FuncPara.defaultFont;
		FuncPara.tree_label.fontSize= 13;
		FuncPara.tree_label2.normal.textColor= Color.white;
        FuncPara.tree_label2.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/rightClick");
		FuncPara.tree_label2.font= FuncPara.defaultFont;
		FuncPara.tree_label2.fontSize= 13;
		// The tree close button has a separate image for idle, hover and pressed.
		FuncPara.tree_close.normal.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/关闭1");
		FuncPara.tree_close.hover.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/关闭2");
		FuncPara.tree_close.active.background= (Texture2D)Resources.Load("_Sketch/Texture/CustomMenu/关闭3");
		
		// Materials loaded this way are shared assets. Changing a property on mat_red or slice_mat
		// affects every renderer that uses it, and in the editor the change stays in the asset.
		FuncPara.mat_red = (Material)Resources.Load("_Sketch/Materials/red");
		FuncPara.tex_tran = (Texture2D)Resources.Load("_Sketch/Texture/MenuIcon/透明1");	
		
		FuncPara.slice_mat = (Material)Resources.Load("_Sketch/Materials/slice");	
		
				
		// This is the RenderTexture asset itself, so any camera that renders into it and any
		// material or GUI call that samples it work on the same object.
		FuncPara.minmap_texture = (RenderTexture)Resources.Load("_Sketch/PIP/miniCamera");
        FuncPara.minmap_material = (Material)Resources.Load("_Sketch/PIP/circleMap");
        FuncPara.tex_circle = (Texture2D)Resources.Load("_Sketch/PIP/green");
        FuncPara.tex_square = (Texture2D)Resources.Load("_Sketch/PIP/square");		
		
		
//------------------Hierarchy--------------------

		FuncPara.sty_HierarchyArrow.normal.background = (Texture2D)Resources.Load("_Sketch/GUISkin/General/MenuArrow");			
		
		// The hierarchy row background shows RightClick2 when idle and switches to RightCursor
		// under the mouse.
		FuncPara.sty_HierarchyBg.normal.background = (Texture2D)Resources.Load("_Sketch/GUISkin/General/RightClick2");
		FuncPara.sty_HierarchyBg.hover.background = (Texture2D)Resources.Load("_Sketch/GUISkin/General/RightCursor");
		
		FuncPara.sty_HierarchyLine.normal.background = (Texture2D)Resources.Load("_Sketch/GUISkin/General/line");
		
		// Hierarchy text uses defaultFont at 15 points in black, so this line also depends on the
		// font loaded at the top.
		FuncPara.sty_HierarchyFont.font= FuncPara.defaultFont;
		FuncPara.sty_HierarchyFont.fontSize = 15;
		FuncPara.sty_HierarchyFont.normal.textColor = Color.black;
		
//----------------FinalExam GUI-------------------		
		
		FuncPara.sty_LevelEva.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/底2");
		// Plain textures for the stage evaluation screen. tex_LevelTex1 and tex_LevelTex2 are
		// separate images drawn by index-free field name, and the three fruit images follow.
		FuncPara.tex_LevelTex1 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/阶段底图");
		FuncPara.tex_LevelTex2 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/000");
		FuncPara.tex_LevelTex_Apple = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/苹果");
		FuncPara.tex_LevelTex_Strawberry = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/草莓");
		FuncPara.tex_LevelTex_Watermelon = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/西瓜");
		
		// Each Chinese button style here has an English twin loaded from the English subfolder
		// with identical file names. Adding a state image to one and not the other makes the two
		// languages behave differently on hover or press.
		FuncPara.sty_LevelButton.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/继续按钮");
		FuncPara.sty_LevelButton.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/继续鼠标经过按钮效果");
		FuncPara.sty_LevelButton.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/继续鼠标点击按钮效果");

        FuncPara.English_sty_LevelButton.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/继续按钮");
        FuncPara.English_sty_LevelButton.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/继续鼠标经过按钮效果");
        FuncPara.English_sty_LevelButton.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/继续鼠标点击按钮效果");

        FuncPara.tex_LevelShuiYin = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/水印上方反光");
		
        // Keyed by rank title. The six Chinese keys and the five English keys all point at images
        // from the main folder, so this table returns the main-folder artwork whatever language
        // the key is in. The English-folder artwork comes only from EnglishLeveStringDic. Keys are
        // compared exactly, so "Super" matches but "super" does not.
        FuncPara.leveStringDic.Clear();
        FuncPara.leveStringDic.Add("学神",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学神"));
        FuncPara.leveStringDic.Add("学霸",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学霸"));
        FuncPara.leveStringDic.Add("学民",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学民"));
        FuncPara.leveStringDic.Add("学弱",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学弱"));
        FuncPara.leveStringDic.Add("学酥",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学酥"));
        FuncPara.leveStringDic.Add("学渣",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学渣"));

        // English keys map as Super to 学神, Great to 学霸, Fair to 学民, Ordinary to 学酥 and Bad to 学渣.
        // 学弱 has no English key, so a lookup for it must use the Chinese title.
        FuncPara.leveStringDic.Add("Super", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学神"));
        FuncPara.leveStringDic.Add("Great", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学霸"));
        FuncPara.leveStringDic.Add("Fair", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学民"));
        FuncPara.leveStringDic.Add("Ordinary", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学酥"));
        FuncPara.leveStringDic.Add("Bad", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/学渣"));

        // Same keys and the same English-to-Chinese pairing as leveStringDic, but every image
        // comes from the English subfolder.
        FuncPara.EnglishLeveStringDic.Clear();
        FuncPara.EnglishLeveStringDic.Add("学神", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学神"));
        FuncPara.EnglishLeveStringDic.Add("学霸", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学霸"));
        FuncPara.EnglishLeveStringDic.Add("学民", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学民"));
        FuncPara.EnglishLeveStringDic.Add("学弱", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学弱"));
        FuncPara.EnglishLeveStringDic.Add("学酥", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学酥"));
        FuncPara.EnglishLeveStringDic.Add("学渣", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学渣"));

        FuncPara.EnglishLeveStringDic.Add("Super", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学神"));
        FuncPara.EnglishLeveStringDic.Add("Great", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学霸"));
        FuncPara.EnglishLeveStringDic.Add("Fair", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学民"));
        FuncPara.EnglishLeveStringDic.Add("Ordinary", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学酥"));
        FuncPara.EnglishLeveStringDic.Add("Bad", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定步骤PNG/English/学渣"));

        // These three text styles set only size and color and leave font unset, so they draw with
        // whatever font IMGUI falls back to for a style without one.
        FuncPara.sty_levelPhaseString.fontSize=35;
		FuncPara.sty_levelPhaseString.normal.textColor=Color.white;
		
		FuncPara.sty_levelTime.fontSize=25;
		FuncPara.sty_levelTime.normal.textColor=Color.white;		
		
		FuncPara.sty_levelCount.fontSize=35;
		FuncPara.sty_levelCount.normal.textColor=Color.black;		
		
		// The overall result screen has its own background style and a separate overlay texture.
		FuncPara.sty_TotalEva.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/底面");
		FuncPara.tex_TotalShuiYin = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/反光");
		
        // Follows the leveStringDic pattern on the overall result images: six Chinese keys and
        // five English keys, with the English keys pointing at main-folder images.
        FuncPara.totalStringDic.Clear();
        FuncPara.totalStringDic.Add("学神",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学神"));
        FuncPara.totalStringDic.Add("学霸",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学霸"));
        FuncPara.totalStringDic.Add("学民",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学民"));
        FuncPara.totalStringDic.Add("学弱",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学弱"));
        FuncPara.totalStringDic.Add("学酥",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学酥"));
        FuncPara.totalStringDic.Add("学渣",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学渣"));

        FuncPara.totalStringDic.Add("Super", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学神"));
        FuncPara.totalStringDic.Add("Great", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学霸"));
        FuncPara.totalStringDic.Add("Fair", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学民"));
        FuncPara.totalStringDic.Add("Ordinary", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学酥"));
        FuncPara.totalStringDic.Add("Bad", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/学渣"));

        // English-folder images for the overall result, with the same keys and pairing as
        // totalStringDic.
        FuncPara.EnglishtotalStringDic.Clear();
        FuncPara.EnglishtotalStringDic.Add("学神", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学神"));
        FuncPara.EnglishtotalStringDic.Add("学霸", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学霸"));
        FuncPara.EnglishtotalStringDic.Add("学民", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学民"));
        FuncPara.EnglishtotalStringDic.Add("学弱", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学弱"));
        FuncPara.EnglishtotalStringDic.Add("学酥", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学酥"));
        FuncPara.EnglishtotalStringDic.Add("学渣", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学渣"));

        FuncPara.EnglishtotalStringDic.Add("Super", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学神"));
        FuncPara.EnglishtotalStringDic.Add("Great", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学霸"));
        FuncPara.EnglishtotalStringDic.Add("Fair", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学民"));
        FuncPara.EnglishtotalStringDic.Add("Ordinary", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学酥"));
        FuncPara.EnglishtotalStringDic.Add("Bad", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/学渣"));

        // The total score is 18-point red text centred in its rectangle.
        FuncPara.sty_totalScore.fontSize=18;
		FuncPara.sty_totalScore.normal.textColor=Color.red;
		FuncPara.sty_totalScore.alignment = TextAnchor.MiddleCenter;
		
		FuncPara.tex_TotalApple = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/苹果");
		FuncPara.tex_TotalStrawberry = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/草莓");
		FuncPara.tex_TotalWatermelon = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/西瓜");
		
		FuncPara.sty_totalCount.fontSize=20;
		FuncPara.sty_totalCount.normal.textColor=Color.black;
		
		FuncPara.sty_totalRanking.fontSize=18;
		FuncPara.sty_totalRanking.normal.textColor=Color.gray;
		FuncPara.sty_totalRanking.alignment = TextAnchor.MiddleCenter;
		
		FuncPara.sty_totalRankingNumber.fontSize=18; 
		FuncPara.sty_totalRankingNumber.normal.textColor=Color.white;
		FuncPara.sty_totalRankingNumber.alignment = TextAnchor.MiddleCenter;
		
		// A Chinese and an English version of the same overall result heading image, one field for
		// each.
		FuncPara.tex_TotalString = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/01");
        FuncPara.Englishtex_TotalString = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/01");
		FuncPara.tex_TotalYellow = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/黄底");
		
		// Keys are the strings "1" to "6", not integers, so a numeric place must be converted
		// first, for example 3 becomes "3". A place outside 1 to 6 finds no entry.
		FuncPara.totalTexDic.Clear();
		FuncPara.totalTexDic.Add("1",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/0000"));
        FuncPara.totalTexDic.Add("2",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/002"));
        FuncPara.totalTexDic.Add("3",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/003"));
        FuncPara.totalTexDic.Add("4",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/004"));
        FuncPara.totalTexDic.Add("5",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/005"));
        FuncPara.totalTexDic.Add("6",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/排名图标5"));
		
		// The gray set first is replaced on the next line, so the color in effect is brown from
		// RGB 163, 84 and 10. The /255f keeps each channel fractional: 163/255f is about 0.64,
		// whereas integer 163/255 would give 0.
		FuncPara.sty_totalStuName.fontSize=15;
		FuncPara.sty_totalStuName.normal.textColor=Color.grey;
		FuncPara.sty_totalStuName.normal.textColor= new Color(163/255f,84/255f,10/255f,1);
		
		FuncPara.sty_totalStuScore.fontSize=15;
		FuncPara.sty_totalStuScore.normal.textColor=Color.black;

        FuncPara.sty_totalButton1.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/确定按钮");
        FuncPara.sty_totalButton1.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/确定按钮2");
        FuncPara.sty_totalButton1.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/确定鼠标点击按钮效果");

        FuncPara.sty_totalButton2.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/排名详细按钮");
        FuncPara.sty_totalButton2.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/排名详细按钮2");
        FuncPara.sty_totalButton2.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/排名详细鼠标点击效果按钮");

        FuncPara.Englishsty_totalButton1.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/确定按钮");
        FuncPara.Englishsty_totalButton1.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/确定按钮2");
        FuncPara.Englishsty_totalButton1.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/确定鼠标点击按钮效果");

        FuncPara.Englishsty_totalButton2.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/排名详细按钮");
        FuncPara.Englishsty_totalButton2.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/排名详细按钮2");
        FuncPara.Englishsty_totalButton2.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/闯关评定总结果PNG图/English/排名详细鼠标点击效果按钮");

        // Fruit images for the animation bar, loaded from a different folder than the stage and
        // total fruit images above.
        FuncPara.tex_AniApple = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/pingguo");
		FuncPara.tex_AniStrawberry = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/caomei");
		FuncPara.tex_AniWatermelon = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/xigua");
		
		// The fruit counter on the animation bar is 20-point white text.
		FuncPara.sty_aniCount.fontSize=20;
		FuncPara.sty_aniCount.normal.textColor=Color.white;
		
		// The basket image and four grass images are plain textures, positioned by the drawing
		// code.
		FuncPara.tex_AniFruit = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/水果篮");
		
		FuncPara.tex_AniGrass = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/草地2");
		FuncPara.tex_AniGrass1 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/草");
		FuncPara.tex_AniGrass2 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/草2");
		FuncPara.tex_AniGrass3 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/草3");
		
		FuncPara.tex_AniTime = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/时间栏1");
		
        // These four buttons and their English twins get only a normal-state image, so they have
        // no distinct hover or pressed image.
        FuncPara.sty_aniButton1.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/交卷按钮");
        FuncPara.sty_aniButton2.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/下一阶段按钮");
        FuncPara.sty_aniButton3.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/开始考试2");
        FuncPara.sty_aniButton4.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/返回练习2");

        FuncPara.sty_aniButton1_Eng.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/English/交卷按钮");
        FuncPara.sty_aniButton2_Eng.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/English/下一阶段按钮");
        FuncPara.sty_aniButton3_Eng.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/English/开始考试2");
        FuncPara.sty_aniButton4_Eng.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/动画栏PNG/English/返回练习2");


        // Two timer text styles: 25-point yellow and 15-point white.
        FuncPara.sty_aniTime1.fontSize=25;
		FuncPara.sty_aniTime1.normal.textColor=Color.yellow;
		
		FuncPara.sty_aniTime2.fontSize=15;
		FuncPara.sty_aniTime2.normal.textColor=Color.white;
		
		// Background style for the ranking panel, plus a plain texture for its left part.
		FuncPara.sty_Ranking.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/底层");
		FuncPara.tex_RankingLeft = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/排行栏底层2");
		
		// Same replaced-gray pattern as the student name style: the effective color is the 163,
		// 84, 10 brown.
		FuncPara.sty_NO1.fontSize=15;
		FuncPara.sty_NO1.normal.textColor=Color.gray;
		FuncPara.sty_NO1.normal.textColor= new Color(163/255f,84/255f,10/255f,1);
		
		// Fruit counts in the ranking list use 10-point black text.
		FuncPara.sty_rankingFruitCount.fontSize=10;
		FuncPara.sty_rankingFruitCount.normal.textColor = Color.black;
		
		FuncPara.tex_RankingStrawberry = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/草莓");
		FuncPara.tex_RankingApple = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/苹果");
		FuncPara.tex_RankingWatermelon = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/西瓜");
		
		// Unlike the level and total tables, this table has no 学民 key, so a lookup with that title
		// finds nothing. Its English keys also pair differently: Ordinary shares 称号3 with 学酥, and
		// Fair shares 称号4 with 学弱. leveStringDic pairs Fair with 学民, so the same English name
		// returns badges for different Chinese titles across the tables.
		FuncPara.rankingDic.Clear();
		FuncPara.rankingDic.Add("学神",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号1"));
        FuncPara.rankingDic.Add("学霸",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号2"));
        FuncPara.rankingDic.Add("学酥",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号3"));
        FuncPara.rankingDic.Add("学弱",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号4"));
        FuncPara.rankingDic.Add("学渣",(Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号5"));

        FuncPara.rankingDic.Add("Super", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号1"));
        FuncPara.rankingDic.Add("Great", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号2"));
        FuncPara.rankingDic.Add("Ordinary", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号3"));
        FuncPara.rankingDic.Add("Fair", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号4"));
        FuncPara.rankingDic.Add("Bad", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/称号5"));

        // English-folder _Eng badges with exactly the key arrangement of rankingDic, including the
        // Ordinary and Fair pairings and the missing 学民 key.
        FuncPara.EnglishrankingDic.Clear();
        FuncPara.EnglishrankingDic.Add("学神", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学神_Eng"));
        FuncPara.EnglishrankingDic.Add("学霸", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学霸_Eng"));
        FuncPara.EnglishrankingDic.Add("学酥", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学酥_Eng"));
        FuncPara.EnglishrankingDic.Add("学弱", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学弱_Eng"));
        FuncPara.EnglishrankingDic.Add("学渣", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学渣_Eng"));

        FuncPara.EnglishrankingDic.Add("Super", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学神_Eng"));
        FuncPara.EnglishrankingDic.Add("Great", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学霸_Eng"));
        FuncPara.EnglishrankingDic.Add("Ordinary", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学酥_Eng"));
        FuncPara.EnglishrankingDic.Add("Fair", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学弱_Eng"));
        FuncPara.EnglishrankingDic.Add("Bad", (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/学渣_Eng"));

        // Each ranking button has a _selected twin that shares its hover and pressed images and
        // differs only in the idle image. Choosing the twin for a button changes only how that
        // button looks at rest.
        FuncPara.sty_rankingButton1.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/总分排名按钮");
        FuncPara.sty_rankingButton1.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/总分排名鼠标经过按钮");
        FuncPara.sty_rankingButton1.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/总分排名鼠标点击按钮效果");
        FuncPara.sty_rankingButton1_selected.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/总分排名按钮弹起效果");
		FuncPara.sty_rankingButton1_selected.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/总分排名鼠标经过按钮");
		FuncPara.sty_rankingButton1_selected.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/总分排名鼠标点击按钮效果");
		FuncPara.sty_rankingButton2.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/案例排名按钮");
		FuncPara.sty_rankingButton2.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/案例排名鼠标经过按钮");
		FuncPara.sty_rankingButton2.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/案例排名鼠标点击按钮");
		FuncPara.sty_rankingButton2_selected.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/案例排名按钮点击后弹起效果");
		FuncPara.sty_rankingButton2_selected.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/案例排名鼠标经过按钮");
		FuncPara.sty_rankingButton2_selected.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/案例排名鼠标点击按钮");
		
        // The English ranking buttons repeat the Chinese sharing exactly: each _selected twin
        // differs only in its normal image.
        FuncPara.Englishsty_rankingButton1.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/总分排名按钮");
        FuncPara.Englishsty_rankingButton1.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/总分排名鼠标经过按钮");
        FuncPara.Englishsty_rankingButton1.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/总分排名鼠标点击按钮效果");
        FuncPara.Englishsty_rankingButton1_selected.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/总分排名按钮弹起效果");
        FuncPara.Englishsty_rankingButton1_selected.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/总分排名鼠标经过按钮");
        FuncPara.Englishsty_rankingButton1_selected.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/总分排名鼠标点击按钮效果");
        FuncPara.Englishsty_rankingButton2.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/案例排名按钮");
        FuncPara.Englishsty_rankingButton2.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/案例排名鼠标经过按钮");
        FuncPara.Englishsty_rankingButton2.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/案例排名鼠标点击按钮");
        FuncPara.Englishsty_rankingButton2_selected.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/案例排名按钮点击后弹起效果");
        FuncPara.Englishsty_rankingButton2_selected.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/案例排名鼠标经过按钮");
        FuncPara.Englishsty_rankingButton2_selected.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/案例排名鼠标点击按钮");


        // The gray set first is replaced on the next line, leaving the 163, 84, 10 brown used by
        // the other name styles.
        FuncPara.sty_rankingStuName.fontSize=15;
		FuncPara.sty_rankingStuName.normal.textColor=Color.gray;
		FuncPara.sty_rankingStuName.normal.textColor=  new Color(163/255f,84/255f,10/255f,1);
		
		FuncPara.sty_rankingStuScore.fontSize=15;
		FuncPara.sty_rankingStuScore.normal.textColor=Color.black;
		
		// Row numbers use 10-point black text centred in their rectangle.
		FuncPara.sty_rankingStuNumber.fontSize = 10;
		FuncPara.sty_rankingStuNumber.normal.textColor=Color.black;
		FuncPara.sty_rankingStuNumber.alignment = TextAnchor.MiddleCenter;
		
		FuncPara.tex_rankingPageBG= (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/翻页按钮底图");

        // Page-up and page-down each have separate idle, hover and pressed images. The English
        // versions use the same file names with an _Eng suffix.
        FuncPara.sty_rankingButtonPageUp.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/上一页按钮");
        FuncPara.sty_rankingButtonPageUp.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/上一页鼠标经过按钮");
        FuncPara.sty_rankingButtonPageUp.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/上一页鼠标点中按钮");
        FuncPara.sty_rankingButtonPageDown.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/下一页按钮");
        FuncPara.sty_rankingButtonPageDown.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/下一页鼠标经过按钮");
        FuncPara.sty_rankingButtonPageDown.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/下一页鼠标点中按钮");

        FuncPara.Englishsty_rankingButtonPageUp.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/上一页按钮_Eng");
        FuncPara.Englishsty_rankingButtonPageUp.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/上一页鼠标经过按钮_Eng");
        FuncPara.Englishsty_rankingButtonPageUp.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/上一页鼠标点中按钮_Eng");
        FuncPara.Englishsty_rankingButtonPageDown.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/下一页按钮_Eng");
        FuncPara.Englishsty_rankingButtonPageDown.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/下一页鼠标经过按钮_Eng");
        FuncPara.Englishsty_rankingButtonPageDown.active.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/English/下一页鼠标点中按钮_Eng");

        // Background, close button and case styles for the task detail panel that opens from the
        // ranking screen.
        FuncPara.tex_RankingRight = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/总和底图");
		
        FuncPara.sty_RankingClose.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/关闭按钮");

        // The gray set first is replaced on the next line, so the case text is 12-point brown
        // (163, 84, 10).
        FuncPara.sty_RankingCaseString.fontSize=12;
		FuncPara.sty_RankingCaseString.normal.textColor= Color.gray;			
		FuncPara.sty_RankingCaseString.normal.textColor= new Color(163/255f,84/255f,10/255f,1);
        FuncPara.sty_RankingCaseBG.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/案例图案");
		
		// Separate track, cap, progress and handle images for the panel's drag bar, composed by
		// the drawing code.
		FuncPara.tex_RankingDitiao1 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/拖动底条");
		FuncPara.tex_RankingDitiao2 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/拖动条顶图");
		FuncPara.tex_RankingProgressBG = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/进度");
		FuncPara.tex_RankingTuoDong1 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/拖动条2");
		FuncPara.tex_RankingTuoDong2 = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/拖动条按钮");
		
		// There are four step marker images: an ordinary step and the last step, each unfinished
		// and finished. Choosing one therefore needs two facts, whether the step is done and
		// whether it is the last.
		FuncPara.tex_RankingCircle = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/未完成步骤效果");
		FuncPara.tex_RankingCircleFinish = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/已完成步骤效果1");
		FuncPara.tex_RankingEndCircle = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/步骤最后一步未完成");
		FuncPara.tex_RankingEndCircleFinish = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/步骤最后一步已完成");

        FuncPara.tex_RankingCurrentPhase = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/00");

        // Six 40x40 node rectangles on a 100-pixel grid that trace a snaking path. The path goes
        // right from (133,32) to (233,32), down to (233,132), left through (133,132) to (33,132),
        // then down to (33,232). A node's centre is its x and y plus 20, so node 0 centres at
        // (153,52). The array needs at least six slots, or these indexed assignments throw.
        FuncPara.rect_Ranking[0] = new Rect(133,32,40,40);
		FuncPara.rect_Ranking[1] = new Rect(233,32,40,40);
		FuncPara.rect_Ranking[2] = new Rect(233,132,40,40);
		FuncPara.rect_Ranking[3] = new Rect(133,132,40,40);
		FuncPara.rect_Ranking[4] = new Rect(33,132,40,40);	FuncPara.rect_Ranking[5] = new Rect(33,232,40,40);
			
		// Node labels are 12-point white text centred in their rectangle.
		FuncPara.sty_rankingNumber.fontSize=12;
		FuncPara.sty_rankingNumber.normal.textColor=Color.white;
		FuncPara.sty_rankingNumber.alignment = TextAnchor.MiddleCenter;
		
		// Each rectangle is a 5-pixel-thick, 100-pixel-long link between node centres. Index 0
		// runs from (153,52) to node 1's centre at (253,52). Index 1 drops from there to
		// (253,152). Index 2 spans x 153 to 253 at y=152. Index 3 spans x 53 to 153 at y=152.
		// Index 4 drops from (53,152) to (53,252). Index 5 runs right from node 5's centre to
		// x=153, where no node sits. Indices 1 and 4 are the vertical 5x100 shapes, and the others
		// are horizontal.
		FuncPara.rect_RankingLine[0] = new Rect(153,52,100,5);
		FuncPara.rect_RankingLine[1] = new Rect(253,52,5,100);
		FuncPara.rect_RankingLine[2] = new Rect(153,152,100,5);
		FuncPara.rect_RankingLine[3] = new Rect(53,152,100,5);
		FuncPara.rect_RankingLine[4] = new Rect(53,152,5,100);	FuncPara.rect_RankingLine[5] = new Rect(53,252,100,5);
								
		// One horizontal and one vertical line image, matching the two rectangle shapes above.
		// Drawing a vertical index with the horizontal image squeezes a 100-wide image into 5
		// pixels.
		FuncPara.tex_HorLine = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/横线");
		FuncPara.tex_VerLine = (Texture2D)Resources.Load("_Sketch/Texture/PNG1/排名栏PNG/任务详情栏/竖线");
		
	
		
		// The case introduction is 15-point white text centred in its rectangle.
		FuncPara.sty_RankingCaseIntro.fontSize=15;
		FuncPara.sty_RankingCaseIntro.normal.textColor=Color.white;
		FuncPara.sty_RankingCaseIntro.alignment = TextAnchor.MiddleCenter;
		
		
		// The blackboard close button has idle and hover images but no pressed image.
		FuncPara.sty_BlackboardWindow.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/Blackboard/黑板");
		FuncPara.sty_BlackboardClose.normal.background = (Texture2D)Resources.Load("_Sketch/Texture/Blackboard/关闭按钮");
		FuncPara.sty_BlackboardClose.hover.background = (Texture2D)Resources.Load("_Sketch/Texture/Blackboard/关闭按钮2");
	}
}
