/*
 * Backs the information page of the settings dialog: the log output folder, opening and changing
 * it, the license window, and the software update. The folder is read at construction from
 * userlogsetting.txt in the install folder, and the parent dialog writes it back on OK. The update
 * path runs CheckUpdate and then, on a newer version and user consent, DownloadUpdateFile,
 * launches the downloaded file and ends this application. Each step shows a modal window while the
 * work runs on a task, then blocks on that task. The handlers that use a window cast the parameter
 * to ApplicationSettingsWindow.
 */
using Norvirex.AppDevKit.UpdateCheck.Models;
using BellaLin.Views;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BellaLin.Model;
using BellaLin.Models.Util;
using BellaLin.Models.V2;
using BellaLin.Models.V1;
using BellaLin.ViewModels.Util;
using BellaLin.Views.Helper;
using Application = System.Windows.Forms.Application;

namespace BellaLin.ViewModels
{
    public class InformationSettingViewModel : Livet.ViewModel
    {
        /// <summary>
        /// ログ出力フォルダパス
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<string> FolderPath { get; } = new Reactive.Bindings.ReactiveProperty<string>();

        /// <summary>
        /// ログ出力フォルダの参照コマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand OpenApplicationLogCommand { get; } = new Reactive.Bindings.ReactiveCommand();

        /// <summary>
        /// ログ出力フォルダの変更コマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand ChangeApplicationLogCommand { get; } = new Reactive.Bindings.ReactiveCommand();

        /// <summary>
        /// 更新確認コマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand OpenSoftwareUpdateDialogCommand { get; } = new Reactive.Bindings.ReactiveCommand();

        /// <summary>
        /// ライセンスダイアログ表示コマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand OpenLicenseDialogCommand { get; } = new Reactive.Bindings.ReactiveCommand();

        public InformationSettingViewModel(CommonSettings commonSetting)
        {
            string installDir = IniUtil.GetInstallPath();
            string userlogSetting = System.IO.Path.Combine(installDir, "userlogsetting.txt");
            // The folder comes from the settings file. See GetUserLogPath for the fallbacks.
            this.FolderPath.Value = GetUserLogPath(userlogSetting, installDir);

            this.OpenLicenseDialogCommand.Subscribe(OpenLicense);

            this.OpenApplicationLogCommand.Subscribe(this.OpenApplicationLog);

            this.ChangeApplicationLogCommand.Subscribe(this.ChangeApplicationLog);

            this.OpenSoftwareUpdateDialogCommand.Subscribe(UpdateNewer);
        }

        public void OpenLicense(object parameter)
        {
            var infoWindow = new InfoWindow()
            {
                Owner = (ApplicationSettingsWindow)parameter
            };
            infoWindow.ShowDialog();
        }

