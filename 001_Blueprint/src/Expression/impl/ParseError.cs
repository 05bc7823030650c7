using Expression.api;
using System;

namespace Expression.impl
{
    /// <summary>
    /// Holds a positioned warning or error message. The constructor is protected, so the static
    /// Warning and Error factories are the public way to build one; they prefix the message with
    /// line and character when the position's line is above zero. Callers then read back the
    /// position, text and severity.
    /// </summary>
    public class ParseError
    {
        public enum Severity
        {
            WARNING,
            ERROR
        }

        private PositionLocate _pos;
        private String _message;
        private Severity _severity;

        protected ParseError (PositionLocate pos, String message, Severity severity)
        {
            _pos = pos;
            _message = message;
            _severity = severity;
        }

        public static ParseError Warning (PositionLocate pos, String msg)
        {
            string full_message = msg;
            if (pos.GetLine () > 0)
            {
                full_message = $"警告>>>行号：{pos.GetLine()}，字符序号：{pos.GetPos()}, 警告信息：{msg}";
            }
            return new ParseError (pos, full_message, Severity.WARNING);
        }

        public static ParseError Error (PositionLocate pos, String msg)
        {
            string full_message = msg;
            if (pos.GetLine () > 0)
            {
                full_message = $"错误>>>行号：{pos.GetLine()}，字符序号：{pos.GetPos()}, 警告信息：{msg}";
            }
            return new ParseError (pos, full_message, Severity.ERROR);
        }

        public PositionLocate GetPosition ()
        {
            return _pos;
        }

        public String GetMessage ()
        {
            return _message;
        }

        public Severity GetSeverity ()
        {
            return _severity;
        }

        public override String ToString ()
        {
            return $"类型：{_severity.ToString()}，信息：{_message}";
        }
    }
}
