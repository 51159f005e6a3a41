// Stand-in for dcomperm.exe, the Windows tool that edits DCOM permissions: it changes nothing and
// appends the arguments of each call, separated by tabs, as one line to dcomperm.log beside itself.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

class Program
{
    static void Main(string[] args)
    {
        string log = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "dcomperm.log");
        string lockFile = log + ".lock";
        // Calls that run at once (two dcompermSetter runs) keep their lines apart through the lock
        // file, created by one call at a time.
        while (true)
        {
            try
            {
                using (new FileStream(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                    File.AppendAllText(log, string.Join("\t", args) + Environment.NewLine);
                return;
            }
            catch (IOException)
            {
                Thread.Sleep(10);
            }
        }
    }
}
