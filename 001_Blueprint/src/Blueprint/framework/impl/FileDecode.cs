/*
 * Checks this installation's authorisation by matching two secrets: an RSA-encrypted value in the
 * current user's registry, and the output of a helper program under StreamingAssets.
 * IsFileIdentitySuccess reads and decrypts the registry value, then starts the helper with the
 * software name and company ID. It blocks until a background thread sees the result file or about
 * ten seconds pass, then decrypts that file. It returns FileDecoding only when that text starts
 * with the registry value; every other path gives Fail.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Blueprint.Data;
using Microsoft.Win32;
using UnityEngine;
using EventWaitHandle = System.Threading.EventWaitHandle;

namespace Blueprint.framework.impl
{
    //这个版本不再使用加密狗，使用密钥文件进行验证
    public class FileDecode
    {
        //解密软件路径 config_n
        private string _decodePath = @"C:\SoftwareDecode.exe";
        //解密完成后，验证信息的输出文件路径 result_n
        private string _resultPath = "C:\\result.txt";
        //注册表的根目录  config_b
        private string _r = "MelriVan";

        //客户端存储的注册表解密私钥 l.config
        //用于文件解密，判断客户端的授权状态
        private string _prk = "YOUR_RSA_PRIVATE_KEY_XML";

        //解密软件输出的验证data公钥，用于验证data的加密内容是否正确 config_p
        private string _prk2 = "YOUR_RSA_VERIFY_KEY_XML";

        /// <summary>
        /// Shared by the registry read and the result check; both use RSA decryption, each with its
        /// own key.
        /// </summary>
        private RSACryptography _rsaDemo = new RSACryptography();

        //信号灯
        private AutoResetEvent aEvent = new AutoResetEvent(false);

        public DecodingFlag IsFileIdentitySuccess()
        {
            // The helper's decrypted output must start with this value; "null" is the marker
            // RegeditRead returns for every failure.
            string security_content = RegeditRead(EncryptionData.SoftwareName);
            if (security_content == "null")
            {
                return DecodingFlag.Fail;
            }

            _decodePath = Application.streamingAssetsPath + "/Public/App/DecryptApp.exe";
            _resultPath = Application.streamingAssetsPath + "/Public/App/result_n.txt";

            if (File.Exists(_decodePath))
            {
                File.Delete(_resultPath); //先删除result文件，防止之前的遗留文件，干扰判断

                Process p = new Process();
                p.StartInfo.FileName = _decodePath;
                // The two values are passed as space-separated arguments, so neither can contain a
                // space without being split.
                p.StartInfo.Arguments = EncryptionData.SoftwareName + " " + EncryptionData.CompanyID;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.Start();

                Thread td1 = new Thread(CheckFileThread);
                td1.Start();
                // Blocks the calling thread until CheckFileThread signals, which happens once the
                // file appears or about ten seconds have passed.
                aEvent.WaitOne();


                if (File.Exists(_resultPath))
                {
                    string content = File.ReadAllText(_resultPath);
                    try
                    {
                        content = _rsaDemo.RSADecrypt(_prk2, content);
                    }
                    catch
                    {
                        content = "null";
                    }

                    try
                    {
                        File.Delete(_resultPath);
                    }
                    catch
                    {
                    }


                    // Success requires the decrypted result to begin with the registry value; a
                    // result file still missing after the wait falls through to Fail below.
                    if (content.StartsWith(security_content))
                    {
                        return DecodingFlag.FileDecoding;
                    }
                    else
                    {
                        return DecodingFlag.Fail;
                    }
                }
            }

            return DecodingFlag.Fail;
        }

        private string RegeditRead(string project_name)
        {
            //注册表的项目名称
            string info = "";
            // Builds the registry subkey name by reversing the project name, so "Demo" is looked
            // up as "omeD".
            for (int i = project_name.Length - 1; i >= 0; i--)
            {
                info += project_name[i];
            }

            try
            {
                RegistryKey hklm = Registry.CurrentUser;
                RegistryKey software = hklm.OpenSubKey("Software" + "\\" + _r + "\\" + info, true);
                if (software == null)
                {
                    return "null";
                }

                // A missing Security value reads as "null" and returns before any decryption.
                string content_save = software.GetValue("Security", "null").ToString();
                if (content_save == "null")
                {
                    return content_save;
                }

                string content = "null";
                try
                {
                    content = _rsaDemo.RSADecrypt(_prk, content_save);
                }
                catch
                {
                }

                software.Close();
                hklm.Close();

                return content;
            }
            catch
            {
                // Registry access errors are logged and also end as "null".
                UnityEngine.Debug.LogError("文本解密读取失败！");
            }

            return "null";
        }

        /// <summary>
        /// Polls for the result file every 10 ms on its own thread; flag counts nominal
        /// milliseconds, so it gives up after about 1000 passes. Because Sleep can overshoot, the
        /// real wait can run somewhat past ten seconds.
        /// </summary>
        private void CheckFileThread()
        {
            int flag = 0;
            while (true)
            {
                if (File.Exists(_resultPath))
                {
                    break;
                }

                //理论上应该不会超时10秒，但是判断超过10秒就直接跳出
                Thread.Sleep(10);
                flag += 10;
                if (flag > 1000 * 10)
                {
                    break;
                }
            }

            Thread.Sleep(20); //延迟20毫秒

            // AutoResetEvent releases the single waiter and resets itself, so the next
            // IsFileIdentitySuccess call waits again.
            aEvent.Set();
        }
    }
}
