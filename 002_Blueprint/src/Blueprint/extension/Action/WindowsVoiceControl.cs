/*
 * Runs an external console program to speak text and estimates how long the speech lasts.
 * GetInstance builds one shared object on first use. The constructor fills the punctuation pause
 * table, and Init resolves the helper's path from a config text file and prepares a hidden
 * Process. Each DoVoice call kills whatever the previous call started, then restarts the same
 * Process object with the quoted text as its command-line argument, so a new utterance cuts off
 * the old one. GetPlayTime is independent of the process and works only from the pause table and
 * character counts.
 */
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 调用windows系统自带TTS语音引擎类
    /// </summary>
    public class WindowsVoiceControl
    {
        /// <summary>
        /// 控制调用外部程序的进程
        /// </summary>
        private Process _myProcess;

        /// <summary>
        /// 给外部进程传入的参数
        /// </summary>
        private StringBuilder _text = new StringBuilder();

        /// <summary>
        /// 当前本地文件地址
        /// </summary>
        private string _processPath = string.Empty;
        /// <summary>
        /// 该类的单例
        /// </summary>
        private static WindowsVoiceControl _instance = null;

        /// <summary>
        /// 标点符号暂停时间
        /// </summary>
        private Dictionary<char, float> _punctutionDic = new Dictionary<char, float>();

        /// <summary>
        /// 获取该类的单例
        /// </summary>
        /// <returns>该类的单例</returns>
        public static WindowsVoiceControl GetInstance()
        {
            // Init runs only when the instance is first created here, so the path and Process are
            // set up once.
            if (_instance == null)
            {
                _instance = new WindowsVoiceControl();
                _instance.Init();
            }
            return _instance;
        }

        /// <summary>
        /// Pause in seconds added for each punctuation mark. ASCII and full-width forms of the same
        /// mark share one value, and the ideographic comma gets the shortest pause.
        /// </summary>
        public WindowsVoiceControl()
        {
            _punctutionDic.Clear();
            _punctutionDic.Add(',', 0.4f);
            _punctutionDic.Add('，', 0.4f);
            _punctutionDic.Add('.', 1.5f);
            _punctutionDic.Add('。', 1.5f);
            _punctutionDic.Add('!', 1.5f);
            _punctutionDic.Add('！', 1.5f);
            _punctutionDic.Add('?', 1.5f);
            _punctutionDic.Add('？', 1.5f);
            _punctutionDic.Add(':', 0.5f);
            _punctutionDic.Add('：', 0.5f);
            _punctutionDic.Add(';', 0.5f);
            _punctutionDic.Add('；', 0.5f);
            _punctutionDic.Add('、', 0.15f);
        }

        /// <summary>
        /// 初始化路径等参数
        /// </summary>
        public void Init()
        {
            // Default used when the config file is missing: the helper is expected under the
            // project's data folder.
            _processPath = Application.dataPath + "/Resources/ReleaseFile/Debug/T7_Console.exe";
            // The config file holds the editor path on its first line and the release path on its
            // second.
            string path = Application.streamingAssetsPath + "/Public/Voice/Voice路径.txt";
            if (File.Exists(path))
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader streamReader = new StreamReader(fileStream))
                    {
                        if (Application.isEditor)
                        {
                            string line = streamReader.ReadLine();
                            if (line != null && line.StartsWith("EditorPath:", System.StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Skips the 11 characters of the prefix "EditorPath:" and takes
                                // the trimmed rest as a full path, e.g. "EditorPath:
                                // D:\Voice\x.exe" gives "D:\Voice\x.exe".
                                _processPath = line.Substring(11).Trim();
                            }
                            else
                            {
                                // Without the prefix, the editor falls back to this fixed absolute
                                // path, not to the data-folder default above.
                                _processPath = "D:\\Debug\\T7_Console.exe";
                            }
                        }
                        else
                        {
                            // Built players read past the first line, so the second line is the
                            // one that is checked.
                            string line = streamReader.ReadLine();
                            // 跳过编辑器路径配置
                            line = streamReader.ReadLine();
                            if (line != null && line.StartsWith("ReleasePath:", System.StringComparison.CurrentCultureIgnoreCase))
                            {
                                // The 12-character prefix "ReleasePath:" is removed and the rest
                                // is appended directly to Application.dataPath. It must therefore
                                // be a relative path that starts with a slash, e.g. "ReleasePath:
                                // /Tools/x.exe".
                                _processPath = Application.dataPath + line.Substring(12).Trim();
                            }
                            else
                            {
                                _processPath = Application.dataPath + "/Resources/ReleaseFile/Debug/T7_Console.exe";
                            }
                        }
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError("声音路径配置文件不存在，路径为：" + path);
            }
            // The Process is created without arguments here; DoVoice swaps in a new StartInfo
            // carrying the text before every start.
            _myProcess = new Process();
            ProcessStartInfo start_info = new ProcessStartInfo(_processPath, string.Empty);
            start_info.WindowStyle = ProcessWindowStyle.Hidden;
            _myProcess.StartInfo = start_info;
        }

        /// <summary>
        /// 播放TTS语音
        /// </summary>
        /// <param name="voice_text">需要播放的语句</param>
        public void DoVoice(string voice_text)
        {
            // The helper is checked on every call, so a missing file only logs a warning and
            // nothing is spoken.
            if (!File.Exists(_processPath))
            {
                UnityEngine.Debug.LogWarning("语音外部文件不存在，当前路径为：" + _processPath);
                return;
            }
            try
            {
                // Stops the previous utterance before the new one starts. Kill throws when the
                // Process was never started or has already exited, which is why the exception is
                // ignored.
                _myProcess.Kill();
            }
            catch
            {
            }
            // The shared builder is cleared and the text is wrapped in double quotes so that
            // spaces inside it stay one argument, e.g. hello world becomes "hello world".
            _text.Remove(0, _text.Length);
            _text.Append("\"");
            _text.Append(voice_text);
            _text.Append("\"");
            // A fresh StartInfo replaces the old one because the arguments change on each call;
            // the window stays hidden.
            ProcessStartInfo start_info = new ProcessStartInfo(_processPath, _text.ToString());
            start_info.WindowStyle = ProcessWindowStyle.Hidden;
            _myProcess.StartInfo = start_info;
            try
            {
                // If the helper can't be launched, the error is logged and the call returns
                // normally.
                _myProcess.Start();
            }
            catch
            {
                UnityEngine.Debug.LogError("当前操作系统未安装语音识别模块！");
            }
        }

        /// <summary>
        /// 播放TTS语音
        /// </summary>
        /// <param name="voice_text">需要播放的语句</param>
        public void DoVoice(string voice_text, string voice_speed)
        {
            if (!File.Exists(_processPath))
            {
                UnityEngine.Debug.LogWarning("语音外部文件不存在，当前路径为：" + _processPath);
                return;
            }
            try
            {
                _myProcess.Kill();
            }
            catch
            {
            }
            _text.Remove(0, _text.Length);
            _text.Append("\"");
            _text.Append(voice_text);
            _text.Append("\"");
            // The speed follows the quoted text after two bars, e.g. text Hi and speed 3 give the
            // argument "Hi"||3.
            _text.Append("|");
            _text.Append("|");
            _text.Append(voice_speed);
            ProcessStartInfo start_info = new ProcessStartInfo(_processPath, _text.ToString());
            start_info.WindowStyle = ProcessWindowStyle.Hidden;
            _myProcess.StartInfo = start_info;
            try
            {
                _myProcess.Start();
            }
            catch
            {
                UnityEngine.Debug.LogError("当前操作系统未安装语音识别模块！");
            }
        }


        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// 获取语音播放的长度
        /// </summary>
        /// <param name="voice_text"></param>
        /// <returns></returns>
        public float GetPlayTime(string voice_text)
        {
            // Estimates seconds as a 3-second base, plus punctuation pauses, plus 0.1 s for each
            // counted character beyond the fourth. Punctuation marks are not counted as
            // characters; every other character counts, spaces included. Example: "Hello, world."
            // has 11 counted characters and one inner comma, giving 3 + 0.4 + 7 × 0.1 = 4.1.
            float play_time = 0;
            float pause_time = 0;
            int text_length = 0;
            char[] char_arrary = voice_text.ToCharArray();
            for (int i = 0; i < char_arrary.Length; i++)
            {
                if (_punctutionDic.ContainsKey(char_arrary[i]))
                {
                    // A mark that ends the text adds no pause, e.g. the final period in "Hi."
                    // contributes nothing.
                    if (i != char_arrary.Length - 1)
                    {
                        pause_time += _punctutionDic[char_arrary[i]];
                    }
                }
                else
                {
                    text_length++;
                }
            }
            // Texts of four or fewer counted characters get only the base plus pauses, e.g.
            // "你好，世界。" has 4 characters and one 0.4 s comma, so 3.4.
            if (text_length <= 4)
            {
                play_time = 3 + pause_time;
            }
            else
            {
                play_time = 3 + pause_time + (text_length - 4) * 0.1f;
            }
            return play_time;
        }
    }
}
