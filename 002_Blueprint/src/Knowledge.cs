/*
 * Reads a comma-separated topic-to-path file into pathDic once at Start; OpenKnowledge then looks
 * up a topic, writes its path into an ini file through the Win32 profile API and launches the
 * program named by a registry uninstall entry. Unknown topics do nothing.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using UnityEngine;
using Motion.MotionPlatform;

public class Knowledge : MonoBehaviour
{
    private Dictionary<string, string> pathDic = new Dictionary<string, string>();
    RegistryKey software;

    /// <summary>
    /// Takes the value as raw bytes so the caller controls its encoding instead of relying on
    /// string marshalling.
    /// </summary>
    [DllImport("kernel32")]
    private static extern long WritePrivateProfileString(string section, string key, byte[] val, string filePath);

    void Start()
    {
        PathRead();
    }

    //可视化知识点配置文件读取
    void PathRead()
    {
        // When this file is missing pathDic stays empty and every OpenKnowledge call returns at
        // once.
        string path = Application.dataPath + @"/Resources/_Sketch/" + MotionPlatformData.projectName + @"/_知识查看/KnowledgeConfig.ini";
        if (File.Exists(path))
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(fs))
            {
            string line = sr.ReadLine();

            while (line != null)
            {
                string[] strs = line.Split(',');
                // A line needs exactly two fields, so a path containing a comma is rejected with a
                // warning, and a repeated topic makes Add throw.
                if (strs.Length == 2)
                {
                    pathDic.Add(strs[0], strs[1]);
                }
                else
                {
                    Debug.LogWarning(line + ", 该行有错误！");
                }
                line = sr.ReadLine();
            }
            sr.Close();
            }
        }
    }

    //打开知识点文件
    public void OpenKnowledge(string knowledge_name)
    {
        if (!pathDic.ContainsKey(knowledge_name)) {
            return;
        }
        string path = pathDic[knowledge_name];
        // Encoded as GB2312 bytes, then stored under section "virtools", key "PARTDIR".
        byte[] newbyte = Encoding.GetEncoding("GB2312").GetBytes(path + "\0");
        WritePrivateProfileString("virtools", "PARTDIR", newbyte, "C:\\temp1.ini");
        ///////获取程序地址
        RegistryKey currentUser = Registry.LocalMachine;
        software = currentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\CAX立体词典学习软件", false);
        if (software == null) {
            return;
        }
        // DisplayIcon holds the executable path that Application.OpenURL launches.
        string softdir = software.GetValue("DisplayIcon").ToString();
        Application.OpenURL(softdir);
    }
}
