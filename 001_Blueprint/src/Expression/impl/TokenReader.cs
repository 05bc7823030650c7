/*
 * Feeds the expression string to the Tokenizer one ExpChar at a time, tagging each character with
 * a 1-based line and position. The Tokenizer reads it through current, next and consume.
 */
using Expression.api;

namespace Expression.impl
{
    public class TokenReader : ForwardQuery<ExpChar>
    {
        private int _pos;
        private int _count;
        /// <summary>
        /// Index of the next character to read; Fetch stops once it passes the last index, _count -
        /// 1.
        /// </summary>
        private int _operator;
        private string _inputExp = "";
        private int _line = 1;

        public TokenReader (string input_exp)
        {
            this._inputExp = input_exp;
            this._count = input_exp.Length;
            this._operator = 0;
        }

        //The end of the input expression
        protected override ExpChar EndOfInput ()
        {
            // The end marker is '\0' at the last line and position that were reported.
            return new ExpChar ('\0', _line, _pos);
        }

        //Returns the next char from the input expression and updates the line and pos counters
        protected override ExpChar Fetch ()
        {
            if (_operator <= _count - 1) {
                char ch = _inputExp[_operator];
                _operator++;
                // A newline starts the next line before the position is incremented, so in "a\nb"
                // the newline is reported at 2:1 and b at 2:2.
                if (ch == '\n') {
                    _line++;
                    _pos = 0;
                }
                _pos++;
                return new ExpChar (ch, _line, _pos);
            }

            return null;
        }

        public override string ToString ()
        {
            if (ItemBuffer.Count == 0) {
                return $"{_line}:{_pos}: Buffer empty";
            } else if (ItemBuffer.Count < 2) {
                return $"{_line}:{_pos}: {current()}";
            }
            return $"{_line}:{_pos}: {current()}, {next()}";
        }
    }
}
