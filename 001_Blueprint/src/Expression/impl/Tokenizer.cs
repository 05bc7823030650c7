/*
 * Turns an expression string into Tokens by reading positioned characters from a TokenReader. Each
 * Fetch skips white space and comments, then chooses a fetcher from the current character in a
 * fixed order: number, identifier, string, bracket, special identifier, operator. Characters that
 * fit none of these are recorded as errors in problemCollector and skipped, so tokenizing
 * continues past bad input. Identifiers then pass through HandleKeywords, which turns known
 * keywords into KEYWORD tokens and true or false into BOOL.
 */
using Expression.api;
using System;
using System.Collections.Generic;

namespace Expression.impl
{
    public class Tokenizer : ForwardQuery<Token>
    {
        private TokenReader _inputExp;
        private char _decimalSeparator = '.';
        private String _lineComment = "//";
        private String _blockCommentStart = "/*";
        private String _blockCommentEnd = "*/";
        /// <summary>
        /// Both ASCII and full-width brackets become single-character OPERATOR tokens whose trigger
        /// is the bracket itself.
        /// </summary>
        private char[] _brackets = new char[] {'(', '[', '{', '}', ']', ')', '（', '）', '【', '】'};
        /// <summary>
        /// When set, a lone '|' is read as a bracket, while "||" still reaches FetchOperator as a
        /// two-character operator.
        /// </summary>
        private bool _treatSinglePipeAsBracket = true;
        /// <summary>
        /// Characters that open a SPECIAL_ID token, and characters that close an identifier into
        /// one. A terminator found after an identifier is consumed and becomes that token's
        /// trigger.
        /// </summary>
        private List<char> _specialIdStarters = new List<char>();
        private List<char> _specialIdTerminators = new List<char> ();
        /// <summary>
        /// Maps an identifier's contents, lowercased while _keywordsCaseSensitive is false, to the
        /// trigger of its KEYWORD token.
        /// </summary>
        private Dictionary<string , string> _keywords = new Dictionary<string , string> ();
        /// <summary>
        /// The keys are string delimiters; FetchString ends a string at the same character that
        /// opened it.
        /// </summary>
        private Dictionary<char, char> _stringDelimiters = new Dictionary<char, char> ();
        private List<string> _boolConstant = new List<string>();
        private bool _keywordsCaseSensitive = false;

        public Tokenizer (string input_exp)
        {
            this._inputExp = new TokenReader (input_exp);
            this._stringDelimiters.Clear ();
            this._stringDelimiters.Add ('"', '\\');
            this._stringDelimiters.Add ('\'', (char)0);
            this._boolConstant.Clear();
            this._boolConstant.Add("false");
            this._boolConstant.Add("true");
            this._keywords.Clear ();
            this._keywords.Add ("this", "this");
        }

        /// <summary>
        /// The EOI token is built from the reader's current character, which supplies its line and
        /// position.
        /// </summary>
        protected override Token EndOfInput ()
        {
            return Token.CreateAndFill (Token.TokenType.EOI, _inputExp.current ());
        }

        /**
         * Returns the next token from the input expression
         */
        protected override Token Fetch ()
        {
            //skip over any preceding white space
            while (_inputExp.current ().IsWhiteSpace ()) {
                // Leading white space is consumed first, so each token's position is that of its
                // first real character.
                _inputExp.consume ();
            }
            //end of input?
            if (_inputExp.current ().IsEndOfInput ()) {
                // Null marks that the input is exhausted; it is not an EOI token.
                return null;
            }
            //check for comments
            if (IsAtStartOfLineComment (true)) {
                SkipToEndOfLine ();
                return Fetch ();
            }
            if (IsAtStartOfBlockComment (true)) {
                SkipBlockComment ();
                return Fetch ();
            }

            // Numbers are tried before identifiers and operators, so ".5" becomes a number rather
            // than a '.' operator followed by 5.
            if (IsAtStartOfNumber ()) {
                return FetchNumber ();
            }
            if (IsAtStartOfIdentifier ()) {
                return FetchId ();
            }
            if (_stringDelimiters.ContainsKey (_inputExp.current ().GetValue ())) {
                return FetchString ();
            }
            // Brackets are tried before operators, so a lone '|' becomes a bracket token here.
            // "||" fails IsAtBracket and is later joined by FetchOperator.
            if (IsAtBracket (false)) {
                // either a (,[,{,...
                return Token.CreateAndFill (Token.TokenType.OPERATOR, _inputExp.consume ());
            }
            if (IsAtStartOfSpecialId ()) {
                return FetchSpecialId ();
            }
            if (IsOperator (_inputExp.current())) {
                return FetchOperator ();
            }

            // A character that matched nothing, such as a control character, is reported with its
            // position and consumed, and fetching resumes with the next character.
            problemCollector.Add(ParseError.Error(_inputExp.current(), "无效的输入字符: " + _inputExp.current().GetStringValue()));
            _inputExp.consume ();
            return Fetch ();
        }

