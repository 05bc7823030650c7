/*
 * Containers serialized as the state content files. StateContentClass maps each state class id to
 * its position-keyed StateDataUnit, and StateCaseContentClass maps it to a StateCaseDataUnit keyed
 * by case name. StateCaseDataUnit reads CaseStateManager.TaskName on every call, so the current
 * case decides where data is stored and looked up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Motion.StateControl
{
    /// <summary>
    /// 每生成一个新案例就会存储相应的状态信息，自动写入或者添加到Json中；
    /// 动作状态类的状态信息存储空间
    /// </summary>
    public class StateContentClass
    {
        public Dictionary<string, StateDataUnit> DataCenter = new Dictionary<string, StateDataUnit>();
        public void Clear()
        {
            DataCenter.Clear();
        }
    }

    /// <summary>
    /// 案例状态单元存储空间，根据案例名对应的状态信息
    /// </summary>
    public class StateCaseDataUnit
    {
        /// <summary>
        /// 状态的ID存储空间，根据案例分组
        ///{
        ///    "Case1": {"D1_ON":TRUE, "D1_OFF":true, "D2":true},
        ///    "Case2": {"PLC+TEST_1":true},
        ///}
        /// </summary>
        public Dictionary<string, Dictionary<string, Hashtable>> CaseData = new Dictionary<string, Dictionary<string, Hashtable>>();

        /// <summary>
        /// Stores under the current TaskName. A repeated state value overwrites its earlier
        /// parameters.
        /// </summary>
        public void AddData(string state_value, Hashtable state_para)
        {
            if (!CaseData.ContainsKey(CaseStateManager.TaskName))
            {
                CaseData.Add(CaseStateManager.TaskName, new Dictionary<string, Hashtable> { { state_value, state_para } });
            }
            else
            {
                if (CaseData[CaseStateManager.TaskName].ContainsKey(state_value))
                {
                    CaseData[CaseStateManager.TaskName][state_value] = state_para;
                }
                else
                {
                    CaseData[CaseStateManager.TaskName].Add(state_value, state_para);
                }
            }
        }
        /// <summary>
        /// Unlike StateDataUnit.GetHashData, there is no fallback to earlier data. is_right is set
        /// in both outcomes, and an empty Hashtable comes back when the current case has no entry.
        /// </summary>
        public Hashtable GetHashData(string state_value, ref bool is_right)
        {
            if (CaseData.ContainsKey(CaseStateManager.TaskName) && CaseData[CaseStateManager.TaskName].ContainsKey(state_value))
            {
                is_right = true;
                return CaseData[CaseStateManager.TaskName][state_value];
            }
            else
            {
                is_right = false;
                Debug.LogWarning("案例：" + CaseStateManager.TaskName + "，State_Value：" + state_value + "，CaseStateControl.json中不含有该数据，请再一遍连续生成时间位置信息！");
                return new Hashtable { };
            }
        }
    }
    public class StateCaseContentClass
    {
        /// <summary>
        /// Serialized whole by CaseStateManager.WriteState. The keys are state class ids, resolved
        /// to types by name.
        /// </summary>
        public Dictionary<string, StateCaseDataUnit> DataCenter = new Dictionary<string, StateCaseDataUnit>();
        public void Clear()
        {
            DataCenter.Clear();
        }
    }
}
