/*
 * Holds the output format, which starts as the PDF constant, and a file name that FileNameEnable
 * switches on. Equal instances match in all three values, with strings compared exactly.
 */
using BellaLin.Models.Util;

namespace BellaLin.Models.V1
{
    public class OutputFileSetting
    {
        public string FileFormat { get; set; } = FileFormatString.PDF;
        public string FileName { get; set; } = string.Empty;
        public bool FileNameEnable { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is OutputFileSetting)
            {
                OutputFileSetting other = obj as OutputFileSetting;
                return other.FileFormat == FileFormat &&
                    other.FileName == FileName &&
                    other.FileNameEnable == FileNameEnable;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
