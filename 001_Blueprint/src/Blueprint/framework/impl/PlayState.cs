/*
 * Lists the run states: free, the three teaching modes, empty, recording, sleep and edit.
 */
namespace Blueprint.framework.impl
{
    /// <summary>
    /// 状态枚举
    /// Free-自由状态
    /// Teach-教学
    /// Exercise-练习
    /// Exam-考试
    /// Empty-加载立刻进入场景
    /// Recording-录制模式
    /// Sleep-睡眠状态，与场景资源灵敏断开
    /// Edit-编辑模式（编辑器中导入数据）
    /// </summary>
    public enum PlayState
    {
        Free,
        Teach, 
        Exercise, 
        Exam, 
        Empty,
        Recording,
        Sleep,
        Edit
    }
}
