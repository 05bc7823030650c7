// Test support: a temporary data folder per test. It becomes Application.dataPath, holds a copy of the
// data the program ships (Assets/StreamingAssets of the repo) and the projects a test writes.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Tests.Support
{
    public sealed class TempData : IDisposable
    {
        /// <summary>The data folder (Application.dataPath while this lives).</summary>
        public readonly string Root;

        public string StreamingAssets { get { return Root + "/StreamingAssets"; } }

        /// <summary>Creates the folder, copies the shipped StreamingAssets and Resources into it (unless told not to) and points Application.dataPath at it.</summary>
        public TempData(bool shipped = true)
        {
            Root = Path.Combine(Path.GetTempPath(), "bp_test_" + Guid.NewGuid().ToString("N")).Replace('\\', '/');
            Directory.CreateDirectory(Root);
            if (shipped)
            {
                CopyDir(RepoPath("Assets/StreamingAssets"), StreamingAssets);
                CopyDir(RepoPath("Assets/Resources"), Root + "/Resources");
                System.IO.File.Delete(Root + SpeechLog);   // a host run's, copied with the folder
            }
            else
            {
                Directory.CreateDirectory(StreamingAssets);
            }
            Application.dataPath = Root;
        }

        /// <summary>The folder of a Blueprint project's tables (StreamingAssets/Blueprint/数据表格/name), created.</summary>
        public string Project(string name)
        {
            string dir = StreamingAssets + "/Blueprint/数据表格/" + name;
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Where the speech program (the T7_Console stand-in the build puts beside the data) writes what it speaks.</summary>
        const string SpeechLog = "/Resources/ReleaseFile/Debug/T7_Console.log";

        /// <summary>
        /// The lines the speech program has spoken, once it has spoken `count` of them (or 10 s have passed): it is
        /// a program of its own, started as the platform speaks.
        /// </summary>
        public string[] Spoken(int count)
        {
            string log = Root + SpeechLog;
            for (int i = 0; i < 200 && (!System.IO.File.Exists(log) || System.IO.File.ReadAllLines(log).Length < count); i++)
                System.Threading.Thread.Sleep(50);
            return System.IO.File.Exists(log) ? System.IO.File.ReadAllLines(log) : new string[0];
        }

        /// <summary>A path under the data folder, with its folder created.</summary>
        public string File(string relative)
        {
            string path = Root + "/" + relative;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch { }
        }

        /// <summary>A path inside the repository (this source file's folder is tests/Support).</summary>
        public static string RepoPath(string relative)
        {
            string root = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(SourceFile())));
            return Path.Combine(root, relative).Replace('\\', '/');
        }

        static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from)) return;
            foreach (string f in Directory.GetFiles(from))
                System.IO.File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }
}
