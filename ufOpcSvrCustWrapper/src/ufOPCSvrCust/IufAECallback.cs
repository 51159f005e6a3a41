/*
 * COM callback interface that the native server calls when a condition is acknowledged. AeCallback
 * implements it and forwards each call to a managed delegate.
 */
namespace ufOPCSvrCust
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The interface is IUnknown-only, so calls reach OnConditionAcked through its vtable slot.
    /// </summary>
    [ComImport, Guid("85364ECD-779B-4C76-9A00-3849E1C7FB65"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IufAECallback
    {
        void OnConditionAcked([In, MarshalAs(UnmanagedType.BStr)] string acknowledgerId, [In, MarshalAs(UnmanagedType.BStr)] string comment, [In, MarshalAs(UnmanagedType.BStr)] string source, [In, MarshalAs(UnmanagedType.BStr)] string conditionName, [In] DateTime activeTime);
    }
}
