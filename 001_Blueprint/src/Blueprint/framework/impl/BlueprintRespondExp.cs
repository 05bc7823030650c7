/*
 * Stores, for each row, the actions to run and the expression that supplies each action's value,
 * and runs them when that row becomes active.
 */
using System.Collections.Generic;
using Expression.api;
using Blueprint.framework.api;

namespace Blueprint.framework.impl {
    public sealed class BlueprintRespondExp {
        /// <summary>
        /// AddRespondExp fills both dictionaries together, so position i in one row's action list
        /// matches position i in its expression list.
        /// </summary>
        Dictionary< int, List< BlueActionBehaviour > > _respondInstanceDic = new Dictionary< int, List< BlueActionBehaviour > >();
        Dictionary< int, List< ExpressionTree > > _respondExp = new Dictionary< int, List< ExpressionTree > >();

        public BlueprintRespondExp(){}
        public void Active( int index ){
            // A row with no registered actions does nothing.
            if( _respondInstanceDic.ContainsKey( index ) ){
                for( int i = 0; i < _respondInstanceDic[index].Count; i++ ){
                    if( _respondInstanceDic[index][i] != null ){
                        // Each value is evaluated just before its own action runs, in registration
                        // order; a null instance is skipped and its expression is not evaluated.
                        _respondInstanceDic[index][i].SetValue( _respondExp[index][i].Evaluate() );
                        #region 接口注销方案
                        _respondInstanceDic[index][i].Action();	
                        #endregion
                    }
                }
            }
        }

        public void AddRespondExp( int index, BlueActionBehaviour instance, ExpressionTree exp ){
            // The first action added for a row creates both lists at once, which keeps them the
            // same length.
            if( !_respondInstanceDic.ContainsKey( index ) ){
                _respondInstanceDic.Add( index, new List< BlueActionBehaviour >() );
                _respondExp.Add( index, new List< ExpressionTree >() );
            }

            _respondInstanceDic [ index ].Add( instance );
            _respondExp [ index ].Add( exp );
        }
    }
}