        private bool IsAtStartOfLineComment (bool consume) {
            if (_lineComment == "") {
                return false;
            }
            return CanConsumeThisString (_lineComment, consume);
        }

        /// <summary>
        /// Compares each character of check_string with the lookahead at offset i. It consumes the
        /// whole string only when every character matches and consume is set, so a failed check
        /// leaves the reader where it was.
        /// </summary>
        private bool CanConsumeThisString (string check_string, bool consume) {
            for (int i = 0; i < check_string.Length; i++) {
                if (!_inputExp.next (i).Is (check_string[i])) {
                    return false;
                }
            }
            if (consume) {
                _inputExp.consume (check_string.Length);
            }
            return true;
        }

        /// <summary>
        /// Stops at the newline without consuming it.
        /// </summary>
        private void SkipToEndOfLine () {
            while (!_inputExp.current ().IsEndOfInput () &&
                !_inputExp.current ().IsNewLine ()) {
                _inputExp.consume ();
            }
            return;
        }

        private bool IsAtStartOfBlockComment (bool consume) {
            return CanConsumeThisString (_blockCommentStart, consume);
        }

        private void SkipBlockComment () {
            while (!_inputExp.current ().IsEndOfInput ()) {
                if (IsAtEndOfBlockComment ()) {
                    return;
                }
                _inputExp.consume ();
            }
            problemCollector.Add(ParseError.Error(_inputExp.current(), $"块注释没有结束符！！！"));
            return;
        }

        private bool IsAtEndOfBlockComment () {
            return CanConsumeThisString (_blockCommentEnd, true);
        }

