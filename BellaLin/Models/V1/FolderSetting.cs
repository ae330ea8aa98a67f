/*
 * Describes a watched folder: its name, path, monitoring flag, profile mode, separation rule,
 * three ordered profile lists, and post-processing and default output settings. IsSettingsChanged
 * is the change test. CompareSetting covers the single values and nested settings, and three
 * helpers compare the profile lists. The nested SeparationSetting gives the separation rule value
 * equality.
 */
using System.Collections.Generic;
using System.Linq;
using BellaLin.Properties;

namespace BellaLin.Models.V1
{
    public enum ProfileMode
    {
        ID,
        FileName,
        Metadata
    }

    public enum SeparationMode
    {
        SpecifiedPage,
        SpecifiedProfile
    }

    public class FolderSetting
    {
        public string Name { get; set; } = string.Empty;
        public string FolderPath { get; set; } = string.Empty;

        public bool Monitoring { get; set; }
        public ProfileMode Mode { get; set; }

        /// <summary>
        /// A public field, not a property like the other members; it holds the separation mode and
        /// page count.
        /// </summary>
        public SeparationSetting SeparationMode = new SeparationSetting();

        public List<SeparationProfile> SeparationProfiles { get; set; }
            = new List<SeparationProfile>();
        public List<OutputFileProfile> OutputFileProfiles { get; set; }
            = new List<OutputFileProfile>();
        public List<OutputFolderProfile> OutputFolderProfiles { get; set; }
            = new List<OutputFolderProfile>();

        public PostProcessingSetting PostProcessingSetting { get; set; }
            = new PostProcessingSetting();

        public DefaultSetting DefaultSetting { get; set; }
            = new DefaultSetting();

        /// <summary>
        /// Leaves the profile lists to IsSettingsChanged. Expects a non-null argument whose
        /// separation, post-processing and default settings are also non-null.
        /// </summary>
        public bool CompareSetting(FolderSetting setting)
        {
            return setting.SeparationMode.Equals(this.SeparationMode) &&
                setting.Name == Name &&
                setting.Monitoring == Monitoring &&
                setting.FolderPath == FolderPath &&
                setting.Mode == Mode &&
                PostProcessingSetting.CompareSetting(setting.PostProcessingSetting) &&
                DefaultSetting.CompareSetting(setting.DefaultSetting);
        }

        public bool IsSettingsChanged(FolderSetting settings)
        {
            // Stops at the first difference, so a renamed folder returns true without comparing
            // any list.
            return !CompareSetting(settings)
                || !CompareSeparationProfile(settings.SeparationProfiles)
                || !CompareOutputFileProfile(settings.OutputFileProfiles)
                || !CompareOutputFolderProfile(settings.OutputFolderProfiles);
        }

        private bool CompareSeparationProfile(List<SeparationProfile> profiles)
        {
            // Lists of unequal length always differ. Otherwise Zip pairs items by index, so the
            // same profiles in another order count as changed, and two empty lists are equal.
            if (profiles.Count == SeparationProfiles.Count)
            {
                return profiles.Zip(SeparationProfiles, (m, n) => n.Equals(m))
                    .All(n => n);
            }
            return false;
        }

        private bool CompareOutputFileProfile(List<OutputFileProfile> profiles)
        {
            if (profiles.Count == OutputFileProfiles.Count)
            {
                return profiles.Zip(OutputFileProfiles, (m, n) => n.Equals(m)).All(n => n);
            }
            return false;
        }

        private bool CompareOutputFolderProfile(List<OutputFolderProfile> profiles)
        {
            if (profiles.Count == OutputFolderProfiles.Count)
            {
                return profiles.Zip(OutputFolderProfiles, (m, n) => n.Equals(m)).All(n => n);
            }
            return false;
        }

        public class SeparationSetting
        {
            public override bool Equals(object obj)
            {
                if (obj is SeparationSetting)
                {
                    SeparationSetting setting = obj as SeparationSetting;
                    // Both the page count text and the mode must match; the count is compared as a
                    // string, so "01" and "1" differ.
                    return setting.PageCount == PageCount && setting.Mode == Mode;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// By default the separation is by profile, with page count "1".
            /// </summary>
            public SeparationMode Mode { get; set; } = BellaLin.Models.V1.SeparationMode.SpecifiedProfile;
            public string PageCount { get; set; } = "1";
        }
    }
}
