/*
 * Wraps two native PDF calls so that an exception from either becomes a false result.
 */
using System.Security.Permissions;
using System.Security.Principal;
using System.Security;


namespace BellaLin.Models.Util
{
    class PdfUtil
    {
        PdfUtil() { }

        public static bool DecodePdf(string srcPdfFile,string dstFile, uint PdfPageIndex)
        {
            try
            {
                new UIPermission(PermissionState.None).Demand();
                return UnsafeNativeMethods.DecodePdf(srcPdfFile, dstFile, PdfPageIndex);
            }
            catch {
                return false;  // 失敗は失敗としか返却しない	
            }
        }

        public static bool GetTotalPageNum( string srcPdfFile ,ref uint PdfPageNum)
        {
            // Unlike in DecodePdf, this demand sits outside the try, so a SecurityException from
            // it reaches the caller instead of returning false.
            new UIPermission(PermissionState.None).Demand();
            try
            {   
                // PdfPageNum is only meaningful when true is returned.
                return UnsafeNativeMethods.GetTotalPageNum(srcPdfFile, ref PdfPageNum);
            }
            catch {
                return false;  // 失敗は失敗としか返却しない
	            }
        }
    }
}
