/*
 * An expression function that turns a value into a typed state value. It takes two arguments: a
 * type name resolved through InputTypeConfig, and a value expression whose result BlueDataConvert
 * converts to that type. It returns the converted object. If the type is unknown, the value
 * expression's text is null or conversion fails, it logs an error and returns null instead.
 */
using System;
using System.Collections.Generic;

using Expression.api;

namespace Blueprint.framework.impl {
	public class Blue_State_SystemSet : ICustomFunction {
        Type _type;
        /// <summary>
        /// Reports the type from the most recent Evaluate, even if that call failed later on; it is
        /// null before the first call or after an unknown type name.
        /// </summary>
        public Type ExpType{ get{ return _type; } set{} }

        public object Evaluate( List< ExpressionTree > args ){
			string type_string = args [ 0 ].Evaluate().ToString();

            _type = InputTypeConfig.InputTypeGet( type_string );

            #region 检查与错误输出
			if( _type == null ){
				UnityEngine.Debug.LogError( "错误>>>State:状态值 设置函数，当前类型无法识别，类型为：" + type_string + "，请检查！" );
				return null;
			}

            // Tests the expression's own text before anything is evaluated.
            if( args[ 1 ].ToString() == "null" ){
				UnityEngine.Debug.LogError( "错误>>>State:状态值 设置函数，值设置错误，类型为：" + type_string + "，值为：" +  "null" + "，错误信息：" + "当前状态表达式无法转换为所需状态值，请检查！" );
				return null;
            }
			// The value is evaluated and handed on as a string, so conversion always starts from
			// text.
			string para_value = args [ 1 ].Evaluate().ToString();

			object value;
			string errorString = "";
			if( !BlueDataConvert.ConvertValue( _type, para_value, out value, ref errorString ) ){
				UnityEngine.Debug.LogError( "错误>>>State:状态值 设置函数，值设置错误，类型为：" + type_string + "，值为：" + para_value + "，错误信息：" + errorString + "，请检查！" );
				return null;
            }
            #endregion
            

			return value;
		}
		
		public int ParameterNumber() {
			return 2;
		}
	}
}