        public void OpenApplicationLog()
        {
            try
            {
                string folderPath = this.FolderPath.Value;
                // A missing folder is created before it is opened through the shell. Any failure
                // shows the invalid folder warning.
                if (!System.IO.Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                System.Diagnostics.Process.Start(folderPath);
            }
            catch
            {
                MessageBoxUtil.WarningInvalidFolder(null);
            }
        }

        public void ChangeApplicationLog(object parameter)
        {
            string folderPath = BellaLin.ViewModels.Util.FileSystemDialogUtil.FolderDialog(this.FolderPath.Value, (ApplicationSettingsWindow)parameter, DefaultSetting.GetDefaultFolder());
            // An empty result leaves the folder unchanged. A chosen path that does not exist is
            // rejected with a warning and not stored.
            if (folderPath != string.Empty)
            {
                if (!Directory.Exists(folderPath))
                {
                    MessageBoxUtil.WarningInvalidFolder((ApplicationSettingsWindow)parameter);
                    return;
                }
                this.FolderPath.Value = folderPath;
            }
        }

        private void UpdateNewer(object window)
        {
            //最新バージョン判定
            UpdateInformation updateInformation = CheckUpdate(window);
            // Only a Newer result continues. The latest-version and network messages have already
            // been shown inside CheckUpdate.
            if (updateInformation.Result != UpdateCheckResultType.Newer)
                return;

            //MessageBoxでOKが押下されるとアップデート確認する
            if (!MessageBoxUtil.NewVersionAvailable((ApplicationSettingsWindow)window))
                return;

            /* アップデートファイルのダウンロード */
            string filePath = DownloadUpdateFile(window, updateInformation.URL);

            // An empty path means there was no URL, or the download was cancelled or failed.
            // DownloadUpdateFile has already shown any error.
            if (string.IsNullOrEmpty(filePath))
                return;

            // This application is ended only when launching the downloaded file reports success.
            bool launchResult = ApplicationLaunchService.LaunchApplication(filePath, String.Empty);
            if (!launchResult)
                return;

            //本体アプリケーションの終了
            ApplicationLaunchService.KillCurrentApplication();
        }

        private UpdateInformation CheckUpdate(object window)
        {
            var cancelTokenSource = new CancellationTokenSource();
            // Cancel in the dialog signals the token given to the check.
            var updateCheckWindowVM = new UpdateCheckWindowViewModel(cancelTokenSource.Cancel);
            var updateCheckWindow = new UpdateCheckWindow();
            updateCheckWindow.Owner = (ApplicationSettingsWindow)window;
            updateCheckWindow.DataContext = updateCheckWindowVM;
            // The check runs off the UI thread and closes the dialog through its Dispatcher when
            // finished, which returns the modal call below. The one-second sleep delays that close
            // by at least a second.
            var task = Task.Run(async () =>
            {
                Thread.Sleep(1000);
                var result = await new UpdateCheckService().CheckUpdate(isInspectMode: false, cancellationToken: cancelTokenSource.Token);
                updateCheckWindow.Dispatcher.BeginInvoke((Action)updateCheckWindow.Close);
                return result;
            });

            //ダイアログを自作のダイアログに変更
            WindowHelper.ShowDialogOnCenter(updateCheckWindow, window as ApplicationSettingsWindow);
            // The task has already scheduled the close before ShowDialogOnCenter returns, so Wait
            // mainly waits for the task to hand back its result. DoEvents then processes pending
            // messages before the result is read.
            task.Wait(); //結果が出るまで待機
            Application.DoEvents();

            var checkResult = task.Result.Result;
            UpdateInformation updateInformation = task.Result.Information;

            // A successful Latest result shows the already-latest message, and Failed shows a
            // network error. Any other combination shows nothing here, and the information is
            // returned in every case for UpdateNewer to test.
            if (checkResult == UpdateCheckResult.Succeeded && updateInformation.Result == UpdateCheckResultType.Latest)
            {
                MessageBoxUtil.LatestVersionAlreadyInstalled((ApplicationSettingsWindow)window);
            }
            else if (checkResult == UpdateCheckResult.Failed)
            {
                MessageBoxUtil.ErrorNetworkConnection((ApplicationSettingsWindow)window);
            }
            return updateInformation;
        }

        //アップデートファイルのダウンロード
        private string DownloadUpdateFile(object window, string url)
        {
            var cancelTokenSource = new CancellationTokenSource();
            // The command argument is ignored, and cancel signals the download's token.
            var downloadWindowVM = new DownloadWindowViewModel(_ => cancelTokenSource.Cancel());
            var downloadWindow = new DownloadWindow();
            downloadWindow.Owner = (ApplicationSettingsWindow)window;
            downloadWindow.DataContext = downloadWindowVM;

            //URLがnullの場合の処理追記
            if (string.IsNullOrEmpty(url))
            {
                MessageBoxUtil.ErrorNetworkConnection((ApplicationSettingsWindow)window);
                return string.Empty;
            }
            var uri = new Uri(url);
            // The file is named after the URL's last segment and placed in the temp folder. For
            // example, a URL ending in /files/setup.exe is saved as setup.exe there.
            var filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), uri.Segments.Last());
            var task = Task.Run(() =>
            {
                // Progress reports go straight to the window's view model.
                var result = new DownloadService().DownloadFile(uri, filePath, downloadWindowVM.ProgressChangedCallBack, cancelTokenSource.Token);
                downloadWindow.Dispatcher.BeginInvoke((Action)downloadWindow.Close);
                return result;
            });

            //ダイアログ表示
            downloadWindow.ShowDialog();
            task.Wait(); //結果が出るまで待機
            Application.DoEvents();

            var downloadResult = task.Result;
            // Succeeded returns the path, and Cancelled returns empty silently. Any other result
            // shows a network error and returns empty.
            if (downloadResult == DownloadResult.Succeeded)
            {
                return filePath;
            }
            else if (downloadResult == DownloadResult.Cancelled)
            {
                return string.Empty;
            }
            else //失敗した場合
            {
                MessageBoxUtil.ErrorNetworkConnection((ApplicationSettingsWindow)window);
                return string.Empty;
            }
        }

        public static string GetUserLogPath(string userlogSetting, string basePath)
        {
            try
            {
                if (System.IO.File.Exists(userlogSetting))
                {
                    var keyValueLines = File.ReadAllLines(userlogSetting).Where(t => t.Contains("path")).ToArray();
                    if (keyValueLines.Length == 0)
                        return System.IO.Path.Combine(basePath, "userlog");

                    if (keyValueLines[0].Split('=').Length < 2)
                        return System.IO.Path.Combine(basePath, "userlog");

                    if (Directory.Exists(keyValueLines[0].Split(new[] { '=' }, 2)[1]))
                    {
                        if (keyValueLines[0].Split(new[] { '=' }, 2)[1] == System.IO.Path.Combine(basePath, "DebugLog"))
                        {
                            return System.IO.Path.Combine(basePath, "userlog");
                        }
                        else
                        {
                            return keyValueLines[0].Split(new[] { '=' }, 2)[1];
                        }
                    }
                    else
                    {
                        return System.IO.Path.Combine(basePath, "userlog");
                    }
                }
                else
                {
                    return System.IO.Path.Combine(basePath, "userlog");
                }
            }
            catch
            {
                return System.IO.Path.Combine(basePath, "userlog");
            }
        }
    }
}
