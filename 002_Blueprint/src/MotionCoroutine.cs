/*
 * Plays lesson tables: MainCoroutine walks the ID list, loads each table's spreadsheet, and hands
 * every non-empty, permitted column of each row to MainSheetCoroutine. That method splits the cell
 * into "symbol@id" pieces, has MainCoroutineParse build motions in the single shared
 * Motion_Factory, then plays them through MotionRunningCoroutine or, in auto-time, auto-assemble
 * and VAR modes, finishes them at once. Update advances _startTime and the factory each frame
 * while MotionActive is set and playback is not paused. The buttons only flip the shared
 * Motion_Data and MotionPlatformData flags these coroutines read. StartSpecialRow replays rows from
 * another task's file the same way.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using Motion.MotionPlatform;
using Motion.StateControl;

public class MotionCoroutine : MonoBehaviour
{

    /// <summary>
    /// 方法管理脚本
    /// </summary>
    [HideInInspector]
    public FunctionManager st_FuncManager;

    /// <summary>
    /// 运动管理脚本
    /// </summary>
    MotionManager st_MotionManager;

    /// <summary>
    /// 运动时间
    /// </summary>
    float _startTime;

    /// <summary>
    /// 停止协程
    /// </summary>
    bool _shouldStop;
    /// <summary>
    /// Becomes true as soon as any column of the row has content. A row that leaves it false is
    /// treated as empty and ends the run.
    /// </summary>
    bool _rowHasContent;
    /// <summary>
    /// 备份数据
    /// </summary>
    public BlueTableSet motionDataSet_back;

    /// <summary>
    /// MainCoroutine waits on this after every row until it is false; StartSpecialRow clears it
    /// when its row range is done.
    /// </summary>
    public static bool _isRunningSpecialRow;

    /// <summary>
    /// 运动工厂实例
    /// </summary>
    Motion_Factory _motionFactory = new Motion_Factory();

    /// <summary>
    /// UGUI管理脚本
    /// </summary>
    UGUI_Control st_UGUIControl;

    /// <summary>
    /// Copied from the tips motion's show flag in TipsMotionInit. While it is true,
    /// MainSheetCoroutine leaves the tips window open at the end of a column.
    /// </summary>
    public bool _tipsShow;


    void Awake()
    {
    }
    void Start()
    {
        // The three managers are fetched or created here rather than in Awake, so the button
        // methods and coroutines assume Start has already run.
        st_FuncManager = GetComponent<FunctionManager>();
        st_MotionManager = GetComponent<MotionManager>();
        // A new UGUI_Control is added each time Start runs; its InvaliAfterMotion is called after
        // every motion group.
        st_UGUIControl = gameObject.AddComponent<UGUI_Control>();


        _tipsShow = false;
    }

    /// <summary>
    /// 运动开始按钮
    /// </summary>
    public void PlayButton()
    {
        // When nothing is playing, this unpauses, clears MotionPlatformData.shouldStop and starts from the
        // first table at row 0. While a run is active in single-step mode, it instead turns single
        // stepping off and clears singlePlay, which releases SingleStepTimer so the remaining
        // tables play straight through.
        if (!Motion_Data.MotionActive)
        {
            Motion_Data.PauseControl = false;
            MotionPlatformData.shouldStop = false;
            StartCoroutine(MainCoroutine(0, 0));
        }
        else
        {
            if (st_MotionManager.isSinglePlay)
            {
                st_MotionManager.isSinglePlay = false;
                MotionPlatformData.singlePlay = false;
            }
        }

    }

    /// <summary>
    /// 暂停按钮
    /// </summary>
    public void PauseButton()
    {
        // The factory is asked to pause with the inverse of the current flag, then the flag is
        // read again, so the audio branch follows whatever state the call leaves. If paused, the
        // tips audio stops; if running, a clip that is still loaded is restarted.
        _motionFactory.Pause(!Motion_Data.PauseControl);
        if (Motion_Data.PauseControl)
        {
            if (FunctionMotion.audioSource && FunctionMotion.audioSource.isPlaying)
            {
                FunctionMotion.audioSource.Stop();
            }
        }
        else if (!Motion_Data.PauseControl)
        {
            // Only restarts when a clip is still assigned; StopButton and the post-motion cleanup
            // null the clip, so audio from a finished motion is not replayed.
            if (FunctionMotion.audioSource && !FunctionMotion.audioSource.isPlaying && FunctionMotion.audioSource.clip!=null)
            {
                FunctionMotion.audioSource.Play();
            }
        }

    }

    /// <summary>
    /// 速度控制
    /// </summary>
    public void SpeedControl(bool speed_flag)
    {
        // Steps the rate by 0.5 from 1.0 upward and by 0.1 below 1.0, rounding to one decimal so
        // float drift does not build up. Up from 1.0 gives 1.5, and the top value reached is 4.0
        // (3.5 + 0.5), since 4.0 fails the < 3.9 test. Up from 0.5 gives 0.6, and 0.9 gives 1.0.
        if (speed_flag)
        {
            if (Motion_Data.SpeedRate >= 0.99f && Motion_Data.SpeedRate < 3.9f)
            {
                float _speed_rate = (float)Math.Round((double)(Motion_Data.SpeedRate + 0.5f), 1);
                ChangeRate(_speed_rate);
            }
            else if (Motion_Data.SpeedRate >= 0.49f && Motion_Data.SpeedRate < 1f)
            {
                float _speed_rate = (float)Math.Round((double)(Motion_Data.SpeedRate + 0.1f), 1);
                ChangeRate(_speed_rate);
            }
        }
        else
        {
            // Down from 1.5 gives 1.0 (the 0.5 step applies above 1.01), then 1.0 gives 0.9 and so
            // on to 0.5. At 0.5 neither test holds, so 0.5 is the floor.
            if (Motion_Data.SpeedRate > 1.01f)
            {
                float _speed_rate = (float)Math.Round((double)(Motion_Data.SpeedRate - 0.5f), 1);
                ChangeRate(_speed_rate);
            }
            else if (Motion_Data.SpeedRate <= 1.01f && Motion_Data.SpeedRate > 0.51f)
            {
                float _speed_rate = (float)Math.Round((double)(Motion_Data.SpeedRate - 0.1f), 1);
                ChangeRate(_speed_rate);
            }
        }

    }

    /// <summary>
    /// 改变速度
    /// </summary>
    /// <param name="set_rate">要改变的速度</param>
    public void ChangeRate(float set_rate)
    {
        // Passes the current elapsed time along with the new rate. Update reads
        // Motion_Data.SpeedRate directly, so any change of that value shows up on the next frame.
        _motionFactory.ChangeRate(set_rate, _startTime);
    }

    /// <summary>
    /// 单步播放按钮
    /// </summary>
    public void SinglePlayButton()
    {
        // Turns single-step mode on and clears singlePlay. When MainCoroutine is waiting in
        // SingleStepTimer, this releases exactly one more table, and the next table end sets
        // singlePlay again and waits.
        st_MotionManager.isSinglePlay = true;
        MotionPlatformData.singlePlay = false;
    }


    /// <summary>
    /// 停止按钮
    /// </summary>
    public void StopButton()
    {
        // Post-processing runs only when a group is playing, before the flag is cleared; the
        // factory is then emptied either way.
        if (Motion_Data.MotionActive)
        {
            _motionFactory.PostProcess();
        }
        Motion_Data.MotionActive = false;
        _motionFactory.Clear();
        // Stops MainCoroutine and every coroutine this component started. Coroutines started on
        // MotionManager, such as TriggerCoroutine, belong to that component and keep running.
        StopAllCoroutines();
        Motion_Data.PauseControl = false;
        doMoldLable.outlineOn = false;
        if (FunctionMotion.generalMotionSource && FunctionMotion.audioSource)
        {
            // The clip is nulled as well as stopped, so PauseButton's resume test finds nothing to
            // replay.
            FunctionMotion.audioSource.Stop();
            FunctionMotion.audioSource.clip = null;
        }
    }

    /// <summary>
    /// 设置重复表格
    /// </summary>
    /// <param name="repeatSheet"></param>
    /// <param name="i"></param>
    /// <returns></returns>
    IEnumerator RepeatSheetLocationSet(string repeatSheet, int i)
    {
        // The sheet name's first character is dropped and the rest must be an integer; for
        // example, "A3" gives 3. The log reports the zero-based ID index plus 2 as the sheet row.
        if (repeatSheet != string.Empty)
        {
            string repeatExcelName = repeatSheet.Substring(1);
            int excalNum = -1;
            if (!int.TryParse(repeatExcelName, out excalNum))
            {
                Debug.LogError(MotionPlatformData.dataRootPath + "CID.xls" + "中" + (i + 2) + "行" + "D列" + "填写重复表格名错误");
                yield break;
            }
            int firstRepeatSheet = -1;
            // Finds the number of the first non-empty entry in repeatSheetList. Location setup
            // runs only when this table repeats that first sheet; any other repeat sheet does
            // nothing here.
            for (int j = 0; j < st_MotionManager.repeatSheetList.Count; j++)
            {
                if (st_MotionManager.repeatSheetList[j] != string.Empty)
                {
                    firstRepeatSheet = j;
                    firstRepeatSheet = int.Parse(st_MotionManager.repeatSheetList[j].Substring(1));
                    break;
                }
            }
            if (firstRepeatSheet == excalNum)
            {
                Debug.Log("重复表格:" + excalNum);
                // Waits for the manager to place the scene at row 2 of the repeated table number
                // before the table's own rows run.
                yield return StartCoroutine(st_FuncManager.st_Manager.SetLocationCoroutine(excalNum, 2));
            }
        }
    }

    /// <summary>
    /// Run MAIN Sheet运行协程
    /// </summary>
    /// <param name="col_symbol">项名</param>
    /// <param name="main_content">项内容</param>
    /// <returns></returns>
    public IEnumerator MainSheetCoroutine(string col_symbol, string main_content, BlueTableSet motion_data_set)
    {
        // A TRIGGER cell mixes trigger pieces with ordinary motions. Pieces are split on '|' and
        // regrouped: any piece containing "TRIGGER" goes to the trigger string and the rest to the
        // teaching string, each rejoined with '|'. For example, "TRIGGER@1|K@2|TRIGGER@3" gives
        // "TRIGGER@1|TRIGGER@3" and "K@2".
        if (col_symbol.ToUpper() == "TRIGGER")
        {
            string[] _tmp_mainContent = main_content.Split('|');
            #region DealWithTriggerContent
            //Splite trigger main content and other into two difference strings

            string _trigger_content = string.Empty;
            string _teach_content = string.Empty;
            for (int i = 0; i < _tmp_mainContent.Length; i++)
            {
                if (_tmp_mainContent[i].Contains("TRIGGER"))
                {
                    if (_trigger_content == string.Empty)
                    {
                        _trigger_content = _tmp_mainContent[i];
                    }
                    else
                    {
                        _trigger_content = _trigger_content + "|" + _tmp_mainContent[i];
                    }
                }
                else
                {
                    if (_teach_content == string.Empty)
                    {
                        _teach_content = _tmp_mainContent[i];
                    }
                    else
                    {
                        _teach_content = _teach_content + "|" + _tmp_mainContent[i];
                    }

                }
            }
            #endregion DealWithTriggerContent

            // Stored even when it is empty, so a VAR motion never sees teaching content left over
            // from an earlier trigger cell.
            VariableManager.triggerTeachingContent = _teach_content;//Used by VAR motion
            if (FuncPara.currentMotion == MotionState.Exercising ||
                    FuncPara.currentMotion == MotionState.Examining)
            {
                // In exercise and exam modes the user must perform the trigger. The coroutine runs
                // on MotionManager with the TRIGGER sheet and column 6 position of the current
                // MAIN row, and is skipped once finalTrigger is set.
                if (!st_MotionManager.finalTrigger)
                {
                    yield return st_MotionManager.StartCoroutine(st_MotionManager.TriggerCoroutine(_trigger_content, motion_data_set["TRIGGER"], motion_data_set[Motion_Data.TeachTable][MotionPlatformData.mainRowNumber].Pos(6)));
                }
            }
            // Teaching mode plays the non-trigger pieces like a synchronized column: all of them
            // are built into one cleared factory and played together.
            if (FuncPara.currentMotion == MotionState.Teaching && _teach_content != string.Empty)//Teach模式下，按照Trigger项进行动画解析
            {
                BlueTableRow specialRow = null;
                _motionFactory.Clear();
                string[] _motion_string_array = _teach_content.Split('|');
                for (int i = 0; i < _motion_string_array.Length; i++)
                {
                    if (MainCoroutineParse(_motion_string_array[i], col_symbol, motion_data_set, ref specialRow))
                        continue;
                }

                // tableTotalTime collects the factory's computed time for every group in the
                // table; the auto-time step in MainCoroutine later writes it into the sheet.
                Motion_AutoAssemblyAndTime.tableTotalTime += _motionFactory.Time;
                // In auto-time, auto-assemble and VAR modes nothing is animated: the factory is
                // initialised and post-processed at once, and the pictures, panels, highlighting,
                // transparency, audio, arrows and UI left by motions are cleared immediately.
                if (Motion_Data.IsAutoTime || Motion_Data.IsAutoAssemble || Motion_Data.IsVarProcess)
                {
                    _motionFactory.Init();
                    _motionFactory.PostProcess();
                    PictureControler.Picture.InvalidAfterMotion();
                    PanelManager.DisappearPanelAfterMotion();
                    st_MotionManager.st_HightLighting.InvaliAfterMotion();
                    st_MotionManager.st_Transparent.InvaliAfterMotion();
                    if (FunctionMotion.generalMotionSource && FunctionMotion.audioSource)
                    {
                        FunctionMotion.audioSource.Stop();
                        FunctionMotion.audioSource.clip = null;
                    }
                    st_MotionManager.st_ArrowMark.Clear();
                    st_UGUIControl.InvaliAfterMotion();
                }
                else
                {
                    yield return StartCoroutine(MotionRunningCoroutine(_motionFactory));
                }

            }
        }
        else
        {
            BlueTableRow specialRow = null;
            // Synchronized columns build every piece into one factory so all of them play at the
            // same time. Non-synchronized columns clear the factory and play each piece on its
            // own, in cell order.
            if (Motion_Data.MainIsSynchronized[col_symbol])//同步运动项，这些这多个运动同时播放
            {
                _motionFactory.Clear();
                // Each queued temporary motion is split on '_' and its third field is appended as
                // an extra piece. For example, "a_b_K@4" adds "|K@4". The list is then emptied so
                // the motions are added only once.
                if (col_symbol.ToUpper() == "GENERAL")
                {
                    for (int i = 0; i < MotionManager.temporaryMotions.Count; i++)
                    {
                        string _rowLabel = MotionPlatformData.excelName + "_" + (MotionPlatformData.mainRowNumber + 2) + "_";
                        string[] _motionParts = MotionManager.temporaryMotions[i].Split('_');
                        main_content = main_content + "|" + _motionParts[2];
                        Debug.Log(_rowLabel + "添加运动" + _motionParts[2] + "," + main_content);
                    }

                    MotionManager.temporaryMotions.Clear();
                }
                string[] _motion_string_array = main_content.Split('|');
                for (int i = 0; i < _motion_string_array.Length; i++)
                {
                    if (MainCoroutineParse(_motion_string_array[i], col_symbol, motion_data_set, ref specialRow))
                        continue;
                }

                Motion_AutoAssemblyAndTime.tableTotalTime += _motionFactory.Time;
                // Besides the auto modes, MotionManager.isSynchronizedMotion also makes this group
                // finish at once without playing.
                if (Motion_Data.IsAutoTime || Motion_Data.IsAutoAssemble || Motion_Data.IsVarProcess || st_MotionManager.isSynchronizedMotion)
                {
                    _motionFactory.Init();
                    _motionFactory.PostProcess();
                    PictureControler.Picture.InvalidAfterMotion();
                    st_MotionManager.st_HightLighting.InvaliAfterMotion();
                    st_MotionManager.st_Transparent.InvaliAfterMotion();
                    if (FunctionMotion.generalMotionSource && FunctionMotion.audioSource)
                    {
                        FunctionMotion.audioSource.Stop();
                        FunctionMotion.audioSource.clip = null;
                    }
                    st_MotionManager.st_ArrowMark.Clear();
                    st_UGUIControl.InvaliAfterMotion();
                }
                else
                {
                    yield return StartCoroutine(MotionRunningCoroutine(_motionFactory));
                }

            }
            else//非同步运动项，更细分，将多个功能分开来进行，最后组合
            {
                string[] _motion_string_array = main_content.Split('|');
                for (int i = 0; i < _motion_string_array.Length; i++)
                {
                    // The factory is cleared for every piece, so each one's time is added to
                    // tableTotalTime and played separately before the next piece is parsed.
                    _motionFactory.Clear();
                    if (MainCoroutineParse(_motion_string_array[i], col_symbol, motion_data_set, ref specialRow))
                        continue;
                    Motion_AutoAssemblyAndTime.tableTotalTime += _motionFactory.Time;
                    if (Motion_Data.IsAutoTime || Motion_Data.IsAutoAssemble || Motion_Data.IsVarProcess)
                    {
                        _motionFactory.Init();
                        _motionFactory.PostProcess();
                        PictureControler.Picture.InvalidAfterMotion();
                        PanelManager.DisappearPanelAfterMotion();
                        st_MotionManager.st_HightLighting.InvaliAfterMotion();
                        st_MotionManager.st_Transparent.InvaliAfterMotion();
                        if (FunctionMotion.generalMotionSource && FunctionMotion.audioSource)
                        {
                            FunctionMotion.audioSource.Stop();
                            FunctionMotion.audioSource.clip = null;
                        }
                        st_MotionManager.st_ArrowMark.Clear();
                        st_UGUIControl.InvaliAfterMotion();
                    }
                    else
                    {
                        yield return StartCoroutine(MotionRunningCoroutine(_motionFactory));

                        // A piece that produced only a cursor motion also acts on a panel button
                        // once the cursor move ends. The button name comes from column 11 of the
                        // last row MainCoroutineParse found.
                        if (_motionFactory._motionList.Count == 1 && (_motionFactory._motionList[0]).GetType() == typeof(CursorMotion))
                        {
                            yield return StartCoroutine(CursorMoveControl((CursorMotion)_motionFactory._motionList[0], specialRow[11].ToString()));
                        }
                    }
                }
            }

            // After each non-trigger column the tips window is closed, unless a basic-operation
            // session is active or the last tips motion asked to stay shown.
            if (!st_FuncManager.st_basicOperate.isBasicOperation && !_tipsShow)
            {
                st_FuncManager.TipsWindow(false, string.Empty, false);
            }
        }


        yield return null;
    }

    IEnumerator CursorMoveControl(CursorMotion cursor_motion, string btn_name)
    {
        // A Step_LongPress of -1 means one press, sent as a single Btn_Function call. Any other
        // value is the hold length handed to CursorLongPressTimer.
        if (cursor_motion.isButton)
        {
            if (cursor_motion.Step_LongPress == -1)
            {
                st_MotionManager.panelButton.Btn_Function(btn_name);
            }
            else
            {
                yield return StartCoroutine(CursorLongPressTimer(btn_name, cursor_motion.Step_LongPress));
            }
        }
        else
        {
            if (cursor_motion.Step_LongPress == -1)
            {
                st_MotionManager.panelButton.Btn_Function(btn_name);
            }
            else
            {
                yield return StartCoroutine(CursorLongPressTimer(btn_name, cursor_motion.Step_LongPress));
            }
        }
        yield return null;
    }

    IEnumerator CursorLongPressTimer(string btn_name, float step_LongPress)
    {
        // Presses the button every 0.01 s until DetectionLongPress reports that the given hold
        // length has been reached. If it reports true at once, no press is sent.
        while (!st_MotionManager.panelButton.DetectionLongPress(btn_name, step_LongPress))
        {
            st_MotionManager.panelButton.Btn_Function(btn_name);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// 运动MAIN表，解析
    /// </summary>
    /// <param name="motionPiece">运动字符串</param>
    /// <param name="col_symbol">项名</param>
    /// <param name="data_set">表格数据</param>
    /// <param name="data_row">特殊行</param>
    /// <returns></returns>
    bool MainCoroutineParse(string motionPiece, string col_symbol, BlueTableSet motion_data_set, ref BlueTableRow data_row)
    {
        string _excelSymbol = string.Empty;
        string _enumString = string.Empty;

        // A piece must have exactly one '@' and a known function symbol. For example, "K@ 12 "
        // gives symbol "K" and ID "12"; the ID is trimmed, the symbol is not.
        string[] _motion_function_array = motionPiece.Split('@');
        if (_motion_function_array.Length == 2 && Motion_Data.MotionFunctionClassDic.ContainsKey(_motion_function_array[0]))
        {
            _excelSymbol = _motion_function_array[0];
            _enumString = _motion_function_array[1].Trim();
        }
        else
        {
            Debug.LogError("路径：" + motion_data_set[Motion_Data.TeachTable][MotionPlatformData.mainRowNumber].Pos(5)
                + "，Sheet：" + Motion_Data.TeachTable + "，内容：" + motionPiece
                + "，该项填写格式错误，运动时将跳过，请检查！");
            // Returns true when the piece is skipped for bad format or a missing ID, and false
            // otherwise, including when the column forbids the function in this mode or the
            // factory fails.
            return true;
        }

        // The permission check uses the mode index from GetStateIndex, so one table can enable
        // different functions for teaching, exercise and exam.
        if (Motion_Data.MainCollumnFunctionAllow(col_symbol, _excelSymbol, GetStateIndex(FuncPara.currentMotion)))
        {
            BlueTableRow _dataRow = motion_data_set[_excelSymbol].FindRow(_enumString);
            if (_dataRow == null)
            {
                // A missing ID does not stop the current column, but the flag makes MainCoroutine
                // end the run once this row finishes.
                _shouldStop = true;
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(motion_data_set[Motion_Data.TeachTable][MotionPlatformData.mainRowNumber].Pos(5) + "，" + motionPiece + "：" + _excelSymbol + "表没有这个ID，注意，此时程序不停止，跳过此项运动后，继续Go On!");
                }
                return true;
            }

            // Handed back through ref before the factory build, so a later cursor-only piece can
            // read its button name from this row.
            data_row = _dataRow;
            // The GROUP sheet is passed with the row so the factory can resolve grouped objects. A
            // failed build also sets the stop flag, but the call still returns false.
            if(!_motionFactory.FactoryCreate(_excelSymbol, GetStateIndex(FuncPara.currentMotion), _dataRow, _enumString, motion_data_set[Motion_Data.GroupTable]))
            {
                _shouldStop = true;
                Debug.LogWarning(motion_data_set[Motion_Data.TeachTable][MotionPlatformData.mainRowNumber].Pos(5) +
                    "，内容：" + motionPiece + "，该动画解析出错，将跳过运行，生成时间时请注意！");
            }

        }
        return false;
    }

    /// <summary>
    /// 运动协程
    /// </summary>
    /// <param name="motion_factory_coroutine">运动队列</param>
    /// <returns></returns>
    IEnumerator MotionRunningCoroutine(Motion_Factory motion_factory_coroutine)
    {
        // An empty factory plays nothing and returns after one frame, so a column whose pieces
        // were all skipped costs no time.
        if (motion_factory_coroutine.Count > 0)//motion period assemble
        {
            motion_factory_coroutine.Init();
            if (motion_factory_coroutine.HasTipsMotion != null)
            {
                TipsMotionInit(motion_factory_coroutine.HasTipsMotion, motion_factory_coroutine.HasExtensionLineVoice);
            }
            // Zeroing the clock and setting MotionActive lets Update start moving the factory from
            // time 0 on the next frame.
            _startTime = 0;
            Motion_Data.MotionActive = true;
            // The extension-line coroutine is started without being waited on; it keeps voicing
            // labels while MotionTimer runs.
            if (motion_factory_coroutine.HasExtensionLineVoice)
            {
                if (motion_factory_coroutine.ExtensionLineInstance != null)
                    StartCoroutine(ShowExtensionLines(motion_factory_coroutine.ExtensionLineInstance));
            }

            // Cleanup runs only after the timer, sub-wait coroutines and tips audio have all
            // finished, so no visual or sound is cut short.
            yield return StartCoroutine(MotionTimer());
            PictureControler.Picture.InvalidAfterMotion();
            PanelManager.DisappearPanelAfterMotion();
            st_MotionManager.st_HightLighting.InvaliAfterMotion();
            st_MotionManager.st_Transparent.InvaliAfterMotion();
            if (FunctionMotion.generalMotionSource && FunctionMotion.audioSource)
            {
                FunctionMotion.audioSource.Stop();
                FunctionMotion.audioSource.clip = null;
            }
            st_MotionManager.st_ArrowMark.Clear();
            st_UGUIControl.InvaliAfterMotion();
        }
        yield return null;
    }

    /// <summary>
    /// 运动计时器
    /// </summary>
    /// <returns></returns>
    IEnumerator MotionTimer()
    {
        // Polls every 0.01 s. While paused, Update stops advancing _startTime, so TimesUp stays
        // false and the wait simply lasts longer.
        while (!_motionFactory.TimesUp(_startTime))
        {
            yield return new WaitForSeconds(0.01f);
        }

        doMoldLable.outlineOn = false;

        // Waits for every coroutine counted by Motion_SubWaitCoroutine to finish as well.
        while (Motion_SubWaitCoroutine.Count > 0)
        {
            yield return new WaitForSeconds(0.01f);
        }


        // The tips clip played in TipsMotionInit is on the main object's AudioSource. A group does
        // not end until that clip stops, even if its motions are done.
        AudioSource tmpAudioSource = MotionPlatformData.Main_GameObject.GetComponent<AudioSource>();
        if (tmpAudioSource != null && tmpAudioSource.clip != null)
        {
            while (tmpAudioSource.isPlaying)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Maps the mode to the index that the column permission, function permission and factory calls
    /// expect: Teaching 0, Exercising 1, and any other state, including Examining, 2.
    /// </summary>
    int GetStateIndex(MotionState current_state)
    {
        if (current_state == MotionState.Teaching)
            return 0;
        else if (current_state == MotionState.Exercising)
            return 1;
        else
            return 2;
    }

    void TipsMotionInit(TipsMotion tips_motion, bool hasExtensionLineVoice)
    {
        _tipsShow = tips_motion.show;
        // When the group has extension-line voice, ShowExtensionLines speaks each label, so the
        // tip text is not voiced as well.
        if (!hasExtensionLineVoice)
        {
            if (MySystemConfiguration.TipsVoiceEnable)
            {
                if (MotionPlatformData.Main_GameObject.GetComponent<AudioSource>() == null)
                {
                    MotionPlatformData.Main_GameObject.AddComponent<AudioSource>();
                }
                AudioSource tipsAudioSource = MotionPlatformData.Main_GameObject.GetComponent<AudioSource>();
                // A clip named by TipsReadString under _Sketch/MP3 in Resources is preferred.
                // Without one, the text goes to the speech call instead: the Chinese string
                // normally, or both English parts joined when the platform language is English.
                AudioClip tipsAudioClip = Resources.Load("_Sketch/MP3/" + tips_motion.TipsReadString) as AudioClip; ;
                if (tipsAudioClip != null)
                {
                    tipsAudioSource.clip = tipsAudioClip;
                    tipsAudioSource.loop = false;
                    if (!tipsAudioSource.isPlaying)
                    {
                        tipsAudioSource.Play();
                    }
                }
                else if (!PlatformLanguage.IsEnglish)
                {
                    st_FuncManager.Voice(tips_motion.TipsReadString, tips_motion.TipsSpeed);
                }
                else
                {
                    st_FuncManager.Voice(tips_motion.EnglishContent1 + tips_motion.EnglishContent2, tips_motion.TipsSpeed);
                }
            }
        }

        if (MySystemConfiguration.TipsWindowEnable)
        {
            // IsString picks the overload that takes the position as a string, rather than as a
            // Vector2 without English text. Title tips are drawn in blue in both cases.
            if (tips_motion.IsString)
            {
                if (tips_motion.IsTitle)
                {
                    st_FuncManager.TipsWindow(true, tips_motion.TipsString, tips_motion.IsMoveable, tips_motion.PosString, WindowColor.Blue,
                        tips_motion.fontSize, tips_motion.fontColor, tips_motion.fontName, tips_motion.EnglishContent1, tips_motion.EnglishContent2);
                }
                else
                {
                        st_FuncManager.TipsWindow(true, tips_motion.TipsString, tips_motion.IsMoveable, tips_motion.PosString,
                        tips_motion.fontSize, tips_motion.fontColor, tips_motion.fontName, tips_motion.EnglishContent1, tips_motion.EnglishContent2);
                }
            }
            else
            {

                if (tips_motion.IsTitle)
                {
                    st_FuncManager.TipsWindow(true, tips_motion.TipsString, tips_motion.IsMoveable, tips_motion.PosVec2, WindowColor.Blue,
                        tips_motion.fontSize, tips_motion.fontColor, tips_motion.fontName);
                }
                else
                {
                    st_FuncManager.TipsWindow(true, tips_motion.TipsString, tips_motion.IsMoveable, tips_motion.PosVec2,
                    tips_motion.fontSize, tips_motion.fontColor, tips_motion.fontName);
                }
            }
        }
    }

    IEnumerator ShowExtensionLines(DoLabelMotion extension_line)
    {
        extension_line.labelCount = 0;
        // Copies one entry at a time from the second set of label lists into the live lists,
        // speaks its name, and waits the play time computed for that name. Reading Label_name at
        // labelCount finds the entry just added only if the live lists were empty when labelCount
        // was 0.
        while (extension_line.labelCount < DoLabelMotion.Label_obj2.Count)
        {
            DoLabelMotion.Label_layer.Add(DoLabelMotion.Label_layer2[extension_line.labelCount]);
            DoLabelMotion.Label_obj.Add(DoLabelMotion.Label_obj2[extension_line.labelCount]);
            DoLabelMotion.Label_name.Add(DoLabelMotion.Label_name2[extension_line.labelCount]);
            DoLabelMotion.Label_pos.Add(DoLabelMotion.Label_pos2[extension_line.labelCount]);
            st_FuncManager.Voice(DoLabelMotion.Label_name[extension_line.labelCount]);
            yield return new WaitForSeconds(Motion_Compute.GetPlayTime(DoLabelMotion.Label_name[extension_line.labelCount]));
            extension_line.labelCount++;
        }
    }

    IEnumerator SingleStepTimer()
    {
        // Holds MainCoroutine after a table until PlayButton or SinglePlayButton clears
        // singlePlay, polling every 0.02 s.
        while (MotionPlatformData.singlePlay)
        {
            yield return new WaitForSeconds(0.02f);
        }
    }

    void Update()
    {
        if (Motion_Data.MotionActive && !Motion_Data.PauseControl)
        {
            // The clock advances by real frame time, and the factory gets the speed rate
            // separately. The slider below is scaled directly: with TotalValue 100 and a 50 s node
            // time, perTime is 2, so at rate 1.5 the slider gains 3 per second.
            _startTime += UnityEngine.Time.deltaTime;
            _motionFactory.Move(_startTime, Motion_Data.SpeedRate, UnityEngine.Time.deltaTime);
        }
        if (st_MotionManager.isTimeLoad && Motion_Data.MotionActive && !Motion_Data.PauseControl)
        {
            st_MotionManager.hSliderValue += UnityEngine.Time.deltaTime * st_MotionManager.perTime * Motion_Data.SpeedRate;
        }
    }

    /// <summary>
    /// Caches special-row spreadsheets by "task_file" name so StartSpecialRow reads each file only
    /// once; in this file entries are only ever added.
    /// </summary>
    public static Dictionary<string, BlueTableSet> _dicSpecialRow = new Dictionary<string, BlueTableSet>();

    /// <summary>
    /// 主协程
    /// </summary>
    /// <param name="id_number">ID号</param>
    /// <param name="row_number">特殊行号</param>
    /// <returns></returns>
    public IEnumerator MainCoroutine(int id_number, int row_number)
    {

        // In the editor, switching to the Case task and turning its camera on first makes every
        // run play under that task.
        if (Motion_Data.isEditor && FuncPara.taskActive != Task.Case)
        {
            if (!CameraObserver.MainCamera_Follow.GetComponent<Camera>().enabled)
            {
                CameraObserver.CaseCameraSet(true);
            }
            FuncPara.taskActive = Task.Case;
        }

        // Set before the ID check, so a negative ID returns with MotionActive still true.
        Motion_Data.MotionActive = true;

        if (id_number < 0)
        {
            Debug.LogError("输入的ID号超出范围, 请检查输入的ID号或者相应的ID表.");
            yield break;
        }

        string[] _allSheetName = Motion_Data.AllSheetName.ToArray();
        NewExcelOperator _excelOperator = new NewExcelOperator();

        if (Motion_Data.IsAutoAssemble)
        {
            Motion_AutoAssemblyAndTime.ChartZIDInit();
            Motion_AutoAssemblyAndTime.ChartZNInit();
        }


        #region SwitchFileName
        // id_number counts from 0 while table names carry the number after their first character.
        // For example, id 0 selects the entry whose number is 1, and its list index becomes the
        // start position. If no entry matches, id_number is used as the index unchanged.
        for (int i = 0; i < st_MotionManager.idList.Count; i++)
        {
            if (id_number + 1 == int.Parse(st_MotionManager.idList[i].Substring(1)))
            {
                id_number = i;
                break;
            }
        }
        #endregion SwitchFileName

        #region Set_VAR_ID
        if (FuncPara.currentMotion == MotionState.Exercising
             || Motion_Data.isEditor
            )
        {
            // The VAR ID always comes from the first table, even when playback starts later in the
            // list.
            VariableManager.Set_Var_ID(st_MotionManager.idList[0]);
        }
        #endregion Set_VAR_ID

        int _idcount = id_number;
        for (; _idcount < st_MotionManager.idList.Count; _idcount++)
        {
            #region Assemble
            // In auto-assemble, phases not allowed are skipped, and in the Assemble task phases
            // not marked for creation are skipped too.
            if (Motion_Data.IsAutoAssemble && !st_MotionManager.st_FuncManager.st_Assemble.IsPhaseAllow(_idcount))
                continue;
            #endregion Assemble
            #region A_Delete
            if (FuncPara.taskActive == Task.Assemble
                        && Motion_Data.IsAutoAssemble
                        && !st_MotionManager.st_FuncManager.st_Assemble.IsPhaseCreate(_idcount))
            {
                continue;
            }
            #endregion A_Delete
            #region AutoTimeBackToStart
            // Outside auto-time, reaching a phase teaching does not allow returns to the start and
            // ends the coroutine, which skips the finishing steps at the end.
            if (!Motion_Data.IsAutoTime && !st_MotionManager.st_FuncManager.st_Teaching.IsPhaseAllow(_idcount))
            {
                st_MotionManager.st_FuncManager.st_Teaching.BackToStart();
                yield break;
            }
            #endregion AutoTimeBackToStart
            #region PhaseSetting
            st_MotionManager.st_FuncManager.PhaseSettings(_idcount);
            #endregion PhaseSetting
            #region SetExcelName
            MotionPlatformData.excelName = st_MotionManager.idList[_idcount];
            Component.FindObjectOfType<TestVedioCamera>().SetVedioName(@MotionPlatformData.taskName + "~" + MotionPlatformData.excelName);
            #endregion SetExcelName
            #region RepeatSheet
            string _repeatSheet = string.Empty;
            _repeatSheet = st_MotionManager.repeatSheetList[_idcount];
            // Tables that repeat another sheet are only located in auto-time and auto-assemble,
            // and their rows still run there. In normal playback they are skipped completely.
            if (_repeatSheet != string.Empty)
            {
                if (Motion_Data.IsAutoTime || Motion_Data.IsAutoAssemble)
                {
                    yield return StartCoroutine(RepeatSheetLocationSet(_repeatSheet, _idcount));
                }
                else
                {
                    Debug.Log("跳过重复表格：" + MotionPlatformData.dataRootPath + st_MotionManager.idList[_idcount]);
                    continue;
                }
            }

            if (FuncPara.currentMotion == MotionState.Exercising)
            {
                if (_repeatSheet != string.Empty)
                {
                    yield return StartCoroutine(RepeatSheetLocationSet(_repeatSheet, _idcount));
                }
            }
            #endregion RepeatSheet

            Motion_Data.CurrentExcelIndex = _idcount;
            // Updates the phase UI from the shared current index, using the UI manager's current
            // page index.
            GameObject.Find("Canvas").GetComponent<SketchUIManager>().SetPhaseUIBasedOnPhaseIndex(Motion_Data.CurrentExcelIndex, SketchUIManager._phase_pageIndex);

            // Reset per table so each table's accumulated time, and the value written back in
            // auto-time, covers only its own rows.
            Motion_AutoAssemblyAndTime.tableTotalTime = 0;


            st_MotionManager.tableNum = MotionPlatformData.excelName.Substring(1);
            BlueTableSet _motion_data_set = new BlueTableSet("Motion Data");
            motionDataSet_back = new BlueTableSet("Motion Data2");

            // A table with a branch loads "name_branch.xls" instead. Otherwise the plain file is
            // used, and in exercise or exam an exercise table listed for this index takes its
            // place.
            if (!BranchManager.HaveBranch(MotionPlatformData.excelName))
            {
                _motion_data_set = _excelOperator.ExcelReader(MotionPlatformData.dataRootPath + MotionPlatformData.excelName + ".xls", _allSheetName);
                if (FuncPara.currentMotion == MotionState.Exercising
                    || FuncPara.currentMotion == MotionState.Examining)
                {
                    if (st_MotionManager.exerciseIdList[_idcount] != string.Empty)
                    {
                        _motion_data_set = _excelOperator.ExcelReader(MotionPlatformData.dataRootPath + st_MotionManager.exerciseIdList[_idcount] + ".xls", _allSheetName);
                    }
                }
            }
            else
            {
                _motion_data_set = _excelOperator.ExcelReader(MotionPlatformData.dataRootPath + MotionPlatformData.excelName + "_" + BranchManager.GetBranchName(MotionPlatformData.excelName) + ".xls", _allSheetName);
            }
            motionDataSet_back = _excelOperator.ExcelReader(MotionPlatformData.dataRootPath + MotionPlatformData.excelName + ".xls", _allSheetName);

            if (_motion_data_set != null && _motion_data_set.Count > 0)
            {
                #region Set_MAIN_Sheet_PrimaryKey
                // Primary keys must be set on the ID sheets before MainCoroutineParse can look
                // rows up by ID. A failing sheet is logged and the rest still run.
                foreach (string sheetName in Motion_Data.MainIDRow)
                {
                    try
                    {
                        string key_errorMsg = string.Empty;
                        if (!_motion_data_set[sheetName].SetPrimaryKey(Motion_Data.IDRowColIndex, ref key_errorMsg))
                        {
                            Debug.LogError("设置主键错误信息：" + key_errorMsg);
                        }
                    }
                    catch
                    {
                        Debug.LogError("路径：" + MotionPlatformData.dataRootPath + MotionPlatformData.excelName + ".xls" + "，该文件中Sheet->" + sheetName
                            + "的" + Motion_Data.IDRowColIndex + "列" + "有错误，无法设置主键，请检查！");
                    }

                }
                #endregion Set_MAIN_Sheet_PrimaryKey

                #region time process
                //time process
                if (st_MotionManager.isTimeLoad)
                {
                    st_MotionManager.currentTime = 0f;
                    // When starting mid-table, the clock begins at the time recorded on the
                    // previous row. For example, row_number 3 reads row index 2; a value of 12.5
                    // with perTime 2 puts the slider at 25.
                    if (row_number > 0)
                    {

                        try
                        {
                            st_MotionManager.currentTime += float.Parse(_motion_data_set[Motion_Data.TeachTable][row_number - 1][Motion_Data.TimeColIndex].ToString());
                        }
                        catch
                        {
                            Debug.LogWarning("时间信息可能为空，位置：" + _motion_data_set[Motion_Data.TeachTable][row_number - 1].Pos(Motion_Data.TimeColIndex));
                        }
                    }



                    // perTime turns table seconds into slider units: the slider's total value
                    // divided by this table's node time.
                    st_MotionManager.perTime = st_MotionManager.TotalValue / st_MotionManager.nodeTimeList[_idcount];
                    st_MotionManager.hSliderValue = st_MotionManager.currentTime * st_MotionManager.perTime;//Time Total


                }
                #endregion time process

                st_MotionManager.mainRows = _motion_data_set[Motion_Data.TeachTable].RowCount;
                #region Main_Sheet_Line_Process

                for (int j = row_number; j < _motion_data_set[Motion_Data.TeachTable].RowCount; j++)
                {
                    #region Set_MAIN_Row

                    MotionPlatformData.mainRowNumber = j;
                    // rowNum is the sheet's row as users see it, zero-based index plus 2, matching
                    // the row numbers in the log messages.
                    st_MotionManager.rowNum = (j + 2).ToString();

                    #endregion Set_MAIN_Row

                    #region State_Control_Initialize
                    // With CPControler on in editor teaching, the CPManager position block is
                    // updated with "DO" and a frame passes before the row's columns run.
                    if (CPControler.isOn && Motion_Data.isEditor && FuncPara.currentMotion == MotionState.Teaching)
                    {
                        if (Motion_Data.IsAutoTime)
                        {
                            int index = 0;
                            while (index <= j)
                            {
                                MotionPlatformData.mainRowNumber = index;
                                if (_motion_data_set[Motion_Data.TeachTable][index][14].ToString().ToUpper() == "TRIGGER")
                                {
                                    this.transform.GetComponent<CPManager>().CP_PositionBlockUpdate(MotionManager.current_angleID, "DO");
                                }
                                index++;
                            }
                        }
                        else
                        {
                            this.transform.GetComponent<CPManager>().CP_PositionBlockUpdate(MotionManager.current_angleID, "DO");
                        }

                        yield return null;
                    }


                    // Only the first row of the first task table resets state: continuous-state
                    // configs reinitialise the case and wait half a second, and other configs
                    // initialise from this table at sheet row 1.
                    if (Motion_Data.isEditor && FuncPara.currentMotion == MotionState.Teaching && MotionPlatformData.excelName == Motion_Data.TaskIDList[0] && MotionPlatformData.mainRowNumber == 0)
                    {
                        if(MotionPlatformData.IsStateContinuous)
                        {
                            CaseStateManager.CaseInit(false);
                            yield return new WaitForSeconds(0.5f);
                        }
                        else
                        {
                            MotionPlatformData.stateControlManager.InitState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 1);
                        }
                    }
                    #endregion State_Control_Initialize                 
                    #region Set_Location_Info
                    if (Motion_Data.isEditor && FuncPara.currentMotion == MotionState.Teaching)
                    {
                        // Auto modes record a location for every row without quitting and wait
                        // 0.02 s; position-capture mode records it with isQuit true.
                        if (Motion_Data.IsAutoTime || Motion_Data.IsAutoAssemble)
                        {
                            LocationManager.LocationCreate(MotionPlatformData.excelName, (MotionPlatformData.mainRowNumber + 2), isQuit: false);
                            yield return new WaitForSeconds(0.02f);
                        }
                        else if (Motion_Data.IsCreatePosition)
                        {
                            LocationManager.LocationCreate(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, isQuit: true);
                        }
                    }
                    #endregion Set_Location_Info
                    #region Main_Sheet_Line_Item_Process
                    _shouldStop = false;
                    _rowHasContent = false;
                    // Columns run in MainSheetCol order, and each waits for the previous one to
                    // finish. A column name with no index is logged and skipped.
                    for (int i = 0; i < (Motion_Data.MainSheetCol.Count); i++)
                    {
                        int _tmpColNum = -1;
                        if (Motion_Data.MainColIndex.TryGetValue(Motion_Data.MainSheetCol[i], out _tmpColNum))
                        {
                            string _tmpMainContent = _motion_data_set[Motion_Data.TeachTable][j][_tmpColNum].ToString();
                            if (_tmpMainContent != string.Empty)
                            {
                                // Any non-empty cell marks the row as having content, even when
                                // the column is not allowed in the current mode and so does not
                                // play.
                                _rowHasContent = _rowHasContent || true;
                                if (Motion_Data.MainCollumnAllow(Motion_Data.MainSheetCol[i], GetStateIndex(FuncPara.currentMotion)))
                                {
                                    yield return StartCoroutine(MainSheetCoroutine(Motion_Data.MainSheetCol[i], _tmpMainContent, _motion_data_set));
                                }
                            }
                            else
                            {
                                _rowHasContent = _rowHasContent || false;
                            }
                        }
                        else
                        {
                            Debug.LogError("Main表列运动项：" + Motion_Data.MainSheetCol[i] + "，该项没有与其对应的列索引，请检查相应文件！");
                        }

                    }
                    #endregion Main_Sheet_Line_Item_Process                  
                    #region Motion_Running
                    // Waits for any robot motion started by this row to finish before the row is
                    // counted as done.
                    while (RobotMotion.isMotion)
                    {
                        yield return new WaitForSeconds(0.02f);
                    }

                    // Runs at most once because of the break. In auto-time it copies the row,
                    // replaces its time column with the accumulated table time, and writes it back
                    // through AutoTimeUpdate.
                    while (Motion_Data.IsAutoTime)
                    {
                        string[] _rowCells = new string[_motion_data_set[Motion_Data.TeachTable].ColumnCount];
                        for (int n = 0; n < _motion_data_set[Motion_Data.TeachTable].ColumnCount; n++)
                        {
                            _rowCells[n] = _motion_data_set[Motion_Data.TeachTable][MotionPlatformData.mainRowNumber][n].ToString();
                        }
                        _rowCells[Motion_Data.TimeColIndex] = Motion_AutoAssemblyAndTime.tableTotalTime.ToString();
                        Motion_AutoAssemblyAndTime.AutoTimeUpdate(_rowCells, Motion_Data.TeachTable, Motion_Data.IDColIndex, false);
                        break;
                    }
                    
                    // An empty row, or a row that set _shouldStop, ends the whole run here, so the
                    // finishing flags at the end are not reset.
                    if (!_rowHasContent)
                    {
                        Debug.LogError(MotionPlatformData.dataRootPath + MotionPlatformData.excelName + ".xls表格，[MAIN]Sheet，第" + (MotionPlatformData.mainRowNumber + 2) + "行为空！");
                        yield break;
                    }
                    else
                    {
                        if (_shouldStop)
                        {
                            yield break;
                        }
                    }


                    // During normal playback the slider is moved to this row's recorded time,
                    // which corrects any drift from the per-frame update.
                    if (st_MotionManager.isTimeLoad
                        && !Motion_Data.IsAutoTime
                        )
                    {
                        try
                        {
                            st_MotionManager.hSliderValue = float.Parse(_motion_data_set[Motion_Data.TeachTable][j][Motion_Data.TimeColIndex].ToString()) * st_MotionManager.perTime;
                        }
                        catch
                        {
                            Debug.LogWarning("时间信息可能为空，位置：" + _motion_data_set[Motion_Data.TeachTable][j].Pos(Motion_Data.TimeColIndex));
                        }
                    }

                    //wait for main motion sheet
                    while (_isRunningSpecialRow)
                    {
                        yield return new WaitForSeconds(0.02f);
                    }
                    #endregion Motion_Running
                }

                #region  Other_Process
                // Only the first table starts mid-table; every later table starts from row 0.
                row_number = 0;
                #endregion Other_Process
                #region Set_Location_Info_Quit
                if (Motion_Data.isEditor && FuncPara.currentMotion == MotionState.Teaching)
                {
                    if (Motion_Data.IsCreatePosition || Motion_Data.IsAutoTime)
                    {
                        // After the last row, a closing location is recorded one past the final
                        // sheet row (row count + 2). Auto-assemble instead records row 2 of a "Z"
                        // table numbered from the end; for example, 5 IDs at index 1 give "Z4".
                        LocationManager.LocationCreate(MotionPlatformData.excelName, _motion_data_set[Motion_Data.TeachTable].RowCount + 2, isQuit: true);
                        yield return new WaitForSeconds(0.02f);
                    }
                    else if (Motion_Data.IsAutoAssemble)
                    {
                        LocationManager.LocationCreate("Z" + (st_MotionManager.idList.Count - _idcount), 2, isQuit: true);
                        yield return new WaitForSeconds(0.02f);
                    }

                }
                #endregion Set_Location_Info_Quit
                #region Single_Play

                // In single-step mode the run pauses after each table until a button clears
                // singlePlay.
                if (st_MotionManager.isSinglePlay)
                {
                    MotionPlatformData.singlePlay = true;
                    yield return StartCoroutine(SingleStepTimer());
                }
                #endregion Single_Play
                #region Exam_Or_Level_Finish
                if (FuncPara.currentMotion == MotionState.Examining)
                {
                    // In an exam, the last table ends the exam. Earlier tables record the phase
                    // and reset the level timer only when level awards are used.
                    if (_idcount == st_MotionManager.idList.Count - 1)
                    {
                        GetComponent<ExamControl>().ExamFinish();

                    }
                    else
                    {
                        if (st_FuncManager.st_Manager.useLevelAward)
                        {
                            st_FuncManager.st_myExamInfoManager.RecordPhaseExamInfo(st_MotionManager.idList[_idcount]);
                            FruitManager.PhaseClear();
                            FuncPara.levelTime = 0f;
                        }
                    }
                }

                if (FuncPara.currentMotion == MotionState.Teaching
                    && Motion_Data.isEditor
                    && _idcount == st_MotionManager.idList.Count - 1)
                {
                    // After the last table of an editor teaching run, the variable check results
                    // are written into the task folder.
                    CheckVar.OutputCheckVar(MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/变量关联表.xls");
                }

                #endregion Exam_Or_Level_Finish
                #region Auto_Time_Process
                //time process
                if (Motion_Data.IsAutoTime)
                {
                    // Writes the table's total time into column 2 of its row in CID.xls's ID
                    // sheet. The row index is assumed to equal the table's position in idList.
                    NewExcelOperator _cidExcelOperator = new NewExcelOperator();
                    BlueTable _cidTable = _cidExcelOperator.ExcelReader(MotionPlatformData.dataRootPath + "CID.xls", "ID");
                    string[] _rowCells = new string[_cidTable.ColumnCount];
                    for (int n = 0; n < _cidTable.ColumnCount; n++) { _rowCells[n] = _cidTable[_idcount][n].ToString(); }
                    _rowCells[2] = Motion_AutoAssemblyAndTime.tableTotalTime.ToString();
                    Motion_AutoAssemblyAndTime.AutoTimeUpdate(_rowCells, "ID", 0, true);
                }
                #endregion Auto_Time_Process

                #endregion Main_Sheet_Line_Process

            }
            else
            {
                Debug.LogError(MotionPlatformData.dataRootPath + st_MotionManager.idList[_idcount] + ".xls表格为空，请检查！");
                yield break;
            }
        }

        #region AutoTimeUpdateWait
        // Before finishing an auto-time run, waits in 0.05 s steps until the picture controller
        // sets AutoTimeLabel.
        if (Motion_Data.IsAutoTime && !PictureControler.Picture.AutoTimeLabel)
        {
            PictureControler.Picture.AutoTimeLabel = false;
            while (true && !PictureControler.Picture.AutoTimeLabel)
            {
                yield return new WaitForSeconds(0.05f);
            }
        }
        #endregion AutoTimeUpdateWait
        #region Reset_Red_Line_Count
        if (!Motion_Data.IsSpecial
            && ((FuncPara.currentMotion == MotionState.Teaching && !Motion_Data.isEditor)
                 || FuncPara.currentMotion == MotionState.Examining))
        {
            ChartCPControler.RedLineManager.Init();
        }
        #endregion Reset_Red_Line_Count

        #region Finish_Flags
        // Clearing the auto modes here means a finished auto-time or auto-assemble run leaves the
        // next Play as normal playback.
        Motion_Data.MotionActive = false;
        Motion_Data.IsAutoAssemble = false;
        Motion_Data.IsAutoTime = false;
        Motion_Data.IsContinue = false;
        st_MotionManager.st_FuncManager.st_Teaching.BackToStart();
        #endregion Finish_Flags
        yield return null;
    }

    /// <summary>
    /// 特殊行启动器
    /// </summary>
    /// <param name="taskName">任务名</param>
    /// <param name="cnName">文件名</param>
    /// <param name="rowNumber">行号</param>
    /// <returns></returns>
    public IEnumerator StartSpecialRow(string taskName, string cnName, int rowNumber, int endRowNumber)
    {
        BlueTableSet motion_data_set = new BlueTableSet("Motion Data");
        // The file path is the task root, then the task name, then "C", then the file name. A
        // cached set is reused, but its primary keys are set again on every call.
        if (!_dicSpecialRow.ContainsKey(taskName + "_" + cnName))
        {
            NewExcelOperator _excelOperator = new NewExcelOperator();
            string[] _allSheetName = Motion_Data.AllSheetName.ToArray();
            motion_data_set = _excelOperator.ExcelReader(MotionPlatformData.taskRootPath + taskName + "/C/" + cnName + ".xls", _allSheetName);
            _dicSpecialRow.Add(taskName + "_" + cnName, motion_data_set);
        }
        else
        {
            motion_data_set = _dicSpecialRow[taskName + "_" + cnName];
        }

        // The current task name and task root path are swapped for the other task while its rows
        // play, and restored at the end so the main run continues under its own task.
        string _currentTask = MotionPlatformData.taskName;
        MotionPlatformData.taskName = taskName;
        Motion_Data.taskRootPath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName;
        // The number after the file name's first character is the table number for the location
        // setup, done at the starting row before any row runs.
        yield return StartCoroutine(st_FuncManager.st_Manager.SetLocationCoroutine(int.Parse(cnName.Substring(1)), rowNumber));

        foreach (string sheetName in Motion_Data.MainIDRow)
        {
            try
            {
                string key_errorMsg = string.Empty;
                if (!motion_data_set[sheetName].SetPrimaryKey(Motion_Data.IDRowColIndex, ref key_errorMsg))
                {
                    Debug.LogError("设置主键错误信息：" + key_errorMsg);
                }
            }
            catch
            {
                Debug.LogError("路径：" + MotionPlatformData.taskRootPath + taskName + "/C/" + cnName + ".xls" + "，该文件中Sheet->" + sheetName
                + "的" + Motion_Data.IDRowColIndex + "列" + "有错误，无法设置主键，请检查！");
            }
        }

        // Sheet rows are converted to indices by subtracting 2, and the end row is included. For
        // example, rows 5 to 7 play indices 3, 4 and 5.
        int _row_number_start = rowNumber - 2;
        for (; _row_number_start <= (endRowNumber - 2); _row_number_start++)
        {
            // Shares _rowHasContent and the motion factory with MainCoroutine. Here an empty row or a
            // _shouldStop does not end anything; every row in the range is attempted.
            _rowHasContent = false;
            for (int j = 0; j < (Motion_Data.MainSheetCol.Count); j++)
            {
                int _tmpColNum = -1;
                if (Motion_Data.MainColIndex.TryGetValue(Motion_Data.MainSheetCol[j], out _tmpColNum))
                {
                    string _tmpMainContent = motion_data_set[Motion_Data.TeachTable][_row_number_start][_tmpColNum].ToString();
                    if (_tmpMainContent != string.Empty)
                    {
                        Debug.Log(cnName + "," + (_row_number_start + 2) + "," + _tmpMainContent);
                        _rowHasContent = _rowHasContent || true;
                        if (Motion_Data.MainCollumnAllow(Motion_Data.MainSheetCol[j], GetStateIndex(FuncPara.currentMotion)))
                        {
                            yield return StartCoroutine(MainSheetCoroutine(Motion_Data.MainSheetCol[j], _tmpMainContent, motion_data_set));
                        }
                    }
                    else
                    {
                        _rowHasContent = _rowHasContent || false;
                    }
                }
                else
                {
                    Debug.LogError("Main表列运动项：" + Motion_Data.MainSheetCol[j] + "，该项没有与其对应的列索引，请检查相应文件！");
                }
            }
        }
        // Clearing this releases MainCoroutine's wait after its current row, and the task name and
        // path are restored.
        _isRunningSpecialRow = false;
        MotionPlatformData.taskName = _currentTask;
        Motion_Data.taskRootPath = MotionPlatformData.taskRootPath + MotionPlatformData.taskName;
    }


}
