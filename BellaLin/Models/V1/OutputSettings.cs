/*
 * Holds the DelBarcodePage flag. Equality compares only that flag, and the as cast makes null or
 * any other type unequal.
 */
namespace BellaLin.Models.V1
{
    public class OutputSettings
    {
        public bool DelBarcodePage { get; set; }

        public override bool Equals(object obj)
        {
            OutputSettings other = obj as OutputSettings;
            return other != null && other.DelBarcodePage == DelBarcodePage;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
