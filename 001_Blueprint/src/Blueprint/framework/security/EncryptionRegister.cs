/*
 * The registry side of the trial record that EncryptionTimer keeps (its file is the other side).
 * Each software has a key HKEY_CURRENT_USER\Software\<name> holding the first-use time, the
 * last-use time, the trial days and the seconds used so far. Only CreateRegedit (with the values
 * EncryptionTimer read from its file) and Flag (on an existing record) write it.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace Blueprint.framework.security
{
    public class EncryptionRegister
    {
        private static RegistryKey Open(string software_name, bool writable)
        {
            return Registry.CurrentUser.OpenSubKey("Software\\" + software_name, writable);
        }

        /// <summary>
        /// 是否已有注册表记录
        /// </summary>
        public static bool IsRegedited(string software_name)
        {
            using (RegistryKey key = Open(software_name, false))
            {
                return key != null && key.GetValue("StartTime") != null;
            }
        }

        /// <summary>
        /// 读取注册表中的时间：1-首次使用时间，2-最后使用时间
        /// </summary>
        public static object ReadRegedit(string software_name, int index)
        {
            using (RegistryKey key = Open(software_name, false))
            {
                if (key == null)
                {
                    return "";
                }
                return key.GetValue(index == 1 ? "StartTime" : "LastTime", "");
            }
        }

        /// <summary>
        /// 读取注册表中的试用天数
        /// </summary>
        public static object ReadRegeditDays(string software_name)
        {
            using (RegistryKey key = Open(software_name, false))
            {
                if (key == null)
                {
                    return "0";
                }
                return key.GetValue("Days", "0");
            }
        }

        /// <summary>
        /// 创建注册表记录
        /// </summary>
        public static void CreateRegedit(string software_name, string start_time, string last_time, string probation_days)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\" + software_name))
            {
                key.SetValue("StartTime", start_time);
                key.SetValue("LastTime", last_time);
                key.SetValue("Days", probation_days);
                key.SetValue("UsedSeconds", "0");
            }
        }

        /// <summary>
        /// 按注册表记录检查试用期：时钟不得早于最后使用时间，首次使用至今与累计使用时间都不得超过试用期；
        /// 通过时记下本次时间和本次使用的秒数
        /// </summary>
        public static bool Flag(string software_name, DateTime now, int probation_days, int seconds)
        {
            using (RegistryKey key = Open(software_name, true))
            {
                if (key == null)
                {
                    return false;
                }
                DateTime start_time;
                DateTime last_time;
                if (!DateTime.TryParse(key.GetValue("StartTime", "").ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out start_time)
                    || !DateTime.TryParse(key.GetValue("LastTime", "").ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out last_time))
                {
                    return false;
                }
                int used = 0;
                int.TryParse(key.GetValue("UsedSeconds", "0").ToString(), out used);
                used += seconds;
                int limit = probation_days * 3600;
                int since_start = Blueprint.framework.impl.EncryptionTimer.getSeconds(now.Subtract(start_time));
                if (now < last_time || since_start < 0 || since_start > limit || used > limit)
                {
                    return false;
                }
                key.SetValue("LastTime", now.ToString(CultureInfo.InvariantCulture));
                key.SetValue("UsedSeconds", used.ToString());
                return true;
            }
        }
    }
}
