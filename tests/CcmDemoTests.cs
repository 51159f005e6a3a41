using System;
using System.Linq;
using System.Windows.Forms;
using CCM_Demo;
using Stubs;
using Xunit;

public class CcmDemoTests : IDisposable
{
    readonly OpcServer server = new OpcServer();
    readonly ccmDemo frm;

    public CcmDemoTests()
    {
        // The form gets a wrapper over the stub server, so items added through the UI can be
        // checked directly in server.Items.
        frm = new ccmDemo(server.CreateWrapper());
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

    void Click(string button, string itemId, string value)
    {
        Get<TextBox>("edItemId").Text = itemId;
        Get<TextBox>("edValue").Text = value;
        Get<Button>(button).PerformClick();
    }

    string[] Rows()
    {
        return Get<ListView>("lvItems").Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text + " " + i.SubItems[2].Text).ToArray();
    }

    [Fact]
    public void AddUpdateAndRemoveReachTheServer()
    {
        // The id is padded with spaces. The form trims it, so the item is stored under
        // "Tank.Level".
        Click("btnAdd", " Tank.Level ", "12.5");
        OpcServer.Item item = server.Items["Tank.Level"];
        // The value stays a string, typed VT_BSTR (8), with quality 0xC0, which the list shows as
        // OPC_QUALITY_GOOD.
        Assert.Equal(new object[] { "12.5", (short)8, 0xC0, true, true }, new object[] { item.value, item.canonicalType, item.quality, item.readable, item.writeable });
        Assert.Equal(new[] { "Tank.Level=12.5 OPC_QUALITY_GOOD" }, Rows());

        Click("btnUpdate", "Tank.Level", "13");
        Assert.Equal("13", server.Items["Tank.Level"].value);
        Assert.Equal(new[] { "Tank.Level=13 OPC_QUALITY_GOOD" }, Rows());

        Click("btnRemove", "Tank.Level", "");
        Assert.Empty(server.Items);
        Assert.Empty(Rows());
        // Removing an item that is already gone shows a message box captioned "Remove" instead of
        // throwing.
        Assert.Equal(new[] { "Remove" }, MessageBoxes.Close(() => Click("btnRemove", "Tank.Level", "")));
    }

    [Fact]
    public void AClientWriteIsLoggedPublishedAndAccepted()
    {
        Click("btnAdd", "Tank.Level", "12.5");
        // ClientWrite returns the handler's result. The form answers 0 and stores the written
        // double, so the row shows 80.
        Assert.Equal(0, server.ClientWrite("Tank.Level", 80.0));
        Assert.Equal(80.0, server.Items["Tank.Level"].value);
        Assert.Equal(new[] { "Tank.Level=80 OPC_QUALITY_GOOD" }, Rows());
        Assert.EndsWith("Tank.Level = 80", (string)Get<ListBox>("lbWrites").Items.Cast<object>().Single());
    }

    [Fact]
    public void AnEmptyItemIdChangesNothing()
    {
        // A whitespace-only id is refused with an "Add" message box, and neither the server nor
        // the list changes.
        Assert.Equal(new[] { "Add" }, MessageBoxes.Close(() => Click("btnAdd", "  ", "1")));
        Assert.Empty(server.Items);
        Assert.Empty(Rows());
    }
}
