/*
 * Lets the user load a sample page, either an image file or one page of a PDF, and mark a
 * rectangular read area in millimetres on a 210 by 297 page. The constructor copies the area
 * bounds and the save flag from the IdObject. When saving was enabled and a backup image exists
 * for that id, the constructor reloads it. Button keys drive browsing, loading, resetting the area
 * to the full page, and confirm or cancel. After confirm the caller invokes SetResult, which
 * writes the bounds, derived area, image pixel size and save path back and copies the loaded image
 * to the backup location.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using BellaLin.Models.Util;
using BellaLin.Models.V2;
using BellaLin.ViewModels.Command;
using BellaLin.ViewModels.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// AreaWindow のビューモデル。見本のスキャン画像(画像またはPDF)の上で、210×297mm のページ上の読み取り範囲を指定します。
    /// </summary>
    public class AreaWindowViewModel : Livet.ViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Page size in millimetres, A4 portrait. The Scan bounds use the same units.
        /// </summary>
        public const double PageWidth = 210;
        public const double PageHeight = 297;

        /// <summary>
        /// Matched against the lower-cased extension, so ".PNG" and ".Tif" are accepted too.
        /// </summary>
        private static readonly string[] ImageExtensions = { ".bmp", ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".gif" };
        /// <summary>
        /// Fixed at construction. It names the backup image file, so each setting has its own.
        /// </summary>
        private readonly Guid _id;
        private readonly Action _close;
        private string _readSettingPath = string.Empty;
        /// <summary>
        /// Path of the last image loaded successfully; for a PDF this is the temporary decoded
        /// file. SetResult copies from it, and null means nothing has been loaded yet.
        /// </summary>
        private string _imagePath;
        private object _imageSource;
        private bool _isLoad;
        private bool _isReset;

        public event PropertyChangedEventHandler PropertyChanged;

        public AreaWindowViewModel(IdObject setting, Action close)
        {
            _id = setting.Id;
            _close = close;
            ScanLeft = setting.SearchAreaSize.Left;
            ScanTop = setting.SearchAreaSize.Top;
            ScanRight = setting.SearchAreaSize.Right;
            ScanBottom = setting.SearchAreaSize.Bottom;
            IsSaveImage = setting.PicSave;
            ButtonEventCommand = new DelegateCommand(o => ButtonEvent(o as string), () => true);
            // The backup path depends only on the id, so reopening the dialog for the same setting
            // finds the image saved earlier.
            var saved = GetBackupImagePath(_id);
            if (setting.PicSave && File.Exists(saved))
            {
                LoadImage(saved);
            }
        }

        /// <summary>
        /// 見本のファイルのパス
        /// </summary>
        public string ReadSettingPath
        {
            get => _readSettingPath;
            set { _readSettingPath = value; OnPropertyChanged(nameof(ReadSettingPath)); }
        }

        /// <summary>
        /// Derived from ImageSource, whose setter raises change events for this property and for
        /// EnableSet.
        /// </summary>
        public string WarningText => ImageSource == null ? Properties.Resources.AreaDefineW_TextBlock_SelectScanned : string.Empty;

        public bool EnableSet => ImageSource != null;

        public double RotateBackground { get; } = 0;

        public double ScaleInfomation { get; } = 1;

        /// <summary>
        /// 見本の画像(BitmapSource)
        /// </summary>
        public object ImageSource
        {
            get => _imageSource;
            private set
            {
                _imageSource = value;
                OnPropertyChanged(nameof(ImageSource));
                OnPropertyChanged(nameof(EnableSet));
                OnPropertyChanged(nameof(WarningText));
            }
        }

        public double PicWidth { get; private set; }

        public double PicHeight { get; private set; }

        /// <summary>
        /// The Scan bound setters raise no change events. The reset case below raises them
        /// explicitly so the view follows.
        /// </summary>
        public double ScanLeft { get; set; }

        public double ScanTop { get; set; }

        public double ScanRight { get; set; }

        public double ScanBottom { get; set; }

        public double ScanWidth => PageWidth;

        public double ScanHeight => PageHeight;

        public bool IsLoad
        {
            get => _isLoad;
            set { _isLoad = value; OnPropertyChanged(nameof(IsLoad)); }
        }

        public bool IsReset
        {
            get => _isReset;
            set { _isReset = value; OnPropertyChanged(nameof(IsReset)); }
        }

        /// <summary>
        /// 見本の画像を残すか
        /// </summary>
        public bool IsSaveImage { get; set; }

        public bool IsAccept { get; private set; }

        public ICommand ButtonEventCommand { get; }

        public string Error => null;

        /// <summary>
        /// Only ReadSettingPath is validated. An empty path is not an error, so no error shows
        /// before anything is entered.
        /// </summary>
        public string this[string columnName] =>
            columnName == nameof(ReadSettingPath) && ReadSettingPath != string.Empty && !File.Exists(ReadSettingPath)
                ? Properties.Resources.MsgBox_InvalidFileText
                : null;

        public void ButtonEvent(string key)
        {
            switch (key)
            {
                case "ButtonBrowserPressed":
                    // An empty result means the dialog was cancelled, and the current path and
                    // image are left as they are.
                    var path = FileSystemDialogUtil.FileOpenDialogForPdf(string.Empty, null);
                    if (path != string.Empty)
                    {
                        ReadSettingPath = path;
                        LoadFile(path);
                    }
                    break;
                case "EnterKeyFileNamePressed":
                    // Loads whatever was typed. LoadFile itself warns about missing or unsupported
                    // files.
                    LoadFile(ReadSettingPath);
                    break;
                case "CheckImageSetting":
                    IsSaveImage = true;
                    break;
                case "UnCheckImageSetting":
                    IsSaveImage = false;
                    break;
                case "ResetDataPressed":
                    // Resets to the whole page, from (0,0) to (210,297).
                    ScanLeft = 0;
                    ScanTop = 0;
                    ScanRight = PageWidth;
                    ScanBottom = PageHeight;
                    OnPropertyChanged(nameof(ScanLeft));
                    OnPropertyChanged(nameof(ScanTop));
                    OnPropertyChanged(nameof(ScanRight));
                    OnPropertyChanged(nameof(ScanBottom));
                    IsReset = true;
                    break;
                case "ConfirmDataPressed":
                    // IsAccept must be set before closing so the caller sees it once the modal
                    // dialog returns.
                    IsAccept = true;
                    _close();
                    break;
                case "CancelDataPressed":
                    _close();
                    break;
            }
        }

        /// <summary>
        /// 指定した範囲を書き込みます: mm の範囲、その百分率、画像の大きさ、画像を残すか。残す画像は install\img_bkup\{Id} に写します。
        /// </summary>
        public void SetResult(IdObject setting)
        {
            setting.SearchAreaSize = new AreaSize { Left = ScanLeft, Top = ScanTop, Right = ScanRight, Bottom = ScanBottom };
            // The percentage area is derived from the millimetre bounds together with the page
            // size.
            setting.SearchArea = setting.SearchAreaSize.GetArea(PageHeight, PageWidth);
            setting.Pic = new Pic { Width = PicWidth, Height = PicHeight };
            setting.PicSave = IsSaveImage;
            setting.PicSavePath = IsSaveImage ? GetBackupImagePath(_id) : string.Empty;
            // The copy is skipped when the loaded image already is the backup file, such as after
            // reopening without picking a new file, so a file is never copied onto itself.
            // Overwrite replaces an older backup.
            if (IsSaveImage && _imagePath != null && _imagePath != setting.PicSavePath)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(setting.PicSavePath));
                File.Copy(_imagePath, setting.PicSavePath, true);
            }
        }

        private static string GetBackupImagePath(Guid id)
        {
            // The backup file name is the id alone, without an extension, under img_bkup in the
            // install folder.
            return $"{IniUtil.GetInstallPath()}\\img_bkup\\{id}";
        }

        private void LoadFile(string file)
        {
            // A path without an extension gives an empty string here and falls through to the
            // unsupported-file warning.
            var extension = Path.GetExtension(file).ToLowerInvariant();
            if (extension == ".pdf")
            {
                uint pageCount = 0;
                // Fails when the page count cannot be read or the PDF reports zero pages.
                if (!PdfUtil.GetTotalPageNum(file, ref pageCount) || pageCount == 0)
                {
                    MessageBoxUtil.WarningUnsupportedFile(null);
                    return;
                }
                uint page = 1;
                // Single-page PDFs skip the page picker. For longer ones the picker is modal, and
                // cancelling it abandons the load.
                if (pageCount > 1)
                {
                    var window = new MultiPageWindow();
                    var vm = new MultiPageViewModel(file, pageCount, window.Close);
                    window.DataContext = vm;
                    WindowHelper.ShowDialogOnCenter(window, null);
                    var result = vm.GetResult();
                    if (!result.isFinish)
                    {
                        return;
                    }
                    // The page number is 1-based: page 3 is passed to DecodePdf below as index 2.
                    page = result.pageIndex;
                }
                // Each load decodes into a new randomly named file in the temp folder, and that
                // file becomes _imagePath.
                var decoded = Path.GetTempPath() + Path.GetRandomFileName();
                if (!PdfUtil.DecodePdf(file, decoded, page - 1))
                {
                    MessageBoxUtil.WarningUnsupportedFile(null);
                    return;
                }
                LoadImage(decoded);
            }
            else if (ImageExtensions.Contains(extension) && File.Exists(file))
            {
                LoadImage(file);
            }
            else
            {
                MessageBoxUtil.WarningUnsupportedFile(null);
            }
        }

        private void LoadImage(string file)
        {
            var image = MultiPageViewModel.LoadImageFile(file);
            if (image == null)
            {
                MessageBoxUtil.WarningUnsupportedFile(null);
                return;
            }
            // State changes only after a successful load, so a failed attempt keeps the previous
            // image and its size.
            _imagePath = file;
            PicWidth = image.PixelWidth;
            PicHeight = image.PixelHeight;
            // Setting ImageSource also notifies EnableSet and WarningText, which enables the set
            // button and clears the hint.
            ImageSource = image;
            IsLoad = true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
