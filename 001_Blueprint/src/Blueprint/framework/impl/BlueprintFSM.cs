/*
 * Runs one state machine, identified as 'object.state', whose rows pair a condition, a state
 * value, actions and linked machines. On a trigger, the condition expression picks the first row
 * that holds. That row's state expression may change the shared state variable. Only if the value
 * really changed are the row's actions fired, the linked machines activated and the trigger
 * recorded. Linked machines enter through AssociatedStates and follow the same path without
 * recording.
 */
using Blueprint.framework.api;

namespace Blueprint.framework.impl {
    //蓝图状态机
    public sealed class BlueprintFSM {

        //状态ID
        public string ID{ get; set; }
        public string ObejctID{ get; set; }
        public string StateID{ get; set; }
		public string ProjectName{ get; set; }
        public string PackageName{ get; set; }

        //状态变量
        public StateVariable StateVar{ get; set; }

        //逻辑判断表达式
        BlueprintLogicalExp _logicalExp = new BlueprintLogicalExp();

        //状态跳转表达式
        BlueprintStateExp _stateExp = new BlueprintStateExp();

        //状态响应表达式
        BlueprintRespondExp _respondExp = new BlueprintRespondExp();

        //关联状态
        BlueprintAssociatedExp _associatedExp = new BlueprintAssociatedExp();

		public BlueprintFSM( string object_id, string state_id, string package_name, StateVariable state_variable ){
            ObejctID = object_id;
            StateID = state_id;
            // The same ID is stamped into the associated expression, which publishes it when
            // linked machines are activated.
            ID = ObejctID + "." + StateID;
            PackageName = package_name;
            StateVar = state_variable;
        }

        //设置
        public void Setter( BlueprintLogicalExp logical_exp, 
                            BlueprintStateExp state_exp, 
                            BlueprintRespondExp respond_exp ){
            // Row indices must line up across the three expressions: row i of the conditions
            // selects row i of the state values and of the actions. Until this is called, the
            // empty defaults make StateAsk return -1, so events do nothing.
            _logicalExp = logical_exp;
            _stateExp = state_exp;
            _respondExp = respond_exp;
        }
        public void SetterAssociatedState( BlueprintAssociatedExp associated_exp ){
            // Without this ID the associated expression would publish an empty string as the
            // linked-state value.
            _associatedExp = associated_exp;
            _associatedExp.ID = ID;
        }

        //触发调用
        public void ReceiveEvent( string trigger_id ){
            int index = _logicalExp.StateAsk();
            
            if( index == -1 || !CalculateState( index ) ){
                return;
            }

            // Reached only when the state value changed; an event that leaves the value as it was
            // is not recorded.
            RecordTrigger( trigger_id );
            
        }
        void RecordTrigger( string trigger_id ){
			// ProjectName is not set by the constructor; it is read here and when linked machines
			// are activated.
			if( StateGlobalVar.CurrentPlayState == PlayState.Recording && TriggerTableManager.IsRecordTrigger( ProjectName, trigger_id ) ){
                StateMediation.AddTriggerID( trigger_id );
			}
        }

        //状态计算
        //有状态跳转返回true，无跳转返回false
        bool CalculateState( int row_index ){
            if( !_stateExp.Transition( row_index, StateVar ) ){
                return false;
            }
            
            // The row's own actions run before the linked machines are asked to re-evaluate.
            Active( row_index );
            _associatedExp.ActiveAssociated( row_index, ProjectName );

            return true;
        }
        
        //执行状态对应Action
        void Active( int index ){
            _respondExp.Active( index );
        }
        
        //关联状态机被动响应
        public void AssociatedStates( string parent_id ){
            int index = _logicalExp.StateAsk();

            if( index == -1 ){
                return;
            }

            CalculateState( index );
        }
    }
}
