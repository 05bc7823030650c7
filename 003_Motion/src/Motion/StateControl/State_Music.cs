/*
 * Records and replays sound playback for the steps of a case. There are two paths. CaseInit reads
 * and writes per-state hashtables in a StateCaseDataUnit. InitState, AddState and SetState do the
 * same through StateStorage, keyed by table name, row and state value. Each entry holds a "File"
 * name and an "isPlaying" flag. On replay, a true flag loads the clip from Resources under
 * "_Sketch/MP3/" and plays it on one AudioSource, which is taken from
 * MotionPlatformData.Main_GameObject on first use and reused afterwards. StateStorage has to be
 * assigned before any of the table methods are called.
 */
using Motion.MotionPlatform;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Motion.StateControl
{
    public class State_Music : IStateInsterface
    {
        #region 信息存储器
        public StateDataUnit StateStorage { get; set; }
        /// <summary>
        /// Fetched on the first playback and reused by every later call, so all steps share one
        /// source and each play swaps its clip.
        /// </summary>
        private AudioSource audioSource;
        /// <summary>
        /// Maps each state value to itself, so it only remembers which names have been seen. The
        /// first time a name is seen, the branch that adds it is taken.
        /// </summary>
        Dictionary<string, string> MusicDic = new Dictionary<string, string>();
        /// <summary>
        /// Does nothing, because the music states need no setup from the value list.
        /// </summary>
        public void ParaInit(List<string> state_value_list) { }
        /// <summary>
        /// When is_set_state is true, the stored entry for state_value is replayed from case_data;
        /// when false, a new entry for it is recorded into case_data.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)//设置状态
            {
                bool _data_is_right = true;
                // GetHashData sets _data_is_right through ref. When it comes back false, the
                // hashtable is not used and a hint is logged instead.
                Hashtable _case_hashtable = case_data.GetHashData(state_value, ref _data_is_right);
                if (_data_is_right)
                {
                    string _music_name;
                    //检查声音资源列表中是否有名称为state_value的资源
                    if (MusicDic.TryGetValue(state_value, out _music_name))
                    {
                        // Only a stored true flag plays anything, and a false flag leaves the
                        // source as it is. For example, {File:"step1", isPlaying:true} loads the
                        // Resources path "_Sketch/MP3/step1" and plays it.
                        if (System.Convert.ToBoolean(_case_hashtable["isPlaying"]))
                        {
                            try
                            {
                                if (!audioSource)
                                {
                                    audioSource = MotionPlatformData.Main_GameObject.GetComponent<AudioSource>();
                                }
                                // A null File value, or a loaded asset that is not an AudioClip,
                                // throws here and lands in the catch, which only logs.
                                audioSource.clip = (AudioClip)Resources.Load("_Sketch/MP3/" + _case_hashtable["File"].ToString());
                                audioSource.Play();
                            }
                            catch
                            {
                                Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError("声音播放文件名" + state_value + "不存在！");
                            }
                        }
                    }
                    else//如果不存在则新建一个Dictionary
                    {
                        // This is the first time the name is seen, so it is registered and then
                        // played exactly as in the branch above.
                        try
                        {
                            _music_name = state_value;
                            MusicDic.Add(state_value, _music_name);
                            if (System.Convert.ToBoolean(_case_hashtable["isPlaying"]))
                            {
                                try
                                {
                                    if (!audioSource)
                                    {
                                        audioSource = MotionPlatformData.Main_GameObject.GetComponent<AudioSource>();
                                    }
                                    audioSource.clip = (AudioClip)Resources.Load("_Sketch/MP3/" + _case_hashtable["File"].ToString());
                                    audioSource.Play();
                                }
                                catch
                                {
                                    Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                    Debug.LogError("声音播放文件名" + state_value + "不存在！");
                                    return;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_Music类结构中" + ex.Message);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，" + "State_Music类（声音）状态设置错误，状态索引:" + state_value + "！");
                    return;
                }
            }
            else//记录状态
            {
                // On the recording path the name is registered if it is new, and an entry is
                // written whatever the current playback is.
                string _music_name;
                if (!MusicDic.TryGetValue(state_value, out _music_name))//检查声音资源列表中是否有名称为state_value的资源
                {
                    try
                    {
                        _music_name = state_value;
                        MusicDic.Add(state_value, _music_name);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Music类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                //记录该声音信息
                Hashtable _record_para = new Hashtable();
                _record_para.Add("File", "");
                _record_para.Add("isPlaying", false);
                case_data.AddData(state_value, _record_para);

            }
        }
        /// <summary>
        /// 根据状态数据初始化状态对象
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称，这里默认音频名称无重复，一个音频只有一行状态信息，</param>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            // Without StateStorage there is nowhere to write, so the call only logs and returns.
            if (StateStorage == null)
            {
                Debug.LogError("State_Music类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            string _music_name;
            //检查声音资源列表中是否有名称为state_value的资源
            if (!MusicDic.TryGetValue(state_value, out _music_name))
            {
                try
                {
                    _music_name = state_value;
                    MusicDic.Add(state_value, _music_name);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_Music类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            // Default entry for a row: no file and not playing, in the same shape that AddState
            // and SetState use.
            Hashtable _state_para = new Hashtable();
            _state_para.Add("File", "");//File	音频文件名称
            _state_para.Add("isPlaying", false);//isPlaying	是否播放（Boolean）
            //为该状态值添加数据
            StateStorage.AddData(excel_name, table_row, state_value, _state_para);
        }
        /// <summary>
        /// 添加状态组件
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称，这里默认音频名称无重复，一个音频只有一行状态信息，</param>
        /// <param name="state_para">状态参数值</param>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Music类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            // Registers the name so that a later SetState takes the known-name branch.
            if (!MusicDic.ContainsKey(state_value))//检查声音资源列表中是否有名称为state_value的资源
            {
                MusicDic.Add(state_value, state_value);
            }

            Hashtable _state_para = new Hashtable();
            // Copies only the two known keys from state_para, turning File into a string and
            // isPlaying into a bool, and drops any other keys. A missing isPlaying reads as false
            // through Convert.ToBoolean(null), while a missing File throws on ToString.
            _state_para.Add("File", state_para["File"].ToString());//File	音频文件名称
            _state_para.Add("isPlaying", System.Convert.ToBoolean(state_para["isPlaying"]));//isPlaying	是否播放（Boolean）
            //为该状态值添加数据
            StateStorage.AddData(excel_name, table_row, state_value, _state_para);
        }
        /// <summary>
        /// 设置当前状态是状态单元，如果该状态值对应的是数据存储类对应的值，实际是对信息存储的类发出播放指令，通知对象播放
        /// </summary>
        /// <param name="state_value">状态对象唯一名称，这里默认音频名称无重复，一个音频只有一行状态信息</param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            // StateStorage is not checked here, so it must already be set before SetState is
            // called.
            bool _data_is_right = true;
            Hashtable _case_hashtable = StateStorage.GetHashData(excel_name, table_row, state_value, ref _data_is_right);
            if (_data_is_right)
            {
                string _music_name;
                //检查声音资源列表中是否有名称为state_value的资源
                if (MusicDic.TryGetValue(state_value, out _music_name))
                {
                    // Uses the same replay rule as CaseInit: a true flag loads "_Sketch/MP3/" plus
                    // File and plays it on the shared source.
                    if (System.Convert.ToBoolean(_case_hashtable["isPlaying"]))
                    {
                        try
                        {
                            if (!audioSource)
                            {
                                audioSource = MotionPlatformData.Main_GameObject.GetComponent<AudioSource>();
                            }
                            audioSource.clip = (AudioClip)Resources.Load("_Sketch/MP3/" + _case_hashtable["File"].ToString());
                            audioSource.Play();
                        }
                        catch
                        {
                            // Playback failures are logged only while Motion_Data.isEditor is
                            // true; otherwise they pass without a message.
                            if (Motion_Data.isEditor)
                            {
                                Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError("声音播放文件名" + state_value + "不存在！");
                            }
                        }
                    }
                }
                else//如果不存在则新建一个Dictionary
                {
                    try
                    {
                        _music_name = state_value;
                        MusicDic.Add(state_value, _music_name);
                        if (System.Convert.ToBoolean(_case_hashtable["isPlaying"]))
                        {
                            try
                            {
                                if (!audioSource)
                                {
                                    audioSource = MotionPlatformData.Main_GameObject.GetComponent<AudioSource>();
                                }
                                audioSource.clip = (AudioClip)Resources.Load("_Sketch/MP3/" + _case_hashtable["File"].ToString());
                                audioSource.Play();
                            }
                            catch
                            {
                                if (Motion_Data.isEditor)
                                {
                                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                                    Debug.LogError("声音播放文件名" + state_value + "不存在！");
                                }
                                return;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Music类结构中" + ex.Message);
                    }
                }
            }
            else
            {
                // A false flag means this row has no stored entry for state_value, so nothing is
                // played and only a hint is logged.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，" + "而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_Music类（声音）状态设置错误，状态索引:" + state_value + "！");
            }
        }
        #endregion
    }
}
