using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

using CPPBridge;

namespace dcompermSetter {
  class Program {
    static int Main(string[] args) {
      try {
        // Only the first argument is checked, case-insensitively; no arguments or any other word
        // means grant.
        bool bRevoke = args != null && args.Length > 0 && args[0].Equals("revoke", StringComparison.OrdinalIgnoreCase);

        string sECPath;
        SFlag eDCOMFlags;
        string lpszKeyContainer, sGlobalOptionFile;
        SFlag eDefaultAccessPermissionFlags;
        string lpszDefaultAccessPermission;
        SFlag eDefaultLaunchPermissionFlags;
        string lpszDefaultLaunchPermission;
        SFlag eMachineAccessPermissionFlags;
        string lpszMachineAccessRestriction;
        SFlag eMachineLaunchPermissionFlags;
        string lpszMachineLaunchRestriction;

        CUtils.LoadGlobalOptions(out sECPath, out eDCOMFlags, out lpszKeyContainer, out sGlobalOptionFile, out eDefaultAccessPermissionFlags, out lpszDefaultAccessPermission, out eDefaultLaunchPermissionFlags, out lpszDefaultLaunchPermission, out eMachineAccessPermissionFlags, out lpszMachineAccessRestriction, out eMachineLaunchPermissionFlags, out lpszMachineLaunchRestriction);

        if(!bRevoke) {
          // Each configured value gets both an -aa and an -al call, for the same four values in
          // the same order in both branches.
          RunDcomperm("-aa " + QuoteArg(lpszMachineAccessRestriction) + " set Everyone permit");
          RunDcomperm("-al " + QuoteArg(lpszMachineAccessRestriction) + " set Everyone permit");
          RunDcomperm("-aa " + QuoteArg(lpszDefaultAccessPermission) + " set Everyone permit");
          RunDcomperm("-al " + QuoteArg(lpszDefaultAccessPermission) + " set Everyone permit");
          RunDcomperm("-aa " + QuoteArg(lpszDefaultLaunchPermission) + " set Everyone permit");
          RunDcomperm("-al " + QuoteArg(lpszDefaultLaunchPermission) + " set Everyone permit");
          RunDcomperm("-aa " + QuoteArg(lpszMachineLaunchRestriction) + " set Everyone permit");
          RunDcomperm("-al " + QuoteArg(lpszMachineLaunchRestriction) + " set Everyone permit");
        } else {
          RunDcomperm("-aa " + QuoteArg(lpszMachineAccessRestriction) + " remove Everyone");
          RunDcomperm("-al " + QuoteArg(lpszMachineAccessRestriction) + " remove Everyone");
          RunDcomperm("-aa " + QuoteArg(lpszDefaultAccessPermission) + " remove Everyone");
          RunDcomperm("-al " + QuoteArg(lpszDefaultAccessPermission) + " remove Everyone");
          RunDcomperm("-aa " + QuoteArg(lpszDefaultLaunchPermission) + " remove Everyone");
          RunDcomperm("-al " + QuoteArg(lpszDefaultLaunchPermission) + " remove Everyone");
          RunDcomperm("-aa " + QuoteArg(lpszMachineLaunchRestriction) + " remove Everyone");
          RunDcomperm("-al " + QuoteArg(lpszMachineLaunchRestriction) + " remove Everyone");
        }

        // Returns 1 once every helper has succeeded and 0 if any step threw or a helper failed.
        return 1;
      } catch (Exception e) {
        Console.WriteLine(e.ToString());
      }
      return 0;
    }

    // Wraps a value in quotes so it is passed as a single command-line argument.
    private static string QuoteArg(string value) {
      // Embedded quotes are dropped, so the value cannot end the quoted argument early; null
      // becomes an empty quoted argument.
      string s = (value ?? string.Empty).Replace("\"", string.Empty);
      int trailing = 0;
      // Count trailing backslashes, which would otherwise escape the closing quote under Windows
      // argument parsing.
      while(trailing < s.Length && s[s.Length - 1 - trailing] == '\\')
        trailing++;
      // Trailing backslashes are doubled, e.g. C:\dir\ becomes "C:\dir\\", which the helper reads
      // back as C:\dir\.
      return "\"" + s + new string('\\', trailing) + "\"";
    }

    private static void RunDcomperm(string args) {
      // The helper is resolved next to this executable, not in the current directory.
      string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      string dcomperm = Path.Combine(directory, @"dcomperm.exe");

      Process p = new Process();
      ProcessStartInfo psi = new ProcessStartInfo(dcomperm, args);
      psi.UseShellExecute = false;
      psi.CreateNoWindow = true;
      psi.RedirectStandardError = true;
      p.StartInfo = psi;
      // Waits for the helper to exit; one that fails stops the run with what it wrote to its error
      // stream.
      p.Start();
      string error = p.StandardError.ReadToEnd();
      p.WaitForExit();
      if(p.ExitCode != 0)
        throw new Exception("dcomperm " + args + " failed: " + error);
    }
  }
}
