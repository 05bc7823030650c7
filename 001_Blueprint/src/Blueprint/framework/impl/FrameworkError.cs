/*
 * Holds one diagnostic raised while processing a script: a position, a message, a file path and a
 * severity. The constructor is protected, so callers create records through the Warning and Error
 * factories. The fields are private and only set in the constructor, so a record never changes
 * afterwards. FrameworkErrorManager reads the severity to choose between the error and warning log
 * channels.
 */
namespace Blueprint.framework.impl
{
    public class FrameworkError 
    {
        public enum Severity
        {
            WARNING,
            ERROR
        }

        private string _pos;
        private string _message;
        private string _filePath;
        private Severity _severity;

        protected FrameworkError(string pos, string message, string file_path, Severity severity)
        {
            _pos = pos;
            _message = message;
            _severity = severity;
            _filePath = file_path;
        }

        public static FrameworkError Warning(string pos, string msg, string file_path)
        {
            return new FrameworkError(pos, msg, file_path, Severity.WARNING);
        }

        public static FrameworkError Error(string pos, string msg, string file_path)
        {
            return new FrameworkError(pos, msg, file_path, Severity.ERROR);
        }

        public string GetPos()
        {
            return _pos;
        }

        public string GetMessage()
        {
            return _message;
        }

        public string GetFilePath()
        {
            return _filePath;
        }

        public Severity GetSeverity()
        {
            return _severity;
        }

        /// <summary>
        /// Joins position, message and file path behind fixed labels into one line. A null part is
        /// concatenated as empty text rather than throwing.
        /// </summary>
        public override string ToString()
        {
            return "位置：" + _pos + "，错误信息：" + _message + "，文件路径：" + _filePath;
        }
    }
}
