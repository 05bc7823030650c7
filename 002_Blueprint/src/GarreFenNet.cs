/*
 * Reads start_info.txt from the folder above the data folder and decrypts it. A file whose content
 * does not yet start with the ClientStart prefix is accepted, and its web paths and student fields
 * are parsed into GarreFenParams. Start then rewrites the file with the prefix, so a second launch
 * from the same file is rejected. After acceptance, each frame starts the case once and polls a
 * per-software text file whose first field can switch the task. A raised upload flag opens the
 * quit window two seconds later, and quitting deletes the per-software file.
 */
using System;
using Blueprint.framework.impl;
using System.IO;
using UnityEngine;
using Motion.MotionPlatform;

public class GarreFenNet : MonoBehaviour {
    /// <summary>
    /// Marker written in front of the content once the file has been used; content that already
    /// starts with it counts as a consumed launch file.
    /// </summary>
    private const string Prefix = "ClientStart";
	bool hasLoaded;
    bool hasConfirm;
    string pathRoot = string.Empty;
    /// <summary>
    /// When true, the launch file is read and written through aesEncryption with a fixed key and
    /// IV; when false, it is plain text.
    /// </summary>
    bool encryption = true;
    string fileContent = string.Empty;
    AESEncryption aesEncryption = new AESEncryption();
    public bool HasConfirm { get { return hasConfirm; } }
	void Start ()
	{
		var fm = this.GetComponent<FunctionManager> ();
		// A missing FunctionManager is only logged, and the null result is still passed to
		// Intermediate.Init.
		if (fm == null) {
			Debug.LogError ("携带XueBeiNet.cs脚本的物体，必须同时存在FunctionManager.cs，"+this.name+"不存在FunctionManager.cs");
		}
		Intermediate.Init (fm);
        if (!hasConfirm) {
            IDParser idparser = new IDParser();
            // SoftwareID must be set before Confirm, because Confirm builds StartInfPath from it.
            EncryptionManager.SoftwareID = idparser.ReadProjectID(MotionPlatformData.projectName);
            Confirm();        
        }
        if (GarreFenParams.IsSuccess)
        {
            Intermediate.FillStudentInfo();
            gameObject.AddComponent<VisibleInfo>();
        }
        // Runs after Confirm so the content it read can be marked as used; content that is already
        // marked is left untouched.
        StartInfoQuit();
	}	

