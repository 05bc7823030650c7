/*
 * Attaches a mouse-hover colour change to chosen scene objects and switches it on or off for a
 * whole project. ParaParser resolves the colour, the recursion flag and each target. It then adds
 * a Blue_Action_MouseEnterInterface component to every target and registers that component in a
 * static per-project list. Active later reads a bool from the state variable and arms or stops
 * every registered component of the current project. Each component records its renderers' colours
 * in its own Init, applies the new colour on mouse enter and restores the recorded colours on
 * mouse exit or Stop. The Clear routines registered with BlueprintReset destroy the components and
 * empty the registry.
 */
#pragma warning disable 0168
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Motion.MotionPlatform;

namespace Blueprint.@extension.Action
{
    /// <summary>
    /// 鼠标感兴趣物体高亮
    /// </summary>
    public class Blue_Action_MouseEnterHighlight : BlueActionBehaviour
    {
        /// <summary>
        /// Last bool read from the state variable: true arms the project's hover components and
        /// false stops them.
        /// </summary>
        private bool _switch = false;
        /// <summary>
        /// Static and shared by every instance of this action, keyed by project name, so one Active
        /// call reaches components that other instances added in the same project.
        /// </summary>
        private static Dictionary<string, List<Blue_Action_MouseEnterInterface>> _highlight = new Dictionary<string, List<Blue_Action_MouseEnterInterface>>();
        private BlueColor _newColor = new BlueColor();
        /// <summary>
        /// Stays true unless the optional third parameter is "false" in any letter case; decides
        /// whether child objects are recoloured as well.
        /// </summary>
        private bool _isRecursion = true;

        /// <summary>
        /// Registers both Clear routines with BlueprintReset, so the static registry and its
        /// components are removed on a reset, either for every project or for one project.
        /// </summary>
        static Blue_Action_MouseEnterHighlight()
        {
            BlueprintReset.AddContinuous(Clear);
            BlueprintReset.AddProjectContinuous(Clear);
        }

        public Blue_Action_MouseEnterHighlight()
        {
            // Declares bool as the accepted state type; Active does nothing when the state
            // variable's expected type is anything else.
            AddType(typeof(bool));
        }

        public override void Init(StateVariable state_variable)
        {
            // Does exactly what Active does, so the first state value already arms or stops the
            // hover effect.
            Active();
        }

