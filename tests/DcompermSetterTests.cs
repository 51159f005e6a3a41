using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class DcompermSetterTests : IDisposable
{
    /// <summary>
    /// Each of these names is expected twice in the log, once for access (-aa) and once for launch
    /// (-al).
    /// </summary>
    static readonly string[] Values = { "MachineAccessRestriction", "DefaultAccessPermission", "DefaultLaunchPermission", "MachineLaunchRestriction" };
    /// <summary>
    /// Every test gets a fresh folder with its own copies, so the log starts absent.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "dcompermSetter" + Guid.NewGuid().ToString("N"));
    readonly string log;

    public DcompermSetterTests()
    {
        Directory.CreateDirectory(dir);
        foreach (string file in new[] { "dcompermSetter.exe", "CPPBridge.dll", "dcomperm.exe", "GlobalOptions.xml" })
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));
        // Each call to the copied dcomperm.exe adds one tab-separated line to this log.
        log = Path.Combine(dir, "dcomperm.log");
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    string Run(string args, out int exitCode)
    {
        // The setter runs under mono from the test folder so it finds its copied files.
        ProcessStartInfo psi = new ProcessStartInfo("mono", "dcompermSetter.exe " + args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
        using (Process p = Process.Start(psi))
        {
            // Output is read to the end before WaitForExit, so a full pipe cannot block the child.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            exitCode = p.ExitCode;
            return output;
        }
    }

    string[] Calls()
    {
        // The lines are sorted because the order of calls is not part of the contract.
        return File.ReadAllLines(log).OrderBy(l => l).ToArray();
    }

    static string[] Expected(string[] values, string action)
    {
        return values.SelectMany(v => new[] { "-aa\t" + v + "\t" + action, "-al\t" + v + "\t" + action }).OrderBy(l => l).ToArray();
    }

    [Theory]
    [InlineData("", "set\tEveryone\tpermit")]
    [InlineData("REVOKE", "remove\tEveryone")]
    public void GrantAndRevokeChangeEveryoneForTheFourConfiguredValues(string args, string action)
    {
        int exitCode;
        Run(args, out exitCode);
        // A completed run exits with 1. A missing options file exits with 0.
        Assert.Equal(1, exitCode);
        Assert.Equal(Expected(Values, action), Calls());
    }

    [Fact]
    public void AMissingOptionsFileIsReportedAndStartsNothing()
    {
        File.Delete(Path.Combine(dir, "GlobalOptions.xml"));
        int exitCode;
        string output = Run("", out exitCode);
        Assert.Equal(0, exitCode);
        Assert.Contains("FileNotFoundException", output);
        Assert.False(File.Exists(log));
    }

    [Fact]
    public void AQuoteIsDroppedAndATrailingBackslashArrivesIntact()
    {
        string options = Path.Combine(dir, "GlobalOptions.xml");
        // The file gets Ole &quot;Default\ as the value. The quote is expected to vanish and the
        // trailing backslash to reach dcomperm unchanged.
        File.WriteAllText(options, File.ReadAllText(options).Replace("\"DefaultAccessPermission\"", "\"Ole &quot;Default\\\""));
        int exitCode;
        Run("", out exitCode);
        Assert.Equal(Expected(Values.Select(v => v == "DefaultAccessPermission" ? "Ole Default\\" : v).ToArray(), "set\tEveryone\tpermit"), Calls());
    }
}
