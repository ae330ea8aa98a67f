/*
 * Defines the settings tree that XmlSerializer reads and writes under the root element
 * BarcodeAppSettingInfo. An AppSetting holds one CommonSettings and an ordered list of
 * FolderSetting. Each folder holds Rules plus post-processing and error settings, and each Rule
 * holds general, separation, file-change and file-move settings. Every class overrides Equals to
 * compare its own values and to call Equals on its child objects, so comparing two AppSetting
 * instances walks the whole tree, and lists match only when they have the same length and equal
 * items in the same order. AreaSizeHelper converts rectangles between AreaSize and Area, where
 * Area edges are expressed in hundredths of a given width and height.
 */
using BellaLin.Models.V1;
using BellaLin.Models.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BellaLin.Models.V2
{
    [XmlRoot("BarcodeAppSettingInfo")]
    public class AppSetting
    {
        /// <summary>
        /// Serialized as an attribute of the root element; Equals does not compare it, so two
        /// settings that differ only in Version are equal.
        /// </summary>
        [XmlAttribute("Version")]
        public String Version { get; set; }
        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null obj and for an object of another type, and
            // both cases end in false.
            AppSetting _o = obj as AppSetting;

            if (_o != null)
            {
                // The count check has to come before Zip, because Zip stops at the end of the
                // shorter list; without it, a list that merely begins with the other list's items
                // would compare equal.
                if (_o.CommonSetting.Equals(this.CommonSetting) &&
                    _o.FolderSettings.Count == this.FolderSettings.Count)
                {
                    // Folders are paired by position, so the same folders in a different order are
                    // not equal; two empty lists give true, because All over an empty sequence is
                    // true.
                    return _o.FolderSettings.Zip(this.FolderSettings, (x, y) => x.Equals(y)).All(x => x);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Equals reads Count and calls Equals on FolderSettings and CommonSetting without checking
        /// for null, so both are expected to stay non-null; the initializers give every new
        /// instance an empty list and a default CommonSettings.
        /// </summary>
        public List<FolderSetting> FolderSettings { get; set; } = new List<FolderSetting>();
        public CommonSettings CommonSetting { get; set; } = new CommonSettings();
    }
    /// <summary>
    /// A rectangle stored as four edge positions, each serialized as an XML attribute;
    /// AreaSizeHelper converts it to and from Area.
    /// </summary>
    public class AreaSize
    {
        [XmlAttribute("Left")]
        public double Left { get; set; } = 0;
        [XmlAttribute("Top")]
        public double Top { get; set; } = 0;
        public override bool Equals(object obj)
        {
            AreaSize _o = obj as AreaSize;

            // Edges are compared with exact double equality, so values that differ only by
            // floating-point rounding are unequal.
            return _o != null
                && _o.Top == this.Top
                && _o.Left == this.Left
                && _o.Right == this.Right
                && _o.Bottom == this.Bottom;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        [XmlAttribute("Right")]
        public double Right { get; set; } = 210;
        [XmlAttribute("Bottom")]
        public double Bottom { get; set; } = 297;
    }
    public static class AreaSizeHelper
    {
        /// <summary>
        /// Divides Left and Right by width/100 and Top and Bottom by height/100, then rounds each
        /// to int, which gives each edge in hundredths of the matching dimension. For example,
        /// width 200 gives w = 2, so Left 50 becomes 25.
        /// </summary>
        public static Models.V1.Area GetArea(this AreaSize setting, double height, double width)
        {
            double h = height / 100.0;
            double w = width / 100.0;

            // A zero height or width would make the divisions below produce infinity or NaN, so a
            // default Area is returned instead.
            if (h == 0 || w == 0) return new Area();

            int left = DoubleToInt(setting.Left / w);
            int top = DoubleToInt(setting.Top / h);
            int right = DoubleToInt(setting.Right / w);
            int bottom = DoubleToInt(setting.Bottom / h);

            return new Area() { Left = left, Right = right, Top = top, Bottom = bottom };
        }

        /// <summary>
        /// The inverse of GetArea: it multiplies each edge by width/100 or height/100 and rounds.
        /// There is no zero guard here; a zero dimension turns every edge into 0. Because both
        /// directions round, a round trip can drift: with width 300, Left 10 becomes 3 in GetArea
        /// (10 / 3 = 3.33) and 9 when converted back.
        /// </summary>
        public static AreaSize GetAreaSize(this Models.V1.Area setting, double height, double width)
        {
            double h = height / 100.0;
            double w = width / 100.0;

            int left = DoubleToInt(setting.Left * w);
            int top = DoubleToInt(setting.Top * h);
            int right = DoubleToInt(setting.Right * w);
            int bottom = DoubleToInt(setting.Bottom * h);

            return new AreaSize() { Left = left, Right = right, Top = top, Bottom = bottom };
        }

        /// <summary>
        /// Rounds halves away from zero, so 2.5 gives 3 and -2.5 gives -3; Math.Round's default
        /// to-even rounding would give 2 and -2.
        /// </summary>
        private static int DoubleToInt(double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }
    }
    /// <summary>
    /// Settings that are not tied to one folder; Equals compares all three values, with LogPath
    /// compared as an exact, case-sensitive string.
    /// </summary>
    public class CommonSettings
    {
        public bool OutputBarcodeInformation { get; set; } = false;
        public String LogPath { get; set; } = String.Empty;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        public CounterMode CounterMode { get; set; }
        public override bool Equals(object obj)
        {
            CommonSettings _o = obj as CommonSettings;

            return _o != null
                && _o.OutputBarcodeInformation == this.OutputBarcodeInformation
                && _o.CounterMode == this.CounterMode
                && _o.LogPath == this.LogPath;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Equals compares all four values, comparing strings exactly and case-sensitively.
    /// </summary>
    public class ErrorSetting
    {
        public String FileFormat { get; set; } = FileFormatString.PDF;
        public String FileName { get; set; } = "DefaultOutputName";
        /// <summary>
        /// This initializer runs for every new instance, so each ErrorSetting calls
        /// GetDefaultFolder when it is constructed.
        /// </summary>
        public String FolderPath { get; set; } = GetDefaultFolder();
        public FileNameMode FileNameMode { get; set; }
        /// <summary>
        /// Appends the folder name directly to the install path, with no separator added here, so
        /// the result is a subfolder only when GetInstallPath returns a path that ends in a
        /// separator.
        /// </summary>
        public static String GetDefaultFolder()
        {
            return IniUtil.GetInstallPath() + "default_destination";
        }
        public override bool Equals(object obj)
        {
            ErrorSetting _o = obj as ErrorSetting;

            return _o != null
                && _o.FileFormat == this.FileFormat
                && _o.FolderPath == this.FolderPath
                && _o.FileName == this.FileName
                && _o.FileNameMode == this.FileNameMode;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    public class FolderSetting
    {
        public List<Rule> Rules { get; set; } = new List<Rule>();
        public String Name { get; set; } = String.Empty;
        public Boolean Monitoring { get; set; } = true;
        public String FolderPath { get; set; } = String.Empty;
        public PostProcessingSetting PostProcessingSetting { get; set; } = new PostProcessingSetting();
        public ErrorSetting ErrorSetting { get; set; } = new ErrorSetting();
        public override bool Equals(object obj)
        {
            FolderSetting _o = obj as FolderSetting;

            if (_o != null)
            {
                // The scalar fields and nested settings are compared first and the rule counts are
                // checked, so the order-sensitive Zip below only runs when both rule lists have
                // the same length.
                if (_o.Name == this.Name &&
                    _o.Monitoring == this.Monitoring &&
                    _o.FolderPath == this.FolderPath &&
                    _o.PostProcessingSetting.Equals(this.PostProcessingSetting) &&
                    _o.ErrorSetting.Equals(this.ErrorSetting) &&
                    _o.Rules.Count == this.Rules.Count)
                {
                    return _o.Rules.Zip(this.Rules, (x, y) => x.Equals(y)).All(x => x);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// Width and height are serialized as attributes and compared with exact double equality.
    /// </summary>
    public class Pic
    {
        [XmlAttribute("Width")]
        public Double Width { get; set; }
        [XmlAttribute("Height")]
        public Double Height { get; set; }
        public override bool Equals(object obj)
        {
            Pic _o = obj as Pic;
            return _o != null && _o.Width == this.Width && _o.Height == this.Height;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class PostProcessingSetting
    {
        public InputFile InputFile { get; set; } = new InputFile();
        public override bool Equals(object obj)
        {
            PostProcessingSetting _o = obj as PostProcessingSetting;
            // Equality is decided entirely by InputFile's Equals.
            return _o != null && _o.InputFile.Equals(this.InputFile);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    public class InputFile
    {
        public PostProcessingMode Mode { get; set; } = PostProcessingMode.None;
        /// <summary>
        /// DefaultSetting.GetDefaultFolder is evaluated for each new InputFile, not once for the
        /// class.
        /// </summary>
        public String MoveFolder { get; set; } = DefaultSetting.GetDefaultFolder();
        public override bool Equals(object obj)
        {
            InputFile _o = obj as InputFile;
            return _o != null
                && _o.Mode == this.Mode
                && _o.MoveFolder == this.MoveFolder;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// Equality requires the Monitoring flag and all four nested settings to be equal, each by its
    /// own Equals.
    /// </summary>
    public class Rule
    {
        public Boolean Monitoring { get; set; } = true;
        public RuleGeneralSetting GeneralSetting { get; set; } = new RuleGeneralSetting();
        public RuleSeparationSetting SeparationSetting { get; set; } = new RuleSeparationSetting();
        public RuleFileChangeSetting FileChangeSetting { get; set; } = new RuleFileChangeSetting();
        public RuleFileMoveSetting FileMoveSetting { get; set; } = new RuleFileMoveSetting();
        public override bool Equals(object obj)
        {
            Rule _o = obj as Rule;

            return _o != null
                && _o.Monitoring == this.Monitoring
                && _o.GeneralSetting.Equals(this.GeneralSetting)
                && _o.SeparationSetting.Equals(this.SeparationSetting)
                && _o.FileChangeSetting.Equals(this.FileChangeSetting)
                && _o.FileMoveSetting.Equals(this.FileMoveSetting);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// Holds a general setting plus an ordered profile list, which Equals compares pairwise after a
    /// count check, the same way RuleFileMoveSetting does.
    /// </summary>
    public class RuleFileChangeSetting
    {
        public FileChangeGeneralSetting OutputFileMode { get; set; } = new FileChangeGeneralSetting();
        public List<FileChangeProfile> OutputFileProfiles { get; set; } = new List<FileChangeProfile>();
        public override bool Equals(object obj)
        {
            RuleFileChangeSetting _o = obj as RuleFileChangeSetting;
            if (_o != null)
            {
                if (_o.OutputFileMode.Equals(this.OutputFileMode) &&
                    _o.OutputFileProfiles.Count == this.OutputFileProfiles.Count)
                {
                    return _o.OutputFileProfiles.Zip(this.OutputFileProfiles, (x, y) => x.Equals(y)).All(x => x);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// ID takes part in equality, so two profiles with identical settings but different IDs are not
    /// equal; a new profile starts with ID 0.
    /// </summary>
    public class FileChangeProfile
    {
        public int ID { get; set; } = default;
        public Boolean Monitoring { get; set; } = true;
        public Boolean BarcodeEnable { get; set; } = true;
        public String SelectedBarcodeName { get; set; } = String.Empty;
        public Boolean NeedAddCounterMacroToEnd { get; set; } = true;
        public FileChangeOutputSetting OutputSetting { get; set; } = new FileChangeOutputSetting();
        public override bool Equals(object obj)
        {
            FileChangeProfile _o = obj as FileChangeProfile;

            return _o != null
                && _o.ID == this.ID
                && _o.Monitoring == this.Monitoring
                && _o.SelectedBarcodeName == this.SelectedBarcodeName
                && _o.BarcodeEnable == this.BarcodeEnable
                && _o.OutputSetting.Equals(this.OutputSetting)
                && _o.NeedAddCounterMacroToEnd == this.NeedAddCounterMacroToEnd;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// Strings are compared exactly and case-sensitively, so FileName values that differ only in
    /// letter case are unequal.
    /// </summary>
    public class FileChangeOutputSetting
    {
        public String FileFormat { get; set; } = FileFormatString.PDF;
        public String FileName { get; set; } = String.Empty;
        public Boolean FileNameEnable { get; set; } = default;
        public override bool Equals(object obj)
        {
            FileChangeOutputSetting _o = obj as FileChangeOutputSetting;
            return _o != null
                && _o.FileFormat == this.FileFormat
                && _o.FileName == this.FileName
                && _o.FileNameEnable == this.FileNameEnable;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// Compared only by its Monitoring flag, which starts false.
    /// </summary>
    public class FileChangeGeneralSetting
    {
        public Boolean Monitoring { get; set; } = default;
        public override bool Equals(object obj)
        {
            FileChangeGeneralSetting _o = obj as FileChangeGeneralSetting;
            return _o != null && _o.Monitoring == this.Monitoring;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    public class RuleFileMoveSetting
    {
        public FileMoveGeneralSetting OutputFolderMode { get; set; } = new FileMoveGeneralSetting();
        public List<FileMoveProfile> OutputFolderProfiles { get; set; } = new List<FileMoveProfile>();
        public override bool Equals(object obj)
        {
            RuleFileMoveSetting _o = obj as RuleFileMoveSetting;

            if (_o != null)
            {
                if (_o.OutputFolderMode.Equals(this.OutputFolderMode) &&
                    _o.OutputFolderProfiles.Count == this.OutputFolderProfiles.Count)
                {
                    // Profiles are matched by position, so reordering the list makes two settings
                    // unequal.
                    return _o.OutputFolderProfiles.Zip(this.OutputFolderProfiles, (x, y) => x.Equals(y)).All(x => x);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    /// <summary>
    /// Has the same fields as FileChangeProfile except NeedAddCounterMacroToEnd; ID also takes part
    /// in equality here.
    /// </summary>
    public class FileMoveProfile
    {
        public int ID { get; set; } = default;
        public Boolean Monitoring { get; set; } = true;
        public Boolean BarcodeEnable { get; set; } = true;
        public String SelectedBarcodeName { get; set; } = String.Empty;
        public FileMoveOutputSetting OutputSetting { get; set; } = new FileMoveOutputSetting();
        public override bool Equals(object obj)
        {
            FileMoveProfile _o = obj as FileMoveProfile;

            return _o != null
                && _o.ID == this.ID
                && _o.Monitoring == this.Monitoring
                && _o.BarcodeEnable == this.BarcodeEnable
                && _o.SelectedBarcodeName == this.SelectedBarcodeName
                && _o.OutputSetting.Equals(this.OutputSetting);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    // EOF
}
