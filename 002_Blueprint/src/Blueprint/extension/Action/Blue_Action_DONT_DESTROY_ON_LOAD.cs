/*
 * Keeps chosen scene objects alive across scene loads by marking their root objects with
 * DontDestroyOnLoad. ParaParser splits a comma list of names or BlueVar references, finds each
 * object and stores its root once in _rootList. Init and Active then read the bool or int switch
 * and, when it is on, mark every stored root. Because the roots are collected at parse time, Init
 * and Active do no searching.
 */
using Blueprint.framework.api;
using Blueprint.framework.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Blueprint.extension.Action
{
    /// <summary>
	/// 加载时不销毁
    /// </summary>
    public class Blue_Action_DONT_DESTROY_ON_LOAD : BlueActionBehaviour
    {
        private bool _switch;
        /// <summary>
        /// Distinct root objects gathered by ParaParser. Roots are kept because DontDestroyOnLoad
        /// works on root objects, and the Contains check stops two children of one root from
        /// listing it twice.
        /// </summary>
        private List<GameObject> _rootList = new List<GameObject>();

        public Blue_Action_DONT_DESTROY_ON_LOAD() 
        {
			base.AddType(typeof(int));
			base.AddType(typeof(bool)); 
        }

		public override void Init( StateVariable state_variable ) 
		{
            //获取动作参数
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)(base.StateVar.GetValue());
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
                // Runs only while the switch is on; an empty list marks nothing.
                for (int i = 0; i < _rootList.Count; i++)
                {
                    GameObject.DontDestroyOnLoad(_rootList[i]);
                }
            }
		}

        /// <summary>
	    /// 因为该方法耗时，所以将该方法放到参数解析中，而不放到具体动作执行中
        /// </summary>
        /// <param name="para_array">传入参数</param>
        /// <returns>bool：参数解析成功还是失败，true：成功，false：失败</returns>
        public override bool ParaParser(string[] para_array)
        {
            // One entry only, but it may hold several names separated by ASCII or full-width
            // commas, so "Player,*cam" gives two names.
            if (para_array.Length != 1)
            {
                Debug.LogError("DONT_DESTROY_ON_LOAD|加载时不销毁物体 响应参数个数错误，应该为1个参数！");
                return false;
            }
            string[] names = para_array[0].Split(',', '，');
            for (int i = 0; i < names.Length; i++)
            {
                // A * name must refer to an existing BlueGameObject or BlueString variable. Any
                // other type, or an unknown name, fails the whole parse.
                if (names[i].StartsWith("*"))
                {
                    if (BlueVarManager.IsCreated(names[i].Substring(1)))
                    {
                        IBlueVar tmp_bluevar = BlueVarManager.GetBlueVar(names[i].Substring(1));
                        if (tmp_bluevar.GetType() == typeof(BlueGameObject))
                        {
                            GameObject obj = ((BlueGameObject)tmp_bluevar).Value;
                            // A BlueGameObject that holds no object is skipped without failing,
                            // unlike a name that finds nothing.
                            if(obj)
                            {
                                // transform.root returns the object itself when it has no parent,
                                // so a top-level object is stored as it is.
                                GameObject root = obj.transform.root.gameObject;
                                if (!_rootList.Contains(root))
                                {
                                    _rootList.Add(root);
                                }
                            }
                        }
                        else if (tmp_bluevar.GetType() == typeof(BlueString))
                        {
                            GameObject obj =GameObjectTools.FindGameObject(((BlueString)tmp_bluevar).Value);
                            if (obj)
                            {
                                GameObject root = obj.transform.root.gameObject;
                                if (!_rootList.Contains(root))
                                {
                                    _rootList.Add(root);
                                }
                            }
                            else
                            {
                                Debug.LogError("DONT_DESTROY_ON_LOAD|加载时不销毁物体 响应传入参数格式错误，" + names[i] + "对应的BlueString变量对应值：" + ((BlueString)tmp_bluevar).Value + "，该物体在场景中不存在！");
                                return false;
                            }
                        }
                        else
                        {
                            Debug.LogError("DONT_DESTROY_ON_LOAD|加载时不销毁物体 响应传入参数格式错误： " + names[i] + "，该BlueVar变量不是GameObject类型！");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.LogError("DONT_DESTROY_ON_LOAD|加载时不销毁物体 响应传入参数格式错误： " + names[i] + "，系统中没有该BlueVar变量！");
                        return false;
                    }
                }
                else
                {
                    // Plain text is searched as an object name. A miss fails the parse, but roots
                    // already added for earlier names stay in _rootList.
                    GameObject obj = GameObjectTools.FindGameObject(names[i]);
                    if (obj)
                    {
                        GameObject root = obj.transform.root.gameObject;
                        if (!_rootList.Contains(root))
                        {
                            _rootList.Add(root);
                        }
                    }
                    else
                    {
                        Debug.LogError("DONT_DESTROY_ON_LOAD|加载时不销毁物体 响应传入参数格式错误，" + names[i] + "对应的物体在场景中不存在！");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same switch handling as Init. Each call with the switch on marks the stored roots again.
        /// </summary>
        public override void Active ()
        {
            //获取动作参数
            if (base.StateVar.ExpType == typeof(bool))
            {
                _switch = (bool)base.StateVar.GetValue();
            }
            else if (base.StateVar.ExpType == typeof(int))
            {
                int stateValue = (int)(base.StateVar.GetValue());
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
                for (int i = 0; i < _rootList.Count; i++)
                {
                    GameObject.DontDestroyOnLoad(_rootList[i]);
                }
            }
        }
    }
}
