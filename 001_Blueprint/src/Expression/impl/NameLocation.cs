using Expression.api;

namespace Expression.impl
{
    public class NameLocation : PositionLocate
    {
		private string _value;
		private int _line;
		private int _pos;

        public NameLocation(string value)
        {
	        _value = value;
            _line = 1;
            _pos = 1;
        }
        
        public string GetValue()
        {
            return _value;
        }

        public int GetLine()
        {
            return _line;
        }

        public int GetPos()
        {
            return _pos;
        }
    }
}
