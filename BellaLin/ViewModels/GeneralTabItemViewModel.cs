/*
 * Holds the general part of a rule: its name, which files it targets (all, by file name, or by
 * metadata) and its list of barcodes. The add, edit and delete commands open modal dialogs. After
 * each change they push a copy of the barcode list through UpdateBarcodeListSubject so other tabs
 * can refresh. Barcodes created from condition rows arrive through AddUsedBarcodes. GetSettings
 * rebuilds a RuleGeneralSetting from the current values, converting each barcode with its own
 * GetSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows;
using BellaLin.Models.Util;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using BellaLin.ViewModels.Command;
using BellaLin.ViewModels.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;
using IdObject = BellaLin.Models.V2.IdObject;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// ルールの全般タブ: ルール名、対象ファイル、バーコードの一覧
    /// </summary>
    public class GeneralTabItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The add command is available only while fewer than this many barcodes are listed.
        /// </summary>
        public const int MaxBarcodeCount = 50;
        private string _name;
        private ProfileMode _mode;
        /// <summary>
        /// A value of -1 means nothing is selected, which disables the edit and delete commands.
        /// </summary>
        private int _selectedBarcodeIndex = -1;

        public event PropertyChangedEventHandler PropertyChanged;

        public GeneralTabItemViewModel(RuleGeneralSetting setting)
        {
            _name = setting.Name;
            _mode = setting.Mode;
            // A missing FileNameObject becomes an empty name and a missing MetadataObject a new
            // default one, so both properties start non-null.
            FileName = setting.FileNameObject?.FileName ?? string.Empty;
            MetadataObject = setting.MetadataObject ?? new MetadataObject();
            // Listed barcodes are created unselected and not clickable.
            setting.ProcessingObject.IdObjects.ForEach(x => BarcodeList.Add(new EditBarcodeViewModel(x, false, false)));

            AddBarcodeCommand = new DelegateCommand(o => AddBarcode(o as Window), () => BarcodeList.Count < MaxBarcodeCount);
            EditBarcodeCommand = new DelegateCommand(o => EditBarcode(o as Window), () => SelectedBarcodeIndex >= 0);
            DeleteBarcodeCommand = new DelegateCommand(o => DeleteBarcode(o as Window), () => SelectedBarcodeIndex >= 0);
            MetadataCommand = new DelegateCommand(o => EditMetadata(o as Window), () => true);
        }

        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(nameof(Name)); }
        }

        public ProfileMode Mode
        {
            get => _mode;
            set
            {
                // Notifies the three radio properties, not Mode itself.
                _mode = value;
                OnPropertyChanged(nameof(IsAllFiles));
                OnPropertyChanged(nameof(IsFileName));
                OnPropertyChanged(nameof(IsMetadata));
            }
        }

        public bool IsAllFiles
        {
            get => Mode == ProfileMode.ID;
            // Assigning false is ignored. Checking another radio changes Mode through that radio's
            // own setter.
            set { if (value) Mode = ProfileMode.ID; }
        }

        public bool IsFileName
        {
            get => Mode == ProfileMode.FileName;
            set { if (value) Mode = ProfileMode.FileName; }
        }

        public bool IsMetadata
        {
            get => Mode == ProfileMode.Metadata;
            set { if (value) Mode = ProfileMode.Metadata; }
        }

        /// <summary>
        /// メタデータの項目を表示するか(Setting.ini の visible_meta_info)
        /// </summary>
        public Visibility MetadataVisibility => IniUtil.metaInfo == "yes" ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// 対象ファイル名
        /// </summary>
        public string FileName { get; set; }

        public MetadataObject MetadataObject { get; private set; }

        public ObservableCollection<EditBarcodeViewModel> BarcodeList { get; } = new ObservableCollection<EditBarcodeViewModel>();

        public int SelectedBarcodeIndex
        {
            get => _selectedBarcodeIndex;
            set { _selectedBarcodeIndex = value; OnPropertyChanged(nameof(SelectedBarcodeIndex)); }
        }

        /// <summary>
        /// バーコードの一覧が変わったときに、他のタブへ新しい一覧を通知します。
        /// </summary>
        public Subject<List<EditBarcodeViewModel>> UpdateBarcodeListSubject { get; } = new Subject<List<EditBarcodeViewModel>>();

        public DelegateCommand AddBarcodeCommand { get; }

        public DelegateCommand EditBarcodeCommand { get; }

        public DelegateCommand DeleteBarcodeCommand { get; }

        public DelegateCommand MetadataCommand { get; }

        /// <summary>
        /// 条件行で追加されたバーコードを一覧に加え、他のタブへ通知します。一覧にあるバーコードはそのまま残ります。
        /// </summary>
        public void AddUsedBarcodes(List<EditBarcodeViewModel> usedBarcodes)
        {
            // Barcodes are matched by Id, so one whose Id is already listed is skipped. The
            // notification is sent even when nothing was added.
            usedBarcodes.Where(b => BarcodeList.All(x => x.Id != b.Id)).ToList().ForEach(BarcodeList.Add);
            UpdateBarcodeListSubject.OnNext(BarcodeList.ToList());
        }

        public RuleGeneralSetting GetSettings()
        {
            return new RuleGeneralSetting
            {
                Name = Name,
                Mode = Mode,
                FileNameObject = new FileNameObject { FileName = FileName },
                MetadataObject = MetadataObject,
                ProcessingObject = new Models.V2.ProcessingObject { IdObjects = BarcodeList.Select(b => b.GetSettings()).ToList() }
            };
        }

        private void AddBarcode(Window owner)
        {
            // Starts from a new IdObject, with every current name counted as taken.
            var result = ShowBarcodeDialog(owner, new IdObject(), BarcodeList.Select(b => b.Name).ToList());
            if (result.Item1)
            {
                BarcodeList.Add(new EditBarcodeViewModel(result.Item2, false, false));
                UpdateBarcodeListSubject.OnNext(BarcodeList.ToList());
            }
        }

        private void EditBarcode(Window owner)
        {
            var index = SelectedBarcodeIndex;
            // The index is captured before the dialog opens, so the same slot is replaced
            // afterwards.
            var barcode = BarcodeList[index];
            // The edited barcode's own name is excluded, compared by reference, so keeping the
            // name unchanged is allowed.
            var result = ShowBarcodeDialog(owner, barcode.GetSettings(), BarcodeList.Where(b => b != barcode).Select(b => b.Name).ToList());
            if (result.Item1)
            {
                // The slot gets a new view model built from the dialog result instead of the old
                // instance being updated.
                BarcodeList[index] = new EditBarcodeViewModel(result.Item2, false, false);
                UpdateBarcodeListSubject.OnNext(BarcodeList.ToList());
            }
        }

        private void DeleteBarcode(Window owner)
        {
            // Removes only after the user confirms. The index is read after the confirmation
            // dialog closes.
            if (MessageBoxUtil.DeleteSure(owner))
            {
                BarcodeList.RemoveAt(SelectedBarcodeIndex);
                UpdateBarcodeListSubject.OnNext(BarcodeList.ToList());
            }
        }

        private void EditMetadata(Window owner)
        {
            var window = new MetadataSettingWindow();
            var vm = new MetadataSettingViewModel(MetadataObject, window.Close, window.MetaDataTargetFileAttrIsValid);
            window.DataContext = vm;
            WindowHelper.ShowDialogOnCenter(window, owner);
            // MetadataObject is replaced only when the result flag is true; otherwise the previous
            // object stays.
            var result = vm.GetResult();
            if (result.Item1)
            {
                MetadataObject = result.Item2;
            }
        }

        /// <summary>
        /// Blocks until the dialog closes, then returns its accept flag together with the rebuilt
        /// IdObject.
        /// </summary>
        private static (bool, IdObject) ShowBarcodeDialog(Window owner, IdObject setting, List<string> takenNames)
        {
            var window = new EditBarcodeWindow();
            var vm = new EditBarcodeViewModel(setting, window.Close, takenNames);
            window.DataContext = vm;
            WindowHelper.ShowDialogOnCenter(window, owner);
            return vm.GetResult();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
