/*
 * Runs an older platform's project and case in place of the current scene when the bound bool
 * state turns true, and puts the scene back when that platform reports it has ended. ParaParser
 * runs first: it resolves the project and case names, gathers the scene objects to hide, and reads
 * the platform configuration file for prefab paths and the project folder. Active then calls
 * LoadSketch, which writes a startup file with the names, hides the gathered objects, puts the
 * blueprint system to sleep and instantiates the prefabs. UnloadSketch is registered as the end
 * callback and reverses those steps. The _loaded flag keeps both from running twice in a row.
 */
using UnityEngine;
using System.Collections.Generic;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class Blue_Action_LoadSketchPlatform : BlueActionBehaviour
    {
        /// <summary>
        /// Last value read from the state variable. Only a true value starts a load; a false value
        /// never unloads.
        /// </summary>
        private bool _switch;

        /// <summary>
        /// Starts as a private container. ParaParser replaces it with a shared BlueString when the
        /// parameter is "*name", so later changes to that variable show up when the startup file is
        /// written.
        /// </summary>
        private BlueString _projectName = new BlueString();
        private BlueString _caseName = new BlueString();
        /// <summary>
        /// Resources paths of the platform prefabs, filled from the "prefab" lines of the
        /// configuration file.
        /// </summary>
        private List<string> _prefabList = new List<string>();
        /// <summary>
        /// Holds the folder read from the configuration file's "project" line, then the full path
        /// under Application.dataPath with the project name appended.
        /// </summary>
        private string _projectDir = "";
        private string _caseDir = "";
        private string _settingsFilePath = "";
        /// <summary>
        /// Owned by this action: created in LoadSketch and destroyed in UnloadSketch.
        /// </summary>
        private List<GameObject> _instanceList = new List<GameObject>();

        /// <summary>
        /// Filled once by ParaParser and never cleared, so every load hides the same objects and
        /// every unload shows them again.
        /// </summary>
        private List<GameObject> _diableObj = new List<GameObject>();

        //标识
        private bool _loaded = false;

        public Blue_Action_LoadSketchPlatform()
        {
            // Declares bool as the state type. Active and the load logic cast StateVar's value to
            // bool.
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
        }

        public override void Active()
        {
            // A load starts only on true, and only while nothing is loaded. A repeated true while
            // the platform runs does nothing.
            _switch = (bool)StateVar.GetValue();
            if (_switch && !_loaded)
            {
                LoadSketch();
            }
        }

        /// <summary>
        /// Order matters. The startup file must exist before the prefabs are created, and the scene
        /// objects and blueprint system are switched off before the platform's controllers appear.
        /// </summary>
        private void LoadSketch()
        {
            //加载平台文件、场景文件
            SketchSettings();


            //关闭物体
            for (int i = 0; i < _diableObj.Count; i++)
            {
                _diableObj[i].SetActive(false);
            }

            //关闭蓝图系统枚举
            StateGlobalFunc.Sleep(false);

            //加载1代平台设置
            for (int i = 0; i < _prefabList.Count; i++)
            {
                // The path is relative to a Resources folder and has no file extension. A prefab
                // that is missing is logged and skipped, so the load goes on with the others.
                GameObject prefab = (GameObject)Resources.Load(_prefabList[i]);
                if (prefab == null)
                {
                    Debug.LogError("SKETCH_PROJECT|1代项目 响应，1代平台控制器（Sketch）预制件加载错误，请查看该预制件是否存在，路径为：" + Application.dataPath + "/Resources/" + _prefabList[i]);
                    continue;
                }
                //实例化游戏物体
                prefab = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                // The instance is named after the last path segment, so "Sketch/Main" becomes
                // "Main". A path without '/' keeps its whole name, because LastIndexOf returns -1
                // and the substring starts at 0.
                prefab.name = _prefabList[i].Substring(_prefabList[i].LastIndexOf('/') + 1);

                _instanceList.Add(prefab);
            }

            //添伽1代平台结束回调
            StateGlobalFunc.AddSketchCallback(_projectName.Value, UnloadSketch);
            // Set after the platform's end callback is registered for this project name. That
            // callback, UnloadSketch, is what clears this flag again.
            _loaded = true;
        }

        /// <summary>
        /// Undoes LoadSketch in reverse order: it destroys the instances, wakes the blueprint
        /// system, then shows the hidden objects again. It is public so it can be passed as the end
        /// callback.
        /// </summary>
        public void UnloadSketch()
        {
            //销毁平台实例对象
            for (int i = 0; i < _instanceList.Count; i++)
            {
                Object.Destroy(_instanceList[i]);
            }
            // Clearing the list means a second unload destroys nothing and a later load starts
            // from an empty list.
            _instanceList.Clear();

            //打开蓝图系统枚举
            StateGlobalFunc.Sleep(true);

            //打开物体
            for (int i = 0; i < _diableObj.Count; i++)
            {
                _diableObj[i].SetActive(true);
            }

            _loaded = false;
        }

        /// <summary>
        /// 生成1代平台启动文件
        /// </summary>
        private void SketchSettings()
        {
            //文件路径
            string filePath = Application.streamingAssetsPath + "/Blueprint/Config/Settings/1代平台启动文件.txt";

            //判断文件是否存在，存在则删除
            if (System.IO.File.Exists(filePath)) { System.IO.File.Delete(filePath); }

            // Any old startup file is deleted above and then created fresh here. The names are
            // read from the BlueStrings at load time, not at parse time. File exceptions are not
            // caught here.
            using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                //写入数据
                using (System.IO.StreamWriter wr = new System.IO.StreamWriter(fs))
                {
                    // Writes one "Key:value" pair per line. Only Project and Case change from one
                    // run to the next; the other four flags are fixed.
                    wr.WriteLine("Blueprint:true");
                    wr.WriteLine("Project:" + _projectName.Value);
                    wr.WriteLine("Case:" + _caseName.Value);
                    wr.WriteLine("IsEditor:false");
                    wr.WriteLine("IsPeiBiao:false");
                    wr.WriteLine("UseLevelAward:true");
                    wr.Close();
                }
                fs.Close();
            }
        }

        /// <summary>
        /// 应付蓝图框架的响应参数
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // Takes two or three parameters: the project name, the case name and an optional list
            // of objects to hide.
            if (para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("SKETCH_PROJECT|1代项目 响应参数个数错误，应该为2个或3个参数！");
                return false;
            }

            //项目名称
            if (para_array[0].StartsWith("*"))
            {
                // A leading "*" names an existing blueprint variable. Its BlueString object is
                // shared rather than copied.
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    // The check is on the exact type, so a subclass of BlueString would be
                    // rejected.
                    if (var.GetType() == typeof(BlueString))
                    {
                        _projectName = (BlueString)var;
                    }
                    else
                    {
                        Debug.LogError("SKETCH_PROJECT|1代项目  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SKETCH_PROJECT|1代项目  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal name is stored in this action's own BlueString.
                _projectName.Value = para_array[0];
            }

            //案例名称
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (var.GetType() == typeof(BlueString))
                    {
                        _caseName = (BlueString)var;
                    }
                    else
                    {
                        Debug.LogError("SKETCH_PROJECT|1代项目  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是String类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SKETCH_PROJECT|1代项目  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _caseName.Value = para_array[1];
            }

            //关闭的物体
            if (para_array.Length > 2)
            {
                // Entries may be split by an ASCII or a full-width comma and are trimmed. For
                // example, "Door, *lampVar" gives "Door" and "*lampVar".
                string[] list = para_array[2].Split(new char[] { ',', '，' });
                for (int i = 0; i < list.Length; i++)
                {
                    list[i] = list[i].Trim();
                    if (list[i].StartsWith("*"))
                    {
                        if (BlueVarManager.IsCreated(list[i].Substring(1)))
                        {
                            IBlueVar var = BlueVarManager.GetBlueVar(list[i].Substring(1));

                            if (var.GetType() == typeof(BlueString))
                            {
                                // A BlueString variable is taken as an object name and looked up
                                // now, at parse time. Objects created later are not picked up.
                                GameObject obj = GameObjectTools.FindGameObject(((BlueString)var).Value);
                                if (obj != null)
                                {
                                    _diableObj.Add(obj);
                                }
                            }
                            else if (var.GetType() == typeof(BlueGameObject))
                            {
                                GameObject obj = ((BlueGameObject)var).Value;
                                if (obj != null)
                                {
                                    _diableObj.Add(obj);
                                }
                            }
                            else
                            {
                                Debug.LogError("SKETCH_PROJECT|1代项目  响应传入参数格式错误： " + list[i] + "，该BlueVar变量不是String类型或者GameObject类型！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("SKETCH_PROJECT|1代项目  响应传入参数格式错误： " + list[i] + "，系统中没有该BlueVar变量！");
                            return false;
                        }
                    }
                    else
                    {
                        //查找物体、并判断物体是否为NULL
                        GameObject temp_obj = GameObjectTools.FindGameObject(list[i]);
                        // A name that matches no object is skipped without an error, unlike a "*"
                        // variable that does not exist.
                        if (temp_obj != null)
                        {
                            _diableObj.Add(temp_obj);
                        }
                    }
                }
            }

            // The configuration file is read on every parse. If it is missing, the parse fails.
            _settingsFilePath = Application.streamingAssetsPath + "/Blueprint/Config/Settings/1代平台配置文件.txt";

            //检查配置文件是否存在
            if (System.IO.File.Exists(_settingsFilePath))
            {
                //读取配置文件
                using (System.IO.FileStream fs = new System.IO.FileStream(_settingsFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    //传入打开的文件创建stream读取器
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(fs))
                    {
                        // Each line is read as comma-separated fields. Lines with fewer than two
                        // fields, such as blank lines or headers, are ignored.
                        string str = sr.ReadLine();
                        while (str != null)
                        {
                            string[] temp = str.Split(new char[] { ',', '，' });
                            if (temp.Length > 1)
                            {
                                for (int i = 0; i < temp.Length; i++)
                                {
                                    temp[i] = temp[i].Trim();
                                }

                                // The key matches by prefix and ignores case, so "Prefab1" counts
                                // as a prefab line too.
                                if (temp[0].StartsWith("prefab", System.StringComparison.CurrentCultureIgnoreCase))
                                {
                                    string prefab = temp[1];
                                    // A third field turns the entry on only when it is "true" in
                                    // any case. "prefab, Sketch/Main, false" is skipped, while
                                    // "prefab, Sketch/Main" with no third field is added.
                                    if (temp.Length == 3)
                                    {
                                        if (temp[2].ToLower() == "true")
                                        {
                                            _prefabList.Add(prefab);
                                        }
                                    }
                                    else
                                    {
                                        _prefabList.Add(prefab);
                                    }
                                }
                                else if (temp[0].StartsWith("project", System.StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // If there are several "project" lines, the last one wins.
                                    _projectDir = temp[1];
                                }
                            }

                            //继续读取下一行
                            str = sr.ReadLine();
                        }

                        sr.Close();
                    }
                    fs.Close();
                }
            }
            else
            {
                Debug.LogError("SKETCH_PROJECT|1代项目  响应，1代平台配置文件不存在，文件路径： " + _settingsFilePath + "！");
                return false;
            }

            // For example, folder "Sketch" and project "P1" give "<dataPath>/Sketch/P1", and the
            // case folder is appended below that.
            _projectDir = Application.dataPath + "/" + _projectDir + "/" + _projectName.Value;
            if (!System.IO.Directory.Exists(_projectDir))
            {
                Debug.LogWarning("SKETCH_PROJECT|1代项目  响应，1代平台该项目目录不存在，请检查，项目名： " + _projectName.Value + "，目录：" + _projectDir + "！");
            }

            _caseDir = _projectDir + "/" + _caseName.Value;
            // Missing project or case folders only give warnings, so parsing still succeeds.
            if (!System.IO.Directory.Exists(_caseDir))
            {
                Debug.LogWarning("SKETCH_PROJECT|1代项目  响应，1代平台该案例目录不存在，请检查，项目名： " + _caseName.Value + "，目录：" + _caseDir + "！");
            }

            return true;
        }
    }

    public class SketchPlatformIntermediator
    {
        public static void LoadSketch()
        {

        }

        public static void UnloadSketch()
        {

        }
    }
}
