/*
 * Edits one file-move rule condition: it loads a FileMoveProfile into this view model and an
 * InsertMacroViewModel, and GetSettings rebuilds a profile from them. The folder path and custom
 * path macro live in InsertMacroVm. Changes to append mode, counter macro placement and file
 * format are pushed as true on the warning subject passed in. IsInvalidPath checks the sample file
 * name produced by the macro for characters that are not allowed.
 */
using BellaLin.Models;
using BellaLin.Models.V2;
using BellaLin.ViewModels.Command;
using BellaLin.ViewModels.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaLin.ViewModels
{
    public class FileMoveConditionItemViewModel : BaseRuleConditionItemViewModel
    {
        private bool _appendWriteMode;
        public bool AppendWriteMode
        {
            get => _appendWriteMode;
            set
            {
                _appendWriteMode = value;
                OnPropertyChanged(nameof(AppendWriteMode));
                // Notifies the shared warning subject of the change; the null check covers an
                // assignment made while the field is still unset.
                _warningSubject?.OnNext(true);
            }
        }
        private System.Windows.Visibility _appendWriteModeVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility AppendWriteModeVisibility
        {
            get => _appendWriteModeVisibility;
            set
            {
                _appendWriteModeVisibility = value;
                OnPropertyChanged(nameof(AppendWriteModeVisibility));
            }
        }
        private string _appendWriteModeTooltip = string.Empty;
        public string AppendWriteModeTooltip
        {
            get => _appendWriteModeTooltip;
            set
            {
                _appendWriteModeTooltip = value;
                OnPropertyChanged(nameof(AppendWriteModeTooltip));
            }
        }
        private int _selectedAppendWriteModeIndex;
        public int SelectedAppendWriteModeIndex
        {
            get => _selectedAppendWriteModeIndex;
            set
            {
                _selectedAppendWriteModeIndex = value;
                OnPropertyChanged(nameof(SelectedAppendWriteModeIndex));
            }
        }

        public DelegateCommand BrowserCommand { get; }

        private System.Reactive.Subjects.Subject<bool> _warningSubject;
        public FileMoveConditionItemViewModel(FileMoveProfile setting, 
            System.Reactive.Subjects.Subject<List<EditBarcodeViewModel>> subject,
            System.Reactive.Subjects.Subject<List<EditBarcodeViewModel>> updateGeneralBarcodeListSubject,
            List<EditBarcodeViewModel> barcodeList, 
            Action<BaseRuleConditionItemViewModel> up, 
            Action<BaseRuleConditionItemViewModel> down, 
            Action<BaseRuleConditionItemViewModel> delete, 
            System.Reactive.Subjects.Subject<bool> warningSubject,
            Func<string> getHotFolderPath)
            : base(subject, updateGeneralBarcodeListSubject, barcodeList, setting.SelectedBarcodeName, up, down, delete, warningSubject)
        {
            // Assigned before AppendWriteMode is set below, so that this first assignment already
            // notifies the subject.
            _warningSubject = warningSubject;
            RuleNumber = setting.ID;
            IsEnable = setting.Monitoring;
            SelectedItem = UsedBarcodeList.FirstOrDefault(x => x.Name == setting.SelectedBarcodeName);
            // If no barcode matches the saved name, for example when it is empty, index 0 is used;
            // GetSettings writes index 0 back as an empty name, so the two match on save and load.
            SelectedIndex = SelectedItem != null ? UsedBarcodeList.IndexOf(SelectedItem) : 0;

            // An empty saved folder path is replaced with the default folder.
            InsertMacroVm = new InsertMacroViewModel(
                setting.OutputSetting.CustomPath,
                true, 
                true,
                true, 
                getHotFolderPath,
                setting.OutputSetting.FolderPath == string.Empty 
                    ? InsertMacroViewModel.GetDefaultFolder()
                    : setting.OutputSetting.FolderPath);

            // Only the exact value "top" maps to index 0; any other value becomes 1 and is saved
            // back as "bottom".
            SelectedAppendWriteModeIndex = setting.OutputSetting.Position == "top" ? 0 : 1;
            AppendWriteMode = setting.OutputSetting.AppendWriteMode;

            InsertMacroVm.MacroSubject.Subscribe(x => UpdateWarningIcon(warningSubject));
            InsertMacroVm.NeedAddCounterMacroToEndSubject.Subscribe(x => warningSubject.OnNext(true));
            // FileFormatSubject is accessed through the type, so every instance subscribes to the
            // same source.
            InsertMacroViewModel.FileFormatSubject.Subscribe(x => warningSubject.OnNext(true));
            
            SpecifiedUsedBarcode = setting.BarcodeEnable;

            BrowserCommand = new DelegateCommand(o => Browser(o as System.Windows.Window), () => true);
        }

        public override bool CanNotScroll()
        {
            // Scrolling is blocked while any of the three dropdowns is open.
            return IsDropDownOpen || IsItemEnabledDropDownOpen || InsertMacroVm.IsMacroDropDownOpen;
        }

        private void Browser(System.Windows.Window window)
        {
            var newFolderPath = FileSystemDialogUtil.FolderDialog(InsertMacroVm.FolderPath, window, string.Empty);
            // An empty result from the dialog leaves the current folder unchanged.
            if (newFolderPath == string.Empty)
            {
                return;
            }
            InsertMacroVm.FolderPath = newFolderPath;
        }

        public FileMoveProfile GetSettings()
        {
            return new FileMoveProfile()
            {
                ID = RuleNumber,
                Monitoring = IsEnable,
                BarcodeEnable = SpecifiedUsedBarcode,
                SelectedBarcodeName = SelectedIndex == 0 ? String.Empty : UsedBarcodeList[SelectedIndex].Name,
                OutputSetting = new FileMoveOutputSetting()
                {
                    FolderPath = InsertMacroVm.FolderPath,
                    CustomPath = InsertMacroVm.Macro,
                    Position = SelectedAppendWriteModeIndex == 0 ? "top" : "bottom",
                    AppendWriteMode = AppendWriteMode
                }
            };
        }

        public override  bool IsInvalidPath()
        {
            char[] invalidChar = {'\\', '/', ':', '*', '?', '"', '<', '>', '|'};
            string prefix = InsertMacroVm.Macro == string.Empty ? InsertMacroVm.FolderPath : $"{InsertMacroVm.FolderPath}\\";
            // The folder prefix is cut off so that only the macro-generated part is checked. The
            // backslash is counted only when a macro exists, because then a separator comes
            // between the folder and the name. For example, with folder C:\out, a non-empty macro
            // and sample C:\out\a\b.txt, the remainder a\b.txt contains a backslash and the result
            // is true. The sample name must be at least as long as the prefix.
            return InsertMacroVm.SampleFileName.Substring(prefix.Length).Any(x => invalidChar.Contains(x));
        }
    }
}
