/*
 * Copies one vertex of a mesh into a shared Vector3 variable, either in the mesh's own coordinates
 * or in world space through its transform. ParaParser resolves four parameters once: the object that
 * holds a MeshFilter (a scene name or a "*" variable), the vertex index (a literal or a "*" Int
 * variable), the "world"/"世界" flag, and the required "*" Vector3 output variable. Init and Active
 * turn a switch on or off from a bool or int state value. OnUpdate writes the vertex only while
 * that switch is on, and Init also writes once immediately when the switch starts on.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    /// <summary>
    /// 获取面片顶点坐标
    /// </summary>
    public class Blue_Action_GET_VERTEX_POSITION : BlueActionBehaviour
    {

        /// <summary>
        /// On/off flag taken from the state value; OnUpdate does nothing while it is false.
        /// </summary>
        private bool _switch;
        private MeshFilter _meshFilter;
        private BlueVector3 _blueVec3;
        private bool _isWorldAxis;
        /// <summary>
        /// Starts as a private instance so that a literal index has somewhere to be stored. A "*"
        /// parameter replaces it with the shared variable, and every OnUpdate then reads that
        /// variable's current value.
        /// </summary>
        private BlueInt _blueInt = new BlueInt();

        public Blue_Action_GET_VERTEX_POSITION()
            : base()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Only bool and int state values change the switch; any other type leaves it as it
            // was.
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                // Any nonzero int counts as on, so 1, -1 and 7 all enable the node.
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
            if (_switch)
            {
                OnUpdate();
            }
        }

        public override bool ParaParser(string[] para_array)
        {

            // All four parameters are required; any other count fails before anything is resolved.
            if (para_array.Length != 4)
            {
                Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应参数个数错误，应该为4个参数！");
                return false;
            }

            // A leading "*" marks the name of an existing variable, and the star is stripped
            // before the lookup.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (blue_var.GetType() == typeof(BlueGameObject))
                    {
                        _meshFilter = ((BlueGameObject)blue_var).Value ? ((BlueGameObject)blue_var).Value.GetComponent<MeshFilter>() : null;
                        // Unity's implicit bool test on objects is false for null, so an object
                        // without a MeshFilter is rejected here.
                        if (!_meshFilter)
                        {
                            Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[0] + "，该物体不具有MeshFilter组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // Without "*", the text is a scene object name that GameObjectTools resolves.
                GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
                if (obj)
                {
                    _meshFilter = obj.GetComponent<MeshFilter>();
                }
                else
                {
                    Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }

                if (!_meshFilter)
                {
                    Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[0] + "，该物体不具有MeshFilter组件！");
                    return false;
                }
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (blue_var.GetType() == typeof(BlueInt))
                    {
                        _blueInt = (BlueInt)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                try
                {
                    // int.Parse throws on text such as "2.5" or an empty string, and the catch
                    // turns that into a logged failure.
                    _blueInt.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应中，" + para_array[1] + "，该参数应为int类型，请查看填写是否正确！");
                    return false;
                }
            }

            // Valid indices run from 0 to vertexCount - 1, so with 24 vertices an index of 23 is
            // accepted and 24 is rejected. The check runs once here, against the index value at
            // parse time.
            if (_blueInt.Value < 0 || _blueInt.Value > _meshFilter.mesh.vertexCount - 1)
            {
                Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应中，" + para_array[1] + "，该index超出了顶点索引范围，请查看填写是否正确！");
                return false;
            }

            // The English keyword is matched ignoring case, so "World" also works. Any other text
            // selects local coordinates.
            if (para_array[2].ToLower() == "world" || para_array[2] == "世界")
            {
                _isWorldAxis = true;
            }
            else
            {
                _isWorldAxis = false;
            }

            // The output must be a "*" Vector3 variable because the result is written into it. A
            // literal is rejected.
            if (para_array[3].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[3].Substring(1)))
                {
                    var blue_var = BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    if (blue_var.GetType() == typeof(BlueVector3))
                    {
                        _blueVec3 = (BlueVector3)BlueVarManager.GetBlueVar(para_array[3].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[3] + "，该BlueVar变量不是Vector3类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[3] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_VERTEX_POSITION|获取面片顶点坐标 响应传入参数格式错误： " + para_array[3] + "，请重新填写参数！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only refreshes the switch. Unlike Init, it writes no vertex itself, and the write waits
        /// for OnUpdate.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int value = (int)StateVar.GetValue();
                if (value == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        public override void OnUpdate()
        {
            if (_switch)
            {
                if (_blueInt.Value < 0 || _blueInt.Value > _meshFilter.mesh.vertexCount - 1)
                {
                    return;
                }
                if (_isWorldAxis)
                {
                    // World mode carries the mesh-space vertex through the object's transform:
                    // scale, rotation, then position. For example, position (10,0,0) with no
                    // rotation or scale and vertex (0.5,1,0) give (10.5,1,0).
                    _blueVec3.Value = _meshFilter.gameObject.transform.TransformPoint(_meshFilter.mesh.vertices[_blueInt.Value]);
                }
                else
                {
                    // Local mode returns the vertex exactly as the mesh stores it.
                    _blueVec3.Value = _meshFilter.mesh.vertices[_blueInt.Value];
                }
            }
        }

    }

}
