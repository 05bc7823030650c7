/*
 * Starts the spreadsheet-driven framework for every project named in BlueProject and exposes load,
 * unload and init as global callbacks. Awake stores this transform globally, subscribes
 * LoadProject, UnloadProject and Init to the StateGlobalFunc events, then calls LoadProject for
 * each non-blank name. LoadProject refuses duplicates and projects without a data folder, writes
 * the project name and modes into shared globals, and may decrypt. It calls Init only when the
 * project is not left encrypted. Init loads the tables, builds the interpreter through
 * FrameworkInitializer, registers the project and rewrites BlueProject from the registered list.
 */
using UnityEngine;
using Blueprint.framework.api;
using System.IO;
using Blueprint.ExcelLoad;
using Blueprint.framework.impl;
using Blueprint.TEE;

/// <summary>
/// 主脚本
/// </summary>
public class Main : MonoBehaviour
{
	/// <summary>
	/// 调试模式预留，为以后单步调试功能预留
	/// </summary>
	[HideInInspector]
	public bool IsDebug = false;

	/// <summary>
	/// 是否编辑模式
	/// </summary>
	public bool IsEditor = false;

	/// <summary>
	/// 是否加密
	/// </summary>
	public bool Encryption = true;

	/// <summary>
	/// 设置需要加载的项目名称
	/// </summary>
	public string[] BlueProject = new string[] { "ArrowGame" };
	void Awake()
	{
		//g_MainTransform初始化（必须）
		StateGlobalVar.MAIN_TRANSFORM = this.transform;
		//所有设置完成之后执行初始化
		StateGlobalFunc.LoadProject += LoadProject;
		StateGlobalFunc.UnLoadProject += UnloadProject;
		StateGlobalFunc.InitProject += Init;

		// Iterates over a copy taken before any Init call replaces BlueProject with the registered
		// project list; blank or whitespace-only names are skipped and the rest are trimmed.
		foreach(var str in BlueProject.Clone() as string[])
		{
			var project = str.Trim();
			if(string.IsNullOrEmpty(str.Trim()))
				continue;
			LoadProject(project);
		}
	}

	public void LoadProject(string project_name)
	{
		// A project that StateGlobalFunc already reports as present is refused with an error, and
		// no global is changed.
		if(StateGlobalFunc.HasProject(project_name))
		{
			Debug.LogError("重复加载项目："+project_name + "，请勿重复加载！");
			return;
		}
		//此处检查文件是否存在
		if(!FileCheck(project_name))
			return;
		// These globals are shared by every project, so they describe whichever project was loaded
		// last; EditorPathInfo reads TaskName, so it must run after this assignment.
		StateGlobalVar.ActiveProjectName = project_name;
		//初始化任务名称（必须）
		StateGlobalVar.TaskName = project_name;
		//初始化模式（必须）
		StateGlobalVar.Debug = IsDebug;
		Blueprint_TEE_Global.PROJECT_NAME = project_name;
		//检查加密
		if(Encryption == false && !Application.isEditor)
			Encryption = true;
		if(Encryption)
		{
			if(EncryptionManager.Instance == null)
				EncryptionManager.Instance = gameObject.AddComponent<EncryptionManager>();
			// IsEncrypted becomes false only when Decrypt returns true; otherwise Init is not
			// called from here.
			StateGlobalVar.IsEncrypted = !EncryptionManager.Instance.Decrypt(StateGlobalVar.ActiveProjectName);
		}
		//初始化编辑状态
		if(Application.isEditor == false)
			IsEditor = false;
		StateGlobalVar.IsEditor = IsEditor;
		//注意：在编辑器里面导入数据的时候设置状态机的状态为空才能正常初始化数据，所以此处不加进TEE接口，改拖动的事件
		if(StateGlobalVar.IsEditor)
		{
			StateGlobalVar.CurrentPlayState = PlayState.Edit;
			EditorPathInfo();
		}
		//不加密的情况下，直接进入初始化程序
		if(!StateGlobalVar.IsEncrypted)
			Init(project_name);	
	}
	public void UnloadProject(string project_name)
	{
		BlueprintReset.Clear(project_name);
	}

