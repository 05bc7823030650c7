using UnityEngine;
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 取得动作计数类；用于checkvar时判断是否需要等待
	/// </summary>
	public class Motion_SubWaitCoroutine
	{
		private static List<bool> _count = new List<bool>();
		
		/// <summary>
		/// Running数量
		/// </summary>
		/// <value>
		/// The running count.
		/// </value>
		public static int Count
		{
			get
			{
				return _count.Count;
			}
		}
		
		/// <summary>
		/// 增加一个Running数量
		/// </summary>
		public static void AddOne()
		{
			_count.Add(true);
		}
		
		/// <summary>
		/// 减少一个Running数量
		/// </summary>
		public static void RemoveOne()
		{
			if (_count.Count > 0)
			{
				_count.RemoveAt(_count.Count - 1);   
			}
		}
		
		public static void Clear()
		{
			_count.Clear();
		}
	}
}
