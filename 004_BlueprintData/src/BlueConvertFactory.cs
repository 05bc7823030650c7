namespace Blueprint.Data
{
    /// <summary>
    /// 蓝图转换器工厂类
    /// </summary>
    public class BlueConvertFactory
    {
    }
}
