/*
 * Blanks per-frame blueprint values at the end of every frame. Init adds one shared component to
 * the main transform's GameObject and registers the project name. The component's coroutine then
 * runs after each frame. It blanks the active-trigger values when StateGlobalVar.IsTriggerIDSet is
 * raised, and the linked-state values when IsStateIDSet is raised, for every registered project.
 * Values written during a frame therefore last only until that frame ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Blueprint.framework.impl {
    public class Blueprint_EndOfFrame : MonoBehaviour {
        static Blueprint_EndOfFrame _instance = null;
		static List< string > _projectList = new List< string >();

		static Blueprint_EndOfFrame(){
			// Registers Clear with both reset lists; the delegate type of each list picks the
			// overload.
			BlueprintReset.AddContinuous( Clear );
            BlueprintReset.AddProjectContinuous( Clear );
        }

        public static void Init( string project_name ){

            // Only one component exists, however many projects call Init.
            if( _instance == null ){
                _instance = StateGlobalVar.MAIN_TRANSFORM.gameObject.AddComponent< Blueprint_EndOfFrame >();
            }

            // A project name that is already registered is ignored.
            if( !_projectList.Contains( project_name ) ){
                _projectList.Add( project_name );
            }

        }

        void Start(){
            StartCoroutine( EndOfFrameCoroutine() );
        }

        IEnumerator EndOfFrameCoroutine(){
            
            while(true){
                yield return new WaitForEndOfFrame();

                EndControl();
            }
        }

        void EndControl(){
            if( StateGlobalVar.IsTriggerIDSet ){
                // The flag is lowered before blanking, so a value written again in a later frame
                // is blanked again at that frame's end.
                StateGlobalVar.IsTriggerIDSet = false;

                for( int i = 0; i < _projectList.Count; i++ ){
					FrameworkFormula.ChangeValue( _projectList[ i ], "激活触发", "" );
					FrameworkFormula.ChangeValue( _projectList[ i ], "ActiveTrigger", "" );
                }
			}
			
			
            if( StateGlobalVar.IsStateIDSet ){
                StateGlobalVar.IsStateIDSet = false;

                for( int i = 0; i < _projectList.Count; i++ ){
					FrameworkFormula.ChangeValue( _projectList[ i ], "关联状态", "" );
					FrameworkFormula.ChangeValue( _projectList[ i ], "StateID", "" );
                }
            }
            
        }
        public static void Clear(){
			_projectList.Clear();
            if( _instance != null ){
                // Destroys only the component, not its GameObject; the next Init adds a new one.
                Destroy( _instance );
                _instance = null;
            }
        }

		public static void Clear( string project_name ){
			if( _projectList.Contains( project_name ) ){
				// Removes one project only; the component keeps running for the others.
				_projectList.Remove( project_name );
			}
		}
    }
}
