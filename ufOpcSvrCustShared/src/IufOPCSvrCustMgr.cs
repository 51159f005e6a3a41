/*
 * Declares the contract between custom code and a server. Items are keyed by a string id and carry
 * a value, quality and time. Conditions are keyed by a source and condition-name pair, and
 * per-item properties and attributes are keyed by uint ids. Requests go in through the methods,
 * while notifications come back through the two events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ufOpcSvrCustShared
{
    /// <summary>
    /// Handlers return an int, so with several subscribers a multicast invocation yields only the
    /// last handler's result.
    /// </summary>
    public delegate int ItemWriteDelegate(string itemId, object value);
    public delegate void ConditionAckedDelegate(string source, string conditionName, string acknowledgerId, string comment);

    public class OpcClientsState
    {
        public uint comDaClients;
        public uint comAeClients;
        public uint comHdaClients;
        public uint uaClients;
    }

    public interface IufOPCSvrCustMgr
    {
        event ItemWriteDelegate OnItemWrite;
        event ConditionAckedDelegate OnConditionAcked;

	    void AddItem(string itemId, VarEnum canonicalType, object value, QualityEnum quality, bool readable, bool writeable, int scanRateMs, bool archive);
        IEnumerable<OpcCondition> GetAllConditions();
        IEnumerable<string> GetAllItems();
        /// <summary>
        /// The pair (source, conditionName) identifies a condition here, in RemoveCondition and in
        /// the string-based SetCondition overload.
        /// </summary>
        OpcCondition GetCondition(string source, string conditionName);
        OpcItem GetItem(string itemId);
	    void RemoveAllConditions(); 
	    void RemoveAllItems();   
        bool RemoveCondition(string source, string conditionName);
        bool RemoveItem(string itemId);
        void SendEvent(string source, DateTime time, string message, int severity, int category);
        bool SetCondition(OpcCondition condition, bool ackRequired);
        void SetCondition(string source, string conditionName, bool active, bool ackRequired);
        /// <summary>
        /// The three overloads add a quality and then a timestamp, matching the fields of OpcItem.
        /// </summary>
        void UpdateItem(string itemId, object value);
        void UpdateItem(string itemId, object value, QualityEnum quality);
        void UpdateItem(string itemId, object value, QualityEnum quality, DateTime time);
        IEnumerable<OpcConditionAttributeDef> GetConditionAttributes(uint category);
        void SetConditionAttributes(uint category, IEnumerable<OpcConditionAttributeDef> attributes);
        OpcClientsState GetConnectedClients();
        void ClearHdaHistory();

        void AddItemProperty(string itemId, uint propId, object propValue, string desc);
        void RemoveItemProperty(string itemId, uint propId);
        void UpdateItemProperty(string itemId, uint propId, object propValue);

        void AddItemHdaAttr(string itemId, uint attrId, object attrValue, string name, string desc);
        void RemoveItemHdaAttr(string itemId, uint attrId);
        void UpdateItemHdaAttr(string itemId, uint attrId, object attrValue);
    }
}
