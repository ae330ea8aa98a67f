/*
 * Declares two functions imported from a native library. Both take a source PDF path as a wide
 * string and return a bool: one also takes a destination path and an unsigned page index, the
 * other fills an unsigned page count through its ref argument.
 */
using BellaLin.Properties;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace BellaLin.Models.Util
{
    [SuppressUnmanagedCodeSecurity]
    internal static class UnsafeNativeMethods
    {
        [DllImport("TalvaVan.dll", CharSet = CharSet.Auto, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern bool DecodePdf(
            [MarshalAs(UnmanagedType.LPWStr)] string srcPdfFile,
            [MarshalAs(UnmanagedType.LPWStr)] string dstFile,
            [MarshalAs(UnmanagedType.U4)] UInt32 PdfPageIndex);

        [DllImport("TalvaVan.dll", CharSet = CharSet.Auto, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern bool GetTotalPageNum(
            [MarshalAs(UnmanagedType.LPWStr)] string srcPdfFile,
            [MarshalAs(UnmanagedType.U4)] ref UInt32 PdfPageNum);
    }
}
