/*
 * Starts an installed program registered under HKEY_CURRENT_USER\Software when its bool state is
 * true, on Init as well as on Active. ParaParser must run first. It fixes the software ID (a
 * literal or a shared BlueString variable) and whether to minimize this app's window, and
 * optionally sets a custom trigger and a BlueString that receive failures. OpenExe checks the
 * registry key, reads the folder and exe name from it, and checks that the file exists and is not
 * already running before launching it. Each failing check hands a short reason to FailProcess.
 */
using System;
using Blueprint.framework.api;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Blueprint.framework.impl;
using UnityEngine;

namespace Blueprint.extension.Action
{
    public class Blue_Action_Open_Exe : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Replaced by a shared BlueString when the parameter starts with '*'; its Value is read at
        /// launch time, not at parse time.
        /// </summary>
        private BlueString _softwareID = new BlueString();
        private bool _minimize = true;
        /// <summary>
        /// Set only when four parameters are given; without it, failures produce only the registry
        /// logs.
        /// </summary>
        private bool _hasFailEvent = false;
        /// <summary>
        /// Multicast delegate holding the custom trigger's handlers; it may be filled after parsing
        /// through SetFailAction.
        /// </summary>
        private System.Action _failAction = null;
        /// <summary>
        /// Receives the failure reason just before _failAction runs; with four parameters, it is
        /// the shared variable named by the fourth.
        /// </summary>
        private BlueString _errorInfo = new BlueString();

        public Blue_Action_Open_Exe()
        {
            AddType(typeof(bool));
        }

