/*
 * Exposes the COM server manager through the shared IufOPCSvrCustMgr interface and translates
 * between the shared model types and the raw COM signatures. The constructor creates the COM
 * object from the class ID chosen by Utils, and each later call goes through the single ufServer
 * reference. Notifications flow the other way: subscribing to an event hands the server a
 * WriteProcessor or AeCallback that wraps the delegate. The two flags record which of those
 * callbacks Dispose must unregister before it drops the reference.
 */
namespace ufOpcSvrCustWrapper {
    using System;
    using System.Collections.Generic;
    using ufOpcSvrCustShared;
    using System.Runtime.InteropServices;
    /// <summary>
    /// The unqualified IufOPCSvrCustMgr here is the shared interface from ufOpcSvrCustShared. The
    /// COM interface with the same name is written with its ufOPCSvrCust namespace.
    /// </summary>
    public class ufOPCSvrCustMgrWrapper: IDisposable, IufOPCSvrCustMgr {
        /// <summary>
        /// Runtime wrapper for the native manager, set in the constructor and cleared by Dispose.
        /// </summary>
        private ufOPCSvrCust.IufOPCSvrCustMgr ufServer;
        private bool aeCallbackSet = false; // Whether we have to reset callback in dispose
        /// <summary>
        /// Same as aeCallbackSet, for the write-request callback.
        /// </summary>
        private bool daCallbackSet = false;