        public override void Active()
        {
            if (StateVar.ExpType == (typeof(bool)))
            {
                _switch = (bool)(StateVar.GetValue());
                // A project that never registered a component has no key and is skipped without an
                // error.
                if (_highlight.ContainsKey(ProjectName))
                {
                    if (_switch)
                    {
                        for (int i = 0; i < _highlight[ProjectName].Count; i++)
                        {
                            // TurnOn only arms the component; no colour changes until the cursor
                            // next enters the object.
                            _highlight[ProjectName][i].TurnOn();
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _highlight[ProjectName].Count; i++)
                        {
                            // Stop puts back the recorded colours on an armed component, so an
                            // object under the cursor does not keep the highlight.
                            _highlight[ProjectName][i].Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys every registered component in every project, skipping entries Unity already
        /// reports as destroyed, and then empties the registry.
        /// </summary>
        private static void Clear()
        {
            List<string> key = new List<string>(_highlight.Keys);
            for (int i = 0; i < key.Count; i++)
            {
                for (int j = 0; j < _highlight[key[i]].Count; j++)
                {
                    if (_highlight[key[i]][j] != null)
                    {
                        // Destroys only the hover component, not its GameObject.
                        UnityEngine.Object.Destroy(_highlight[key[i]][j]);
                    }
                }
            }
            _highlight.Clear();
        }

        /// <summary>
        /// Per-project variant: only the named project's components are destroyed and its key is
        /// removed, while other projects keep theirs; an unknown name does nothing.
        /// </summary>
        private static void Clear(string project_name)
        {
            if (_highlight.ContainsKey(project_name))
            {
                for (int i = 0; i < _highlight[project_name].Count; i++)
                {
                    if (_highlight[project_name][i] != null)
                    {
                        UnityEngine.Object.Destroy(_highlight[project_name][i]);
                    }
                }
                _highlight.Remove(project_name);
            }
        }

        /// <summary>
        /// Creates the project's list on first use. There is no duplicate check, so listing one
        /// object twice attaches and registers two components on it.
        /// </summary>
        private static void Add(string project_name, Blue_Action_MouseEnterInterface instance)
        {
            if (!_highlight.ContainsKey(project_name))
            {
                _highlight.Add(project_name, new List<Blue_Action_MouseEnterInterface>());
            }
            _highlight[project_name].Add(instance);
        }

        /// <summary>
        /// 除了Action类型，参数，新值参数
        /// </summary>
        /// <param name="para_array"></param>
        /// <returns></returns>
        public override bool ParaParser(string[] para_array)
        {
            // Expected parameters are the object names, the colour and an optional recursion flag;
            // any other count fails before anything is attached.
            if (para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应参数个数错误，应该为2个或者3个参数！");
                return false;
            }
            //颜色变量解析
            if (para_array[1].StartsWith("*"))
            {
                // A leading "*" names a BlueVar: the text after the star is looked up and must
                // hold a BlueColor.
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    IBlueVar temp_var = BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    if (temp_var.GetType() == (typeof(BlueColor)))
                    {
                        _newColor = (BlueColor)temp_var;
                    }
                    else
                    {
                        Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Color类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                bool parsed = true;
                // A literal colour goes through Motion_Compute.ColorConversion, which clears
                // parsed when it cannot read the text.
                _newColor.Value = Motion_Compute.ColorConversion(para_array[1], ref parsed);
                if (!parsed)
                {
                    Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误： " + para_array[1] + "，应为Color类型参数，当前参数不符合，请检查！");
                    return false;
                }
            }
            //递归决定是否给子物体也进行操作
            if (para_array.Length > 2)
            {
                // The comparison is case-insensitive, so "False" and "FALSE" also turn recursion
                // off.
                if (para_array[2].ToLower() == "false")
                {
                    _isRecursion = false;
                }
                else if (para_array[2].ToLower() != "true")
                {
                    // Any other text only logs a warning and leaves recursion on.
                    Debug.LogWarning("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误，其值为： " + para_array[2] + "，应为true或者false，当前值两者都不是，此处默认true处理，自动给子物体也高亮！");
                }
            }
            //物体名解析
            string[] obj_names = para_array[0].Split(new char[2] { ',', '，' });
            for (int i = 0; i < obj_names.Length; i++)
            {
                //场景物体
                if (obj_names[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(obj_names[i].Substring(1)))
                    {
                        IBlueVar temp_var = BlueVarManager.GetBlueVar(obj_names[i].Substring(1));
                        // A starred target may be a BlueString holding a name, which is looked up
                        // in the scene, or a BlueGameObject holding the object itself; any other
                        // variable type fails.
                        if (temp_var.GetType() == (typeof(BlueString)))
                        {
                            GameObject target_obj = GameObjectTools.FindGameObject(((BlueString)temp_var).Value);
                            if (target_obj == null)
                            {
                                Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误，当前BlueString对应的GameObject在场景中找不到，BlueString为： " + obj_names[i] + "，其值为：" + ((BlueString)temp_var).Value + "，请检查！");
                                return false;
                            }
                            Blue_Action_MouseEnterInterface temp = target_obj.AddComponent<Blue_Action_MouseEnterInterface>();
                            //挂载用于直接鼠标交互的脚本处理类
                            if (!temp.Init(_isRecursion, _newColor))
                            {
                                Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误，当前BlueString对应的GameObject没有Collider碰撞体或者没有Material，物体名为：" + target_obj.name + "，请检查！");
                                UnityEngine.Object.Destroy(temp);
                                return false;
                            }
                            Add(ProjectName, temp);
                        }
                        else if (temp_var.GetType() == (typeof(BlueGameObject)))
                        {
                            GameObject target_obj = ((BlueGameObject)temp_var).Value;
                            if (target_obj == null)
                            {
                                Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误，当前BlueGameObject对应的GameObject为null，BlueGameObject为： " + obj_names[i] + "，请检查！");
                                return false;
                            }
                            Blue_Action_MouseEnterInterface temp = target_obj.AddComponent<Blue_Action_MouseEnterInterface>();
                            //挂载用于直接鼠标交互的脚本处理类
                            if (!temp.Init(_isRecursion, _newColor))
                            {
                                Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误，当前BlueGameObject对应的GameObject没有Collider碰撞体或者没有Material，物体名为：" + target_obj.name + "，请检查！");
                                UnityEngine.Object.Destroy(temp);
                                return false;
                            }
                            Add(ProjectName, temp);
                        }
                        else
                        {
                            Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮  响应传入参数格式错误： " + obj_names[i] + "，该BlueVar变量不是BlueString类型或者BlueGameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误： " + obj_names[i] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else//直接场景物体名
                {
                    //寻找物体
                    GameObject temp_obj = null;
                    // A plain name is looked up through GameObjectTools.FindGameObject at parse
                    // time.
                    temp_obj = GameObjectTools.FindGameObject(obj_names[i]);
                    //进行判定
                    if (temp_obj == null)
                    {
                        Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应参数错误，当前场景中找不到该物体，当前填写参数为：" + obj_names[i] + "，请检查！");
                        return false;
                    }
                    Blue_Action_MouseEnterInterface temp = temp_obj.AddComponent<Blue_Action_MouseEnterInterface>();
                    //挂载脚本处理类
                    if (!temp.Init(_isRecursion, _newColor))
                    {
                        Debug.LogError("MOUSE_HIGHLIGHT|鼠标移入高亮 响应传入参数格式错误，当前物体没有Collider碰撞体或者没有Material，物体名为：" + temp_obj.name + "，请检查！");
                        UnityEngine.Object.Destroy(temp);
                        return false;
                    }
                    Add(ProjectName, temp);
                }
            }
            // Reached only when every target got a valid, registered component.
            return true;
        }
    }

    /// <summary>
    /// Hover handler for one object. Unity only sends it OnMouseEnter and OnMouseExit because its
    /// object has a Collider, which Init checks.
    /// </summary>
    public class Blue_Action_MouseEnterInterface : MonoBehaviour
    {
        private bool _switch = false;
        private BlueColor _newColor = new BlueColor();
        /// <summary>
        /// Parallel to _oldColorList: the colour at index i was read from the renderer of the
        /// object at index i during Init, and it is the colour restored later.
        /// </summary>
        private List<GameObject> _changeColorObj = new List<GameObject>();
        private List<Color> _oldColorList = new List<Color>();
        /// <summary>
        /// False after Init when the object has no Collider or no usable renderer; an invalid
        /// component never changes colours, even if TurnOn is called.
        /// </summary>
        private bool _isValid = true;

        public bool IsValid
        {
            get { return _isValid; }
        }

        private void OnMouseEnter()
        {
            if (_isValid && _switch)
            {
                for (int i = 0; i < _changeColorObj.Count; i++)
                {
                    // Reading Renderer.material gives the renderer its own material instance, so
                    // only this object's colour changes and shared material assets are left alone.
                    _changeColorObj[i].GetComponent<Renderer>().material.color = _newColor.Value;
                }
            }
        }

        private void OnMouseExit()
        {
            if (_isValid && _switch)
            {
                for (int i = 0; i < _changeColorObj.Count; i++)
                {
                    // Restores exactly the colours captured in Init, so any colour set by other
                    // code after Init is overwritten on exit.
                    _changeColorObj[i].GetComponent<Renderer>().material.color = _oldColorList[i];
                }
            }
        }

        public bool Init(bool is_recursion, BlueColor new_color)
        {
            _newColor = new_color;
            // Without a Collider Unity sends no mouse events, so the component is marked invalid
            // before any renderer is collected.
            if (gameObject.GetComponent<Collider>() == null)
            {
                _isValid = false;
                return _isValid;
            }
            //只处理自加载处理类的物体材质
            if (!is_recursion)
            {
                // Non-recursive mode looks only at this object, which must have a renderer with a
                // material.
                if (gameObject.GetComponent<Renderer>() != null && gameObject.GetComponent<Renderer>().material != null)
                {
                    _changeColorObj.Add(gameObject);
                    _oldColorList.Add(gameObject.GetComponent<Renderer>().material.color);
                    _isValid = true;
                }
                else
                    _isValid = false;
            }
            //处理自身与子物体上的物体材质
            else
            {
                // Recursive mode collects this object and every descendant that has a renderer
                // with a material. The component is valid if at least one was found, so a parent
                // whose only renderers are on its children still works.
                Recursion(gameObject);
                if (_changeColorObj.Count > 0)
                    _isValid = true;
                else
                    _isValid = false;
            }
            return _isValid;
        }

        /// <summary>
        /// Depth-first walk: the object itself, then each child's subtree in transform order. A
        /// parent with children A and B yields parent, A, A's descendants, then B.
        /// </summary>
        private void Recursion(GameObject obj)
        {
            if (obj.GetComponent<Renderer>() != null && obj.GetComponent<Renderer>().material != null)
            {
                _changeColorObj.Add(obj);
                _oldColorList.Add(obj.GetComponent<Renderer>().material.color);
            }
            if (obj.transform.childCount > 0)
            {
                foreach (Transform child in obj.transform)
                {
                    Recursion(child.gameObject);
                }
            }
        }

        public void TurnOn()
        {
            if (_isValid)
                _switch = true;
        }

        public void Stop()
        {
            if (_isValid && _switch)
            {
                for (int i = 0; i < _changeColorObj.Count; i++)
                {
                    _changeColorObj[i].GetComponent<Renderer>().material.color = _oldColorList[i];
                }
            }
            // Disarms even when the component is invalid or already off, so later mouse events do
            // nothing until TurnOn.
            _switch = false;
        }
    }
}
