/*
 * Parse problem holding a position, a message and a severity. Because the constructor is
 * protected, it is built through Warning or Error or by subclasses. Both factories prefix the
 * message with the line and character number when the position's line is above 0, and otherwise
 * keep the message as given.
 */
using Expression.fp_api;

namespace Expression.fp_impl
{
/// <summary>
/// 表达式解析错误信息类
/// </summary>
public class ParseError
{
	public enum Severity
	{
		WARNING,
		ERROR
	}

	private PositionLocate _pos;
	private string _message;
	private ParseError.Severity _severity;

	protected ParseError(PositionLocate pos, string message, ParseError.Severity severity)
	{
		this._pos = pos;
		this._message = message;
		this._severity = severity;
	}

	/// <summary>
	/// 获取警告信息对象
	/// </summary>
	public static ParseError Warning(PositionLocate pos, string msg)
	{
		string message = msg;
		if (pos.GetLine() > 0)
		{
			message = "警告>>>行号：" + pos.GetLine() + "，字符序号：" + pos.GetPos() + ", 警告信息：" + msg;
		}
		return new ParseError(pos, message, ParseError.Severity.WARNING);
	}

	/// <summary>
	/// 获取错误信息对象
	/// </summary>
	public static ParseError Error(PositionLocate pos, string msg)
	{
		string message = msg;
		if (pos.GetLine() > 0)
		{
			message = "错误>>>行号：" + pos.GetLine() + "，字符序号：" + pos.GetPos() + ", 警告信息：" + msg;
		}
		return new ParseError(pos, message, ParseError.Severity.ERROR);
	}

	public PositionLocate GetPosition()
	{
		return this._pos;
	}

	public string GetMessage()
	{
		return this._message;
	}

	public ParseError.Severity GetSeverity()
	{
		return this._severity;
	}

	public override string ToString()
	{
		// Combines the enum name, WARNING or ERROR, with the already prefixed message.
		return "类型：" + this._severity.ToString() + "，信息：" + this._message;
	}
}
}
