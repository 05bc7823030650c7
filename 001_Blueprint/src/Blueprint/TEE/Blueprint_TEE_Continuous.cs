/*
 * Tracks which triggers fired in each frame and keeps a wrapping frame counter for the recorder.
 * While the coroutine started by StartAutoRecorder runs, each frame end first calls the handlers
 * added with AddEndOfFrame. It then turns the triggers gathered through AddTriggerID into the
 * previous-frame set that ExitInLastFrame checks, and finally advances FrameSymbol. The trigger
 * sets, handlers and counter are static and shared, while the coroutine belongs to one component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.TEE {
    public class Blueprint_TEE_Continuous : MonoBehaviour {
        /// <summary>
        /// FrameSymbol runs from 0 to TIMES and then restarts at 0, so TIMES followed by 0 counts
        /// as consecutive frames.
        /// </summary>
        public const int TIMES = 10000;
        
        public static int FrameSymbol{ get { return _frameSymbol; } }




        static List< string > _lastFrameTrigger = new List< string >();
        static List< string > _currentFrameTrigger = new List< string >();

        static Action _endOfFrame = null;
        
        static int _frameSymbol = 0;

        Coroutine _endOfFrameRoutine;



        static Blueprint_TEE_Continuous(){
            // A reset clears the trigger sets and handlers but leaves FrameSymbol where it was.
            BlueprintReset.AddContinuous( Clear );
        }
        
        void Start(){

        }

        public void StartAutoRecorder(){
            _endOfFrameRoutine = StartCoroutine( EndOfFrameCoroutine() );
        }

        public void PauseAutoRecorder(){
            
        }

        public void StopAutoRecorder(){
            
            if( _endOfFrameRoutine != null ){
                StopCoroutine( _endOfFrameRoutine );
                _endOfFrameRoutine = null;
            }
        }




        public static void AddTriggerID( string trigger_id ){
            // Duplicates are allowed here; they collapse into one entry when merged into the
            // previous-frame set.
            _currentFrameTrigger.Add( trigger_id );
        }

        public static bool ExitInLastFrame( string trigger_id ){
            if( _lastFrameTrigger.Contains( trigger_id ) ){
                return true;
            }

            return false;
        }
        
        public static void AddEndOfFrame( Action end_of_frame ){
            // Handlers accumulate until Clear runs.
            _endOfFrame += end_of_frame;   
        }




        //输出协程
        IEnumerator EndOfFrameCoroutine(){
            
            while(true){
                yield return new WaitForEndOfFrame();

                // Handlers run before the sets and the symbol are updated, so they still see this
                // frame's FrameSymbol and the previous frame's trigger set.
                if( _endOfFrame != null ){
                    _endOfFrame();
                }
                

                //数据处理
                if( _currentFrameTrigger.Count == 0 ){
                    // A frame with no triggers empties the set, so nothing counts as continuing in
                    // the next frame.
                    if( _lastFrameTrigger.Count != 0 ){
                        _lastFrameTrigger.Clear();
                    }
                }else{
                    int count = _lastFrameTrigger.Count;
                    
                    for( int i = 0; i < _currentFrameTrigger.Count; i++ ){
                        if( !_lastFrameTrigger.Contains( _currentFrameTrigger[ i ] ) ){
                            _lastFrameTrigger.Add( _currentFrameTrigger[ i ] );
                        }
                    }
                    // Only the first count entries are old ones. Example: last {A,B} and current
                    // {B,C}: C is appended, giving {A,B,C} with count 2; then A is removed and B
                    // kept, leaving {B,C}.
                    for( int i = 0; i < count; i ++ ){
                        if( !_currentFrameTrigger.Contains( _lastFrameTrigger[ i ] ) ){
                            _lastFrameTrigger.RemoveAt( i );
                            i --;
                            count --;
                        }
                    }

                    _currentFrameTrigger.Clear();
                }

                // The counter advances only while this coroutine runs.
                _frameSymbol ++;
                if( _frameSymbol > TIMES ){
                    _frameSymbol = 0;
                }
            }
        }

        
        
        //仿真演示
        public IEnumerator PlayTrigger() {
            while(true){
                yield return null;
            }
        }
        
        public IEnumerator SimulateTrigger() {
            while(true){
                yield return null;
            }
        }



        public static void Clear(){
            _lastFrameTrigger.Clear();
            _currentFrameTrigger.Clear();
            
            _endOfFrame = null;
        }
    }
}
