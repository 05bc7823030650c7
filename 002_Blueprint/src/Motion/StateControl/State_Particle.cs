/*
 * Records and replays particle effects on scene objects found by the state_value name. Each table
 * holds IsEmit, Size, Gravity and Rate, and replay hands them to a ParticleControl component,
 * adding one if the object has none. Size, Gravity and Rate may be literal numbers or a
 * '$'-prefixed variable name. For a variable, the current value comes from VariableManager and the
 * name is passed along too. InitState and the recording branch of CaseInit store fixed defaults,
 * and AddState stores values from the caller. SetState and the replay branch of CaseInit apply
 * them, trying the CameraDic cache before a scene lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Motion;
using Motion.MotionPlatform;
namespace Motion.StateControl
{
    /// <summary>
    /// 控制Particle发射，能够控制Particle的发射时常以及喷射强度。
    /// Time:2014-2-26
    /// </summary>
    public class State_Particle : IStateInsterface
    {
        #region 动态存储

        /// <summary>
        /// Caches scene objects by name. It is filled the first time any method meets a state_value
        /// and never cleared here. An entry can be null when GameObject.Find returned nothing,
        /// because adding a null value does not throw.
        /// </summary>
        private Dictionary<string, GameObject> CameraDic = new Dictionary<string, GameObject>();

        #endregion

        public State_Particle() { }
        #region IStateInsterface 接口实现

        /// <summary>
        /// Must be assigned before stepping. InitState and AddState log and skip when it is null,
        /// and SetState reads it directly.
        /// </summary>
        public StateDataUnit StateStorage
        {
            get;
            set;
        }


        /// <summary>
        /// Needs no preparation, because objects are resolved lazily by name.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {

        }

        /// <summary>
        /// With is_set_state true, applies the case-level table for state_value. With false,
        /// records fixed defaults for it in case_data.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_right = true;

                // is_right comes back false when the case table has no record, and then only a hint is
                // logged.
                Hashtable hash_in_data = case_data.GetHashData(state_value, ref is_right);

                if (is_right)
                {
                    GameObject curGo = null;
                    // Cached path: this runs without a try, so any exception below, such as a
                    // null Size, reaches the caller.
                    if (CameraDic.TryGetValue(state_value, out curGo) && curGo != null)
                    {
                        #region 添加故障模块功能支持
                        // Adds ParticleControl on demand, so scene objects need no setup in
                        // advance. The component stays on the object for later steps.
                        if (curGo.GetComponent<ParticleControl>() == null)
                        {
                            curGo.AddComponent<ParticleControl>();
                        }

                        // Collects, per parameter, the variable name used instead of a number.
                        // StartParticle receives these under StartSize, GravityMultiplier or Rate,
                        // and the dictionary stays empty when all three values are literal.
                        Dictionary<string, string> VarDictionary = new Dictionary<string, string>();
                        float VarStartSize = 0; string VarStartSizeStr = hash_in_data["Size"].ToString();
                        // A leading '$' marks a variable. For "$Speed" the value is
                        // VariableManager.GetValue("Speed") and VarDictionary gets StartSize =
                        // Speed; for "2.5", TryParse gives 2.5. A parse failure, an empty string
                        // included, logs and leaves 0.
                        if (VarStartSizeStr.Length > 0 && VarStartSizeStr[0] == '$')
                        {
                            VarStartSize = (float)VariableManager.GetValue(VarStartSizeStr.Substring(1));
                            VarDictionary.Add("StartSize", VarStartSizeStr.Substring(1));
                        }
                        else if (!float.TryParse(VarStartSizeStr, out VarStartSize)) { Debug.LogError(state_value + "粒子特效的大小填写错误！"); }
                        // Gravity follows the same rule as Size and feeds GravityMultiplier.
                        float VarGravityMultiplier = 0; string VarGravityMultiplierStr = hash_in_data["Gravity"].ToString();
                        if (VarGravityMultiplierStr.Length > 0 && VarGravityMultiplierStr[0] == '$')
                        {
                            VarGravityMultiplier = (float)VariableManager.GetValue(VarGravityMultiplierStr.Substring(1));
                            VarDictionary.Add("GravityMultiplier", VarGravityMultiplierStr.Substring(1));
                        }
                        else if (!float.TryParse(VarGravityMultiplierStr, out VarGravityMultiplier)) { Debug.LogError(state_value + "粒子特效的重力影响填写错误！"); }
                        // Rate follows the same rule as Size.
                        float VarRate = 0; string VarRateStr = hash_in_data["Rate"].ToString();
                        if (VarRateStr.Length > 0 && VarRateStr[0] == '$')
                        {
                            VarRate = (float)VariableManager.GetValue(VarRateStr.Substring(1));
                            VarDictionary.Add("Rate", VarRateStr.Substring(1));
                        }
                        else if (!float.TryParse(VarRateStr, out VarRate)) { Debug.LogError(state_value + "粒子特效的速度填写错误！"); }
                        // IsEmit is converted by Motion_Compute.BoolConversion, which also receives
                        // is_right by reference. The argument order is emit, size, rate, gravity, then
                        // the variable names.
                        curGo.GetComponent<ParticleControl>().StartParticle(Motion_Compute.BoolConversion(hash_in_data["IsEmit"].ToString(), ref is_right), VarStartSize, VarRate, VarGravityMultiplier, VarDictionary);
                        #endregion
                    }
                    else
                    {
                        try
                        {
                            // First-use path: a null from Find is cached and then throws at
                            // GetComponent. Caching comes before applying, so the next call goes
                            // straight to a non-null cached entry, while a cached null is looked
                            // up again. An exception after the object is found is logged with its
                            // message; otherwise it is logged as the object being missing.
                            curGo = GameObject.Find(state_value);

                            CameraDic[state_value] = curGo;

                            #region 添加故障模块功能支持
                            if (curGo.GetComponent<ParticleControl>() == null)
                            {
                                curGo.AddComponent<ParticleControl>();
                            }

                            Dictionary<string, string> VarDictionary = new Dictionary<string, string>();
                            float VarStartSize = 0; string VarStartSizeStr = hash_in_data["Size"].ToString();
                            if (VarStartSizeStr.Length > 0 && VarStartSizeStr[0] == '$')
                            {
                                VarStartSize = (float)VariableManager.GetValue(VarStartSizeStr.Substring(1));
                                VarDictionary.Add("StartSize", VarStartSizeStr.Substring(1));
                            }
                            else if (!float.TryParse(VarStartSizeStr, out VarStartSize)) { Debug.LogError(state_value + "粒子特效的大小填写错误！"); }
                            float VarGravityMultiplier = 0; string VarGravityMultiplierStr = hash_in_data["Gravity"].ToString();
                            if (VarGravityMultiplierStr.Length > 0 && VarGravityMultiplierStr[0] == '$')
                            {
                                VarGravityMultiplier = (float)VariableManager.GetValue(VarGravityMultiplierStr.Substring(1));
                                VarDictionary.Add("GravityMultiplier", VarGravityMultiplierStr.Substring(1));
                            }
                            else if (!float.TryParse(VarGravityMultiplierStr, out VarGravityMultiplier)) { Debug.LogError(state_value + "粒子特效的重力影响填写错误！"); }
                            float VarRate = 0; string VarRateStr = hash_in_data["Rate"].ToString();
                            if (VarRateStr.Length > 0 && VarRateStr[0] == '$')
                            {
                                VarRate = (float)VariableManager.GetValue(VarRateStr.Substring(1));
                                VarDictionary.Add("Rate", VarRateStr.Substring(1));
                            }
                            else if (!float.TryParse(VarRateStr, out VarRate)) { Debug.LogError(state_value + "粒子特效的速度填写错误！"); }
                            curGo.GetComponent<ParticleControl>().StartParticle(Motion_Compute.BoolConversion(hash_in_data["IsEmit"].ToString(), ref is_right), VarStartSize, VarRate, VarGravityMultiplier, VarDictionary);
                            #endregion
                        }
                        catch (System.Exception e)
                        {
                            if (curGo != null)
                            {
                                Debug.LogError("State_Particle类结构中，粒子特效状态数据错误，名称为：" + state_value + "，" + e.Message);
                                return;
                            }
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_Particle类结构中，物体在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_Particle类（粒子特效状态设置）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                GameObject curGo = null;
                // Recording branch: looks up and caches the object even though the defaults below
                // do not read from it.
                if (!CameraDic.TryGetValue(state_value, out curGo))
                {
                    try
                    {
                        curGo = GameObject.Find(state_value);

                        CameraDic.Add(state_value, curGo);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Particle类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable hashtable_CaseInit = new Hashtable();

                // The defaults are not emitting, with 1 for Size, Gravity and Rate. These are
                // stored as numbers whose text form "1" parses back to 1 on replay.
                hashtable_CaseInit.Add("IsEmit", false);
                hashtable_CaseInit.Add("Size", 1);
                hashtable_CaseInit.Add("Gravity", 1);
                hashtable_CaseInit.Add("Rate", 1);
                case_data.AddData(state_value, hashtable_CaseInit);
            }
        }

        /// <summary>
        /// Records the same defaults as the recording branch of CaseInit, into StateStorage for one
        /// step row.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
                Debug.LogError("State_Particle类结构中， StateStorage状态数据结构参数未初始化！");
            else
            {
                GameObject curGo = null;
                // Resolves and caches the object by name. Any exception here logs and returns
                // without recording the row.
                if (!CameraDic.TryGetValue(state_value, out curGo))
                {
                    //创建新的模块
                    try
                    {
                        curGo = GameObject.Find(state_value);

                        CameraDic.Add(state_value, curGo);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Particle类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable hashtable_Init = new Hashtable();
                hashtable_Init.Add("IsEmit", false);
                hashtable_Init.Add("Size", 1);
                hashtable_Init.Add("Gravity", 1);
                hashtable_Init.Add("Rate", 1);
                StateStorage.AddData(excel_name, table_row, state_value, hashtable_Init);
            }
        }

        /// <summary>
        /// Stores the four particle values from state_para. Absent keys are stored as null, and a
        /// null Size, Gravity or Rate makes replay throw at its ToString call.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
                Debug.LogError("State_Particle类结构中， StateStorage状态数据结构参数未初始化！");
            else
            {
                GameObject curGo = null;
                // Seeds the cache by name as InitState does. curGo itself is not used further in
                // this method.
                if (!CameraDic.ContainsKey(state_value))
                {
                    try
                    {
                        curGo = GameObject.Find(state_value);

                        CameraDic.Add(state_value, curGo);
                    }
                    catch
                    {
                        Debug.LogError("State_Particle类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable hashtable_Init = new Hashtable();

                hashtable_Init.Add("IsEmit", state_para["IsEmit"]);
                hashtable_Init.Add("Size", state_para["Size"]);
                hashtable_Init.Add("Rate", state_para["Rate"]);
                hashtable_Init.Add("Gravity", state_para["Gravity"]);
                StateStorage.AddData(excel_name, table_row, state_value, hashtable_Init);
            }
        }

        /// <summary>
        /// Applies a stored step row with the same steps as the replay branch of CaseInit, reading
        /// from StateStorage instead of the case table.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_right = true;
            Hashtable hash_in_data = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);

            // is_right false means no row exists for this state, so only the hint is logged.
            if (is_right)
            {
                GameObject curGo = null;
                // Cached path: no try wraps this, so a failure while reading or applying the
                // values reaches the caller.
                if (CameraDic.TryGetValue(state_value, out curGo) && curGo != null)
                {
                    #region 添加故障模块功能支持
                    if (curGo.GetComponent<ParticleControl>() == null)
                    {
                        curGo.AddComponent<ParticleControl>();
                    }

                    Dictionary<string, string> VarDictionary = new Dictionary<string, string>();
                    float VarStartSize = 0; string VarStartSizeStr = hash_in_data["Size"].ToString();
                    if (VarStartSizeStr.Length > 0 && VarStartSizeStr[0] == '$')
                    {
                        VarStartSize = (float)VariableManager.GetValue(VarStartSizeStr.Substring(1));
                        VarDictionary.Add("StartSize", VarStartSizeStr.Substring(1));
                    }
                    else if (!float.TryParse(VarStartSizeStr, out VarStartSize)) { Debug.LogError(state_value + "粒子特效的大小填写错误！"); }
                    float VarGravityMultiplier = 0; string VarGravityMultiplierStr = hash_in_data["Gravity"].ToString();
                    if (VarGravityMultiplierStr.Length > 0 && VarGravityMultiplierStr[0] == '$')
                    {
                        VarGravityMultiplier = (float)VariableManager.GetValue(VarGravityMultiplierStr.Substring(1));
                        VarDictionary.Add("GravityMultiplier", VarGravityMultiplierStr.Substring(1));
                    }
                    else if (!float.TryParse(VarGravityMultiplierStr, out VarGravityMultiplier)) { Debug.LogError(state_value + "粒子特效的重力影响填写错误！"); }
                    float VarRate = 0; string VarRateStr = hash_in_data["Rate"].ToString();
                    if (VarRateStr.Length > 0 && VarRateStr[0] == '$')
                    {
                        VarRate = (float)VariableManager.GetValue(VarRateStr.Substring(1));
                        VarDictionary.Add("Rate", VarRateStr.Substring(1));
                    }
                    else if (!float.TryParse(VarRateStr, out VarRate)) { Debug.LogError(state_value + "粒子特效的速度填写错误！"); }
                    curGo.GetComponent<ParticleControl>().StartParticle(Motion_Compute.BoolConversion(hash_in_data["IsEmit"].ToString(), ref is_right), VarStartSize, VarRate, VarGravityMultiplier, VarDictionary);
                    #endregion
                }
                else
                {
                    //创建新的模块
                    try
                    {

                        // First-use path: the object is cached before the values are applied.
                        // An exception after the object is found is logged with its message;
                        // otherwise it is logged as the object being missing.
                        curGo = GameObject.Find(state_value);

                        CameraDic[state_value] = curGo;

                        #region 添加故障模块功能支持
                        if (curGo.GetComponent<ParticleControl>() == null)
                        {
                            curGo.AddComponent<ParticleControl>();
                        }

                        Dictionary<string, string> VarDictionary = new Dictionary<string, string>();
                        float VarStartSize = 0; string VarStartSizeStr = hash_in_data["Size"].ToString();
                        if (VarStartSizeStr.Length > 0 && VarStartSizeStr[0] == '$')
                        {
                            VarStartSize = (float)VariableManager.GetValue(VarStartSizeStr.Substring(1));
                            VarDictionary.Add("StartSize", VarStartSizeStr.Substring(1));
                        }
                        else if (!float.TryParse(VarStartSizeStr, out VarStartSize)) { Debug.LogError(state_value + "粒子特效的大小填写错误！"); }
                        float VarGravityMultiplier = 0; string VarGravityMultiplierStr = hash_in_data["Gravity"].ToString();
                        if (VarGravityMultiplierStr.Length > 0 && VarGravityMultiplierStr[0] == '$')
                        {
                            VarGravityMultiplier = (float)VariableManager.GetValue(VarGravityMultiplierStr.Substring(1));
                            VarDictionary.Add("GravityMultiplier", VarGravityMultiplierStr.Substring(1));
                        }
                        else if (!float.TryParse(VarGravityMultiplierStr, out VarGravityMultiplier)) { Debug.LogError(state_value + "粒子特效的重力影响填写错误！"); }
                        float VarRate = 0; string VarRateStr = hash_in_data["Rate"].ToString();
                        if (VarRateStr.Length > 0 && VarRateStr[0] == '$')
                        {
                            VarRate = (float)VariableManager.GetValue(VarRateStr.Substring(1));
                            VarDictionary.Add("Rate", VarRateStr.Substring(1));
                        }
                        else if (!float.TryParse(VarRateStr, out VarRate)) { Debug.LogError(state_value + "粒子特效的速度填写错误！"); }
                        curGo.GetComponent<ParticleControl>().StartParticle(Motion_Compute.BoolConversion(hash_in_data["IsEmit"].ToString(), ref is_right), VarStartSize, VarRate, VarGravityMultiplier, VarDictionary);
                        #endregion
                    }
                    catch (System.Exception e)
                    {
                        if (curGo != null)
                        {
                            Debug.LogError("State_Particle类结构中，粒子特效状态数据错误，名称为：" + state_value + "，" + e.Message);
                            return;
                        }
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Particle类结构中，物体在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_Particle类（粒子特效状态设置）状态设置错误，状态索引:" + state_value + "！");
            }

        }
        #endregion
    }
}
