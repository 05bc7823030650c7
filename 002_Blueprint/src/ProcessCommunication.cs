/*
 * Sends and receives short ASCII commands over UDP between this program and one remote peer.
 * ProcessCommunication stores the remote address and both ports from Initial. It forwards sends to
 * a CommunicationClient, which sends each message on a fresh thread and socket. It also drives a
 * CommunicationServer, whose thread polls a bound socket and publishes each accepted message
 * through the static _receiveMessage. Outgoing frames start with 0x04 and incoming ones must start
 * with 0x02; both end with 0x0D.
 */
using UnityEngine;
using System.Threading;

class ProcessCommunication
{
    public int listenPort;        //本地监听端口
    public int remotePort;      //远端发送端口
    public string remoteIP;     //远端IP地址

    public static string _myMessage = string.Empty;
    /// <summary>
    /// Written by the server thread and read and cleared elsewhere; a newer datagram replaces one
    /// that has not been read yet.
    /// </summary>
    public static string _receiveMessage = string.Empty;

    CommunicationClient _myClient = new CommunicationClient();
    CommunicationServer _myCommunicationServer = new CommunicationServer();

    public ProcessCommunication()
    {

    }
    /// <summary>
    /// 初始化方法
    /// </summary>
    /// <param name="ip">远端IP地址</param>
    /// <param name="tmpRemotePort"></param>
    /// <param name="tmpListenPort"></param>
    public void Initial(string ip, int tmpRemotePort, int tmpListenPort)
    {
        remoteIP = ip;
        remotePort = tmpRemotePort;
        listenPort = tmpListenPort;
    }
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="tmpContent"></param>
    public void SendMessage(string tmpContent)
    {
        // Uses the values stored by Initial, so Initial must be called first.
        _myClient.SendMesage(tmpContent, remoteIP, remotePort);
    }
    /// <summary>
    /// 启动服务器
    /// </summary>
    public void StartServer()
    {
        _myCommunicationServer.StartServer(listenPort);
    }
    /// <summary>
    /// 停止服务器
    /// </summary>
    public void StopServer()
    {
        _myCommunicationServer.StopServer();
    }
}
class CommunicationClient
{
    private Thread _myThread;
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="tmpContent">消息内容 </param>
    /// <param name="ip">IP地址</param>
    /// <param name="tmpRemotePort">端口号</param>
    public void SendMesage(string tmpContent, string ip, int tmpRemotePort)
    {
        ProcessCommunication._myMessage = tmpContent;
        // Each thread gets its own message and target, so a second send cannot overwrite them
        // before the first thread reads them.
        _myThread = new Thread(() => SendMsg(tmpContent, ip, tmpRemotePort));
        _myThread.Start();
    }
    /// <summary>
    /// 发送消息线程
    /// </summary>
    private void SendMsg(string welcome, string ip, int port)
    {
        try
        {
            byte[] data = new byte[1024];
            //远程主机
            System.Net.IPEndPoint ipepClient = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip), port);
            // A new UDP socket is created and closed for every message without a bind, so the
            // system picks the local source port each time.
            System.Net.Sockets.Socket cs = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            // ASCII encoding turns any non-ASCII character into '?'.
            byte[] messageData = System.Text.Encoding.ASCII.GetBytes(welcome);
            data = new byte[messageData.Length + 2];
            data[0] = 0x04;
            for (int i = 0; i < messageData.Length; i++)
            {
                data[i + 1] = messageData[i];
            }
            // Framing adds two bytes: "A1" is sent as 04 41 31 0D, four bytes in all.
            data[messageData.Length + 1] = 0x0D;
            cs.SendTo(data, data.Length, System.Net.Sockets.SocketFlags.None, ipepClient);
            cs.Close();
        }
        catch (System.ArgumentException e)//捕获异常
        {
            Debug.Log("argumentNullException: " + e.Message);
        }
        catch (System.Net.Sockets.SocketException e)//捕获套接字异常
        {
            Debug.Log("SocketException: " + e.Message);
        }
    }
}
class CommunicationServer
{
    Thread _myThread;
    System.Net.Sockets.Socket newsock;
    int port;
    /// <summary>
    /// Checked on each loop pass; StopServer clears it to end the receive loop, and the finally
    /// block then closes the socket.
    /// </summary>
    bool isCircle;       //是否循环等待接收
    public CommunicationServer()
    {

    }
    public void StartServer(int listenPort)
    {
        port = listenPort;
        isCircle = true;
        _myThread = new Thread(new ThreadStart(StartServerThread));
        _myThread.Start();
    }
    /// <summary>
    /// 启动监听服务器线程，使用轮询接收方式，接收完成后根据协议解析客户端发送的命令
    /// </summary>
    private void StartServerThread()
    {
        try
        {
            byte[] data = new byte[1024];
            System.Net.IPEndPoint ipep = new System.Net.IPEndPoint(System.Net.IPAddress.Any, port);//监听本地地址
            newsock = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            // ReuseAddress is set before Bind so the port can be bound even if another socket
            // already holds it.
            newsock.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.ReuseAddress, true);
            newsock.Bind(ipep);//绑定套接字
            System.Net.IPEndPoint sender = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            // ReceiveFrom overwrites this with each sender's address; replies ignore it and go to
            // the configured remote IP.
            System.Net.EndPoint Remote = (System.Net.EndPoint)(sender);
            Debug.Log("StartServerThread");
            while (isCircle)
            {
                try
                {
                    // Polling Available keeps ReceiveFrom from blocking, so the loop can notice
                    // isCircle turning false; while nothing is waiting the loop repeats without
                    // pausing.
                    if (newsock.Available == 0)//没有可用数据
                    {
                        continue;
                    }
                    int recv = newsock.ReceiveFrom(data, ref Remote);
                    // Only datagrams framed by 0x02 and 0x0D are kept: bytes 02 41 31 0D give recv
                    // 4 and the string "A1", and other datagrams are dropped silently. A
                    // zero-length datagram makes the index -1, which the inner catch logs.
                    if (data[0] == 0x02 && data[recv - 1] == 0x0D)
                    {
                        ProcessCommunication._receiveMessage = System.Text.Encoding.ASCII.GetString(data, 1, recv - 2);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log("StartServerThread Exception:" + ex.Message);
                }
            }
            Debug.Log("newsock Close 1");
        }
        catch (System.Exception ex)
        {
            Debug.Log("StartServer Exception: " + ex.Message + "," + port);
        }
        finally
        {
            if (newsock != null)//关闭socket对象
            {
                newsock.Close();
                Debug.Log("newsock Close 2");
            }
            newsock = null;
            Debug.Log("newsock Close finally");
        }
    }
    /// <summary>
    /// 停止服务器
    /// </summary>
    public void StopServer()
    {
        try
        {
            // Only clears the flag and returns at once; the server thread closes the socket when
            // it leaves its loop.
            isCircle = false;
            Debug.Log("StopServer");
        }
        catch (System.Exception ex)
        {
            Debug.Log("StopServer Exception:" + ex.Message);
        }
    }
}
