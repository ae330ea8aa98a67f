/*
 * Converts a V1 application setting into a V2 one. VersionUp takes the non-metadata folder
 * settings and copies their folder, error and post-processing values. It then pools each folder's
 * separation, file-change and folder-move profiles. ReplaceDuplicateName gives every distinct
 * barcode definition in that pool a unique name. That name-to-definition map is shared by
 * SetRuleSetting and the Create builders, so each V2 profile refers to its barcode by name.
 * SetRuleSetting turns one batch of profiles into one V2 rule: in file-name mode there is one
 * batch per distinct old file name, and in other modes one batch per folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Models.Util;

namespace BellaLin.Models.V1
{
    public static class AppSettingV1Helper
    {
        /// <summary>
        /// Extension entry point. Folder settings in Metadata mode are dropped, and only the first
        /// five of the rest are converted, so a sixth qualifying folder does not appear in the
        /// result. Converted folders are appended to the new setting in source order.
        /// </summary>
        public static V2.AppSetting VersionUp(this AppSetting setting)
        {
            V2.AppSetting newSetting = new V2.AppSetting { Version = "V2" };

            setting.FolderSettings.Where(x => x.Mode != ProfileMode.Metadata)
                .Take(5)
                .ToList()
                .ForEach(x =>
                {
                    V2.FolderSetting folderSetting = new V2.FolderSetting
                        {
                            FolderPath = x.FolderPath,
                            Monitoring = x.Monitoring,
                            Name = x.Name,
                            ErrorSetting = new V2.ErrorSetting
                            {
                                FileFormat = x.DefaultSetting.FileFormat,
                                FileName = x.DefaultSetting.FileName,
                                FileNameMode = x.DefaultSetting.FileNameMode,
                                FolderPath = x.DefaultSetting.FolderPath
                            },
                            PostProcessingSetting = new V2.PostProcessingSetting
                            {
                                InputFile = new V2.InputFile
                                {
                                    Mode = x.PostProcessingSetting.InputFile.Mode,
                                    MoveFolder = x.PostProcessingSetting.InputFile.MoveFolder
                                }
                            }
                        };

                    var separationProfiles = x.SeparationProfiles;
                    var outputFileProfiles = x.OutputFileProfiles;
                    var outputFolderProfiles = x.OutputFolderProfiles;

                    // The pool order is separation, then file-change, then folder-move profiles.
                    // ReplaceDuplicateName names items in this order, so when two profiles share a
                    // barcode definition, the name comes from the one that appears earlier in this
                    // list.
                    var allProfiles = separationProfiles.Concat<object>(outputFileProfiles).Concat(outputFolderProfiles).ToList();

                    // バーコード名が重複するものは名前を変更してあげる必要がある。((分離/ファイル変更/フォルダ移動)(1行目 + 2以上)の組み合わせ)

                    var profileMap = ReplaceDuplicateName(allProfiles).ToDictionary(k => k.Key, v => v.Value);

                    // One general-setting object is reused for every rule of this folder.
                    // SetRuleSetting stores a deep copy in each rule, so the per-group changes
                    // below do not reach rules already added.
                    V2.RuleGeneralSetting generalSetting = new V2.RuleGeneralSetting();

                    // 旧設定ではプロファイルごとにモードとファイル名とメタデータが保存されている。
                    // 新設定では ルール毎にモードとファイル名とメタデータが保存されている。
                    //
                    // 旧ファイル名モードの場合、1行目毎にルールが作成される。
                
                    if (x.Mode == ProfileMode.FileName)
                    {
                        // In file-name mode the old profiles carry a file name each. Every
                        // distinct file name becomes its own rule, and profiles with an empty file
                        // name form a rule for every file (ID mode).
                        generalSetting.MetadataObject = null;
                
                        // Groups the pooled profiles by their old file name and keeps pool order
                        // within each group. Profiles with an empty file name form their own
                        // group.
                        var profileGroup = allProfiles
                            .GroupBy(k =>
                                {
                                    switch (k)
                                    {
                                        case SeparationProfile separationProfile:   return separationProfile.ProcessingObject.FileNameObject.FileName;
                                        case OutputFileProfile outputFileProfile:   return outputFileProfile.ProcessingObject.FileNameObject.FileName;
                                        default:                                    return ((OutputFolderProfile)k).ProcessingObject.FileNameObject.FileName;
                                    }
                                }, (g) => g, (k, g) => new { Name = k, Group = g })
                            .ToList();
                
                        // At most five groups become rules, and each rule takes at most 50
                        // profiles of each kind. IdObjects is cleared first because the shared
                        // general setting still holds the previous group's barcodes. Without this,
                        // earlier barcodes would carry into this rule and count toward its
                        // 50-barcode limit.
                        profileGroup.Take(5).ToList().ForEach(n =>
                        {
                            generalSetting.ProcessingObject.IdObjects.Clear();

                            generalSetting.Mode = n.Name == string.Empty ? ProfileMode.ID : ProfileMode.FileName;
                            generalSetting.FileNameObject = new FileNameObject { FileName = n.Name };

                            // Looks the group up again by its name, which yields the same members
                            // as n.Group.
                            List<object> profile = profileGroup.Where(p => p.Name == n.Name).Select(p => p.Group.ToList()).First();

                            SetRuleSetting(folderSetting, x, generalSetting,
                                profile.OfType<SeparationProfile>().Take(50).ToList(),
                                profile.OfType<OutputFileProfile>().Take(50).ToList(),
                                profile.OfType<OutputFolderProfile>().Take(50).ToList(), profileMap);
                        });
                    }
                    else
                    {
                        // Other modes keep the old mode and clear the file name and metadata
                        // objects. All of the folder's profiles go into a single rule without the
                        // 50-per-kind cut used above, though SetRuleSetting still stops at 50
                        // barcodes.
                        generalSetting.Mode = x.Mode;
                        generalSetting.FileNameObject = null;
                        generalSetting.MetadataObject = null;

                        // 無駄省くために１行目にひとまとめしておく
                        SetRuleSetting(folderSetting, x, generalSetting, x.SeparationProfiles, x.OutputFileProfiles, x.OutputFolderProfiles, profileMap);
                    }

                    newSetting.FolderSettings.Add(folderSetting);
                });

            return newSetting;
        }

        /// <summary>
        /// Builds V2 profiles from one batch of old profiles and collects their barcode definitions
        /// into generalSetting.ProcessingObject.IdObjects. It adds a rule to the folder only if the
        /// batch produced at least one profile. Kinds are processed in the order separation,
        /// file-change, folder-move, and each kind is numbered from 1.
        /// </summary>
        private static void SetRuleSetting(
            V2.FolderSetting setting, FolderSetting oldSetting, V2.RuleGeneralSetting generalSetting,
            List<SeparationProfile> sepProfileList, List<OutputFileProfile> fileProfileList, List<OutputFolderProfile> folderProfileList,
            Dictionary<string, IdObject> profileMap)
        {
            // バーコード情報を集約する
            List<V2.SeparationProfile> separationProfileList = new List<V2.SeparationProfile>();
            List<V2.FileChangeProfile> outputFileProfileList = new List<V2.FileChangeProfile>();
            List<V2.FileMoveProfile>   outputFolderProfileList = new List<V2.FileMoveProfile>();

            int sepNumber = 0;
            sepProfileList.ForEach(sep =>
            {
                // Once 50 barcodes are collected, this profile and every later profile of every
                // kind is skipped, not just its barcode, because the count never drops inside this
                // method. The map was built from a pool containing every profile passed here, so
                // the lookup finds the entry whose name was assigned to this definition.
                if (generalSetting.ProcessingObject.IdObjects.Count >= 50) return;

                var pair = profileMap.First(m => m.Value.Equals(sep.ProcessingObject.IdObject));
                V2.IdObject idObject = CreateIdObject(pair.Key, pair.Value);
                // A barcode equal to one already collected, ignoring its ID, is not added twice,
                // but the profile itself is still converted.
                if (!generalSetting.ProcessingObject.IdObjects.Any(i => i.CompareWithoutId(idObject))) generalSetting.ProcessingObject.IdObjects.Add(idObject);

                separationProfileList.Add(CreateSeparationProfile(sep, profileMap, ++sepNumber));
            });

            // The filter drops profiles that have file naming enabled but an empty file name.
            // Numbering counts only the profiles that pass, so IDs stay consecutive.
            int fileNumber = 0;
            // ファイル変更しないやつは除外
            fileProfileList.Where(outputFile => outputFile.OutputSetting.FileNameEnable == false || outputFile.OutputSetting.FileName != string.Empty)
                .ToList()
                .ForEach(outputFile =>
                {
                    if (generalSetting.ProcessingObject.IdObjects.Count >= 50) return;

                    var pair = profileMap.First(m => m.Value.Equals(outputFile.ProcessingObject.IdObject));
                    V2.IdObject idObject = CreateIdObject(pair.Key, pair.Value);
                    if (!generalSetting.ProcessingObject.IdObjects.Any(i => i.CompareWithoutId(idObject))) generalSetting.ProcessingObject.IdObjects.Add(idObject);

                    outputFileProfileList.Add(CreateFileChangeProfile(outputFile, profileMap, ++fileNumber));
                });

            int folderNumber = 0;
            // Same pattern for folder-move profiles; they share the 50-barcode limit with the two
            // earlier kinds.
            folderProfileList.ForEach(outputFolder =>
            {
                if (generalSetting.ProcessingObject.IdObjects.Count >= 50) return;

                var pair = profileMap.First(m => m.Value.Equals(outputFolder.ProcessingObject.IdObject));
                V2.IdObject idObject = CreateIdObject(pair.Key, pair.Value);
                if (!generalSetting.ProcessingObject.IdObjects.Any(i => i.CompareWithoutId(idObject))) generalSetting.ProcessingObject.IdObjects.Add(idObject);

                outputFolderProfileList.Add(CreateFileMoveProfile(outputFolder, profileMap, ++folderNumber));
            });

            // プロファイルが１つでもある場合はルールを作るようにする。
            if (separationProfileList.Any() || outputFileProfileList.Any() || outputFolderProfileList.Any())
            {
                // The name is the localized label plus the folder's rule count plus one, so with
                // two rules already present the new one is numbered 3.
                generalSetting.Name = $"{Properties.Resources.AddRuleW_GeneralSetting_TextBox_Rules} {setting.Rules.Count + 1}";
                // The deep copy detaches the stored rule from the shared general setting, which
                // the caller keeps changing for later groups.
                setting.Rules.Add(CreateRule(oldSetting, generalSetting.DeepCopy(), outputFileProfileList, outputFolderProfileList, separationProfileList));
            }

        }

        /// <summary>
        /// Maps an old barcode definition to a V2 one under its assigned name. The old Content
        /// moves to BarcodeId, and the new Content lists the display names of the enabled barcode
        /// types joined by commas. With CODE39 and QR enabled it holds those two names separated by
        /// a comma; with none enabled it is empty. The fixed 297.0 and 210.0 values are used both
        /// for the area size and for Pic.
        /// </summary>
        private static V2.IdObject CreateIdObject(string name, IdObject idObject)
        {
            var idObj = new V2.IdObject
            {
                Name = name,
                BarcodeSetting = idObject.BarcodeSetting,
                SearchArea = idObject.SearchArea,
                SearchAreaSize = V2.AreaSizeHelper.GetAreaSize(idObject.SearchArea, 297.0, 210.0),
                BarcodeId    = idObject.Content,
                ContainCheckDigit = idObject.ContainCheckDigit,
                Content = string.Join(",",  idObject.BarcodeSetting.Where(b => b.Enable).Select(b => Barcode.GetBarcodeName(b.Type))),            // x1.0 CodeReadSetting で変換する。
                Pic = new V2.Pic { Height = 297.0, Width = 210.0},  // x1.0 PreviewModel で変換する。 
            };

            return idObj;
        }

        /// <summary>
        /// Keeps only monitoring and the delete-barcode-page flag, uses the given sequence number
        /// as ID, and refers to the barcode by its assigned name.
        /// </summary>
        private static V2.SeparationProfile CreateSeparationProfile(SeparationProfile sep, Dictionary<string, IdObject> profileMap, int number)
        {
            return new V2.SeparationProfile
            {
                ID = number,
                Monitoring = sep.Monitoring,
                OutputSetting = new OutputSettings { DelBarcodePage = sep.OutputSettings.DelBarcodePage },
                SelectedBarcodeName = GetSelectedBarcodeName(sep.ProcessingObject.IdObject, profileMap)
            };
        }

        /// <summary>
        /// FolderPathEnable is not copied into the profile; it only feeds the rule-level monitoring
        /// flag in CreateRule.
        /// </summary>
        private static V2.FileMoveProfile CreateFileMoveProfile(OutputFolderProfile outputFolder, Dictionary<string, IdObject> profileMap, int number)
        {
            return new V2.FileMoveProfile
            {
                ID = number,
                Monitoring = outputFolder.Monitoring,
                SelectedBarcodeName = GetSelectedBarcodeName(outputFolder.ProcessingObject.IdObject, profileMap),
                OutputSetting = new V2.FileMoveOutputSetting
                {
                    CustomPath = outputFolder.OutputSetting.CustomPath,
                    FolderPath = outputFolder.OutputSetting.FolderPath
                }
            };
        }

        /// <summary>
        /// Every [COUNTER] token is removed from the file name, and its presence is recorded in a
        /// flag instead, so "Doc_[COUNTER]" becomes "Doc_" with NeedAddCounterMacroToEnd true.
        /// </summary>
        private static V2.FileChangeProfile CreateFileChangeProfile(OutputFileProfile outputFile, Dictionary<string, IdObject> profileMap, int number)
        {
            return new V2.FileChangeProfile
            {
                ID = number,
                Monitoring = outputFile.Monitoring,
                SelectedBarcodeName = GetSelectedBarcodeName(outputFile.ProcessingObject.IdObject, profileMap),
                NeedAddCounterMacroToEnd = outputFile.OutputSetting.FileName.Contains("[COUNTER]"),
                OutputSetting = new V2.FileChangeOutputSetting
                {
                    FileFormat = outputFile.OutputSetting.FileFormat,
                    FileName = outputFile.OutputSetting.FileName.Replace("[COUNTER]", ""),
                    FileNameEnable = outputFile.OutputSetting.FileNameEnable
                }
            };
        }

        /// <summary>
        /// Assembles a rule that is always monitored. The three mode-level monitoring flags come
        /// from all profiles of the old folder setting, not from the lists passed in, so every rule
        /// of a folder gets the same flags. File change needs a monitored profile with file naming
        /// enabled, and folder move needs one with the folder path enabled.
        /// </summary>
        private static V2.Rule CreateRule(FolderSetting folderSetting, V2.RuleGeneralSetting generalSetting, List<V2.FileChangeProfile> outputFileProfileList, List<V2.FileMoveProfile> outputFolderProfileList, List<V2.SeparationProfile> separationProfileList)
        {
            return new V2.Rule
                {
                    Monitoring = true,
                    FileChangeSetting = new V2.RuleFileChangeSetting
                    {
                        OutputFileProfiles = outputFileProfileList,
                        OutputFileMode = new V2.FileChangeGeneralSetting
                        {
                            Monitoring = folderSetting.OutputFileProfiles.Any(x => x.Monitoring && x.OutputSetting.FileNameEnable)
                        }
                    },
                    FileMoveSetting = new V2.RuleFileMoveSetting
                    {
                        OutputFolderProfiles = outputFolderProfileList,
                        OutputFolderMode = new V2.FileMoveGeneralSetting
                        {
                            Monitoring = folderSetting.OutputFolderProfiles.Any(x => x.Monitoring && x.OutputSetting.FolderPathEnable)
                        }
                    },
                    GeneralSetting = generalSetting,
                    SeparationSetting = new V2.RuleSeparationSetting
                    {
                        SeparationProfiles = separationProfileList,
                        SeparationMode = new V2.SeparationGeneralSetting
                        {
                            Monitoring = folderSetting.SeparationProfiles.Any(x => x.Monitoring),
                            Mode = folderSetting.SeparationMode.Mode,
                            PageCount = folderSetting.SeparationMode.PageCount
                        }
                    }
                };
        }

        /// <summary>
        /// Returns the key whose value equals the barcode under IdObject equality, used for both
        /// the containment check and the lookup, or an empty string when none matches.
        /// </summary>
        private static string GetSelectedBarcodeName(IdObject barcode, Dictionary<string, IdObject> map)
        {
            if (map.ContainsValue(barcode))
            {
                return map.FirstOrDefault(x => x.Value.Equals(barcode)).Key;
            }
            return string.Empty;
        }

        /// <summary>
        /// Assigns a name to each distinct barcode definition in the pool. Empty names get the
        /// first free default name that is not used by any profile name or assigned key. Other
        /// names are made unique against assigned keys only, so two profiles named A with different
        /// definitions yield A and A (1).
        /// </summary>
        private static List<KeyValuePair<string,IdObject>> ReplaceDuplicateName(List<object> items)
        {
            var list = new List<KeyValuePair<string, IdObject>>();
            var existNameList = items.OfType<SeparationProfile>().Select(s => s.Name)
                .Concat(items.OfType<OutputFileProfile>().Select(s => s.Name))
                .Concat(items.OfType<OutputFolderProfile>().Select(s => s.Name))
                .ToList();

            items.ForEach(x =>
            {
                IdObject idObject;
                string name;
                switch (x)
                {
                    case SeparationProfile separationProfile:   idObject = separationProfile.ProcessingObject.IdObject;  name = separationProfile.Name; break;
                    case OutputFileProfile outputFileProfile:   idObject = outputFileProfile.ProcessingObject.IdObject;  name = outputFileProfile.Name; break;
                    default: var folderSetting = (OutputFolderProfile)x;   idObject = folderSetting.ProcessingObject.IdObject;  name = folderSetting.Name; break;
                }

                if (list.Select(l => l.Value).Any(idObj => idObject.Equals(idObj))) return; // 値が同じならリネームしない
                name = name == string.Empty ? GetDefaultBarcodeName(existNameList.Concat(list.Select(kv => kv.Key)).Distinct().ToList()) : GetProfileName(name, list.Select(kv => kv.Key).ToList());

                list.Add(new KeyValuePair<string, IdObject>(name, idObject));
            });

            return list;
        }

        /// <summary>
        /// Returns baseName if it is unused, otherwise the first free "baseName (n)" counting n
        /// from 1. With A and A (1) taken, the result is A (2).
        /// </summary>
        private static string GetProfileName(string baseName, List<string> existNameList)
        {
            if (!existNameList.Contains(baseName)) return baseName;
            
            var number = 1;
            while (true)
            {
                var name = $"{baseName} ({number})";
                if (!existNameList.Contains(name)) return name;

                number++;
            }
        }

        /// <summary>
        /// Builds the localized barcode label followed by a space and the smallest number not in
        /// the list. If label 1 and label 2 are taken, this returns label 3.
        /// </summary>
        private static string GetDefaultBarcodeName(List<string> existsBarcodeList)
        {
            int number = 1;  // バーコード名の先頭数字(1~)
            while (true)
            {
                string barcodeName = $"{Properties.Resources.TextBlock_BarCode} {number}";
                if (!existsBarcodeList.Contains(barcodeName)) return barcodeName;

                number++;
            }
        }
    }
}