        public ufOPCSvrCustMgrWrapper() {
            // GetTypeFromCLSID does not check registration, so a class that cannot be created
            // fails in CreateInstance.
            Type type = Type.GetTypeFromCLSID(Utils.GetCcmServerClsid());
            // The cast queries the COM object for the manager interface, so an object lacking it
            // fails here rather than on first use.
            ufServer = (ufOPCSvrCust.IufOPCSvrCustMgr)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Callbacks are unregistered before the reference is dropped, so the server stops calling
        /// into the managed WriteProcessor or AeCallback objects.
        /// </summary>
        public void Dispose() {
            if (daCallbackSet)
                ufServer.SetWriteRequest(null);

            if (aeCallbackSet)
                ufServer.SetAECallback(null);

            // The flags are cleared with the server reference, so a second Dispose does nothing;
            // any other call after Dispose throws NullReferenceException.
            daCallbackSet = aeCallbackSet = false;
            ufServer = null;
        }

        /// <summary>
        /// Holds at most one handler, because each add replaces the server's write callback with a
        /// new WriteProcessor. Any remove clears the callback, even one naming a different handler.
        /// Adding null also clears it and leaves daCallbackSet false.
        /// </summary>
        public event ItemWriteDelegate OnItemWrite {
            add {
                if (value != null)
                    ufServer.SetWriteRequest(new WriteProcessor(value));
                else
                    ufServer.SetWriteRequest(null);

                daCallbackSet = (value != null);
            }
            remove {
                ufServer.SetWriteRequest(null);
                daCallbackSet = false;
            }
        }

        /// <summary>
        /// Follows the same single-handler rule as OnItemWrite, applied to the acknowledgement
        /// callback through AeCallback.
        /// </summary>
        public event ConditionAckedDelegate OnConditionAcked {
            add {
                if (value != null)
                    ufServer.SetAECallback(new AeCallback(value));
                else
                    ufServer.SetAECallback(null);

                aeCallbackSet = (value != null);
            }
            remove {
                ufServer.SetAECallback(null);
                aeCallbackSet = false;
            }
        }

        /// <summary>
        /// Converts the enums to the integer widths the COM method takes. For example,
        /// VarEnum.VT_R8 goes across as 5, and quality goes across as its numeric enum value.
        /// </summary>
        public void AddItem(string itemId, VarEnum canonicalType, Object value, QualityEnum quality, 
                            bool readable, bool writeable, int scanRateMs, bool archive) {
            ufServer.AddItem(itemId, (Int16)canonicalType, value, (Int32)quality, readable, writeable, scanRateMs, archive);
        }

        public IEnumerable<OpcCondition> GetAllConditions() {
            string[] source, conditionName, definition, description, acknowledgerId, comment;
            uint[] category, severity;
            bool[] active, enabled, acked;
            UInt16[] quality;
            DateTime[] lastAckTime, lastActive, lastInactive;
            
            // The server fills one array per field. Attribute values are not part of this call, so
            // attrValues is not assigned on the returned conditions.
            ufServer.GetAllConditions(out source, out conditionName,out category, out active, out enabled, out acked, out definition, out severity, out description, out quality, out lastAckTime, out lastActive, out lastInactive, out acknowledgerId, out comment);

            List<OpcCondition> ret = new List<OpcCondition>();
            // The loop runs to source.Length, so every other array must be at least that long.
            // Empty arrays give an empty list.
            for (int i = 0; i < source.Length; i++) {
                ret.Add(new OpcCondition {
                    source = source[i],
                    conditionName = conditionName[i],
                    category = category[i],
                    active = active[i],
                    enabled = enabled[i],
                    acked = acked[i],
                    definition = definition[i],
                    severity = severity[i],
                    description = description[i],
                    quality = (QualityEnum)quality[i],
                    lastAckTime = lastAckTime[i],
                    lastActive = lastActive[i],
                    lastInactive = lastInactive[i],
                    acknowledgerId = acknowledgerId[i],
                    comment = comment[i]
                });
            }
            return ret;
        }

        public IEnumerable<string> GetAllItems() {
            List<string> ret = new List<string>();
            object items;
            ufServer.GetAllItems(out items);
            // Expects the VARIANT to hold an array of VARIANTs, which arrives as object[].
            // Convert.ToString turns a null element into an empty string.
            foreach (object o in (items as object[])) {
                ret.Add(Convert.ToString(o));
            }
            return ret;
        }

        /// <summary>
        /// Source and name are stored up front because the COM call returns only the other fields.
        /// Those fields are written straight into the condition. Quality goes through a local so it
        /// can be cast from 16 bits to QualityEnum.
        /// </summary>
        public OpcCondition GetCondition(string source, string conditionName) {
            UInt16 quality;
            object[] attrValues;
            OpcCondition condition = new OpcCondition { source = source, conditionName = conditionName };

            ufServer.GetCondition(source, conditionName, out condition.category, out condition.active, out condition.enabled,
                                  out condition.acked, out condition.definition, out condition.severity, out condition.description,
                                  out quality, out condition.lastAckTime, out condition.lastActive, out condition.lastInactive,
                                  out condition.acknowledgerId, out condition.comment, out attrValues);

            condition.quality = (QualityEnum)quality;
            condition.attrValues = attrValues;
            return condition;
        }

        /// <summary>
        /// Value and timestamp are read directly into the new item, and the integer quality is cast
        /// to QualityEnum afterwards.
        /// </summary>
        public OpcItem GetItem(string itemId) {
            int quality;
            OpcItem item = new OpcItem { itemId = itemId };

            ufServer.ReadValue(itemId, out item.value, out quality, out item.time);
            item.quality = (QualityEnum)quality;

            return item;
        }

        public void RemoveAllConditions() {
            ufServer.RemoveAllConditions();
        }

        public void RemoveAllItems() {
            ufServer.RemoveAllItems();
        }

        /// <summary>
        /// The server's bool result is passed through unchanged; RemoveItem below does the same.
        /// </summary>
        public bool RemoveCondition(string source, string conditionName) {
            return ufServer.RemoveCondition(source, conditionName);
        }

        public bool RemoveItem(string itemId) {
            return ufServer.RemoveItem(itemId);
        }

        public void SendEvent(string source, DateTime time, string message, int severity, int category) {
            // The shared interface has no event-type parameter, so 0 is always sent in that
            // position.
            ufServer.SendEvent(source, time, message, severity, category, 0);
        }

        /// <summary>
        /// Sends every field of the condition, including attrValues, together with ackRequired.
        /// Quality is narrowed to the 16-bit value the COM method takes.
        /// </summary>
        public bool SetCondition(OpcCondition condition, bool ackRequired) {
            return ufServer.SetCondition(condition.source, condition.conditionName, condition.category, condition.active,
                                         condition.enabled, condition.acked, condition.definition, condition.severity,
                                         condition.description, (UInt16)condition.quality, condition.lastAckTime,
                                         condition.lastActive, condition.lastInactive, condition.acknowledgerId, 
                                         condition.comment, ackRequired, condition.attrValues);
        }

        /// <summary>
        /// Sends only the active state and ack requirement through SetConditionActive; no other
        /// condition field is passed.
        /// </summary>
        public void SetCondition(string source, string conditionName, bool active, bool ackRequired) {
            ufServer.SetConditionActive(source, conditionName, active, ackRequired);
        }

        public void UpdateItem(string itemId, object value) {
            // Without a quality argument the value is published with good quality.
            ufServer.SetValue(itemId, value, (int)QualityEnum.OPC_QUALITY_GOOD);
        }

        /// <summary>
        /// Publishes with the caller's quality; no timestamp is passed.
        /// </summary>
        public void UpdateItem(string itemId, object value, QualityEnum quality) {
            ufServer.SetValue(itemId, value, (int)quality); 
        }


        /// <summary>
        /// Uses SetValueTime so the caller's timestamp travels with the value.
        /// </summary>
        public void UpdateItem(string itemId, object value, QualityEnum quality, DateTime time) {
            ufServer.SetValueTime(itemId, value, (int)quality, time); 
        }

        /// <summary>
        /// Zips the three parallel arrays into definitions, indexed by ids.Length, and turns each
        /// integer type into a VarEnum.
        /// </summary>
        public IEnumerable<OpcConditionAttributeDef> GetConditionAttributes(uint category) {
            uint[] ids;
            string[] descriptions;
            int[] types;
            ufServer.GetConditionAttributes(category, out ids, out descriptions, out types);
            List<OpcConditionAttributeDef> ret = new List<OpcConditionAttributeDef>();
            for (int i = 0; i < ids.Length; i++) {
                ret.Add(new OpcConditionAttributeDef { id = ids[i], description = descriptions[i], varType = (VarEnum)types[i] });
            }
            return ret;
        }

        /// <summary>
        /// Splits the definitions into three parallel arrays in enumeration order, so position i in
        /// each array describes the same attribute. An empty sequence sends three empty arrays.
        /// </summary>
        public void SetConditionAttributes(uint category, IEnumerable<OpcConditionAttributeDef> attributes) {
            List<uint> ids = new List<uint>();
            List<string> descs = new List<string>();
            List<int> types = new List<int>();

            foreach (OpcConditionAttributeDef attrDef in attributes) {
                ids.Add(attrDef.id);
                descs.Add(attrDef.description);
                types.Add((int)attrDef.varType);
            }
            ufServer.SetConditionAttributes(category, ids.ToArray(), descs.ToArray(), types.ToArray());
        }

        public OpcClientsState GetConnectedClients() {
            OpcClientsState state = new OpcClientsState();
            // The four counts are written straight into the fields of the new state object.
            ufServer.GetConnectedClients(out state.comDaClients, out state.comAeClients, out state.comHdaClients, out state.uaClients);
            return state;
        }

        public void ClearHdaHistory() {
            ufServer.ClearHdaHistory();
        }

        /// <summary>
        /// This and the remaining property and history-attribute methods pass their arguments
        /// through unchanged to the COM server.
        /// </summary>
        public void AddItemProperty(string itemId, uint propId, object propValue, string desc) {
            ufServer.AddItemProperty(itemId, propId, propValue, desc);
        }

        public void RemoveItemProperty(string itemId, uint propId) {
            ufServer.RemoveItemProperty(itemId, propId);
        }

        public void UpdateItemProperty(string itemId, uint propId, object propValue) {
            ufServer.UpdateItemProperty(itemId, propId, propValue);
        }


        public void AddItemHdaAttr(string itemId, uint attrId, object attrValue, string name, string desc) {
            ufServer.AddItemHdaAttr(itemId, attrId, attrValue, name, desc);
        }


        public void RemoveItemHdaAttr(string itemId, uint attrId) {
            ufServer.RemoveItemHdaAttr(itemId, attrId);
        }


        public void UpdateItemHdaAttr(string itemId, uint attrId, object attrValue) {
            ufServer.UpdateItemHdaAttr(itemId, attrId, attrValue);
        }
    }
}
