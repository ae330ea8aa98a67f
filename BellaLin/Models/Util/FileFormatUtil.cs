/*
 * Supplies the format names, read from the resources once when FileFormatString is first used.
 * CreateFileFormatList returns a new list of them on each call.
 */
using System.Collections.Generic;

namespace BellaLin.Models.Util
{
    public class FileFormatString
    {
        public static string PDF = Properties.Resources.MainWGeneral_CommonSetting_ComBoxItem_PDF;
        public static string TIFF = Properties.Resources.MainWGeneral_CommonSetting_ComBoxItem_TIFF;
        public static string PDFA = Properties.Resources.MainWGeneral_CommonSetting_ComBoxItem_PDFA;
    }

    public class FileFormatUtil
    {
        private FileFormatUtil()
        {
        }

        public static List<string> CreateFileFormatList()
        {
            // The order is PDF, PDFA, TIFF, not the declaration order; callers get their own list
            // and may change it.
            return new List<string>
            {
                FileFormatString.PDF,
                FileFormatString.PDFA,
                FileFormatString.TIFF,
            };
        }
    }
}
