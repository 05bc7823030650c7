/*
 * Holds process-wide settings for the motion platform: relative file paths, folder and resource
 * names, session identifiers, tool and camera speeds, scene object and script references, and
 * decoding state. Every member is static, so any component reads and writes the same values
 * without creating an instance. A value assigned by one part of the program is seen by all later
 * readers. Nothing in this class resets these values, so they persist until code assigns them
 * again.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 存储唯一运动平台参数结构体
    /// </summary>
    public class MotionPlatformData
    {
        /// <summary>
        /// Both relative paths begin with a slash so they can be appended straight to a root folder
        /// string: a root of "Proj" plus this constant yields
        /// "Proj/ErrorConfiguration/ErrorLocation.txt", with no separator to add by hand.
        /// </summary>
        public const string errorConfiguration = @"/ErrorConfiguration/ErrorLocation.txt";
        /// <summary>
        /// Appended to a root folder in the same way as errorConfiguration; the target is a JSON
        /// file rather than plain text.
        /// </summary>
        public const string equipmentSettings = @"/EquipmentSettings/EquipmentList.json";

        /// <summary>
        /// Unlike the const members around it, this flag is mutable static state: it starts false
        /// and any caller can switch it at run time, affecting every later reader.
        /// </summary>
        public static bool IsStateContinuous = false;
        /// <summary>
        /// A compile-time constant whose text matches an underscore followed by the default of
        /// PlatformCode. Because it is const, it does not follow later run-time changes to
        /// PlatformCode, so the two can differ once PlatformCode is reassigned.
        /// </summary>
        public const string PlatformCodeResources = "_Sketch";

        /// <summary>
        /// 材质以及预制件总文件夹
        /// </summary>
        public const string materialPrefab = "_材质及预制件";
        /// <summary>
        /// 当前装配的公司ID
        /// </summary>
        public static string CompanyID = "";
        /// <summary>
        /// 项目所在的的工程名称
        /// </summary>
        public static string projectName = "";
        /// <summary>
        /// 当前使用的动作serial名称
        /// </summary>
        public static string taskName = "";
        /// <summary>
        /// 当前工程的所在服务器路径
        /// </summary>
        public static string taskRootPath = "";
        /// <summary>
        /// 再生产Excel文件存储目录
        /// </summary>
        public static string dataRootPath = "";
        /// <summary>
        /// Excel中关键主表名称
        /// </summary>
        public static string excelName = "C1";
        /// <summary>
        /// 每个Excel表格的主键所在行数
        /// </summary>
        public static int mainRowNumber = 0;


        /// <summary>
        /// 触发等待：学员完成TRIGGER项的操作后由触发类置为false
        /// </summary>
        public static bool triggerPlay = false;
        /// <summary>
        /// 停止运动标识
        /// </summary>
        public static bool shouldStop = false;
        /// <summary>
        /// 单步播放时，一个表格播放完后等待
        /// </summary>
        public static bool singlePlay = false;
        /// <summary>
        /// 鼠标贴图的移动速度（像素/秒的倍率）与旋转速度（度/秒）
        /// </summary>
        public static float Move_Speed = 1f;
        public static float Rotate_Speed = 60f;
        /// <summary>
        /// 受表格控制、记录位置的物体（ObjectName.xls）
        /// </summary>
        public static System.Collections.Generic.List<string> objNameList = new System.Collections.Generic.List<string>();
        public static System.Collections.Generic.Dictionary<string, Transform> objTransformDic = new System.Collections.Generic.Dictionary<string, Transform>();
        /// <summary>
        /// 物体位置记录与恢复
        /// </summary>
        public static Motion.Location.LocationEntrance objLocationManager = new Motion.Location.LocationEntrance();
        /// <summary>
        /// 当前平台的状态
        /// </summary>
        public static MotionPlatformState currentMotion = MotionPlatformState.Teaching;
        /// <summary>
        /// 当前操作方式
        /// </summary>
        public static MotionPlatformMovement curentMode = MotionPlatformMovement.Chai;
        /// <summary>
        /// 平台移动时候的安全高度
        /// </summary>
        public static float safeHeight = 1;
        /// <summary>
        /// 工具的总体移动速度
        /// </summary>
        public static float toolMoveSpeed = 1;
        /// <summary>
        /// 工具的总体旋转速度
        /// </summary>
        public static float toolRotateSpeed = 60;
        /// <summary>
        /// 当前敲击铜棒的名称
        /// </summary>
        public static string copperName = "T02_1";
        /// <summary>
        /// 铜棒移动速度
        /// </summary>
        public static float copperHitSpeed = 1;
        /// <summary>
        /// 铜棒前进的距离
        /// </summary>
        public static float copperForwardDis = 1;
        /// <summary>
        /// 铜棒前进的方向
        /// </summary>
        public static Vector3 copperVector = new Vector3(0, -1, 0);
        /// <summary>
        /// 螺丝刀后撤的距离
        /// </summary>
        public static float wrenchBackDis = 0.05f;
        /// <summary>
        /// 螺丝刀的旋转速度
        /// </summary>
        public static float wrenchSpeed = 60;
        /// <summary>
        /// 螺丝后退的距离（每revers），20rpmm/10000r=0.0002m/r
        /// </summary>
        public static float screwBackRate = 0.0002f;
        /// <summary>
        /// /旋转的角度比例（每度），2.5cm/10度=0.0025m/r
        /// </summary>
        public static float rotateDegreeRate = 0.0025f;
        /// <summary>
        /// 相机的线速度
        /// </summary>
        public static float cameraLineSpeed = 0;
        /// <summary>
        /// 相机的角速度
        /// </summary>
        public static float cameraAngleSpeed = 0;

        /// <summary>
        /// 当前项目中的Label控制类
        /// </summary>
        public static UnityEngine.MonoBehaviour doLableClass = null;
        /// <summary>
        /// 反射代码脚本
        /// </summary>
        public static UnityEngine.MonoBehaviour st_ReflectionManager = null;
        /// <summary>
        /// 透明代码脚本
        /// </summary>
        public static UnityEngine.MonoBehaviour st_Transparent = null;
        /// <summary>
        /// 原色代码脚本
        /// </summary>
        public static UnityEngine.MonoBehaviour st_HightLighting = null;
        /// <summary>
        /// 仿真
        /// </summary>
        public static UnityEngine.MonoBehaviour st_minmap = null;

        /// <summary>
        /// 当前工具管理器
        /// </summary>
        public static ToolsManager toolsManager = new ToolsManager();
        /// <summary>
        /// 状态记录管理器
        /// </summary>
        public static Motion.StateControl.StateManager stateControlManager = new Motion.StateControl.StateManager();

        /// <summary>
        /// 场景放置计划的主要GameObject
        /// </summary>
        public static GameObject Main_GameObject = null;

        /// <summary>
        /// 装配2中主相机的名称
        /// </summary>
        public static string mainCameraStr = "Main Camera";

        /// <summary>
        /// 主相机
        /// </summary>
        public static GameObject MainCameraObj = null;
        /// <summary>
        /// 子相机
        /// </summary>
        public static GameObject PipCameraObj = null;

        /// <summary>
        /// 当前软件中的名称
        /// </summary>
        public static string SoftwareName = "";

        /// <summary>
        /// 解码标识
        /// </summary>
        public static Blueprint.framework.impl.DecodingFlag _isDecoding = Blueprint.framework.impl.DecodingFlag.Fail;
        /// <summary>
        /// 加密管理器
        /// </summary>
        public static UnityEngine.MonoBehaviour st_EncryptionManager = null;

        //加密与解密使用
        //解密使用
        public static int OriginValue = 0;
        /// <summary>
        /// Starts at 1 while OriginValue starts at 0, so the two hold different values until code
        /// assigns them.
        /// </summary>
        public static int ReturnValue = 1;
        public static string Key1 = "";
        public static string Key2 = "";

        /// <summary>
        /// 平台编码（装配的程序分离出来）
        /// </summary>
        public static string PlatformCode = "Sketch";
    }
}
