/*
 * Tab for file-renaming conditions, holding one condition row per saved output file profile. Every
 * row shares the base class's subjects and move, delete and warning callbacks. GetSettings
 * rebuilds the setting from the monitoring flag and each row's own settings. InitIconInfo flags
 * rows whose file name settings need attention. Through a delegate it also finds the file-move
 * tab, and while that tab appends output it marks non-PDF formats and counter insertion.
 */
using BellaLin.Models.Util;
using BellaLin.Models.V2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows;

namespace BellaLin.ViewModels
{
    public class FileChangeTabItemViewModel : BaseRuleTabItemViewModel
    {
        private readonly Func<FileMoveTabItemViewModel> _getFileMoveViewModel;

        /// <summary>
        /// FileChange用TabItemのビューモデル
        /// </summary>
        /// <param name="setting">ファイル名変更設定情報</param>
        /// <param name="barcodeList">バーコードの一覧</param>
        /// <param name="subject">バーコード一覧の更新通知</param>
        /// <param name="getFileMoveViewModel">ファイル移動タブのビューモデルの取得デリゲート(構築中は null を返します)</param>
        public FileChangeTabItemViewModel(RuleFileChangeSetting setting, List<EditBarcodeViewModel> barcodeList, Subject<List<EditBarcodeViewModel>> subject,
            Func<FileMoveTabItemViewModel> getFileMoveViewModel) : base(subject)
        {
            // InitIconInfo treats a null result from this delegate as meaning no appending.
            _getFileMoveViewModel = getFileMoveViewModel;
            IsEnable = setting.OutputFileMode.Monitoring;
            barcodeList.ForEach(BarcodeList.Add);
            setting.OutputFileProfiles.ForEach(x =>
            {
                var item = CreateItem(x);
                // Each loaded row is told the total loaded count. Rows added later by
                // AddConditionItem are not given a count here.
                item.RuleCount = setting.OutputFileProfiles.Count;
                RuleConditionList.Add(item);
            });
        }

        public override void AddConditionItem()
        {
            // Adds a row for an empty profile, then re-sorts the list and sets IsToEnd to true.
            RuleConditionList.Add(CreateItem(new FileChangeProfile()));
            SortRuleConditionItem();
            IsToEnd.Value = true;
        }

        public RuleFileChangeSetting GetSettings()
        {
            return new RuleFileChangeSetting
            {
                OutputFileMode = new FileChangeGeneralSetting { Monitoring = IsEnable },
                OutputFileProfiles = RuleConditionList.Select(x => ((FileChangeConditionItemViewModel)x).GetSettings()).ToList()
            };
        }

        /// <summary>
        /// 行のアイコン情報を更新します。ファイル名がない行に注意アイコンを、ファイル移動タブで追記保存が有効な間は
        /// PDF以外の形式とカウンター付きの行にアイコンを付けます。ファイル移動タブの更新はここから呼びません(相互に呼ぶと止まらないため)。
        /// </summary>
        public override void InitIconInfo()
        {
            var fileMove = _getFileMoveViewModel();
            // True only when this tab and the move tab are both enabled and at least one move row
            // has AppendWriteMode on.
            var appending = IsEnable && fileMove != null && fileMove.IsEnable
                            && fileMove.RuleConditionList.OfType<FileMoveConditionItemViewModel>().Any(x => x.AppendWriteMode);
            RuleConditionList.OfType<FileChangeConditionItemViewModel>().ToList().ForEach(r =>
            {
                r.MacroIconVisibility = r.NeedShowWarningIcon() ? Visibility.Visible : Visibility.Collapsed;
                // Reads the format name at the row's selected index. Tooltips are set whether or
                // not the icons are visible.
                r.FileFormatIconVisibility = appending && r.FileFormatList[r.SelectedFileFormatIndex].Name != FileFormatString.PDF ? Visibility.Visible : Visibility.Collapsed;
                r.FileFormatIconTooltip = Properties.Resources.AddRuleW_ButtonIcon_NotPDF;
                // The counter icon also needs the row to allow file name changes and its macro to
                // need a counter at the end.
                r.AddCounterIconVisibility = appending && r.InsertMacroVm.NeedAddCounterMacroToEnd && r.CanChangeFileName ? Visibility.Visible : Visibility.Collapsed;
                r.AddCounterIconTooltip = Properties.Resources.AddRuleW_ButtonIcon_AddCounterSelected;
            });
        }

        private FileChangeConditionItemViewModel CreateItem(FileChangeProfile profile)
        {
            // Each row gets a snapshot of the current barcode list from ToList, not the live
            // collection.
            return new FileChangeConditionItemViewModel(profile, Subject, UpdateUsedBarcodeListSubject, BarcodeList.ToList(), MoveUp, MoveDown, DeleteConditionItem, WarningVisibilitySubject);
        }
    }
}
