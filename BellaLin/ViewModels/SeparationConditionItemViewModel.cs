/*
 * Maps a separation rule between a saved SeparationProfile and an editable rule item. The
 * constructor hands the barcode subjects, list, delete action and warning subject to the base
 * class, then copies ID, enabled state, barcode-page deletion and the chosen barcode from the
 * profile. GetSettings reverses the mapping into a new profile, saving index 0 as an empty barcode
 * name.
 */
using BellaLin.Models;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using SeparationProfile = BellaLin.Models.V2.SeparationProfile;
using System.Linq;
using System;
using System.Collections.Generic;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// Rule item that splits documents at barcode pages. It passes no up/down actions, so these
    /// callbacks cannot reorder it.
    /// </summary>
    public class SeparationConditionItemViewModel : BaseRuleConditionItemViewModel
    {
        /// <summary>
        /// Whether pages containing the barcode are dropped. It round-trips through
        /// OutputSetting.DelBarcodePage.
        /// </summary>
        private bool _isDeleteContainsBarcodePage;
        public bool IsDeleteContainsBarcodePage 
        {
            get => _isDeleteContainsBarcodePage;
            set
            {
                _isDeleteContainsBarcodePage = value;
                OnPropertyChanged(nameof(IsDeleteContainsBarcodePage));
            }
        }

        public SeparationConditionItemViewModel(SeparationProfile setting,
            System.Reactive.Subjects.Subject<List<EditBarcodeViewModel>> subject,
            System.Reactive.Subjects.Subject<List<EditBarcodeViewModel>> updateGeneralBarcodeListSubject,
            List<EditBarcodeViewModel> barcodeList,
            Action<BaseRuleConditionItemViewModel> delete,
            System.Reactive.Subjects.Subject<bool> warningSubject)
            : base(subject, updateGeneralBarcodeListSubject, barcodeList, setting.SelectedBarcodeName, null, null, delete, warningSubject)
        {
            RuleNumber = setting.ID;
            IsEnable = setting.Monitoring;
            // Matching is by exact name, and if names repeat, the first match in UsedBarcodeList
            // wins.
            SelectedItem = UsedBarcodeList.FirstOrDefault(x => x.Name == setting.SelectedBarcodeName);
            // An unknown saved barcode name falls back to index 0, the slot saved as no barcode.
            SelectedIndex = SelectedItem != null ? UsedBarcodeList.IndexOf(SelectedItem) : 0;
            IsDeleteContainsBarcodePage = setting.OutputSetting.DelBarcodePage;
        }

        /// <summary>
        /// Builds a new profile on every call. Only DelBarcodePage is set in OutputSettings, so its
        /// other members stay as its constructor leaves them.
        /// </summary>
        public SeparationProfile GetSettings()
        {
            return new SeparationProfile()
            {
                ID = RuleNumber,
                Monitoring = IsEnable,
                SelectedBarcodeName = SelectedIndex == 0 ? String.Empty : UsedBarcodeList[SelectedIndex].Name,
                OutputSetting = new OutputSettings()
                {
                    DelBarcodePage = IsDeleteContainsBarcodePage,
                }
            };
        }
    }
}
