/*
 * Holds one rule tab: its list of rule conditions, a copy of the barcode list pushed through the
 * subject given to the constructor, and the tab's warning icon and tooltip. Changes to the
 * condition list, to IsEnable and to WarningVisibilitySubject all end in UpdateWarningIcon. That
 * method first sets each condition's own warning icon and then derives the tab-level icon and
 * tooltip from the results. Delete, move up and move down change the list and then renumber every
 * condition through SortRuleConditionItem.
 */
using BellaLin.Models.V2;
using BellaLin.ViewModels.Command;
using BellaLin.ViewModels.Util;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;

namespace BellaLin.ViewModels
{
    public class BaseRuleTabItemViewModel : INotifyPropertyChanged
    {
        private bool _isEnable;
        public bool IsEnable 
        {
            get => _isEnable;
            set
            {
                _isEnable = value;
                OnPropertyChanged(nameof(IsEnable));
                // Pushing the new value here makes the subscription set up in the constructor
                // recompute the warning icon each time IsEnable is assigned.
                IsEnableSubject.OnNext(IsEnable);
            }
        }

        protected readonly Subject<List<EditBarcodeViewModel>> Subject;
        public ObservableCollection<BaseRuleConditionItemViewModel> RuleConditionList {get;} = new ObservableCollection<BaseRuleConditionItemViewModel>();

        public ObservableCollection<EditBarcodeViewModel> BarcodeList { get; } = new ObservableCollection<EditBarcodeViewModel>();
        public ReactiveProperty<bool> IsToEnd { get; } = new ReactiveProperty<bool>(false);
        public Subject<List<EditBarcodeViewModel>> UpdateUsedBarcodeListSubject { get; } = new Subject<List<EditBarcodeViewModel>>();

        protected Subject<bool> WarningVisibilitySubject = new Subject<bool>();
        public Subject<bool> IsEnableSubject = new Subject<bool>();