        private bool IsAtStartOfNumber () {
            if (_inputExp.current ().IsDigit ()) {
                return true;
            }
            if (_inputExp.current ().Is ('.') && _inputExp.next ().IsDigit ()) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The token starts as INTEGER at the first character's position, or as FLOAT when that
        /// character is the decimal separator, as in ".5". A decimal separator turns it into FLOAT;
        /// a second separator turns it into STRING and records an error, as in "1.2.3".
        /// </summary>
        private Token FetchNumber () {
            Token token = Token.Create (_inputExp.current ().Is (_decimalSeparator) ? Token.TokenType.FLOAT : Token.TokenType.INTEGER, _inputExp.current ());
            token.AddToContent (_inputExp.consume ()); //add the first digit or decimal sep
            while (_inputExp.current ().IsDigit () || _inputExp.current ().Is (_decimalSeparator)) {
                if (_inputExp.current ().Is (_decimalSeparator)) {
                    // 浮点型
                    if (token.Is (Token.TokenType.FLOAT) || token.Is (Token.TokenType.DOUBLE))
                    {
                        // 小数点已经出现过一次了 
                        var t = Token.Create (Token.TokenType.STRING, token);
                        // Create copies only the position, so contents and source are carried over
                        // explicitly before the separator is appended.
                        t.SetContent (token.GetContents ());
                        t.SetSource (token.GetSource ());
                        token = t;
                        problemCollector.Add (ParseError.Error (_inputExp.current (), "公式中有多个小数点！"));
                    }
                    else
                    {
                        var t = Token.Create (Token.TokenType.FLOAT, token);
                        t.SetContent (token.GetContents ());
                        t.SetSource (token.GetSource ());
                        token = t;
                    }
                    token.AddToContent (_inputExp.consume ());
                }
                else
                {
                    // Promotes a FLOAT to DOUBLE once it holds more digits than a float keeps. The
                    // length is checked before the current digit is appended, and the thresholds
                    // allow for characters that are not significant digits. For "1.234567" (8
                    // characters) the next digit makes the token DOUBLE; with a leading "0" the
                    // threshold is 9, so the change happens at "0.1234567".
                    if (token.IsFloat() && token.GetContents().Length >= 7)
                    {
                        var contents = token.GetContents();
                        if (contents.StartsWith("-"))
                        {
                            if (contents[1] == '0')
                            {
                                if(contents.Length >= 10)
                                    token.SetTokenType (Token.TokenType.DOUBLE);
                            }
                            else if(contents[1] == '.')
                            {
                                if(contents.Length >= 9)
                                    token.SetTokenType (Token.TokenType.DOUBLE);
                            }
                            else
                            {
                                if(contents.Length >= 8)
                                    token.SetTokenType (Token.TokenType.DOUBLE);
                            }
                        }
                        else if (contents.StartsWith("0"))
                        {
                            if(contents.Length >= 9)
                                token.SetTokenType (Token.TokenType.DOUBLE);
                        }
                        else if(contents.Length >= 8)
                            token.SetTokenType (Token.TokenType.DOUBLE);
                    }
                    token.AddToContent (_inputExp.consume ());
                }                
            }
            return token;
        }

        private bool IsAtStartOfIdentifier () {
            // '#' and '_' may open an identifier as well as letters, so "#count" is read as one
            // ID.
            return _inputExp.current ().IsLetter () || _inputExp.current ().Is ('_') || _inputExp.current().Is ('#');
        }

        /// <summary>
        /// Reads the first character and then every following identifier character; the token keeps
        /// the position of the first character.
        /// </summary>
        private Token FetchId () {
            Token token = Token.Create (Token.TokenType.ID, _inputExp.current ());
            token.AddToContent (_inputExp.consume ()); //add the first char
            //add the identifier to the buffer
            while (IsIdentifierChar (_inputExp.current ())) {
                token.AddToContent (_inputExp.consume ());
            }
            //check to see if the value is followed by a special terminator e.g. in "[number]Hello", the value would be
            //"number" followed by the "special terminator", which would be "]"
            if (!_inputExp.current ().IsEndOfInput () &&
                _specialIdTerminators.Contains (_inputExp.current ().GetValue ())) {
                // The terminator becomes the SPECIAL_ID's trigger and is appended to its source,
                // while contents stay as the bare identifier.
                Token specialIdToken = Token.Create (Token.TokenType.SPECIAL_ID, token);
                specialIdToken.SetTrigger (_inputExp.current ().GetStringValue ());
                specialIdToken.SetContent (token.GetContents ());
                specialIdToken.SetSource (token.GetContents ());
                specialIdToken.AddToSource (_inputExp.current ());
                _inputExp.consume ();
                return HandleKeywords (specialIdToken);
            }
            return HandleKeywords (token);
        }

        /// <summary>
        /// A keyword hit replaces the token with a KEYWORD whose trigger is the mapped value, so
        /// "THIS" becomes a KEYWORD with trigger "this" because the lookup lowercases. Otherwise, a
        /// non-special identifier reading true or false in any case becomes BOOL and keeps its
        /// contents as written.
        /// </summary>
        private Token HandleKeywords (Token id_token) {
            string trigger = "";
            if (this._keywordsCaseSensitive) {
                if (this._keywords.ContainsKey (id_token.GetContents ())) {
                    trigger = this._keywords [id_token.GetContents ()];
                }
            } else {
                if (this._keywords.ContainsKey (id_token.GetContents ().ToLower ())) {
                    trigger = this._keywords [id_token.GetContents ().ToLower ()];
                }
            }
            // An empty trigger means no keyword matched, so no keyword may map to an empty string.
            if (trigger != "") {
                Token temp_id_token = Token.Create (Token.TokenType.KEYWORD, id_token);
                temp_id_token.SetTrigger (trigger);
                temp_id_token.SetContent (id_token.GetContents ());
                temp_id_token.SetSource (id_token.GetSource ());
                return temp_id_token;
            }
            if(!id_token.Is(Token.TokenType.SPECIAL_ID))
            {
                trigger = id_token.GetContents().ToLower();
                if (_boolConstant.Contains (trigger)) {
                    id_token.SetTokenType (Token.TokenType.BOOL);
                } 
            }
            return id_token;
        }

        /// <summary>
        /// Dots, '#' and both ASCII and full-width colons continue an identifier. "a.b" and "obj:x"
        /// are therefore each one ID, not two names with an operator between them.
        /// </summary>
        private bool IsIdentifierChar (ExpChar current) {
            return current.IsDigit () || current.IsLetter () || current.Is ('_') || current.Is ('.') || current.Is('#') || current.Is(':') || current.Is('：');
        }

        /// <summary>
        /// The opening delimiter becomes the trigger and starts the source. Characters up to the
        /// same delimiter go to contents, and the closing delimiter is added to source only, so
        /// 'ab' gives contents ab and source 'ab'. The delimiter's escape character before it, as
        /// in "a\"b", puts the delimiter into contents instead of ending the string. A newline or
        /// end of input stops the string and records an error, but the token is still returned.
        /// </summary>
        private Token FetchString () {
            char delim = _inputExp.current ().GetValue ();
            Token token = Token.Create (Token.TokenType.STRING, _inputExp.current ());
            token.AddToTrigger (_inputExp.consume ());
            char escape = _stringDelimiters [delim];
            while (!_inputExp.current ().IsNewLine () && !_inputExp.current ().Is (delim) && !_inputExp.current ().IsEndOfInput ()) {
                if (escape != (char)0 && _inputExp.current ().Is (escape) && _inputExp.next ().Is (delim)) {
                    _inputExp.consume ();
                }
                token.AddToContent (_inputExp.consume ());
            }
            if (_inputExp.current ().Is (delim)) {
                token.AddToSource (_inputExp.consume ());
            } else {
                problemCollector.Add (ParseError.Error (_inputExp.current (), "常量字符串没有结束分隔符！"));
            }
            return token;
        }

        /// <summary>
        /// in_symbol is true when called from IsOperator, which skips the single-pipe rule so that
        /// a '|' can still be judged as an operator.
        /// </summary>
        private bool IsAtBracket (bool in_symbol) {
            if (_inputExp.current ().Is (_brackets)) {
                return true;
            }
            if (!in_symbol && _treatSinglePipeAsBracket) {
                if (_inputExp.current ().Is ('|') && !_inputExp.next ().Is ('|')) {
                    return true;
                }
            }
            return false;
        }

        private bool IsAtStartOfSpecialId () {
            return _specialIdStarters.Contains (_inputExp.current ().GetValue ());
        }

        private Token FetchSpecialId () {
            Token token = Token.Create (Token.TokenType.SPECIAL_ID, _inputExp.current ());
            token.AddToTrigger (_inputExp.consume ()); //add the first char e.g. '[' for name like [value]
            while (IsIdentifierChar (_inputExp.current ())) //add the identifier to the buffer
            {
                token.AddToContent (_inputExp.consume ());
            }
            return HandleKeywords (token);
        }

        /// <summary>
        /// Any printable character that is not a letter or digit and starts no other token kind
        /// counts as an operator start. The later checks read the reader's current character, which
        /// is the same as ch at the single call site.
        /// </summary>
        private bool IsOperator (ExpChar ch) {
            if (ch.IsEndOfInput () || ch.IsDigit () || ch.IsLetter () || ch.IsWhiteSpace ()) {
                return false;
            }
            char a = ch.GetValue ();
            if (Char.IsControl (a) ) {
                return false;
            }
            if (IsAtBracket (true) || IsAtStartOfBlockComment (false) || IsAtStartOfLineComment (false) || IsAtStartOfNumber () || IsAtStartOfIdentifier () || _stringDelimiters.ContainsKey (ch.GetValue ())) {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Reads one character and joins a second only for these pairs: "**", "&amp;&amp;", "||",
		/// "&lt;=", "&gt;=", "!=", "==". Everything else stays single, so "=&lt;" yields two tokens
		/// and "***" yields "**" then "*". Contents stay empty; the symbol is held in trigger.
		/// </summary>
		private Token FetchOperator() 
		{
			Token token = Token.Create(Token.TokenType.OPERATOR, _inputExp.current());
			token.AddToTrigger(_inputExp.consume());                  //consume the operator so far... e.g. consumes the "<" of "<=" or the ">" of ">="

			if( token.IsOperator("*") && _inputExp.current().Is('*') )  { //exponentiation operator
				token.AddToTrigger(_inputExp.consume());
			}
			else if( token.IsOperator("&") && _inputExp.current().Is('&') ) { //logical and
				token.AddToTrigger(_inputExp.consume());
			}
			else if( token.IsOperator("|") && _inputExp.current().Is('|') )  { //logical or
				token.AddToTrigger(_inputExp.consume());
			}
			else if( token.IsOperator("<") && _inputExp.current().Is('=') )  { // less than or equal to comparator
				token.AddToTrigger(_inputExp.consume());
			}
			else if( token.IsOperator(">") && _inputExp.current().Is('=') )  { // greater than or equal to comparator
				token.AddToTrigger(_inputExp.consume());
			}
			else if( token.IsOperator("!") && _inputExp.current().Is('=') )  { // not equal comparator
				token.AddToTrigger(_inputExp.consume());
			}
            else if( token.IsOperator("=") && _inputExp.current().Is('=') ) { // equal comparator
                token.AddToTrigger(_inputExp.consume());
            }

			return token;
		}

        /// <summary>
        /// message is a string.Format pattern, so literal braces in it must be doubled and its
        /// placeholders must match parameters.
        /// </summary>
        public void AddError (PositionLocate pos, string message, params object[] parameters)
        {
            this.GetProblemCollector ().Add (ParseError.Error (pos, string.Format (message, parameters)));
        }

        public void AddWarning (PositionLocate pos, string message, params object[] parameters)
        {
            this.GetProblemCollector ().Add (ParseError.Warning (pos, string.Format (message, parameters)));
        }
    }
}
