/*
 * Shows a multi-page file one page at a time as a preview image, lets the user page through it,
 * and lets them accept or cancel the page shown. A page move asks PdfUtil.DecodePdf to write one
 * zero-based page to a temp file. That file is read into a frozen BitmapSource scaled to the
 * screen, and then PageIndex, CurrentIndex and the four navigation enable flags are updated.
 * PageIndex and CurrentIndex hold the one-based number of the page shown. The constructor loads
 * page 1 at once and then wires each command to its handler. After the close action runs,
 * GetResult reports whether OK was pressed and which page was current.
 */
using BellaLin.Models.Util;
using BellaLin.Properties;
using Livet;
using Reactive.Bindings;
using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace BellaLin.ViewModels
{
    public class MultiPageViewModel : Livet.ViewModel
    {
        /// <summary>
        /// 前のページボタン
        /// </summary>
        public ReactiveCommand PreviousPageCommand { get; } = new ReactiveCommand();

        /// <summary>
        /// 次のページボタン
        /// </summary>
        public ReactiveCommand AfterPageCommand { get; } = new ReactiveCommand();

        public ReactiveCommand FirstPageCommand { get; } = new ReactiveCommand();

        public ReactiveCommand LastPageCommand { get; } = new ReactiveCommand();

        /// <summary>
        /// 確定ボタン
        /// </summary>
        public ReactiveCommand OKCommand { get; } = new ReactiveCommand();

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        public ReactiveCommand CancelCommand { get; } = new ReactiveCommand();

        /// <summary>
        /// One-based number of the page shown. It stays 0 until a decode succeeds. The navigation
        /// methods read it to pick the next page and set it again after each successful decode.
        /// </summary>
        public ReactiveProperty<uint> PageIndex { get; } = new ReactiveProperty<uint>();

        /// <summary>
        /// Total page count as text, set only by LoadImage.
        /// </summary>
        public ReactiveProperty<string> PageNum { get; } = new ReactiveProperty<string>(initialValue: string.Empty, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ReactiveProperty<bool> FirstPageIsEnabled { get; } = new ReactiveProperty<bool>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe, initialValue: true);

        public ReactiveProperty<bool> LastPageIsEnabled { get; } = new ReactiveProperty<bool>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe, initialValue: true);

        public ReactiveProperty<bool> PreviousPageIsEnabled { get; } = new ReactiveProperty<bool>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe, initialValue: true);

        public ReactiveProperty<bool> AfterPageIsEnabled { get; } = new ReactiveProperty<bool>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe, initialValue: true);

        public ReactiveProperty<string> FilePath { get; } = new ReactiveProperty<string>(initialValue: string.Empty, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// Copied from PageIndex after each successful move, and returned by GetResult as the
        /// chosen page. It starts at 1 so that LoadImage decodes the first page.
        /// </summary>
        public ReactiveProperty<uint> CurrentIndex { get; } = new ReactiveProperty<uint>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe, initialValue: 1);

        public ReactiveProperty<BitmapSource> ImageSource { get; } = new ReactiveProperty<BitmapSource>(initialValue: null,mode:ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// Set only by OKCommand. Cancelling leaves it false.
        /// </summary>
        private bool _isAccept = false;

        private string _file;

        /// <summary>
        /// Temp path used by PreviousPage, which replaces it with a new random name on every call.
        /// The other moves keep using the path made in the constructor.
        /// </summary>
        private string _decodeFile;

        /// <summary>
        /// Total page count. PreviousPage reads this field; the other handlers get the same value
        /// as a parameter captured by the constructor's lambdas.
        /// </summary>
        private uint _pageNum;
        public MultiPageViewModel(string file, uint pageNum, Action closeAction)
        {
            _file = file;
            FilePath.Value = file;
            // GetTempPath ends with a directory separator, so plain concatenation gives a random
            // file name inside the temp folder.
            var decodedFile = Path.GetTempPath() + Path.GetRandomFileName();
            _decodeFile = decodedFile;
            _pageNum = pageNum;
            CurrentIndex.Value = 1;
            // Runs before any command is wired, so the window opens on page 1 with First and
            // Previous already disabled.
            LoadImage(file, decodedFile, pageNum);

            FirstPageCommand.Subscribe(_ =>
            {
                FirstPage(file,decodedFile);
            });

            LastPageCommand.Subscribe(_ =>
            {
                LastPage(file,decodedFile,pageNum);
            });

            // The subscription does not wait for the task, so the command stays executable while a
            // page is still decoding on the worker thread.
            PreviousPageCommand.Subscribe(async _ =>
            {
                await PreviousPage();
            });

            AfterPageCommand.Subscribe(async _=>
            {
              await  AfterPage(file, decodedFile, pageNum);
            });
            
            OKCommand.Subscribe(_ =>
            {
                // Set before closeAction runs, so the flag is already true when the caller reads
                // GetResult after the window closes.
                _isAccept = true;
                closeAction.Invoke();
            });

            CancelCommand.Subscribe(_ =>
            {
                closeAction.Invoke();
            });
        }

        /// <summary>
        /// Moves back one page on a worker thread via Task.Run, writing to a newly named temp file
        /// each time. If the decode fails, only the temp-file delete and the collection run, and
        /// the index and flags stay as they were.
        /// </summary>
        private async Task PreviousPage()
        {
            // Skips the move while nothing is loaded (PageIndex 0) or when the index is past the
            // page count.
            if (PageIndex.Value >= 1 && PageIndex.Value <= _pageNum)
            {
                await Task.Run((() =>
                {
                    // PageIndex is one-based and DecodePdf takes a zero-based page, so the
                    // previous page is PageIndex - 2. For example, from page 3 it decodes index 1
                    // and PageIndex becomes 2. The check avoids uint wrap-around; from page 1 it
                    // decodes index 0, reloading page 1.
                    var page = PageIndex.Value >= 2 ? PageIndex.Value - 2 : 0;
                    _decodeFile = Path.GetTempPath() + Path.GetRandomFileName();
                    if (PdfUtil.DecodePdf(_file, _decodeFile, page))
                    {
                        ImageSource.Value = LoadImageFile(_decodeFile);
                        PageIndex.Value = page + 1;
                        CurrentIndex.Value = PageIndex.Value;
                        LastPageIsEnabled.Value = true;
                        AfterPageIsEnabled.Value = true;
                        // Only reaching page 1 turns First and Previous off; on other pages those
                        // flags keep their current values.
                        if (CurrentIndex.Value == 1)
                        {
                            FirstPageIsEnabled.Value = false;
                            PreviousPageIsEnabled.Value = false;
                        }
                    }
                    // The page is held in memory by now, so its temp file is removed.
                    File.Delete(_decodeFile);
                }));
            }
            // Runs a full collection after every attempt, whether or not the page changed.
            GC.Collect();
        }

        /// <summary>
        /// Moves forward one page on a worker thread, reusing the constructor's temp path. Because
        /// PageIndex is one-based, its value is already the zero-based index of the next page. For
        /// example, on page 2 of 5 it decodes index 2 and PageIndex becomes 3. On the last page it
        /// decodes index pageNum - 1 again and PageIndex stays at pageNum.
        /// </summary>
        private async Task AfterPage(string file, string decodedFile, uint pageNum)
        {
            if (PageIndex.Value <= pageNum)
            {
                await Task.Run((() =>
                {
                    uint page = PageIndex.Value == pageNum ? PageIndex.Value - 1 : PageIndex.Value;
                    if (PdfUtil.DecodePdf(file, decodedFile, page))
                    {
                        ImageSource.Value = LoadImageFile(decodedFile);
                        PageIndex.Value = page == pageNum ? page : page + 1;
                        CurrentIndex.Value = PageIndex.Value;
                        FirstPageIsEnabled.Value = true;
                        PreviousPageIsEnabled.Value = true;
                        // Reaching the last page turns Last and Next off.
                        if (CurrentIndex.Value == pageNum)
                        {
                            LastPageIsEnabled.Value = false;
                            AfterPageIsEnabled.Value = false;
                        }
                    }
                }));
            }
            GC.Collect();
        }

        /// <summary>
        /// Jumps straight to zero-based page 0 and sets all four flags outright. Unlike Previous
        /// and Next, it runs on the command's own thread.
        /// </summary>
        private void FirstPage(string file, string decodedFile)
        {
            if (PdfUtil.DecodePdf(file, decodedFile, 0))
            {
                ImageSource.Value = LoadImageFile(decodedFile);
                PageIndex.Value = 1;
                CurrentIndex.Value = PageIndex.Value;
                LastPageIsEnabled.Value = true;
                AfterPageIsEnabled.Value = true;
                FirstPageIsEnabled.Value = false;
                PreviousPageIsEnabled.Value = false;
            }
        }

        /// <summary>
        /// Decodes zero-based page pageNum - 1 and marks the last page. With pageNum 0, this uint
        /// subtraction in an unchecked context wraps to uint.MaxValue.
        /// </summary>
        private void LastPage(string file, string decodedFile, uint pageNum)
        {
            if (PdfUtil.DecodePdf(file, decodedFile, pageNum - 1))
            {
                ImageSource.Value = LoadImageFile(decodedFile);
                PageIndex.Value = pageNum;
                CurrentIndex.Value = PageIndex.Value;
                LastPageIsEnabled.Value = false;
                AfterPageIsEnabled.Value = false;
                FirstPageIsEnabled.Value = true;
                PreviousPageIsEnabled.Value = true;
            }
        }

        /// <summary>
        /// Returns whether OK was pressed, together with the one-based page current at that moment.
        /// The page is returned after Cancel too.
        /// </summary>
        public (bool isFinish,uint pageIndex) GetResult()
        {
            var index = CurrentIndex.Value;
            return (_isAccept, index);
        }

        /// <summary>
        /// Initial load: decodes the page at CurrentIndex, publishes the total count, and disables
        /// First and Previous. If the decode fails nothing is set, so PageIndex stays 0.
        /// PreviousPage then refuses to move, while AfterPage would try index 0.
        /// </summary>
        private void LoadImage(string file, string decodedFile, uint pageNum)
        {
            if (PdfUtil.DecodePdf(file, decodedFile, CurrentIndex.Value - 1))
            {
                PageNum.Value = pageNum.ToString();
                PageIndex.Value = CurrentIndex.Value;
                ImageSource.Value = LoadImageFile(decodedFile);

                FirstPageIsEnabled.Value = false;
                PreviousPageIsEnabled.Value = false;
            }
        }

        /// <summary>
        /// 画像ファイルからBitmapImageを取得する
        /// </summary>
        public static BitmapSource LoadImageFile(string file)
        {
            // Any exception returns null. This includes a missing file, and also undecodable
            // bytes: ByteArrayToBitmapImage then returns null, src.PixelWidth throws, and the
            // catch turns that into null.
            try
            {
                using (Stream fs = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // The whole file is read into memory first, so the image decodes from a
                    // MemoryStream rather than the file; that lets PreviousPage delete the file
                    // afterwards.
                    var image = new byte[fs.Length];
                    fs.Read(image, 0, image.Length);
                    fs.Close();

                    var src = ByteArrayToBitmapImage(image);
                    var preScale = CalcPreviewScale(src.PixelWidth, src.PixelHeight);

                    var previewSrc = new TransformedBitmap(src, new System.Windows.Media.ScaleTransform(preScale, preScale));
                    // A frozen Freezable can be read from other threads. This matters because
                    // PreviousPage and AfterPage build the bitmap inside Task.Run and assign it to
                    // ImageSource.
                    previewSrc.Freeze();

                    return previewSrc;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// byte配列からBitmapSourceを作成する
        /// </summary>
        public static BitmapImage ByteArrayToBitmapImage(byte[] byteArray)
        {
            // Wraps the bytes in a MemoryStream as StreamSource. Any exception during BeginInit or
            // EndInit gives null.
            BitmapImage image = null;

            try
            {
                image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new MemoryStream(byteArray);
                image.EndInit();
            }
            catch
            {
                image = null;
            }

            return image;
        }

        /// <summary>
        /// プレビュー画像スケール取得
        /// </summary>
        private static double CalcPreviewScale(double imageWidth, double imageHeight)
        {
            // Each axis gets a shrink factor only when the image is larger than the primary screen
            // on that axis; otherwise its factor is 1.0. The larger of the two factors is
            // returned.
            var screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            var screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            // Example on a 1920×1080 screen: a 3840×2160 image gives 0.5 and 0.5, so 0.5. A
            // 3000×800 image gives 0.64 and 1.0, so 1.0 and no shrink.
            var widthScale = imageWidth > screenWidth ? screenWidth / imageWidth : 1.0d;
            var heightScale = imageHeight > screenHeight ? screenHeight / imageHeight : 1.0d;

            return widthScale > heightScale ? widthScale : heightScale;
        }
    }
}
