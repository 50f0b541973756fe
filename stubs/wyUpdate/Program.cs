// Stand-in for wyUpdate.exe, the updater program NorneVio's "Update" action (NorneVio.Module.Win's
// MainWindowController.MainWindowApplicationUpdateAction_Execute) starts from the program's folder. It installs nothing: it appends one line,
// the time it was started, its folder and its arguments, to wyUpdate.log beside itself, and ends.
using System;
using System.IO;

namespace WyUpdate
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            File.AppendAllText(Path.Combine(folder, "wyUpdate.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " started in " + folder + " with arguments [" + string.Join(" ", args) + "]" + Environment.NewLine);
            return 0;
        }
    }
}
