/*
 * Tests for loading, upgrading, saving, exporting and checking the application setting, and for
 * the Setting.ini values kept by IniUtil. Every test works in the shared temporary install folder;
 * the first use of InstallFolder creates it and points IniUtil.defaultInstallPath at it, and the
 * constructor then deletes Setting.ini and Setting.xml and resets two static IniUtil fields, so no
 * test sees what an earlier one wrote. Fixture XML files come from the Data folder beside the test
 * assembly. Because the state lives in static fields and one folder, the tests rely on the
 * assembly-wide switch that turns off parallel test runs.
 */
using System.IO;
using System.Linq;
using BellaLin.Models.Util;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using BellaLin.ViewModels.Util;
using Xunit;
using AppSetting = BellaLin.Models.V2.AppSetting;
using FolderSetting = BellaLin.Models.V2.FolderSetting;

namespace BellaLin.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Reading InstallFolder.Path here runs InstallFolder's static initializer, so the
        /// temporary folder exists and IniUtil is already redirected before any test or constructor
        /// step runs.
        /// </summary>
        private static readonly string SettingIni = Path.Combine(InstallFolder.Path, "Setting.ini");


        public SettingsTests()
        {
            // File.Delete does nothing when the file is absent, so a fresh run and a run after
            // another test both start without Setting.ini.
            File.Delete(SettingIni);
            File.Delete(Path.Combine(InstallFolder.Path, "Setting.xml"));
            // IniUtil keeps these values in static fields that outlive each test; resetting them
            // to "no" is what the metadata test and the LoadIni test rely on for their expected
            // "no" values.
            IniUtil.metaInfo = "no";
            IniUtil.barOption = "no";
        }

        [Fact]
        public void V2FileLoadsItsFoldersAndRules()
        {
            var setting = ExportImportUtil.LoadAppSetting(InstallFolder.Data("SettingV2.xml"));

            var folder = Assert.Single(setting.FolderSettings);
            Assert.Equal("Accounting", folder.Name);
            Assert.Equal(PostProcessingMode.Move, folder.PostProcessingSetting.InputFile.Mode);
            Assert.Equal(FileFormatString.TIFF, folder.ErrorSetting.FileFormat);
            var rule = Assert.Single(folder.Rules);
            Assert.Equal("Invoices", rule.GeneralSetting.Name);
            Assert.Equal(ProfileMode.FileName, rule.GeneralSetting.Mode);
            var barcode = Assert.Single(rule.GeneralSetting.ProcessingObject.IdObjects);
            Assert.Equal(BarcodeType.CODE128, Assert.Single(barcode.BarcodeSetting).Type);
            Assert.Equal("Invoice number", Assert.Single(rule.SeparationSetting.SeparationProfiles).SelectedBarcodeName);
            Assert.True(Assert.Single(rule.FileChangeSetting.OutputFileProfiles).NeedAddCounterMacroToEnd);
            // The counter mode is read from CommonSetting, which belongs to the whole setting
            // rather than to the single folder.
            Assert.Equal(CounterMode.Max, setting.CommonSetting.CounterMode);
        }

        [Fact]
        public void V1FileIsUpgradedToOneRulePerFileName()
        {
            // The V1 fixture is expected to come back with Version "V2" and one folder holding two
            // rules: an ID-mode rule first, then a FileName-mode rule for invoice.pdf that carries
            // that file's barcode, output name, counter flag, move folder and monitoring flag.
            var setting = ExportImportUtil.LoadAppSetting(InstallFolder.Data("SettingV1.xml"));

            Assert.Equal("V2", setting.Version);
            var folder = Assert.Single(setting.FolderSettings);
            Assert.Equal("error", folder.ErrorSetting.FileName);
            Assert.Equal(2, folder.Rules.Count);

            var everyFile = folder.Rules[0];
            Assert.Equal(ProfileMode.ID, everyFile.GeneralSetting.Mode);
            Assert.Equal("Cover", Assert.Single(everyFile.GeneralSetting.ProcessingObject.IdObjects).Name);
            var separation = Assert.Single(everyFile.SeparationSetting.SeparationProfiles);
            Assert.Equal("Cover", separation.SelectedBarcodeName);
            Assert.True(separation.OutputSetting.DelBarcodePage);

            var invoices = folder.Rules[1];
            Assert.Equal(ProfileMode.FileName, invoices.GeneralSetting.Mode);
            Assert.Equal("invoice.pdf", invoices.GeneralSetting.FileNameObject.FileName);
            var barcode = Assert.Single(invoices.GeneralSetting.ProcessingObject.IdObjects);
            Assert.Equal("Invoice", barcode.Name);
            Assert.Equal("INV", barcode.BarcodeId);
            var fileChange = Assert.Single(invoices.FileChangeSetting.OutputFileProfiles);
            Assert.Equal("inv", fileChange.OutputSetting.FileName);
            Assert.True(fileChange.NeedAddCounterMacroToEnd);
            Assert.Equal("archive", Assert.Single(invoices.FileMoveSetting.OutputFolderProfiles).OutputSetting.CustomPath);
            Assert.True(invoices.FileMoveSetting.OutputFolderMode.Monitoring);
        }

        [Fact]
        public void SavedSettingLoadsEqual()
        {
            var setting = ExportImportUtil.LoadAppSetting(InstallFolder.Data("SettingV2.xml"));
            // The copy is taken from the state as loaded, so the final comparison checks what
            // survives a write to the default location and a read back with no path.
            var saved = setting.DeepCopy();

            Assert.True(ExportImportUtil.SaveAppSetting(setting, -1));

            Assert.Equal(saved, ExportImportUtil.LoadAppSetting());
        }

        [Fact]
        public void ExportedSettingImportsBack()
        {
            var setting = ExportImportUtil.LoadAppSetting(InstallFolder.Data("SettingV1.xml"));
            var exported = setting.DeepCopy();
            var path = Path.Combine(InstallFolder.Path, "export", "backup.xml");
            // The export folder does not exist yet, so the first export is expected to return
            // false instead of creating it; only after CreateDirectory does the same call succeed.
            Assert.False(ExportImportUtil.SaveAppSetting(setting, 0, path, isExport: true, validate: false));
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            Assert.True(ExportImportUtil.SaveAppSetting(setting, 0, path, isExport: true, validate: false));

            Assert.Equal(exported, ExportImportUtil.LoadAppSetting(path));
        }

        [Fact]
        public void InvalidFileImportsAsNull()
        {
            var path = Path.Combine(InstallFolder.Path, "invalid.xml");
            // The element is never closed, so the file is not well-formed XML; loading it is
            // expected to give null rather than throw.
            File.WriteAllText(path, "<notASetting>");

            Assert.Null(ExportImportUtil.LoadAppSetting(path));
        }

        [Fact]
        public void CheckFolderSettingReportsEachMissingFolder()
        {
            var existing = InstallFolder.Path;
            var missing = Path.Combine(InstallFolder.Path, "missing");
            var folder = new FolderSetting { FolderPath = missing };
            folder.ErrorSetting.FolderPath = missing;
            folder.PostProcessingSetting.InputFile.MoveFolder = missing;
            folder.PostProcessingSetting.InputFile.Mode = PostProcessingMode.Remove;

            // CheckFolderSetting returns bit flags for missing folders: 1 for the folder path, 2
            // for the move folder and 4 for the error folder. In Remove mode the move folder is
            // not checked, giving 1 + 4 = 5; in Move mode it is, giving 7; once every path exists
            // the result is 0.
            Assert.Equal(1 + 4, ExportImportUtil.CheckFolderSetting(folder));

            folder.PostProcessingSetting.InputFile.Mode = PostProcessingMode.Move;
            Assert.Equal(1 + 2 + 4, ExportImportUtil.CheckFolderSetting(folder));

            folder.FolderPath = existing;
            folder.ErrorSetting.FolderPath = existing;
            folder.PostProcessingSetting.InputFile.MoveFolder = existing;
            Assert.Equal(0, ExportImportUtil.CheckFolderSetting(folder));
        }

        [Fact]
        public void LongFolderNameIsCutTo32Characters()
        {
            var path = Path.Combine(InstallFolder.Path, "long.xml");
            var setting = new AppSetting { Version = "V2" };
            setting.FolderSettings.Add(new FolderSetting { Name = new string('a', 40) });
            // XmlSerialize writes the object as it is, so the 40-character name reaches the file
            // untouched and the cut to 32 characters must happen while loading.
            XmlUtil.XmlSerialize(setting, path);

            Assert.Equal(new string('a', 32), ExportImportUtil.LoadAppSetting(path).FolderSettings[0].Name);
        }

        [Fact]
        public void MetadataRuleSwitchesMetaInfoOnInSettingIni()
        {
            var path = Path.Combine(InstallFolder.Path, "metadata.xml");
            var setting = new AppSetting { Version = "V2" };
            var folder = new FolderSetting();
            folder.Rules.Add(new Rule { GeneralSetting = new RuleGeneralSetting { Mode = ProfileMode.Metadata } });
            setting.FolderSettings.Add(folder);
            XmlUtil.XmlSerialize(setting, path);

            // Loading a setting that holds a Metadata-mode rule is expected to write
            // visible_meta_info as "yes" into Setting.ini.
            Assert.NotNull(ExportImportUtil.LoadAppSetting(path));

            Assert.Equal("yes", IniUtil.GetValue("GUISettings", "visible_meta_info", "no", SettingIni));
            // The default "?" differs from "no", so this passes only if the key was actually
            // written with the "no" set in the constructor.
            Assert.Equal("no", IniUtil.GetValue("GUISettings", "visible_barcode_option", "?", SettingIni));
        }

        [Fact]
        public void LoadIniWritesDefaultsFirstAndReadsThemBack()
        {
            // The constructor deleted Setting.ini, so LoadIni is expected to write the defaults to
            // the file first: 001start "yes" and visible_condition_enable "no".
            IniUtil.LoadIni();

            Assert.Equal("yes", IniUtil.GetValue("GUISettings", "001start", "?", SettingIni));
            Assert.Equal("no", IniUtil.GetValue("GUISettings", "visible_condition_enable", "?", SettingIni));

            // Saving "yes", changing the field to "no" and loading again proves LoadIni takes the
            // value from the file rather than keeping the one in memory.
            IniUtil.conditionEnable = "yes";
            IniUtil.Save();
            IniUtil.conditionEnable = "no";
            IniUtil.LoadIni();

            Assert.Equal("yes", IniUtil.conditionEnable);
            Assert.Equal("no", IniUtil.metaInfo);
        }
    }
}
