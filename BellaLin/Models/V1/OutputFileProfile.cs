/*
 * Names a processing rule and pairs it with the output file setting used when the rule applies,
 * plus a monitoring flag. Equality compares name and flag, then defers to the Equals of the
 * processing rule and the output setting, called on the other profile's objects.
 */
using System;

namespace BellaLin.Models.V1
{
    public class OutputFileProfile
    {
        public string Name { get; set; } = string.Empty;
        public ProcessingObject ProcessingObject { get; set; } = new ProcessingObject();
        public OutputFileSetting OutputSetting { get; set; } = new OutputFileSetting();
        public bool Monitoring { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is OutputFileProfile)
            {
                OutputFileProfile other = obj as OutputFileProfile;
                return other.Name == Name &&
                    other.Monitoring == Monitoring &&
                    other.ProcessingObject.Equals(ProcessingObject) &&
                    other.OutputSetting.Equals(OutputSetting);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
