/*
 * Plays a recorded case back as a coroutine-driven demonstration. TEE_Main walks the data center's
 * tables and rows from a start position and turns each row into motion data. It then either waits
 * out a timed unit or replays a triggered unit frame by frame. Pause and resume only flip the
 * shared TEEPause flag, which the frame loop and the Update-driven timer both check, and Stop
 * clears that flag, resets the play state and ends all coroutines. Errors and stop requests go out
 * through the callback the manager sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Blueprint.framework.impl;
using Blueprint.Data;
using UnityEngine;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_Player : MonoBehaviour
    {
        public BlueTable PlayTable = null;

        private Blueprint_TEE_DataCenter _dataCenter;
        

        
        private float _startTime = 0;
        private float _endTime = 0;

        private Action<string, TEEDataCenterEventArgs> _callBack;
        
        /// <summary>
        /// One args object is reused for every callback, so receivers see whatever StringPara was
        /// set last.
        /// </summary>
        private TEEDataCenterEventArgs _args = new TEEDataCenterEventArgs();

        public void Setter(Blueprint_TEE_DataCenter data_center)
        {
            _dataCenter = data_center;
        }

        public void SetterCallBack(Action<string, TEEDataCenterEventArgs> call_back)
        {
            _callBack = call_back;
        }
        private void Start()
        {
        }

        public void PlayEvent(string event_str, int table_index, int row_index)
        {
        }

        public void Play()
        {
        }

        public void Pause()
        {
            Blueprint_TEE_Global.TEEPause = true;
        }

        public void Resume()
        {
            Blueprint_TEE_Global.TEEPause = false;
        }

        public void SpeedUp()
        {
            
        }

        public void SpeedDown()
        {
            
        }

        public void NextStep()
        {
            
        }

        public void LastStep()
        {
            
        }

        public void Stop()
        {
            Blueprint_TEE_Global.TEEPause = false;
            StateGlobalVar.CurrentPlayState = PlayState.Empty;
            StopAllCoroutines();
        }

        public void ProcessBar(float rate)
        {
        }

        /// <summary>
        /// Sets Teach state and clears the pause before starting, so a pause left from an earlier
        /// run does not hold the new one.
        /// </summary>
        public void PlayEntrance(int table_index,int row_index)
        {
            Debug.LogWarning("播放："+ table_index + "，" + row_index);
            StateGlobalVar.CurrentPlayState = PlayState.Teach;
            Blueprint_TEE_Global.TEERunning = true;
            Blueprint_TEE_Global.TEEPause = false;
            StartCoroutine(TEE_Main(table_index ,row_index));
        }

        public IEnumerator TEE_Main(int start_table, int start_row)
        {
            // Converts the numbered start position to zero-based offsets; for example start 3, 5
            // with start values 1 and 2 gives table offset 2 and row offset 3.
            int newTable = start_table - Blueprint_TEE_Global.START_TABLE_INDEX;
            int newRow = start_row - Blueprint_TEE_Global.START_ROW_INDEX;
            // An out-of-range table only logs an error, and the coroutine ends without a callback.
            if (newTable < 0 || newTable >= _dataCenter.TableCount)
            {
                TEEDebug.LogError("教练考---当前表格号：" + start_table + "，超出表格数据范围，无法进行教练考！");
            }
            else
            {
                for (int i = newTable; i < _dataCenter.TableCount; i++)
                {
                    int tableIndex = _dataCenter.GetTableIndex(i);
                    Blueprint_TEE_Global.TABLE_INDEX = tableIndex;
                    int rowIndex = 0;
                    for (int j = newRow; j < _dataCenter.RowCount(tableIndex); j++)
                    {
                        // Offsets are mapped to the data center's real table and row indices,
                        // which the globals and the motion lookup use.
                        rowIndex = _dataCenter.GetRowIndex(tableIndex, j);
                        Blueprint_TEE_Global.ROW_INDEX = rowIndex;
                        IAutoPlay auto = _dataCenter.GetMotionData(tableIndex , rowIndex);
                        // Missing motion data shows a warning, asks the manager to stop, and ends
                        // this coroutine.
                        if (auto == null)
                        {
                            _args.StringPara = "教练考---运动数据转化错误，当前位置（表格：" + tableIndex + "，行：" + rowIndex + "）！";
                            _callBack("警告窗口", _args);
                            _callBack("停止", _args);
                            yield break;
                        }
                        else
                        {
                            // A Time unit (TEETimeUnit) waits its StandardTime: _startTime is zeroed and Timer
                            // waits until Update has counted past _endTime.
                            if (auto.Identifier == TEEMotionTyep.Time)
                            {
                                _startTime = 0;
                                _endTime = ((TEETimeUnit)auto).StandardTime;
                                yield return StartCoroutine(Timer());
                            }
                            else if (auto.Identifier == TEEMotionTyep.Auto)
                            {
                                var unit = ((TEETriggerUnit)auto);
                                yield return StartCoroutine(FramePlay(unit.FrameCount, unit));
                            }
                        }
                    }

                    // Only the first table starts at the requested row; every following table
                    // starts from its first row.
                    newRow = 0;
                }
                yield return null;
                // The manager's stop (Player.Stop) puts the play state back to Empty.
                Blueprint_TEE_Global.TEERunning = false;
                _callBack("停止", _args);
            }
            
        }

        public IEnumerator TEE_Time()
        {
            yield break;
        }
        
        /// <summary>
        /// Polls every 0.01 seconds while Update advances the count, so the wait stretches while
        /// paused or while TEERunning is false.
        /// </summary>
        private IEnumerator Timer()
        {
            while (_startTime <= _endTime)
            {
                yield return new WaitForSeconds(0.01f);
            }            
        }

        private IEnumerator FramePlay(int frame_count, TEETriggerUnit unit)
        {
            // Frames run from 1 to frame_count inclusive, one per rendered frame; a count of 0 or
            // less plays nothing.
            int frame_cursor = 1;

            while (frame_cursor <= frame_count)
            {
                unit.Active(frame_cursor);
                yield return new WaitForEndOfFrame();
                // Pause is checked after each frame, so the frame just applied stays in effect
                // until resume.
                if (Blueprint_TEE_Global.TEEPause == true)
                {
                    yield return StartCoroutine(PauseRoutine());
                }
                frame_cursor++;
            }
        }

        private IEnumerator PauseRoutine()
        {
            while (Blueprint_TEE_Global.TEEPause == true)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }

        public void Update()
        {
            // Adds real frame time only while running and not paused; Timer compares against this
            // clock.
            if (Blueprint_TEE_Global.TEERunning == true && Blueprint_TEE_Global.TEEPause == false)
            {
                _startTime += Time.deltaTime;
            }
        }

        public void Clear()
        {
        }
    }
}
