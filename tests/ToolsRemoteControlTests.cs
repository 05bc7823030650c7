// UDP remote control job: CommunicationManager on the main object listens on the port of
// StreamingAssets/通讯配置.txt (which points the replies at this machine); a framed message (STX, the
// message, its end mark, CR) B sets a variable, C answers with an object's position, A plays a phase.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Motion.MotionPlatform;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsRemoteControlTests
    {
        /// <summary>
        /// Binds a UDP socket to loopback port 0 so the system hands out an unused port, reads that
        /// port back, and releases it when the client is disposed; nothing holds the port
        /// afterwards.
        /// </summary>
        static int FreePort()
        {
            using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)u.Client.LocalEndPoint).Port;
        }

        /// <summary>Sends the message until the condition holds (the listener starts on its own thread), running frames.</summary>
        static bool SendUntil(int port, string message, Func<bool> done)
        {
            // Frames the text as STX, message, ETX, CR in ASCII, so any non-ASCII character in a
            // message would be sent as '?'.
            byte[] data = Encoding.ASCII.GetBytes("\x02" + message + "\x03\r");
            using (UdpClient u = new UdpClient())
            {
                // At most 100 rounds of a 20 ms sleep plus one frame, about two seconds. The
                // datagram goes out on rounds 0, 10, …, 90 (ten sends), because anything sent
                // before the listener thread has bound is lost.
                for (int i = 0; i < 100; i++)
                {
                    if (i % 10 == 0) u.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));
                    Thread.Sleep(20);
                    Engine.Frames(1);
                    if (done()) return true;
                }
            }
            return false;
        }

        [Fact]
        public void Messages_SetAVariable_ReportAPosition_PlayAPhase()
        {
            Engine.Reset();
            FuncPara.currentMotion = MotionState.None;
            using (TempData data = new TempData())
            {
                // Two ports: listen is where the component receives, and remote is where peer
                // binds to catch its replies.
                int listen = FreePort(), remote = FreePort();
                // Written before SetActive(true), so the settings file is already in place when
                // the components on the main object start.
                System.IO.File.WriteAllLines(data.StreamingAssets + "/通讯配置.txt",
                    new[] { "远程IP:127.0.0.1", "远程通讯端口:" + remote, "本地监听端口:" + listen });
                Expression.impl.ExpressionManager.CreateVariable("speed", "int", 1);
                new GameObject("Valve").transform.position = new Vector3(1, 2.5f, -3);

                global::Roots.Cameras();
                GameObject main = new GameObject("MainScript");
                // Kept inactive while components are added, so all of them exist before any of
                // them wakes at SetActive(true).
                main.SetActive(false);
                main.AddComponent<MotionManager>();
                main.AddComponent<MotionCoroutine>();
                main.AddComponent<TeachWinow>();
                main.AddComponent<FunctionManager>();
                CommunicationManager com = main.AddComponent<CommunicationManager>();
                main.SetActive(true);
                // Bound to the remote port before any C message is sent, so the replies have a
                // socket to land in.
                using (UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, remote)))
                {
                    try
                    {
                        Engine.Frames(1);
                        // "Bspeed|5" gives the variable name and the new value split by '|'; the
                        // check converts because GetValue returns an object.
                        Assert.True(SendUntil(listen, "Bspeed|5", () => Convert.ToInt32(VariableManager.GetValue("speed")) == 5));

                        // With a 3000 ms timeout, Receive throws instead of blocking forever if a
                        // reply never comes.
                        peer.Client.ReceiveTimeout = 3000;
                        IPEndPoint from = null;
                        Assert.True(SendUntil(listen, "CValve", () => peer.Available > 0));
                        Assert.Equal("\x04" + "CValve|1,2.5,-3\r", Encoding.ASCII.GetString(peer.Receive(ref from)));
                        new GameObject("Pump").transform.position = Vector3.up;
                        // Called directly, without a socket, on text that ends with ETX but has no
                        // STX or CR.
                        com.ProcessMessage("CValve\x03");                          // two replies at once: each keeps its own text
                        com.ProcessMessage("CPump\x03");
                        string[] replies = { Encoding.ASCII.GetString(peer.Receive(ref from)), Encoding.ASCII.GetString(peer.Receive(ref from)) };
                        // Sorted so the assertion does not depend on which of the two datagrams
                        // arrived first.
                        Array.Sort(replies);
                        Assert.Equal(new[] { "\x04" + "CPump|0,1,0\r", "\x04" + "CValve|1,2.5,-3\r" }, replies);

                        Assert.True(SendUntil(listen, "A1", () => FuncPara.currentMotion == MotionState.Teaching));
                    }
                    finally
                    {
                        // In finally, so the component is shut down even when an assertion above
                        // throws.
                        com.OnApplicationQuit();
                    }
                }
            }
        }
    }
}
