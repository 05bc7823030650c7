/*
 * Builds the runtime model of an interactive scene from spreadsheet table sets in two passes. The
 * first pass walks every row of every table, creating objects backed by GameObjects, state
 * variables and action variables, checking trigger and action names against their tables, and
 * recording for each object which states, actions and triggers it owns and which rows define them.
 * The second pass returns to those recorded rows. It attaches action and trigger components to
 * each object's GameObject, compiles each state's logical, state and response expressions into a
 * state machine, and then links state machines to associated states and objects. Init must be
 * called once, with the project name, before anything is built. Each problem adds an error with
 * cell position and file path to FrameworkErrorManager, and most of them stop the current pass at
 * once.
 */
using Blueprint.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

using Blueprint.framework.api;
using Expression.api;

namespace Blueprint.framework.impl
{
    /// <summary>
    /// Per-instance state fills up during Init and is never cleared; the dictionaries below carry
    /// what the first pass learned into the second pass.
    /// </summary>
    internal sealed class BlueprintObjectInitializer
    {
        /// <summary>
        /// Shared bool state variable handed to every log, error and warn action built in
        /// InitState, so all those debug actions drive this one variable instead of a per-row one;
        /// assigned in Init.
        /// </summary>
        StateVariable _actionStateValue = null;
        /// <summary>
        /// Constant "true" expression paired with every debug action as its response value in the
        /// response set; assigned in Init.
        /// </summary>
        ExpressionTree _actionValue = null;
        /// <summary>
        /// Table sets indexed as [set][table][row][column letter]; the constructor replaces this
        /// empty list with the caller's list.
        /// </summary>
        List<BlueTableSet> _state_DataDic = new List<BlueTableSet>();

        /// <summary>
        /// Object ids, already package-qualified, in the order their rows appear; every second-pass
        /// step walks this list, so sheet order decides build order.
        /// </summary>
        List<string> _objectList = new List<string>();
        /// <summary>
        /// Package of each object defined inside a #start block; objects outside any block have no
        /// entry, which the second pass reads as an empty package.
        /// </summary>
        Dictionary<string, string> _objectPackageName = new Dictionary<string, string>();
        /// <summary>
        /// State ids per object, each listed once however many rows the state spans.
        /// </summary>
        Dictionary<string, List<string>> _objStateList = new Dictionary<string, List<string>>();
        /// <summary>
        /// Rows of each state, keyed by object id and state id concatenated with no separator
        /// ("Door" and "Open" give "DoorOpen"). Each int[] is {table index, row index, set index};
        /// the first entry is the row that declared the state, and later entries are its
        /// continuation rows in sheet order.
        /// </summary>
        Dictionary<string, List<int[]>> _objectStateIndex = new Dictionary<string, List<int[]>>();
        /// <summary>
        /// Action ids per object as resolved in the first pass, including any package prefix.
        /// </summary>
        Dictionary<string, List<string>> _objActionList = new Dictionary<string, List<string>>();
        /// <summary>
        /// Declaring row of each action, keyed and laid out like the state index but holding a
        /// single {table, row, set} entry.
        /// </summary>
        Dictionary<string, int[]> _objectActionIndex = new Dictionary<string, int[]>();
        /// <summary>
        /// Trigger names per object as resolved in the first pass, including any package prefix.
        /// </summary>
        Dictionary<string, List<string>> _objTriggerList = new Dictionary<string, List<string>>();
        /// <summary>
        /// Declaring row of each trigger, {table, row, set}, keyed by object id plus trigger name.
        /// </summary>
        Dictionary<string, int[]> _objectTriggerIndex = new Dictionary<string, int[]>();

        /// <summary>
        /// Project under which every manager stores and looks up objects, variables, expressions
        /// and instances; set by Init.
        /// </summary>
        string _projectName = "";

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so the table sets must stay unchanged
        /// until Init has finished.
        /// </summary>
        public BlueprintObjectInitializer( List<BlueTableSet> state_data )
        {
            _state_DataDic = state_data;
        }

        /// <summary>
        /// Runs the whole build for one project and returns false if any step reported an error.
        /// InitFramework runs even when InitVariable failed, so errors from both passes can be
        /// collected in one call.
        /// </summary>
        public bool Init( string project_name )
        {
            _projectName = project_name;

            // The debug variable and expression are created before either pass so that InitState
            // can hand them to log, error and warn actions. The create calls take no project name,
            // while the lookups that follow pass _projectName.
            FrameworkFormula.CreateStateVariable( "__logStateAction__", "StateValue", typeof( bool ), "true" );
            _actionStateValue = FrameworkFormula.GetStateVariable( _projectName, "__logStateAction__", "StateValue" );
            FrameworkFormula.CreateExpression( "__Special__Log__ActionValue__", "true" );
            _actionValue = FrameworkFormula.GetExpression( _projectName, "__Special__Log__ActionValue__" );

            // Starts true and only ever turns false; a failed first pass does not skip the second.
            bool result = true;
            if ( !InitVariable() )
                result = false;

            if ( !InitFramework() )
                result = false;
            return result;
        }

        bool InitVariable()
        {
            bool result = true;

            // object_id, state_id and state_fullName carry across rows, so rows without B or C
            // belong to the last object and state seen. None of them is cleared by #start, #end or
            // the end of a table; a new object row clears state_id and state_fullName.
            string object_id = "";
            string state_id = "";
            string state_fullName = "";
            // Active package from the latest #start row; cleared by #end and at the end of each
            // table.
            string packageName = ""; 

            #region 状态、响应、触发、ObjectID记录

            for ( int i = 0; i < _state_DataDic.Count; i++ )
            {
                for ( int j = 0; j < _state_DataDic[i].Count; j++ )
                {
                    for ( int k = 0; k < _state_DataDic[i][j].RowCount; k++ )
                    {
                        string[] rowData = new string[]
                        { 
                            _state_DataDic[i][j][k]["B"], _state_DataDic[i][j][k]["C"], _state_DataDic[i][j][k]["D"],
                            _state_DataDic[i][j][k]["E"], _state_DataDic[i][j][k]["F"], _state_DataDic[i][j][k]["G"],
                            _state_DataDic[i][j][k]["H"], _state_DataDic[i][j][k]["I"]
                        };

                        #region #start:packageName

                        // Case-insensitive prefix match, so "#START:pkg" also opens a package. The
                        // split accepts both the ASCII and the full-width colon: "#start:ui" gives
                        // {"#start","ui"} and package "ui". "#start" alone or "#start:a:b" gives 1
                        // or 3 parts and is reported, and the previous package stays active.
                        if ( rowData[ 0 ].StartsWith( "#start", StringComparison.CurrentCultureIgnoreCase ) )
                        {
                            string[] array = rowData[0].Split( new char[] { ':', '：' } );
                            if ( array.Length != 2 )
                            {
                                FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[i][j].Pos( k, "B" ), "参数：" + rowData[0] + "，该 #start 包格式错误，应为 #start:包名 结构！", _state_DataDic[i][j].FilePath ) );
                                result = false;
                                continue;
                            }
                            else
                            {
                                packageName = array[1];
                                continue;
                            }
                        }

                        #endregion

                        #region #end

                        // Closing marker; the rest of the row is ignored, and later objects get no
                        // prefix until the next #start.
                        if ( rowData[ 0 ].StartsWith( "#end", StringComparison.CurrentCultureIgnoreCase ) )
                        {
                            packageName = "";
                            continue;
                        }

                        #endregion

                        #region 关于对象的特殊处理

                        // A filled column B starts a new object. Inside a package the id is
                        // qualified, so "Door" under "#start:ui" becomes "ui:Door". The duplicate
                        // check uses the qualified id, so the same short name may appear in
                        // different packages.
                        if ( rowData[ 0 ] != "" )
                        {
                            object_id = rowData[ 0 ];
                            state_id = "";
                            state_fullName = "";
                            if ( packageName != "" )
                            {
                                object_id = packageName + ":" + object_id;
                            }
                            if ( BlueprintObjectManager.IsCreatedObject( _projectName, object_id ) == false )
                            {
                                GameObject obj = null;
                                // Column C names an existing GameObject in the scene; if it is not
                                // found the whole pass stops. When C is empty, a new GameObject
                                // named id + "_EmptyObj" is created and registered through
                                // AddEmptyObj, so the object still has a host for components.
                                if ( rowData[ 1 ] != "" )
                                {
                                    obj = GameObjectTools.FindGameObject( rowData[ 1 ] );
                                    if ( obj == null )
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "C" ), "物体名：" + rowData[ 1 ] + "，该物体在场景中找不到！", _state_DataDic[ i ][ j ].FilePath ) );
                                        return false;
                                    }
                                }
                                else
                                {
                                    obj = new GameObject( object_id + "_EmptyObj" );
                                    BlueprintObjectManager.AddEmptyObj( _projectName, obj );
                                }

