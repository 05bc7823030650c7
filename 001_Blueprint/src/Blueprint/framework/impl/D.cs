/*
 * Wraps Unity's Debug logging so that each level can be compiled out. Because of the Conditional
 * attributes, calls to these methods, arguments included, are removed unless DEBUG_LEVEL_LOG,
 * DEBUG_LEVEL_WARN or DEBUG_LEVEL_ERROR is defined where the call is compiled. The plain variants
 * round floats, doubles and Vector2/Vector3 components to six decimals before printing. The Format
 * variants send a string format through string.Format and log any other object directly.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class D {
        //T_Diagnostics Level		
        [System.Diagnostics.Conditional("DEBUG_LEVEL_LOG")]
        public static void LogFormat(object format, params object[] paramList) {
            // A string is used as a format with paramList; LogFormat("{0} of {1}", 3, 5) logs "3
            // of 5".
            if (format is string) {
                Debug.Log(string.Format(format as string, paramList));
            }
            else {
                Debug.Log(format);
            }
        }
        [System.Diagnostics.Conditional("DEBUG_LEVEL_LOG")]
        public static void Log(object format) {
            // Strings and ints are printed through ToString without rounding.
            if(format is string || format is int) {
                Debug.Log(format.ToString());
            }else if (format is Vector2) {
                Vector2 vec = (Vector2)format;
                // Components are rounded as doubles, so Vector2(0.1234567f, 2f) prints "(0.123457,
                // 2)".
                Debug.Log("(" + Math.Round(vec.x,6) + ", " + Math.Round(vec.y,6) + ")");
            } else if (format is Vector3) {
                Vector3 vec = (Vector3)format;
                Debug.Log("(" + Math.Round(vec.x,6) + ", " + Math.Round(vec.y,6) + ", " + Math.Round(vec.z,6) + ")");
            }else if (format is float) {
                // The boxed float is unboxed and rounded as a double to six places.
                Debug.Log(Math.Round((float)format, 6));
            }else if (format is double) {
                Debug.Log(Math.Round((double)format, 6));
            }
            else {
                // Any other object is handed to Unity unchanged, so it prints as its own ToString.
                Debug.Log(format);
            }
        }

        /// <summary>
        /// Warning-level counterpart, kept only when DEBUG_LEVEL_WARN is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_LEVEL_WARN")]
        public static void LogWarningFormat(object format, params object[] paramList) {
            if (format is string) {
                Debug.LogWarning(string.Format(format as string, paramList));
            } else {
                Debug.LogWarning(format);
            }
        }

        /// <summary>
        /// Same type handling and rounding as Log, printed as a warning.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_LEVEL_WARN")]
        public static void LogWarning(object format) {
            if (format is string || format is int) {
                Debug.LogWarning(format.ToString());
            }else if (format is Vector2) {
                Vector2 vec = (Vector2)format;
                Debug.LogWarning("(" + Math.Round(vec.x,6) + ", " + Math.Round(vec.y,6) + ")");
            } else if (format is Vector3) {
                Vector3 vec = (Vector3)format;
                Debug.LogWarning("(" + Math.Round(vec.x,6) + ", " + Math.Round(vec.y,6) + ", " + Math.Round(vec.z,6) + ")");
            }else if (format is float) {
                Debug.LogWarning(Math.Round((float)format, 6));
            }else if (format is double) {
                Debug.LogWarning(Math.Round((double)format, 6));
            }
            else {
                Debug.LogWarning(format);
            }
        }

        /// <summary>
        /// Error-level format variant, kept only when DEBUG_LEVEL_ERROR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_LEVEL_ERROR")]
        public static void LogErrorFromat(object format, params object[] paramList) {
            if (format is string) {
                Debug.LogError(string.Format(format as string, paramList));
            } else {
                Debug.LogError(format);
            }
        }


        /// <summary>
        /// Same type handling and rounding as Log, printed as an error.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_LEVEL_ERROR")]
        public static void LogError(object format, params object[] paramList) {
            if (format is string || format is int) {
                Debug.LogError(format.ToString());
            }else if (format is Vector2) {
                Vector2 vec = (Vector2)format;
                Debug.LogError("(" + Math.Round(vec.x,6) + ", " + Math.Round(vec.y,6) + ")");
            } else if (format is Vector3) {
                Vector3 vec = (Vector3)format;
                Debug.LogError("(" + Math.Round(vec.x,6) + ", " + Math.Round(vec.y,6) + ", " + Math.Round(vec.z,6) + ")");
            }else if (format is float) {
                Debug.LogError(Math.Round((float)format, 6));
            }else if (format is double) {
                Debug.LogError(Math.Round((double)format, 6));
            }
            else {
                Debug.LogError(format);
            }
        }
    }
}