	void Update ()
	{
        if (GarreFenParams.IsSuccess) {
            // hasLoaded makes StartCase run once per task; ReadTaskID clears it on a task change,
            // so the new case starts on the next frame.
            if (!hasLoaded)
            {
                Intermediate.StartCase();
                hasLoaded = true;
            }
            ReadTaskID();       
        }
        if (Intermediate.UpResult) {
            Intermediate.UpResult = false;
            // After two seconds, change sets Intermediate.Change, which makes OnGUI show the quit
            // window.
            Invoke("change", 2);
        }
    }
    private string[] GetRegedit()
    {
        string[] re = new string[2];

        // Drops the last path segment, e.g. "D:/Sim/App_Data" gives "D:/Sim/" after the replace
        // and "D:/Sim" after the last character is cut.
        string[] temp = Application.dataPath.Split('/', '\\');
        re[0] = Application.dataPath.Replace(temp[temp.Length - 1], string.Empty);
        re[0] = re[0].Substring(0, re[0].Length - 1);
        re[1] = re[0] + "\\START.exe";
        return re;
    }
    public bool Confirm()
    {
        hasConfirm = true;
        bool IsDecoding = false;
        string[] rere = GetRegedit();
        pathRoot = rere[0];
        // The per-software file pathRoot/SoftwareID.txt is the one ReadTaskID polls and
        // OnApplicationQuit deletes; it is separate from start_info.txt.
        GarreFenParams.StartInfPath = pathRoot + "/" + EncryptionManager.SoftwareID + ".txt";
        string tmpPath = pathRoot + "/start_info.txt";
        if (File.Exists(tmpPath))
        {
            fileContent = File.ReadAllText(tmpPath);
            if (encryption)
            {
                fileContent = aesEncryption.DecryptRSA(fileContent, Convert.FromBase64String("AES_KEY_BASE64_PLACEHOLDER"), Convert.FromBase64String("AES_IV_BASE64_PLACEHOLDER"));
            }
            // Prefixed content was consumed by an earlier run, so this launch is refused.
            if (fileContent.StartsWith(Prefix))
            {
                Debug.Log("startwith");
                GarreFenParams.IsSuccess = false;
            }
            else
            {
                Debug.Log("Notstartwith");
                GarreFenParams.IsSuccess = true;
            }
        }
        else
        {
            Debug.Log("notExit:"+ tmpPath);
            GarreFenParams.IsSuccess = false;
        }
        if (GarreFenParams.IsSuccess)
        {
            ReadWebPath(fileContent);
            string[] arg = GetDetail(fileContent, out IsDecoding);
            SplitSetupCode(arg);
        }
        return IsDecoding;
    }
    private string[] GetDetail(string cmd, out bool IsDecoding)
    {
        // Splitting on both separators gives alternating keys and values, e.g.
        // "username=S1&ID=7&Task=3" becomes ["username","S1","ID","7","Task","3"].
        string[] setup_info = cmd.Split('&', '=');
        IsDecoding = false;
        for (int i = 0; i < setup_info.Length; i++)
        {
            // The key match ignores case, and the length check keeps i + 1 inside the array.
            if ((setup_info[i].ToLower() == "authentication") && (setup_info.Length > i + 1) && (setup_info[i + 1] == "1"))
                IsDecoding = true;
        }
        return setup_info;
    }
    /// <summary>
    /// study info
    /// </summary>
    /// <param name="info"></param>
    private void SplitSetupCode(string[] info)
    {
        // Fewer than 10 tokens, i.e. fewer than five key=value pairs, is treated as a malformed
        // launch code.
        if (info.Length >= 10)
        {
            try
            {
                for (int i = 0; i < info.Length; i++)
                {
                    // username is matched by Contains and the other keys by exact equality; each
                    // match skips its value by advancing i.
                    if (info[i].Contains("username"))
                    {
                        GarreFenParams.INTRODUCE_INDEX[0] = "username";
                        GarreFenParams.STU_NAME = info[i + 1];
                        i++;
                    }
                    else if (info[i] == "ID")
                    {
                        GarreFenParams.INTRODUCE_INDEX[1] = info[i];
                        GarreFenParams.STU_ID = info[i + 1];
                        i++;
                    }
                    else if (info[i] == "Task")
                    {
                        GarreFenParams.INTRODUCE_INDEX[2] = info[i];
                        GarreFenParams.STU_TASK = info[i + 1];
                        i++;
                    }
                    else if (info[i] == "ResourceID")
                    {
                        GarreFenParams.ResourceID = info[i + 1];
                        i++;
                    }
                    else if (info[i] == "customId")
                    {
                        // A value such as "3:A.4:B" maps task "3" to "A" and task "4" to "B"; the
                        // full-width colon also separates. A repeated task or a part without a
                        // colon throws into the catch below, so later fields stay unread.
                        string[] temp = info[i + 1].Split('.');
                        for (var j = 0; j < temp.Length; j++)
                        {
                            string[] temp2 = temp[j].Split(':', '：');
                            GarreFenParams.TASK_CUSTOMID.Add(temp2[0], temp2[1]);
                        }
                        i++;
                    }
                    else if (info[i].Contains("URL"))
                    {
                        // Parsing stops at the first URL token, because the addresses are taken by
                        // ReadWebPath.
                        break;
                    }
                }
                // Picks the custom ID for the current task; a task missing from the map throws and
                // is logged by the catch.
                GarreFenParams.CUSTOMID = GarreFenParams.TASK_CUSTOMID[GarreFenParams.STU_TASK];
            }
            catch
            {
                Debug.LogError("启动代码格式错误");
            }
        }
        else
        {
            Debug.LogError("启动代码格式错误");
        }
    }
    private void ReadWebPath(string content)
    {
        string[] cmd = fileContent.Split('&');
        for (int i = 0; i < cmd.Length; i++)
        {
            // "URL=x" sets PathWeb to "x" by cutting four characters, and "URL1=y" sets FileWeb to
            // "y" by cutting five; URL2 entries are ignored.
            if ((cmd[i].StartsWith("URL")) && (!cmd[i].StartsWith("URL1")) && (!cmd[i].StartsWith("URL2")))
                GarreFenParams.PathWeb = cmd[i].Substring(4);
            else if (cmd[i].StartsWith("URL1"))
                GarreFenParams.FileWeb = cmd[i].Substring(5);
        }
    }
    public void StartInfoQuit()
    {
        string filepath = pathRoot + @"\start_info.txt";
        if (File.Exists(filepath))
        {
            // 如果已经存在前缀，就不需要再重复添加
            if (fileContent.StartsWith(Prefix))
            {
                return;
            }
            // FileMode.Create truncates the file, so it is replaced by the prefix, a dash and the
            // old content, e.g. "ClientStart-username=S1...", encrypted when encryption is on.
            FileStream fs = new FileStream(filepath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            if (encryption)
            {
                fileContent = aesEncryption.EncryptRSA(Prefix + "-" + fileContent, Convert.FromBase64String("AES_KEY_BASE64_PLACEHOLDER"), Convert.FromBase64String("AES_IV_BASE64_PLACEHOLDER"));
                sw.Write(fileContent);
            }
            else
            {
                sw.Write(Prefix + "-" + fileContent);
            }
            sw.Flush();
            //关闭流
            sw.Close();
            fs.Close();
        }
    }
    Rect inputRect = new Rect(100, 300, 320, 230);
    void OnGUI()
    {
        if (Intermediate.Change)
        {
            // The menu skin's window style is swapped in for this one window and then restored
            // again.
            GUIStyle oldWindow = GUI.skin.window;
            GUI.skin.window = FuncPara.skin_hiMenu.window;
            inputRect = GUI.Window(12, inputRect, Intermediate.QuitWindow, string.Empty);
            GUI.BringWindowToFront(12);
            GUI.skin.window = oldWindow;
        }
    }
    /// <summary>
    /// start.exe启动方式运行软件，关闭主软件删除启动文件
    /// </summary>
    void OnApplicationQuit()
    {
        // Only the per-software task file is removed here; start_info.txt stays in place, marked
        // as used.
        if (File.Exists(GarreFenParams.StartInfPath))
            File.Delete(GarreFenParams.StartInfPath);
    }
    private static GUI.WindowFunction us;
    /// <summary>
    /// 通过关闭第一个程序，第二个程序启动的方式启动主程序,通过更改启动文件
    /// 来修改实验名称调用启动实验
    /// </summary>
    private void ReadTaskID()
    {
        if (File.Exists(GarreFenParams.StartInfPath))
        {
            string content = File.ReadAllText(GarreFenParams.StartInfPath).Trim();
            // Only the first comma-separated field is used, as the task ID.
            string[] temp = content.Split(',');
            // A new task is switched in, AboutExam is called, the custom ID is reloaded, and
            // hasLoaded is cleared so that Update starts the new case.
            if (temp[0] != GarreFenParams.STU_TASK)
            {
                GarreFenParams.STU_TASK = temp[0];
                Intermediate.AboutExam();
                hasLoaded = false;
                try
                {
                    GarreFenParams.CUSTOMID = GarreFenParams.TASK_CUSTOMID[GarreFenParams.STU_TASK];
                }
                catch
                {
                    Debug.LogError("启动代码格式错误");
                }
            }
        }
    }
    private void change()
    {
        Intermediate.Change = true;
    }

}