        private System.Windows.Visibility _warningIconVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility WarningIconVisibility 
        { 
            get => _warningIconVisibility;
            set
            {
                _warningIconVisibility = value;
                OnPropertyChanged(nameof(WarningIconVisibility));
            }
        }
        public DelegateCommand AddConditionCommand { get; }
        private string _warningIconToolTip = string.Empty;
        public string WarningIconToolTip
        {
            get => _warningIconToolTip;
            set
            {
                _warningIconToolTip = value;
                OnPropertyChanged(nameof(WarningIconToolTip));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public BaseRuleTabItemViewModel(Subject<List<EditBarcodeViewModel>> subject)
        {
            Subject = subject;
            // Each emission replaces BarcodeList entirely with new EditBarcodeViewModel instances
            // built from each entry's settings; a null list leaves it empty.
            Subject.Subscribe(x =>
            {
                BarcodeList.Clear();
                x?.ForEach(b => BarcodeList.Add(new EditBarcodeViewModel(b.GetSettings(), false, false)));
            });
            RuleConditionList.ToCollectionChanged().Subscribe(x => UpdateWarningIcon());
            IsEnableSubject.Subscribe(x => UpdateWarningIcon());
            WarningVisibilitySubject.Subscribe(x => UpdateWarningIcon());
            // Adding stays allowed only while there are fewer than 50 conditions.
            AddConditionCommand = new DelegateCommand(o => AddConditionItem(), () =>RuleConditionList.Count < 50);
        }

        /// <summary>
        /// Hook that UpdateWarningIcon calls after the per-condition warning icons are set and
        /// before the tab icon is derived.
        /// </summary>
        public virtual void InitIconInfo()
        {
        }

        public virtual void UpdateWarningIcon()
        {
            // A condition shows its warning when it requires a barcode (SpecifiedUsedBarcode) but
            // still has index 0 selected, and both it and the tab are enabled.
            RuleConditionList.ToList().ForEach(r => r.WarningIconVisibility = r.SelectedIndex == 0 && IsEnable && r.IsEnable && r.SpecifiedUsedBarcode  ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
            InitIconInfo();
            // The tab icon stays hidden only if the tab is disabled or at least one condition is
            // enabled, and also no condition shows a warning or macro icon. For example, an
            // enabled tab whose two conditions are both disabled shows the icon.
            WarningIconVisibility = (!IsEnable || (RuleConditionList.Count != 0 && !RuleConditionList.All(r => !r.IsEnable))) && !RuleConditionList.Any(r => r.WarningIconVisibility == System.Windows.Visibility.Visible || r.MacroIconVisibility == System.Windows.Visibility.Visible)
                                    ? System.Windows.Visibility.Collapsed
                                    : System.Windows.Visibility.Visible;
            // The no-rule text applies when the tab is enabled but no condition is enabled,
            // including an empty list.
            var noRule = !IsEnable || (RuleConditionList.Count != 0 && !RuleConditionList.All(r => !r.IsEnable))? string.Empty : Properties.Resources.AddRuleW_ButtonIcon_NoRule ?? "";
            // Warnings only give the no-barcode text, macro icons only give the no-file text, both
            // give the two joined by a line break, and neither gives an empty string.
            var warningText = !RuleConditionList.Any(r => r.WarningIconVisibility == System.Windows.Visibility.Visible)
                ? !RuleConditionList.Any(r => r.MacroIconVisibility == System.Windows.Visibility.Visible)
                    ? ""
                    : Properties.Resources.AddRuleW_ButtonIcon_NoFile ?? ""
                : !RuleConditionList.Any(r => r.MacroIconVisibility == System.Windows.Visibility.Visible)
                    ? Properties.Resources.AddRuleW_ButtonIcon_NoBarCode ?? ""
                    : Properties.Resources.AddRuleW_ButtonIcon_NoBarCode + Environment.NewLine + Properties.Resources.AddRuleW_ButtonIcon_NoFile;
            WarningIconToolTip = warningText;
            // The no-rule text, when present, takes priority over the warning text.
            WarningIconToolTip = !string.IsNullOrEmpty(noRule) ? noRule : WarningIconToolTip;
        }

        public void SortRuleConditionItem()
        {
            // Iterates a snapshot while reading positions from the live list, giving 1-based
            // numbers in display order and the same total count to every item.
            RuleConditionList.ToList().ForEach(rule =>
            {
                rule.RuleNumber = RuleConditionList.IndexOf(rule) + 1;
                rule.RuleCount = RuleConditionList.Count;
            });
        }

        public void DeleteConditionItem(BaseRuleConditionItemViewModel item)
        {
            // Confirmation is asked before the membership check, so the prompt appears even for an
            // item that is not in the list.
            if (!MessageBoxUtil.DeleteSure(null)) return;
            if (!RuleConditionList.Contains(item)) return;
            RuleConditionList.Remove(item);
            // Renumbering is needed because removal leaves a gap in RuleNumber values.
            SortRuleConditionItem();
            IsToEnd.Value = true;

        }

        public void MoveUp(BaseRuleConditionItemViewModel item)
        {
            if (!RuleConditionList.Contains(item)) return;
            var index = RuleConditionList.IndexOf(item);
            // Move shifts the item one place earlier, and the renumbering that follows keeps
            // RuleNumber equal to the new position.
            RuleConditionList.Move(index, index - 1);
            SortRuleConditionItem();
        }

        public void MoveDown(BaseRuleConditionItemViewModel item)
        {
            if (!RuleConditionList.Contains(item)) return;
            var index = RuleConditionList.IndexOf(item);
            RuleConditionList.Move(index, index + 1);
            SortRuleConditionItem();
        }

        /// <summary>
        /// Empty here; AddConditionCommand calls it, so adding a condition depends on an override.
        /// </summary>
        public virtual void AddConditionItem()
        {

        }
    }
}