	bool FileCheck(string task_name)
	{
		var data_path = Application.streamingAssetsPath + "//Blueprint/数据表格/" + task_name;
		if(Directory.Exists(data_path))
			return true;
		Debug.LogError("项目："+task_name +"，该项目对应的表格数据文件路径不存在，请检查！路径：" + data_path);
		return false;
	}

	/// <summary>
	/// 初始化数据，建立解释器树
	/// </summary>
	public void Init(string project_name)
	{
		//加载数据表格数据
		IDataLoader loader = new ExcelDataLoader(Application.streamingAssetsPath, project_name);
		// A load failure stops before anything is registered, while an initializer failure below
		// is only logged and the project is still registered.
		bool loadFlag = loader.LoadData();
		if(! loadFlag)
		{
			FrameworkErrorManager.Print("数据加载错误");
			return;
		}
		FrameworkErrorManager.PrintWarnning("数据加载警告");
		//初始化数据和解释器
		FrameworkInitializer initializer = new FrameworkInitializer(loader.TableSetDic);
		loadFlag = initializer.Init(project_name);
		if(!loadFlag)
		{
			FrameworkErrorManager.Print("数据初始化错误");
		}
		//解析加载完成之后执行注册函数
		StateGlobalFunc.AddProject(project_name);
		BlueprintReset.AddProjectName(project_name);

		// After Init, BlueProject holds every project registered so far rather than the names
		// typed in the Inspector.
		BlueProject = StateGlobalFunc.ProjectList.ToArray();
	}


	public void DecodeInit()
	{
		for(int i = 0; i < StateGlobalFunc.ProjectList.Count; i++)
		{
			Init(StateGlobalFunc.ProjectList[i]);
		}
	}

	private void EditorPathInfo()
	{
		Blueprint_TEE_Global.STATE_SEPARATOR = ExcelLoadConst.STATE_SEPARATOR;
		Blueprint_TEE_Global.MAIN_SCRIPT = ExcelLoadConst.MAIN_SCRIPT;
		Blueprint_TEE_Global.FRAME_DOC_NAME = ExcelLoadConst.FRAME_DOC_NAME;
		Blueprint_TEE_Global.EXTENSION_TABLE = ExcelLoadConst.EXTENSION_TABLE;
		Blueprint_TEE_Global.DATA_TABLE = ExcelLoadConst.DATA_TABLE;
		Blueprint_TEE_Global.TRIGGER_EXTENSION = ExcelLoadConst.TRIGGER_EXTENSION;
		Blueprint_TEE_Global.RESPOND_EXTENSION = ExcelLoadConst.RESPOND_EXTENSION;
		Blueprint_TEE_Global.STATE_EXTENSION = ExcelLoadConst.STATE_EXTENSION;
		Blueprint_TEE_Global.TRIGGER_TABLE = ExcelLoadConst.TRIGGER_TABLE;
		Blueprint_TEE_Global.EXPRESSION_TABLE = ExcelLoadConst.EXPRESSION_TABLE;
		Blueprint_TEE_Global.STATE_TABLE = ExcelLoadConst.STATE_TABLE;
		Blueprint_TEE_Global.RESPOND_TABLE = ExcelLoadConst.RESPOND_TABLE;
		Blueprint_TEE_Global.SHEET_INDEX = ExcelLoadConst.SHEET_INDEX;
		Blueprint_TEE_Global.DATA_ROOT = Application.streamingAssetsPath;
		// For example a task named ArrowGame gives the StreamingAssets path followed by
		// /Blueprint/数据表格/ArrowGame/TEE/.
		Blueprint_TEE_Global.TEE_PATH = Blueprint_TEE_Global.DATA_ROOT + Blueprint_TEE_Global.FRAME_DOC_NAME + Blueprint_TEE_Global.DATA_TABLE + "/" + StateGlobalVar.TaskName + "/TEE/";
	}
}
