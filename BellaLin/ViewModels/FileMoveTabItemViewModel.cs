/*
 * Edits the output-folder rows of a file-move tab: it builds them from a RuleFileMoveSetting and
 * turns them back into one with GetSettings. It also keeps its warning icon in step with a
 * file-name-change tab. That tab is fetched through a delegate, and the warning is recomputed when
 * the tab's enable state changes, when its row list changes, or when any of its rows fires
 * CanChangeFileNameSubject. The warning appears only when both tabs are enabled and have rows,
 * some move row uses append-write, and some rename row is not PDF or needs a counter macro.
 */
using BellaLin.Models.Util;
using BellaLin.Models.V2;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;

namespace BellaLin.ViewModels
{
    public class FileMoveTabItemViewModel : BaseRuleTabItemViewModel
    {
        /// <summary>
        /// Passed unchanged into every row this tab creates; it may be null because the constructor
        /// parameter defaults to null.
        /// </summary>
        private Func<String> _getHotFolderPath;
        /// <summary>
        /// Invoked each time it is needed instead of caching its result, so it must return a
        /// non-null view model from the constructor onward.
        /// </summary>
        private Func<FileChangeTabItemViewModel> _getFileChangeViewModel;

        /// <summary>
        /// FileMove用TabItemのビューモデル
        /// </summary>
        /// <param name="setting">出力フォルダ設定情報</param>
        /// <param name="barcodeList">バーコードの一覧</param>
        /// <param name="subject">使用状況更新にとデリゲート</param>
        /// <param name="getfileChangeViewModel">ファイル名変更タブのビューモデルの取得デリゲート</param>
        /// <param name="getHotFolderPath">既存ホットフォルダ名取得デリゲート</param>
        /// <remarks>
        /// バーコード情報に関しては排他のため、TabItemの作りの都合上ここで作成
        /// </remarks>
        public FileMoveTabItemViewModel(RuleFileMoveSetting setting, List<EditBarcodeViewModel> barcodeList, System.Reactive.Subjects.Subject<List<EditBarcodeViewModel>> subject,
            Func<FileChangeTabItemViewModel> getfileChangeViewModel, Func<String> getHotFolderPath = null) :
            base(subject)
        {
            this._getHotFolderPath = getHotFolderPath;
            this._getFileChangeViewModel = getfileChangeViewModel;

            this._getFileChangeViewModel()
                .IsEnableSubject
                .Subscribe(_ =>
                {
                    this.UpdateWarningIcon();
                });

            // Rows that already exist are watched here; rows added later are picked up by the
            // collection-changed handler below.
            this.WatchFileChangeRules(this._getFileChangeViewModel().RuleConditionList);
            this._getFileChangeViewModel()
                .RuleConditionList
                .ToCollectionChanged()
                .Subscribe(x =>
                {
                    this.UpdateWarningIcon();
                    // Only an added row is subscribed, so each row keeps a single subscription.
                    if (x.Action == NotifyCollectionChangedAction.Add)
                    {
                        this.WatchFileChangeRules(x.Values);
                    }
                });

            // The enable flag and the barcodes are set before the rows are loaded, so each row
            // created by LoadRuleCondition receives a copy of the filled barcode list.
            this.IsEnable = setting.OutputFolderMode.Monitoring;

            // バーコード情報の更新
            barcodeList.ForEach(x => BarcodeList.Add(x));

            // 各行のコントロール作成
            LoadRuleCondition(setting);
        }

        /// <summary>
        /// ファイル名変更の監視
        /// </summary>
        /// <param name="ruleConditionList">ファイル名変更ルール一覧</param>
        private void WatchFileChangeRules(IEnumerable<BaseRuleConditionItemViewModel> ruleConditionList)
        {
            ruleConditionList.OfType<FileChangeConditionItemViewModel>()
                .ToList()
                .ForEach(r =>
                {
                    r.CanChangeFileNameSubject
                    .Subscribe(_ =>
                    {
                        this.UpdateWarningIcon();
                    });
                });
        }

        /// <summary>
        /// アクション行追加
        /// </summary>
        public override void AddConditionItem()
        {
            // A new row starts from an empty FileMoveProfile and gets its own copy of BarcodeList
            // made by ToList.
            this.RuleConditionList.Add(
                new FileMoveConditionItemViewModel(new FileMoveProfile(), Subject, UpdateUsedBarcodeListSubject, BarcodeList.ToList(), MoveUp, MoveDown, DeleteConditionItem, WarningVisibilitySubject, _getHotFolderPath)
            );
            this.SortRuleConditionItem();
            this.IsToEnd.Value = true;
        }

