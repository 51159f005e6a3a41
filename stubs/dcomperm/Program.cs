// Stand-in for dcomperm.exe, the Windows tool that edits DCOM permissions: it changes nothing and
// appends the arguments of each call, separated by tabs, as one line to dcomperm.log beside itself.
using System;
using System.IO;
using System.Reflection;

class Program
{
    static void Main(string[] args)
    {
        string log = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "dcomperm.log");
        File.AppendAllText(log, string.Join("\t", args) + Environment.NewLine);
    }
}
