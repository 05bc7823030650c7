/*
 * Declares the entry points of the native CSerialPortDll library as static extern methods. Through
 * them, managed code can open a serial port, send Modbus read and write requests to a slave
 * station, copy received bytes out and close the port again. The class holds no state of its own,
 * and the port number passed to each call is the only link between calls. InitSerialPort and
 * StartSerialPortMonitoring must therefore succeed for a port before the read, write and copy
 * calls on that port are used.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// No CharSet is given, so DllImport marshals the char parity argument as a single ANSI byte. Every
/// IntPtr parameter is a raw pointer handed straight to native code, so the caller must point it at
/// unmanaged memory large enough for the call and keep that memory alive until the call returns.
/// The funNum values 0x05 and 0x0F named below are the Modbus function codes for writing a single
/// coil and writing multiple coils.
/// </summary>
public class PLCdll
{
    #region PLC数据共通命令
    /// <summary>
    /// 初始化ISerialPort
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "InitSerialPort")]
    public static extern bool InitSerialPort(int portnr, UInt32 baud, char parity, UInt32 databits, UInt32 stopbits, UInt32 dwCommEvents, UInt32 writebuffersize);
    /// <summary>
    /// 設定路径
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "SetStlfilePath")]
    public static extern int SetStlfilePath(IntPtr stlfilepath);
    /// <summary>
    /// 开始port监听
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "StartSerialPortMonitoring")]
    public static extern bool StartSerialPortMonitoring();
    /// <summary>
    /// 公共写数据用发送命令
    /// </summary>
    /// <param name="portnr">port号</param>
    /// <param name="funNum">0x05 or 0x0F</param>
    /// <param name="subsation">从机号</param>
    /// <param name="dataBuf">发送的数据到写Buf</param>
    [DllImport("CSerialPortDll", EntryPoint = "writeModBusPublic")]
    public static extern int writeModBusPublic(int portnr, int funNum, int subsation, IntPtr dataBuf, ref int crcVal);
    /// <summary>
    /// 公共读取用发送命令
    /// </summary>
    /// <param name="blockFlag">false 线圈读取 true 寄存器</param>
    [DllImport("CSerialPortDll", EntryPoint = "readModBusPublic")]
    public static extern int readModBusPublic(int portnr, int funNum, int substation, int blockFlag, IntPtr dataBuf, ref int crcVal);
    /// <summary>
    /// 关闭串口
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "CloseSerialPort")]
    public static extern bool CloseSerialPort(int portnr);
    #endregion

    #region 通用串口数据操作命令
    /// <summary>
    /// 复制从串行端口收到的数据到用户端的接收Buf
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "CopySerialPortData")]
    public static extern int CopySerialPortData(int portnr, IntPtr buf, int len);
    /// <summary>
    /// 获取端口收到的字节数
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "GetReadBufferCnt")]
    public static extern int GetReadBufferCnt(int portnr);
    /// <summary>
    /// 获取读取的总字节数
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "GetReadTotalCnt")]
    public static extern int GetReadTotalCnt(int portnr);
    /// <summary>
    /// 获取发送的总字节数
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "GetSendTotalCnt")]
    public static extern int GetSendTotalCnt(int portnr);
    /// <summary>
    /// 清所有计算
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "ClearSerialStatistics")]
    public static extern void ClearSerialStatistics(int portnr);
    /// <summary>
    /// 初始化写Buf
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "resetModBusWriteBufPublic")]
    public static extern int resetModBusWriteBufPublic(int portnr, int substation);
    /// <summary>
    /// 初始化读Buf
    /// </summary>
    [DllImport("CSerialPortDll", EntryPoint = "resetModBusReadBufPublic")]
    public static extern int resetModBusReadBufPublic(int portnr, int substation);
    #endregion
}
