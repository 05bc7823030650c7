/*
 * Decides, once per app domain, whether the framework may run in the editor. It builds a
 * fingerprint from machine and system details, hashes it twice with MD5 and fixed salts, and
 * compares the result with the value recovered from Blueprint_Key.txt in the Assets data folder.
 * The static constructor runs the check on first access to the class, and IsAllow then returns the
 * cached result. Changing the key file therefore has no effect until the domain reloads. Only
 * FrameworkInitializer reads IsAllow, and only in the editor.
 */
using System;
using Blueprint.Data;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Net.NetworkInformation;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// 框架工具，现在可以进行解密
    /// </summary>
    public class FrameworkTools
    {
        /// <summary>
        /// 是否解密成功
        /// </summary>
        private static bool _isAllow = false;
        /// <summary>
        /// 是否解密成功
        /// </summary>
        public static bool IsAllow
        {
            // Returns the value computed by Init during static construction and never recomputes
            // it.
            get { return _isAllow; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        static FrameworkTools()
        {
            Init();
        }

        /// <summary>
        /// 解密检查表格，框架是否能工作取决于他
        /// </summary>
        private static void Init()
        {
            // Without the key file, the check fails at once and no hashing is done.
            if (!File.Exists(Application.dataPath + "/Blueprint_Key.txt"))
            {
                _isAllow = false;
                Debug.LogError("2代平台（Blueprint）被加密，请检查解密文件是否正确，路径：" + Application.dataPath + "/Blueprint_Key.txt，该解密文件不存在！");
                return;
            }

            //解密用的密钥
            string myPublicKey = "RSA_KEY_XML_PLACEHOLDER";

            //获取网卡的物理地址
            string a = GetA();
            //拼接设备信息
            string machine = a + "&" + SystemInfo.systemMemorySize + "&" + SystemInfo.deviceType + "&" + SystemInfo.processorType + "&" + SystemInfo.processorCount;
            //拼接系统信息
            string machineSoftware = SystemInfo.deviceName + "&" + SystemInfo.operatingSystem;
            //固定一个salt值
            string salt = "SALT_PLACEHOLDER";
            //验证工作就是在这里，用md5做加密，因为md5是不可逆的
            MD5 old = MD5.Create();
            //得到第一次加密后的结果，往后再进行一次加密
            string input = GetMd5Hash(old, machine + "&" + machineSoftware + "+" + salt);
            //再固定一个salt值
            string deblockingSalt = "DEBLOCKING_SALT_PLACEHOLDER";
            //进行第二次加密，此时得到input已经被我两次salt加密更新，作为最终结果
            input = GetMd5Hash(old, input + deblockingSalt);
            //读取Blueprint_Key.txt，里面是加密后的结果，通过密钥解密后与input比较
            FileStream file = new FileStream(Application.dataPath + "/Blueprint_Key.txt", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(file);
            // Only the first line of the file is used, with surrounding whitespace trimmed.
            string hash = sr.ReadLine().Trim();
            sr.Close();
            file.Close();
            //新建解密对象
            Blueprint.Data.RSACryptography rsa = new Blueprint.Data.RSACryptography();
            //尝试解密，结果如果是乱码说明密钥不匹配
            string result = rsa.RSADecrypt(myPublicKey, hash);
            // The comparison ignores case, so uppercase hex recovered from the file still matches
            // the lowercase digest.
            StringComparer sc = StringComparer.OrdinalIgnoreCase;
            if (sc.Compare(result, input) == 0)
            {
                _isAllow = true;
            }
            else
            {
                _isAllow = false;
            }
        }

        /// <summary>
        /// md5获取器，输入一个任意字符串，输出一个固定长度32位的MD5哈希值
        /// </summary>
        private static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // The input is hashed as UTF-8. MD5 yields 16 bytes, and "x2" turns each into two
            // lowercase hex digits, giving 32 characters.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }

        /// <summary>
        /// Verify a hash against a string.
        /// </summary>
        private static bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
        {
            // This hashes the input the same way and compares it with the given hash, ignoring
            // case.
            string hashOfInput = GetMd5Hash(md5Hash, input);
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;
            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取网卡物理地址
        /// </summary>
        private static string GetA()
        {  
            try
            {
                // Returns the physical address of the first adapter that meets all three
                // conditions. Its Windows registry Connection key must exist, its PnpInstanceID
                // must start with "PCI", and its MediaSubType must not be 2.
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in interfaces)
                {
                    string regPath = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + ni.Id + "\\Connection";
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath, false);
                    if (key != null)
                    {
                        string pnpInstanceID = key.GetValue("PnpInstanceID", "").ToString();
                        // "Length > 3" keeps Substring(0, 3) in range, but an ID of exactly "PCI"
                        // is rejected.
                        if (pnpInstanceID.Length > 3 && pnpInstanceID.Substring(0, 3) == "PCI")
                        {
                            int mediaSubType = Convert.ToInt32(key.GetValue("MediaSubType", 0));
                            if (mediaSubType != 2) 
                            {
                                // PhysicalAddress.ToString gives uppercase hex with no separators,
                                // so the adapter order decides the fingerprint whenever several
                                // adapters qualify.
                                return ni.GetPhysicalAddress().ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including missing registry access, is logged, and the method falls
                // through to "unknow".
                Debug.LogError("获取网卡信息失败，请确认本地连接没有被禁用，若设置正常，请重启一遍Unity！");
                Debug.LogError("错误信息：" + e.Message);
            }
            return "unknow";
        }
    }
}