        /// <summary>
        /// ルール条件の読み込み
        /// </summary>
        /// <param name="setting">出力フォルダ設定情報</param>
        /// <remarks>
        /// 起動時と、既存ルール読み込み時に使用
        /// </remarks>
        public void LoadRuleCondition(RuleFileMoveSetting setting)
        {
            // Rows are appended and existing ones are never cleared, so calling this on a
            // populated tab adds to the list. Every row gets the same RuleCount; three profiles
            // give each row a count of 3.
            setting.OutputFolderProfiles.ForEach(x =>
            {
                this.RuleConditionList.Add(new FileMoveConditionItemViewModel(x, Subject, UpdateUsedBarcodeListSubject, BarcodeList.ToList(), MoveUp, MoveDown, DeleteConditionItem, WarningVisibilitySubject, _getHotFolderPath)
                {
                    RuleCount = setting.OutputFolderProfiles.Count
                });
            });
        }

        /// <summary>
        /// 設定情報の取得
        /// </summary>
        /// <returns>出力フォルダの設定情報</returns>
        public RuleFileMoveSetting GetSettings()
        {
            var setting = new RuleFileMoveSetting();

            this.RuleConditionList.ToList().ForEach(x =>
            {
                // Every row must be a FileMoveConditionItemViewModel, otherwise the as-cast yields
                // null and GetSettings throws.
                setting.OutputFolderProfiles.Add((x as FileMoveConditionItemViewModel).GetSettings());
            });

            // OutputFolderMode is a fresh object that carries only the Monitoring flag taken from
            // IsEnable.
            setting.OutputFolderMode = new FileMoveGeneralSetting()
            {
                Monitoring = this.IsEnable
            };

            return setting;
        }

        /// <summary>
        /// アイコン情報の初期化
        /// </summary>
        public override void InitIconInfo()
        {
            // Only the row-level append-write icon and tooltip are reset; the tab's own warning
            // icon is left as it is.
            this.RuleConditionList
                .OfType<FileMoveConditionItemViewModel>()
                .ToList()
                .ForEach(r =>
                {
                    r.AppendWriteModeTooltip = string.Empty;
                    r.AppendWriteModeVisibility = Visibility.Collapsed;
                });
        }

        /// <summary>
        /// 注意アイコンの表示更新
        /// </summary>
        public override void UpdateWarningIcon()
        {
            // The base update runs first, so the tooltip below can be appended to whatever message
            // it leaves in WarningIconToolTip.
            base.UpdateWarningIcon();

            // ファイル名変更が無効で、一つでも上書き保存が有効になっている場合にアイコンの表示切替
            if (this.IsEnable && this._getFileChangeViewModel().IsEnable && this.RuleConditionList.Any() && this._getFileChangeViewModel().RuleConditionList.Any())
            {
                if (this.RuleConditionList.OfType<FileMoveConditionItemViewModel>().Any(x => x.AppendWriteMode))
                {
                    // The message grows as rows fail. With two non-PDF rename rows, it gets two
                    // "NotPDF" lines before the closing append-write line.
                    var warningMsg = Properties.Resources.AddRuleW_ButtonIcon_SubTitle;

                    // どれか一つでも条件を満たしていない形式の場合
                    // Count, not Any, so that every row is checked and marked.
                    if (this._getFileChangeViewModel().RuleConditionList.OfType<FileChangeConditionItemViewModel>().Count(r =>
                    {
                        // Marks whether this rename row failed either check, so the outer Count
                        // totals the failing rows.
                        var b = false;
                        // PDF出力以外になっている場合
                        if (r.FileFormatList[r.SelectedFileFormatIndex].Name != FileFormatString.PDF)
                        {
                            r.FileFormatIconVisibility = Visibility.Visible;
                            warningMsg += Environment.NewLine + "- " + Properties.Resources.AddRuleW_ButtonIcon_NotPDF;
                            b = true;
                        }

                        // カウンター処理が設定されていない場合
                        if (r.InsertMacroVm.NeedAddCounterMacroToEnd && r.CanChangeFileName)
                        {
                            r.AddCounterIconVisibility = Visibility.Visible;
                            warningMsg += Environment.NewLine + "- " + Properties.Resources.AddRuleW_ButtonIcon_AddCounterSelected;
                            b = true;
                        }

                        return b;
                    }) > 0)
                    {
                        warningMsg += Environment.NewLine + "- " + Properties.Resources.AddRuleW_Save_TextBlock_AppendWriteMode;
                        this.WarningIconVisibility = Visibility.Visible;
                        // The message is joined onto any tooltip the base update left behind, with
                        // a line break between them.
                        this.WarningIconToolTip = this.WarningIconToolTip == string.Empty ? warningMsg : this.WarningIconToolTip + Environment.NewLine + warningMsg;

                        // 上書き保存設定にツールチップを追加
                        this.RuleConditionList.OfType<FileMoveConditionItemViewModel>().ToList().ForEach(x =>
                        {
                            // Only rows with append-write on get the icon and the full message.
                            if (!x.AppendWriteMode)
                            {
                                return;
                            }
                            x.AppendWriteModeVisibility = Visibility.Visible;
                            x.AppendWriteModeTooltip = warningMsg;
                        });
                    }
                }
            }

            // The rename tab refreshes its own icon after this tab has set the icon flags on its
            // rows.
            this._getFileChangeViewModel().UpdateWarningIcon();
        }
    }
}
