/*
 * Decides once, from a static constructor, whether the platform is licensed for this machine, and
 * exposes the answer through IsAllow. Init builds a fingerprint of the machine from a network
 * adapter's physical address and SystemInfo values. It hashes that fingerprint with MD5 twice,
 * using two salts, and compares the result case-insensitively with the RSA-decrypted first line of
 * Sketch_Key.txt in the data folder. A missing key file or any mismatch leaves IsAllow false.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using Blueprint.Data;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// Motion平台的工具类
	/// </summary>
	public class Motion_Tools
	{
		/// <summary>
		/// Set only by Init; it stays false unless the decrypted key matches the hash.
		/// </summary>
		private static bool _isAllow;
        public static bool IsAllow
        {
            get
            {
                return _isAllow;
            }
        }

		/// <summary>
		/// Runs before the first use of any member, so IsAllow is always computed before it is
		/// read.
		/// </summary>
		static Motion_Tools()
		{
			Init(true);
		}
		
		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="need_deblocking">
		/// 是否需要解锁
		/// </param>
		private static void Init(bool need_deblocking) {
			
			// With need_deblocking false nothing is checked and _isAllow keeps its default of
			// false.
			if (need_deblocking) 
			{
				// 要解密的文件放在项目数据目录下面，文件名为Sketch_Key.txt。
				if (File.Exists (Application.dataPath + "/Sketch_Key.txt")) 
				{
					string rsaKeyStr = "<RSA_PRIVATE_KEY_XML_PLACEHOLDER>";
					
					string A_value = GetA();
					string check_str = A_value + "&" + SystemInfo.systemMemorySize + "&" + SystemInfo.deviceType + "&" + SystemInfo.processorType + "&" + SystemInfo.processorCount;
					string machine_info = SystemInfo.deviceName + "&" + SystemInfo.operatingSystem;
					string _SALT = "<EDITOR_SALT_PLACEHOLDER>";
					MD5 md5Hash = MD5.Create();
					// The fingerprint fields are joined with '&' and the salt with '+'. The second
					// MD5 runs over the first hash's hex text with the second salt appended.
					string hash = GetMd5Hash(md5Hash, check_str + "&" + machine_info + "+" + _SALT);
					string _DeblockingSALT = "<DEBLOCKING_SALT_PLACEHOLDER>";
					hash = GetMd5Hash(md5Hash, hash + _DeblockingSALT);

                    // 取得解密文件
					FileStream _fs = new FileStream(Application.dataPath + "/Sketch_Key.txt", FileMode.Open, FileAccess.Read);
					StreamReader reader = new StreamReader(_fs);
					// Only the first line of the key file is used, trimmed. The reader and stream
					// are closed before decryption.
					string miwen = (reader.ReadLine()).Trim();
					reader.Close();					
					_fs.Close();
					
					RSACryptography rsa = new RSACryptography();					
					string result_str = rsa.RSADecrypt(rsaKeyStr,miwen);			
					
					StringComparer comparer = StringComparer.OrdinalIgnoreCase;
					// Hex case is ignored, so an uppercase decrypted hash still matches the
					// lowercase output of GetMd5Hash.
					if (0 == comparer.Compare(result_str, hash)) 
					{
						_isAllow = true;
					} 
					else
					{
						_isAllow = false;
					}
				} 
				else 
				{
					_isAllow = false;
					Debug.LogError(Application.dataPath + "/Sketch_Key.txt，该解密文件不存在！");
				}
			}
		}
		
		/// <summary>
		/// 获取MD5的哈希值
		/// </summary>
		/// <param name="md5Hash">
		/// MD5的哈希值.
		/// </param>
		/// <param name="input">
		/// 输入字符.
		/// </param>
		/// <returns>
		/// 返回MD5的哈希值.
		/// </returns>
		private static string GetMd5Hash (MD5 md5Hash, string input)
		{
			
			// 将输入字符串转换为字节数组并计算哈希数据
			byte[] data = md5Hash.ComputeHash (System.Text.Encoding.UTF8.GetBytes (input));
			
			// 创建一个 Stringbuilder 来收集字节并创建字符串
			System.Text.StringBuilder sBuilder = new System.Text.StringBuilder ();
			
			// 循环遍历哈希数据的每一个字节并格式化为十六进制字符串
			for (int i = 0; i < data.Length; i ++)
			{
				// "x2" writes each byte as two lowercase hex digits, so an MD5 hash always yields
				// 32 characters.
				sBuilder.Append (data [i].ToString ("x2"));
			}
			
			// 返回十六进制字符串
			return sBuilder.ToString ();
		}
		
		/// <summary>
		/// 验证MD5的哈希值
		/// </summary>
		/// <param name="md5Hash">
		/// MD5的哈希值.
		/// </param>
		/// <param name="input">
		/// 输入字符.
		/// </param>
		/// <param name="hash">
		/// Hash.
		/// </param>
		private static bool VerifyMd5Hash (MD5 md5Hash, string input, string hash)
		{
			
			// 对该输入进行哈希运算
			string hashOfInput = GetMd5Hash (md5Hash, input);
			
			// 创建 StringComparer 的一个实例来比较哈希码
			StringComparer comparer = StringComparer.OrdinalIgnoreCase;
			if (0 == comparer.Compare (hashOfInput, hash)) 
			{
				return true;
			} 
			else 
			{
				return false;
			}
		}
		
		/// <summary>
		/// 取得网卡地址信息
		/// </summary>
		/// <returns>
		/// 网卡地址信息.
		/// </returns>
		private static string GetA ()
		{
			NetworkInterface[] _nics = NetworkInterface.GetAllNetworkInterfaces ();
			foreach (NetworkInterface _m_interface in _nics) 
			{
				string _m_A_locationPath = @"SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\" + _m_interface.Id + @"\Connection";
				RegistryKey _m_A_locationkey = Registry.LocalMachine.OpenSubKey (_m_A_locationPath, false);
				if (_m_A_locationkey != null) 
				{
					string _m_A_PnpInstanceID = _m_A_locationkey.GetValue ("PnpInstanceID", "").ToString ();
					// The adapter taken is the first, in GetAllNetworkInterfaces order, whose
					// registry Connection key has a PnpInstanceID starting with "PCI" and a
					// MediaSubType other than 2.
					if (_m_A_PnpInstanceID.Length > 3 && _m_A_PnpInstanceID.Substring (0, 3) == "PCI" && Convert.ToInt32 (_m_A_locationkey.GetValue ("MediaSubType", 0)) != 2) 
					{
						return _m_interface.GetPhysicalAddress ().ToString ();
					}
				}
			}
			// When no adapter qualifies, the fingerprint uses this fixed text, so every such
			// machine gets the same value in that part.
			return "unknow";
		}
	}
}
