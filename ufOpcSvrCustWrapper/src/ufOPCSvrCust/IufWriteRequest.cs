/*
 * COM callback that the native server calls to hand a client write to managed code. The callee
 * reports the outcome through the ref result argument.
 */
namespace ufOPCSvrCust
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier, Guid("C6D5B2FE-16FA-407C-9193-BDFCA864C7ED")]
    public interface IufWriteRequest
    {
        void OnWriteRequest([In, MarshalAs(UnmanagedType.BStr)] string bstrItemID, [In, MarshalAs(UnmanagedType.Struct)] object pvValue, [In, Out] ref int phrResult);
    }
}
