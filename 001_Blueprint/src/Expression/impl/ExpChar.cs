/*
 * One character of an expression with its 1-based line and position, as TokenReader hands it to
 * the Tokenizer; '\0' marks the end of the input.
 */
using Expression.api;

namespace Expression.impl
{
    /// <summary>
    /// Wraps one character with the line and position it was read at, so a reader can test it
    /// against one character, a set of characters or a character class without unwrapping it. Line
    /// and position are stored as given and never change.
    /// </summary>
    public class ExpChar : PositionLocate
    {
        private char _value;
        private int _line;
        private int _pos;

        public ExpChar(char value, int line, int pos)
        {
            _value = value;
            _line = line;
            _pos = pos;
        }

        public char GetValue()
        {
            return _value;
        }

        public string GetStringValue()
        {
            return _value.ToString();
        }

        public int GetLine()
        {
            return _line;
        }

        public int GetPos()
        {
            return _pos;
        }

        public bool Is(char test)
        {
            return _value == test;
        }

        /// <summary>
        /// Scans in order and stops at the first match; an empty array gives false, so Is(new
        /// char[0]) is false even for '\0'.
        /// </summary>
        public bool Is(char[] tests)
        {
            foreach (char test in tests)
            {
                if (_value == test)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not only '0' to '9'.
        /// </summary>
        public bool IsDigit()
        {
            return char.IsDigit(_value);
        }

        public bool IsLetter()
        {
            return char.IsLetter(_value);
        }

        public bool IsWhiteSpace()
        {
            return char.IsWhiteSpace(_value);
        }

        /// <summary>
        /// Only '\n' counts, so the '\r' of a Windows line break is reported by IsWhiteSpace but
        /// not here.
        /// </summary>
        public bool IsNewLine()
        {
            return _value == '\n';
        }

        public bool IsEndOfInput()
        {
            return _value == '\0';
        }

        //输入结束标记没有可显示的文本
        public override string ToString()
        {
            return IsEndOfInput() ? "" : _value.ToString();
        }
    }
}
