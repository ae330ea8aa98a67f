/*
 * Folder counterpart of the output file profile: a name, a processing rule, the output folder
 * setting used when the rule applies, and a monitoring flag. Equality compares name and flag, then
 * the nested rule and folder setting through their own Equals.
 */
using System;

namespace BellaLin.Models.V1
{
    public class OutputFolderProfile
    {
        public string Name { get; set; } = string.Empty;
        public ProcessingObject ProcessingObject { get; set; } = new ProcessingObject();
        public OutputFolderSetting OutputSetting { get; set; } = new OutputFolderSetting();
        public bool Monitoring { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is OutputFolderProfile)
            {
                OutputFolderProfile other = obj as OutputFolderProfile;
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
