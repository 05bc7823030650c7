/*
 * Switch that StateGlobalFunc's static constructor checks before calling Load once. Nothing in the
 * sources says what Load brings in, so Load only records that it ran.
 */
namespace Blueprint.framework.impl
{
    public class SpCameraTexture
    {
        /// <summary>
        /// 是否已加载
        /// </summary>
        public static bool Switch = false;

        public static void Load()
        {
            Switch = true;
        }
    }
}
