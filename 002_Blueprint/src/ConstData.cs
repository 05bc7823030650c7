/// <summary>
/// 常量数据库
/// </summary>
public class ConstData  {
    //-------------------------------------------------------------
    #region 设置相关

    /// <summary>
    /// 当前平台编号
    /// </summary>
    public const string PlatformCode = "Sketch";

    /// <summary>
    /// 当前平台资源文件夹
    /// </summary>
    public const string PlatformCodeResources = "_Sketch";


    /// <summary>
    /// 主相机路径
    /// </summary>
    public const string MainCamera = "_Sketch/Main Camera";

    /// <summary>
    /// 拓展相机对象路径
    /// </summary>
    public const string ExtendCamera = "_Sketch/ExtendCamera";

    /// <summary>
    /// 小地图相机路径
    /// </summary>
    public const string PipCamera = "_Sketch/Minmap_Camera";

    /// <summary>
    /// 血人相机对象路径
    /// </summary>
    public const string SceneCamera = "_Sketch/Fakeman/Scene_Camera";

    /// <summary>
    /// 血人对象路径
    /// </summary>
    public const string SceneObj = "_Sketch/Fakeman";

    /// <summary>
    /// 平台碰撞检测包围盒对象路径
    /// </summary>
    public const string WallColliderObj = "_Sketch/WallCollider";

    /// <summary>
    /// 主相机FocusCamera组件挂载对象
    /// </summary>
    public const string FocusCamera = "_Sketch/FocusCamera";

    /// <summary>
    /// 拖动三维场景Trans
    /// </summary>
    public const string CameraTrans = "CameraTrans";

    /// <summary>
    /// 装备菜单栏配置文件路径
    /// </summary>
    public const string configrationPath = "_项目配置/EquipmentConfigration.json";

    /// <summary>
    /// 案例解密菜单栏配置文件文件路径
    /// </summary>
    public const string caseConfigrationPath = "_项目配置/案例解密配置.json";

    /// <summary>
    /// 配置文件路径
    /// </summary>
    public const string excelSettingsPath = "_项目配置/";

    /// <summary>
    /// 隐匿式菜单栏设置配置文件
    /// </summary>
    public const string hidingSettingsExcel = "隐匿式菜单.xls";

    /// <summary>
    /// 下拉层级菜单设置配置文件
    /// </summary>
    public const string hierarchySettingsExcel = "下拉层级菜单.xls";

    /// <summary>
    /// 动态菜单设置配置文件
    /// </summary>
    public const string functionManager = "FunctionManager.xls";

    /// <summary>
    /// 扩展菜单xls文件
    /// </summary>
    public const string platformExtension = "/Extension/PlatformExtension.xls";
    /// <summary>
    /// 部件动画excel文件
    /// </summary>
    public const string motionOriginFileDir = "/ExcelMotionData/";

    /// <summary>
    /// 知识查看配置文件
    /// </summary>
    public const string knowledgePath = "/_知识查看/KnowledgeConfig.ini";

    /// <summary>
    /// 新手上路配置文件路径
    /// </summary>
    public const string basicOperationPath = "/_新手上路/";

    /// <summary>
    /// 部件提示配置文件路经
    /// </summary>
    public const string componentsPath = "/_部件提示/部件提示.xls";

    /// <summary>
    /// 部件动画配置文件路径
    /// </summary>
    public const string stateControlPath = "/StateControl/StateControl.xls";

    /// <summary>
    /// 语音配置文件
    /// </summary>
    public const string voicePath = "/Public/Voice/Voice路径.txt";

    /// <summary>
    /// 背景色配置文件路径
    /// </summary>
    public const string backgroundColorPath = "/背景色/BGColor.json";

    /// <summary>
    /// 系统配置文件
    /// </summary>
    public const string ConfigurationSettingsExcel = "Configuration.xls";

    /// <summary>
    /// 陪标的ICON文件夹路径（备用）
    /// </summary>
    public const string hidingIconPath = PlatformCodeResources + "/Texture/MenuIcon/";

    /// <summary>
    /// 陪标的ICON文件夹路径
    /// </summary>
    public const string hidingIconPath_PeiBiao = PlatformCodeResources + "/Texture/MenuIcon_PeiBiao/";

    /// <summary>
    /// 结构认知文件夹
    /// </summary>
    public const string structurePath = "_结构认知";

    /// <summary>
    /// 工具系统配置文件
    /// </summary>
    public const string toolSystem = "工具系统.xls";

    /// <summary>
    /// 案例说明路径
    /// </summary>
    public const string caseIntroductionPath = "/_案例说明/";

    /// <summary>
    /// 面板路径
    /// </summary>
    public const string panel = "_Panel";

    /// <summary>
    /// 材质及预制件路径
    /// </summary>
    public const string materialPrefab = "_材质及预制件";

    /// <summary>
    /// 剖切面文件夹
    /// </summary>
    public const string sliceFile = "_剖面";

    /// <summary>
    /// 工具系统配置图片文件夹
    /// </summary>
    public const string pic = "_图片";


    /// <summary>
    /// 绘制控制配置文件路径
    /// </summary>
    public const string pathControlFilePath = "PathControl.json";

    /// <summary>
    /// 线段配置文件路径
    /// </summary>
    public const string xianIndexFilePath = "XIAN.json";

    /// <summary>
    /// 线条编辑内容配置路径
    /// </summary>
    public const string xianContentFilePath = "XIAN_Content.json";
    #endregion
}
