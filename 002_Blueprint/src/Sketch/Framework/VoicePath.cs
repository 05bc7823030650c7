/*
 * Holds editor and release paths to a console executable, chosen by IsEditor.
 */
using UnityEngine;

namespace Sketch.Framework
{
    public class VoicePath
    {
        public bool IsEditor = true;
        public string EditorPath = @"D:\Debug\T7_Console.exe";
        public string ReleasePath = @"/Resources/ReleaseFile/Debug/T7_Console.exe";
    }
}
