namespace Blueprint.TEE
{
    /// <summary>
    /// 行为类型，Exam模型根据此类型，得恰当行为
    /// 0-单个开关状态
    /// 1-行为key
    /// 2-两个开关之间进行逻辑运算得开关状态
    /// 3-两个行为之间进行逻辑运算得开关状态
    /// 4-事件
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// 0-单个开关状态,switch表示开关状态；action表示基石；logic_info表示行为字符串
        /// example: "!A;"
        /// </summary>
        JustSwitch,

        /// <summary>
        /// 1-行为key===switch:true/false;action:act_key;logic_info:string.Empty
        /// </summary>
        JustAction,

        /// <summary>
        /// 逻辑开关===switch:计算结果;action:Empty;logic_info:英文逻辑表达式
        /// </summary>
        LogicSwitch,

        /// <summary>
        /// 两个行为key之间进行逻辑运算===switch:计算结果；ations:A;B;logic_info:运算符(&,|,^)
        /// </summary>
        ActionSwitch,

        /// <summary>
        /// 事件触发===unique_id,bool
        /// </summary>
        CallBack
    }
}
