/*
 * Lists the teach, exercise and exam modes, and None for no mode.
 */
namespace Blueprint.TEE
{
    /// <summary>
    /// 模型状态
    /// Teach-教学
    /// Exercise-练习
    /// Exam-考试
    /// </summary>
    public enum TEEState
    {
        Teach,
        Exercise,
        Exam,
        None
    }
}
