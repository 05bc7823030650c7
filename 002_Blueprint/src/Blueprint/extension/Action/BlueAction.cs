/*
 * Runs scene actions driven by a switch value. Each action parses its text parameters once in
 * ParaParser: names that start with "*" resolve to variables registered in BlueVarManager, and
 * plain names resolve to scene objects through GameObjectTools. On bad input it logs an error and
 * returns false. Init and Active then read the switch through StateVar and, when it allows, do the
 * work: count tagged objects, store an object's Transform, test for or destroy a component by type
 * name, or set active state, renderer visibility or layer on an object or its hierarchy.
 * ParaParser must succeed before Init or Active runs, because they use the objects it resolved.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.api;
using System.Security.AccessControl;
using Blueprint.framework.impl;
using DG.Tweening;



namespace Blueprint.extension.Action
{
    // GET_RAG_COUNT|获取带有特定标签的物体数量
    public class Blue_Action_Get_Tag_Count : BlueActionBehaviour
    {

        /// <summary>
        /// Keeps its last value between calls and starts false. A StateVar whose type is not bool
        /// never updates it, so nothing is counted until a true bool arrives.
        /// </summary>
        private bool _switch;
        /// <summary>
        /// Tag to search for, either taken from a literal first parameter or a registered
        /// BlueString.
        /// </summary>
        private BlueString _tagStr = new BlueString();
        /// <summary>
        /// Slot for the result; ParaParser accepts only a registered BlueInt here, never a literal.
        /// </summary>
        private BlueInt _blueCount = new BlueInt();

        /// <summary>
        /// Registers bool with the base class through AddType as the switch type this action takes.
        /// </summary>
        public Blue_Action_Get_Tag_Count()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Expects exactly two parameters: the tag (literal or "*var") and a "*var" BlueInt for the
        /// count. For a "*" name, IsCreated is checked first so a missing variable gets its own
        /// message. The cast sits inside try, so a variable of the wrong type becomes a logged
        /// error and false instead of an exception.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GET_RAG_COUNT|获取标签物体数量 响应参数个数传入错误，应为2个");
                return false;
            }

            // Substring(1) strips the leading "*" to get the registered name; for example,
            // "*myTag" looks up myTag.
            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _tagStr = (BlueString)BlueVarManager.GetBlueVar(para_array[0].Substring(1));

                    }
                    catch
                    {
                        Debug.LogError("GET_RAG_COUNT|获取标签物体数量  响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_RAG_COUNT|获取标签物体数量  响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A plain value is written into this action's own BlueString created at field
                // initialisation.
                _tagStr.Value =para_array[0];
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _blueCount = (BlueInt)BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    }
                    catch
                    {
                        Debug.LogError("GET_RAG_COUNT|获取标签物体数量  响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_RAG_COUNT|获取标签物体数量  响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // The result must go to a registered variable, so a literal such as 5 is refused
                // here.
                Debug.LogError("GET_RAG_COUNT|获取标签物体数量  响应中，传入参数" + para_array[1] + "不是\"*\"开头的BlueInt类型！");
                return false;
            }

            return true;

        }

        /// <summary>
        /// Does the same work as Active once at setup, reading the switch through StateVar, so a
        /// true switch fills the count immediately.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {


            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // FindGameObjectsWithTag returns only active objects, and an empty array (count 0)
                // when none match; Unity throws if the tag is not defined in the project. For
                // example, three active objects tagged Enemy plus one inactive one give 3.
                GameObject[] objs =  GameObject.FindGameObjectsWithTag(_tagStr.Value);
                _blueCount.Value = objs.Length;

            }
        }
        public override void Active()
        {
            //只接受bool类型
            if (StateVar.ExpType == typeof(bool))
            {

                _switch = (bool)StateVar.GetValue();

            }

            // The count is a snapshot taken at this firing; it does not follow objects that are
            // later tagged, spawned or destroyed.
            if (_switch)
            {
                GameObject[] objs = GameObject.FindGameObjectsWithTag(_tagStr.Value);
                _blueCount.Value = objs.Length;
            }

        }

    }

    // GET_TRANSFORM|获取游戏物体的Transform
    public class Blue_Action_Get_Transform : BlueActionBehaviour
    {

        /// <summary>
        /// Last switch value; only a bool StateVar updates it, and a false value skips the lookup.
        /// </summary>
        private bool _switch;
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Slot for the result; ParaParser accepts only a registered BlueTransform here.
        /// </summary>
        private BlueTransform _blueTran = new BlueTransform();

        public Blue_Action_Get_Transform()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Two parameters: the object (a scene name, or "*var" holding a BlueGameObject) and a
        /// "*var" BlueTransform for the result. The object must exist at parse time. The null check
        /// after the branch covers both a failed scene lookup and a registered variable whose
        /// object is null.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("GET_TRANSFORM|获取Transform 响应参数个数传入错误，应为2个");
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
                        Debug.LogError("GET_TRANSFORM|获取Transform 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_TRANSFORM|获取Transform 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if(_blueObj.Value == null)
            {
                Debug.LogError("GET_TRANSFORM|获取Transform 响应中，物体"+ para_array[0]+"不存在！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _blueTran = (BlueTransform)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("GET_TRANSFORM|获取Transform 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是Transform类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("GET_TRANSFORM|获取Transform 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                // A literal second parameter is refused because the Transform has to be written
                // into a registered variable.
                Debug.LogError("GET_TRANSFORM|获取Transform 响应中，传入参数" + para_array[1] + "不是\"*\"开头！");
                return false;
            }

            return true;

        }

        public override void Init(StateVariable state_variable)
        {


            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // Reads _blueObj.Value without a null check, relying on ParaParser having found a
                // non-null object.
                _blueTran.Value = _blueObj.Value.transform;

            }
        }
        public override void Active()
        {
            //只接受bool类型
            if (StateVar.ExpType == typeof(bool))
            {

                _switch = (bool)StateVar.GetValue();

            }

            if (_switch)
            {
                // Fetched again at every true firing, so a registered BlueGameObject that now
                // holds a different object yields that object's Transform.
                _blueTran.Value = _blueObj.Value.transform;
            }

        }

    }

    //HAS_COMPONENT|是否有某种组件
    public class Blue_Action_Has_Component : BlueActionBehaviour
    {

        private bool _switch;
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Component type name as text, later matched by GetComponent(string).
        /// </summary>
        private BlueString _componetStr = new BlueString();
        /// <summary>
        /// Slot for the answer; ParaParser accepts only a registered BlueBool here.
        /// </summary>
        private BlueBool _blueBool = new BlueBool();

        public Blue_Action_Has_Component()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Three parameters: the object, the component type name (literal or "*var" BlueString),
        /// and a "*var" BlueBool for the answer. Each stage returns false at the first failure, so
        /// later parameters are not examined once an earlier one fails.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 3)
            {
                Debug.LogError("HAS_COMPONENT|是否有组件 响应参数个数传入错误，应为3个");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)BlueVarManager.GetBlueVar((para_array[0].Substring(1)));

                    }
                    catch
                    {
                        Debug.LogError("HAS_COMPONENT|是否有组件 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("HAS_COMPONENT|是否有组件 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_blueObj.Value == null)
            {
                Debug.LogError("HAS_COMPONENT|是否有组件 响应中，物体" + para_array[0] + "不存在！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _componetStr = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("HAS_COMPONENT|是否有组件 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("HAS_COMPONENT|是否有组件 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _componetStr.Value = para_array[1];

            }

            if (para_array[2].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[2].Substring(1)))
                {
                    try
                    {
                        _blueBool = (BlueBool)BlueVarManager.GetBlueVar(para_array[2].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("HAS_COMPONENT|是否有组件 响应传入参数格式错误： " + para_array[2] + "，该BlueVar变量不是Bool类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("HAS_COMPONENT|是否有组件 响应传入参数格式错误： " + para_array[2] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                Debug.LogError("HAS_COMPONENT|是否有组件 响应中，传入参数" + para_array[2] + "不是\"*\"开头！");
                return false;
            }

            return true;

        }

        /// <summary>
        /// Answers the question once at setup when the switch is true, using the same lookup as
        /// Active.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {


            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // GetComponent(string) looks for a component whose type name matches, such as
                // "Rigidbody" or "BoxCollider". A name that matches no type also yields null, so a
                // misspelt name reads as false rather than raising an error.
                if(_blueObj.Value.GetComponent(_componetStr.Value) == null)
                {
                    _blueBool.Value = false;
                }
                else
                {
                    _blueBool.Value = true;

                }
            }
        }
        public override void Active()
        {
            //只接受bool类型
            if (StateVar.ExpType == typeof(bool))
            {

                _switch = (bool)StateVar.GetValue();

            }

            // With a false switch, the earlier answer stays in the variable unchanged.
            if (_switch)
            {
                if (_blueObj.Value.GetComponent(_componetStr.Value) == null)
                {
                    _blueBool.Value = false;
                }
                else
                {
                    _blueBool.Value = true;

                }
            }

        }

    }

    // REMOVE_COMPONENT|删除组件
    public class Blue_Action_Remove_Component : BlueActionBehaviour
    {

        private bool _switch;
        /// <summary>
        /// Holds the component found in the current Init or Active call.
        /// </summary>
        private Component _component;
        private BlueGameObject _obj = new BlueGameObject();
        private BlueString _componentStr = new BlueString();

        public Blue_Action_Remove_Component()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Two parameters: the object (name or "*var" BlueGameObject) and the component type name
        /// (literal or "*var" BlueString). The component name is not checked here; a missing
        /// component is only reported when the action fires.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2)
            {
                Debug.LogError("REMOVE_COMPONENT|删除组件 响应参数个数传入错误，应为2个");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _obj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("REMOVE_COMPONENT|删除组件 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }


                }
                else
                {
                    Debug.LogError("REMOVE_COMPONENT|删除组件 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _obj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_obj.Value == null)
            {
                Debug.LogError("REMOVE_COMPONENT|删除组件 响应中，" + para_array[0] + "，该物体在场景中无法找到，请查看填写是否正确！");
                return false;
            }


            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _componentStr = (BlueString)BlueVarManager.GetBlueVar(para_array[1].Substring(1));

                    }
                    catch
                    {
                        Debug.LogError("REMOVE_COMPONENT|删除组件 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueString类型！");
                        return false;
                    }


                }
                else
                {
                    Debug.LogError("REMOVE_COMPONENT|删除组件 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _componentStr.SetValue(para_array[1]);

            }

            return true;

        }

        /// <summary>
        /// At setup a true switch already removes the component, so the target starts without it.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {


            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // The lookup by type name runs at each firing, so it reflects components added or
                // removed since parsing.
                _component = _obj.Value.GetComponent(_componentStr.Value);
                // When the component is absent, for example on a later firing after an earlier
                // removal, the error is logged and nothing is destroyed.
                if (_component == null)
                {
                    Debug.LogError("物体" + _obj.ToString() + "的" + _componentStr.Value + "组件不否存在！");
                    return;
                }
                // Unity defers the actual destruction to the end of the current frame.
                // GetComponent returns one match, so if the object carries two components of that
                // type, each firing removes only one of them.
                GameObject.Destroy(_component);

            }
        }
        /// <summary>
        /// Same steps as Init; each true firing removes at most one matching component.
        /// </summary>
        public override void Active()
        {
            //只接受bool类型
            if (StateVar.ExpType == typeof(bool))
            {

                _switch = (bool)StateVar.GetValue();

            }

           if (_switch)
            {
                _component = _obj.Value.GetComponent(_componentStr.Value);
                if (_component == null)
                {
                    Debug.LogError("物体" + _obj.ToString() + "的" + _componentStr.Value + "组件不否存在！");
                    return;
                }
                GameObject.Destroy(_component);
            }

        }

    }

    //SET_ACTIVE|设置激活
    public class Blue_Action_SET_ACTIVE : BlueActionBehaviour
    {

        private bool _switch;
        private BlueGameObject _obj = new BlueGameObject();
        /// <summary>
        /// When true, the switch goes to every descendant as well as the object itself.
        /// </summary>
        private BlueBool _childActive = new BlueBool();

        public Blue_Action_SET_ACTIVE()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// One or two parameters: the object (scene name or "*var" BlueGameObject) and an optional
        /// children flag (literal bool or "*var" BlueBool).
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 1 && para_array.Length != 2)
            {
                Debug.LogError("SET_ACTIVE|设置激活 响应参数个数传入错误，应为1个或者2个参数");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _obj = (BlueGameObject)BlueVarManager.GetBlueVar(para_array[0].Substring(1));
                    }
                    catch
                    {
                        Debug.LogError("SET_ACTIVE|设置激活 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_ACTIVE|设置激活 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _obj.Value = GameObjectTools.FindGameObject(para_array[0]);
            }
            if (_obj.Value == null)
            {
                Debug.LogError("SET_ACTIVE|设置激活 响应传入参数格式错误： " + para_array[0] + "，场景中没有该GameObject物体！");
                return false;
            }

            // Reset to false before the optional flag is read, so with one parameter only the
            // object itself changes.
            _childActive.Value = false;

            if (para_array.Length == 2)
            {
                if (para_array[1].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                    {
                        try
                        {
                            _childActive = (BlueBool)BlueVarManager.GetBlueVar(para_array[1].Substring(1));
                        }
                        catch
                        {
                            Debug.LogError("SET_ACTIVE|设置激活 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueBool类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_ACTIVE|设置激活 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                        return false;
                    }

                }
                else
                {
                    try
                    {
                        // bool.Parse ignores case and surrounding spaces, so "True" and " false "
                        // pass, while "1" or "yes" throw and are reported.
                        _childActive.Value = bool.Parse(para_array[1]);
                    }
                    catch
                    {
                        Debug.LogError("SET_ACTIVE|设置激活 响应中，" + para_array[1] + "，参数格式错误！应该为bool！");
                        return false;
                    }
                }
            }

            return true;

        }

        /// <summary>
        /// Unlike the counting and lookup actions, the switch is applied both ways: true shows and
        /// false hides. A StateVar that is not bool leaves the scene untouched.
        /// </summary>
        public override void Active()
        {
            //只接受bool类型
            if (StateVar.ExpType == typeof(bool))
            {

                _switch = (bool)StateVar.GetValue();

                // The flag is read at each firing, so a registered BlueBool can change it between
                // firings.
                if(_childActive.Value)
                {
                    ActiveRecursion(_obj.Value, _switch);
                }
                else
                {
                    // Setting only the object leaves each child's own active flag as it was;
                    // children still vanish under a hidden parent. For example, after a recursive
                    // hide, a non-recursive show brings back only the parent, while its children
                    // stay inactive.
                    _obj.Value.SetActive(_switch);
                }

            }

        }

        /// <summary>
        /// Same as Active, applied once at setup so the object starts in the state the switch
        /// holds.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {


            //只接受bool类型
            if (StateVar.ExpType == typeof(bool))
            {

                _switch = (bool)StateVar.GetValue();

                if (_childActive.Value)
                {
                    ActiveRecursion(_obj.Value, _switch);
                }
                else
                {
                    _obj.Value.SetActive(_switch);
                }

            }

        }

        //递归
        private void ActiveRecursion(GameObject obj,bool active)
        {
            // Sets the object first, then recurses depth first through its direct children via the
            // Transform enumerator, so every descendant's own flag ends equal to active.
            obj.SetActive(active);

            if(obj.transform.childCount > 0)
            {
                foreach(Transform child in obj.transform)
                {
                    ActiveRecursion(child.gameObject, active);
                }
            }


        }

        /// <summary>
        /// When this component is destroyed, the target is made active again if it still exists,
        /// whatever the last switch value was.
        /// </summary>
        private void OnDestroy()
        {
            if(_obj.Value != null)
                _obj.Value.SetActive(true);
        }

    }

    //SET_RENDERER_ENABLE|设置渲染可见性
    public class Blue_Action_SET_RENDERER_ENABLE : BlueActionBehaviour
    {

        private bool _switch;
        /// <summary>
        /// Starts true, so with one parameter all renderers in the hierarchy follow the switch; a
        /// second parameter replaces this default.
        /// </summary>
        private bool _includeChildren = true;
        private BlueGameObject _blueObj = new BlueGameObject();

        public Blue_Action_SET_RENDERER_ENABLE()
        {
            // Registers int as well as bool. Init and Active map the int 0 to hidden and any other
            // int to shown.
            base.AddType(typeof(int));
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// A bool switch passes straight through. For an int, 0 hides and any other value, such as
        /// 1, 2 or -1, shows. Any other type does nothing.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();

                DisplayControl(_switch);
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if(stateValue == 0)
                {
                    DisplayControl(false);
                }
                else
                {
                    DisplayControl(true);
                }
                
            }

        }

        /// <summary>
        /// The first parameter may name a scene object, a registered BlueGameObject, or a
        /// registered BlueString holding an object name. The second is an optional literal bool for
        /// children.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if(para_array.Length != 1 && para_array.Length != 2)
            {
                Debug.LogError("SET_RENDERER_ENABLE|设置渲染可见性 响应参数个数错误，应该为1个或2个参数！");
                return false;
            }

            if(para_array[0].StartsWith("*"))
            {
                if(BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    IBlueVar blueVarTemp = BlueVarManager.GetBlueVar(para_array[0].Substring(1)) ;
                    // Compares exact runtime types, so a variable whose type derives from either
                    // one falls to the error branch.
                    if(blueVarTemp.GetType() == typeof(BlueGameObject))
                    {
                        _blueObj = (BlueGameObject)blueVarTemp;
                        if(_blueObj.Value == null)
                        {
                            Debug.LogError("SET_RENDERER_ENABLE|设置渲染可见性 响应传入参数格式错误： " + para_array[0] + "，该物体不存在！");
                            return false;
                        }
                    }
                    else if(blueVarTemp.GetType() == typeof(BlueString))
                    {
                        // The name held in the BlueString is resolved once, here; later changes to
                        // that string do not retarget the action.
                        _blueObj.Value = GameObjectTools.FindGameObject(((BlueString)blueVarTemp).Value);
                        if(_blueObj.Value == null)
                        {
                            Debug.LogError("SET_RENDERER_ENABLE|设置渲染可见性 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("SET_RENDERER_ENABLE|设置渲染可见性 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是GameObject类型，也不是BlueString类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_RENDERER_ENABLE|设置渲染可见性 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                _blueObj.Value = GameObjectTools.FindGameObject(para_array[0]);
                if (_blueObj.Value == null)
                {
                    Debug.LogError("SET_RENDERER_ENABLE|设置渲染可见性 响应传入参数格式错误： " + para_array[0] + "，当前场景下不存在该物体！");
                    return false;
                }
            }

            if(para_array.Length > 1)
            {
                try
                {
                    // Only a literal is accepted here. A "*var" name fails bool.Parse and is
                    // reported.
                    _includeChildren = bool.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_RENDERER_ENABLE|设置渲染可见性 响应传入参数格式错误： " + para_array[1] + "，默认不填为false，表示不控制该物体的子物体的可见性，填true表达子物体的可见性与父物体一致！");
                    return false;
                }
            }

            return true;

        }

        public override void Active()
        {
            if (StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)StateVar.GetValue();

                DisplayControl(_switch);
            }
            else if (StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)StateVar.GetValue();
                if (stateValue == 0)
                {
                    DisplayControl(false);
                }
                else
                {
                    DisplayControl(true);
                }

            }

        }


        /// <summary>
        /// Toggles Renderer.enabled, which stops drawing but leaves the object active, so its
        /// scripts and colliders keep running. With a null target, nothing happens.
        /// </summary>
        private void DisplayControl(bool show)
        {
            if (_blueObj.Value != null)
            {
                if (_includeChildren)
                {
                    //递归
                    Recursion(_blueObj.Value.transform, show);
                }
                else
                {
                    // Without children, only a Renderer on the object itself is touched; an object
                    // that has none is skipped without a message.
                    if (_blueObj.Value.transform.GetComponent<Renderer>() != null)
                    {
                        _blueObj.Value.transform.GetComponent<Renderer>().enabled = show;
                    }
                }
            }
        }


        //递归
        private void Recursion(Transform trans, bool active_flag)
        {
            // GetComponent<Renderer> returns one Renderer per object, so on an object holding
            // several only the first is toggled. Objects without a Renderer, such as empty
            // parents, are passed over, but their children are still visited.
            if (trans.GetComponent<Renderer>() != null)
            {
                trans.GetComponent<Renderer>().enabled = active_flag;

            }
            if (trans.childCount > 0)
            {
                foreach (Transform t in trans)
                {
                    Recursion(t, active_flag);
                }

            }
        }


    }

    //SET_LAYER|设置层
    public class Blue_Action_Set_Layer : BlueActionBehaviour
    {
       
        private bool _switch;
        private BlueGameObject _blueObj = new BlueGameObject();
        /// <summary>
        /// Layer index to assign; Unity accepts only 0 to 31.
        /// </summary>
        private BlueInt _layerID = new BlueInt();
        /// <summary>
        /// Defaults to true, so with two parameters every descendant also gets the layer.
        /// </summary>
        private bool _setChild = true;

        public Blue_Action_Set_Layer()
        {
            base.AddType(typeof(bool));
        }

        /// <summary>
        /// Two or three parameters: the object (name or "*var" BlueGameObject), the layer as an int
        /// literal or "*var" BlueInt, and an optional literal bool for children. The layer must be
        /// given as a number, because a layer name fails int.Parse.
        /// </summary>
        public override bool ParaParser(string[] para_array)
        {
            if (para_array.Length != 2 && para_array.Length != 3)
            {
                Debug.LogError("SET_LAYER|设置层 响应参数个数传入错误，应为2个或者3个参数，请检查传入参数！");
                return false;
            }

            if (para_array[0].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[0].Substring(1)))
                {
                    try
                    {
                        _blueObj = (BlueGameObject)(BlueVarManager.GetBlueVar(para_array[0].Substring(1)));
                    }
                    catch
                    {
                        Debug.LogError("SET_LAYER|设置层 响应传入参数格式错误： " + para_array[0] + "，该BlueVar变量不是BlueGameObject类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LAYER|设置层 响应传入参数格式错误： " + para_array[0] + "，系统中没有该BlueVar变量！");
                    return false;
                }
            }
            else
            {
                 _blueObj.Value =  GameObjectTools.FindGameObject(para_array[0]);
            }

            if (_blueObj.Value == null)
            {
                Debug.LogError("SET_LAYER|设置层 响应中，物体" + para_array[0] + "不存在！");
                return false;
            }

            if (para_array[1].StartsWith("*"))
            {
                if (BlueVarManager.IsCreated(para_array[1].Substring(1)))
                {
                    try
                    {
                        _layerID = (BlueInt)(BlueVarManager.GetBlueVar(para_array[1].Substring(1)));
                        
                    }
                    catch
                    {
                        Debug.LogError("SET_LAYER|设置层 响应传入参数格式错误： " + para_array[1] + "，该BlueVar变量不是BlueInt类型！");
                        return false;
                    }
                }
                else
                {
                    Debug.LogError("SET_LAYER|设置层 响应传入参数格式错误： " + para_array[1] + "，系统中没有该BlueVar变量！");
                    return false;
                }

            }
            else
            {
                try
                {
                    // For example, "8" gives layer 8 and " 8 " also parses, since int.Parse allows
                    // surrounding spaces; "8.0" or "UI" is reported.
                    _layerID.Value = int.Parse(para_array[1]);
                }
                catch
                {
                    Debug.LogError("SET_LAYER|设置层 响应中，传入参数" + para_array[1] + "不是int类型！");
                    return false;
                }
            }

            if(para_array.Length > 2)
            {
                try
                {
                    _setChild = bool.Parse(para_array[2]);
                }
                catch
                {
                    Debug.LogError("SET_LAYER|设置层 响应中，传入参数：" + para_array[2] + "，该参数应填true或者false，默认不填为true，表示同时设置子物体层级！");
                    return false;
                }

            }

            return true;


        }

        /// <summary>
        /// Applies the layer once at setup when the switch is true, with the same branching as
        /// Active.
        /// </summary>
        public override void Init(StateVariable state_variable)
        {


            if ( StateVar.ExpType == typeof(bool))
            {
                _switch =(bool)StateVar.GetValue();
            }

            // A false switch leaves layers as they are; no earlier layer is restored.
            if(_switch)
            {
                if (_setChild)
                {
                    //递归
                    Recursion(_blueObj.Value, _layerID.Value);
                }
                else
                {
                    if (_blueObj.Value != null)
                    {
                        _blueObj.Value.layer = _layerID.Value;
                    }

                }
            }



        }
        public override void Active()
        {         
           
            if (StateVar.ExpType == typeof(bool))
            {

                _switch = (bool)StateVar.GetValue();
            }

            if (_switch)
            {
                // The layer value is read at each firing, so a registered BlueInt changed between
                // firings gives the new layer.
                if (_setChild)
                {
                    //递归
                    Recursion(_blueObj.Value, _layerID.Value);
                }
                else
                {
                    if (_blueObj.Value != null)
                    {
                        _blueObj.Value.layer = _layerID.Value;
                    }

                }
            }


        }

        //递归
        private void Recursion(GameObject obj, int layer)
        {
            // The null guard covers the root and every child. The object is set before its
            // children, depth first, so the whole subtree ends on the same layer.
            if (obj != null)
            {
                obj.layer = layer;
                if (obj.transform.childCount > 0)
                {
                    foreach (Transform trans in obj.transform)
                    {
                        Recursion(trans.gameObject, layer);
                    }
                }
            }


        }
    }

}
