// Stand-in for UnityEngine.SystemInfo (the Unity engine can't be had here): facts about this machine, read
// from the operating system.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString() + (Environment.Is64BitOperatingSystem ? " 64bit" : ""); } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }

		public static string processorType
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
				if (!string.IsNullOrEmpty(env)) return env;
				return ReadLine("/proc/cpuinfo", "model name") ?? "Unknown";
			}
		}

		/// Physical memory in megabytes.
		public static int systemMemorySize
		{
			get
			{
				string line = ReadLine("/proc/meminfo", "MemTotal");
				if (line == null) return 0;
				string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				long kb;
				return parts.Length > 0 && long.TryParse(parts[0], out kb) ? (int)(kb / 1024) : 0;
			}
		}

		/// The first line of a file, or the value after "key :" on the first line that starts with key.
		static string ReadLine(string path, string key)
		{
			try
			{
				if (!File.Exists(path)) return null;
				foreach (string line in File.ReadAllLines(path))
				{
					if (key == null) return line.Trim();
					if (!line.StartsWith(key)) continue;
					int colon = line.IndexOf(':');
					return colon >= 0 ? line.Substring(colon + 1).Trim() : line.Trim();
				}
			}
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
			return null;
		}
	}
}
