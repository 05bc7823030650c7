/*
 * Declares the contract for one state quantity held in a StateDataUnit. Its parameters come from a
 * list of strings and its cases from StateCaseDataUnit data. The quantity is declared, initialised
 * and reset through the spreadsheet name and row index that refer to it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Motion.StateControl
{
    /// <summary>
    /// Only AddState also takes a Hashtable of parameters. InitState and SetState take just the
    /// name, the row and the value.
    /// </summary>
    public interface IStateInsterface
    {
        /// <summary>
        /// 状态存储格
        /// </summary>
        StateDataUnit StateStorage { get; set; }
        /// <summary>
        /// 参数初始化
        /// </summary>
        /// <param name="state_value_list"></param>
        void ParaInit(List<string> state_value_list);
        /// <summary>
        /// 情形初始化
        /// </summary>
        /// <param name="case_data"></param>
        /// <param name="state_value"></param>
        /// <param name="is_set_state"></param>
        void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state);
        /// <summary>
        /// 在状态机中设定该状态量的值的函数
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        void InitState(string excel_name, int table_row, string state_value);
        /// <summary>
        /// 声明状态量的函数
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        void AddState(string excel_name, int table_row, string state_value, Hashtable state_para);
        /// <summary>
        /// 重置状态函数
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        void SetState(string excel_name, int table_row, string state_value);
    }
}