                                // The object is registered with the manager before AddObjectID
                                // records it locally, so IsCreatedObject sees it for the rest of
                                // the pass.
                                BlueprintObject blue_obj = new BlueprintObject( object_id, obj );
                                BlueprintObjectManager.AddBlueObject( _projectName, object_id, blue_obj );
                                AddObjectID( object_id, packageName );
                            }
                            else
                            {
                                // A repeated object id stops the pass.
                                FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "B" ), "对象名：" + object_id + "，该对象已创建，请检查！", _state_DataDic[ i ][ j ].FilePath ) );
                                result = false;
                                return false;
                            }
                        }

                        #endregion

                        else if ( object_id != "" )
                        {
                            #region 触发

                            // Trigger row: "#触发" must match exactly, "#trigger" in any case.
                            // Column D names the trigger, and the package-qualified name wins when
                            // the trigger table has it. Under package "ui", "Click" resolves to
                            // "ui:Click" if that exists; otherwise plain "Click" is used and must
                            // exist.
                            if ( rowData[ 1 ] == "#触发" || rowData[ 1 ].ToLower() == "#trigger" )
                            {
                                string trigger_name = rowData[2];

                                bool isChange = false;

                                if (packageName != "")
                                {
                                    if (TriggerTableManager.IsCreated( _projectName, packageName + ":" + trigger_name))
                                    {
                                        trigger_name = packageName + ":" + trigger_name;
                                        isChange = true;
                                    }
                                }

                                if (isChange == false && TriggerTableManager.IsCreated( _projectName, trigger_name ) == false )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "D" ), "触发参数：" + trigger_name + "，该触发无法在触发表中查询到，请检查！", _state_DataDic[ i ][ j ].FilePath ) );
                                    return false;
                                }

                                // Each object may use a resolved trigger name once. The resolved
                                // name is compared, not the typed text, so "Click" and "ui:Click"
                                // are separate entries.
                                if ( _objTriggerList.ContainsKey( object_id ) && _objTriggerList[ object_id ].Contains( trigger_name ) )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "D" ), "触发参数：" + trigger_name + "，该触发已在该对象中定义，同样的触发在一个对象中只能定义一次！", _state_DataDic[ i ][ j ].FilePath ) );
                                    return false;
                                }

                                // Saved as {table, row, set} so InitTrigger can return to this row
                                // for columns E and F.
                                AddTriggerIndex( object_id, trigger_name, new int[] { j, k, i } );
                            }

                            #endregion

                            #region 响应

                            else if ( rowData[ 1 ] == "#响应" || rowData[ 1 ].ToLower() == "#action" )
                            {
                                // Action row, marked "#响应" or "#action" in any case: column D
                                // names the action, resolved against the action table with the
                                // same package-first rule as triggers.
                                if ( rowData[ 2 ] != "" )
                                {
                                    string action_id = rowData[ 2 ];

                                    bool isChange = false;
                                    if (packageName != "")
                                    {
                                        if (ActionTableManager.IsCreated( _projectName, packageName + ":" + action_id))
                                        {
                                            action_id = packageName + ":" + action_id;
                                            isChange = true;
                                        }
                                    }

                                    if (isChange == false && ActionTableManager.IsCreated( _projectName, action_id ) == false )
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "D" ), "响应参数：" + action_id + "，该响应无法在响应表中查询到，请检查！", _state_DataDic[ i ][ j ].FilePath ) );
                                        return false;
                                    }
                                    AddActionIndex( object_id, action_id, new int[] { j, k, i } );
                                    // Each action gets its own state variable, whose full name is
                                    // "#响应." + object id + "." + action id, e.g.
                                    // "#响应.ui:Door.Open". It is typed by column E and initialised
                                    // from column F, and InitAction later fetches it by this exact
                                    // name and binds it to the action component.
                                    if ( FrameworkFormula.IsCreatedStateVariable( _projectName, "#响应." + object_id + "." + action_id ) == false )
                                    {
                                        // Type is resolved before creation so the same type can be
                                        // registered with Blueprint_TEE_Mediation once creation
                                        // succeeds.
                                        Type c_type = InputTypeConfig.InputTypeGet(rowData[3]);

                                        if ( FrameworkFormula.CreateStateVariable( "#响应." + object_id, action_id, rowData[3], rowData[4] ) == false )
                                        {
                                            // Only the first formula error is quoted; with an
                                            // empty error list the message ends with no detail.
                                            string error = "";
                                            if ( FrameworkFormula.Errors.Count > 0 )
                                                error = FrameworkFormula.Errors[ 0 ].GetMessage();

                                            FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "D" ), "响应变量：#响应." + object_id + "." + action_id + "，该响应值创建错误，错误信息：" + error, _state_DataDic[ i ][ j ].FilePath ) );
                                            return false;
                                        }

                                        Blueprint_TEE_Mediation.AddActionVar( "#响应." + object_id + "." + action_id, c_type );
                                    }
                                    else
                                    {
                                        // A repeated action variable on one object is reported,
                                        // but unlike most errors here scanning continues and only
                                        // the final result becomes false.
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "D" ), "响应变量名：#响应." + object_id + "." + action_id + "，该响应变量已创建，同一个对象下，不能有同名响应！", _state_DataDic[i][j].FilePath ) );
                                        result = false;
                                    }
                                }
                                else
                                {
                                    // Action row with an empty column D: reported, scanning
                                    // continues.
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "D" ), "对象名：" + object_id + "，该对象对应的响应名为空！", _state_DataDic[i][j].FilePath ) );
                                    result = false;
                                }
                            }

                            #endregion

                            #region 状态

                            else if ( rowData[ 1 ] != "" )
                            {
                                // Any other non-empty column C declares a state of the current
                                // object, with full name object id + "." + state id, e.g.
                                // "ui:Door.Open". Column D, the type, and column E, the initial
                                // value, are both required.
                                state_id = rowData[ 1 ];
                                state_fullName = object_id + "." + state_id;     

                                if ( rowData[ 2 ] == "" || rowData[ 3 ] == "" )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "D" ), "状态ID：" + state_fullName + "，该状态无状态值，请检查表格填写是否正确！", _state_DataDic[ i ][ j ].FilePath ) );
                                    return false;
                                }

                                // State names must be unique per object, and a repeat stops the
                                // pass. On success the state is also registered with
                                // Blueprint_TEE_Mediation under the same dotted name and type.
                                if ( FrameworkFormula.IsCreatedStateVariable( _projectName, state_fullName ) == false )
                                {
                                    Type state_type = InputTypeConfig.InputTypeGet(rowData[2]);
                                    if ( FrameworkFormula.CreateStateVariable( object_id, state_id, rowData[2], rowData[3] ) == false )
                                    {
                                        string error = "";
                                        if ( FrameworkFormula.Errors.Count > 0 )
                                            error = FrameworkFormula.Errors[ 0 ].GetMessage();

                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "E" ), "状态ID：" + state_fullName + "，该状态值创建错误，错误信息：" + error, _state_DataDic[ i ][ j ].FilePath ) );
                                        return false;
                                    }

                                    Blueprint_TEE_Mediation.AddStateVar( object_id + "." + state_id, state_type );
                                }
                                else
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "C" ), "对象：" + object_id + "，状态：" + state_id + "，该状态已创建，同一个对象下，状态不能重名，请检查表格填写是否正确！", _state_DataDic[i][j].FilePath ) );
                                    return false;
                                }
                                // The declaring row becomes the first index entry; InitState and
                                // InitAssociatedObject use that entry for error positions.
                                AddStateIndex( object_id, state_id, new int[] { j, k, i } );
                            }
                            else
                            {
                                // Column C empty: the row continues the latest state. It is
                                // rejected when no state row has been seen yet for the current
                                // object, because a new object row resets state_fullName.
                                if ( state_fullName == "" )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "C" ), "该行状态信息归属未知，请检查表格填写是否正确！", _state_DataDic[ i ][ j ].FilePath ) );
                                    return false;
                                }
                                else
                                {
                                    // Appended under the current object id and the latest state
                                    // id, adding one more row that InitState compiles for that
                                    // state.
                                    AddStateIndex( object_id, state_id, new int[] { j, k, i } );
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            // A row that is not a marker, has no column B and comes before any
                            // object row has no owner, and the pass stops.
                            FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ i ][ j ].Pos( k, "C" ), "该行状态信息归属对象未知，请检查表格填写是否正确！", _state_DataDic[ i ][ j ].FilePath ) );
                            result = false;
                            return false;
                        }
                    }
                    // Package scope ends with each table even without #end, so a package never
                    // carries into the next table.
                    packageName = "";
                }
            }

            #endregion

            return result;
        }

        /// <summary>
        /// Second pass, in dependency order. Actions come first because InitState resolves response
        /// targets through ActionTableManager.GetActionInstance, which InitAction fills. States
        /// come next because InitTrigger and InitAssociatedObject look up state machines that
        /// InitState registers. Associations come last, once every state machine exists. The first
        /// failing step stops the rest.
        /// </summary>
        bool InitFramework()
        {
            bool result = true;
            // Scratch values passed by ref; each step assigns them before reading, so values left
            // by one step do not affect the next.
            string object_id = "";
            string state_id = "";
            string state_fullName = "";
            string packageName = ""; 

            #region 构造响应

            if(InitAction(ref packageName,ref object_id) == false)
                return false;

            #endregion

            #region 构造状态

            if(InitState(ref packageName,ref object_id, ref state_id,ref state_fullName) == false)
                return false;

            #endregion

            #region 构造触发类

            if(InitTrigger(ref packageName,ref object_id, ref state_fullName) == false)
                return false;

            #endregion

            #region 构造关联状态机

            if (!InitAssociatedObject(ref packageName,ref object_id, ref state_id,ref state_fullName))
                return false;

            #endregion
            return result;
        }

        /// <summary>
        /// For each object and each of its actions, adds a component of the type listed in the
        /// action table to the object's GameObject. It binds the component to the action's "#响应."
        /// variable, parses its table parameters, checks types, and registers it both by object and
        /// action id and by variable name. Stops at the first failure.
        /// </summary>
        bool InitAction(ref string packageName,ref string object_id)
        {
            for ( int i = 0; i < _objectList.Count; i++ )
            {
                object_id = _objectList[ i ];

                BlueprintObject blue_obj = BlueprintObjectManager.GetBlueObj( _projectName, object_id );
                // Every id in _objectList was registered in the first pass; this guards against
                // the manager returning nothing.
                if ( blue_obj == null )
                {
                    FrameworkErrorManager.Add( FrameworkError.Error( "", "对象ID：" + object_id + "，该对象，请检查表格填写是否正确！", "" ) );
                    return false;
                }
                // The package recorded when the object was defined is reapplied, so parameter
                // resolution and the component use the same package as the sheet row.
                if(_objectPackageName.ContainsKey(object_id))
                {
                    packageName = _objectPackageName[object_id];
                }
                else
                {
                    packageName = "";
                }
                for ( int j = 0; j < _objActionList[ object_id ].Count; j++ )
                {
                    string action_id = _objActionList[ object_id ][ j ];
                    StateVariable state_var = FrameworkFormula.GetStateVariable( _projectName, "#响应." + object_id + "." + action_id );
                    // Entries are {table, row, set}: element 2 is the set, element 0 the table and
                    // element 1 the row, which matches _state_DataDic[set][table].Pos(row, ...).
                    int set_index = _objectActionIndex[ object_id + action_id ][ 2 ];
                    int table_index = _objectActionIndex[ object_id + action_id ][ 0 ];
                    int row_index = _objectActionIndex[ object_id + action_id ][ 1 ];

                    if ( state_var == null )
                    {
                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "D" ), "该响应变量未创建，请检查表格填写是否正确！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                        return false;
                    }

                    // The cast throws InvalidCastException if the registered type is not a
                    // BlueActionBehaviour. The component is configured through the setters below
                    // before any parsing.
                    BlueActionBehaviour actionBehaviour = (BlueActionBehaviour)blue_obj.BlueObj.AddComponent( ActionTableManager.GetActionType( _projectName, action_id ) );
                    actionBehaviour.StateSetter( state_var );
                    actionBehaviour.ObjectSetter( blue_obj.BlueObj );
                    actionBehaviour.SetPackageName(packageName);
                    actionBehaviour.ProjectName = _projectName;

                    // Parameter column 0 of the action's table entry is split by StrSubsection.
                    // Any part equal to "this" in any case becomes the GameObject's name, so
                    // {"this","2"} on GameObject "DoorMesh" becomes {"DoorMesh","2"} before
                    // SetParserPara and GetParaArrayAll see it.
                    string[] para_str = BlueStringFormat.StrSubsection( ActionTableManager.GetActionPara( _projectName, action_id, 0 ) ).ToArray();
                    
                    for(int m = 0;m < para_str.Length;m++)
                    {
                        if(para_str[m].ToLower() == "this")
                        {
                            para_str[m] = blue_obj.BlueObj.name;
                        }
                    }

                    actionBehaviour.SetParserPara(para_str);

                    // GetParaArrayAll resolves the parts in the project and package context.
                    // ParaParser receives the resolved array, while SetParserPara kept the
                    // unresolved one.
                    string[] para = BlueStringFormat.GetParaArrayAll(_projectName,para_str,packageName);

                    if ( actionBehaviour.ParaParser(para) == false )
                    {
                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "D" ), "响应ID：" + action_id + "，该响应创建失败，响应参数格式错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                        return false;
                    }
                    // Parameter column 1 equal to "true" in any case makes the action run every
                    // frame; any other value leaves the component's default.
                    if(ActionTableManager.GetActionPara(_projectName,action_id,1).ToLower() == "true")
                    {
                        actionBehaviour.SetEveryFrame(true);
                    }

                    // Runs after parsing, so the bound variable's type is compared with what the
                    // parsed action accepts.
                    if ( actionBehaviour.TypeCheck() == false )
                    {
                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "D" ), "响应ID：" + action_id + "，该响应创建失败，响应变量类型与响应接收类型不匹配！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                        return false;
                    }

                    // Called only after parameters, frame mode and type check have all succeeded.
                    actionBehaviour.Init( state_var );
                    
                    // Two registrations: by object and action id, which InitState's response
                    // lookups use, and by the "#响应." variable name.
                    ActionTableManager.AddActionInstance( _projectName, object_id, action_id, actionBehaviour );
                    ActionTableManager.AddStateAction( _projectName, "#响应." + object_id + "." + action_id, actionBehaviour );
                }
            }
            return true;
        }

        /// <summary>
        /// For each state of each object, compiles the state's rows into one BlueprintFSM. Each row
        /// supplies a logical expression (column F), a state expression (column G) and zero or more
        /// responses (column H). The logical and state sets get one entry per row, null when the
        /// column is empty, so entry k belongs to row k of the state. The machine is stored on the
        /// object and in BlueprintObjectManager for later lookups.
        /// </summary>
        bool InitState(ref string packageName,ref string object_id, ref string state_id, ref string state_fullName)
        {
            #region 构造状态

            for ( int i = 0; i < _objectList.Count; i++ )
            {
                object_id = _objectList[ i ];

                BlueprintObject blue_obj = BlueprintObjectManager.GetBlueObj( _projectName, object_id );
                if ( blue_obj == null )
                {
                    FrameworkErrorManager.Add( FrameworkError.Error( "", "对象ID：" + object_id + "，该对象，请检查表格填写是否正确！", "" ) );
                    return false;
                }
                if(_objectPackageName.ContainsKey(object_id))
                {
                    packageName = _objectPackageName[object_id];
                }
                else
                {
                    packageName = "";
                }
                for ( int j = 0; j < _objStateList[ object_id ].Count; j++ )
                {
                    state_id = _objStateList[ object_id ][ j ];
                    state_fullName = object_id + "." + state_id;

                    // The first entry is the declaring row, used for error positions until the row
                    // loop below reassigns these indices.
                    int set_index = _objectStateIndex[ object_id + state_id ][ 0 ][ 2 ];
                    int table_index = _objectStateIndex[ object_id + state_id ][ 0 ][ 0 ];
                    int row_index = _objectStateIndex[ object_id + state_id ][ 0 ][ 1 ];

                    StateVariable state_var = FrameworkFormula.GetStateVariable( _projectName, state_fullName );

                    // Set before any of this state's expressions are created, so it names the
                    // state being built while they compile.
                    StateGlobalVar.CurrentStateID = state_fullName;

                    if ( state_var == null )
                    {
                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "C" ), "状态ID：" + state_fullName + "，该状态变量创建失败，参数格式错误，请检查！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                        return false;
                    }

                    // Bound to the state's own variable and package; the expression sets are
                    // attached by Setter only after every row has compiled.
                    BlueprintFSM blueprint_state_fsm = new BlueprintFSM( object_id, state_id, packageName,state_var);
                    blueprint_state_fsm.ProjectName = _projectName;

                    BlueprintLogicalExp blueprint_logical_exp_set = new BlueprintLogicalExp();
                    BlueprintStateExp blueprint_state_exp_set = new BlueprintStateExp();
                    BlueprintRespondExp blueprint_respond_exp_set = new BlueprintRespondExp();

                    // k is the row ordinal within the state, 0 for the declaring row, and is part
                    // of every expression name: the second row of "ui:Door.Open" gets
                    // "__LogicalExp__ui:Door.Open__1". This keeps names unique per state and row.
                    for ( int k = 0; k < _objectStateIndex[ object_id + state_id ].Count; k++ )
                    {
                        set_index = _objectStateIndex[ object_id + state_id ][ k ][ 2 ];
                        table_index = _objectStateIndex[ object_id + state_id ][ k ][ 0 ];
                        row_index = _objectStateIndex[ object_id + state_id ][ k ][ 1 ];

                        // rowData here starts at column C, so index 3 is F, 4 is G and 5 is H.
                        string[] rowData = new string[]
                        {
                            _state_DataDic[ set_index ][ table_index ][ row_index ][ "C" ], _state_DataDic[ set_index ][ table_index ][ row_index ][ "D" ], _state_DataDic[ set_index ][ table_index ][ row_index ][ "E" ],
                            _state_DataDic[ set_index ][ table_index ][ row_index ][ "F" ], _state_DataDic[ set_index ][ table_index ][ row_index ][ "G" ], _state_DataDic[ set_index ][ table_index ][ row_index ][ "H" ],
                            _state_DataDic[ set_index ][ table_index ][ row_index ][ "I" ]
                        };

                        #region 含有关联状态，响应赋值的状态行

                        // Row condition: it must compile within the package and produce bool,
                        // otherwise building stops.
                        if ( rowData[ 3 ] != "" )
                        {
                            if ( FrameworkFormula.CreateExpression( "__LogicalExp__" + state_fullName + "__" + k.ToString(), rowData[ 3 ] ,packageName) == false )
                            {
                                string error = "";
                                if ( FrameworkFormula.Errors.Count > 0 )
                                    error = FrameworkFormula.Errors[ 0 ].GetMessage();

                                FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "F" ), "状态ID：" + state_fullName + "，该行逻辑表达式创建错误，错误信息：" + error, _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                return false;
                            }

                            ExpressionTree exp_tree = FrameworkFormula.GetExpression( _projectName, "__LogicalExp__" + state_fullName + "__" + k.ToString() ) ;
                            if ( exp_tree.ExpType != typeof( bool ) )
                            {
                                FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "F" ), "状态ID：" + state_fullName + "，该逻辑表达式返回值不是布尔值bool", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                return false;
                            }
                            blueprint_logical_exp_set.AddLogical( exp_tree );
                        }
                        else
                        {
                            // Null keeps the logical set aligned with the rows.
                            blueprint_logical_exp_set.AddLogical( null );
                        }

                        if ( rowData[ 4 ] != "" )
                        {
                            // A "state>value" cell (prefix "state" in any case, arrow '>' or '》')
                            // sets this state's own variable. All spaces are removed first, so
                            // "state > 5" becomes "state>5" and splits into {"state","5"}.
                            if(rowData[4].StartsWith("state", StringComparison.CurrentCultureIgnoreCase) && (rowData[4].Contains(">") || rowData[4].Contains("》")))
                            {
                                rowData[4] = rowData[4].Replace(" ","");
                                string[] state_arr = rowData[4].Split(new char[] { '>', '》' });
                                if(state_arr.Length < 2)
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "G" ), "状态ID：" + state_fullName + "，该状态表达式创建错误，应为 state>设置值 格式！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }
                                // More than two parts means the value itself contained an arrow,
                                // so everything after the first six characters is used instead:
                                // "state>a>b" gives "a>b".
                                if(state_arr.Length > 2)
                                {
                                    state_arr[1] = rowData[4].Substring(6);                                        
                                }
                                
                                string val = state_arr[1].Trim();
                                string error = "";
                                object value = null;
                                // The value is wrapped in __SetState__ with the text of the
                                // state's ExpType as a string literal, so value 5 becomes the
                                // expression __SetState__("<type text>",5).
                                string type_n = state_var.ExpType.ToString();

                                if ( FrameworkFormula.CreateExpression( "__StateExp__" + state_fullName + "__" + k.ToString(), "__SetState__(\"" + type_n + "\"," + val + ")" ,packageName) == false )
                                {
                                    if ( FrameworkFormula.Errors.Count > 0 )
                                        error = FrameworkFormula.Errors[ 0 ].GetMessage();

                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "G" ), "状态ID：" + state_fullName + "，该状态表达式创建错误，错误信息：" + error, _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }

                                // Evaluated once now: a result of the text "null", or one that
                                // BlueDataConvert cannot convert to the state's type, stops the
                                // build. The converted value is discarded, so the conversion only
                                // serves as a check.
                                string exp_val_str = FrameworkFormula.GetValueToString( _projectName, "__StateExp__" + state_fullName + "__" + k.ToString() ) ;
                                if(exp_val_str == "null")
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "G" ), "状态ID：" + state_fullName + "，该状态表达式计算值为null，错误信息请查看当前State:状态值 设置函数报错！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }
                                else if ( BlueDataConvert.ConvertValue( state_var.ExpType, exp_val_str, out value, ref error ) == false )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "G" ), "状态ID：" + state_fullName + "，该状态值设置错误，值类型为：" + type_n + "当前值为：" + val + "，错误信息：" + error, _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }
                            }
                            else
                            {
                                // Any other column G text is compiled as a plain expression, with
                                // no type check here.
                                if ( FrameworkFormula.CreateExpression( "__StateExp__" + state_fullName + "__" + k.ToString(), rowData[ 4 ] ,packageName) == false )
                                {
                                    string error = "";
                                    if ( FrameworkFormula.Errors.Count > 0 )
                                        error = FrameworkFormula.Errors[ 0 ].GetMessage();

                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "G" ), "状态ID：" + state_fullName + "，该状态表达式创建错误，错误信息：" + error, _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }
                            }

                            ExpressionTree exp_tree = FrameworkFormula.GetExpression( _projectName, "__StateExp__" + state_fullName + "__" + k.ToString() );

                            blueprint_state_exp_set.AddStateExp( exp_tree ); 
                        }
                        else
                        {
                            // Null keeps the state-expression set aligned with the rows.
                            blueprint_state_exp_set.AddStateExp( null ); 
                        }

                        if ( rowData[ 5 ] != "" )
                        {
                            // StrSubsectionAction splits column H into separate response entries.
                            // r is an entry's position in the cell and becomes part of expression
                            // and instance names.
                            string[] respond_exp = BlueStringFormat.StrSubsectionAction( rowData[ 5 ] ).ToArray();

                            for ( int r = 0; r < respond_exp.Length; r++ )
                            {
                                // Debug output entries start with "log" or "调试" followed by an
                                // ASCII or full-width opening bracket. The prefix is cut by length
                                // and then the last character is dropped: "log(hi)" → "hi)" →
                                // "hi", and "调试(hi)" → "hi)" → "hi".
                                if ( respond_exp[ r ].StartsWith( "log(", StringComparison.CurrentCultureIgnoreCase ) || respond_exp[ r ].StartsWith( "log（", StringComparison.CurrentCultureIgnoreCase ) || 
                                    respond_exp[ r ].StartsWith( "调试(", StringComparison.CurrentCultureIgnoreCase ) || respond_exp[ r ].StartsWith( "调试（", StringComparison.CurrentCultureIgnoreCase ) )
                                {
                                    string print_info = respond_exp[ r ].Substring( 4 );
                                    if(respond_exp[ r ].StartsWith( "调试", StringComparison.CurrentCultureIgnoreCase ))
                                    {
                                        print_info = respond_exp[ r ].Substring( 3 );
                                    }
                                    print_info = print_info.Substring( 0, print_info.Length - 1 );
                                    // Each debug entry gets its own component of the type
                                    // registered as "调试" in ActionExtensionManager. It is bound to
                                    // the shared _actionStateValue and paired with the constant
                                    // _actionValue in the response set. An argument of "this" in
                                    // any case becomes the state's full name.
                                    BlueActionBehaviour actionBehaviour = (BlueActionBehaviour)blue_obj.BlueObj.AddComponent( ActionExtensionManager.GetActionType( "调试" ) );
                                    actionBehaviour.StateSetter( _actionStateValue );
                                    actionBehaviour.ObjectSetter( blue_obj.BlueObj );
                                    actionBehaviour.SetPackageName(packageName);
                                    actionBehaviour.ProjectName = _projectName;

                                    if(print_info.ToLower() == "this")
                                    {
                                        print_info = state_fullName;
                                    }
                                    string[] para_str = new string[]{ "调试",print_info };

                                    actionBehaviour.SetParserPara( para_str );
                                    actionBehaviour.SetEveryFrame( false );

                                    if ( actionBehaviour.ParaParser( para_str ) == false )
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "D" ), "状态ID：" + state_fullName + "，该Log响应创建失败，响应参数格式错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                        return false;
                                    }

                                    // Registered under "SpecialAction" + row + "__" + entry, e.g.
                                    // "SpecialAction1__0" for row 1, entry 0; these names never
                                    // come from the action table.
                                    blueprint_respond_exp_set.AddRespondExp( k, actionBehaviour, _actionValue );
                                    ActionTableManager.AddActionInstance( _projectName, object_id, "SpecialAction" + k.ToString() + "__" + r.ToString(), actionBehaviour );
                                    continue;
                                }

                                // Error entries follow the log pattern. "error(" cuts 6 characters
                                // and "错误(" cuts 3, so "error(x)" → "x)" → "x". The component type
                                // is the same "调试" one; only the first parameter, "错误", differs.
                                if ( respond_exp[ r ].StartsWith( "error(", StringComparison.CurrentCultureIgnoreCase ) || respond_exp[ r ].StartsWith( "error（", StringComparison.CurrentCultureIgnoreCase ) ||
                                    respond_exp[ r ].StartsWith( "错误(", StringComparison.CurrentCultureIgnoreCase ) || respond_exp[ r ].StartsWith( "错误（", StringComparison.CurrentCultureIgnoreCase ) )
                                {
                                    string print_info = respond_exp[ r ].Substring( 6 );
                                    if(respond_exp[ r ].StartsWith( "错误", StringComparison.CurrentCultureIgnoreCase ))
                                    {
                                        print_info = respond_exp[ r ].Substring( 3 );
                                    }
                                    print_info = print_info.Substring( 0, print_info.Length - 1 );

                                    BlueActionBehaviour actionBehaviour = (BlueActionBehaviour)blue_obj.BlueObj.AddComponent( ActionExtensionManager.GetActionType( "调试" ) );
                                    actionBehaviour.StateSetter( _actionStateValue );
                                    actionBehaviour.ObjectSetter( blue_obj.BlueObj );
                                    actionBehaviour.SetPackageName(packageName);
                                    actionBehaviour.ProjectName = _projectName;

                                    if(print_info.ToLower() == "this")
                                    {
                                        print_info = state_fullName;
                                    }
                                    string[] para_str = new string[]{ "错误",print_info };

                                    actionBehaviour.SetParserPara( para_str );
                                    actionBehaviour.SetEveryFrame( false );

                                    if ( actionBehaviour.ParaParser( para_str ) == false )
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "D" ), "状态ID：" + state_fullName + "，该Error响应创建失败，响应参数格式错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                        return false;
                                    }

                                    blueprint_respond_exp_set.AddRespondExp( k, actionBehaviour, _actionValue );
                                    ActionTableManager.AddActionInstance( _projectName, object_id, "SpecialAction" + k.ToString() + "__" + r.ToString(), actionBehaviour );
                                    continue;
                                }

                                // Warn entries: "warn(" cuts 5 characters and "警告(" cuts 3, and
                                // the first parameter is "警告".
                                if ( respond_exp[ r ].StartsWith( "warn(", StringComparison.CurrentCultureIgnoreCase ) || respond_exp[ r ].StartsWith( "warn（", StringComparison.CurrentCultureIgnoreCase ) ||
                                    respond_exp[ r ].StartsWith( "警告(", StringComparison.CurrentCultureIgnoreCase ) || respond_exp[ r ].StartsWith( "警告（", StringComparison.CurrentCultureIgnoreCase ) )
                                {
                                    string print_info = respond_exp[ r ].Substring( 5 );
                                    if(respond_exp[ r ].StartsWith( "警告", StringComparison.CurrentCultureIgnoreCase ))
                                    {
                                        print_info = respond_exp[ r ].Substring( 3 );
                                    }
                                    print_info = print_info.Substring( 0, print_info.Length - 1 );

                                    BlueActionBehaviour actionBehaviour = (BlueActionBehaviour)blue_obj.BlueObj.AddComponent( ActionExtensionManager.GetActionType( "调试" ) );
                                    actionBehaviour.StateSetter( _actionStateValue );
                                    actionBehaviour.ObjectSetter( blue_obj.BlueObj );
                                    actionBehaviour.SetPackageName(packageName);
                                    actionBehaviour.ProjectName = _projectName;

                                    if(print_info.ToLower() == "this")
                                    {
                                        print_info = state_fullName;
                                    }
                                    string[] para_str = new string[]{ "警告",print_info };

                                    actionBehaviour.SetParserPara( para_str );
                                    actionBehaviour.SetEveryFrame( false );

                                    if ( actionBehaviour.ParaParser( para_str ) == false )
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "D" ), "状态ID：" + state_fullName + "，该Warn响应创建失败，响应参数格式错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                        return false;
                                    }

                                    blueprint_respond_exp_set.AddRespondExp( k, actionBehaviour, _actionValue );
                                    ActionTableManager.AddActionInstance( _projectName, object_id, "SpecialAction" + k.ToString() + "__" + r.ToString(), actionBehaviour );
                                    continue;
                                }

                                // A regular entry has the form "object.action>value" and is split
                                // on '>' or '》'. Fewer than two parts is an error. Extra parts are
                                // rejoined into the value with '>', so "Door.Open>a》b" yields
                                // value "a>b".
                                string[] respondstr = respond_exp[ r ].Trim().Split(new char[] {'>','》'});
                                if ( respondstr.Length < 2 )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "H" ), "响应设置公式：" + respond_exp[ r ] + "，该响应表达式格式错误，应为 对象名.状态名>设置值 形式，请修改！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }
                                if (respondstr.Length > 2)
                                {
                                    for(int l = 2;l < respondstr.Length; l++)
                                    {
                                        respondstr[1] += ">" + respondstr[l];
                                    }
                                }

                                // The target must be exactly object.action, so an object name
                                // containing a dot is rejected. The instance is looked up with the
                                // current package and must already have been registered by
                                // InitAction.
                                string[] action_arr = respondstr[0].Trim().Split( new char[] { '.' } );
                                if ( action_arr.Length != 2 )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "H" ), "响应ID：" + respondstr[0] + "，该响应ID错误，应为 对象名.状态名 形式，请修改！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }

                                BlueActionBehaviour actionDriver = 
                                    ActionTableManager.GetActionInstance(_projectName, action_arr[0].Trim(), action_arr[1].Trim(),packageName);

                                if(actionDriver == null)
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "H" ), "响应ID：" + respondstr[0] + "，系统中查询不到该响应，请确定响应填写是否正确，是否添加了合适的包名！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }
                                // The action's own type drives the conversion check below.
                                Type a_type = actionDriver.ExpType;
                                object define_value = null;

                                string state_form_r = respondstr[1].Trim();
                                string error_r = "";

                                // The value is compiled as "__ActionExp__" + state + "__" + row +
                                // "__" + entry, evaluated once, and its text converted to the
                                // action's type. "null" or a failed conversion stops the build. As
                                // with state values, the converted value is discarded and the
                                // expression tree is what gets stored.
                                if ( FrameworkFormula.CreateExpression( "__ActionExp__" + state_fullName + "__" + k.ToString() + "__" + r.ToString(), state_form_r ,packageName) == false )
                                {
                                    if ( FrameworkFormula.Errors.Count > 0 )
                                        error_r = FrameworkFormula.Errors[ 0 ].GetMessage();

                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "H" ), "状态ID：" + state_fullName + "，响应信息：" + respond_exp[ r ] + "，该响应值转化错误，错误信息：" + error_r, _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }

                                state_form_r = FrameworkFormula.GetValueToString( _projectName, "__ActionExp__" + state_fullName + "__" + k.ToString() + "__" + r.ToString() ) ;
                                if(state_form_r == "null")
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "H" ), "状态ID：" + state_fullName + "，响应信息：" + respond_exp[ r ] + "，该响应值转化错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }
                                else if ( BlueDataConvert.ConvertValue( a_type, state_form_r, out define_value, ref error_r ) == false )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "H" ), "状态ID：" + state_fullName + "，响应信息：" + respond_exp[ r ] + "，该响应值转化错误，类型不匹配，错误信息：" + error_r, _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }

                                ExpressionTree exp_tree = FrameworkFormula.GetExpression(_projectName, "__ActionExp__" + state_fullName + "__" + k.ToString() + "__" + r.ToString());
                                // Stored with row k, so several responses can share one row.
                                blueprint_respond_exp_set.AddRespondExp( k, actionDriver, exp_tree );
                            }
                        }
                        else
                        {
                            // A row with no responses still adds an empty entry for row k.
                            blueprint_respond_exp_set.AddRespondExp( k, null, null );
                        }

                        #endregion
                    }

                    // Attached only once all rows have compiled; the machine is then added to the
                    // object and registered under project, object and state id, where InitTrigger
                    // and InitAssociatedObject look it up.
                    blueprint_state_fsm.Setter( blueprint_logical_exp_set, blueprint_state_exp_set, blueprint_respond_exp_set );
                    blue_obj.AddStateFSM( blueprint_state_fsm );
                    BlueprintObjectManager.AddStateFSM( _projectName, object_id, state_id, blueprint_state_fsm );
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// For each trigger of each object, adds a component of the trigger table's type to the
        /// object's GameObject and parses its parameters. It then attaches the optional condition
        /// (column E) and associated states or objects (column F) from the trigger's row, and
        /// registers the instance. Stops at the first failure.
        /// </summary>
        bool InitTrigger(ref string packageName,ref string object_id, ref string state_fullName)
        {
            #region 构造触发类

            for ( int i = 0; i < _objectList.Count; i++ )
            {
                object_id = _objectList[ i ];
                BlueprintObject blue_obj = BlueprintObjectManager.GetBlueObj( _projectName, object_id );
                if ( blue_obj == null )
                {
                    FrameworkErrorManager.Add( FrameworkError.Error( "", "对象ID：" + object_id + "，该对象，请检查表格填写是否正确！", "" ) );
                    return false;
                }
                if(_objectPackageName.ContainsKey(object_id))
                {
                    packageName = _objectPackageName[object_id];
                }
                else
                {
                    packageName = "";
                }
                for ( int j = 0; j < _objTriggerList[ object_id ].Count; j++ )
                {
                    string trigger = _objTriggerList[ object_id ][ j ];
                    // A trigger has a single index entry {table, row, set}.
                    int set_index = _objectTriggerIndex[ object_id + trigger ][ 2 ];
                    int table_index = _objectTriggerIndex[ object_id + trigger ][ 0 ];
                    int row_index = _objectTriggerIndex[ object_id + trigger ][ 1 ];
                    // Here state_fullName is object id + "." + trigger name, e.g.
                    // "ui:Door.ui:Click"; it names the record entry and the trigger's condition
                    // expression.
                    state_fullName = object_id + "." + trigger;

                    // The cast throws InvalidCastException if the trigger table's type is not a
                    // BlueViewBehaviour.
                    BlueViewBehaviour viewBehaviour = (BlueViewBehaviour)blue_obj.BlueObj.AddComponent( TriggerTableManager.GetTriggerType( _projectName, trigger ) );
                    
                    // Unlike InitAction, SetParserPara receives the raw parts, and "this" is
                    // replaced only after GetParaArrayAll, in the resolved array passed to
                    // ParaParser.
                    string[] para_str = BlueStringFormat.StrSubsection(TriggerTableManager.GetTriggerPara( _projectName, trigger, 0 )).ToArray();

                    viewBehaviour.SetParserPara(para_str);

                    viewBehaviour.SetPackageName(packageName);
                    // The component receives its trigger name and owning object before parsing.
                    viewBehaviour.AddTriggerID( trigger, object_id );
                    viewBehaviour.ProjectName = _projectName;

                    string[] para = BlueStringFormat.GetParaArrayAll(_projectName,para_str,packageName);

                    for(int m = 0;m < para.Length;m++)
                    {
                        if(para[m].ToLower() == "this")
                        {
                            para[m] = blue_obj.BlueObj.name;
                        }
                    }

                    if ( viewBehaviour.ParaParser( para ) == false )
                    {
                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "D" ), "触发ID：" + trigger + "，该触发创建失败，触发参数格式错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                        return false;
                    }

                    // Triggers that report IsRecordTrigger after parsing are listed with
                    // TriggerTableManager under the object.trigger name.
                    if (viewBehaviour.IsRecordTrigger)
                    {
                        TriggerTableManager.AddRecordTrigger(_projectName, state_fullName);
                    }
                    
                    // Column E of the trigger row holds an optional condition that must compile in
                    // the package and produce bool. Its name has no row suffix; the duplicate
                    // check in the first pass allows a trigger only once per object.
                    if ( _state_DataDic[set_index][table_index][row_index]["E"] != "" )
                    {
                        if ( FrameworkFormula.CreateExpression( "__TriggerLogicalExp__" + state_fullName, _state_DataDic[set_index][table_index][row_index]["E"] ,packageName) == false )
                        {
                            string error = "";
                            if ( FrameworkFormula.Errors.Count > 0 )
                                error = FrameworkFormula.Errors[ 0 ].GetMessage();

                            FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "E" ), "触发逻辑表达式：" + state_fullName + "，该行逻辑表达式创建错误，错误信息：" + error, _state_DataDic[ set_index ][ table_index ].FilePath ) );
                            return false;
                        }

                        ExpressionTree exp_tree = FrameworkFormula.GetExpression(_projectName, "__TriggerLogicalExp__" + state_fullName) ;
                        if ( exp_tree.ExpType != typeof( bool ) )
                        {
                            FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[set_index][table_index].Pos( row_index, "E" ), "触发逻辑表达式：" + state_fullName + "，该逻辑表达式返回值不是布尔值bool", _state_DataDic[set_index][table_index].FilePath ) );
                            return false;
                        }

                        viewBehaviour.SetLogical( exp_tree );
                    }
                    else
                    {
                        // Null means the trigger has no condition.
                        viewBehaviour.SetLogical( null );
                    }

                    if ( _state_DataDic[ set_index ][ table_index ][ row_index ][ "F" ] != "" )
                    {
                        // Column F lists associations separated by ',' or '，'. An entry with a
                        // dot, e.g. "Lamp.On", names a state machine that must already exist. An
                        // entry without one, e.g. "Switch", names an object, tried first as
                        // "pkg:Switch" inside a package and then as plain "Switch".
                        string[] AssociatedObject = _state_DataDic[ set_index ][ table_index ][ row_index ][ "F" ].Split( new char[] { ',', '，' } );
                        for ( int k = 0; k < AssociatedObject.Length; k++ )
                        {      
                            if(AssociatedObject[k].Contains( "." ))
                            {   
                                // "."[0] is the '.' character; an entry with more than one dot is
                                // rejected.
                                string[] arr = AssociatedObject[k].Trim().Split(new char[]{"."[0]});
                                if(arr.Length != 2)
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "F" ), "关联状态：" + AssociatedObject[k]  + "，该状态填写格式错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                    return false;
                                }

                                string associated_Objectstate = arr[0].Trim();
                                string associated_state = arr[1].Trim();

                                BlueprintFSM associatedstate = BlueprintObjectManager.GetStateFSM( _projectName, associated_Objectstate, associated_state ,packageName);
                                
                                if ( associatedstate == null )
                                {
                                    FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "F" ), "关联状态：" + AssociatedObject[k] + "，该状态不存在，请检查！", _state_DataDic[ set_index ][ table_index ].FilePath) );
                                    return false;
                                }

                                viewBehaviour.AddStateFSM( associatedstate );
                            }
                            else
                            {
                                string associated_Object = AssociatedObject[k].Trim();

                                bool isChange = false;
                                if(packageName != "")
                                {
                                    if(BlueprintObjectManager.IsCreatedObject( _projectName, packageName + ":" + associated_Object ))
                                    {
                                        viewBehaviour.AddObject( BlueprintObjectManager.GetBlueObj(_projectName, packageName + ":" + associated_Object) );
                                        isChange = true;
                                    }
                                }

                                if(isChange == false)
                                {
                                    if ( BlueprintObjectManager.IsCreatedObject( _projectName, associated_Object ) )
                                    {
                                        viewBehaviour.AddObject( BlueprintObjectManager.GetBlueObj( _projectName, associated_Object ) );
                                    }
                                    else
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "F" ), "关联对象：" + associated_Object + "，该对象在无法在系统中查找到！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    // Exact type comparison: only components whose runtime type is exactly
                    // Blue_Trigger_Custom, not a subclass, get their CustomEvent registered under
                    // the trigger name with BlueCustomTriggerManager.
                    if(viewBehaviour.GetType() == typeof(Blue_Trigger_Custom))
                    {
                        BlueCustomTriggerManager.AddTriggerEvent(_projectName, trigger, new System.Action(((Blue_Trigger_Custom)viewBehaviour).CustomEvent));
                    }

                    // Registered last, only after every check has passed.
                    TriggerTableManager.AddObjectTriggerInstance( _projectName, object_id, trigger, viewBehaviour );
                }
            }

            #endregion

            return true;
        }

        bool InitAssociatedObject(ref string packageName,ref string object_id, ref string state_id, ref string state_fullName)
        {
            #region 添加关联状态机

            for ( int i = 0; i < _objectList.Count; i++ )
            {
                object_id = _objectList[ i ];

                BlueprintObject blue_obj = BlueprintObjectManager.GetBlueObj( _projectName, object_id );
                if ( blue_obj == null )
                {
                    FrameworkErrorManager.Add( FrameworkError.Error( "", "对象ID：" + object_id + "，该对象，请检查表格填写是否正确！", "" ) );
                    return false;
                }
                if(_objectPackageName.ContainsKey(object_id))
                {
                    packageName = _objectPackageName[object_id];
                }
                else
                {
                    packageName = "";
                }
                for ( int j = 0; j < _objStateList[ object_id ].Count; j++ )
                {
                    state_id = _objStateList[ object_id ][ j ];
                    state_fullName = object_id + "." + state_id;
                    // Key for _objectStateIndex is the plain concatenation, not the dotted full
                    // name.
                    string fullID = object_id + state_id;

                    int set_index = _objectStateIndex[ fullID ][ 0 ][ 2 ];
                    int table_index = _objectStateIndex[ fullID ][ 0 ][ 0 ];
                    int row_index = _objectStateIndex[ fullID ][ 0 ][ 1 ];

                    // The machine InitState built for this state, looked up with the object's
                    // package.
                    BlueprintFSM blueprintfsm = BlueprintObjectManager.GetStateFSM( _projectName, object_id, state_id ,packageName);
                    if ( blueprintfsm == null )
                    {
                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "C" ), "对象ID：" + object_id + "，状态ID：" + state_id + "，该状态无法在系统中查找到！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                        return false;
                    }

                    // One association set per state, filled across all of its rows and attached at
                    // the end.
                    BlueprintAssociatedExp blueprint_associated_exp_set = new BlueprintAssociatedExp();

                    for ( int k = 0; k < _objectStateIndex[ fullID ].Count; k++ )
                    {
                        set_index = _objectStateIndex[ fullID ][ k ][ 2 ];
                        table_index = _objectStateIndex[ fullID ][ k ][ 0 ];
                        row_index = _objectStateIndex[ fullID ][ k ][ 1 ];


                        if ( _state_DataDic[ set_index ][ table_index ][ row_index ][ "I" ] != "" )
                        {
                            // Same format as trigger column F: ',' or '，' separators,
                            // "object.state" for a state machine and a bare name for an object,
                            // with the package-qualified object name tried first.
                            string [] AssociatedStates = _state_DataDic[ set_index ][ table_index ][ row_index ][ "I" ].Split(new char[]{',','，'});
                            for ( int m = 0; m < AssociatedStates.Length; m++ )
                            {
                                if(AssociatedStates[m].Contains( "." ))
                                {
                                    string[] arr = AssociatedStates[ m ].Trim().Split( new char[] { "."[ 0 ] } );
                                    if ( arr.Length != 2 )
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "I" ), "关联状态：" + AssociatedStates[ m ] + "，该状态填写格式错误！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                        return false;
                                    }

                                    string associated_Objectstate = arr[ 0 ].Trim();
                                    string associated_state = arr[ 1 ].Trim();

                                    BlueprintFSM associatedstate = BlueprintObjectManager.GetStateFSM( _projectName, associated_Objectstate, associated_state, packageName );
                                    
                                    if ( associatedstate == null )
                                    {
                                        FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "I" ), "关联状态：" + AssociatedStates[m] + "，该状态不存在，请检查！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                        return false;
                                    }

                                    // Row ordinal k ties the association to the state's k-th row.
                                    blueprint_associated_exp_set.AddState( k, associatedstate );
                                }
                                else
                                {
                                    string associated_Object = AssociatedStates[ m ].Trim();

                                    bool isChange = false;
                                    if(packageName != "")
                                    {
                                         if(BlueprintObjectManager.IsCreatedObject( _projectName, packageName + ":" + associated_Object ))
                                         {
                                            blueprint_associated_exp_set.AddObject( k, BlueprintObjectManager.GetBlueObj( _projectName, packageName + ":" + associated_Object ) );
                                            isChange = true;
                                         }
                                    }

                                    if( isChange == false)
                                    {
                                        if ( BlueprintObjectManager.IsCreatedObject( _projectName, associated_Object ) )
                                        {
                                            blueprint_associated_exp_set.AddObject( k, BlueprintObjectManager.GetBlueObj( _projectName, associated_Object ) );
                                        }
                                        else
                                        {
                                            FrameworkErrorManager.Add( FrameworkError.Error( _state_DataDic[ set_index ][ table_index ].Pos( row_index, "I" ), "关联对象：" + associated_Object + "，该对象在无法在系统中查找到！", _state_DataDic[ set_index ][ table_index ].FilePath ) );
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Attached even when no row filled column I, in which case the set is empty.
                    blueprintfsm.SetterAssociatedState( blueprint_associated_exp_set );
                }
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Records a newly created object and gives it empty action, state and trigger lists. The
        /// second-pass loops index those dictionaries for every id in _objectList and rely on the
        /// keys existing. The package is stored only when non-empty and only the first time.
        /// </summary>
        void AddObjectID( string object_id, string package_name)
        {
            _objectList.Add( object_id );
            if(package_name != "")
            {
                if(_objectPackageName.ContainsKey(object_id) == false)
                {
                    _objectPackageName.Add(object_id,package_name);
                }
            }
            if ( _objActionList.ContainsKey( object_id ) == false )
                _objActionList.Add( object_id, new List<string>() );

            if ( _objStateList.ContainsKey( object_id ) == false )
                _objStateList.Add( object_id, new List<string>() );

            if ( _objTriggerList.ContainsKey( object_id ) == false )
                _objTriggerList.Add( object_id, new List<string>() );
        }

        /// <summary>
        /// Appends the trigger to the object's list and keeps only the first row position per
        /// object+trigger key; repeats are rejected by the caller before this call.
        /// </summary>
        void AddTriggerIndex( string object_id, string trigger_id, int[] row_index )
        {
            if ( _objTriggerList.ContainsKey( object_id ) == false )
                _objTriggerList.Add( object_id, new List<string>() );
            _objTriggerList[ object_id ].Add( trigger_id );

            if ( _objectTriggerIndex.ContainsKey( object_id + trigger_id ) == false )
                _objectTriggerIndex.Add( object_id + trigger_id, row_index );
        }

        /// <summary>
        /// Lists the state once but appends every row position, so the list holds the declaring row
        /// followed by its continuation rows in sheet order.
        /// </summary>
        void AddStateIndex( string object_id, string state_id, int[] row_index )
        {
            if ( _objStateList.ContainsKey( object_id ) == false )
                _objStateList.Add( object_id, new List<string>() );

            if ( !_objStateList[ object_id ].Contains( state_id ) )
                _objStateList[ object_id ].Add( state_id );

            if ( _objectStateIndex.ContainsKey( object_id + state_id ) == false )
                _objectStateIndex.Add( object_id + state_id, new List<int[]>() );

            _objectStateIndex[ object_id + state_id ].Add( row_index );
        }

        /// <summary>
        /// Lists the action once per object and keeps only the first row position per
        /// object+action key.
        /// </summary>
        void AddActionIndex( string object_id, string action_id, int[] row_index )
        {
            if ( _objActionList.ContainsKey( object_id ) == false )
                _objActionList.Add( object_id, new List<string>() );

            if ( !_objActionList[ object_id ].Contains( action_id ) )
                _objActionList[ object_id ].Add( action_id );

            if ( _objectActionIndex.ContainsKey( object_id + action_id ) == false )
                _objectActionIndex.Add( object_id + action_id, row_index );
        }
    }
}
