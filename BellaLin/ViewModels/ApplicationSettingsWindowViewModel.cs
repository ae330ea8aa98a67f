/*
 * Backs the application settings dialog. The constructor works on the result of CopyUtil.DeepCopy
 * and builds three child view models. It hands the backup child this class's GetAppSetting and
 * SetAppSetting, so an export reads the live dialog values and an import replaces the held
 * setting. OK writes the chosen log folder into userlogsetting.txt in the install folder, marks
 * the dialog accepted and closes it, while Cancel only closes it. After the window closes, the
 * caller reads the outcome through GetResult, which rebuilds the setting from the child view
 * models at that moment.
 */
using Norvirex.AppDevKit.UpdateCheck.Models;
using BellaLin.Models.V2;
using AppSetting = BellaLin.Models.V2.AppSetting;
using BellaLin.Models.Util;
using BellaLin.Models.V1;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using BellaLin.Model;
using BellaLin.ViewModels.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;
using BellaLin.Properties;
using Application = System.Windows.Forms.Application;

namespace BellaLin.ViewModels
{
    public class ApplicationSettingsWindowViewModel : Livet.ViewModel
    {
        /// <summary>
        /// Set only by the OK handler. It stays false when the window is closed any other way, so
        /// GetResult then reports no save.
        /// </summary>
        private bool _isAccept = false;

        /// <summary>
        /// Working setting for the dialog. An import replaces it wholesale, and its FolderSettings
        /// are what GetAppSetting passes on.
        /// </summary>
        private AppSetting _appSetting;

        /// <summary>
        /// Becomes true once any import has been applied through SetAppSetting. GetResult reports
        /// it as its second item.
        /// </summary>
        private bool _didImport;

        /// <summary>
        /// OKコマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand OKCommand { get; } = new Reactive.Bindings.ReactiveCommand();

        /// <summary>
        /// Cancelコマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand CancelCommand { get; } = new Reactive.Bindings.ReactiveCommand();

        /// <summary>
        /// ManagementSettingのViewModel
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<ManagementSettingViewModel> ManagementSetting { get; } = new Reactive.Bindings.ReactiveProperty<ManagementSettingViewModel>();

        /// <summary>
        /// データコピーiniファイルのViewModel
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<BackupRestoreSettingViewModel> BackUpSetting { get; } = new Reactive.Bindings.ReactiveProperty<BackupRestoreSettingViewModel>();

        /// <summary>
        /// InformationSettingのViewModel
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<InformationSettingViewModel> Information { get; } = new Reactive.Bindings.ReactiveProperty<InformationSettingViewModel>();

        public ApplicationSettingsWindowViewModel(AppSetting appSetting, int selectedIndex, Action closeWin)
        {
            _appSetting = CopyUtil.DeepCopy(appSetting);
            this.OKCommand.Subscribe(x =>
            {
                // The log settings file is written before _isAccept is set. If SaveLogPath throws,
                // the handler leaves early: the dialog is not marked accepted and the window is
                // not closed.
                string userlogSetting = Path.Combine(IniUtil.GetInstallPath(), "userlogsetting.txt");
                SaveLogPath(userlogSetting);
                _isAccept = true;
                closeWin();
            });
            // Cancel leaves _isAccept false.
            this.CancelCommand.Subscribe(closeWin);

            this.ManagementSetting.Value = new ManagementSettingViewModel(this._appSetting.CommonSetting);
            // The backup child gets delegates rather than data, so an export sees the values as
            // they stand when its command runs, and an import lands in this object.
            this.BackUpSetting.Value = new BackupRestoreSettingViewModel(
                selectedIndex,
                GetAppSetting,
                SetAppSetting);
            this.Information.Value = new InformationSettingViewModel(this._appSetting.CommonSetting);
        }

        public bool EnableSet => true;

