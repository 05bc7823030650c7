/*
 * Wraps Unity's console logging and adds tagged variants that prefix each message with a fixed
 * label, the task name stored by SetterTaskName, and a case name given per call. The task name is
 * static state shared by every tagged call, so it should be set before case callbacks log; until
 * then it stays empty. The plain overloads forward straight to UnityEngine.Debug.
 */
namespace Blueprint.TEE
{
    using System;
    using System.Text;

    using UnityEngine;

    public class TEEDebug
	{
		/// <summary>
		/// One builder is shared by all tagged overloads; each call empties it first, so text from
		/// an earlier message never leaks into the next.
		/// </summary>
		private static StringBuilder _builder = new StringBuilder();

		private static string _taskName = "";

		private static string _prefix = "教练考";







		/// <summary>
		/// 渲染器回调中打印任务案例名信息 - 设置器
		/// </summary>
		public static void SetterTaskName(string task_name)
		{
			// The value is kept until replaced, and every later tagged log in any case uses it.
			_taskName = task_name;
		}

		/// <summary>
		/// 同 UnityEngine.Debug.Log 方法
		/// </summary>
		public static void Log(System.Object message)
		{
			// A null message logs the text null instead of calling ToString on it.
			if (message == null)
			{
				Debug.Log("null");
				return;
			}
			Debug.Log(message.ToString());
		}






		/// <summary>
		/// 适用于用户自动回调中打印信息方法，打印信息包含（案例名）
		/// </summary>
		public static void Log(System.Object message, string case_name)
		{
			// Rebuilds the whole line on each call: the prefix, the task-name label and task name,
			// the case-name label and case name, two spaces, then the message, with --- between
			// the parts.
			_builder.Remove(0, _builder.Length);
			_builder.Append(_prefix);
			_builder.Append("---项目名：");
			_builder.Append(_taskName);
			_builder.Append("---案例名：");
			_builder.Append(case_name);
			_builder.Append("---  ");
			// A null message appends the word null, so the header is still logged.
			if (message == null)
			{
				_builder.Append("null");
			}
			else
			{
				_builder.Append(message.ToString());
			}
			Debug.Log(_builder.ToString());
		}


		/// <summary>
		/// 参考 UnityEngine.Debug.Log(message, context)
		/// </summary>
		public static void Log(System.Object message, UnityEngine.Object context)
		{
			Debug.Log(message, context);
		}


		/// <summary>
		/// 同 UnityEngine.Debug.LogError(message) 方法
		/// </summary>
		public static void LogError(System.Object message)
		{
			Debug.LogError(message);
		}

		/// <summary>
		/// 适用于用户自动回调中打印错误方法，打印信息包含（案例名）
		/// </summary>
		public static void LogError(System.Object message, string case_name)
		{
			// Uses the same layout as the tagged Log, sent as an error.
			_builder.Remove(0, _builder.Length);
			_builder.Append(_prefix);
			_builder.Append("---项目名：");
			_builder.Append(_taskName);
			_builder.Append("---案例名：");
			_builder.Append(case_name);
			_builder.Append("---  ");
			if (message == null)
			{
				_builder.Append("null");
			}
			else
			{
				_builder.Append(message.ToString());
			}
			Debug.LogError(_builder.ToString());
		}

		/// <summary>
		/// 参考 UnityEngine.Debug.LogError(metohd, context)
		/// </summary>
		public static void LogError(System.Object message, UnityEngine.Object context)
		{
			Debug.LogError(message, context);
		}



		/// <summary>
		/// 参考 UnityEngine.Debug.LogException(exception)
		/// </summary>
		public static void LogException(Exception exception)
		{
			Debug.LogException(exception);
		}

		/// <summary>
		/// 参考 UnityEngine.Debug.LogException(exceprion method , context)
		/// </summary>
		public static void LogException(Exception exception, UnityEngine.Object context)
		{
			Debug.LogException(exception, context);
		}




		/// <summary>
		/// 参考 UnityEngine.Debug.LogWarning(message)
		/// </summary>
		public static void LogWarning(System.Object message)
		{
			Debug.LogWarning(message);
		}

		/// <summary>
		/// 适用于用户自动回调中打印警告方法，打印信息包含（案例名）
		/// </summary>
		public static void LogWarning(System.Object message, string case_name)
		{
			// Uses the same layout again, sent as a warning.
			_builder.Remove(0, _builder.Length);
			_builder.Append(_prefix);
			_builder.Append("---项目名：");
			_builder.Append(_taskName);
			_builder.Append("---案例名：");
			_builder.Append(case_name);
			_builder.Append("---  ");
			if (message == null)
			{
				_builder.Append("null");
			}
			else
			{
				_builder.Append(message.ToString());
			}
			Debug.LogWarning(_builder.ToString());
		}

		/// <summary>
		/// 参考 UnityEngine.Debug.LogWarning(message , context)
		/// </summary>
		public static void LogWarning(System.Object message, UnityEngine.Object context)
		{
			Debug.LogWarning(message, context);
		}
	}
}
