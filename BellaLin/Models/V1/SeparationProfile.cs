/*
 * Names a processing rule used for page separation, with output settings and a monitoring flag.
 * Equality compares name, flag and processing rule, and reads DelBarcodePage directly. This
 * matches OutputSettings.Equals, since that flag is the only value it compares.
 */
using System;

namespace BellaLin.Models.V1
{
    public class SeparationProfile
    {
        public string Name { get; set; } = string.Empty;
        public ProcessingObject ProcessingObject { get; set; } = new ProcessingObject();
        public OutputSettings OutputSettings { get; set; } = new OutputSettings();
        public bool Monitoring { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is SeparationProfile)
            {
                SeparationProfile other = obj as SeparationProfile;

                return other.Name == Name &&
                    other.Monitoring == Monitoring &&
                    other.ProcessingObject.Equals(ProcessingObject) &&
                    other.OutputSettings.DelBarcodePage == OutputSettings.DelBarcodePage;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
