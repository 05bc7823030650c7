/*
 * Forwards log calls to the Unity console, optionally with a UnityEngine.Object context attached
 * to the console entry.
 */
using UnityEngine;

namespace Blueprint.Data
{
    /// <summary>
    /// 控制台日志系统
    /// </summary>
    public sealed class BlueDataLog
    {
        public BlueDataLog( )
        {

        }

        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }


        public static void Log(object message, Object context)
        {
            UnityEngine.Debug.Log(message, context);
        }


        /// <summary>
        /// Only this overload also passes the message text to BlueWriterFactory.CallBackFunction,
        /// and it does so before the console write; the context overload and LogException skip the
        /// callback, and a null message throws at ToString.
        /// </summary>
        public static void LogError(object message)
        {
            BlueWriterFactory.CallBackFunction(message.ToString());
            UnityEngine.Debug.LogError(message);
        }


        public static void LogError(object message, Object context)
        {
            UnityEngine.Debug.LogError(message, context);
        }


        public static void LogException(System.Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
        }


        public static void LogException(System.Exception exception, Object context)
        {
            UnityEngine.Debug.LogException(exception, context);
        }


        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }


        public static void LogWarning(object message, Object context)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }

    }
}
