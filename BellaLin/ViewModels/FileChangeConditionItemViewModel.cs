/*
 * Turns a saved FileChangeProfile into an editable rule row and back again. The constructor fills
 * the three output formats, copies the saved values, strips a trailing "[COUNTER]" into a flag and
 * only then creates InsertMacroVm; GetSettings re-appends the counter and writes the current
 * choices into a new profile. Changes to the file-name switch, the counter flag, the sample file
 * name or the format, along with the base row's triggers, all call the UpdateWarningIcon override,
 * which does nothing until InsertMacroVm exists.
 */
using Livet;
using BellaLin.Models.V2;
using Reactive.Bindings;
using System;
using System.Linq;
using System.Collections.Generic;
using BellaLin.Properties;
using BellaLin.ViewModels;
using BellaLin.ViewModels.Command;
using System.Reactive.Subjects;
using System.Windows;
using BellaLin.Views;
using BellaLin.Views.Helper;
using System.ComponentModel;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// RuleWindowが所持する子Viewのデータ
    /// </summary>
    public class FileChangeConditionItemViewModel : BaseRuleConditionItemViewModel
    {
        /// <summary>
        /// Index into FileFormatList, whose order is PDF, PDFA, TIFF as filled in the constructor.
        /// </summary>
        private int _selectedFileFormatIndex;

        public int SelectedFileFormatIndex
        {
            get => _selectedFileFormatIndex;
            set
            {
                _selectedFileFormatIndex = value;
                // The format name is pushed into InsertMacroVm only once it exists; during
                // construction it is still null, which is why the constructor sets FileFormat
                // separately later.
                if (_selectedFileFormatIndex != -1 && InsertMacroVm != null) InsertMacroVm.FileFormat = FileFormatList[_selectedFileFormatIndex].Name;
                OnPropertyChanged(nameof(SelectedFileFormatIndex));
                SelectedFileFormatIndexSubject.OnNext(SelectedFileFormatIndex);
            }
        }

        private Visibility _fileFormatIconVisibility = Visibility.Collapsed;
        public Visibility FileFormatIconVisibility
        {
            get => _fileFormatIconVisibility;
            set
            {
                _fileFormatIconVisibility = value;
                OnPropertyChanged(nameof(FileFormatIconVisibility));
            }
        }

        private string _fileFormatIconTooltip = string.Empty;
        public string FileFormatIconTooltip
        {
            get => _fileFormatIconTooltip;
            set
            {
                _fileFormatIconTooltip = value;
                OnPropertyChanged(nameof(FileFormatIconTooltip));
            }
        }

        private Visibility _addCounterIconVisibility = Visibility.Collapsed;
        public Visibility AddCounterIconVisibility
        {
            get => _addCounterIconVisibility;
            set
            {
                _addCounterIconVisibility = value;
                OnPropertyChanged(nameof(AddCounterIconVisibility));
            }
        }

        private string _addCounterIconTooltip = string.Empty;
        public string AddCounterIconTooltip
        {
            get => _addCounterIconTooltip;
            set
            {
                _addCounterIconTooltip = value;
                OnPropertyChanged(nameof(AddCounterIconTooltip));
            }
        }

        private bool _canChangeFileName;

        public bool CanChangeFileName
        {
            get => _canChangeFileName;
            set
            {
                _canChangeFileName = value;
                OnPropertyChanged(nameof(CanChangeFileName));
                CanChangeFileNameSubject.OnNext(CanChangeFileName);
            }
        }

        /// <summary>
        /// The constructor subscribes only after setting CanChangeFileName, so the initial value
        /// does not trigger a warning update.
        /// </summary>
        public Subject<bool> CanChangeFileNameSubject { get; } = new Subject<bool>();

        public ReactiveCollection<FileFormatItemViewModel> FileFormatList { get; } = new ReactiveCollection<FileFormatItemViewModel>();

        private bool _isFileFormatDropDownOpen;
        public bool IsFileFormatDropDownOpen
        {
            get => _isFileFormatDropDownOpen;
            set
            {
                _isFileFormatDropDownOpen = value;
                OnPropertyChanged(nameof(IsFileFormatDropDownOpen));
            }
        }

        /// <summary>
        /// Fires after every SelectedFileFormatIndex assignment, including -1 and unchanged values.
        /// </summary>
        public Subject<int> SelectedFileFormatIndexSubject = new Subject<int>();

        /// <summary>
        /// One format choice; the constructor sets the fields directly, so building an item raises
        /// no PropertyChanged.
        /// </summary>
        public class FileFormatItemViewModel : INotifyPropertyChanged
        {
            private string _name = string.Empty;
            public string Name
            {
                get => _name;
                set
                {
                    _name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
            private bool _isSelected;
            public bool IsSelected
            {
                get => _isSelected;
                set
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;
            public void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public FileFormatItemViewModel(string name, bool isSelected)
            {
                _name = name;
                _isSelected = isSelected;
            }

            /// <summary>
            /// Returns Name, so any text rendering of the item shows the format name.
            /// </summary>
            public override string ToString() => Name;
        }

        public FileChangeConditionItemViewModel(
            FileChangeProfile setting,
            Subject<List<EditBarcodeViewModel>> subject,
            Subject<List<EditBarcodeViewModel>> updateGeneralBarcodeListSubject,
            List<EditBarcodeViewModel> barcodeList,
            Action<BaseRuleConditionItemViewModel> up,
            Action<BaseRuleConditionItemViewModel> down,
            Action<BaseRuleConditionItemViewModel> delete,
            Subject<bool> warningSubject) : base(subject, updateGeneralBarcodeListSubject, barcodeList, setting.SelectedBarcodeName, up, down, delete, warningSubject)
        {
            FileFormatList.Add(new FileFormatItemViewModel(Resources.MainWGeneral_CommonSetting_ComBoxItem_PDF, false));
            FileFormatList.Add(new FileFormatItemViewModel(Resources.MainWGeneral_CommonSetting_ComBoxItem_PDFA, false));
            FileFormatList.Add(new FileFormatItemViewModel(Resources.MainWGeneral_CommonSetting_ComBoxItem_TIFF, false));

            // This and the assignments below fire base and local subjects, but any handler reaches
            // the UpdateWarningIcon override, which returns early because InsertMacroVm is still
            // null.
            CanChangeFileName = setting.OutputSetting.FileNameEnable;
            // A saved format that is not one of the three names (e.g. saved under another UI
            // language) falls back to the first one, PDF.
            SelectedFileFormatIndex = Math.Max(0, FileFormatList.Select(x => x.Name).ToList().IndexOf(setting.OutputSetting.FileFormat));
            // Set once here; the SelectedFileFormatIndex setter does not change IsSelected later.
            FileFormatList[SelectedFileFormatIndex].IsSelected = true;
            RuleNumber = setting.ID;
            IsEnable = setting.Monitoring;
            SpecifiedUsedBarcode = setting.BarcodeEnable;

            // The base constructor only queues its selections on the dispatcher, so the selection
            // is set here at once; the queued actions still run afterwards.
            SelectedItem = UsedBarcodeList.FirstOrDefault(x => x.Name == setting.SelectedBarcodeName);
            SelectedIndex = SelectedItem != null ? UsedBarcodeList.IndexOf(SelectedItem) : 0;

            var macro = setting.OutputSetting.FileName;
            var counterMacro = "[COUNTER]";
            // Example: "Scan_[COUNTER]" with the flag on becomes "Scan_"; with the flag off the
            // macro keeps "[COUNTER]" as typed text.
            if (setting.OutputSetting.FileName.EndsWith(counterMacro) && setting.NeedAddCounterMacroToEnd)
            {
                macro = macro.Substring(0, macro.Length - counterMacro.Length);
            }
            InsertMacroVm = new InsertMacroViewModel(macro, true, false, false, null, "");
            // Copies the saved format string as it is, not the name picked by the fallback above.
            InsertMacroVm.FileFormat = setting.OutputSetting.FileFormat;
            InsertMacroVm.NeedAddCounterMacroToEnd = setting.NeedAddCounterMacroToEnd;

            // Subscribed after the initial values are set, so only later edits to these four
            // trigger UpdateWarningIcon.
            CanChangeFileNameSubject.Subscribe(x =>
            {
                UpdateWarningIcon(warningSubject);
            });
            InsertMacroVm.NeedAddCounterMacroToEndSubject.Subscribe(x =>
            {
                UpdateWarningIcon(warningSubject);
            });
            InsertMacroVm.SampleFileNameSubject.Subscribe(x =>
            {
                UpdateWarningIcon(warningSubject);
            });
            SelectedFileFormatIndexSubject.Subscribe(x =>
            {
                UpdateWarningIcon(warningSubject);
            });
        }

        public override void UpdateWarningIcon(Subject<bool> warningSubject)
        {
            // Base subscriptions fire while the constructor is still assigning initial values,
            // before InsertMacroVm is set.
            if (InsertMacroVm == null) return;
            base.UpdateWarningIcon(warningSubject);
        }

        /// <summary>
        /// True only when renaming is on, the rule is enabled, no counter is appended and the
        /// sample file name is empty, e.g. for a blank macro.
        /// </summary>
        public bool NeedShowWarningIcon()
        {
            return CanChangeFileName && IsEnable && !InsertMacroVm.NeedAddCounterMacroToEnd && string.IsNullOrEmpty(InsertMacroVm.SampleFileName);
        }

        /// <summary>
        /// Adds the macro and format drop-downs to the base check; InsertMacroVm must be set.
        /// </summary>
        public override bool CanNotScroll() => IsDropDownOpen || IsItemEnabledDropDownOpen
            || InsertMacroVm.IsMacroDropDownOpen || IsFileFormatDropDownOpen;

        /// <summary>
        /// ViewModelデータを設定データに変換
        /// </summary>
        public FileChangeProfile GetSettings()
        {
            // Reverses the constructor: with NeedAddCounterMacroToEnd on, "Scan_" is saved as
            // "Scan_[COUNTER]".
            var fileName = InsertMacroVm.Macro;
            if (InsertMacroVm.NeedAddCounterMacroToEnd)
            {
                fileName += "[COUNTER]";
            }
            // Index 0 is the None entry and is saved as an empty barcode name; the format is saved
            // by the Name of its FileFormatList entry.
            return new FileChangeProfile()
            {
                ID = RuleNumber,
                Monitoring = IsEnable,
                NeedAddCounterMacroToEnd = InsertMacroVm.NeedAddCounterMacroToEnd,
                BarcodeEnable = SpecifiedUsedBarcode,
                SelectedBarcodeName = SelectedIndex == 0 ? string.Empty : UsedBarcodeList[SelectedIndex].Name,
                OutputSetting = new FileChangeOutputSetting()
                {
                    FileFormat = FileFormatList[SelectedFileFormatIndex].Name,
                    FileNameEnable = CanChangeFileName,
                    FileName = fileName
                },
            };
        }

    }
}
