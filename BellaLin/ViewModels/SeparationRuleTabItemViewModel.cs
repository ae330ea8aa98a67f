/*
 * Separation tab of a rule: the separation switch, page-count mode and page count, plus the
 * barcode condition rows from the base class. The condition list is enabled only when separation
 * is on and page-count mode is off, and both flag setters recompute that through SetEnabled. The
 * constructor copies the barcode list into BarcodeList, loads the flags and count from
 * RuleSeparationSetting, then adds one row per saved SeparationProfile. GetSettings rebuilds that
 * setting from the current state.
 */
using BellaLin.Models.V2;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// 分割設定　タブ
    /// </summary>
    public class SeparationRuleTabItemViewModel : BaseRuleTabItemViewModel
    {
        private bool _separationEnable;

        public bool SeparationEnable
        {
            get => _separationEnable;
            set
            {
                _separationEnable = value;
                SetEnabled();
                OnPropertyChanged("SeparationEnable");
            }
        }

        private bool _isPageCountSpecified;

        public bool IsPageCountSpecified
        {
            get => _isPageCountSpecified;
            set
            {
                _isPageCountSpecified = value;
                SetEnabled();
                OnPropertyChanged("IsPageCountSpecified");
            }
        }

        private string _pageCount = "1";

        public string PageCount
        {
            get => _pageCount;
            set
            {
                // 文字列が数値型に変換できるか
                _pageCount = value;
                // A bad value is corrected by assigning the property again: the nested call stores
                // the fixed text and raises PropertyChanged, then the outer call raises it once
                // more. For example, "150" becomes "99", "0", "-3" or "abc" become "1", and "42"
                // is kept.
                if (int.TryParse(_pageCount, out int count))
                {
                    if (count > 99)　// 100ページ以上入力した場合
                    {
                        PageCount = "99";
                    }
                    else if (count < 1) // 0ページ、または負の値が入力された場合
                    {
                        PageCount = "1";
                    }
                }
                else
                {
                    PageCount = "1";
                }
                OnPropertyChanged("PageCount");
            }
        }

        public SeparationRuleTabItemViewModel(RuleSeparationSetting setting, List<EditBarcodeViewModel> barcodeList, Subject<List<EditBarcodeViewModel>> subject) : base(subject)
        {
            barcodeList.ForEach(BarcodeList.Add);
            // Each flag setter calls SetEnabled, so IsEnable is right once both flags are loaded.
            IsPageCountSpecified = setting.SeparationMode.Mode == Models.V1.SeparationMode.SpecifiedPage;
            SeparationEnable = setting.SeparationMode.Monitoring;
            // Set after the flags, and passed through the setter, so a saved value outside 1–99 is
            // clamped on load.
            PageCount = setting.SeparationMode.PageCount.ToString();

            LoadRuleCondition(setting);
        }
        public void SetEnabled()
        {
            IsEnable = (!IsPageCountSpecified) && SeparationEnable;
        }

        public override void AddConditionItem()
        {
            // Adds a row for a new empty profile with its own copy of BarcodeList, re-sorts the
            // rows, then sets IsToEnd.
            RuleConditionList.Add(new SeparationConditionItemViewModel(new SeparationProfile(), Subject, UpdateUsedBarcodeListSubject, BarcodeList.ToList(), DeleteConditionItem, WarningVisibilitySubject));
            SortRuleConditionItem();
            IsToEnd.Value = true;
        }

        public void LoadRuleCondition(RuleSeparationSetting setting)
        {
            setting.SeparationProfiles.ForEach(x => RuleConditionList.Add(new SeparationConditionItemViewModel(x, Subject, UpdateUsedBarcodeListSubject, BarcodeList.ToList(), DeleteConditionItem, WarningVisibilitySubject)));
        }

        public RuleSeparationSetting GetSettings()
        {
            var setting = new RuleSeparationSetting();
            // The cast holds because rows are added only by AddConditionItem and
            // LoadRuleCondition, both of which create SeparationConditionItemViewModel.
            RuleConditionList.ToList().ForEach(x => setting.SeparationProfiles.Add(((SeparationConditionItemViewModel)x).GetSettings()));
            setting.SeparationMode = new SeparationGeneralSetting
            {
                Mode = IsPageCountSpecified ? Models.V1.SeparationMode.SpecifiedPage : Models.V1.SeparationMode.SpecifiedProfile,
                Monitoring = SeparationEnable,
                PageCount = PageCount,
            };
            return setting;
        }
    }
}
