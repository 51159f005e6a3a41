// Stand-in for the OPC server's COM object: the class that ufOPCSvrCustMgrWrapper creates from the
// class id of Utils.GetCcmServerClsid. There is no COM here, so this proxy serves the wrapper's own
// interface ufOPCSvrCust.IufOPCSvrCustMgr, keeps the server's state in memory, and plays the OPC
// clients' part (ClientWrite, ClientAcknowledge).
namespace Stubs
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;
    using System.Runtime.Serialization;
    using ufOpcSvrCustShared;
    using ufOpcSvrCustWrapper;

    public class OpcServer : RealProxy
    {
        public class Item
        {
            public short canonicalType;
            public object value;
            public int quality;
            public DateTime time;
            public bool readable, writeable, archive;
            public int scanRate;
            public Dictionary<uint, object[]> properties = new Dictionary<uint, object[]>(); // value, desc
            public Dictionary<uint, object[]> hdaAttrs = new Dictionary<uint, object[]>();   // value, name, desc
            public List<OpcItem> history = new List<OpcItem>();
        }

        public readonly Dictionary<string, Item> Items = new Dictionary<string, Item>();
        public readonly Dictionary<string, OpcCondition> Conditions = new Dictionary<string, OpcCondition>();
        public readonly Dictionary<uint, object[]> ConditionAttributes = new Dictionary<uint, object[]>(); // ids, descs, types
        public readonly List<object[]> Events = new List<object[]>();
        public readonly OpcClientsState Clients = new OpcClientsState();
        private object writeRequest, aeCallback;

        public OpcServer() : base(typeof(ufOPCSvrCustMgrWrapper).Assembly.GetType("ufOPCSvrCust.IufOPCSvrCustMgr")) { }

        /// <summary>
        /// Takes the place of COM activation in the wrapper's constructor; the rest of the wrapper
        /// runs as written.
        /// </summary>
        public ufOPCSvrCustMgrWrapper CreateWrapper()
        {
            object wrapper = FormatterServices.GetUninitializedObject(typeof(ufOPCSvrCustMgrWrapper));
            typeof(ufOPCSvrCustMgrWrapper).GetField("ufServer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, GetTransparentProxy());
            return (ufOPCSvrCustMgrWrapper)wrapper;
        }

        /// <summary>
        /// An OPC client writes an item: the held write handler gets it, and its result is the write's.
        /// </summary>
        public int ClientWrite(string itemId, object value)
        {
            Find(itemId);
            object[] args = { itemId, value, 0 };
            if (writeRequest != null)
                writeRequest.GetType().GetMethod("OnWriteRequest").Invoke(writeRequest, args);
            return (int)args[2];
        }

        /// <summary>
        /// An OPC client acknowledges a condition; the held alarm callback is told.
        /// </summary>
        public void ClientAcknowledge(string source, string conditionName, string acknowledgerId, string comment)
        {
            OpcCondition c = FindCondition(source, conditionName);
            c.acked = true;
            c.acknowledgerId = acknowledgerId;
            c.comment = comment;
            c.lastAckTime = DateTime.Now;
            if (aeCallback != null)
                aeCallback.GetType().GetMethod("OnConditionAcked").Invoke(aeCallback, new object[] { acknowledgerId, comment, source, conditionName, c.lastActive });
        }

        private Item Find(object itemId)
        {
            Item item;
            if (!Items.TryGetValue((string)itemId, out item))
                throw new ArgumentException("Unknown item: " + itemId);
            return item;
        }

        private static string Key(object source, object conditionName)
        {
            return source + "\0" + conditionName;
        }

        private OpcCondition FindCondition(object source, object conditionName)
        {
            OpcCondition c;
            if (!Conditions.TryGetValue(Key(source, conditionName), out c))
                throw new ArgumentException("Unknown condition: " + source + " " + conditionName);
            return c;
        }

        private static object[] Entry(Dictionary<uint, object[]> entries, object id)
        {
            object[] entry;
            if (!entries.TryGetValue((uint)id, out entry))
                throw new ArgumentException("Unknown id: " + id);
            return entry;
        }

        private static void Set(Item item, object value, object quality, object time)
        {
            item.value = value;
            item.quality = (int)quality;
            item.time = (DateTime)time;
            if (item.archive)
                item.history.Add(new OpcItem { value = value, quality = (QualityEnum)item.quality, time = item.time });
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object[] a = call.Args;
            object ret = null;
            try
            {
                switch (call.MethodName)
                {
                    case "SetValueTime": Set(Find(a[0]), a[1], a[2], a[3]); break;
                    case "SetValue": Set(Find(a[0]), a[1], a[2], DateTime.Now); break;
                    case "SetWriteRequest": writeRequest = a[0]; break;
                    case "SetAECallback": aeCallback = a[0]; break;
                    case "SendEvent": Events.Add((object[])a.Clone()); break;
                    case "ReadValue":
                        {
                            Item item = Find(a[0]);
                            a[1] = item.value;
                            a[2] = item.quality;
                            a[3] = item.time;
                            break;
                        }
                    case "AddItem":
                        {
                            Item item = new Item { canonicalType = (short)a[1], readable = (bool)a[4], writeable = (bool)a[5], scanRate = (int)a[6], archive = (bool)a[7] };
                            Set(item, a[2], a[3], DateTime.Now);
                            Items[(string)a[0]] = item;
                            break;
                        }
                    case "RemoveItem": ret = Items.Remove((string)a[0]); break;
                    case "RemoveAllItems": Items.Clear(); break;
                    case "GetAllItems": a[0] = new ArrayList(Items.Keys).ToArray(); break;
                    case "SetCondition":
                        Conditions[Key(a[0], a[1])] = new OpcCondition
                        {
                            source = (string)a[0], conditionName = (string)a[1], category = (uint)a[2], active = (bool)a[3],
                            enabled = (bool)a[4], acked = (bool)a[5], definition = (string)a[6], severity = (uint)a[7],
                            description = (string)a[8], quality = (QualityEnum)(ushort)a[9], lastAckTime = (DateTime)a[10],
                            lastActive = (DateTime)a[11], lastInactive = (DateTime)a[12], acknowledgerId = (string)a[13],
                            comment = (string)a[14], attrValues = (object[])a[16]
                        };
                        ret = true;
                        break;
                    case "SetConditionActive":
                        {
                            OpcCondition c = FindCondition(a[0], a[1]);
                            c.active = (bool)a[2];
                            if (c.active)
                                c.lastActive = DateTime.Now;
                            else
                                c.lastInactive = DateTime.Now;
                            if ((bool)a[3])
                                c.acked = false;
                            break;
                        }
                    case "GetCondition":
                        {
                            OpcCondition c = FindCondition(a[0], a[1]);
                            object[] fields = { c.category, c.active, c.enabled, c.acked, c.definition, c.severity, c.description, (ushort)c.quality,
                                                c.lastAckTime, c.lastActive, c.lastInactive, c.acknowledgerId, c.comment, c.attrValues };
                            fields.CopyTo(a, 2);
                            break;
                        }
                    case "GetAllConditions":
                        {
                            List<OpcCondition> all = new List<OpcCondition>(Conditions.Values);
                            a[0] = all.ConvertAll(c => c.source).ToArray();
                            a[1] = all.ConvertAll(c => c.conditionName).ToArray();
                            a[2] = all.ConvertAll(c => c.category).ToArray();
                            a[3] = all.ConvertAll(c => c.active).ToArray();
                            a[4] = all.ConvertAll(c => c.enabled).ToArray();
                            a[5] = all.ConvertAll(c => c.acked).ToArray();
                            a[6] = all.ConvertAll(c => c.definition).ToArray();
                            a[7] = all.ConvertAll(c => c.severity).ToArray();
                            a[8] = all.ConvertAll(c => c.description).ToArray();
                            a[9] = all.ConvertAll(c => (ushort)c.quality).ToArray();
                            a[10] = all.ConvertAll(c => c.lastAckTime).ToArray();
                            a[11] = all.ConvertAll(c => c.lastActive).ToArray();
                            a[12] = all.ConvertAll(c => c.lastInactive).ToArray();
                            a[13] = all.ConvertAll(c => c.acknowledgerId).ToArray();
                            a[14] = all.ConvertAll(c => c.comment).ToArray();
                            break;
                        }
                    case "RemoveCondition": ret = Conditions.Remove(Key(a[0], a[1])); break;
                    case "RemoveAllConditions": Conditions.Clear(); break;
                    case "SetConditionAttributes": ConditionAttributes[(uint)a[0]] = new object[] { a[1], a[2], a[3] }; break;
                    case "GetConditionAttributes":
                        {
                            object[] defs;
                            if (!ConditionAttributes.TryGetValue((uint)a[0], out defs))
                                defs = new object[] { new uint[0], new string[0], new int[0] };
                            defs.CopyTo(a, 1);
                            break;
                        }
                    case "GetConnectedClients":
                        a[0] = Clients.comDaClients;
                        a[1] = Clients.comAeClients;
                        a[2] = Clients.comHdaClients;
                        a[3] = Clients.uaClients;
                        break;
                    case "ClearHdaHistory":
                        foreach (Item item in Items.Values)
                            item.history.Clear();
                        break;
                    case "AddItemProperty": Find(a[0]).properties[(uint)a[1]] = new object[] { a[2], a[3] }; break;
                    case "UpdateItemProperty": Entry(Find(a[0]).properties, a[1])[0] = a[2]; break;
                    case "RemoveItemProperty": Find(a[0]).properties.Remove((uint)a[1]); break;
                    case "AddItemHdaAttr": Find(a[0]).hdaAttrs[(uint)a[1]] = new object[] { a[2], a[3], a[4] }; break;
                    case "UpdateItemHdaAttr": Entry(Find(a[0]).hdaAttrs, a[1])[0] = a[2]; break;
                    case "RemoveItemHdaAttr": Find(a[0]).hdaAttrs.Remove((uint)a[1]); break;
                    default: throw new NotSupportedException(call.MethodName);
                }
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
            return new ReturnMessage(ret, a, a.Length, call.LogicalCallContext, call);
        }
    }
}
