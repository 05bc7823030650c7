/*
 * Loads an RSA-encrypted ID file from streaming assets and builds per-project ID and permission
 * tables from it. It also decrypts two AES-encrypted resources into MotionPlatformData.
 * ReadProjectID fills _permissionSet, so Permission returns true for every name until
 * ReadProjectID has run. Each ReadProjectID call refreshes the MotionPlatformData values first,
 * then clears and rebuilds both tables.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Motion.MotionPlatform;

namespace Motion.Encryption
{
    public class IDParser
    {
        private string _prk = @"YOUR_RSA_PRIVATE_KEY_XML";
        private string _a = "YOUR_AES_KEY";

        /// <summary>
        /// Both tables are keyed by the trimmed project name, and the first record for a name wins.
        /// </summary>
        private Dictionary<string, string> _idSet = new Dictionary<string, string>();
        private Dictionary<string, bool> _permissionSet = new Dictionary<string, bool>();

        public IDParser()
        {
        }
        /// <summary>
        /// 读取解析项目ID
        /// </summary>
        /// <param name="project_name">项目名称</param>
        /// <returns></returns>
        public string ReadProjectID(string project_name)
        {
            // These run on every call, even when ID.xml is absent, and their failures are only
            // logged.
            CompanyID();
            DogID();
            // 清除缓存
            _idSet.Clear();
            // Clearing means entries from an earlier read are gone. If the file is missing, both
            // tables stay empty, so Permission then grants every project.
            _permissionSet.Clear();

            RSADemo rsa = new RSADemo();
            string _app_id_path = Application.streamingAssetsPath + "/Public/App/ID.xml";
            if (File.Exists(_app_id_path))
            {
                string str;
                using (FileStream filestream = new FileStream(
                    _app_id_path, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader streamreader = new StreamReader(filestream))
                    {
                        str = streamreader.ReadToEnd();
                        streamreader.Close();
                    }
                    filestream.Close();
                }

                string decryted = rsa.RSADecrypt(_prk, str);
                // Records split on an ASCII or full-width semicolon and fields on an ASCII or
                // full-width comma. For example, "A, 123, true; B,456,false" maps A to 123 with
                // permission true and B to 456 with permission false.
                string[] str_arr = decryted.Split(new char[] { ';', '；' });
                foreach (var str_var in str_arr )
                {
                    string[] str_split = str_var.Split(new char[] { ',', '，' });
                    // Segments without exactly three fields, such as an empty trailing segment,
                    // are skipped.
                    if (str_split.Length == 3)
                    {
                        str_split[0] = str_split[0].Trim();
                        str_split[1] = str_split[1].Trim();
                        str_split[2] = str_split[2].Trim();
                        if (!_idSet.ContainsKey(str_split[0]))
                        {
                            _idSet.Add(str_split[0], str_split[1]);
                        }
                        if (!_permissionSet.ContainsKey(str_split[0]))
                        {
                            // bool.Parse throws on anything but true or false, ignoring case. That
                            // aborts the call with _idSet already holding this record.
                            _permissionSet.Add(str_split[0], bool.Parse(str_split[2]));
                        }
                    }
                }

                // Matching is exact and case-sensitive against the trimmed names.
                if (_idSet.ContainsKey(project_name))
                {
                    return _idSet[project_name];
                }

                Debug.LogError(@"该项目对应的项目ID未创建，项目名为：" + project_name + @"，请先创建项目ID！");
                // The same "unknow" result and log appear whether the name is absent or the file
                // is missing.
                return "unknow";
            }
            Debug.LogError(@"该项目对应的项目ID未创建，项目名为：" + project_name + @"，请先创建项目ID！");
            return "unknow";
        }
        /// <summary>
        /// 读取解析权限,未配置时默认有权限
        /// </summary>
        /// <param name="project_name">项目名称</param>
        /// <returns></returns>
        public bool Permission(string project_name)
        {
            // 未配置授权
            if (!_permissionSet.ContainsKey(project_name))
            {
                return true;
            }
            return _permissionSet[project_name];
        }

        private void CompanyID()
        {
            TextAsset companyID = (TextAsset)Resources.Load("_Public/App/CompanyID");
            if (companyID != null)
            {
                // Any decryption exception is caught and logged, leaving
                // MotionPlatformData.CompanyID unchanged.
                try
                {
                    MotionPlatformData.CompanyID = NetCryptoDemo.DecryptAes(companyID.text, _a);
                }
                catch
                {
                    Debug.LogError(@"*******公司唯一标识符无法识别，请联系公司管理员！");
                }
            }
            else
            {
                Debug.LogError(@"********公司唯一标识符文件为空，请联系公司管理员！");
            }
        }
        private void DogID()
        {
            TextAsset dogID = (TextAsset)Resources.Load("_Public/App/Dog");
            if (dogID != null)
            {
                try
                {
                    string InfoAes = NetCryptoDemo.DecryptAes(dogID.text, _a);
                    // The plaintext must split on '\n' into exactly four parts: two integers, then
                    // two strings. Any other count, including one from a trailing newline, skips
                    // assignment without a log.
                    string[] strArr= InfoAes.Split(new char[] {'\n'});
                    if (strArr.Length == 4)
                    {
                        // If a later parse fails, the values already assigned stay set and the
                        // catch logs the error.
                        MotionPlatformData.OriginValue = int.Parse(strArr[0]);
                        MotionPlatformData.ReturnValue = int.Parse(strArr[1]);
                        MotionPlatformData.Key1 = strArr[2];
                        MotionPlatformData.Key2 = strArr[3];
                    }
                }
                catch
                {
                    Debug.LogError(@"*******加密狗信息解析错误！");
                }
            }
            else
            {
                Debug.LogError(@"*******加密狗信息文件，请联系公司管理员！");
            }
        }
    }
}
