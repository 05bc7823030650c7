/*
 * Relays the trigger IDs recorded by state machines to whatever handlers have been registered.
 */
using System;

namespace Blueprint.framework.impl {
    public sealed class StateMediation {
        static Action< string > _addTriggerAction;
        public static void SetAddTriggerAction( Action< string > action ){
            // Handlers accumulate, so registering the same handler twice runs it twice for each
            // ID.
            _addTriggerAction += action;
        }

        public static void StartRecord(){

        }
        public static void StopRecord(){

        }

        //记录触发ID
        public static void AddTriggerID( string trigger_id ){
            // With no handler registered, IDs are dropped.
            if( _addTriggerAction != null ){
                _addTriggerAction( trigger_id );
            }
        }
    }
}
