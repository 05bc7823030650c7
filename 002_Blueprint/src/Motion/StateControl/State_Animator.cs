/*
 * Restores and records animator-driven states for scene objects named by a state value, in both
 * demo (table row) mode and case mode. Each method first resolves the object by name through
 * CameraDic, so GameObject.Find runs once per name found. It then either records a parameter set
 * holding a single IsSequence flag or reads that flag back and replays it. Replaying adds an
 * AnimatorManager if the object has none, enables the object's Animator, and calls
 * StartAnimatorMotion and then FinishAnimationMotion with the same flag. InitState or AddState
 * must run before SetState for a row, because SetState only acts when StateStorage returns
 * recorded data.
 */
using Blueprint;
using Blueprint.extension.Action;
using Motion.MotionPlatform;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Motion.StateControl
{
    public class State_Animator : IStateInsterface
    {
        /// <summary>
        /// Cache from state value (an object name) to the object found for it. An entry is added
        /// even when Find returned null, and replay searches the scene again for such a name.
        /// </summary>
        private Dictionary<string, GameObject> CameraDic = new Dictionary<string, GameObject>();        // 用于储存场景中物体，以便后续查找

        /// <summary>
        /// Must be assigned before InitState, AddState and SetState are used; the first two log an
        /// error and return when it is null.
        /// </summary>
        public StateDataUnit StateStorage { get; set; }            // 记录状态参数的数据结构

        /// <summary>
        /// 参数初始化函数
        /// </summary>
        /// <param name="state_value_list">状态属性控制的值的队列</param>
        public void ParaInit(List<string> state_value_list)
        {
        }
        /// <summary>
        /// 案例初始化方法
        /// </summary>
        /// <param name="case_data">案例模式下状态数据控制集合</param>
        /// <param name="state_value">需要设置的状态属性控制的值</param>
        /// <param name="is_set_state">是否设置物体状态属性</param>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            // When true, recorded parameters are applied to the object. When false, only a default
            // record with IsSequence false is written into case_data.
            if (is_set_state)//如果设置物体状态属性
            {
                bool is_true = true;
                // is_true comes back false when case_data holds no record for this state value,
                // which sends control to the log in the outer else branch.
                var attribute_para = case_data.GetHashData(state_value, ref is_true);
                if (is_true)//如果状态控制集合记录该状态属性控制的值，执行该状态控制
                {
                    GameObject gameObject = null;            //声明物体
                    // A cached object that is not null is reused directly; otherwise the else
                    // branch finds it by name, caches it, and applies the same steps.
                    if (CameraDic.TryGetValue(state_value, out gameObject) && gameObject != null)
                    {
                        // AddComponent runs only when the component is missing, so repeated calls
                        // reuse one AnimatorManager per object.
                        if (gameObject.GetComponent<AnimatorManager>() == null)
                        {
                            gameObject.AddComponent<AnimatorManager>();
                        }
                        AnimatorManager animatorManager = gameObject.GetComponent<AnimatorManager>();
                        // The Animator is switched on before the motion calls, so the object must
                        // carry an Animator component.
                        gameObject.GetComponent<Animator>().enabled = true;
                        // The stored IsSequence value is turned into text and parsed back to bool.
                        // The same value goes to both calls, start first and finish second.
                        animatorManager.StartAnimatorMotion(
                            Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                        animatorManager.FinishAnimationMotion(
                        Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                    }
                    else
                    {
                        try   //查找场景中的物体，结合状态参数恢复该状态
                        {
                            // GameObject.Find returns null rather than throwing for an unknown
                            // name. An exception from the steps that follow, such as using that
                            // null object, lands in the catch, which logs it and returns normally.
                            gameObject = GameObject.Find(state_value);       //如果物体队列中没有该状态控制的值，在该状态队列中添加
                            CameraDic[state_value] = gameObject;
                            if (gameObject.GetComponent<AnimatorManager>() == null)
                            {
                                gameObject.AddComponent<AnimatorManager>();
                            }
                            AnimatorManager animatorManager = gameObject.GetComponent<AnimatorManager>();
                            gameObject.GetComponent<Animator>().enabled = true;
                            animatorManager.StartAnimatorMotion(
                                Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                            animatorManager.FinishAnimationMotion(
                            Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_HideShow类结构中，物体在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，" + "State_HideShow类（控制物体隐藏显示）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                // Record-only path: the object is resolved and cached, then a default parameter
                // set is stored.
                GameObject gameObject = null;//声明物体
                if (!CameraDic.TryGetValue(state_value, out gameObject))
                {
                    try
                    {
                        gameObject = GameObject.Find(state_value); //如果物体队列中没有该状态控制的值，在该状态队列中添加
                        CameraDic.Add(state_value, gameObject);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_HideShow类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable attribute_hash = new Hashtable();

                // A missing object is only logged; execution continues, so the default record
                // below is added even then.
                if (gameObject == null)
                {
                    Debug.Log("出现此类情况可能由于该物体是标记物体，是在运行过程中动态生成的物体，建议对该物体不要进行隐藏显示功能");
                    Debug.LogError(state_value + "物体在场景中不存在" + gameObject);
                }

                // Because the default is false, replaying this record passes false to both
                // AnimatorManager calls.
                attribute_hash.Add("IsSequence", false);     //记录该状态控制的状态参数
                case_data.AddData(state_value, attribute_hash);
            }
        }
        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="state_value">需要设置的状态属性控制的值</param>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            // Without storage nothing can be recorded, so the method stops here.
            if (StateStorage == null)
            {
                Debug.LogError("State_Animator类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject gameObject = null;            //声明物体
            if (!CameraDic.TryGetValue(state_value, out gameObject))
            {
                try
                {
                    gameObject = GameObject.Find(state_value);       //如果物体队列中没有该状态控制的值，在该状态队列中添加
                    CameraDic.Add(state_value, gameObject);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_Animator类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            // Demo-mode default record keyed by excel_name, table_row and state_value, holding
            // IsSequence false.
            Hashtable attribute_hash = new Hashtable();
            attribute_hash.Add("IsSequence", false);
            StateStorage.AddData(excel_name, table_row, state_value, attribute_hash); //记录该状态控制的状态参数
        }
        /// <summary>
        /// 添加状态
        /// </summary>
        /// <param name="excel_name">状态控制的值的Excel表格名</param>
        /// <param name="table_row">状态控制的值的在Excel表格中所在行数</param>
        /// <param name="state_value">状态属性控制的值</param>
        /// <param name="state_para">状态属性</param>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Animator类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject gameObject = null;//声明物体
            // Only ensures the name is cached; the local object is not used after this block.
            if (!CameraDic.ContainsKey(state_value))
            {
                try
                {
                    gameObject = GameObject.Find(state_value);
                    //如果物体队列中没有该状态控制的值，在该状态队列中添加
                    CameraDic.Add(state_value, gameObject);
                }
                catch
                {
                    Debug.LogError("State_Animator类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable attribute_hash = new Hashtable();
            // Copies the IsSequence value as given in state_para without converting it; SetState
            // later parses it through its string form.
            attribute_hash.Add("IsSequence", state_para["IsSequence"]);
            StateStorage.AddData(excel_name, table_row, state_value, attribute_hash); //记录该状态控制的状态参数
        }
        /// <summary>
        /// 设置方法
        /// </summary>
        /// <param name="excel_name">状态控制的值的Excel表格名</param>
        /// <param name="table_row">状态控制的值的在Excel表格中所在行数</param>
        /// <param name="state_value">需要设置的状态属性控制的值</param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_true = true;
            // Looks up the record written by InitState or AddState for the same excel_name,
            // table_row and state_value; is_true reports whether one exists.
            var attribute_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_true);
            if (is_true)//如果状态控制集合记录该状态属性控制的值，执行该状态控制
            {
                GameObject gameObject = null;            //声明物体
                // Same replay steps as CaseInit, but the parameters come from StateStorage instead
                // of case_data.
                if (CameraDic.TryGetValue(state_value, out gameObject) && gameObject != null)
                {
                    if (gameObject.GetComponent<AnimatorManager>() == null)
                    {
                        gameObject.AddComponent<AnimatorManager>();
                    }
                    AnimatorManager animatorManager = gameObject.GetComponent<AnimatorManager>();
                    gameObject.GetComponent<Animator>().enabled = true;
                    animatorManager.StartAnimatorMotion(
                        Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                    animatorManager.FinishAnimationMotion(
                    Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                }
                else
                {
                    try
                    {//查找场景中的物体，结合状态参数恢复该状态
                        gameObject = GameObject.Find(state_value);        //如果物体队列中没有该状态控制的值，在该状态队列中添加
                        CameraDic[state_value] = gameObject;
                        if (gameObject.GetComponent<AnimatorManager>() == null)
                        {
                            gameObject.AddComponent<AnimatorManager>();
                        }
                        AnimatorManager animatorManager = gameObject.GetComponent<AnimatorManager>();
                        gameObject.GetComponent<Animator>().enabled = true;
                        animatorManager.StartAnimatorMotion(
                            Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                        animatorManager.FinishAnimationMotion(
                        Motion_Compute.BoolConversion(attribute_para["IsSequence"].ToString(), ref is_true));
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Animator类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                // Reached when no record exists for this row and state value; only a log is
                // written and the object is left unchanged.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_HideShow类（控制摄像机的View大小）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
