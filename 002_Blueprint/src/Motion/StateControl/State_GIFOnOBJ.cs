/*
 * Records and restores GIF-on-object states so that a demo or case scene can be rebuilt at any
 * row. Objects are resolved by the state value (their name) through GameObjectDic, so
 * GameObject.Find runs once per name found. Recording writes a Hashtable with GIFName, IsPlay
 * and Speed: defaults come from InitState and case record mode, and row parameters come from
 * AddState, which Motion_Program_GIFOnOBJ feeds through reflection. Restoring reads that table
 * back, adds a GIFOnOBJ component if needed and calls StartGIFOnOBJ, which either plays the named
 * GIF or puts back the object's earlier texture.
 */
using Blueprint;
using Motion.MotionPlatform;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Motion.StateControl
{
    public class State_GIFOnOBJ : IStateInsterface
    {
        /// <summary>
        /// Cache from object name to object; entries hold whatever Find returned, null included.
        /// </summary>
        private Dictionary<string, GameObject> GameObjectDic = new Dictionary<string, GameObject>();        // 用于储存场景中物体，以便后续查找
        /// <summary>
        /// 状态参数记录数据结构
        /// </summary>
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// 参数初始化方法
        /// </summary>
        /// <param name="state_value_list">状态属性控制的值构成的队列</param>
        public void ParaInit(List<string> state_value_list)
        {

        }
        /// <summary>
        /// 案例模式的状态控制方法
        /// </summary>
        /// <param name="case_data">案例状态数据集合</param>
        /// <param name="state_value">状态属性控制的值</param>
        /// <param name="is_set_state">是否设置状态</param>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            // True restores the recorded state onto the object; false writes a default record into
            // case_data.
            if (is_set_state)
            {
                bool is_true = true;
                // is_true is false when case_data has no entry for this state value.
                var attribute_para = case_data.GetHashData(state_value, ref is_true);           //根据状态属性控制的值获取案例保存状态数据
                if (is_true)
                {
                    GameObject gameObject = null;//物体声明
                    GIFOnOBJ gif;//赋值
                    if (GameObjectDic.TryGetValue(state_value, out gameObject) && gameObject != null)      //获取对象串
                    {
                        if (gameObject.GetComponent<GIFOnOBJ>() == null)
                        {
                            gameObject.AddComponent<GIFOnOBJ>();
                        }
                        gif = gameObject.GetComponent<GIFOnOBJ>();
                        // Stored values are converted back: GIFName through ToString, IsPlay to
                        // bool and Speed to float. A Speed stored as the bool false converts to 0.
                        gif.StartGIFOnOBJ(
                        attribute_para["GIFName"].ToString(),
                        Convert.ToBoolean(attribute_para["IsPlay"]),
                        Convert.ToSingle(attribute_para["Speed"]));
                    }
                    else
                    {
                        try                                                             //尝试搜索场景中的物体，并且赋值给对象
                        {
                            // Find returns null for an absent name, so the failure surfaces as an
                            // exception on GetComponent, which the catch logs with its message.
                            gameObject = GameObject.Find(state_value);
                            GameObjectDic[state_value] = gameObject;
                            if (gameObject.GetComponent<GIFOnOBJ>() == null)
                            {
                                gameObject.AddComponent<GIFOnOBJ>();
                            }
                            gif = gameObject.GetComponent<GIFOnOBJ>();
                            gif.StartGIFOnOBJ(
                            attribute_para["GIFName"].ToString(),
                            Convert.ToBoolean(attribute_para["IsPlay"]),
                        Convert.ToSingle(attribute_para["Speed"]));
                        }
                        catch (Exception e)                                                            //如果找不到输出输出日志
                        {
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_GIFOnOBJ类结构中" + e.Message);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，" + "State_GIFOnOBJ类（透明）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                GameObject gameObject = null;       //物体声明
                if (!GameObjectDic.TryGetValue(state_value, out gameObject))           //如果物体队列中没有该值
                {
                    try
                    {
                        gameObject = GameObject.Find(state_value);     //尝试查找该物体
                        GameObjectDic.Add(state_value, gameObject);                //并在队列中添加该物体
                    }
                    catch                                                           //如果场景中没有该物体，将Debug出Error
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_GIFOnOBJ类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                // Default case record; it is written as long as caching the name did not throw.
                var state_para = new Hashtable();       //使用新的状态参数集合记录该状态属性控制的值
                state_para.Add("GIFName", string.Empty);
                // The key is read before it is added, so Convert.ToBoolean receives null and
                // yields false; both IsPlay and Speed are stored as false.
                state_para.Add("IsPlay", Convert.ToBoolean(state_para["IsPlay"]));
                state_para.Add("Speed", Convert.ToBoolean(state_para["Speed"]));
                // Restoring this record later passes IsPlay false, which makes GIFOnOBJ put back
                // its saved texture instead of playing.
                case_data.AddData(state_value, state_para);                    //记录该状态属性控制的值的动作参数集合
            }
        }
        /// <summary>
        /// 演示模式的状态控制初始化方法
        /// </summary>
        /// <param name="state_value">状态属性的值</param>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            // Without storage nothing can be recorded, so the method stops here.
            if (StateStorage == null)
            {
                Debug.LogError("State_GIFOnOBJ类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject gameObject = null;       //物体声明
            if (!GameObjectDic.TryGetValue(state_value, out gameObject))       //如果物体队列中没有该值
            {
                try
                {
                    gameObject = GameObject.Find(state_value);      //查找该属性控制的值对应的物体
                    GameObjectDic.Add(state_value, gameObject);                 //并在队列中添加该值
                }
                catch                                                            //如果场景中没有该物体，将Debug出Error
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_GIFOnOBJ类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            #region 初始化状态属性
            // Demo-mode default: empty name, not playing, and Speed stored as the bool false,
            // which SetState converts to 0 with Convert.ToSingle.
            var state_para = new Hashtable();
            state_para.Add("GIFName", string.Empty);
            state_para.Add("IsPlay", false);
            state_para.Add("Speed", false);
            StateStorage.AddData(excel_name, table_row, state_value, state_para);            //保存该状态属性
            #endregion
        }
        /// <summary>
        /// 添加状态
        /// </summary>
        /// <param name="excel_name">状态属性控制的值的Excel表格名</param>
        /// <param name="table_row">状态属性控制的值的Excel表格行数</param>
        /// <param name="state_value">状态属性控制的值</param>
        /// <param name="state_para">状态数据集合</param>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_GIFOnOBJ类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            // There is no try here, so the object is cached under its name whatever Find returns.
            if (!GameObjectDic.ContainsKey(state_value))       //检查GameObjectDic集合是否已经存储该值，如果没有，将该值放入集合
            {

                GameObjectDic.Add(state_value, GameObject.Find(state_value));                   //并在队列中添加该物体

            }
            var attribute_hash = new Hashtable();
            // GIFName is copied as given, while IsPlay and Speed are normalised to bool and float;
            // for example, a Speed given as the text 2.5 is stored as the float 2.5.
            attribute_hash.Add("GIFName", state_para["GIFName"]);
            attribute_hash.Add("IsPlay", Convert.ToBoolean(state_para["IsPlay"]));
            attribute_hash.Add("Speed", Convert.ToSingle(state_para["Speed"]));
            StateStorage.AddData(excel_name, table_row, state_value, attribute_hash);   //添加该状态控制的值
        }
        /// <summary>
        /// 演示模式的状态控制方法
        /// </summary>
        /// <param name="state_value">状态属性控制的值</param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_true = true;
            // Reads the record written by InitState or AddState for this table name, row and
            // object name.
            var attribute_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_true);
            if (is_true)
            {
                GameObject gameObject = null;           //物体声明
                GIFOnOBJ gif;//赋值
                if (GameObjectDic.TryGetValue(state_value, out gameObject) && gameObject != null)      //获取对象串
                {
                    if (gameObject.GetComponent<GIFOnOBJ>() == null)
                    {
                        gameObject.AddComponent<GIFOnOBJ>();
                    }
                    gif = gameObject.GetComponent<GIFOnOBJ>();
                    // IsPlay false stops any GIF playing on the object and restores its earlier
                    // texture.
                    gif.StartGIFOnOBJ(
                    attribute_para["GIFName"].ToString(),
                    Convert.ToBoolean(attribute_para["IsPlay"]),
                    Convert.ToSingle(attribute_para["Speed"]));
                }
                else
                {
                    try                                                    //当队列中没有记录该值
                    {
                        gameObject = GameObject.Find(state_value);     //则在场景中查找该物体
                        GameObjectDic[state_value] = gameObject;                //将该物体推入到缓存队列中
                        if (gameObject.GetComponent<GIFOnOBJ>() == null)
                        {
                            gameObject.AddComponent<GIFOnOBJ>();
                        }
                        gif = gameObject.GetComponent<GIFOnOBJ>();
                        gif.StartGIFOnOBJ(
                       attribute_para["GIFName"].ToString(),
                       Convert.ToBoolean(attribute_para["IsPlay"]),
                       Convert.ToSingle(attribute_para["Speed"]));
                    }
                    catch (Exception e)                                            //如果场景中没有该物体，将Debug出Error
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_GIFOnOBJ类结构中" + e.Message);

                    }
                }
            }
            else
            {
                // No record exists for this row, so the state is only logged and the object keeps
                // its current texture.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_VedioOnOBJ类（物体上播放视频）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
