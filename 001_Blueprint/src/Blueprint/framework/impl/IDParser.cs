/*
 * Loads per-project IDs and output permissions from an RSA-encrypted ID.xml under StreamingAssets,
 * and first fills EncryptionData's company ID and dog fields from two AES-encrypted resources.
 * ReadProjectID clears and rebuilds both lookup tables on each call, so it must run before
 * Permission. The decrypted text holds "name,id,true|false" records separated by semicolons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Blueprint.Data;
using UnityEngine;

namespace Blueprint.framework.impl
{
    public class IDParser //id解析
    {
        //id解析的私钥
        private string _prk = "YOUR_RSA_PRIVATE_KEY_XML";

        private string _a = "YOUR_AES_PASSWORD";

        private Dictionary<string, string> _idSet = new Dictionary<string, string>();

        private Dictionary<string, bool>
            _permissionSet = new Dictionary<string, bool>(); //key-name，val-true有权限执行下一阶段/false无权限执行下一阶段

        public string ReadProjectID(string project_name)
        {
            // Failures while filling these fields are only logged and do not stop the ID read.
            CompanyID();
            DogID();

            _idSet.Clear();
            _permissionSet.Clear();

            RSACryptography rsa = new RSACryptography();
            string path = Application.streamingAssetsPath + "/Public/App/ID.xml";
            if (File.Exists(path))
            {
                string content = "";
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        content = sr.ReadToEnd();
                        sr.Close();
                    }

                    fileStream.Close();
                }

                // Decryption errors are not caught here, so a damaged ID.xml throws out of
                // ReadProjectID.
                string result = rsa.RSADecrypt(_prk, content);
                //解析数据
                //格式功能名字，ID，是否开启输出文件权限; ...
                string[] all = result.Split(new char[] {';', '；'});
                foreach (string one in all)
                {
                    // A record such as "Demo, 1001, true" maps Demo to ID 1001 with permission; a
                    // segment without exactly three fields, such as the empty one after a trailing
                    // semicolon, is skipped.
                    string[] data = one.Split(new char[] {',', '，'});
                    if (data.Length == 3)
                    {
                        data[0] = data[0].Trim();
                        data[1] = data[1].Trim();
                        data[2] = data[2].Trim();

                        // When a name repeats, the first record's ID and permission are kept.
                        if (!_idSet.ContainsKey(data[0]))
                        {
                            _idSet.Add(data[0], data[1]);
                        }

                        if (!_permissionSet.ContainsKey(data[0]))
                        {
                            // bool.Parse accepts only true or false, in any letter case; other
                            // text throws out of the method.
                            _permissionSet.Add(data[0], bool.Parse(data[2]));
                        }
                    }
                }
            }


            if (_idSet.ContainsKey(project_name))
            {
                return _idSet[project_name];
            }
            else
            {
                Debug.LogError("该项目对应的项目ID未创建，项目名为：" + project_name + "，请先创建项目ID！");
                // A missing ID.xml leaves both tables empty, so every name ends here.
                return "unknow";
            }
        }

        public bool Permission(string project_name)
        {
            // Names absent from the table count as permitted, so this returns true before any
            // ReadProjectID call and for unknown projects.
            return !_permissionSet.ContainsKey(project_name) || _permissionSet[project_name];
        }

        private void CompanyID()
        {
            TextAsset text = (TextAsset) Resources.Load("_Public/App/CompanyID");
            if (text != null)
            {
                try
                {
                    EncryptionData.CompanyID = NetCryptoHelper.DecryptAes(text.text, _a);
                }
                catch
                {
                    Debug.LogError("*******公司唯一标识符无法识别，请联系公司管理员！");
                }
            }
            else
            {
                Debug.LogError("********公司唯一标识符文件为空，请联系公司管理员！");
            }
        }

        private void DogID()
        {
            TextAsset text = (TextAsset) Resources.Load("_Public/App/Dog");
            if (text != null)
            {
                try
                {
                    string str = NetCryptoHelper.DecryptAes(text.text, _a);
                    // The plain text must be exactly four lines, two integers and then two keys; a
                    // trailing newline makes five parts, which leaves the fields unchanged and
                    // logs nothing.
                    string[] tmp = str.Split('\n');
                    if (tmp.Length == 4)
                    {
                        EncryptionData.OriginValue = int.Parse(tmp[0]);
                        EncryptionData.ReturnValue = int.Parse(tmp[1]);
                        EncryptionData.Key1 = tmp[2];
                        EncryptionData.Key2 = tmp[3];
                    }
                }
                catch
                {
                    Debug.LogError("*******加密狗信息解析错误！");
                }
            }
            else
            {
                Debug.LogError("*******加密狗信息文件，请联系公司管理员！");
            }
        }
    }
}
