/*
 * Links each row of a state machine to other blueprint objects or state machines. When a row
 * fires, the owning machine's ID is written as the project's linked-state value under both names.
 * The global flag is raised so Blueprint_EndOfFrame blanks the value once the frame ends. Each
 * linked machine is then asked to re-evaluate through AssociatedStates; for a BlueprintObject,
 * every machine in its StateFSM list is asked.
 */
using System.Collections;
using System.Collections.Generic;
using Expression.api;
using Blueprint.framework.api;

namespace Blueprint.framework.impl {
    public sealed class BlueprintAssociatedExp {
        /// <summary>
        /// Set by BlueprintFSM.SetterAssociatedState; until then the empty default is what gets
        /// published.
        /// </summary>
        public string ID{ get{ return _id; } set{ _id = value; } }
        string _id = "";
        
        /// <summary>
        /// An ArrayList, so one row can hold both BlueprintObject and BlueprintFSM entries.
        /// </summary>
        Dictionary< int, ArrayList > _associatedList = new Dictionary< int, ArrayList >();

        public BlueprintAssociatedExp(){}
        public void ActiveAssociated( int index, string project_name ){
            if( _associatedList.ContainsKey( index ) ){
                for( int i = 0; i < _associatedList[index].Count; i++ ){

                    // The type must match exactly; any other entry is cast to BlueprintFSM.
                    if( _associatedList[index][i].GetType() == typeof( BlueprintObject ) ){
                        Active( ( BlueprintObject )_associatedList[ index ][ i ], project_name );
                    }else{
                        Active( ( BlueprintFSM )_associatedList[ index ][ i ], project_name );
                    }
                    
                }
            }
        }

        #region API方式
        void Active( BlueprintObject obj, string project_name ){

            //触发关联状态修改，并解除挂起状态
            FrameworkFormula.ChangeValue( project_name, "关联状态", ID );
            FrameworkFormula.ChangeValue( project_name, "StateID", ID );
            // Lets Blueprint_EndOfFrame blank both values after this frame, so the ID is visible
            // only during the frame in which the row fired.
            StateGlobalVar.IsStateIDSet = true;
            

            for( int i = 0; i < obj.StateFSM.Count; i++ ){
                // The values are written before the linked machines run, so their conditions can
                // test which machine activated them.
                obj.StateFSM [ i ].AssociatedStates( ID );
            }
        }
        void Active( BlueprintFSM fsm, string project_name ){
            
            //触发关联状态修改，并解除挂起状态
            FrameworkFormula.ChangeValue( project_name, "关联状态", ID );
            FrameworkFormula.ChangeValue( project_name, "StateID", ID );
            StateGlobalVar.IsStateIDSet = true;
            
            
            fsm.AssociatedStates( ID );
        }
        #endregion
        
        /// <summary>
        /// Entries keep insertion order, which is the order in which the linked machines are
        /// activated.
        /// </summary>
        public void AddObject( int index, BlueprintObject obj ){
            if( _associatedList.ContainsKey( index ) ){
                _associatedList[ index ].Add( obj );
            }else{
                _associatedList.Add( index, new ArrayList() { obj } );
            }
        }
        public void AddState( int index, BlueprintFSM fsm ){
            if( _associatedList.ContainsKey( index ) ){
                _associatedList[ index ].Add( fsm );
            }else{
                _associatedList.Add( index, new ArrayList() { fsm } );
            }
        }
    }
}
