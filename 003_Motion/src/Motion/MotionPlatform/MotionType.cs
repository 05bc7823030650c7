/// <summary>
/// 运动类型枚举
/// 作用：用于电子教案运动对象类型
/// </summary>
namespace Motion.MotionPlatform
{
    /// <summary>
    /// The explicit values (0–23, INVALID -1) fix each motion type's number, so reordering or renumbering changes
    /// what stored numbers map to.
    /// </summary>
    public enum MotionType
    {
        MoveOnly = 0,
        AccelerateMove = 1,
        RotateOnly = 2,
        AccelerateRotate = 3,
        MoveRotateSingle = 4,
        MoveRotateEvery = 5,
        WorldMove = 6,
        RandomMotion = 7,
        SetPos = 8,
        SetTool = 9,
        VisualPath = 10,
        SetLuoDingPos = 11,
        ProgramMove = 12,
        ToolTransparent = 13,
        ToolShow = 14,
        ToolHighlighting = 15,
        SetToolPos = 16,
        MUSIC = 17,
        ChangeMat = 18,
        Mark=19,
        HideShow=20,
        SetVariable=21,
        /// <summary>
        /// 002运动平台的地形显隐、故障初始化运动；INVALID为未指定类型
        /// </summary>
        Motion_HideShowTerrain=22,
        TroubleInitial=23,
        INVALID=-1
    }
    /// <summary>
    /// The values are fixed at 0, 1 and 2.
    /// </summary>
    public enum MotionPlatformMovement
    {
        Chai=0,
        Zhuang=1,
        Yuan=2
    }
    public enum CursorMotionType
    {
        /// <summary>
        /// Circular gets the value 1 implicitly.
        /// </summary>
        Line = 0,
        Circular,
        /// <summary>
        /// 鼠标贴图的直线运动与旋转运动（Motion_CursorMove_Only），与Line、Circular相同
        /// </summary>
        Straight = Line,
        Rotate = Circular
    }

    /// <summary>
    /// 相机运动类型 和picturedisplay里面的一样，怕有什么问题，所以重建立一个
    /// </summary>
    public enum CameraMotionType
    {
        /// <summary>
        /// Only Line is numbered explicitly. Circular follows as 1 and VisualPath as 2.
        /// </summary>
        Line = 0,
        Circular,
        VisualPath
    }
    

    /// <summary>
    /// Teaching, exercising and examining modes, numbered 0 to 2, and the editor's CreateState, 3.
    /// </summary>
    public enum MotionPlatformState
    {
        Teaching = 0,
        Exercising = 1,
        Examining = 2,
        /// <summary>
        /// 教学（状态允许表第1列），与Teaching相同
        /// </summary>
        Idle = Teaching,
        /// <summary>
        /// 编辑器生成状态：运动解析时向ReflectionManager登记各物体状态
        /// </summary>
        CreateState = 3
    }

#if false // 与Picture_Class.cs中的PictureDisplay重复，以该文件为准，此处不参与编译
    /// <summary>
    /// Two display choices: Motion is 0 and Time is 1.
    /// </summary>
    public enum PictureDisplay
    {
        Motion=0,
        Time=1,
    }
#endif

}
