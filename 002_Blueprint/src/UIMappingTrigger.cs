/*
 * Runs a matching task in which each drag image must be dropped near its paired target. InfoGet
 * resolves the panel, the drag and target lists, the distance, the result images and the close
 * button, then arms a Test_DragUI on every drag image. Each Test_DragUI appends to the static
 * _resultList. SingleTrigger, called repeatedly, shows the result images once every drag is scored
 * and acts on a close press flagged through the static _close. AfterMotionInvalid hides the panel
 * and removes the drag components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Blueprint.Data;
using Motion.MotionPlatform;
using Blueprint.framework.impl;

public class UIMappingTrigger : TriggerInfo {
    private TriggerUnit tempUnit;
    private GameObject _panelOBJ;
    private List<GameObject> _moveUI = new List<GameObject>();
    private List<GameObject> _targetUI = new List<GameObject>();
    private List<GameObject> _finalUI = new List<GameObject>();
    private float _distanceScope;
    private GameObject _closeUI;
    /// <summary>
    /// Static so the button listener can flag a press and the next SingleTrigger call can act on
    /// it.
    /// </summary>
    public static bool _close;
    /// <summary>
    /// Test_DragUI adds one entry here per finished drag; because the list is static, all mapping
    /// tasks share it.
    /// </summary>
    public static List<bool> _resultList = new List<bool>();

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow) {
        int addInt = 1;
        this.tempUnit.ID = 0;
        // State from an earlier row is cleared before anything is read, so an early return leaves
        // the lists empty.
        _resultList.Clear();
        _moveUI.Clear();
        _targetUI.Clear();
        _finalUI.Clear();
        string tempOBJName = tmpDataRow[3 + addInt].ToString();
        _panelOBJ = UGUITools.Find(tempOBJName);
        if (_panelOBJ == null)
        {
            Debug.LogError("MappingUI触发物体不存在" + tempOBJName);
            return;
        }
        string[] tempMoveUI = tmpDataRow[4 + addInt].ToString().Split(new Char[]{'~'});
        for (int i = 0;i < tempMoveUI.Length;i++){
            GameObject tempObj = UGUITools.Find(tempMoveUI[i]);
            if (tempObj == null)
            {
                Debug.LogError("MappingUI触发拖拽UI填写错误"+tmpDataRow[4 + addInt].ToString());
                return;
            }
            _moveUI.Add(tempObj);
        }
        string[] tempTargetUI = tmpDataRow[5 + addInt].ToString().Split(new Char[] { '~' });
        for (int i = 0; i < tempTargetUI.Length; i++) {
            GameObject tempObj = UGUITools.Find(tempTargetUI[i]);
            if (tempObj == null)
            {
                Debug.LogError("MappingUI触发目标UI填写错误" + tmpDataRow[5 + addInt].ToString());
                return;
            }
            _targetUI.Add(tempObj);
        }
        tempOBJName = tmpDataRow[6 + addInt].ToString();
        if (!float.TryParse(tempOBJName, out _distanceScope))
        {
            Debug.LogError("MappingUI触发判断距离填写错误" + tempOBJName);
            return;
        }
        string[] tempFinalUI = tmpDataRow[7 + addInt].ToString().Split(new Char[] { '~' });
        for (int i = 0; i < tempFinalUI.Length; i++) {
            GameObject tempObj = UGUITools.Find(tempFinalUI[i]);
            if (tempObj == null)
            {
                Debug.LogError("MappingUI触发最终显示UI填写错误" + tmpDataRow[7 + addInt].ToString());
                return;
            }
            // Result images stay hidden until SingleTrigger finds a result for every drag image.
            tempObj.SetActive(false);
            _finalUI.Add(tempObj);
        }
        tempOBJName = tmpDataRow[8 + addInt].ToString();
        _closeUI = UGUITools.Find(tempOBJName);
        if (_closeUI == null)
        {
            Debug.LogError("MappingUI触发物体不存在" + tempOBJName);
            return;
        }
        // Pairs match by index, drag image i against target i, so both lists must be the same
        // length.
        if(_moveUI.Count != _targetUI.Count){
            Debug.LogError("MappingUI触发拖拽UI和目标个数不一样");
            return;
        }
        _panelOBJ.SetActive(true);
        for (int i = 0; i < _moveUI.Count; i++){
            // A drag image reused from an earlier task may still carry the component, so that
            // component is re-armed instead of a second one being added.
            if(_moveUI[i].GetComponent<Test_DragUI>() == null){
                _moveUI[i].AddComponent<Test_DragUI>();
            }
            _moveUI[i].GetComponent<Test_DragUI>().SetVariables(_targetUI[i],_distanceScope);
        }
        // The listener only sets the flag; the panel actually closes on the next SingleTrigger
        // call.
        _close = false;
        _closeUI.GetComponent<Button>().onClick.RemoveListener(OnClosePressed);
        _closeUI.GetComponent<Button>().onClick.AddListener(OnClosePressed);
    }

    private void OnClosePressed() {
        _close = true;
    }

    private void CloseButton() {
        MotionPlatformData.triggerPlay = false;
        _panelOBJ.SetActive(false);
        // Drags never made count as failures: with 2 results and 4 drag images, two false entries
        // are added.
        for (int i = _resultList.Count; i < _moveUI.Count; i++) {
            _resultList.Add(false);
        }
    }

    public override void SingleTrigger(Event current_event) {
        // Compares counts only, so the result images appear once every image has been dropped,
        // whether right or wrong.
        if (_resultList.Count == _moveUI.Count) {
            for (int i = 0; i < _finalUI.Count; i++) {
                _finalUI[i].SetActive(true);
            }
        }
        if (_close) {
            Debug.Log("_close");
            CloseButton();
            _close = false;
        }
    }

    public override void AfterMotionInvalid(bool triggerFinish){
        _panelOBJ.SetActive(false);
        if (_closeUI != null && _closeUI.GetComponent<Button>() != null) {
            _closeUI.GetComponent<Button>().onClick.RemoveListener(OnClosePressed);
        }
        _close = false;
        for (int i = 0; i < _moveUI.Count; i++) {
            if(_moveUI[i].GetComponent<Test_DragUI>() != null){
                // Removing the components stops these images from being dragged in later steps.
                Component.Destroy(_moveUI[i].GetComponent<Test_DragUI>());
            }
        }
    }
}
