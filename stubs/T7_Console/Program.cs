// Stand-in for T7_Console.exe, the speech program WindowsVoiceControl starts with one argument:
// the quoted text, optionally followed by "||" and a speed ("text"||3). No speech engine is had
// here, so it "speaks" by writing the text (and the speed, if given) as one line to standard
// output and to T7_Console.log beside the program, then stays for as long as the speech would
// last, so that a new call that kills it cuts the old utterance off.
using System;
using System.IO;
using System.Text;
using System.Threading;

class T7Console
{
    static int Main(string[] args)
    {
        string arg = string.Join(" ", args);
        string speed = "";
        int bars = arg.LastIndexOf("||", StringComparison.Ordinal);
        if (bars >= 0)
        {
            speed = arg.Substring(bars + 2);
            arg = arg.Substring(0, bars);
        }
        string text = arg.Trim().Trim('"');
        string line = speed == "" ? text : text + "||" + speed;
        Console.Out.WriteLine(line);
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "T7_Console.log");
        File.AppendAllText(log, line + Environment.NewLine, new UTF8Encoding(false));
        // About a tenth of a second a character, as the caller estimates.
        Thread.Sleep(Math.Min(text.Length, 100) * 100);
        return 0;
    }
}