        /// <summary>
        /// The bool state is read on each call. False does nothing, so this action never closes a
        /// program.
        /// </summary>
        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch)
            {
                OpenExe();
            }
        }

        /// <summary>
        /// Same check as Active, so a true starting state launches the program as soon as the
        /// action initializes.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            if (_switch)
            {
                OpenExe();
            }
        }

        /// <summary>
        /// Each check fails with its own reason: no registry key, missing name or exename values,
        /// no file at the built path, or a process already running under that name.
        /// </summary>
        private void OpenExe()
        {
            if (IsCreatedSoftwareID(_softwareID.Value))
            {
                string exe_name = string.Empty, file_path = string.Empty;
                if (GetFilePath(_softwareID.Value, out exe_name, out file_path))
                {
                    if (!System.IO.File.Exists(file_path))
                    {
                        FailProcess("不存在");
                        return;
                    }
                    if (IsCreatedProcess(exe_name))
                    {
                        FailProcess("已启动");
                    }
                    else
                    {
                        if (_minimize)
                        {
                            // Win32 CloseWindow minimizes rather than closes. GetActiveWindow
                            // returns the calling thread's active window, so the app's own window
                            // is minimized before the launch.
                            CloseWindow(GetActiveWindow());
                        }
                        // Uses a default StartInfo with no arguments. The started Process is not
                        // kept, so this action does not track or stop it.
                        ProcessStartInfo star_info = new ProcessStartInfo(file_path, string.Empty);
                        using (Process myProcess = new Process())
                        {
                            myProcess.StartInfo = star_info;
                            myProcess.Start();
                        }
                    }
                }
                else
                {
                    FailProcess("不合法");
                }
            }
            else
            {
                FailProcess("未安装");
            }
        }

        /// <summary>
        /// The reason is stored before invoking, so handlers can read it from _errorInfo; without a
        /// fail event nothing happens.
        /// </summary>
        private void FailProcess(string fail_info)
        {
            if (_hasFailEvent)
            {
                _errorInfo.Value = fail_info;
                _failAction?.Invoke();
            }
        }

        /// <summary>
        /// Accepts 2 or 4 parameters: the software ID and the minimize flag, then optionally a
        /// custom trigger ID and a '*'-prefixed BlueString variable for the reason. Logs and
        /// returns false on the first bad parameter.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2 && para_array.Length != 4)
            {
                UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应需要2个或者4个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            // A leading '*' names an existing BlueVar, which must be a BlueString, e.g. "*AppId"
            // uses the variable AppId.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _softwareID = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _softwareID.Value = para_array[0].Trim();
            }

            try
            {
                // After trimming, bool.Parse accepts "true" or "false" in any case; anything else
                // fails the parse.
                _minimize = bool.Parse(para_array[1].Trim());
            }
            catch
            {
                UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应传入参数格式错误： " + para_array[1] + "，应填true或者false！");
                return false;
            }

            if (para_array.Length == 4)
            {
                _hasFailEvent = true;
                // If the trigger's event already exists, it is attached now. If the trigger is
                // declared but not built yet, SetFailAction is queued to attach it later.
                // Otherwise parsing fails.
                System.Action action = BlueCustomTriggerManager.GetTriggerEvent(ProjectName, para_array[2]);
                if (action != null)
                {
                    _failAction += action;
                }
                else if (BlueCustomTriggerManager.ContainsCustomTrigger(ProjectName, para_array[2]))
                {
                    BlueCustomTriggerManager.AddDelayAction(ProjectName, para_array[2], SetFailAction);
                }
                else
                {
                    UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应传入的自定义触发ID无法在系统中找到：" + para_array[2] + "，请检查相关 CUSTOM|自定义 触发！");
                    return false;
                }

                // The fourth parameter has no literal form; only '*' followed by the name of an
                // existing BlueString variable is accepted.
                if (para_array[3].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                    {
                        try
                        {
                            _errorInfo = (BlueString)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                        }
                        catch
                        {
                            UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是BlueString类型！");
                            return false;
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("OPEN_EXE|打开exe 响应传入参数格式错误： " + para_array[3] + "，此处只能接收BlueString变量！");
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 判断系统时是否创建某软件ID
        /// </summary>
        /// <param name="software_id">软件ID</param>
        /// <returns></returns>
        private bool IsCreatedSoftwareID(string software_id)
        {
            // Returns true only when HKEY_CURRENT_USER\Software\<id> exists. The key is opened for
            // writing, and any exception while opening is logged and reported the same way as a
            // missing key.
            try
            {
                Microsoft.Win32.RegistryKey dmachine = Microsoft.Win32.Registry.CurrentUser;
                using (Microsoft.Win32.RegistryKey software_value = dmachine.OpenSubKey(@"Software\" + software_id, true))
                {
                    if (software_value != null)
                        return true;
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("软件打开失败，系统注册表HKEY_CURRENT_USER/Software中不存在该软件ID： " + software_id);
                return false;
            }
            UnityEngine.Debug.LogError("软件打开失败，系统注册表HKEY_CURRENT_USER/Software中不存在该软件ID： " + software_id);
            return false;
        }

        /// <summary>
        /// 解析软件ID注册表路径，获取软件路径，和exe名称
        /// </summary>
        /// <param name="software_id"></param>
        /// <param name="exe_name"></param>
        /// <param name="file_path"></param>
        /// <returns></returns>
        private bool GetFilePath(string software_id, out string exe_name, out string file_path)
        {
            // Reads the folder from the value "name" and the file from the value "exename". For
            // example, "C:\Apps" and "tool.exe" give file_path "C:\Apps\tool.exe" and exe_name
            // "tool", the last four characters being cut off as the extension. A missing key or
            // value throws inside the try and yields false with both outputs empty.
            try
            {
                Microsoft.Win32.RegistryKey machine_key = Microsoft.Win32.Registry.CurrentUser;
                using (Microsoft.Win32.RegistryKey software_value = machine_key.OpenSubKey(@"Software\" + software_id, true))
                {
                    string name_path = software_value.GetValue("name").ToString().Trim();
                    string temp_name = software_value.GetValue("exename").ToString().Trim();
                    exe_name = temp_name.Substring(0, temp_name.Length - 4);
                    file_path = name_path + "\\" + temp_name;
                    return true;
                }
            }
            catch
            {
                UnityEngine.Debug.LogWarning("软件打开失败，系统注册表HKEY_CURRENT_USER/Software/" + software_id + "中，不存在name和exename子项，注册表不合法");
                exe_name = string.Empty;
                file_path = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// 判断当前系统是否已经创建这个进程
        /// </summary>
        /// <param name="process_name"></param>
        /// <returns></returns>

        private bool IsCreatedProcess(string process_name)
        {
            // Treats the program as running when process_name equals a running process's name,
            // ignoring case; processes whose name access throws are skipped.
            Process[] Processes = Process.GetProcesses();
            foreach (Process item in Processes)
            {
                try
                {
                    if (string.Equals(item.ProcessName, process_name, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                catch
                {
                    continue;
                }
            }
            return false;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool CloseWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow(); //获取活动窗口的句柄

        /// <summary>
        /// Callback handed to BlueCustomTriggerManager.AddDelayAction; it adds the trigger's action
        /// to _failAction once that action is supplied.
        /// </summary>
        private void SetFailAction(System.Action action)
        {
            _failAction += action;
        }


    }
}
