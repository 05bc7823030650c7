namespace Blueprint.TEE
{
    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="btn_name">按钮名称</param>
    public delegate void TEEBtnEvent(string btn_name);
}
