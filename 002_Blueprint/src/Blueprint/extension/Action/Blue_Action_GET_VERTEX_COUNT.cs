/*
 * Reads a mesh's vertex count into an int variable as a scripted action. ParaParser resolves the
 * object's MeshFilter and the target BlueInt. Init and Active turn the state variable into an
 * on/off switch, and OnUpdate stores the count while the switch is on. Init also runs OnUpdate
 * once at the start when the switch begins on.
 */
using UnityEngine;
using Blueprint.framework.api;
using Blueprint.framework.impl;

namespace Blueprint.extension.Action
{
    public class Blue_Action_GET_VERTEX_COUNT : BlueActionBehaviour
    {
        bool _switch;
        MeshFilter _meshFilter;
        /// <summary>
        /// Destination for the count; ParaParser replaces this default with the named variable, and
        /// OnUpdate writes the count to its Value.
        /// </summary>
        BlueInt _blueInt = new BlueInt();

        public Blue_Action_GET_VERTEX_COUNT()
        {
            AddType(typeof(int));
            AddType(typeof(bool));
        }

        /// <summary>
        /// Bool states are used as they are and int states are on when nonzero; other types leave
        /// the switch unchanged. When the switch is on, the count is taken once right away.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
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

        /// <summary>
        /// Two parameters: the object, given as a "*" BlueGameObject variable or a scene object
        /// name, and the output variable. Logs and returns false at the first invalid one.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应参数个数错误，应该为2个参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar obj = BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    if (obj.GetType() == (typeof(BlueGameObject)))
                    {
                        _meshFilter = (((BlueGameObject)obj).Value).GetComponent<MeshFilter>();
                        if (!_meshFilter)
                        {
                            Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[0] + "，该物体不具有MeshFilter组件！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                GameObject obj = GameObjectTools.FindGameObject(para_array[0]);
                if (obj)
                {
                    _meshFilter = obj.GetComponent<MeshFilter>();
                }
                else
                {
                    Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
                // An object found by name still fails here if it has no MeshFilter.
                if (!_meshFilter)
                {
                    Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[0] + "，该物体不具有MeshFilter组件！");
                    return false;
                }
            }

            // The output must be a variable reference such as "*count". A literal has nowhere to
            // receive the result, so it is rejected.
            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar obj = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (obj.GetType() == (typeof(BlueInt)))
                    {
                        _blueInt = (BlueInt)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    else
                    {
                        Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Int类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("GET_VERTEX_COUNT|获取面片顶点数 响应传入参数格式错误： " + para_array[1] + "，请重新填写参数！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only updates the switch; the stored count is refreshed at the next OnUpdate.
        /// </summary>
        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    _switch = false;
                }
                else
                {
                    _switch = true;
                }
            }
        }

        /// <summary>
        /// Recounts on every call while on, so a mesh changed at runtime shows up in the variable.
        /// For example, Unity's default cube mesh gives 24, because each of its six faces has its
        /// own four vertices.
        /// </summary>
        public override void OnUpdate()
        {
            if (_switch)
            {
                // Reading MeshFilter.sharedMesh makes no copy of the mesh for this filter,
                // and it returns whichever mesh the filter currently uses.
                _blueInt.Value = _meshFilter.sharedMesh.vertexCount;
            }
        }
    }
}
