/*
 * Records the triggers fired during a teaching session and groups them into units for
 * Blueprint_TEE_DataCenter. RecordEvent maps named UI events to start, pause, resume, stop,
 * output, playback and free-play modes. While recording, ReceiveTrigger passes each trigger to
 * Add. Add joins it to the current TEETriggerUnit when it repeats a trigger from the previous
 * frame or falls in the same or the next frame. Otherwise it starts a new unit, preceded by a
 * TEETimeUnit holding the time since the previous trigger. EndOfAFrame ends the repeating triggers
 * that stopped and hands the finished unit to the data center.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.impl;


namespace Blueprint.TEE {

    public class BlueprintCoroutineManager{

        public BlueprintCoroutineManager(){

        }
        
        public System.Collections.IEnumerator BlueMain( int id, int row ){
            yield return null;
        }

        public System.Collections.IEnumerator Main( int id, int row ){
            yield return null;
        }
    }

    public class Blueprint_TEE_AutoRecorder {
        StringBuilder _builder = new StringBuilder();

        /// <summary>
        /// Frame symbol of the last recorded trigger; -1 matches no FrameSymbol and is not
        /// FrameSymbol minus one, so the first trigger always starts a new unit.
        /// </summary>
        int _frameSymbol = -1;
        
        /// <summary>
        /// The unit being filled; null until the first trigger.
        /// </summary>
        TEETriggerUnit _teeTriggerUnit;
        
        /// <summary>
        /// Frame index inside the current unit, starting at 1, used to place triggers and end
        /// markers.
        /// </summary>
        int _frameCount;
        
        /// <summary>
        /// True once the unit holds a trigger repeated across frames; while it is set, EndOfAFrame
        /// advances _frameCount and watches for ends.
        /// </summary>
        bool _isContinuous;


        /// <summary>
        /// Repeating triggers still open in the unit; the dictionary below holds those seen again
        /// in the current frame and is emptied at every frame end.
        /// </summary>
        List< string > _continuousTrigger = new List< string >();
        Dictionary< string, bool > _currentContiTrigger = new Dictionary< string, bool >();


        bool _recording;
        bool _pause;
        float _time;
        /// <summary>
        /// Time since the last trigger or the last reset, counted only while recording and not
        /// paused.
        /// </summary>
        float _stepTime;
        
        /// <summary>
        /// Set by Add and cleared when the unit is handed over.
        /// </summary>
        bool _hasTrigger;
        
        string _caseName = "";
        
        
        Blueprint_TEE_DataCenter _dataCenter;
        public void Setter( Blueprint_TEE_DataCenter data_center ){
            _dataCenter = data_center;
        }

        Action< string, TEEDataCenterEventArgs > _callBack;
        public void SetterCallBack( Action< string, TEEDataCenterEventArgs > call_back ){
            _callBack = call_back;
        }
        

        
        public void RecordEvent( string event_string, string case_name ){
            _caseName = case_name;
            
            

            Debug.Log( "捕捉到事件：" + event_string );


            if( event_string == "启动自动记录" ){
                // If the current table row already holds data, recording starts only when
                // overwriting is allowed; otherwise the refusal is reported through the callback
                // and nothing else changes.
                if( _dataCenter.HasData( _dataCenter.CurrentTableIndex, _dataCenter.CurrentRowIndex ) ){

                    if( Blueprint_TEE_Global.AllowOverwrite ){
                        StartRecording();
                    }else{
                        TEEDataCenterEventArgs _args = new TEEDataCenterEventArgs();
                        _args.CaseName = _caseName;
                        _args.StringPara = "案例名：" + _caseName + "，" + "该案例当前行内容已生成，且不允许覆盖生成，若要继续生成新数据，请先勾选“是否覆盖数据”选项！";
                        
                        _callBack( "触发覆盖停止", _args );
                    }
                }else{
                    StartRecording();
                }
                
                
                return;
            }
            if( event_string == "暂停自动记录" ){
                Pause();
                return;
            }
            if( event_string == "停止自动记录" ){
                StopRecording();
                return;
            }
            if( event_string == "恢复自动记录" ){
                Resume();
                return;
            }
            if( event_string == "输出" ){
                OutputTest();
                return;
            }
            if( event_string == "时间清零" ){
                StepTimeReset();
                return;
            }
            if( event_string == "播放" ){
                PlayTest();
                return;
            }
            if( event_string == "自由操作开" ){
                // The free-play events change only the global play state; the recording flags stay
                // as they were.
                StateGlobalVar.CurrentPlayState = PlayState.Free;
                return;
            }
            if( event_string == "自由操作关" ||
                event_string == "自由操作返回"){
                StateGlobalVar.CurrentPlayState = PlayState.Empty;
                return;
            }
        }

        public void CallBack( string event_id, TEEDataCenterEventArgs e ){

            // An overwrite refusal also stops recording and is raised again as a warning-window
            // event; state events are passed through unchanged.
            if( event_id == "触发覆盖停止" ){
                StopRecording();
                _callBack( "警告窗口", e );
            }
            
            if( event_id == "记录状态" ){
                _callBack( event_id, e );
            }

            
            
        }
        

        /// <summary>
        /// Must be called every frame for the step time to grow; time spent paused or stopped is
        /// not counted.
        /// </summary>
        public void Update(){
            if( _recording && !_pause ){
                _time += Time.deltaTime;
                _stepTime += Time.deltaTime;
            }
        }


        /*
         * ID
         *    帧连续记录
         *    跨帧连续记录
         *    人工切帧连续记录
         *    重连记录-间断 （断的帧！== 上一条TriggerID记录帧 + 1 ）
         *    重连记录-续接 （断的帧！== 上一条TriggerID记录帧 + 1）
         */

        public void ReceiveTrigger( string trigger_id ){
            // Resetting after each trigger makes every step time measure from the trigger before.
            // Example: triggers 2.0 s and then 0.5 s apart give step times of 2.0 and 0.5, though
            // only a trigger that starts a new unit stores its value.
            Add( _stepTime, trigger_id );
            _stepTime = 0f;
        }
        
        void StartRecording(){
            _recording = true;
            _pause = false;
            	
			// Starting resets only the step time; the unit and frame tracking carry over from
			// before.
			_stepTime = 0f;

            StateGlobalVar.CurrentPlayState = PlayState.Recording;
            
            // Starts the coroutine that advances the FrameSymbol which Add and EndOfAFrame compare
            // against.
            Blueprint_TEE_EditorManager.Continuous.StartAutoRecorder();
        }
        void StopRecording(){
            _recording = false;
            
			StateGlobalVar.CurrentPlayState = PlayState.Empty;
            
            Blueprint_TEE_EditorManager.Continuous.StopAutoRecorder();
        }
        
        void Pause(){
            _pause = true;
            // Leaving the Recording state stops BlueprintFSM from forwarding triggers, while the
            // frame coroutine keeps running.
            StateGlobalVar.CurrentPlayState = PlayState.Empty;
        }
        
        void Resume(){
            _pause = false;
            StateGlobalVar.CurrentPlayState = PlayState.Recording;
        }
        

        void StepTimeReset(){
            _stepTime = 0f;
        }
        
        public void Add( float step_time, string trigger_id ){
            
            
            //跨帧连续记录
            if( Blueprint_TEE_Continuous.ExitInLastFrame( trigger_id ) ){
                // Case 1: the trigger also fired in the previous frame, so it is stored as
                // continuing at the current frame index and tracked until a frame passes without
                // it.
                if( _teeTriggerUnit == null ){
                    Debug.LogError( "TEE Trigger出错，实例为null，不应该存在该情况，Code：ExitInLastFrame！" );
                }else{
                    _teeTriggerUnit.AddContinuousTrigger( trigger_id, _frameCount );

                    _isContinuous = true;
                    
                    AddContinuousTrigger( trigger_id );
                }
            }else if( Blueprint_TEE_Continuous.FrameSymbol == _frameSymbol ){
                //帧连续记录
                if( _teeTriggerUnit == null ){
                    Debug.LogError( "TEE Trigger出错，实例为null，不应该存在该情况，Code：FrameSymbol！" );
                }else{
                    // Case 2: same frame as the last trigger. It joins the unit at the same frame
                    // index and is tracked as continuing only if the unit already is.
                    if( _isContinuous ){
                        AddContinuousTrigger( trigger_id );
                    }
                    
                    _teeTriggerUnit.AddNewTrigger( trigger_id, _frameCount );
                    
                }
            }else if( Blueprint_TEE_Continuous.FrameSymbol == 0 && _frameSymbol == Blueprint_TEE_Continuous.TIMES ||
                      _frameSymbol != -1 && _frameSymbol == Blueprint_TEE_Continuous.FrameSymbol - 1 ){
                //重连记录
                if( _teeTriggerUnit == null ){
                    Debug.LogError( "TEE Trigger出错，实例为null，不应该存在该情况，Code：FrameSymbol！" );
                }else{
                    // Case 3: the frame straight after the last trigger. Because && binds tighter
                    // than ||, the first test covers the wrap from TIMES to 0: last 10000 and now
                    // 0 count as adjacent, just as last 41 and now 42 do.
                    if( _isContinuous ){
                        AddContinuousTrigger( trigger_id );
                    }
                    
                    _teeTriggerUnit.AddNewTrigger( trigger_id, _frameCount );
                    
                }
                
            }else{
                //新记录
                _teeTriggerUnit = new TEETriggerUnit();
                // Case 4: a gap of more than one frame starts a fresh unit at frame 1 with no
                // continuing triggers.
                _frameCount = 1;
                _teeTriggerUnit.AddNewTrigger( trigger_id, _frameCount );

                _isContinuous = false;
                
                
                
                
                
                // The time unit is stored now, ahead of its trigger unit, which is stored only
                // when EndOfAFrame closes it.
                IAutoPlay teeTimeUnit = new TEETimeUnit( step_time );
                _dataCenter.AutoRecord( teeTimeUnit );
                
            }
            
            _hasTrigger = true;
            // Remembering the symbol lets the next Add and EndOfAFrame tell same, next and later
            // frames apart.
            _frameSymbol = Blueprint_TEE_Continuous.FrameSymbol;
        }
        

        
        public void EndOfAFrame(){

            
            
            //处理上一帧结束时的连续帧
            if( _isContinuous ){
                // A continuing trigger not seen this frame has ended. It gets an end marker at the
                // current frame index and leaves the list, and i steps back because removal shifts
                // the next item into slot i.
                for( int i = 0; i < _continuousTrigger.Count; i++ ){
                    if( !_currentContiTrigger.ContainsKey( _continuousTrigger[ i ] ) ){

                        
                        if( _teeTriggerUnit != null ){
                            _teeTriggerUnit.AddNewEnd(  _continuousTrigger[ i ], _frameCount );
                        }
                        
                        
                        _continuousTrigger.Remove( _continuousTrigger[ i ] );
                        i--;
                    }
                }
                // While the unit is continuing, each frame end advances the frame index by one.
                _frameCount ++;
            }else if( _continuousTrigger.Count != 0 ){
                // Leftovers from a unit that is no longer continuing are dropped and the index
                // restarts.
                _frameCount = 0;
                _continuousTrigger.Clear();
            }


            if( _currentContiTrigger.Count != 0 ){
                _currentContiTrigger.Clear();
            }
            
            
            
            
            //处理当前TriggerID组合
            if( _hasTrigger &&
                Blueprint_TEE_Continuous.FrameSymbol != _frameSymbol ){


                // The unit closes once FrameSymbol has moved past the frame of the last trigger.
                if( _teeTriggerUnit != null ){
                    
                    _continuousTrigger.Clear();
                    _currentContiTrigger.Clear();
                    
                    
                    //先集中修改帧
                    if( _frameCount != 1 ){
                        // When continuing, the increment earlier in this same call counted a frame
                        // that had no trigger, so it is taken back. Example: a unit at index 3
                        // reaches 4 above and is ended at 3.
                        _frameCount --;
                    }
                    
                    _teeTriggerUnit.End( _frameCount );
                    
                    // Only now does the trigger unit join the recording, after its TEETimeUnit.
                    _dataCenter.AutoRecord( _teeTriggerUnit );
                }
                
                _hasTrigger = false;
            }
        }
        
        
        
        
        void AddContinuousTrigger( string trigger_id ){
            // Both collections ignore duplicates, so a trigger fired several times in one frame is
            // tracked once.
            if( !_currentContiTrigger.ContainsKey( trigger_id ) ){
                _currentContiTrigger.Add( trigger_id, true );
            }
            
            if( !_continuousTrigger.Contains( trigger_id ) ){
                _continuousTrigger.Add( trigger_id );
            }
        }

        

        public void Reset(){
            
        }
        
        public void OutputTest(){
            
            StopRecording();

            // The builder is emptied before reuse; each active row becomes one line, and the final
            // newline is trimmed.
            _builder.Remove( 0, _builder.Length );
            for( int i = 0; i < _dataCenter.Active.Count; i++ ){
                _builder.Append( FormatStringArray( _dataCenter.Active[ i ].ToRowString() ) );
                _builder.Append( "\n" );
            }

            if( _builder.Length > 0 ){
                _builder.Remove( _builder.Length - 1, 1 );
            }
            
            UnityEngine.Debug.LogError( ( ( object )_builder ).ToString() );
            
            // Writes Blue1.xls under TEE_PATH and CASE_NAME, the same file that PlayTest reads
            // back.
            _dataCenter.OutputActive( Blueprint_TEE_Global.TEE_PATH + "/" + Blueprint_TEE_Global.CASE_NAME + "/Blue1.xls" );           //输出地址

            
        }
        
        string FormatStringArray( string[] arr ){
            string result = "";
            
            for( int i = 0; i < arr.Length; i ++ ){
                // Every cell, the last one included, is followed by a tab.
                result += arr[ i ] + "\t";
            }

            return result;
        }
        
        
        public void PlayTest(){
            
			// Teach is not Recording, so BlueprintFSM stops passing triggers on while the playback
			// runs.
			StateGlobalVar.CurrentPlayState = PlayState.Teach;

            _dataCenter.ReadTableTest( Blueprint_TEE_Global.TEE_PATH + "/" + Blueprint_TEE_Global.CASE_NAME + "/Blue1.xls" );           //输入地址
        }
    }
}
