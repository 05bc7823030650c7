/*
 * Resolves a type name to a Type by searching progressively wider: Type.GetType first, then the
 * Assembly-CSharp assembly, then every assembly loaded in the current domain. It returns the first
 * match, or null after logging an error.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 动作类型取得类
	/// </summary>
	public class Motion_TypeGet
	{
		/// <summary>
		/// 根据动作名称取得动作类型
		/// </summary>
		/// <param name="type_string">
		/// 类型名
		/// </param>
		/// <returns>
		/// 动作类型
		/// </returns>
		public static System.Type MotionTypeGet (string type_string)
		{
			// 取得动作类
			System.Type _m_type = System.Type.GetType(type_string);
			if (_m_type == null) 
			{
				// 取得当前程序集信息，然后根据程序集来反射类
				_m_type = Assembly.Load("Assembly-CSharp").GetType(type_string);
				if (_m_type == null) 
				{
					// The first loaded assembly that contains the name wins, and that fallback is
					// logged.
					foreach (Assembly _m_assembly in AppDomain.CurrentDomain.GetAssemblies()) 
					{
						_m_type = _m_assembly.GetType(type_string);
						if (_m_type != null)
						{
							Debug.Log(_m_assembly + " --- " + type_string + "，在其他程序集中加载到该类型！");
							break;
						}
					}
				} 
			}
			if (_m_type == null)
			{
				Debug.LogError("Type: " + type_string + "，该类型在所有程序集中都不存在！");
			}
			
			return _m_type;
		}
	}
}
