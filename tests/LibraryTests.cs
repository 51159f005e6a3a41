using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Stubs;
using ufOpcSvrCustShared;
using ufOpcSvrCustWrapper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test has its own stub server and wrapper.
    /// </summary>
    readonly OpcServer server = new OpcServer();
    readonly ufOPCSvrCustMgrWrapper api;
    /// <summary>
    /// A fixed time makes round-trip comparisons exact.
    /// </summary>
    readonly DateTime time = new DateTime(2026, 1, 2, 3, 4, 5);

    public LibraryTests()
    {
        api = server.CreateWrapper();
    }

    [Fact]
    public void ItemsAreAddedUpdatedReadAndRemoved()
    {
        api.AddItem("a", VarEnum.VT_I4, 1, QualityEnum.OPC_QUALITY_BAD, true, false, 100, false);
        api.AddItem("b", VarEnum.VT_BSTR, "x", QualityEnum.OPC_QUALITY_GOOD, true, true, 0, false);
        // Items come back in the order they were added.
        Assert.Equal(new[] { "a", "b" }, api.GetAllItems());
        Assert.Equal(QualityEnum.OPC_QUALITY_BAD, api.GetItem("a").quality);

        api.UpdateItem("a", 2);
        Assert.Equal(2, api.GetItem("a").value);
        // UpdateItem without a quality resets the quality to good.
        Assert.Equal(QualityEnum.OPC_QUALITY_GOOD, api.GetItem("a").quality);
        api.UpdateItem("a", 3, QualityEnum.OPC_QUALITY_COMM_FAILURE);
        Assert.Equal(QualityEnum.OPC_QUALITY_COMM_FAILURE, api.GetItem("a").quality);
        api.UpdateItem("a", 4, QualityEnum.OPC_QUALITY_LOCAL_OVERRIDE, time);
        OpcItem item = api.GetItem("a");
        Assert.Equal(new object[] { "a", 4, QualityEnum.OPC_QUALITY_LOCAL_OVERRIDE, time }, new object[] { item.itemId, item.value, item.quality, item.time });

        Assert.True(api.RemoveItem("a"));
        // An unknown id gives false from RemoveItem, but GetItem and UpdateItem throw
        // ArgumentException for it.
        Assert.False(api.RemoveItem("a"));
        Assert.Throws<ArgumentException>(() => api.GetItem("a"));
        Assert.Throws<ArgumentException>(() => api.UpdateItem("a", 5));
        api.RemoveAllItems();
        Assert.Empty(api.GetAllItems());
    }

    [Fact]
    public void ClientWritesReachTheSingleHandlerAndReturnItsResult()
    {
        api.AddItem("w", VarEnum.VT_I4, 0, QualityEnum.OPC_QUALITY_GOOD, true, true, 0, false);
        string written = null;
        api.OnItemWrite += (id, value) => { written = id + "=" + value; return 7; };
        Assert.Equal(7, server.ClientWrite("w", 5));
        Assert.Equal("w=5", written);

        // The second add replaces the first handler, so the first no longer sees writes.
        api.OnItemWrite += (id, value) => 9;
        Assert.Equal(9, server.ClientWrite("w", 6));
        Assert.Equal("w=5", written);

        // Remove clears the handler whichever delegate is passed. With no handler set, ClientWrite
        // returns 0.
        api.OnItemWrite -= (id, value) => 1;
        Assert.Equal(0, server.ClientWrite("w", 6));
    }

    [Fact]
    public void ConditionsAreSetReadAcknowledgedAndRemoved()
    {
        OpcCondition high = new OpcCondition { source = "Tank", conditionName = "High", category = 3, active = true, enabled = true, definition = "Level > 90",
                                               severity = 500, description = "High level", quality = QualityEnum.OPC_QUALITY_GOOD, lastActive = time, attrValues = new object[] { 95.5, "m" } };
        Assert.True(api.SetCondition(high, true));
        // A condition with only source and name is accepted, and its other fields keep their
        // defaults.
        api.SetCondition(new OpcCondition { source = "Tank", conditionName = "Low" }, false);
        OpcCondition got = api.GetCondition("Tank", "High");
        // Category and severity come back as uint, hence 3u and 500u. The condition is not acked
        // after being set.
        Assert.Equal(new object[] { 3u, true, true, false, "Level > 90", 500u, "High level", QualityEnum.OPC_QUALITY_GOOD, time, 95.5, "m" },
                     new object[] { got.category, got.active, got.enabled, got.acked, got.definition, got.severity, got.description, got.quality, got.lastActive, got.attrValues[0], got.attrValues[1] });

        // Deactivating with ackRequired leaves acked false.
        api.SetCondition("Tank", "High", false, true);
        got = api.GetCondition("Tank", "High");
        Assert.False(got.active);
        Assert.False(got.acked);

        string[] acked = null;
        api.OnConditionAcked += (source, conditionName, acknowledgerId, comment) => acked = new[] { source, conditionName, acknowledgerId, comment };
        server.ClientAcknowledge("Tank", "High", "operator", "seen");
        Assert.Equal(new[] { "Tank", "High", "operator", "seen" }, acked);
        // Acknowledging stores the acknowledger and comment. The list keeps the order of setting
        // and carries no attrValues.
        Assert.Equal(new[] { "Tank/High/True/operator/seen/High level", "Tank/Low/False///" },
                     api.GetAllConditions().Select(c => string.Join("/", c.source, c.conditionName, c.acked, c.acknowledgerId, c.comment, c.description)));

        Assert.True(api.RemoveCondition("Tank", "Low"));
        Assert.False(api.RemoveCondition("Tank", "Low"));
        api.RemoveAllConditions();
        Assert.Empty(api.GetAllConditions());
    }

    [Fact]
    public void EventsAttributesClientsAndHistory()
    {
        api.SendEvent("Tank", time, "Filled", 100, 2);
        // The wrapper always sends event type 0, the last field.
        Assert.Equal(new object[] { "Tank", time, "Filled", 100, 2, 0 }, server.Events.Single());

        api.SetConditionAttributes(3, new[] { new OpcConditionAttributeDef { id = 1, description = "Level", varType = VarEnum.VT_R8 },
                                              new OpcConditionAttributeDef { id = 2, description = "Unit", varType = VarEnum.VT_BSTR } });
        Assert.Equal(new object[] { 1u, "Level", VarEnum.VT_R8, 2u, "Unit", VarEnum.VT_BSTR },
                     api.GetConditionAttributes(3).SelectMany(d => new object[] { d.id, d.description, d.varType }));
        // A category without definitions yields an empty list rather than an error.
        Assert.Empty(api.GetConditionAttributes(4));

        server.Clients.comDaClients = 2;
        server.Clients.uaClients = 1;
        OpcClientsState clients = api.GetConnectedClients();
        // The counts come in the order DA, AE, HDA, UA, and unset ones are 0.
        Assert.Equal(new uint[] { 2, 0, 0, 1 }, new[] { clients.comDaClients, clients.comAeClients, clients.comHdaClients, clients.uaClients });

        // The archive flag is true, so the initial value and each update are kept in history.
        api.AddItem("h", VarEnum.VT_R8, 1.0, QualityEnum.OPC_QUALITY_GOOD, true, false, 0, true);
        api.UpdateItem("h", 2.0);
        Assert.Equal(new object[] { 1.0, 2.0 }, server.Items["h"].history.Select(h => h.value));
        api.ClearHdaHistory();
        Assert.Empty(server.Items["h"].history);
    }

    [Fact]
    public void ItemPropertiesAndHdaAttributes()
    {
        api.AddItem("p", VarEnum.VT_R8, 1.0, QualityEnum.OPC_QUALITY_GOOD, true, false, 0, true);
        api.AddItemProperty("p", 102, 100.0, "High EU");
        api.UpdateItemProperty("p", 102, 120.0);
        // An update changes only the value and keeps the description.
        Assert.Equal(new object[] { 120.0, "High EU" }, server.Items["p"].properties[102]);
        api.RemoveItemProperty("p", 102);
        Assert.Empty(server.Items["p"].properties);

        api.AddItemHdaAttr("p", 13, 1.5, "Max", "Maximum");
        api.UpdateItemHdaAttr("p", 13, 2.5);
        Assert.Equal(new object[] { 2.5, "Max", "Maximum" }, server.Items["p"].hdaAttrs[13]);
        api.RemoveItemHdaAttr("p", 13);
        Assert.Empty(server.Items["p"].hdaAttrs);
    }

    [Fact]
    public void DisposeClearsTheCallbacksThatWereSet()
    {
        api.AddItem("w", VarEnum.VT_I4, 0, QualityEnum.OPC_QUALITY_GOOD, true, true, 0, false);
        api.SetCondition(new OpcCondition { source = "Tank", conditionName = "High" }, true);
        bool acked = false;
        api.OnItemWrite += (id, value) => 5;
        api.OnConditionAcked += (source, conditionName, acknowledgerId, comment) => acked = true;
        api.Dispose();
        // Dispose unregistered both callbacks, so the write gets 0 and the acknowledgement reaches
        // no handler.
        Assert.Equal(0, server.ClientWrite("w", 1));
        server.ClientAcknowledge("Tank", "High", "operator", "");
        Assert.False(acked);
    }

    [Fact]
    public void ServerClassIdIsTheDefaultOrTheOneInTheIniFile()
    {
        // Utils is not public, so it is reached by reflection through the wrapper's assembly.
        MethodInfo getClsid = typeof(ufOPCSvrCustMgrWrapper).Assembly.GetType("ufOpcSvrCustWrapper.Utils").GetMethod("GetCcmServerClsid");
        // The file is looked up next to the wrapper assembly.
        string ini = Path.Combine(Path.GetDirectoryName(typeof(ufOPCSvrCustMgrWrapper).Assembly.Location), "ufOPCSvrCust.ini.xml");
        Guid defaultClsid = new Guid("B86CF547-469B-4f08-B65A-B9BAF9111E53");
        Assert.Equal(defaultClsid, getClsid.Invoke(null, null));
        try
        {
            File.WriteAllText(ini, "<ufOPCSvrCust CcmServer_CLSID=\"{0C6A5B1E-2F3D-4A5B-9C7D-1E2F3A4B5C6D}\"/>");
            Assert.Equal(new Guid("0C6A5B1E-2F3D-4A5B-9C7D-1E2F3A4B5C6D"), getClsid.Invoke(null, null));
            File.WriteAllText(ini, "<ufOPCSvrCust CcmServer_CLSID=\"not a guid\"/>");
            // An unparsable id falls back to the default rather than throwing.
            Assert.Equal(defaultClsid, getClsid.Invoke(null, null));
        }
        finally
        {
            // The file is deleted in finally so other tests see the default id.
            File.Delete(ini);
        }
    }
}
