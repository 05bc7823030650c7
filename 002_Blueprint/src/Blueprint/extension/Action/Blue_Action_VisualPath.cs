/*
 * Moves an object, usually a camera, along a named path stored in a task-specific
 * PathControl.json. Over a time set by the speed, it interpolates position, rotation and, for a
 * camera, the view size. ParaParser stores the target, the path name and the speed. On the first
 * active frame, JsonLoad turns each table row, given relative to the target's current transform,
 * into world-space values in a fresh CRSpline. AngleOptimization then unwraps the rotations, and
 * the spline builds its point set, duration and timing tables. Each frame samples the spline at
 * elapsed/duration; when time runs out, PostProcess snaps to the final point and writes false to
 * the state variable.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using Blueprint.Data;
using System.Collections.Generic;
using Blueprint.extension.Tools;
using Motion.MotionPlatform.Tools;
namespace Blueprint.extension.Action
{
    public class Blue_Action_VisualPath : BlueActionBehaviour
    {

        /// <summary>
        /// Copy of the boolean state variable; PostProcess clears it when the path ends.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// False until the path has been loaded for the current run, so every run reloads the path
        /// relative to where the target is standing then.
        /// </summary>
        private bool _isInitialed = false;
        private float _currentTime;
        /// <summary>
        /// Path duration in seconds, from the spline's TimeGet using the point set and _moveSpeed.
        /// </summary>
        private float _stantardTime;
        private BlueGameObject _blueObj = new BlueGameObject();

        private BlueFloat _moveSpeed = new BlueFloat();
        /// <summary>
        /// Name of the table to read from PathControl.json.
        /// </summary>
        private string _bluePathName;
        public CRSpline _crSpline = new CRSpline();
        /// <summary>
        /// Start and end values are taken from the first and last loaded points, before the
        /// rotations are unwrapped.
        /// </summary>
        public Vector3 StartPos = new Vector3(0, 0, 0);
        public Vector3 StartEurler = new Vector3(0, 0, 0);
        public Vector3 EndPos = new Vector3(0, 0, 0);
        public Vector3 EndEurler = new Vector3(0, 0, 0);

        /// <summary>
        /// Passed by ref to EulerAngleLerp on every frame, so that method can update them from one
        /// frame to the next.
        /// </summary>
        private int currentIndex = 0;
        private float viewTimeRate = 0;

        public Blue_Action_VisualPath()
        {
            AddType(typeof(bool));
        }

        /// <summary>
        /// Switches between orthographicSize and fieldOfView according to the camera's projection;
        /// it needs a Camera component, which OnUpdate checks for before using it.
        /// </summary>
        public float CameraView
        {
            get
            {
                if (_blueObj.Value.GetComponent<Camera>().orthographic)
                {
                    return _blueObj.Value.GetComponent<Camera>().orthographicSize;
                }
                else
                {
                    return _blueObj.Value.GetComponent<Camera>().fieldOfView;
                }
            }

            set
            {
                if (_blueObj.Value.GetComponent<Camera>().orthographic)
                {
                    _blueObj.Value.GetComponent<Camera>().orthographicSize = value;
                }
                else
                {
                    _blueObj.Value.GetComponent<Camera>().fieldOfView = value;
                }
            }
        }
        public override void Init(StateVariable state_variable)
        {
            _switch = (bool)StateVar.GetValue();
            // Running one update at once lets a state that is already true start moving on the
            // same call.
            OnUpdate();
        }

        public override void Active()
        {
            _switch = (bool)StateVar.GetValue();
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                if (_isInitialed == false)
                {

                    bool isRight = true;
                    _crSpline = new CRSpline();
                    // is_back false: the path runs forward, with rows taken relative to the
                    // target's own current transform.
                    JsonLoad(_bluePathName, _crSpline, ref isRight, _blueObj.Value.transform, false);
                    if (_crSpline.controlPoints.Count == 0)
                    {
                        _switch = false;
                        StateVar.SetValue(false);
                        return;
                    }
                    StartPos = _crSpline.controlPoints[0];
                    StartEurler = _crSpline.rotationList[0];
                    EndPos = _crSpline.controlPoints[_crSpline.controlPoints.Count - 1];
                    EndEurler = _crSpline.rotationList[_crSpline.rotationList.Count - 1];
                    // Unwraps each rotation against the one before it, so interpolation between
                    // keys takes the short way around.
                    AngleOptimization(_crSpline.rotationList);

                    // The point set must exist before TimeGet uses it on the next line.
                    _crSpline.pts = _crSpline.PathControlPointGenerator(_crSpline.controlPoints.ToArray());
                    _stantardTime = _crSpline.TimeGet(_crSpline.pts, _moveSpeed.Value);
                    _crSpline.TimeRateGenerator(_crSpline.rotationList.Count);

                    _isInitialed = true;
                }


                // Samples at the fraction elapsed/duration, for example 1.5 s of a 6 s path
                // samples at 0.25; time is added afterwards, so the first frame samples the exact
                // start.
                _blueObj.Value.transform.position = _crSpline.Interp(_currentTime / _stantardTime);
                _blueObj.Value.transform.eulerAngles = _crSpline.EulerAngleLerp(_currentTime / _stantardTime,ref currentIndex,ref viewTimeRate);
                // Objects without a Camera get position and rotation only.
                if (_blueObj.Value.GetComponent<Camera>() != null)
                    CameraView = _crSpline.ViewLerp(_currentTime / _stantardTime);
                _currentTime += Time.deltaTime;
                if (_currentTime >= _stantardTime)
                {
                    PostProcess();
                }
            }
        }

        /// <summary>
        /// Ends the run by placing the target on the last point and the last unwrapped rotation;
        /// that rotation may differ from the stored one by whole turns but gives the same
        /// orientation. It then sets the state variable to false.
        /// </summary>
        public void PostProcess()
        {

            _switch = false;
            _isInitialed = false;
            _currentTime = 0;
            _blueObj.Value.transform.position = _crSpline.controlPoints[_crSpline.controlPoints.Count - 1];
            _blueObj.Value.transform.eulerAngles = _crSpline.rotationList[_crSpline.rotationList.Count - 1];
            if (_blueObj.Value.GetComponent<Camera>() != null)
                CameraView = _crSpline.cameraViewList[_crSpline.cameraViewList.Count - 1];
            StateVar.SetValue(false);
        }


        /// <summary>
        /// Takes exactly three parameters: target, path name, speed. The path name is not checked
        /// here; a missing path is reported only when a run starts and JsonLoad reads the file.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("VISUAL_PATH|一代平台路径运动 响应需要3个传入参数，当前参数个数为" + para_array.Length + "个，请检查！");
                return false;
            }
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("VISUAL_PATH|一代平台路径运动 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VISUAL_PATH|一代平台路径运动 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_blueObj.Value == null)
            {
                Debug.LogError("VISUAL_PATH|一代平台路径运动 响应中，物体" + para_array[0] + "在场景中不存在！");
                return false;
            }
            _bluePathName = para_array[1];
            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _moveSpeed = (BlueFloat)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("VISUAL_PATH|一代平台路径运动 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是BlueFloat类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("VISUAL_PATH|一代平台路径运动 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    _moveSpeed.Value = float.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("VISUAL_PATH|一代平台路径运动 响应传入参数格式错误： " + para_array[2] + "，应为float变量，当前值填写错误！");
                    return false;
                }
            }
            // Resets the clock so a newly configured path starts from its beginning.
            _currentTime = 0;
            return true;
        }

        /// <summary>
        /// Reads the path table. In each row, column 0 is a position "x,y,z", column 1 holds Euler
        /// angles and column 2 a view value. A helper object is given each row's local values, and
        /// its world pose is read back into the spline lists. A missing file or table name is
        /// logged and leaves the lists empty.
        /// </summary>
        private void JsonLoad(string path_name, CRSpline CrSpline, ref bool is_right, Transform parent_trans, bool is_back)
        {
            string jsonPath = Application.streamingAssetsPath + "//Blueprint/数据表格/" + StateGlobalVar.TaskName + "/PathControl.json";
            if (System.IO.File.Exists(jsonPath))
            {
                JsonOperator jsonOperator = new JsonOperator();
                BlueTable blueTable = jsonOperator.Blue_JsonReader(jsonPath, path_name);
                if ((object)blueTable == null)
                {
                    Debug.LogError(path_name + ", 该路径名称不存在！");
                    return;
                }
                // Backward mode: the helper hierarchy gets the parent's scale and is turned so
                // that the last row's rotation lines up with the parent's world rotation, with the
                // hierarchy placed at the parent's position.
                if (is_back == true)
                {
                    GameObject empty = new GameObject();
                    empty.name = "JsonLoad_empty";
                    GameObject father = new GameObject();
                    empty.name = "JsonLoad_Father";
                    GameObject son = new GameObject();
                    son.name = "JsonLoad_Son";
                    father.transform.localScale = parent_trans.localScale;
                    son.transform.parent = father.transform;
                    Vector3 rotation = ConvertToVector3(blueTable[blueTable.RowCount - 1][1].ToString());
                    son.transform.localEulerAngles = rotation;
                    son.transform.parent = null;
                    father.transform.parent = son.transform;
                    son.transform.eulerAngles = parent_trans.eulerAngles;
                    father.transform.parent = null;
                    father.transform.position = parent_trans.position;
                    empty.transform.parent = father.transform;
                    // Rows are read through the aligned helper, so the points come out in world
                    // space.
                    for (int i = 0; i < blueTable.RowCount; i++)
                    {
                        empty.transform.localPosition = ConvertToVector3(blueTable[i][0].ToString());
                        empty.transform.localEulerAngles = ConvertToVector3(blueTable[i][1].ToString());
                        CrSpline.controlPoints.Add(empty.transform.position);
                        CrSpline.rotationList.Add(empty.transform.eulerAngles);

                        CrSpline.cameraViewList.Add(float.Parse(blueTable[i][2].ToString()));
                    }

                    // Example: first (0,0,0) and last (4,0,0) give sub_pos (4,0,0); after
                    // shifting, the last point sits at (0,0,0) and the first at (-4,0,0), and
                    // after reversing, the path runs from (0,0,0) to (-4,0,0).
                    Vector3 sub_pos = CrSpline.controlPoints[CrSpline.controlPoints.Count - 1] -
                        CrSpline.controlPoints[0];
                    for (int i = 0; i < CrSpline.controlPoints.Count; i++)
                    {
                        CrSpline.controlPoints[i] = CrSpline.controlPoints[i] - sub_pos;
                    }

                    // All three lists are reversed together, so index i still refers to the same
                    // row in each.
                    CrSpline.controlPoints.Reverse();
                    CrSpline.rotationList.Reverse();
                    CrSpline.cameraViewList.Reverse();
                    Object.DestroyImmediate(empty);
                    Object.DestroyImmediate(father);
                    Object.DestroyImmediate(son);
                }
                else
                {
                    GameObject empty = new GameObject();
                    empty.name = "JsonLoad_empty";

                    // With the target as parent, each row is taken relative to where the target
                    // stands when the run starts.
                    empty.transform.parent = parent_trans;
                    try
                    {
                        for (int i = 0; i < blueTable.RowCount; i++)
                        {
                            empty.transform.localPosition = ConvertToVector3(blueTable[i][0].ToString());
                            empty.transform.localEulerAngles = ConvertToVector3(blueTable[i][1].ToString());
                            CrSpline.controlPoints.Add(empty.transform.position);
                            CrSpline.rotationList.Add(empty.transform.eulerAngles);

                            CrSpline.cameraViewList.Add(float.Parse(blueTable[i][2].ToString()));
                        }
                    }
                    finally
                    {
                        // Destroyed within this frame, so the target keeps no extra child.
                        Object.DestroyImmediate(empty);
                    }
                }
            }
            else
            {
                Debug.LogError(jsonPath + ", 该文件不存在！");
            }

        }

        /// <summary>
        /// Splits on ASCII commas only and reads the first three parts; extra parts are ignored,
        /// and fewer parts or non-numeric text throw out of JsonLoad.
        /// </summary>
        private Vector3 ConvertToVector3(string vec_string)
        {
            string[] temp = vec_string.Split(',');
            Vector3 vec = Vector3.zero;
            vec.x = float.Parse(temp[0]);
            vec.y = float.Parse(temp[1]);
            vec.z = float.Parse(temp[2]);
            return vec;
        }

        /// <summary>
        /// Each entry is compared with the already adjusted entry before it, so the unwrapping
        /// builds up: 350, 10, 30 becomes 350, 370, 390.
        /// </summary>
        private void AngleOptimization(List<Vector3> rotation_list)
        {
            for (int i = 1; i < rotation_list.Count; i++)
            {
                Vector3 angle = rotation_list[i];
                angle.x = AngleClerp(rotation_list[i - 1].x, rotation_list[i].x, 1f);
                angle.y = AngleClerp(rotation_list[i - 1].y, rotation_list[i].y, 1f);
                angle.z = AngleClerp(rotation_list[i - 1].z, rotation_list[i].z, 1f);
                rotation_list[i] = angle;
            }
        }

        /// <summary>
        /// With value 1, it returns end shifted by whole turns so it lies within 180 degrees of
        /// start. Example: start 350, end 10 gives the shortest difference 20, result 370. Start
        /// 10, end 350 gives -20, result -10. A value between 0 and 1 would move only part of the
        /// way along that shorter direction.
        /// </summary>
        private float AngleClerp(float start, float end, float value)
        {
            return start + Mathf.DeltaAngle(start, end) * value;
        }
    }
}
