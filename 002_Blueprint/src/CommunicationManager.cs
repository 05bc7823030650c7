/*
 * Receives text commands over UDP, acts on them in the scene, and answers position queries. Start
 * reads addresses and ports from a StreamingAssets text file, passes them to a
 * ProcessCommunication and starts its listener thread. Update then polls the static
 * _receiveMessage string that the listener fills. ProcessMessage dispatches on the first
 * character: A starts a teaching playback, B sets a variable, and C replies with an object's world
 * position. OnApplicationQuit stops the listener.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

public class CommunicationManager : MonoBehaviour
{
    private MotionManager st_motionManager;
    public int listenPort;        //本地监听端口
    public int remotePort;      //远端发送端口
    public string remoteIP;     //远端IP地址

    private ProcessCommunication _myProcessCommunication = new ProcessCommunication();

    /// <summary>
    /// Cache of objects already found by type C queries, keyed by name, so GameObject.Find runs
    /// only on the first query for each name.
    /// </summary>
    Dictionary<string, GameObject> OBJDic = new Dictionary<string, GameObject>();

    void Start()
    {
        st_motionManager = gameObject.GetComponent<MotionManager>();
        // ReadInfo must run before Initial so values from the file replace the Inspector values,
        // and Initial must run before StartServer, which binds to listenPort.
        ReadInfo();
        _myProcessCommunication.Initial(remoteIP, remotePort, listenPort);
        _myProcessCommunication.StartServer();
    }
    /// <summary>
    /// 读取本地ip和端口信息
    /// </summary>
    public void ReadInfo()
    {
        string _path = Application.streamingAssetsPath + "/通讯配置.txt";
        if (File.Exists(_path))
        {
            using (StreamReader sr = new StreamReader(_path, Encoding.Default))
            {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                // The key is the text before the first colon and the value is the text after it,
                // up to any second colon; a line without a colon matches no key, and a non-numeric
                // port makes int.Parse throw.
                string[] lineParts = line.Split(':');
                if (lineParts[0] == "远程IP")
                {
                    remoteIP = lineParts[1];
                }
                if (lineParts[0] == "远程通讯端口")
                {
                    remotePort = int.Parse(lineParts[1]);
                }
                if (lineParts[0] == "本地监听端口")
                {
                    listenPort = int.Parse(lineParts[1]);
                }
            }
            }
        }
        else
        {
            Debug.LogError(Application.streamingAssetsPath + "/通讯配置.txt文件不存在。");
        }
    }

    public void OnApplicationQuit()
    {
        Debug.Log("CommunicationManager OnApplicationQuit");
        _myProcessCommunication.StopServer();
    }


    void Update()
    {
        // The listener thread writes this static string, and clearing it after handling marks it
        // consumed, so only the latest message received between two frames is processed.
        if (ProcessCommunication._receiveMessage != string.Empty)
        {
            ProcessMessage(ProcessCommunication._receiveMessage);
            ProcessCommunication._receiveMessage = string.Empty;
        }
    }
    void OnGUI()
    {
    }
    /// <summary>
    /// 处理消息，依据协议解析结果而得
    /// </summary>
    /// <param name="message"></param>
    public void ProcessMessage(string message)
    {
        Debug.Log("CommunicationManager ProcessMessage:" + message);
        // The message needs at least two characters: the first selects the type and the last is
        // dropped, so "A2#" gives type "A" and content "2".
        string messageType = message.Substring(0, 1);
        string content = message.Substring(1, message.Length - 2);
        if (messageType == "A")
        {
            if (content == "1")
            {
                st_motionManager.st_FuncManager.st_Teaching.StartPlay("1");
            }
            else if (content == "2")
            {
                st_motionManager.st_FuncManager.st_Teaching.StartPlay("2");
            }
            else if (content == "3")
            {
                st_motionManager.st_FuncManager.st_Teaching.StartPlay("3");
            }
            else
            {
                Debug.LogError(message + "传递命令格式错误" + content + "----" + content.Length);
            }
        }
        else if (messageType == "B")
        {
            string[] contentArray = content.Split('|');
            // Exactly one '|' is accepted, e.g. "speed|5" splits into name "speed" and value "5".
            if (contentArray.Length == 2)
            {
                VariableManager.SetValue(contentArray[0], contentArray[1], false);
            }
            else
            {
                Debug.LogError(message + "传递参数格式错误" + content + "----" + content.Length);
            }
        }
        else if (messageType == "C")
        {
            string objName = content;
            GameObject obj;
            if (OBJDic.ContainsKey(objName))
            {
                obj = OBJDic[objName];
            }
            else
            {
                obj = GameObject.Find(objName);
            }
            if (obj != null)
            {
                Vector3 position = obj.transform.position;
                string strPosition = position.x + "," + position.y + "," + position.z;
                // The reply looks like "CCube|1,0.5,-2" for an object named Cube at (1, 0.5, -2).
                MySendMessage("C" + objName + "|" + strPosition);
                if (!OBJDic.ContainsKey(objName))
                {
                    OBJDic.Add(objName, obj);
                }

            }
            else
            {
                Debug.LogError(message + " 物体在场景中不存在" + content + "----" + content.Length);
            }
        }


    }
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="message"></param>
    void MySendMessage(string message)
    {
        _myProcessCommunication.SendMessage(message);
    }
}
