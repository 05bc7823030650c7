/*
 * Wraps file reading and string splitting so that read failures are logged rather than thrown. The
 * whole-file readers catch any exception, report it with the path through BlueDataLog.LogError,
 * and return an empty string or array. An empty result can therefore mean either an empty file or
 * a failed read. ReadLine streams one file across calls, using the two static fields as shared
 * cursor state, while FileStreamReader hands an open reader to the caller.
 */
using System;
using System.Text;
using System.IO;


namespace Blueprint.Data
{
    /// <summary>
    /// 封装系统IO类
    /// </summary>
    public static class BlueSystemIO
    {
        //ReadLine数据
        private static string _readLinePath = "NO_LINE_READ_PATH";
        /// <summary>
        /// Holds the open reader for the file named by _readLinePath; both are reset together when
        /// that file runs out of lines.
        /// </summary>
        private static StreamReader _readLineReader;


        /// <summary>
        /// 读取utf8文本——返回string
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <returns>utf8数据</returns>
        public static string ReadAllText(string file_path)
        {
            return ReadAllText(file_path, Encoding.UTF8);
        }

        /// <summary>
        /// 读取encoding文本——返回string
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="encoding">编码格式</param>
        /// <returns>encoding数据-string</returns>
        public static string ReadAllText(string file_path, Encoding encoding)
        {
            string result = "";

            try
            {
                // Any exception from File.ReadAllText, such as a missing file, a bad path or
                // denied access, lands in the catch, and the caller gets "" instead.
                result = File.ReadAllText(file_path, encoding);
            }
            catch (Exception e)
            {
                BlueDataLog.LogError("File ReadAllText读取文本文件错误，错误信息：" + e.Message + "，错误文件路径：" + file_path + "！");
                return "";
            }

            return result;
        }

        /// <summary>
        /// 读取utf8文本——返回string[]
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <returns>utf8数据-string[]</returns>
        public static string[] ReadAllLines(string file_path)
        {
            return ReadAllLines(file_path, Encoding.UTF8);
        }

        /// <summary>
        /// 读取encoding文本——返回string[]
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="encoding">编码格式</param>
        /// <returns>encoding数据-string[]</returns>
        public static string[] ReadAllLines(string file_path, Encoding encoding)
        {
            string[] result;

            try
            {
                result = File.ReadAllLines(file_path, encoding);
            }
            catch (Exception e)
            {
                BlueDataLog.LogError("File ReadAllLines读取文本文件错误，错误信息：" + e.Message + "，错误文件路径：" + file_path + "！");
                // An empty array lets callers that loop over the lines simply do nothing on
                // failure.
                return new string[0];
            }

            return result;
        }

        /// <summary>
        /// 读取文件二进制数据——返回byte[]
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <returns>文件二进制数据——byte[]</returns>
        public static byte[] ReadAllBytes(string file_path)
        {
            byte[] result;

            try
            {
                result = File.ReadAllBytes(file_path);
            }
            catch (Exception e)
            {
                BlueDataLog.LogError("File ReadAllBytes读取文本文件错误，错误信息：" + e.Message + "，错误文件路径：" + file_path + "！");
                return new byte[0];
            }

            return result;
        }


        /// <summary>
        /// 从文件中读取一行数据，可连续调用到文件结尾返回null，效率较高。
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <returns>文件每行数据</returns>
        public static string ReadLine(string file_path)
        {
            if (file_path != _readLinePath)
            {
                if (!File.Exists(file_path))
                {
                    BlueDataLog.LogError("该文件不存在，文件路径：" + file_path + "！");
                    return null;
                }
                else
                {
                    // The file is opened first, so a failed open (a locked file, say) leaves the
                    // previous file's path and reader as they were. Only one file is streamed at a
                    // time, so the previous file's reader is then closed.
                    FileStream fileStream = new FileStream(file_path, FileMode.Open, FileAccess.Read);
                    if (_readLineReader != null)
                    {
                        _readLineReader.Close();
                        _readLineReader = null;
                    }

                    _readLinePath = file_path;

                    _readLineReader = new StreamReader(fileStream);
                    // The first line is read at once so that this call can return it; an empty
                    // file yields null on this first call.
                    string str_line = _readLineReader.ReadLine();
                    if (str_line == null)
                    {
                        _readLinePath = "NO_LINE_READ_PATH";
                        _readLineReader.Close();
                        _readLineReader = null;
                    }

                    return str_line;
                }
            }
            else
            {
                string str_line = _readLineReader.ReadLine();
                // At end of file the caller gets null, and the state is cleared so the next call
                // with this path reopens the file from the start.
                if (str_line == null)
                {
                    _readLinePath = "NO_LINE_READ_PATH";
                    _readLineReader.Close();
                    _readLineReader = null;
                }

                return str_line;
            }
        }


        /// <summary>
        /// 将字符串数组通过标记符号分隔，并且移除收尾的空格符
        /// </summary>
        /// <param name="str">字符串数组</param>
        /// <param name="separator">标记符号</param>
        /// <returns>子字符串数组</returns>
        public static string[] Split(string str, params char[] separator)
        {
            // String.Split keeps empty entries, and an empty separator list splits on whitespace;
            // each piece is then trimmed. Example: "a , b,,c" with ',' gives ["a", "b", "", "c"].
            string[] str_splits = str.Split(separator);
            for (int i = 0; i < str_splits.Length; i++)
            {
                //去除首尾空格
                str_splits[i] = str_splits[i].Trim();
            }

            return str_splits;
        }


        /// <summary>
        /// 读取文件并返回读取器
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <returns>文件读取器</returns>
        public static StreamReader FileStreamReader(string file_path)
        {
            // A missing file is logged and gives null, so callers must check the result before
            // reading.
            if (!File.Exists(file_path))
            {
                BlueDataLog.LogError("该文件不存在，文件路径：" + file_path + "！");
                return null;
            }
            else
            {
                // Unlike ReadLine, this method keeps no reference to the reader; the caller owns
                // it and the FileStream it wraps.
                FileStream fileStream = new FileStream(file_path, FileMode.Open, FileAccess.Read);
                StreamReader reader = new StreamReader(fileStream);

                //.Close方法需要在读取文件完毕后调用，以释放内存

                return reader;
            }
        }

    }
}
