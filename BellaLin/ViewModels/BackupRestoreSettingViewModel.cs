/*
 * Handles exporting and importing the application settings from the settings dialog. It holds no
 * setting itself. An export pulls the current setting through the getter delegate and saves it
 * together with the selected index. An import loads a file and hands the result back through the
 * setter delegate, which the owning dialog uses to replace its working setting. Both commands
 * receive the window as their parameter and use it as the owner of the message boxes and file
 * dialogs they show.
 */
using Norvirex.AppDevKit.UpdateCheck.Models;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using AppSetting = BellaLin.Models.V2.AppSetting;
using BellaLin.Models.Util;
using System;
using System.IO;
using System.Windows;
using BellaLin.Model;
using BellaLin.ViewModels.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;
using BellaLin.Properties;
using Application = System.Windows.Forms.Application;

namespace BellaLin.ViewModels
{
    public class BackupRestoreSettingViewModel : Livet.ViewModel
    {
        private readonly Func<AppSetting> _getApplicationSettingAction;

        private readonly Action<AppSetting> _setApplicationSettingAction;

        /// <summary>
        /// Supplied by the dialog's creator and passed unchanged to
        /// ExportImportUtil.SaveAppSetting.
        /// </summary>
        private readonly int _selectedIndex;

        /// <summary>
        /// データコピー：iniファイルの書き出しコマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand<ApplicationSettingsWindow> ExportApplicationSettingCommand { get; } = new Reactive.Bindings.ReactiveCommand<ApplicationSettingsWindow>();

        /// <summary>
        /// データコピー：iniファイルの取り込みコマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand<ApplicationSettingsWindow> ImportApplicationSettingCommand { get; } = new Reactive.Bindings.ReactiveCommand<ApplicationSettingsWindow>();

        public BackupRestoreSettingViewModel(int selectedIndex, Func<AppSetting> getApplicationSettingAction, Action<AppSetting> setApplicationSettingAction)
        {
            _selectedIndex = selectedIndex;
            _getApplicationSettingAction = getApplicationSettingAction;
            _setApplicationSettingAction = setApplicationSettingAction;
            ExportApplicationSettingCommand.Subscribe(ExportApplicationSetting);
            ImportApplicationSettingCommand.Subscribe(ImportApplicationSetting);
        }

        public void ExportApplicationSetting(ApplicationSettingsWindow window)
        {
            // The export proceeds only when the confirmation message returns true.
            if (MessageBoxUtil.Export(window))
            {
                string saveFilePath = FileSystemDialogUtil.FileSaveDialog(string.Empty, window, Resources.MsgBox_ExportSetting_Title, "Setting");
                // An empty path from the save dialog means nothing is written and no message is
                // shown.
                if (string.IsNullOrEmpty(saveFilePath))
                    return;
                try
                {
                    // A missing target folder and a false return from SaveAppSetting both show the
                    // invalid output path message. The folder check runs first, so SaveAppSetting
                    // is not called when the folder is missing.
                    if (!Directory.Exists(Path.GetDirectoryName(saveFilePath))
                        || !ExportImportUtil.SaveAppSetting(_getApplicationSettingAction(), _selectedIndex, saveFilePath, isExport: true))
                    {
                        MessageBoxUtil.Export_OutputPathInvalid(window);
                    }
                    else
                        MessageBoxUtil.Export_OK(window);
                }
                catch (PathTooLongException ex)
                {
                    // A path that is too long shows the exception's own text. Any other exception
                    // falls through to the generic invalid path message.
                    MessageBoxUtil.ShowMessage(ex.Message, MessageButton.Close, IconImage.Warning, window);
                }
                catch
                {
                    MessageBoxUtil.Export_OutputPathInvalid(window);
                }
            }
        }

        public void ImportApplicationSetting(object parameter)
        {
            string loadFilePath = FileSystemDialogUtil.FileOpenDialog("", parameter as Window);
            if (string.IsNullOrEmpty(loadFilePath))
                return;

            if (File.Exists(loadFilePath))
            {
                // A null result is taken as an unreadable or invalid file.
                AppSetting importedSetting = ExportImportUtil.LoadAppSetting(loadFilePath);

                if (importedSetting == null)
                {
                    MessageBoxUtil.Import_FileInvalid(parameter as Window);
                    return;
                }
                // Declining the confirmation calls this method again, which reopens the file
                // dialog so the user can pick another file. Cancelling that dialog ends the chain.
                if (MessageBoxUtil.Import())
                {
                    // Nothing is applied until the confirmation is accepted.
                    _setApplicationSettingAction(importedSetting);
                }
                else
                    ImportApplicationSetting(parameter);
            }
            else
            {
                MessageBoxUtil.Import_FileInvalid(parameter as Window);
            }
        }
    }
}
