/*
 * Reads, migrates and writes the settings XML, and checks that a folder's directories exist.
 * Loading re-reads a file with no recorded version through the V1 model and upgrades it, caps
 * folder names, and can switch ini feature flags to "yes" when loaded rules use those features.
 * Saving optionally validates the selected folder, nulls objects that don't match each rule's
 * mode, deletes backup images, then serializes. CheckFolderSetting returns a bit mask that callers
 * pass to WarningInvalidFolders.
 */
using BellaLin.Models.Util;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using System;
using System.IO;
using System.Linq;
using AppSetting = BellaLin.Models.V2.AppSetting;
using FolderSetting = BellaLin.Models.V2.FolderSetting;

namespace BellaLin.ViewModels.Util
{
    public class ExportImportUtil
    {
        /// <summary>
        /// Stamped on every setting this class returns; a file read without a version is treated as
        /// V1.
        /// </summary>
        public const string Version = "V2";

        public static AppSetting LoadAppSetting(string path = "")
        {
            // Any exception, including a missing or unreadable file or a null deserialization
            // result, makes the method return null.
            try
            {
                if (path == string.Empty)
                {
                    path = IniUtil.GetInstallPath() + "Setting.xml";
                }
                var setting = XmlUtil.XmlDeserialize<AppSetting>(path);
                // With no Version element, the file is re-read with the V1 model and upgraded. If
                // that read returns null, an empty setting is used instead.
                if (setting.Version == null)
                {
                    var v1Setting = XmlUtil.XmlDeserialize<Models.V1.AppSetting>(path);
                    if (v1Setting != null)
                    {
                        setting = Models.V1.AppSettingV1Helper.VersionUp(v1Setting);
                    }
                    else
                    {
                        setting = new AppSetting
                        {
                            Version = Version
                        };
                    }
                }
                foreach (var folder in setting.FolderSettings)
                {
                    // Names are capped at 32 characters; a 40-character name keeps its first 32.
                    if (folder.Name.Length > 32)
                    {
                        folder.Name = folder.Name.Substring(0, 32);
                    }
                }
                bool isUpdate = false;
                // Flags that are "no" switch to "yes" when a rule uses metadata mode or a
                // full-ASCII barcode. The ini is written at most once, and only if a flag changed.
                if (IniUtil.metaInfo == "no")
                {
                    if (setting.FolderSettings.Any(folder => folder.Rules.Any(rule => rule.GeneralSetting.Mode == ProfileMode.Metadata)))
                    {
                        IniUtil.metaInfo = "yes";
                        isUpdate = true;
                    }
                }

                if (IniUtil.barOption == "no")
                {
                    if (setting.FolderSettings.Any(folder => folder.Rules.Any(rule => rule.GeneralSetting.ProcessingObject.IdObjects.Any(idObj => idObj.BarcodeSetting.Any(b => b.FullAscii)))))
                    {
                        IniUtil.barOption = "yes";
                        isUpdate = true;
                    }
                }
                if (isUpdate)
                {
                    IniUtil.Save();
                }
                setting.Version = Version;
                return setting;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes the img_bkup file for each identification object whose PicSave is false. Errors
        /// are swallowed per file, so one failure doesn't stop the rest.
        /// </summary>
        public static void ClearTempImageFile(AppSetting currentSetting)
        {
            foreach (var folder in currentSetting.FolderSettings)
            {
                foreach (var rule in folder.Rules)
                {
                    foreach (var idObj in rule.GeneralSetting.ProcessingObject.IdObjects)
                    {
                        if (idObj.PicSave == false)
                        {
                            try
                            {
                                string deletePath = $"{IniUtil.GetInstallPath()}\\img_bkup\\{idObj.Id}";
                                if (File.Exists(deletePath))
                                {
                                    File.Delete(deletePath);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// validate false skips the directory check. isExport keeps backup images and suppresses
        /// the write-failure message. An empty path writes Setting.xml under the install path.
        /// </summary>
        public static bool SaveAppSetting(AppSetting currentSetting, int selectedIndex, string path = "", bool isExport = false, bool validate = true)
        {
            // Only the folder at selectedIndex is checked; an out-of-range index such as -1 passes
            // as valid.
            var result = CheckFolderSetting(currentSetting, selectedIndex, true);
            if (result == 0 || !validate)
            {
                // Mutates the passed setting: objects not matching a rule's mode are nulled, so
                // only the active mode's object is written.
                foreach (var folder in currentSetting.FolderSettings)
                {
                    foreach (var rule in folder.Rules)
                    {
                        if (rule.GeneralSetting.Mode != ProfileMode.FileName)
                        {
                            rule.GeneralSetting.FileNameObject = null;
                        }
                        if (rule.GeneralSetting.Mode != ProfileMode.Metadata)
                        {
                            rule.GeneralSetting.MetadataObject = null;
                        }

                    }
                }
                if (!isExport)
                {
                    ClearTempImageFile(currentSetting);
                }
                if (!XmlUtil.XmlSerialize(currentSetting, path == string.Empty ? IniUtil.GetInstallPath() + "\\Setting.xml" : path, XmlUtil.SerializeMode.Create))
                {
                    if (!isExport)
                    {
                        MessageBoxUtil.WarningUnableSaveSetting();
                    }
                    return false;
                }
                return true;
            }
            // Reached only when validation ran and found missing directories.
            MessageBoxUtil.WarningInvalidFolders(result);
            return false;
        }

        /// <summary>
        /// Bits: 1 means the target folder is missing, 2 the move folder (checked only in Move
        /// mode), 4 the error folder. For example, missing target and error folders give 5.
        /// </summary>
        public static int CheckFolderSetting(FolderSetting setting)
        {
            int check = 0;
            bool isExistTargetFolder = Directory.Exists(setting.FolderPath);
            bool isExistMoveFolder = Directory.Exists(setting.PostProcessingSetting.InputFile.MoveFolder);
            bool isExistErrorFolder = Directory.Exists(setting.ErrorSetting.FolderPath);
            if (setting.PostProcessingSetting.InputFile.Mode != PostProcessingMode.Move)
            {
                isExistMoveFolder = true;
            }
            if (!isExistTargetFolder)
            {
                check += 1;
            }
            if (!isExistMoveFolder)
            {
                check += 2;
            }
            if (!isExistErrorFolder)
            {
                check += 4;
            }
            return check;
        }
        /// <summary>
        /// Returns 0, meaning valid, when validation is off or the index is outside the folder
        /// list.
        /// </summary>
        static int CheckFolderSetting(AppSetting currentSetting, int index,bool validate)
        {
            if (!validate)
            {
                return 0;
            }
            if (!IsValidIndex(index, currentSetting.FolderSettings.Count))
            {
                return 0;
            }
            var setting = currentSetting.FolderSettings[index];
            return CheckFolderSetting(setting);
        }
        static bool IsValidIndex(int index, int count) => (index >= 0 && index < count);
    }
}
