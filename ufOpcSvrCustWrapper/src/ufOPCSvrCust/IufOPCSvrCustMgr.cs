/*
 * Declares the COM interface of the native server manager that the wrapper class drives. It covers
 * item values and properties, conditions, events and condition attributes, and history attributes.
 * Values travel as VARIANTs, text as BSTRs or wide strings, times as COM DATEs and collections as
 * SAFEARRAYs. SetWriteRequest and SetAECallback hand the server the two callback interfaces it
 * later calls back into. Parameter types and marshaling attributes must match the native
 * signatures exactly.
 */
namespace ufOPCSvrCust
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// No InterfaceType is given, so the runtime treats this as a dual interface. Managed calls use
    /// vtable slots taken from member order, so members must not be reordered, inserted or removed.
    /// The DispIds must stay as they are for late-bound callers.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("164E4AE6-B7CB-48BD-80BF-FA0A958D21A2")]
    public interface IufOPCSvrCustMgr
    {
        /// <summary>
        /// Like SetValue, but with an explicit timestamp; DateTime crosses as a COM DATE.
        /// </summary>
        [DispId(1)]
        void SetValueTime([In, MarshalAs(UnmanagedType.BStr)] string bstrItemID, [In, MarshalAs(UnmanagedType.Struct)] object vValue, [In] int wQuality, [In] DateTime time);
        /// <summary>
        /// Parameters marked UnmanagedType.Struct on object cross as VARIANTs, so the value keeps
        /// its runtime type.
        /// </summary>
        [DispId(2)]
        void SetValue([In, MarshalAs(UnmanagedType.BStr)] string bstrItemID, [In, MarshalAs(UnmanagedType.Struct)] object vValue, [In] int wQuality);
        /// <summary>
        /// The wrapper passes a WriteProcessor here to register and null to unregister.
        /// </summary>
        [DispId(3)]
        void SetWriteRequest([In, MarshalAs(UnmanagedType.Interface)] IufWriteRequest pWriteRequest);
        [DispId(4)]
        void SendEvent([In, MarshalAs(UnmanagedType.BStr)] string bstrSource, [In] DateTime dTime, [In, MarshalAs(UnmanagedType.BStr)] string bstrMessage, [In] int ulSeverity, [In] int ulCategory, [In] int ulEventType);
        /// <summary>
        /// Returns the current value, quality and timestamp of one item through out parameters.
        /// </summary>
        [DispId(5)]
        void ReadValue([In, MarshalAs(UnmanagedType.BStr)] string szItemID, [MarshalAs(UnmanagedType.Struct)] out object pvValue, out int pwQuality, out DateTime pdTime);
        [DispId(6)]
        void RemoveAllItems();
        /// <summary>
        /// vtCanonicalType is a VARTYPE code carried in a short, and quality travels as an int.
        /// </summary>
        [DispId(7)]
        void AddItem([In, MarshalAs(UnmanagedType.BStr)] string szItemID, [In] short vtCanonicalType, [In, MarshalAs(UnmanagedType.Struct)] object vVal, [In] int wQuality, [In] bool bReadable, [In] bool bWriteable, [In] int dwScanRate, [In] bool bArchive);
        [DispId(8)]
        bool RemoveItem([In, MarshalAs(UnmanagedType.BStr)] string szItemID);
        /// <summary>
        /// The item IDs come back inside a single VARIANT rather than a typed SAFEARRAY. The
        /// wrapper unpacks that VARIANT as object[].
        /// </summary>
        [DispId(9)]
        void GetAllItems([MarshalAs(UnmanagedType.Struct)] out object opcItemIds);
        [DispId(10)]
        void RemoveAllConditions();
        [DispId(11)]
        bool RemoveCondition([In, MarshalAs(UnmanagedType.BStr)] string source, [In, MarshalAs(UnmanagedType.BStr)] string conditionName);
        /// <summary>
        /// attrValues crosses as a SAFEARRAY of VARIANTs, and quality is 16-bit here although
        /// SetValue takes an int.
        /// </summary>
        [DispId(12)]
        bool SetCondition([In, MarshalAs(UnmanagedType.BStr)] string source, [In, MarshalAs(UnmanagedType.BStr)] string conditionName, [In] uint category, [In] bool active, [In] bool enabled, [In] bool acked, [In, MarshalAs(UnmanagedType.BStr)] string definition, [In] uint severity, [In, MarshalAs(UnmanagedType.BStr)] string description, [In] ushort quality, [In] DateTime lastAckTime, [In] DateTime lastActive, [In] DateTime lastInactive, [In, MarshalAs(UnmanagedType.BStr)] string acknowledgerId, [In, MarshalAs(UnmanagedType.BStr)] string comment, [In] bool ackRequired, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] attrValues);
        [DispId(13)]
        void GetCondition([In, MarshalAs(UnmanagedType.BStr)] string source, [In, MarshalAs(UnmanagedType.BStr)] string conditionName, out uint category, out bool active, out bool enabled, out bool acked, [MarshalAs(UnmanagedType.BStr)] out string definition, out uint severity, [MarshalAs(UnmanagedType.BStr)] out string description, out ushort quality, out DateTime lastAckTime, out DateTime lastActive, out DateTime lastInactive, [MarshalAs(UnmanagedType.BStr)] out string acknowledgerId, [MarshalAs(UnmanagedType.BStr)] out string comment, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] out object[] attrValues);
        /// <summary>
        /// Returns one typed SAFEARRAY per condition field, where element i of each array belongs
        /// to the same condition. Unlike GetCondition, it has no attribute-values array.
        /// </summary>
        [DispId(14)]
        void GetAllConditions([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] source, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] conditionName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] out uint[] category, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BOOL)] out bool[] active, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BOOL)] out bool[] enabled, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BOOL)] out bool[] acked, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] definition, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] out uint[] severity, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] description, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI2)] out ushort[] quality, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_DATE)] out DateTime[] lastAckTime, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_DATE)] out DateTime[] lastActive, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_DATE)] out DateTime[] lastInactive, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] acknowledgerId, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] comment);
        /// <summary>
        /// The wrapper passes an AeCallback here to register and null to unregister.
        /// </summary>
        [DispId(15)]
        void SetAECallback([In, MarshalAs(UnmanagedType.Interface)] IufAECallback aeCallback);
        /// <summary>
        /// Takes only the active state and ack requirement, not the full set of fields that
        /// SetCondition sends.
        /// </summary>
        [DispId(16)]
        void SetConditionActive([In, MarshalAs(UnmanagedType.BStr)] string source, [In, MarshalAs(UnmanagedType.BStr)] string conditionName, [In] bool active, [In] bool ackRequired);
        /// <summary>
        /// Three parallel arrays describe one category's attributes: IDs, descriptions and VARTYPE
        /// codes as ints.
        /// </summary>
        [DispId(17)]
        void SetConditionAttributes([In] uint category, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] uint[] attrIds, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] attrDescs, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] attrTypes);
        [DispId(18)]
        void GetConditionAttributes([In] uint category, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] out uint[] attrIds, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] attrDescs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] out int[] attrTypes);
        /// <summary>
        /// Returns four separate client counts, one per protocol kind.
        /// </summary>
        [DispId(19)]
        void GetConnectedClients(out uint comDaClients, out uint comAeClients, out uint comHdaClients, out uint uaClients);
        [DispId(20)]
        void ClearHdaHistory();
        /// <summary>
        /// From here to the end, strings cross as null-terminated wide-character pointers (LPWStr)
        /// instead of BSTRs.
        /// </summary>
        [DispId(21)]
        void AddItemProperty([In, MarshalAs(UnmanagedType.LPWStr)] string itemID, [In] uint propId, [In, MarshalAs(UnmanagedType.Struct)] object propValue, [In, MarshalAs(UnmanagedType.LPWStr)] string desc);
        [DispId(22)]
        void RemoveItemProperty([In, MarshalAs(UnmanagedType.LPWStr)] string itemID, [In] uint propId);
        [DispId(23)]
        void UpdateItemProperty([In, MarshalAs(UnmanagedType.LPWStr)] string itemID, [In] uint propId, [In, MarshalAs(UnmanagedType.Struct)] object propValue);
        [DispId(24)]
        void AddItemHdaAttr([In, MarshalAs(UnmanagedType.LPWStr)] string itemID, [In] uint attrId, [In, MarshalAs(UnmanagedType.Struct)] object attrValue, [In, MarshalAs(UnmanagedType.LPWStr)] string name, [In, MarshalAs(UnmanagedType.LPWStr)] string desc);
        [DispId(25)]
        void RemoveItemHdaAttr([In, MarshalAs(UnmanagedType.LPWStr)] string itemID, [In] uint attrId);
        [DispId(26)]
        void UpdateItemHdaAttr([In, MarshalAs(UnmanagedType.LPWStr)] string itemID, [In] uint attrId, [In, MarshalAs(UnmanagedType.Struct)] object attrValue);
    }
}
