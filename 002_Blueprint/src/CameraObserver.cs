/*
 * Keeps static references to the sketch's cameras and switches which one renders: FocusCamera for
 * free first-person viewing, MainCamera_Follow (with its CameraControl component) for following
 * first-person viewing, and Scene_Camera under the Fakeman object for scene walk-through. Init
 * must run before anything else, because every other method reads the GameObjects it finds by
 * hierarchy path. CameraObserverSet, ChangeObserver and CaseCameraSet pick a CameraType from the
 * shared isFocusMode and IsCameraFree flags and pass it to CameraTypeSet. CameraTypeSet then
 * enables cameras, sets culling masks and toggles wall colliders. Background swatches are loaded
 * from a JSON file in StreamingAssets, and SetBGColor saves the chosen colour to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using Blueprint.extension.Tools;

public class CameraObserver {
    /// <summary>
    /// Focus_* selects the first-person cameras and Scene_* the walk-through object. Follow and
    /// Free choose between the two cameras in focus mode, and decide whether CharactorMove is
    /// enabled in scene mode.
    /// </summary>
    public enum CameraType
    {
        Focus_Follow,
        Focus_Free,
        Scene_Follow,
        Scene_Free
    }
    /// <summary>
    /// True while a first-person camera (FocusCamera or MainCamera_Follow) is in use and false in
    /// scene walk-through; ChangeObserver flips it.
    /// </summary>
    public static bool isFocusMode = true;
    /// <summary>
    /// Read only by ChangeObserver: while true, returning to first person goes through
    /// CameraObserverSet instead of reusing IsCameraFree.
    /// </summary>
    public static bool isJustOpen = true;
    public static GameObject MainCamera_Follow = null;
    public static GameObject SceneCamera = null;
    public static GameObject MinmapCamera = null;
    public static GameObject SceneObj = null;
    public static Transform WallCollider = null;
    public static GameObject CameraTrans = null;
    /// <summary>
    /// When isJustOpen holds, selects mode 3 (follow) instead of mode 1 (free) on the way back to
    /// first person.
    /// </summary>
    public static bool startIsSpecial = false;

    public static GameObject FocusCamera = null;
    /// <summary>
    /// CameraTypeSet sets this to match the type it applies, and GetRayCamera and the toggle
    /// methods read it to decide which camera or type comes next.
    /// </summary>
    public static bool IsCameraFree = true;  //true,自由镜头；false,收缩镜头

    #region 背景颜色
    /// <summary>
    /// BGColorList, BGT2dList and BGStyleList grow together, so one index gives a colour, its 10x10
    /// swatch and a GUIStyle using that swatch as background.
    /// </summary>
    public static List<Color> BGColorList = new List<Color>();
    public static List<Texture2D> BGT2dList = new List<Texture2D>();
    public static List<GUIStyle> BGStyleList = new List<GUIStyle>();
    /// <summary>
    /// Holds the chosen colour but is not pushed to any camera until SetBGColor runs.
    /// </summary>
    private static Color _currentColor = Color.cyan;
    #endregion
    /// <summary>
    ///  check exists objects
    /// </summary>
    public static void Init()
    {
        // Each lookup runs only while its field is null; Unity's overloaded == also treats
        // destroyed objects as null, so references lost on a scene reload are found again.
        if (MainCamera_Follow == null)
        {
            MainCamera_Follow = GameObject.Find("_Sketch/Main Camera");
            if (MainCamera_Follow.GetComponent<AudioListener>() == null)
            {
                MainCamera_Follow.AddComponent<AudioListener>();
            }
        }

        if (SceneCamera == null)
        {
            SceneCamera = GameObject.Find("_Sketch/Fakeman/Scene_Camera");
        }
        if (SceneObj == null)
            SceneObj = GameObject.Find("_Sketch/Fakeman");
        if (CameraTrans == null)
            CameraTrans=GameObject.Find("CameraTrans");
        if (WallCollider == null)
        {
            GameObject go = GameObject.Find("_Sketch/WallCollider");
            if (go != null)
            {
                WallCollider = go.transform;
            }
        }
        // Init always resets to first-person mode and reloads the background colours, even when
        // every reference already exists.
        isFocusMode = true;
        LoadBgColor();
        
        if (FocusCamera == null)
        {
            FocusCamera = GameObject.Find("_Sketch/FocusCamera");
            if (FocusCamera == null)
            {
                Debug.LogError("平台有更新，请将Assets/_Prefab/FocusCamera拖动到Hierarchy场景中！");
            }
            else
            {
            // FocusCamera copies the projection type, position and rotation of MainCamera_Follow
            // so that switching between them shows the same view.
            if (MainCamera_Follow.GetComponent<Camera>().orthographic)
            {
                FocusCamera.GetComponent<Camera>().orthographic = true;
            }
            else
            {
                FocusCamera.GetComponent<Camera>().orthographic = false;
            }

            FocusCamera.transform.position = MainCamera_Follow.transform.position;
            FocusCamera.transform.eulerAngles = MainCamera_Follow.transform.eulerAngles;

            // Depth -2 and a mask of every layer except 8 and 9; the camera stays inactive until
            // CameraTypeSet activates it for Focus_Free.
            FocusCamera.GetComponent<Camera>().depth = -2;
            FocusCamera.GetComponent<Camera>().cullingMask = ~(1 << 8 | 1 << 9);
            FocusCamera.SetActive(false);
            }
        }

        if (MinmapCamera == null)
        {
            MinmapCamera = FuncPara.PipCameraObj;
        }
    }

    /// <summary>
    /// get newest ray camera
    /// </summary>
    /// <returns></returns>
    public static Camera GetRayCamera()
    {
        // Returns the camera currently rendering: Scene_Camera in walk-through mode, otherwise
        // FocusCamera when free and MainCamera_Follow when following.
        if (!isFocusMode)
            return SceneCamera.GetComponent<Camera>();
        else
        {
            if (IsCameraFree)
                return FocusCamera.GetComponent<Camera>();
            else
                return MainCamera_Follow.GetComponent<Camera>();
        }
    }

    /// <summary>
    /// 初始化摄像机
    /// </summary>
    /// <param name="mode_type"></param>
    public static void CameraObserverSet(int mode_type)
    {
        // Mode 1 is free first person, 3 is following first person, 2 is free scene walk-through;
        // any other value only sets IsCameraFree.
        if (mode_type == 1)
        {//第一人称，摄像机自由模式
            CameraTypeSet(CameraObserver.CameraType.Focus_Free);
            // CameraTrans is parented to FocusCamera during the move so it is carried by the same
            // position and rotation change, then detached again below.
            CameraTrans.transform.parent = FocusCamera.transform;
            FocusCamera.transform.position = MainCamera_Follow.transform.position;
            FocusCamera.transform.eulerAngles = MainCamera_Follow.transform.eulerAngles;
            if (MainCamera_Follow.GetComponent<Camera>().orthographic)
            {
                FocusCamera.GetComponent<Camera>().orthographicSize = MainCamera_Follow.GetComponent<Camera>().orthographicSize;
            }
            else
            {
                FocusCamera.GetComponent<Camera>().fieldOfView = MainCamera_Follow.GetComponent<Camera>().fieldOfView;
            }

            // Seeds CameraControl's static values with the copied yaw (eulerAngles.y) and pitch
            // (eulerAngles.x).
            CameraControl.rotate_delta_x = FocusCamera.transform.eulerAngles.y;
            CameraControl.rotate_delta_y = FocusCamera.transform.eulerAngles.x;
            CameraTrans.transform.parent = null;
            isFocusMode = true;

        }
        else if (mode_type == 3)
        {//第一人称，摄像机跟随模式
            CameraTypeSet(CameraObserver.CameraType.Focus_Follow);
            if (MainCamera_Follow != null)
            {
                // Runs after CameraTypeSet, so CameraControl ends up enabled and layer 8 alone is
                // hidden, whatever CameraTypeSet chose for the current motion.
                MainCamera_Follow.GetComponent<CameraControl>().enabled = true;
                MainCamera_Follow.GetComponent<Camera>().cullingMask = ~(1 << 8);
                if (MinmapCamera != null)
                {
                    MinmapCamera.GetComponent<Camera>().cullingMask = ~(1 << 8);
                }
                CameraControl.rotate_delta_x = MainCamera_Follow.transform.eulerAngles.y;
                CameraControl.rotate_delta_y = MainCamera_Follow.transform.eulerAngles.x;
            }
            isFocusMode = true;
        }
        else if (mode_type == 2)
        {//第三人称，场景自由漫游模式
            CameraTypeSet(CameraObserver.CameraType.Scene_Free);
            if (MinmapCamera != null)
            {
                MinmapCamera.GetComponent<Camera>().cullingMask = ~(1 << 7);
            }
            isFocusMode = false;

        }
        // Set for every mode; only mode 3 keeps the false that Focus_Follow had just stored.
        IsCameraFree = mode_type != 3;
    }

    /// <summary>
    /// 设置摄像机使用类型
    /// </summary>
    /// <param name="set_type"></param>
    public static void CameraTypeSet(CameraObserver.CameraType set_type)
    {
        // Each branch enables the cameras for the requested type, disables the others and sets the
        // matching IsCameraFree value. Wall colliders are on only for the two Scene types.
        if (set_type == CameraObserver.CameraType.Focus_Follow)
        {
            if (MainCamera_Follow != null)
            {
                MainCamera_Follow.GetComponent<Camera>().enabled = true;
                MainCamera_Follow.GetComponent<CameraControl>().enabled = false;
                // With no motion running (MotionState.None) only layer 8 is hidden; in any other motion layers 8 and
                // 9 are both hidden, for the main and minimap cameras alike.
                if (FuncPara.currentMotion == MotionState.None)
                {
                    MainCamera_Follow.GetComponent<Camera>().cullingMask = ~(1 << 8);
                    if (MinmapCamera != null)
                    {
                        MinmapCamera.GetComponent<Camera>().cullingMask = ~(1 << 8);
                    }
                }
                else
                {
                    MainCamera_Follow.GetComponent<Camera>().cullingMask = ~(1 << 8 | 1 << 9);
                    if (MinmapCamera != null)
                    {
                        MinmapCamera.GetComponent<Camera>().cullingMask = ~(1 << 8 | 1 << 9);
                    }
                }
            }
            if (FocusCamera != null)
            {
                FocusCamera.SetActive(false);
            }
            if (SceneObj != null)
            {
                SceneObj.SetActive(false);
            }
            WallColliderEnable(false);
            IsCameraFree = false;
        }
        else if (set_type == CameraObserver.CameraType.Focus_Free)
        {
            if (FocusCamera != null)
            {
                FocusCamera.SetActive(true);
                FocusCamera.GetComponent<Camera>().enabled = true;
            }
            if (MainCamera_Follow != null)
            {
                MainCamera_Follow.GetComponent<Camera>().enabled = false;
                MainCamera_Follow.GetComponent<CameraControl>().enabled = false;
                // The main camera is disabled here, but its mask is still set so that it hides
                // layers 8 and 9 if another path enables it.
                MainCamera_Follow.GetComponent<Camera>().cullingMask = ~(1 << 8 | 1 << 9);
                if (MinmapCamera != null)
                {
                    MinmapCamera.GetComponent<Camera>().cullingMask = ~(1 << 8 | 1 << 9);
                }
            }
            if (SceneObj != null)
            {
                SceneObj.SetActive(false);
            }
            WallColliderEnable(false);

            IsCameraFree = true;
        }
        else if (set_type == CameraObserver.CameraType.Scene_Free)
        {
            if (MainCamera_Follow != null)
            {
                MainCamera_Follow.GetComponent<Camera>().enabled = false;
                MainCamera_Follow.GetComponent<CameraControl>().enabled = false;
            }
            if (FocusCamera != null)
            {
                FocusCamera.SetActive(false);
            }
            if (SceneObj != null)
            {
                SceneObj.SetActive(true);
                SceneCamera.GetComponent<Camera>().enabled = true;
                SceneObj.GetComponent<CharactorMove>().enabled = true;
                if (MinmapCamera != null)
                {
                    // In scene walk-through the minimap hides layer 7 instead of layers 8 and 9.
                    MinmapCamera.GetComponent<Camera>().cullingMask = ~(1 << 7);
                }
            }
            WallColliderEnable(true);
            IsCameraFree = true;

        }
        else
        {
            if (MainCamera_Follow != null)
            {
                MainCamera_Follow.GetComponent<Camera>().enabled = false;
                MainCamera_Follow.GetComponent<CameraControl>().enabled = false;
            }
            if (FocusCamera != null)
            {
                FocusCamera.SetActive(false);
            }
            if (SceneObj != null)
            {
                SceneObj.SetActive(true);
                SceneCamera.GetComponent<Camera>().enabled = true;
                SceneObj.GetComponent<CharactorMove>().enabled = false;
                if (MinmapCamera != null)
                {
                    MinmapCamera.GetComponent<Camera>().cullingMask = ~(1 << 7);
                }
            }
            WallColliderEnable(true);
            IsCameraFree = false;
        }
    }

    /// <summary>
    /// 墙体碰撞开启与否
    /// </summary>
    /// <param name="is_enable"></param>
    public static void WallColliderEnable(bool is_enable)
    {
        // Without a WallCollider root this does nothing. Otherwise only direct children are
        // visited, and children without a Collider are skipped.
        if (WallCollider == null)
            return;
        foreach (Transform child in WallCollider)
        {
            if (child.GetComponent<Collider>() != null)
            {
                child.GetComponent<Collider>().enabled = is_enable;
            }
        }

    }

    /// <summary>
    /// 场景视角切换[第三人称] 
    /// </summary>
    public static void ChangeObserver()
    {
        // Toggles between views: first person goes to the Scene type named by IsCameraFree, and
        // scene goes back to first person.
        if (isFocusMode)
        {//场景视角
            if (IsCameraFree)
                CameraTypeSet(CameraObserver.CameraType.Scene_Free);
            else
                CameraTypeSet(CameraObserver.CameraType.Scene_Follow);
            isFocusMode = false;
        }
        else
        {//第一人称
            if (isJustOpen)
            {
                if (startIsSpecial)
                    CameraObserverSet(3);
                else
                    CameraObserverSet(1);
            }
            else
            {
                // Reuses IsCameraFree as left by the scene type, for example Scene_Follow leaves
                // it false, so the view returns as Focus_Follow.
                if (IsCameraFree)
                {
                    CameraTypeSet(CameraObserver.CameraType.Focus_Free);
                    CameraTrans.transform.parent = FocusCamera.transform;
                    FocusCamera.transform.position = MainCamera_Follow.transform.position;
                    FocusCamera.transform.eulerAngles = MainCamera_Follow.transform.eulerAngles;
                    if (MainCamera_Follow.GetComponent<Camera>().orthographic)
                    {
                        FocusCamera.GetComponent<Camera>().orthographicSize = MainCamera_Follow.GetComponent<Camera>().orthographicSize;
                    }
                    else
                    {
                        FocusCamera.GetComponent<Camera>().fieldOfView = MainCamera_Follow.GetComponent<Camera>().fieldOfView;
                    }

                    CameraControl.rotate_delta_x = FocusCamera.transform.eulerAngles.y;
                    CameraControl.rotate_delta_y = FocusCamera.transform.eulerAngles.x;
                    CameraTrans.transform.parent = null;
                }
                else
                {
                    CameraTypeSet(CameraObserver.CameraType.Focus_Follow);
                }
            }
            isFocusMode = true;
        }
    }

    /// <summary>
    /// change follow state
    /// </summary>
    public static void ChangeFollowState()
    {
        // Does not change IsCameraFree. It aligns the pose of the target view with
        // MainCamera_Follow, copying onto FocusCamera in first person and onto the walk-through
        // object in scene mode.
        if (isFocusMode)
        {
            CameraTrans.transform.parent = FocusCamera.transform;
            FocusCamera.transform.position = MainCamera_Follow.transform.position;
            FocusCamera.transform.eulerAngles = MainCamera_Follow.transform.eulerAngles;
            if (MainCamera_Follow.GetComponent<Camera>().orthographic)
            {
                FocusCamera.GetComponent<Camera>().orthographicSize = MainCamera_Follow.GetComponent<Camera>().orthographicSize;
            }
            else
            {
                FocusCamera.GetComponent<Camera>().fieldOfView = MainCamera_Follow.GetComponent<Camera>().fieldOfView;
            }

            CameraControl.rotate_delta_x = FocusCamera.transform.eulerAngles.y;
            CameraControl.rotate_delta_y = FocusCamera.transform.eulerAngles.x;
            CameraTrans.transform.parent = null;
        }
        else
        {
            // The walk-through object keeps its own height and takes only the camera's x and z,
            // for example a camera at (3, 5, 7) with the object at height 1 gives (3, 1, 7).
            SceneObj.transform.position = new Vector3(MainCamera_Follow.transform.position.x,
                                        SceneObj.transform.position.y,
                                         MainCamera_Follow.transform.position.z);
            // The body takes only the yaw and Scene_Camera only the pitch, so together they face
            // the direction MainCamera_Follow faces.
            SceneObj.transform.eulerAngles = new Vector3(SceneObj.transform.eulerAngles.x,
                                                          MainCamera_Follow.transform.eulerAngles.y,
                                                          SceneObj.transform.eulerAngles.z);
            SceneCamera.transform.eulerAngles = new Vector3(MainCamera_Follow.transform.eulerAngles.x,
                SceneCamera.transform.eulerAngles.y,
                SceneCamera.transform.eulerAngles.z);
        }
    }

    /// <summary>
    /// With is_case true the following camera is forced, and IsCameraFree is then set to true. With
    /// false the view is rebuilt from isFocusMode and IsCameraFree, so a later false call after a
    /// true one in focus mode restores Focus_Free.
    /// </summary>
    public static void CaseCameraSet(bool is_case)
    {
        if (is_case)
        {
            CameraTypeSet(CameraObserver.CameraType.Focus_Follow);
            IsCameraFree = true;
        }
        else
        {
            Debug.Log("isFocusMode:" + isFocusMode + "," + IsCameraFree);
            if (isFocusMode)
            {
                if (IsCameraFree)
                {
                    CameraTypeSet(CameraObserver.CameraType.Focus_Free);
                    CameraTrans.transform.parent = FocusCamera.transform;
                    FocusCamera.transform.position = MainCamera_Follow.transform.position;
                    FocusCamera.transform.eulerAngles = MainCamera_Follow.transform.eulerAngles;
                    if (MainCamera_Follow.GetComponent<Camera>().orthographic)
                    {
                        FocusCamera.GetComponent<Camera>().orthographicSize = MainCamera_Follow.GetComponent<Camera>().orthographicSize;
                    }
                    else
                    {
                        FocusCamera.GetComponent<Camera>().fieldOfView = MainCamera_Follow.GetComponent<Camera>().fieldOfView;
                    }

                    CameraControl.rotate_delta_x = FocusCamera.transform.eulerAngles.y;
                    CameraControl.rotate_delta_y = FocusCamera.transform.eulerAngles.x;
                    CameraTrans.transform.parent = null;
                }
                else
                {
                    CameraTypeSet(CameraObserver.CameraType.Focus_Follow);
                }
            }
            else
            {
                if (IsCameraFree)
                {
                    CameraTypeSet(CameraObserver.CameraType.Scene_Free);
                }
                else
                {
                    CameraTypeSet(CameraObserver.CameraType.Scene_Follow);

                }
            }
        }

    }

    /// <summary>
    /// load background color
    /// </summary>
    private static void LoadBgColor()
    {
        //Load Color
        BGColorList.Clear();
        BGT2dList.Clear();
        BGStyleList.Clear();
        // A missing file leaves all three lists unfilled and returns before the saved PlayerPrefs
        // colour is read.
        string filepath = Application.streamingAssetsPath + "/Sketch//背景色/BGColor.json";
        if (!File.Exists(filepath))
        {
            _currentColor = Color.cyan;
            return;
        }

        var jsop = new JsonOperator();
        // Each row's first column is expected to hold an "R,G,B" string.
        BlueTable datas = jsop.Blue_JsonReader(filepath, "COLOR");

        if (datas != null && datas.RowCount > 0)
        {
            string valStr = String.Empty;
            for (int i = 0; i < datas.RowCount; i++)
            {
                valStr = datas[i][0].ToString().Trim();
                string[] colStr = valStr.Split(',');
                // Rows without exactly three comma-separated parts are skipped silently; a part
                // that float.Parse rejects is caught, logged, and the row is skipped.
                if (colStr.Length == 3)
                {
                    try
                    {
                        // Each part is divided by 256, so "128,64,0" gives (0.5, 0.25, 0).
                        Color curColo = new Color(float.Parse(colStr[0]) / 256.0f, float.Parse(colStr[1]) / 256.0f, float.Parse(colStr[2]) / 256.0f);
                        // A 10x10 texture is filled pixel by pixel with the colour to serve as a
                        // GUI swatch.
                        Texture2D t2D = new Texture2D(10, 10);
                        for (int j = 0; j < t2D.width; j++)
                        {
                            for (int k = 0; k < t2D.height; k++)
                            {
                                t2D.SetPixel(j, k, curColo);
                            }
                            t2D.Apply(true);
                        }
                        BGColorList.Add(curColo);
                        BGT2dList.Add(t2D);
                        GUIStyle style = new GUIStyle();
                        style.normal.background = t2D;
                        BGStyleList.Add(style);
                    }
                    catch
                    {
                        Debug.LogError("路径：" + filepath + "，值：" + valStr + "，数值格式错误！");
                    }
                }
            }
            // The first valid row becomes the current colour; if every row failed, _currentColor
            // keeps its earlier value.
            if(BGColorList.Count>0)
                _currentColor= BGColorList[0];
        }
        else
        {
            // A null or empty table gives one cyan entry so the lists are never empty on this
            // path.
            BGColorList.Add(Color.cyan);
            Texture2D t2D = new Texture2D(10, 10);
            for (int j = 0; j < t2D.width; j++)
            {
                for (int k = 0; k < t2D.height; k++)
                {
                    t2D.SetPixel(j, k, Color.cyan);
                }
                t2D.Apply(true);
            }
            BGT2dList.Add(t2D);
            GUIStyle style = new GUIStyle();
            style.normal.background = t2D;
            BGStyleList.Add(style);
        }
        // A colour saved by SetBGColor replaces the file's default, but only when all three keys
        // exist.
        if (PlayerPrefs.HasKey("Color_R") && PlayerPrefs.HasKey("Color_G") && PlayerPrefs.HasKey("Color_B"))
        {
            _currentColor = new Color(PlayerPrefs.GetFloat("Color_R",0), PlayerPrefs.GetFloat("Color_G",0), PlayerPrefs.GetFloat("Color_B", 0));
        }
    }
    //背景色
    public static void SetBGColor(Color set_color)
    {
        // Alpha is not stored, so a reloaded colour uses Color's default alpha. The colour is
        // applied to MainCamera_Follow and FocusCamera only, not to Scene_Camera.
        _currentColor = set_color;
        PlayerPrefs.SetFloat("Color_R", set_color.r);
        PlayerPrefs.SetFloat("Color_G", set_color.g);
        PlayerPrefs.SetFloat("Color_B", set_color.b);
        MainCamera_Follow.GetComponent<Camera>().backgroundColor = _currentColor;
        FocusCamera.GetComponent<Camera>().backgroundColor = _currentColor;
    }
}
