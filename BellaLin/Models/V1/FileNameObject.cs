/*
 * Wraps one file name; instances are equal when the names match exactly, case included, and never
 * equal an object of another type.
 */
namespace BellaLin.Models.V1
{
    public class FileNameObject
    {
        public string FileName { get; set; } = string.Empty;

        public override bool Equals(object obj)
        {
            return obj is FileNameObject && (obj as FileNameObject).FileName == FileName;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
