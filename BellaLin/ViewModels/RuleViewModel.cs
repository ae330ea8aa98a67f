/*
 * Builds the list-row view of one rule. It creates the General, Separation, FileChange and
 * FileMove tab view models from a Rule, then turns their state into a title and summary rows for
 * each rule kind. The three rule tabs receive copies of General's barcode list plus General's
 * update subject, and every tab's used-barcode subject feeds back into General.AddUsedBarcodes.
 * The owning list wires Up, Down, Edit and Delete later through SetCommand. GetSettings collects
 * each tab's settings back into a new Rule. ConditionItemViewModel is a notifying pair of number
 * and content text for one summary row.
 */
using BellaLin.Models;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using BellaLin.Properties;
using Livet;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace BellaLin.ViewModels
{
    public class RuleViewModel : Livet.ViewModel
    {
        /// <summary>
        /// Built in the constructor from Number; it can execute on any row except number 1.
        /// </summary>
        public ReactiveCommand<RuleViewModel> UpCommand { get; }

        /// <summary>
        /// Built from Number and TotalCount; it can execute unless the row is the last one.
        /// </summary>
        public ReactiveCommand<RuleViewModel> DownCommand { get; }

        public ReactiveCommand<System.Windows.Controls.ListViewItem> EditCommand { get; } = new ReactiveCommand<System.Windows.Controls.ListViewItem>();

        public ReactiveCommand<RuleViewModel> DeleteCommand { get; } = new ReactiveCommand<RuleViewModel>();

        /// <summary>
        /// 名前
        /// </summary>
        public ReactiveProperty<string> Name { get; } = new ReactiveProperty<string>(initialValue: string.Empty, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// 番号
        /// </summary>
        public ReactiveProperty<int> Number { get; } = new ReactiveProperty<int>();

        /// <summary>
        /// 総数
        /// </summary>
        public ReactiveProperty<int> TotalCount { get; } = new ReactiveProperty<int>();

        /// <summary>
        /// 名前と番号
        /// </summary>
        public ReactiveProperty<string> NameWithNumber { get; } = new ReactiveProperty<string>(initialValue: string.Empty, mode:ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// 分割ルール条件
        /// </summary>
        public ReactiveCollection<ConditionItemViewModel> SeparationInfo { get; } = new ReactiveCollection<ConditionItemViewModel>();

        /// <summary>
        /// 分割ルール
        /// </summary>
        public ReactiveProperty<string> SeparationTitle { get; } = new ReactiveProperty<string>(initialValue: string.Empty, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// ファイル変更ルール条件
        /// </summary>
        public ReactiveCollection<ConditionItemViewModel> FileChangeInfo { get; } = new ReactiveCollection<ConditionItemViewModel>();

        /// <summary>
        /// ファイル変更ルール
        /// </summary>
        public ReactiveProperty<string> FileChangeTitle { get; } = new ReactiveProperty<string>(initialValue: string.Empty, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// ファイル移動条件
        /// </summary>
        public ReactiveCollection<ConditionItemViewModel> FileMoveInfo { get; } = new ReactiveCollection<ConditionItemViewModel>();

        /// <summary>
        /// ファイル移動ルール
        /// </summary>
        public ReactiveProperty<string> FileMoveTitle { get; } = new ReactiveProperty<string>(initialValue: string.Empty, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ReactiveProperty<bool> IsEnable { get; } = new ReactiveProperty<bool>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe, initialValue: true);

        /// <summary>
        /// Maps the localized enable and disable labels to the bool written into IsEnable.
        /// </summary>
        public ReactiveProperty<Dictionary<string, bool>> ComboxSource { get; } = new ReactiveProperty<Dictionary<string, bool>>(new Dictionary<string, bool>
        {
            { Resources.MainWGeneral_Process_Button_Enable,true},
            { Resources.MainwGeneral_Process__Button_Disable,false}

        });

        public ReactiveProperty<bool> IsItemEnabledDropDownOpen { get; } = new ReactiveProperty<bool>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe, initialValue: false);

        public GeneralTabItemViewModel General { get; }

        public SeparationRuleTabItemViewModel SeparationRule { get; }

        public FileChangeTabItemViewModel FileChangeRule { get; }

        public FileMoveTabItemViewModel FileMoveRule { get; }

        public OpenWindowType OpenWindowType { get; set; }
        public RuleViewModel(Rule setting, Func<string> getHotFolderPath)
        {
            General = new GeneralTabItemViewModel(setting.GeneralSetting);
            // Each tab receives its own List copy of General's barcode list, together with
            // General's update subject.
            SeparationRule = new SeparationRuleTabItemViewModel(setting.SeparationSetting, General.BarcodeList.ToList(), General.UpdateBarcodeListSubject);
            // The lambda reads FileMoveRule only when it is called. That lets FileChangeRule be
            // built before FileMoveRule exists, but a call made inside
            // FileChangeTabItemViewModel's constructor would get null.
            FileChangeRule = new FileChangeTabItemViewModel(setting.FileChangeSetting, General.BarcodeList.ToList(), General.UpdateBarcodeListSubject, () => FileMoveRule);
            FileMoveRule = new FileMoveTabItemViewModel(setting.FileMoveSetting, General.BarcodeList.ToList(), General.UpdateBarcodeListSubject, () => FileChangeRule, getHotFolderPath);
            // A barcode added from a condition row goes to the General tab, which passes the new
            // list on to every tab.
            new BaseRuleTabItemViewModel[] { SeparationRule, FileChangeRule, FileMoveRule }.ToList()
                .ForEach(tab => tab.UpdateUsedBarcodeListSubject.Subscribe(General.AddUsedBarcodes));

            // Each subscription rebuilds NameWithNumber from its own new value and the other
            // property's latest value. For example, Number 3 and Name "Invoice" give "3.Invoice".
            // Name is subscribed before it is set from General, so the first real name also
            // renders.
            Name.Subscribe(x => NameWithNumber.Value = $"{Number.Value}.{x}");
            Number.Subscribe(x => NameWithNumber.Value = $"{x}.{Name.Value}");
            IsEnable.Value = setting.Monitoring;
            Name.Value = General.Name;

            // Separation title: "not used" when separation is off. In page-count mode the title
            // shows the count. Otherwise one row is added per condition, and an empty list shows
            // "not used".
            if (!SeparationRule.SeparationEnable)
            {
                SeparationTitle.Value = Resources.AddRuleW_TextBlock_NotUse;
            }
            else
            {
                if (SeparationRule.IsPageCountSpecified)
                {
                    SeparationTitle.Value = Resources.MainWGeneral_Process_TextBlock_SprarationTitle + "：[" + SeparationRule.PageCount + "] " + Resources.AddRuleW_Split_TextBlock_Page;
                }
                else
                {
                    if (!SeparationRule.RuleConditionList.Any())
                    {
                        SeparationTitle.Value = Resources.AddRuleW_TextBlock_NotUse;
                    }

                    SeparationRule.RuleConditionList.ToList().ForEach(x =>
                    {
                        // The special title is set only when some condition has RuleNumber 1. If
                        // conditions exist but none has that number, the title stays empty.
                        if (x.RuleNumber == 1)
                        {
                            SeparationTitle.Value = Resources.MainWGeneral_Process_TextBlock_SpecialSprarationTitle;
                        }
                        // Rule 1's number and content start directly; every later rule starts both
                        // with a line break. SelectedIndex must be a valid index into
                        // UsedBarcodeList.
                        SeparationInfo.Add(new ConditionItemViewModel($"{(x.RuleNumber == 1 ? $"{x.RuleNumber}." : $"{Environment.NewLine}{x.RuleNumber}.")}",
                            $"{(x.RuleNumber == 1 ? $"{Resources.TextBlock_BarCode}：" + x.UsedBarcodeList[x.SelectedIndex].Name : $"{Environment.NewLine}{Resources.TextBlock_BarCode}：" + x.UsedBarcodeList[x.SelectedIndex].Name)}"));
                    });
                }
            }
            // FileChange has the same shape: "not used" when the tab is off or has no conditions.
            // Otherwise the title stays empty and one row is added per condition.
            if (!FileChangeRule.IsEnable)
            {
                FileChangeTitle.Value = Resources.AddRuleW_TextBlock_NotUse;
            }
            else
            {
                if (!FileChangeRule.RuleConditionList.Any())
                {
                    FileChangeTitle.Value = Resources.AddRuleW_TextBlock_NotUse;
                }

                FileChangeRule.RuleConditionList.ToList().ForEach(x =>
                {
                    // Without a specified barcode, the row shows the not-used label as its barcode
                    // text.
                    if (x.SpecifiedUsedBarcode)
                    {
                        FileChangeInfo.Add(new ConditionItemViewModel(GetNumber(x), GetContent(x, Resources.TextBlock_BarCode, x.UsedBarcodeList[x.SelectedIndex].Name)));
                    }
                    else
                    {
                        FileChangeInfo.Add(new ConditionItemViewModel(GetNumber(x), GetContent(x, Resources.TextBlock_BarCode, Resources.AddRuleW_TextBlock_NotUse)));
                    }
                });
            }

            // FileMove follows the same rules as FileChange above, with the same row format from
            // GetNumber and GetContent.
            if (!FileMoveRule.IsEnable)
            {
                FileMoveTitle.Value = Resources.AddRuleW_TextBlock_NotUse;
            }
            else
            {
                if (!FileMoveRule.RuleConditionList.Any())
                {
                    FileMoveTitle.Value = Resources.AddRuleW_TextBlock_NotUse;
                }

                FileMoveRule.RuleConditionList.ToList().ForEach(x =>
                {
                    if (x.SpecifiedUsedBarcode)
                    {
                        FileMoveInfo.Add(new ConditionItemViewModel(GetNumber(x), GetContent(x, Resources.TextBlock_BarCode, x.UsedBarcodeList[x.SelectedIndex].Name)));
                    }
                    else
                    {
                        FileMoveInfo.Add(new ConditionItemViewModel(GetNumber(x), GetContent(x, Resources.TextBlock_BarCode, Resources.AddRuleW_TextBlock_NotUse)));
                    }
                });
            }

            // Created last, as get-only properties. Their CanExecute follows Number and
            // TotalCount; for example, row 1 of 3 can move down but not up, and row 3 of 3 can
            // only move up.
            UpCommand = Number
                .Select(x => x != 1).ToReactiveCommand<RuleViewModel>();

            DownCommand = Number
                .CombineLatest(TotalCount, (x, y) => x != y).ToReactiveCommand<RuleViewModel>();
        }

        /// <summary>
        /// Every call adds another subscription, so calling it twice makes each command run both
        /// sets of handlers.
        /// </summary>
        public void SetCommand(Action<RuleViewModel> up, Action<RuleViewModel> down, Action<System.Windows.Controls.ListViewItem> edit, Action<RuleViewModel> delete)
        {
            UpCommand.Subscribe(up);

            DownCommand.Subscribe(down);

            DeleteCommand.Subscribe(delete);

            EditCommand.Subscribe(edit);
        }

        /// <summary>
        /// Builds a new Rule from the tabs' current state and IsEnable; the display titles and rows
        /// are not read back.
        /// </summary>
        public Rule GetSettings()
        {
            return new Rule
            {
                FileChangeSetting = FileChangeRule.GetSettings(),
                FileMoveSetting = FileMoveRule.GetSettings(),
                SeparationSetting = SeparationRule.GetSettings(),
                GeneralSetting = General.GetSettings(),
                Monitoring = IsEnable.Value
            };
        }

        /// <summary>
        /// Rule 1 gives "1."; any other number n gives a line break followed by "n.", the same
        /// layout the separation rows use.
        /// </summary>
        private string GetNumber(BaseRuleConditionItemViewModel x)
        {
            if (x.RuleNumber != 1)
            {
                return $"{Environment.NewLine}{x.RuleNumber}.";
            }
            else
            {
                return $"{x.RuleNumber}.";
            }
        }

        /// <summary>
        /// Gives "label： barcodeName" with the sample file name on the next line. Conditions after
        /// 1 start with a line break.
        /// </summary>
        private string GetContent(BaseRuleConditionItemViewModel x, string label, string barcodeName)
        {
            if (x.RuleNumber != 1)
            {
                return $"{Environment.NewLine}{label}： {barcodeName}{Environment.NewLine}{x.InsertMacroVm.SampleFileName}";
            }
            else
            {
                return $"{label}： {barcodeName}{Environment.NewLine}{x.InsertMacroVm.SampleFileName}";
            }
        }
    }

    /// <summary>
    /// One summary row. The constructor writes the fields directly, so no change event fires for
    /// the initial values; later setter calls raise PropertyChanged with the property's name.
    /// </summary>
    public class ConditionItemViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        public string Number { get => _num;
            set { _num = value; OnPropertyChanged("Number"); } }

        public string Content { get => _content;
            set { _content = value; OnPropertyChanged("Content"); } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(String propertyName) => this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        private string _num = string.Empty;
        private string _content = string.Empty;
        public ConditionItemViewModel(string number, string content)
        {
            _num = number;
            _content = content;
        }
    }
}
