/*
 * Represents one lexical unit with its kind, its position and three texts. Contents is the value,
 * source is the text as written including delimiters, and trigger is what classifies the token,
 * such as an operator symbol, a keyword or an opening string delimiter. The Tokenizer builds
 * tokens through Create, CreateAndFill and the Add methods. The Is, Matches and IsX predicates let
 * callers test the kind together with the trigger or the contents.
 */
using Expression.api;

namespace Expression.impl
{
    public class Token : PositionLocate
    {
        public enum TokenType
        {
            ID,
            SPECIAL_ID,
            KEYWORD,
            STRING,
            INTEGER,
            OPERATOR,
            BOOL,
            FLOAT,
            DOUBLE,
            EOI
        }

        /// <summary>
        /// Public and also settable through SetTokenType, so a token's kind can change after
        /// creation, for example from ID to BOOL.
        /// </summary>
        public TokenType type;

        private string _source = "";
        private string _contents = "";
        private string _trigger = "";

        private int _line;
        private int _pos;

        public Token ()
        {
        }

        /// <summary>
        /// Copies only the line and position from pos. When pos is another Token, this clones its
        /// location but none of its text, which is why callers set contents and source afterwards.
        /// </summary>
        public static Token Create (TokenType type, PositionLocate pos) {
            Token t = new Token ();
            t.type = type;
            t._line = pos.GetLine ();
            t._pos = pos.GetPos ();
            return t;
        }

        /// <summary>
        /// For a single-character token, the character serves as both contents and trigger; a '('
        /// gets trigger "(" and contents "(".
        /// </summary>
        public static Token CreateAndFill (TokenType type, ExpChar ch) {
            Token t = new Token ();
            t.type = type;
            t._line = ch.GetLine ();
            t._pos = ch.GetPos ();
            t._contents = ch.GetStringValue ();
            t._trigger = ch.GetStringValue ();
            t._source = ch.ToString ();
            return t;
        }

        /// <summary>
        /// The character goes to trigger and source but not to contents, as with a string's opening
        /// quote, which classifies the token but is not part of its value.
        /// </summary>
        public Token AddToTrigger (ExpChar ch)
        {
            _trigger += ch.GetValue ();
            _source += ch.GetValue ();
            return this;
        }

        /// <summary>
        /// Adds to source only, for text that was read but neither classifies the token nor forms
        /// its value, such as a closing string delimiter.
        /// </summary>
        public Token AddToSource (ExpChar ch)
        {
            _source += ch.GetValue ();
            return this;
        }

        /// <summary>
        /// Add to content.
        /// </summary>
        /// <returns>The token.</returns>
        /// <param name="ch">Ch.</param>
        public Token AddToContent (ExpChar ch)
        {
            _contents += ch.GetValue ();
            _source += ch.GetValue ();
            return this;
        }

        public Token AddToContent (char ch)
        {
            _contents += ch;
            _source += ch;
            return this;
        }

        /// <summary>
        /// Changes contents without touching source, so the text as written stays as it was read.
        /// </summary>
        public Token SilentAddToContent (char ch)
        {
            _contents += ch;
            return this;
        }

        public string GetTrigger ()
        {
            return this._trigger;
        }

        public TokenType GetTokenType ()
        {
            return type;
        }

        public string GetContents ()
        {
            return _contents;
        }

        public string GetSource()
        {
            return _source;
        }

        public int GetLine()
        {
            return _line;
        }

        public int GetPos()
        {
            return _pos;
        }

        public void SetTokenType (TokenType new_type)
        {
            type = new_type;
        }

		public void SetTrigger (string trigger)
		{
			this._trigger = trigger;
		}

        public void SetContent(string content)
        {
            this._contents = content;
        }
        
        public void SetSource(string source)
        {
            this._source = source;
        }

        public bool IsEnd ()
        {
            return type == TokenType.EOI;
        }

        /// <summary>
        /// An empty trigger argument never matches, so a token whose trigger was never set cannot
        /// match a blank query.
        /// </summary>
        public bool Matches (TokenType type, string trigger) {
            if (!Is (type)) {
                return false;
            }

            if (trigger == "") {
                return false;
            }

            return GetTrigger () == trigger;
        }

