/*
 * Holds one process-wide flag that IsEnglish reports; it is false until SetPlatformLanguage sets
 * it.
 */
namespace Motion.MotionPlatform
{
    public class MotionPlatformLanguage
    {
        private static bool _isEnglish;

        public static bool IsEnglish
        {
            get { return _isEnglish; }
        }

        public static void SetPlatformLanguage(bool tmpBool)
        {
            _isEnglish = tmpBool;
        }
    }
}
