/*
 * Declares the shared vocabulary for lessons: GUI element kinds and window colours, image formats,
 * trigger kinds, a trigger record for a step, and the task, movement and phase stages. It is plain
 * data that lesson code compares against.
 */
using System.Collections.Generic;
using UnityEngine;

#region 全局参数枚举
/// <summary>
/// None is last, so a default GUIType is Window rather than None.
/// </summary>
public enum GUIType
{
	Window,
	Button,
	Label,
	Texture2D,
	TextField,
	PasswordField,
	TextArea,
	Toolbar,
	Toggle,
	HorizontalSlider,
	VerticalSlider,
	BeginScrollView,
	EndScrollView,
	Box,
	None,
}
public enum IMGFormat
{
	Tga,
	Jpg
}
public enum WindowColor
{
	Blue,
	LightBlue,
	Orange,
	Pink,
	Purple,
	Yellow,
	Black,
	BlueViolet,
	DarkBlue,
	Green,
	TouMing

}
/// <summary>
/// None is first, so a default TriggerType is None.
/// </summary>
public enum TriggerType
{
	None,
	MouseDown,
	MouseUp,		//鼠标左键抬起
	MouseDown2,
	MouseDrag,
	ScrollWheel,	//滑轮滑动
	KeyUp, 
	KeyDown,
	Button,
	TOOLSELECT,		//刀位-点位-设置			
	DISTANCE,		//位置-距离 判定
	ANGLE,			//角度区间		   
	LOOKAT,			//看着某物体
	VALUEOFFSET,	//一个值的数-乘
	FUNCTION,		//自定义函数触发，执行FXString中的一个函数			
	VALUESCOPE,		//值在一个范围内			
	VALUESTRING,	//值等于一个字符串中一项			
	DIRECTIONLOOKAT,//视线朝向			
	DISTANCECHECK,	//距离检测		
	CIRCLEREGION,	//到一个点的距离区域限制判断-球体
	MOVETOTARGET,	//物体到目标		
	DoubleSelect,	//双击选择物体
	CLICKCHANGEMATS,//切换模型场景3D模型-点击触发
	CHECKTROUBLE,   //排错
	SELECTOBJBYNAME,    //指定选择某一名字物体
	SELECTION       //选择

}
/// <summary>
/// In a default TriggerUnit the arrays and the list are null, so check them before indexing.
/// Copying the struct copies only their references, so an edit made through one copy shows in every
/// copy.
/// </summary>
public struct TriggerUnit
{
	public int ID;
	public TriggerType[] TriggerType;   //存储ROWX的触发类型
	public string[] TriggerOjb;         //存储ROWX的触发物体
	public string[] TriggerKey;         //存储ROWX的触发按键
	public List<string> BtnFuncList;    //存储按钮触发的函数
	public float TriggerLongPress;         //长按触发
	public Vector3 DragDirection;       //拖拽方向
	public string[] TriggerMotions;     //动作触发
}
/// <summary>
/// Task and Phase both name None and Introduction, so these members must be qualified, as in
/// Task.Introduction.
/// </summary>
public enum Task
{
	None,
	Introduction,
	Structrue,
	BasicOperation,						
	Case,							
	CaseLine,
	Assemble,
}

public enum Movement
{
	Chai,
	Zhuang,
	Yuan,
}

/// <summary>
/// Inserting a member shifts the numbers of all later phases, which changes any phase stored or
/// compared as an integer.
/// </summary>
public enum Phase
{
	None,				//默认
	Introduction,		//添加视角
	CameraMove,			//添加禁止平移但仍可旋转（旋转到合适角度）
	MoveOperate,		//添加禁止X平移，Y不限制（滑动数值栏）
	PanelSwitch,		//添加全盖布（拖拽面板置顶），锁住Y轴不限制X轴（视图窗口显示详细面板）
	SystemStart,		//添加允许开机1，禁止移动（拖动视图窗口至正中）
	BackToZero,			//添加允许平移（过滤台面，别误触），全盖布改为透明（按回原点按钮闪烁）
	MachineBackZero,	//全盖布（正确回原点面板至顶）
	BlankClamping,		//底面上方棒料点击触发
	XYToolSetting,		//开启局部系对刀操作
	CloseDoor,			//关闭防护门添加全盖布
	CenterDrill,		//中心钻刀位-点位-设置
	Drill,				//麻花钻刀位-点位-设置
	RoughMillSide,		//粗铣刀刀位-点位-设置
	FinishMillSide,		//精铣刀刀位-点位-设置
	FinishMillBottom,	//底面精铣刀位切换顶底面刀补设置
}
#endregion
