/*
 * Runs three kinds of exercise and judges the answers: multiple choice, text or number entry, and
 * dragging a chosen prefab onto a target object. Each Start method hands the display to
 * SketchUIManager and keeps the expected answer in fields. Button handlers, or Update for
 * dragging, then compare what the user did with that answer. Every verdict goes through
 * TriggerFunction, which reports right or wrong to ExerciseTips during practice or to the
 * ExamClass flags during an exam.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework;
using Motion.MotionPlatform;
using UnityEngine;

public class SketchTriggerUI : MonoBehaviour
{
    List<string> _titleList = new List<string>();
    List<string> _contentList = new List<string>();
    List<string> _rightAnswer = new List<string>();
    List<string> _selectAnswer = new List<string>();
    SketchUIManager _SketchUIManager;
    string selectAnswer;                                        // 填空题：文本答案
    /// <summary>
    /// Holds one value for an exact match or two for an inclusive range; an empty list means no
    /// number is checked.
    /// </summary>
    List<float> inputAnswer = new List<float>();                // 填空题：允许范围

    List<GameObject> _PrefabList = new List<GameObject>();      // 搜寻题：预制体列表
    List<string> _spriteList = new List<string>();              // 描述列表:图标
    List<string> _textList = new List<string>();                // 描述列表:描述
    GameObject _newOBJ;                                         // 当前实例化的GameObject
    /// <summary>
    /// -1 means no prefab is chosen; any other value makes the next Update spawn that prefab.
    /// </summary>
    int _selectIndex;                                           // 当前选择的OBJ下标
    int _dragIndex;                                             // 拖动目的
    GameObject _targetOBJ;                                      // 目标物体
    float _distance;                                            // 拖动距离
    string _targetString;                                       // 加载路径（空背景）
    Vector3 _pos;                                               // 相对位置
    Vector3 _eul;                                               // 欧拉
    // Use this for initialization
    void Start()
    {
        _SketchUIManager = transform.GetComponent<SketchUIManager>();
        _selectIndex = -1;
    }

    public void StartUIQuestion(string[] array1, string[] array2, string answerString, string titleContent = "")
    {
        _SketchUIManager.StartQuestionUI(array1, array2, titleContent);
        _contentList.Clear();
        for (int i = 0; i < array2.Length; i++)
        {
            _contentList.Add(array2[i]);
        }

        _titleList.Clear();
        for (int i = 0; i < array1.Length; i++)
        {
            _titleList.Add(array1[i]);
        }

        // 制作正确答案
        _rightAnswer.Clear();
        _selectAnswer.Clear();
        // Letters A to F map to option numbers 1 to 6, and repeats and other characters are
        // dropped, so "CAC" gives ["3", "1"]. More than one right answer makes the question
        // multiple choice.
        for (int i = 0; i < answerString.Length; i++)
        {
            if (answerString[i] == 'A' && !_rightAnswer.Contains("1"))
            {
                _rightAnswer.Add("1");
            }
            if (answerString[i] == 'B' && !_rightAnswer.Contains("2"))
            {
                _rightAnswer.Add("2");
            }
            if (answerString[i] == 'C' && !_rightAnswer.Contains("3"))
            {
                _rightAnswer.Add("3");
            }
            if (answerString[i] == 'D' && !_rightAnswer.Contains("4"))
            {
                _rightAnswer.Add("4");
            }
            if (answerString[i] == 'E' && !_rightAnswer.Contains("5"))
            {
                _rightAnswer.Add("5");
            }
            if (answerString[i] == 'F' && !_rightAnswer.Contains("6"))
            {
                _rightAnswer.Add("6");
            }
        }
    }

    public void ButtonSelect(GameObject obj)
    {
        // The option number is the button name after its first 16 characters, so names must end in
        // 1 to 6 to match the answer list.
        string optionNumber = obj.name.Substring(16);
        // Multiple choice toggles the option and single choice replaces the selection; with no
        // right answers loaded, nothing changes.
        if (_rightAnswer.Count > 1)
        {
            if (_selectAnswer.Contains(optionNumber))
            {
                _selectAnswer.Remove(optionNumber);
            }
            else
            {
                _selectAnswer.Add(optionNumber);
            }
        }
        else if (_rightAnswer.Count == 1)
        {
            _selectAnswer.Clear();
            _selectAnswer.Add(optionNumber);
        }
        _SketchUIManager.SetQuesTionUI(_titleList.Count, _selectAnswer);
    }

    public void ButtonComfirm(GameObject obj)
    {
        // With no right answers loaded, the answer is always judged right.
        bool isRight = true;
        if (_rightAnswer.Count == 1)
        {
            if (_selectAnswer.Count == 1)
            {
                if (_selectAnswer[0] != _rightAnswer[0])
                {
                    isRight = false;
                }
            }
            else
            {
                isRight = false;
            }
        }
        else if (_rightAnswer.Count > 1)
        {
            // Neither list holds duplicates, so equal counts plus every selection being right
            // means both hold the same options, in any order.
            if (_selectAnswer.Count == _rightAnswer.Count)
            {
                for (int i = 0; i < _selectAnswer.Count; i++)
                {
                    if (!_rightAnswer.Contains(_selectAnswer[i]))
                    {
                        isRight = false;
                    }
                }
            }
            else
            {
                isRight = false;
            }
        }
        TriggerFunction(isRight);
    }

    public void StartInput(string title, List<string> list, string answer, string description, List<float> val, string str2)
    {
        _SketchUIManager.StartInputUI(title, list, description, val, str2);

        // An empty answer string skips the text check in Button_Comfirm_Input.
        selectAnswer = answer;
        inputAnswer.Clear();
        for (int tmpVar = 0; tmpVar < val.Count; tmpVar++)
        {
            inputAnswer.Add(val[tmpVar]);
        }

    }

    public void Button_Comfirm_Input(GameObject obj)
    {
        bool isRight = true;
        // Text field 1 must equal the expected text exactly, including case and spaces.
        if (selectAnswer != string.Empty)
        {
            if (selectAnswer != _SketchUIManager.GetStringFromInputUI("1"))
            {
                isRight = false;
            }
        }

        if (inputAnswer.Count > 0)
        {
            try
            {
                // Empty or non-numeric input makes Single.Parse throw, which is caught and judged
                // wrong. One value needs an exact float match; two values accept anything from
                // val[0] to val[1] inclusive, so [4.5, 5.5] accepts 5 and rejects 5.6.
                float tmpValue = Single.Parse(_SketchUIManager.GetStringFromInputUI("2"));
                if (inputAnswer.Count == 1)
                {
                    if (inputAnswer[0] != tmpValue)
                    {
                        isRight = false;
                    }
                }
                else if (tmpValue < inputAnswer[0] || tmpValue > inputAnswer[1])
                {
                    isRight = false;
                }
            }
            catch (Exception)
            {
                isRight = false;
            }

        }

        TriggerFunction(isRight);
    }

    /// <summary>
    /// spritePaths holds icon entries, prefabPaths the Resources paths of the prefabs and captions the
    /// descriptions. index is the prefab that belongs on obj, dis is the snap distance, and target
    /// names a parent for pos and eul, or is empty for world placement.
    /// </summary>
    public void StartDrag(List<string> spritePaths, List<string> prefabPaths, List<string> captions, int index, GameObject obj, float dis, string target, Vector3 pos, Vector3 eul)
    {
        _SketchUIManager.StartDragUI(spritePaths, captions);
        _selectIndex = -1;
        _PrefabList.Clear();
        for (int tmpVar = 0; tmpVar < prefabPaths.Count; tmpVar++)
        {
            _PrefabList.Add((GameObject)Resources.Load(prefabPaths[tmpVar]));
        }
        _spriteList.Clear();
        for (int tmpVar = 0; tmpVar < spritePaths.Count; tmpVar++)
        {
            _spriteList.Add(spritePaths[tmpVar]);
        }
        _textList.Clear();
        for (int tmpVar = 0; tmpVar < captions.Count; tmpVar++)
        {
            _textList.Add(captions[tmpVar]);
        }
        _dragIndex = index;
        _targetOBJ = obj;
        _distance = dis;
        _targetString = target;
        _pos = pos;
        _eul = eul;
    }

    public void Button_DragUI(GameObject obj)
    {
        _SketchUIManager.CloseQuestionUI();
        // The prefab index is the button name after its first 11 characters; setting it makes the
        // next Update spawn the prefab.
        _selectIndex = int.Parse(obj.name.Substring(11));
    }

    void Update()
    {
        // With no dragged object, a chosen index spawns one. While the left button is held, that
        // object follows the mouse, and on release it is judged.
        if (_newOBJ != null)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 moveDir = new Vector3(0f, 0f, 0f);
                // Mouse movement is turned into the camera's right and up directions so the object
                // moves across the view.
                moveDir += GameObject.Find("Scene_Camera").transform.TransformDirection(new Vector3(1f, 0f, 0f)) *
                           Input.GetAxis("Mouse X");
                moveDir += GameObject.Find("Scene_Camera").transform.TransformDirection(new Vector3(0f, 1f, 0f)) *
                           Input.GetAxis("Mouse Y");
                _newOBJ.transform.Translate(moveDir * Time.deltaTime);

                // The spawned name prefix DragUI_OBJ_ has 11 characters, so Substring(11) gives
                // back the prefab index.
                int tmpIndex = int.Parse(_newOBJ.name.Substring(11));
                if (tmpIndex == _dragIndex)
                {
                    // Only the right prefab flashes, and only while it is closer than _distance to
                    // the target.
                    HighlightOBJ(_newOBJ, TwoOBJInDistance(_newOBJ, _targetOBJ, _distance));
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                // 关闭特殊材质
                HighlightOBJ(_newOBJ, false);
                _newOBJ.transform.parent = null;

                bool isRight = true;

                // 判定下标，如果错了，删除；如果下标对了，还需要判定是否与OBJ接近。
                int tmpIndex = int.Parse(_newOBJ.name.Substring(11));
                if (tmpIndex != _dragIndex)
                {
                    isRight = false;
                }
                else
                {
                    // A right drop snaps the object into its set pose: the world pose when
                    // _targetString is empty, otherwise the local pose under the named object.
                    if (TwoOBJInDistance(_newOBJ, _targetOBJ, _distance))
                    {
                        if (_targetString == string.Empty)
                        {
                            _newOBJ.transform.position = _pos;
                            _newOBJ.transform.eulerAngles = _eul;
                        }
                        else
                        {
                            _newOBJ.transform.parent = GameObject.Find(_targetString).transform;
                            _newOBJ.transform.localPosition = _pos;
                            _newOBJ.transform.localEulerAngles = _eul;
                        }
                    }
                    else
                    {
                        isRight = false;
                    }
                }

                if (!isRight)
                {
                    // A wrong drop removes the object; in practice the choice list is shown again
                    // for a retry, while in an exam it stays closed.
                    Destroy(_newOBJ);
                    // 显示题目列表
                    if (FuncPara.currentMotion == MotionState.Exercising)
                    {
                        _SketchUIManager.StartDragUI(_spriteList, _textList);
                    }
                }
                // Clearing both fields returns Update to the waiting state before the verdict is
                // reported.
                _selectIndex = -1;
                _newOBJ = null;
                TriggerFunction(isRight);
            }
        }
        else
        {
            if (_selectIndex != -1)
            {
                // The object spawns under the mouse 1 unit in front of the camera and is parented
                // to it, so it keeps its place in view. Since _newOBJ is now set, this branch does
                // not run again until release.
                _newOBJ = Instantiate(_PrefabList[_selectIndex]);
                _newOBJ.name = "DragUI_OBJ_" + _selectIndex;

                Vector2 tempMouse = Input.mousePosition;
                Vector3 worldV = GameObject.Find("Scene_Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(tempMouse.x, tempMouse.y, 1f));
                _newOBJ.transform.position = worldV;
                _newOBJ.transform.parent = GameObject.Find("Scene_Camera").transform;
            }
        }
    }

    bool TwoOBJInDistance(GameObject obj1, GameObject obj2, float dis)
    {
        float disV = (obj1.transform.position - obj2.transform.position).magnitude;
        // Only strictly closer than dis counts; a distance exactly equal to dis is too far.
        if (disV < dis)
        {
            return true;
        }
        return false;
    }

    void HighlightOBJ(GameObject obj, bool _isHighlight)
    {
        if (_isHighlight)
        {
            // The red-to-yellow flashing controller is added only once per object; switching off
            // removes it together with HighlightableObject.
            if (obj.GetComponent<CompoundObjectController>() == null)
            {
                obj.AddComponent<CompoundObjectController>();
                obj.GetComponent<CompoundObjectController>().flashingStartColor = Color.red;
                obj.GetComponent<CompoundObjectController>().flashingEndColor = Color.yellow;
            }
        }
        else
        {
            if (obj.GetComponent<CompoundObjectController>() != null)
            {
                Destroy(obj.gameObject.GetComponent<CompoundObjectController>());
                Destroy(obj.gameObject.GetComponent<HighlightableObject>());
            }
        }

    }
    void TriggerFunction(bool isRight)
    {
        if (isRight)
        {
            // A right answer clears triggerPlay, so StartExerciseTips receives true, and closes
            // the question UI.
            MotionPlatformData.triggerPlay = false;
            FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
            _SketchUIManager.CloseQuestionUI();
        }
        else
        {
            // A wrong answer in practice leaves the question open and triggerPlay unchanged; in an
            // exam it closes the UI and records a wrong input in ExamClass. In any other state,
            // nothing is reported.
            if (FuncPara.currentMotion == MotionState.Exercising)
            {
                FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
            }
            // 考核答错
            if (FuncPara.currentMotion == MotionState.Examining)
            {
                _SketchUIManager.CloseQuestionUI();
                ExamClass.WrongInput = true;
                ExamClass.HaveInput = true;
                MotionPlatformData.triggerPlay = false;
            }
        }
    }
}
