namespace Blueprint.Data
{
    /// <summary>
    /// 蓝图加密解密工厂
    /// </summary>
    public class BlueEncryptFactory
    {
    }
}
