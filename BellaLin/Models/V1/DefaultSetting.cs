/*
 * Holds fallback output settings whose folder defaults to default_destination appended to the
 * install path. CompareSetting matches all four values and expects a non-null argument.
 */
using BellaLin.Models.Util;

namespace BellaLin.Models.V1
{
    public class DefaultSetting
    {
        public string FileFormat { get; set; } = FileFormatString.PDF;
        public FileNameMode FileNameMode { get; set; }
        public string FileName { get; set; } = "DefaultOutputName";
        public string FolderPath { get; set; } = GetDefaultFolder();

        public static string GetDefaultFolder()
        {
            // This is plain concatenation, so the result is a subfolder only if the install path
            // already ends with a separator.
            return IniUtil.GetInstallPath() + "default_destination";
        }

        public bool CompareSetting(DefaultSetting setting)
        {
            return setting.FileFormat == FileFormat &&
                setting.FileNameMode == FileNameMode &&
                setting.FileName == FileName &&
                setting.FolderPath == FolderPath;
        }
    }
}
