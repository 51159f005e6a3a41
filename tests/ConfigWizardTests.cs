using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ConfigWizard;
using Xunit;

public class ConfigWizardTests : IDisposable
{
    readonly CfrmCCM frm = new CfrmCCM();

    public ConfigWizardTests()
    {
        frm.Show();
    }

    public void Dispose()
    {
        frm.Dispose();
    }

    T Get<T>(string name) where T : Control
    {
        return (T)frm.Controls.Find(name, true).Single();
    }

    /// <summary>
    /// PerformClick checks the radio button as a user click would, so the form's reactions to the
    /// choice run.
    /// </summary>
    void Check(params string[] radioButtons)
    {
        foreach (string name in radioButtons)
            Get<RadioButton>(name).PerformClick();
    }

    string Enabled(params string[] names)
    {
        // Each button gives one character: "x" checked, "o" enabled but unchecked, "-" disabled.
        // So "oox-" means two selectable, the third chosen and the last disabled.
        return string.Concat(names.Select(n => Get<RadioButton>(n).Checked ? "x" : Get<RadioButton>(n).Enabled ? "o" : "-"));
    }

    /// <summary>
    /// The proposal carries the local time to the minute.
    /// </summary>
    static string ProposedName(DateTime before)
    {
        return "CCM_" + before.ToString("yyyyMMdd-HHmm");
    }

    List<string> Generate(string name)
    {
        Get<TextBox>("edProjName").Text = name;
        // The click runs inside MessageBoxes.Close, so the result lists the caption of every
        // message box shown, error boxes included.
        return MessageBoxes.Close(() => Get<Button>("btnOpenProject").PerformClick());
    }

    [Fact]
    public void StartShowsTheProposedExeProjectAndCloseEndsTheProgram()
    {
        DateTime before = DateTime.Now;
        List<string> seen = new List<string>();
        // Main is static and non-public, so it is reached by reflection. It blocks in the message
        // loop until the wizard closes, so otherForm records the shown wizard and presses Next to
        // end it.
        Assert.Empty(MessageBoxes.Close(() => typeof(CProgram).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null), last =>
        {
            if (!(last is CfrmCCM))
                return;
            seen.Add(string.Join("|", last.Controls.Find("edProjName", true)[0].Text, last.Controls.Find("edProjPath", true)[0].Text, last.Icon.Size, ((PictureBox)last.Controls.Find("pictureBox1", true)[0]).Image.Size,
                     string.Concat(new[] { "rbEXE", "rbVB", "rbVS2010Exp" }.Select(n => ((RadioButton)last.Controls.Find(n, true)[0]).Checked ? "x" : "-"))));
            ((Button)last.Controls.Find("btnNext", true)[0]).PerformClick();
        }));
        string name = seen.Single().Split('|')[0];
        // The name is taken at start-up and a minute may turn during the test, so either minute is
        // accepted.
        Assert.Contains(name, new[] { ProposedName(before), ProposedName(DateTime.Now) });
        // The expected defaults are a folder under the startup path, a 16x16 icon, a 40x40
        // picture, and EXE, VB and VS2010 Express checked.
        Assert.Equal(string.Join("|", name, Path.Combine(Application.StartupPath, name), "{Width=16, Height=16}", "{Width=40, Height=40}", "xxx"), seen.Single());
    }

    [Fact]
    public void TheChoicesFollowTheTypeAndLanguageAndEachProposesAName()
    {
        string[] languages = { "rbCPP", "rbVB", "rbCSharp" }, tools = { "rbVS6", "rbVS2003", "rbVS2005", "rbVS2010Exp" };
        Get<TextBox>("edProjName").Text = "Mine";
        Check("rbDLL");
        Assert.Equal("x--", Enabled(languages));
        // DLL allows only C++ and picks VS2005, leaving VS6 and VS2003 selectable and VS2010
        // Express disabled.
        Assert.Equal("oox-", Enabled(tools));
        // Each change of choice replaces a typed name with a fresh proposal.
        Assert.StartsWith("CCM_", Get<TextBox>("edProjName").Text);

        Get<TextBox>("edProjName").Text = "Mine";
        Check("rbVS6");
        Assert.Equal("xoo-", Enabled(tools));
        Assert.StartsWith("CCM_", Get<TextBox>("edProjName").Text);

        Check("rbEXE");
        Assert.Equal("oxo", Enabled(languages));
        // EXE fixes the tool to VS2010 Express and selects VB.
        Assert.Equal("---x", Enabled(tools));
        Get<TextBox>("edProjName").Text = "Mine";
        Check("rbCSharp");
        Assert.Equal("oox", Enabled(languages));
        Assert.Equal("---x", Enabled(tools));
        Assert.StartsWith("CCM_", Get<TextBox>("edProjName").Text);
    }

    [Theory]
    [InlineData("rbEXE rbVB", "CCM.vbproj")]
    [InlineData("rbEXE rbCSharp", "CCM.csproj")]
    [InlineData("rbEXE rbCPP", "CCM.vcxproj")]
    [InlineData("rbDLL rbVS6", "CufCCM.cpp VC6_DLL.dsp VC6_DLL.dsw")]
    [InlineData("rbDLL rbVS2003", "CufCCM.cpp DLLSample.vcproj")]
    [InlineData("rbDLL rbVS2005", "CufCCM.cpp DLLSample.vcproj")]
    public void GenerateCopiesTheTemplateAndWritesTheAddressSpace(string choice, string files)
    {
        // Spaces become underscores, so "rbEXE rbVB" gives the folder "Test_rbEXE_rbVB".
        string name = "Test_" + choice.Replace(' ', '_');
        string dir = Path.Combine(Application.StartupPath, name);
        Check(choice.Split(' '));
        try
        {
            // A failed generation shows a box captioned "Exception...".
            Assert.DoesNotContain("Exception...", Generate(name));
            // The sort is ordinal, so the expected names are listed in byte order.
            Assert.Equal(files.Split(' '), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            if (choice.StartsWith("rbDLL"))
            {
                XmlDocument addressSpace = new XmlDocument();
                addressSpace.Load(Path.Combine(Application.StartupPath, "DefaultAddressSpace.xml"));
                string cpp = File.ReadAllText(Path.Combine(dir, "CufCCM.cpp"));
                // Every element of the default address space must appear as an initializer built
                // from its ID and Type attributes.
                foreach (XmlElement item in addressSpace.DocumentElement.ChildNodes.OfType<XmlElement>())
                    Assert.Contains("{ L\"" + item.GetAttribute("ID") + "\", " + item.GetAttribute("Type") + ", ", cpp);
            }
        }
        finally
        {
            // The folder is deleted even when an assertion fails. Otherwise a later run with the
            // same name would find it already there.
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void AnEmptyNameIsRefusedAndCancelOnAnExistingFolderGeneratesNothing()
    {
        int folders = Directory.GetDirectories(Application.StartupPath).Length;
        // A whitespace-only name is refused with a "Generate" box and creates no folder.
        Assert.Equal(new[] { "Generate" }, Generate("  "));
        Assert.Equal(folders, Directory.GetDirectories(Application.StartupPath).Length);

        string dir = Path.Combine(Application.StartupPath, "Test_Exists");
        Directory.CreateDirectory(dir);
        try
        {
            // For an existing folder the question box is closed as Cancel, so nothing is written
            // into it.
            Assert.Equal(new[] { "Generate" }, Generate("Test_Exists"));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
