/*
 * Represents one barcode definition: an IdObject holding a name, a content string, a search area
 * and per-type read settings. The constructor chosen sets its role: a placeholder option with an
 * empty id, an entry in a list, or the edit dialog. The list and dialog forms edit the copy
 * returned by DeepCopy and show one BarcodeRowViewModel for each BarcodeType value, filled from
 * the saved entries. In the dialog, the area button edits that copy through AreaWindow, and OK
 * checks the name and that some type is enabled before flagging acceptance. GetSettings rebuilds
 * an IdObject from the copy, the name and the rows, and GetResult pairs it with that flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BellaLin.Models.Util;
using BellaLin.Models.V1;
using BellaLin.Properties;
using BellaLin.ViewModels.Command;
using BellaLin.ViewModels.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;
using IdObject = BellaLin.Models.V2.IdObject;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// バーコード一つのビューモデル。条件行のバーコード選択肢と、EditBarcodeWindow のビューモデルを兼ねます。
    /// </summary>
    public class EditBarcodeViewModel : Livet.ViewModel, INotifyPropertyChanged
    {
        private readonly IdObject _setting;
        private readonly Action _close;
        private readonly List<string> _takenNames;
        private string _name = string.Empty;
        private bool _canClick = true;
        private bool _isSelected;
        private bool _isAccept;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 選択肢(「なし」「追加」)
        /// </summary>
        public EditBarcodeViewModel()
        {
            // Only Id is set, to the empty Guid. DataBarcode stays empty and no list of taken
            // names is held.
            _setting = new IdObject { Id = Guid.Empty };
        }

        /// <summary>
        /// 登録済みのバーコード
        /// </summary>
        public EditBarcodeViewModel(IdObject setting, bool isSelected, bool canClick)
        {
            // Edits go to the object returned by DeepCopy rather than the one passed in. The name
            // is taken from the original.
            _setting = setting.DeepCopy();
            _name = setting.Name;
            _isSelected = isSelected;
            _canClick = canClick;
            DataBarcode = CreateRows(_setting.BarcodeSetting);
        }

        /// <summary>
        /// バーコード編集ダイアログ
        /// </summary>
        public EditBarcodeViewModel(IdObject setting, Action close, List<string> takenNames) : this(setting, false, true)
        {
            _close = close;
            _takenNames = takenNames;
            // Pressing Enter in the name box takes the same path as OK, including the EnableSet
            // and Validate checks.
            BarcodeNameEnterKeyCommand = new DelegateCommand(o => ButtonEvent("ButtonOkPressed"), () => true);
        }

        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(nameof(Name)); }
        }

        /// <summary>
        /// バーコードの識別子。値で比較します。
        /// </summary>
        public Guid Id
        {
            // The setter writes straight into the held setting object.
            get => _setting.Id;
            set => _setting.Id = value;
        }

        public bool CanClick
        {
            get => _canClick;
            set { _canClick = value; OnPropertyChanged(nameof(CanClick)); }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; OnPropertyChanged(nameof(IsSelected)); }
        }

        /// <summary>
        /// 選択肢を選んだときのコマンド(所有ウィンドウを引数に取ります)
        /// </summary>
        public ICommand Command { get; set; }

        public string Title => Resources.EditBarCodeW_HeadTitle;

        public string BarcodeName
        {
            get => Name;
            // BarcodeName and Name share _name. Only this setter also refreshes EnableSet, so
            // setting Name alone leaves the OK state stale.
            set { Name = value; OnPropertyChanged(nameof(BarcodeName)); OnPropertyChanged(nameof(EnableSet)); }
        }

        public int MaxLengthName => 32;

        public ICommand BarcodeNameEnterKeyCommand { get; }

        public bool EnableSet => !string.IsNullOrWhiteSpace(BarcodeName);

        public int SelectedLine { get; set; }

        /// <summary>
        /// 読み取るバーコードの種類の一覧
        /// </summary>
        public List<BarcodeRowViewModel> DataBarcode { get; } = new List<BarcodeRowViewModel>();

        /// <summary>
        /// 読み取った文字列と照合する文字列
        /// </summary>
        public string Content
        {
            get => _setting.Content;
            set => _setting.Content = value;
        }

        /// <summary>
        /// 読み取り範囲(%)
        /// </summary>
        public string AreaText => $"{_setting.SearchArea.Left},{_setting.SearchArea.Top} - {_setting.SearchArea.Right},{_setting.SearchArea.Bottom}";

        public IdObject GetSettings()
        {
            // Works on another copy so repeated calls do not grow or change _setting.
            var setting = _setting.DeepCopy();
            setting.Name = Name;
            // 元の並びを保ち、新たに選んだ種類を後ろに加えます。変更がなければ元と等しい設定になります。
            setting.BarcodeSetting.ForEach(b =>
            {
                // The first row with a matching type overwrites the entry's flags, and the row's
                // Option maps to FullAscii. A saved type with no matching row keeps its stored
                // flags.
                var row = DataBarcode.FirstOrDefault(r => r.Type == b.Type);
                if (row != null)
                {
                    b.Enable = row.Enable;
                    b.CheckDigit = row.CheckDigit;
                    b.FullAscii = row.Option;
                }
            });
            // Only enabled rows whose type is missing from the saved list are appended. For
            // example, with saved [EAN_8] and ITF newly enabled, EAN_8 stays in place and ITF is
            // added after it.
            setting.BarcodeSetting.AddRange(DataBarcode
                .Where(r => r.Enable && setting.BarcodeSetting.All(b => b.Type != r.Type))
                .Select(r => new Barcode { Type = r.Type, Enable = true, CheckDigit = r.CheckDigit, FullAscii = r.Option }));
            return setting;
        }

        public (bool, IdObject) GetResult()
        {
            return (_isAccept, GetSettings());
        }

        /// <summary>
        /// 入力の確認。問題がなければ null、あれば警告の文字列を返します。
        /// </summary>
        public string Validate()
        {
            // A null list, as with the list-only constructors, skips this check. The name match is
            // exact.
            if (_takenNames != null && _takenNames.Contains(BarcodeName))
            {
                return Resources.MsgBox_EditBarCodeW_Warning_SameName;
            }
            // At least one barcode type must be enabled.
            if (!DataBarcode.Any(r => r.Enable))
            {
                return Resources.MsgBox_EditBarCodeW_Warning_BarCodeNotRegistered;
            }
            return null;
        }

        public void ButtonEvent(string key)
        {
            switch (key)
            {
                case "ButtonSpecifyPressed":
                    var window = new AreaWindow();
                    // AreaWindow receives the working copy. On confirm, SetResult writes the
                    // bounds and image data into it and copies any backup image at once; AreaText
                    // is then refreshed.
                    var vm = new AreaWindowViewModel(_setting, window.Close);
                    window.DataContext = vm;
                    WindowHelper.ShowDialogOnCenter(window, null);
                    if (vm.IsAccept)
                    {
                        vm.SetResult(_setting);
                        OnPropertyChanged(nameof(AreaText));
                    }
                    break;
                case "ButtonOkPressed":
                    // Guards the Enter-key path, whose command can always execute, so a blank name
                    // does nothing.
                    if (!EnableSet)
                    {
                        return;
                    }
                    var warning = Validate();
                    if (warning != null)
                    {
                        MessageBoxUtil.InvalidStartPosition(warning);
                        return;
                    }
                    _isAccept = true;
                    _close();
                    break;
                case "ButtonCancelPressed":
                    _close();
                    break;
            }
        }

        private static List<BarcodeRowViewModel> CreateRows(List<Barcode> settings)
        {
            // Creates one row per BarcodeType value in enum order, numbered from 1. Saved flags
            // are matched by type with the first match winning, and types not saved start with
            // every flag off.
            return Enum.GetValues(typeof(BarcodeType)).Cast<BarcodeType>().Select((type, i) =>
            {
                var saved = settings.FirstOrDefault(b => b.Type == type);
                return new BarcodeRowViewModel
                {
                    No = i + 1,
                    Type = type,
                    Enable = saved?.Enable ?? false,
                    CheckDigit = saved?.CheckDigit ?? false,
                    Option = saved?.FullAscii ?? false
                };
            }).ToList();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// バーコードの種類一つの読み取り設定
    /// </summary>
    public class BarcodeRowViewModel
    {
        public int No { get; set; }

        public BarcodeType Type { get; set; }

        public string BarcodeType => Barcode.GetBarcodeName(Type);

        /// <summary>
        /// 使える文字
        /// </summary>
        public string Char => IsNumeric ? "0-9" : "ASCII";

        /// <summary>
        /// 桁数
        /// </summary>
        public string Range
        {
            // Fixed digit counts for the EAN and UPC types; every other type shows "-".
            get
            {
                switch (Type)
                {
                    case Models.V1.BarcodeType.EAN_8:
                    case Models.V1.BarcodeType.UPC_E:
                        return "8";
                    case Models.V1.BarcodeType.UPC_A:
                        return "12";
                    case Models.V1.BarcodeType.EAN_13:
                        return "13";
                    default:
                        return "-";
                }
            }
        }

        /// <summary>
        /// 読み取るか
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// チェックディジットを確認するか
        /// </summary>
        public bool CheckDigit { get; set; }

        /// <summary>
        /// フルアスキーで読むか
        /// </summary>
        public bool Option { get; set; }

        public bool IsSelectableCheckDigit => Barcode.IsSelectableCheckDigit(Type);

        public bool IsSelectableFullAscii => Barcode.IsSelectableFullAscii(Type);

        /// <summary>
        /// Only these five types show "0-9" under Char; all others show "ASCII".
        /// </summary>
        private bool IsNumeric => Type == Models.V1.BarcodeType.ITF || Type == Models.V1.BarcodeType.UPC_A || Type == Models.V1.BarcodeType.UPC_E
                                  || Type == Models.V1.BarcodeType.EAN_8 || Type == Models.V1.BarcodeType.EAN_13;
    }
}
