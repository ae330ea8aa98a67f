/*
 * Backs an input field for a file name or output folder path that contains macro tokens, and keeps
 * a live sample of the result. Changing Macro, FolderPath, FileFormat or NeedAddCounterMacroToEnd
 * recomputes SampleFileName, raises its change and pushes it to SampleFileNameSubject. InsertMacro
 * splices the selected token into Macro at SelectionStart and SelectionLength. CheckFileName or
 * CheckOutPutFolder then validate the result and warn about the first rule that fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows;
using BellaLin.Models.Util;
using BellaLin.Properties;
using BellaLin.ViewModels.Command;
using BellaLin.ViewModels.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;
using OutputFolderSetting = BellaLin.Models.V1.OutputFolderSetting;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// マクロ入りのファイル名・フォルダ名の入力欄のビューモデル。マクロはリソースの文字列のまま名前に入ります。
    /// </summary>
    public class InsertMacroViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Upper bound for the whole sample file name, including the extension and any "000",
        /// checked by CheckFileName.
        /// </summary>
        private const int MaxFileNameLength = 200;
        private const int MaxFolderPathLength = 248;

        private readonly bool _isFolder;
        /// <summary>
        /// May be null; CheckOutPutFolder then skips the same-as-hot-folder check.
        /// </summary>
        private readonly Func<string> _getHotFolderPath;
        private string _macro;
        private string _folderPath;
        private string _fileFormat = FileFormatString.PDF;
        private bool _needAddCounterMacroToEnd;
        private int _selectionStart;
        private int _selectionLength;

        /// <summary>
        /// ファイル形式の変更の通知
        /// </summary>
        public static Subject<string> FileFormatSubject { get; } = new Subject<string>();

        public Subject<string> MacroSubject { get; } = new Subject<string>();

        public Subject<string> SampleFileNameSubject { get; } = new Subject<string>();

        public Subject<bool> NeedAddCounterMacroToEndSubject { get; } = new Subject<bool>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="macro">マクロ入りの名前</param>
        /// <param name="canUseBarcodeMacro">バーコードのマクロを使えるか(ルールの中)</param>
        /// <param name="isFolder">フォルダ名か(移動先)</param>
        /// <param name="canUseCounterMacro">カウンターのマクロを使えるか</param>
        /// <param name="hotFolderPath">ホットフォルダのパスの取得</param>
        /// <param name="folderPath">フォルダ名の親フォルダ</param>
        public InsertMacroViewModel(string macro, bool canUseBarcodeMacro, bool isFolder, bool canUseCounterMacro, Func<string> hotFolderPath, string folderPath)
        {
            _macro = macro ?? string.Empty;
            _isFolder = isFolder;
            _getHotFolderPath = hotFolderPath;
            _folderPath = folderPath;
            // The seven date, time and file name tokens are always offered. The counter and the
            // two barcode tokens are added only when their flags allow, so the list holds seven to
            // ten entries.
            MacroList = new List<string>
            {
                Resources.Macro_ComBoxItem_Year, Resources.Macro_ComBoxItem_Month, Resources.Macro_ComBoxItem_Day,
                Resources.Macro_ComBoxItem_Hour, Resources.Macro_ComBoxItem_Minute, Resources.Macro_ComBoxItem_Second,
                Resources.Macro_ComBoxItem_FileName
            };
            if (canUseCounterMacro)
            {
                MacroList.Add(Resources.Macrto_ComBoxItem_Counter);
            }
            if (canUseBarcodeMacro)
            {
                MacroList.Add(Resources.Macro_ComBoxItem_InfoAll);
                MacroList.Add(Resources.Macro_ComBoxItem_InfoPart);
            }
            // Index 0 always exists because of the seven fixed entries, so the insert command
            // starts enabled.
            SelectedMacro = MacroList[0];
            InsertCommand = new DelegateCommand(o => InsertMacro(o as Window), () => SelectedMacro != null);
        }

        public string Macro
        {
            get => _macro;
            set
            {
                // Null is stored as an empty string, so Length and Substring in InsertMacro and
                // CountCounterMacro always have a string to work on.
                _macro = value ?? string.Empty;
                OnPropertyChanged(nameof(Macro));
                MacroSubject.OnNext(_macro);
                UpdateSample();
            }
        }

        public string FolderPath
        {
            get => _folderPath;
            set
            {
                _folderPath = value;
                OnPropertyChanged(nameof(FolderPath));
                UpdateSample();
            }
        }

        /// <summary>
        /// 見本のファイル名の拡張子を決めるファイル形式
        /// </summary>
        public string FileFormat
        {
            get => _fileFormat;
            set
            {
                // Raises no PropertyChanged for FileFormat itself, only for the sample.
                // FileFormatSubject is static, so its subscribers hear changes from every
                // instance.
                _fileFormat = value;
                UpdateSample();
                FileFormatSubject.OnNext(value);
            }
        }

        /// <summary>
        /// 名前の末尾にカウンターを付けるか
        /// </summary>
        public bool NeedAddCounterMacroToEnd
        {
            get => _needAddCounterMacroToEnd;
            set
            {
                _needAddCounterMacroToEnd = value;
                OnPropertyChanged(nameof(NeedAddCounterMacroToEnd));
                UpdateSample();
                NeedAddCounterMacroToEndSubject.OnNext(value);
            }
        }

        /// <summary>
        /// 見本のファイル名(フォルダの場合はフォルダパス)
        /// </summary>
        public string SampleFileName
        {
            get
            {
                if (_isFolder)
                {
                    return new OutputFolderSetting { FolderPath = FolderPath ?? string.Empty, CustomPath = Macro }.GetOutputFolderSample();
                }
                // File mode: OutputFolderSetting builds the sample with an empty parent, leading
                // backslashes are trimmed, and the literal "000" is appended when
                // NeedAddCounterMacroToEnd is set.
                var name = new OutputFolderSetting { FolderPath = string.Empty, CustomPath = Macro }.GetOutputFolderSample().TrimStart('\\')
                           + (NeedAddCounterMacroToEnd ? "000" : string.Empty);
                // An empty name gets no extension. Otherwise it gets ".tif" for TIFF and ".pdf"
                // for any other format, so a sample of \abc with the flag set and PDF chosen
                // becomes abc000.pdf.
                return name == string.Empty ? string.Empty : name + (FileFormat == FileFormatString.TIFF ? ".tif" : ".pdf");
            }
        }

        public List<string> MacroList { get; }

        public string SelectedMacro { get; set; }

        public bool IsMacroDropDownOpen { get; set; }

        public int SelectionStart
        {
            get => _selectionStart;
            set { _selectionStart = value; OnPropertyChanged(nameof(SelectionStart)); }
        }

        public int SelectionLength
        {
            get => _selectionLength;
            set { _selectionLength = value; OnPropertyChanged(nameof(SelectionLength)); }
        }

        public DelegateCommand InsertCommand { get; }

        public static string GetDefaultFolder()
        {
            return Models.V1.DefaultSetting.GetDefaultFolder();
        }

        /// <summary>
        /// 選んだマクロをキャレットの位置に挿入します。バーコードの一部は BarcodeInformationWindow で指定します。
        /// </summary>
        public void InsertMacro(Window window)
        {
            var macro = SelectedMacro;
            // The partial-barcode token is not inserted as is. A modal BarcodeInformationWindow,
            // centered on the owner, builds the text, and a null or empty result cancels the
            // insert without touching Macro.
            if (macro == Resources.Macro_ComBoxItem_InfoPart)
            {
                var dialog = new BarcodeInformationWindow();
                var vm = new BarcodeInformationViewModel(dialog.Close);
                dialog.DataContext = vm;
                WindowHelper.ShowDialogOnCenter(dialog, window);
                macro = vm.Result;
                if (string.IsNullOrEmpty(macro))
                {
                    return;
                }
            }
            // Clamps the selection into the current text: start to 0..Length, and length to what
            // remains after start. For "abcdef", start 10 with length 3 gives start 6 and length
            // 0, an append; start 2 with length 10 gives length 4, replacing "cdef".
            var start = Math.Min(Math.Max(SelectionStart, 0), Macro.Length);
            var length = Math.Min(Math.Max(SelectionLength, 0), Macro.Length - start);
            Macro = Macro.Substring(0, start) + macro + Macro.Substring(start + length);
            // Collapses the selection and puts the caret after the inserted text. For "abcdef"
            // with start 2, length 2 and token "XY", the result is "abXYef" with the caret at 4.
            SelectionLength = 0;
            SelectionStart = start + macro.Length;
        }

        /// <summary>
        /// ファイル名を確認します。空、使えない文字、カウンターの重複、長すぎる名前は警告して false を返します。
        /// </summary>
        public bool CheckFileName(Window window = null)
        {
            // Checks run in order and stop at the first failure, so only one warning is shown. A
            // blank macro passes this check when the end counter is on, since the sample then
            // still holds "000".
            if (string.IsNullOrWhiteSpace(Macro) && !NeedAddCounterMacroToEnd)
            {
                MessageBoxUtil.WarningBlankFileName();
                return false;
            }
            // Any of these characters anywhere in the sample fails, including a backslash inside
            // the name that TrimStart did not remove.
            if (SampleFileName.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                MessageBoxUtil.WarningInvalidFileName(window);
                return false;
            }
            if (CountCounterMacro() > 1)
            {
                MessageBoxUtil.WarningMoreThanOneCounterMacro(window);
                return false;
            }
            if (SampleFileName.Length > MaxFileNameLength)
            {
                MessageBoxUtil.WarningFileNameTooLong(window);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 移動先フォルダを確認します。長すぎるパス、使えない文字は警告して false を返します。
        /// </summary>
        public bool CheckOutPutFolder(Window window)
        {
            // Plain string equality, so paths that differ only in case or in a trailing separator
            // are not treated as the same.
            if (_getHotFolderPath != null && FolderPath == _getHotFolderPath())
            {
                MessageBoxUtil.WarningDuplicateTargetFolder(window);
                return false;
            }
            var sample = SampleFileName;
            if (sample.Length > MaxFolderPathLength)
            {
                MessageBoxUtil.ShowMessage(Resources.MsgBox_InvalidDestinationPathLength_Text, MessageButton.Close, IconImage.Warning, window);
                return false;
            }
            // Only the part of the sample after the parent folder, and after its separator when
            // Macro is not empty, gets the character check, so a drive colon or separators inside
            // FolderPath do not trip it. Math.Min keeps Substring in range when the sample is
            // shorter than the prefix.
            var prefix = Macro == string.Empty ? FolderPath : $"{FolderPath}\\";
            if (sample.Substring(Math.Min(prefix.Length, sample.Length)).IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0 || CountCounterMacro() > 1)
            {
                MessageBoxUtil.WarningInvalidFileName(window);
                return false;
            }
            return true;
        }

        private int CountCounterMacro()
        {
            var counter = Resources.Macrto_ComBoxItem_Counter;
            // Counts non-overlapping occurrences by how much Replace shortens the text, divided by
            // the token length. Two tokens remove twice its length and give 2, and the end counter
            // adds 1, giving 3.
            return (Macro.Length - Macro.Replace(counter, string.Empty).Length) / counter.Length + (NeedAddCounterMacroToEnd ? 1 : 0);
        }

        private void UpdateSample()
        {
            OnPropertyChanged(nameof(SampleFileName));
            SampleFileNameSubject.OnNext(SampleFileName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
