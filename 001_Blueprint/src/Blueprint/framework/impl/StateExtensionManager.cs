/*
 * Keeps a registry of state expression functions. AddExtension resolves a type name and creates an
 * instance with its parameterless constructor. It registers that instance with CustomFunctions
 * under the given id, so expressions can call it, and records the type in StateTypeDic. IsCreated
 * and GetTriggerType then look ids up in that dictionary.
 */
using System;
using System.Collections.Generic;
using Expression.impl;
using Expression.api;


namespace Blueprint.framework.impl {
    internal class StateExtensionManager {

        public static Dictionary< string, Type > StateTypeDic;

        static StateExtensionManager(){
            StateTypeDic = new Dictionary< string, Type >();	
        }

        //添加状态表达式扩展
        public static bool AddExtension( string id, string full_name ){
            
            //获取类实例
			Type type = InputTypeConfig.InputTypeGet( full_name );
			// An unknown type name returns false without reporting an error.
			if( type == null ){
				return false;
			}
            

            //实例化
            ICustomFunction state_scripts = null;
            try{
                state_scripts = Activator.CreateInstance( type ) as ICustomFunction;
            } catch( MemberAccessException ){
            }
            if( state_scripts == null ){
                FrameworkErrorManager.Add( FrameworkError.Error( "", "StateClass：" + type + "，" + "该状态表达式类实例化失败，请确认系统中是否包含该类的扩展！", "状态表达式扩展" ) );
                return false;
            }
            

            //添加状态表达式
            CustomFunctions.Add( id, state_scripts );
            // A repeated id makes Dictionary.Add throw.
            StateTypeDic.Add( id, type );

            return true;

        }

        public static bool IsCreated( string id ){
            if( StateTypeDic.ContainsKey( id ) ){
                return true;
            }

            return false;
        }

        public static Type GetTriggerType( string id ){
            if( StateTypeDic.ContainsKey( id ) ){
                return StateTypeDic[ id ];
            }

            // An unknown id gives null instead of throwing.
            return null;
        }

        static void Clear(){
            StateTypeDic.Clear();
        }
    }
}
