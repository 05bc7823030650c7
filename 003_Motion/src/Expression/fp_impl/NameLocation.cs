using Expression.fp_api;

namespace Expression.fp_impl
{
/// <summary>
/// 定位标识
/// </summary>
public class NameLocation : PositionLocate
{
	private string _value;
	private int _line;
	private int _pos;

	public NameLocation(string value)
	{ 
		this._value = value;
		this._line = 1;
		this._pos = 1;
	}

	public string GetValue()
	{
		return this._value;
	}

	public int GetLine()
	{
		return this._line;
	}

	public int GetPos()
	{
		return this._pos;
	}
}
}