        /// <summary>
        /// 画面のボタンから OK・Cancel コマンドを実行する
        /// </summary>
        public void ButtonEvent(string key)
        {
            (key == "ButtonOkPressed" ? this.OKCommand : this.CancelCommand).Execute();
        }

        /// <summary>
        /// The common part is rebuilt from the child controls. CounterMode becomes NotUsed when
        /// MinFreeNumMode is checked and Max otherwise, and the log path is the Information folder.
        /// FolderSettings are taken unchanged from the held setting, which an import may have
        /// replaced.
        /// </summary>
        public AppSetting GetAppSetting()
        {
            return new AppSetting
            {
                Version = ExportImportUtil.Version,
                CommonSetting = new CommonSettings
                {
                    OutputBarcodeInformation = this.ManagementSetting.Value.OutputBarcodeInformation.Value,
                    CounterMode = this.ManagementSetting.Value.MinFreeNumMode.Value
                        ? CounterMode.NotUsed
                        : CounterMode.Max,
                    LogPath = this.Information.Value.FolderPath.Value
                },
                FolderSettings = this._appSetting.FolderSettings
            };
        }

        /// <summary>
        /// Called by the backup child only after the user confirms an import. The imported object
        /// is held as it is.
        /// </summary>
        public void SetAppSetting(AppSetting setting)
        {
            this._didImport = true;
            this._appSetting = setting;
        }

        /// <summary>
        /// 設定結果の取得
        /// </summary>
        /// <returns>OK押下の有無、取り込みの有無、設定内容</returns>
        public (bool IsSave, bool IsCommon, AppSetting AppSetting) GetResult()
        {
            // The setting is built at call time, so it reflects the controls' state when the
            // caller asks.
            return (this._isAccept, this._didImport, GetAppSetting());
        }

        /// <summary>
        /// パラメーターのパスに保存してあるログファイルのユーザー指定のフォルダパスを書き込み
        /// </summary>
        /// <param name="userlogSetting">ログファイルパス</param>
        private void SaveLogPath(string userlogSetting)
        {
            string logSetting = "";

            // Rewrites the file in place. Every line containing "path" anywhere is replaced by
            // path=<folder>, and other lines are kept in order. If no line matched, a path line is
            // appended; for example, the lines filename=a.csv and maxsize=2 become those two plus
            // path=<folder>.
            if (File.Exists(userlogSetting))
            {
                string[] arrLogSetting = File.ReadAllLines(userlogSetting);
                StringBuilder sb = new StringBuilder();
                // A file holding only empty lines is treated like a missing file and gets the
                // three default entries.
                if (arrLogSetting.Any(x => !string.IsNullOrEmpty(x)))
                {
                    bool bCheck = false;
                    for (int i = 0; i <= arrLogSetting.Count() - 1; i++)
                    {
                        if (arrLogSetting[i].Contains("path"))
                        {
                            bCheck = true;
                            arrLogSetting[i] = "path=" + this.Information.Value.FolderPath.Value;
                        }
                        sb.Append(arrLogSetting[i] + Environment.NewLine);
                    }
                    if (!bCheck)
                    {
                        sb.Append("path=" + this.Information.Value.FolderPath.Value + Environment.NewLine);
                    }
                    // Trim drops the trailing newline added after the last line, and WriteLine
                    // adds a single one back.
                    logSetting = sb.ToString().Trim();
                }
                else
                {
                    logSetting = "path=" + this.Information.Value.FolderPath.Value + Environment.NewLine + "filename=userlog.csv" + Environment.NewLine + "maxsize=2";
                }
            }
            else
            {
                logSetting = "path=" + this.Information.Value.FolderPath.Value + Environment.NewLine + "filename=userlog.csv" + Environment.NewLine + "maxsize=2";
            }


            // FileMode.Create truncates an existing file, so the whole content is replaced.
            using (FileStream fs = new FileStream(userlogSetting, FileMode.Create, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                sw.WriteLine(logSetting);
                sw.Flush();
                sw.Close();
            }
        }

    }
}