        /// <summary>
        /// Null entries are skipped. Unlike Matches, the kind is ignored, so any token whose
        /// trigger equals one of these qualifies.
        /// </summary>
        public bool WasTriggeredBy (params string[] triggers) {
            if (triggers.Length == 0) {
                return false;
            }

            foreach (string trigger in triggers) {
                if (trigger != null && trigger == GetTrigger ()) {
                    return true;
                }

            }

            return false;

        }

        /// <summary>
        /// Compares ignoring case, so "PI" matches contents "pi"; an empty query is always false.
        /// </summary>
        public bool HasContent (string content) {
            if (content == "") {
                return false;
            }

            return content.Equals (GetContents (), System.StringComparison.OrdinalIgnoreCase);
        }

        public bool Is (TokenType type) {
            return this.type == type;
        }

        /// <summary>
        /// With no symbols it checks only the kind. With symbols, the trigger must equal one of
        /// them exactly, so IsOperator("&lt;=") is false for a "&lt;" token.
        /// </summary>
        public bool IsOperator (params string[] symbols) {
            if (symbols.Length == 0) {
                return Is (TokenType.OPERATOR);
            }

            foreach (string symbol in symbols) {
                if (Matches (TokenType.OPERATOR, symbol)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts ASCII and full-width brackets. A token made from a lone '|' is an OPERATOR but
        /// counts as neither a start nor an end bracket.
        /// </summary>
        public bool IsStartBracket () {
            if (Is (TokenType.OPERATOR)) {
                if (_trigger == "(" || _trigger == "（" || _trigger == "[" || _trigger == "【" || _trigger == "{") {
                    return true;
                }
                return false;
            }
            return false;
        }

        public bool IsEndBracket () {
            if (Is (TokenType.OPERATOR)) {
                if (_trigger == ")" || _trigger == "）" || _trigger == "]" || _trigger == "】" || _trigger == "}") {
                    return true;
                }
                return false;
            }
            return false;
        }

        public bool IsKeyword (params string[] keywords) {
            if (keywords.Length == 0) {
                return Is (TokenType.KEYWORD);
            }

            foreach (string keyword in keywords) {
                if (Matches (TokenType.KEYWORD, keyword)) {
                    return true;
                }
            }

            return false;
        }

        public bool IsIdentifier (params string[] values) {
            if (values.Length == 0) {
                return Is (TokenType.ID);
            }

            foreach (string value in values) {
                if (Matches (TokenType.ID, value)) {
                    return true;
                }
            }

            return false;
        }

        public bool IsSpecialIdentifier (params string[] triggers) {
            if (triggers.Length == 0) {
                return Is (TokenType.SPECIAL_ID);
            }

            foreach (string trigger in triggers) {
                if (Matches (TokenType.SPECIAL_ID, trigger)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The trigger must match first. Contents are then compared case-sensitively, unlike
        /// HasContent, and passing no contents lets any content pass.
        /// </summary>
        public bool IsSpecialIdentifierWithContent (string trigger, params string[] contents) {
            if (!Matches (TokenType.SPECIAL_ID, trigger)) {
                return false;
            }

            if (contents.Length == 0) {
                return true;
            }

            foreach (string content in contents) {
                if (content != null && content.Equals (GetContents ())) {
                    return true;
                }
            }

            return false;
        }

        public bool IsInteger () {
            return Is (TokenType.INTEGER);
        }

        public bool IsBool () {
            return Is (TokenType.BOOL);
        }

        public bool IsFloat () {
            return Is (TokenType.FLOAT);
        }

        public bool IsDouble () {
            return Is (TokenType.DOUBLE);
        }

        /// <summary>
        /// Strings and booleans count as constants but not as numbers; IsConstant adds them to the
        /// three numeric kinds.
        /// </summary>
        public bool IsNumber () {
            return (IsInteger () || IsFloat () || IsDouble ());
        }

        public bool IsConstant () {
            return (IsInteger () || IsFloat () || IsDouble () || IsString () || IsBool ());
        }

        public bool IsString () {
            return Is (TokenType.STRING);
        }

        /// <summary>
        /// The shape is kind:contents (line:pos) Trigger: trigger. For example, an integer 42 at
        /// the start prints INTEGER:42 (1:1) with an empty trigger.
        /// </summary>
        public override string ToString () {
            return $"{GetTokenType().ToString()}:{GetContents()} ({_line}:{_pos}) Trigger: {GetTrigger()}";
        }
    }
}
