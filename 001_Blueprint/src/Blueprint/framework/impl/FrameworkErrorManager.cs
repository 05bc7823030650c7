/*
 * Keeps one process-wide queue of FrameworkError records that any code can append to, and drains
 * it to the Unity console. Add appends records in arrival order, and Count and GetError let
 * callers inspect the queue without changing it. Each Print variant walks the list and logs the
 * matching records through Debug.LogError or Debug.LogWarning. It removes each record it logs, so
 * a record is printed at most once. The severity-specific variants leave the other severity queued
 * for a later call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Blueprint.framework.impl
{
    public class FrameworkErrorManager
    {
        /// <summary>
        /// Static and never cleared here, so records stay until a Print variant removes them.
        /// </summary>
        private static List<FrameworkError> _errorList = new List<FrameworkError>();

        public static int Count
        {
            get { return _errorList.Count; }
        }

        public static void Add(FrameworkError error)
        {
            _errorList.Add(error);
        }

        public static FrameworkError GetError(int index)
        {
            // An out-of-range index gives null instead of throwing, and so does any index while
            // the list is empty.
            if (index < 0 || index >= _errorList.Count)
            {
                return null;
            }
            return _errorList[index];
        }

        public static void Print()
        {
            for (int i = 0; i < _errorList.Count; i++)
            {
                if (_errorList[i].GetSeverity() == FrameworkError.Severity.ERROR)
                {
                    Debug.LogError(_errorList[i].ToString());
                    // Removing shifts the later items down one slot, so i is stepped back to
                    // re-examine the same index. For example, with [Error, Warning], removing the
                    // error at 0 moves the warning to 0, and the loop increment brings i back to
                    // 0.
                    _errorList.RemoveAt(i);
                    i--;
                }
                else if (_errorList[i].GetSeverity() == FrameworkError.Severity.WARNING)
                {
                    Debug.LogWarning(_errorList[i].ToString());
                    _errorList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Drains the list the same way as Print(), but writes each line as prefix + " -&gt; " +
        /// the record text.
        /// </summary>
        public static void Print(string prefix)
        {
            for (int i = 0; i < _errorList.Count; i++)
            {
                if (_errorList[i].GetSeverity() == FrameworkError.Severity.ERROR)
                {
                    Debug.LogError(prefix + " -> " + _errorList[i].ToString());
                    _errorList.RemoveAt(i);
                    i--;
                }
                else if (_errorList[i].GetSeverity() == FrameworkError.Severity.WARNING)
                {
                    Debug.LogWarning(prefix + " -> " + _errorList[i].ToString());
                    _errorList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Logs and removes only warnings, so errors stay queued in their original order.
        /// </summary>
        public static void PrintWarnning()
        {
            for (int i = 0; i < _errorList.Count; i++)
            {
                if (_errorList[i].GetSeverity() == FrameworkError.Severity.WARNING)
                {
                    Debug.LogWarning(_errorList[i].ToString());
                    _errorList.RemoveAt(i);
                    i--;
                }
            }
        }

        public static void PrintWarnning(string prefix)
        {
            for (int i = 0; i < _errorList.Count; i++)
            {
                if (_errorList[i].GetSeverity() == FrameworkError.Severity.WARNING)
                {
                    Debug.LogWarning(prefix + " -> " + _errorList[i].ToString());
                    _errorList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Logs and removes only errors, so warnings stay queued for PrintWarnning or Print.
        /// </summary>
        public static void PrintError()
        {
            for (int i = 0; i < _errorList.Count; i++)
            {
                if (_errorList[i].GetSeverity() == FrameworkError.Severity.ERROR)
                {
                    Debug.LogError(_errorList[i].ToString());
                    _errorList.RemoveAt(i);
                    i--;
                }
            }
        }

        public static void PrintError(string prefix)
        {
            for (int i = 0; i < _errorList.Count; i++)
            {
                if (_errorList[i].GetSeverity() == FrameworkError.Severity.ERROR)
                {
                    Debug.LogError(prefix + " -> " + _errorList[i].ToString());
                    _errorList.RemoveAt(i);
                    i--;
                }
            }
        }
    }

}
