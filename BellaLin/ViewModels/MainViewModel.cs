/*
 * Drives the main window's folder list and keeps two AppSetting snapshots: _appSetting, the last
 * loaded or saved state, and _currentSetting, rebuilt from the folder view models on every
 * CommandManager requery. Their difference enables Save and triggers the unsaved-changes prompt
 * when the window closes. Folders are added, repointed and removed through handlers that open
 * folder dialogs and reject duplicate paths. A selection watcher refuses to leave a folder whose
 * target, move or error directory is missing. The settings dialog edits a copy, and on save the
 * whole folder list is rebuilt from its result.
 */
using BellaLin.Models.Util;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using BellaLin.Properties;
using BellaLin.ViewModels.Util;
using BellaLin.Views;
using BellaLin.Views.Helper;
using Livet;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using AppSetting = BellaLin.Models.V2.AppSetting;
using FolderSetting = BellaLin.Models.V2.FolderSetting;

namespace BellaLin.ViewModels
{
    public class MainViewModel : ViewModel
    {
        /// <summary>
        /// Index of the last accepted selection. The selection watcher compares new values against
        /// it, and restores it when the folder being left fails validation.
        /// </summary>
        int oldSelectedIndex;
        public ReactiveCommand AddFolderCommand { get; }
        public ReactiveCommand SaveSettingCommand { get; }
        public ReactiveCommand ChangeFolderCommand { get; } = new ReactiveCommand();
        public ReactiveCommand OpenApplicationSettingsCommand { get; } = new ReactiveCommand();
        public ReactiveCommand<Window> LoadedCommand { get; } = new ReactiveCommand<Window>();

        /// <summary>
        /// True while the rebuilt current setting differs from the saved one; SaveSettingCommand's
        /// enablement follows it.
        /// </summary>
        public ReactiveProperty<bool> IsSaveEnable { get; } = new ReactiveProperty<bool>(false, mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
        public ReactiveCollection<FolderViewModel> HotFolderList { get; } = new ReactiveCollection<FolderViewModel>();
        public ReactiveProperty<int> SelectedFolderIndex { get; } = new ReactiveProperty<int>(-1, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);
        AppSetting _appSetting;
        AppSetting _currentSetting;
        /// <summary>
        /// RemoveFolder clears this just before removing an item, so the resulting -1 selection is
        /// redirected to a neighbouring index instead of the first folder. The watcher sets it back
        /// to true.
        /// </summary>
        bool isChangeByUser = true;
        public MainViewModel()
        {
            IniUtil.LoadIni();
            CreateDefaultFolder();
            _appSetting = LoadSetting();
            _currentSetting = _appSetting.DeepCopy();
            // Adding is allowed only while fewer than five folders exist. The condition is
            // re-evaluated on each collection change, and the adds on the next line already fire
            // it, so a loaded list of five disables it at startup.
            this.AddFolderCommand = HotFolderList.ToCollectionChanged().Select(_ => HotFolderList.Count < 5).ToReactiveCommand();
            _appSetting.FolderSettings.ForEach(x => HotFolderList.Add(new FolderViewModel(x, RemoveFolder)));
            this.AddFolderCommand.Subscribe(AddFolder);
            this.ChangeFolderCommand.Subscribe(ChangeFolder);
            this.OpenApplicationSettingsCommand.Subscribe(OpenApplicationSettingsWindow);
            this.SaveSettingCommand = IsSaveEnable.Select(x => x).ToReactiveCommand();
            this.SaveSettingCommand.Subscribe(SaveSetting);
            // ObserveOn defers handling to the dispatcher queue. The Where filter drops values
            // equal to the last accepted index, which also stops the restore of oldSelectedIndex
            // below from being handled again.
            SelectedFolderIndex.ObserveOn(Application.Current.Dispatcher).Where(x => x != oldSelectedIndex).Subscribe(x =>
            {
                // -1 means the list lost its selection, as after a removal; something is
                // reselected if any folders remain.
                if (x == -1)
                {
                    if (HotFolderList.Any())
                    {
                        // The previously selected item still exists, so it is reselected through
                        // its IsSelected flag.
                        if (oldSelectedIndex < HotFolderList.Count && oldSelectedIndex != -1)
                        {
                            HotFolderList[oldSelectedIndex].IsSelected.Value = true;
                        }
                        else
                        {
                            // The old index is -1 or past the end. A user-driven loss of selection
                            // falls back to the first folder.
                            if (isChangeByUser)
                            {
                                HotFolderList[0].IsSelected.Value = true;
                            }
                            else
                            {
                                isChangeByUser = true;
                                // After RemoveFolder, this keeps the same position or, if the
                                // removed item was last, the new last one. For example, old index
                                // 4 with 4 items left selects index 3.
                                SelectedFolderIndex.Value = oldSelectedIndex < HotFolderList.Count ? oldSelectedIndex : HotFolderList.Count - 1;
                            }
                        }
                    }
                }
                else
                {
                    // Leaving a valid previous folder requires its directories to pass validation
                    // first.
                    if (oldSelectedIndex < HotFolderList.Count && oldSelectedIndex != -1)
                    {
                        var result = ExportImportUtil.CheckFolderSetting(HotFolderList[oldSelectedIndex].GetFolderSetting());
                        // A non-zero result is a bit mask of missing directories. The selection
                        // snaps back to the old folder and the user is warned.
                        if (result != 0)
                        {
                            SelectedFolderIndex.Value = oldSelectedIndex;
                            MessageBoxUtil.WarningInvalidFolders(result);
                            return;
                        }
                    }
                    oldSelectedIndex = x;
                }
            });
            // Receives the window from the view so it can hook its Closing event. The prompt
            // appears only when the saved and current snapshots differ.
            LoadedCommand.Subscribe(x =>
            {
                x.Closing += (s, e) =>
                {
                    if (!_appSetting.Equals(_currentSetting))
                    {
                        MessageDialog dialog = new MessageDialog();
                        MessageDialogViewModel mdvm = new MessageDialogViewModel(Resources.MsgBox_Warning_TextBlock_UnSaveChanged, MessageButton.SaveNotSaveCancel, dialog.Close, IconImage.Warning);
                        dialog.DataContext = mdvm;
                        WindowHelper.ShowDialogOnCenter(dialog, x);
                        // Cancel keeps the window open. NotSave falls through, and the window
                        // closes without saving.
                        if (mdvm.Result == MessageResult.Cancel)
                        {
                            e.Cancel = true;
                        }

                        if (mdvm.Result == MessageResult.Save)
                        {
                            // Three checks on folders in Rename mode, in order: an empty macro, a
                            // macro with path-forbidden characters, then CheckFileName failing.
                            // Any of them cancels the close.
                            if (HotFolderList.Any(t => t.DefaultSettingViewModel.Value.FileNameMode.Value == FileNameMode.Rename && string.IsNullOrEmpty(t.DefaultSettingViewModel.Value.InsertMacroViewModel.Value.Macro)))
                            {
                                MessageBoxUtil.ShowMessage(Resources.MsgBox_InvalidFileText, MessageButton.Close, IconImage.Warning, x);
                                e.Cancel = true;
                            }
                            else if (HotFolderList.Any(t => t.DefaultSettingViewModel.Value.FileNameMode.Value == FileNameMode.Rename && IsInvalidPath(t.DefaultSettingViewModel.Value.InsertMacroViewModel.Value.Macro)))
                            {
                                MessageBoxUtil.WarningInvalidFileName(x);
                                e.Cancel = true;
                            }
                            else if (HotFolderList.Any(t => t.DefaultSettingViewModel.Value.FileNameMode.Value == FileNameMode.Rename && !t.DefaultSettingViewModel.Value.InsertMacroViewModel.Value.CheckFileName()))
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                                // Saves without the folder-existence check, so missing folders
                                // never block closing after Save was chosen; a failed write
                                // cancels the close so the changes are kept.
                                e.Cancel = !SaveSettingWithOutCheck();
                            }
                        }
                    }
                };
            });
            // Every WPF requery rebuilds _currentSetting from the folder list and recomputes
            // IsSaveEnable. Change tracking therefore follows UI activity, not property
            // notifications.
            CommandManager.RequerySuggested += IsSettingChanged;
        }
        /// <summary>
        /// Points the selected folder at a directory chosen in a dialog. It rejects a path already
        /// used by any entry, or one equal to the selected folder's default-setting FolderPath.
        /// </summary>
        void ChangeFolder(object parameter)
        {
            var window = parameter as Window;
            // With no folder selected there is nothing to change.
            if (window != null && SelectedFolderIndex.Value != -1)
            {
                var folder = FileSystemDialogUtil.PersonalFolderDialog(SelectedFolderIndex.Value == -1 ? string.Empty : HotFolderList[SelectedFolderIndex.Value].FolderPath.Value, window);
                // An empty dialog result leaves the folder as it was.
                if (folder == string.Empty)
                {
                    return;
                }
                if (HotFolderList.Any(x => x.FolderPath.Value == folder))
                {
                    MessageBoxUtil.WarningDuplicateTargetFolder((MainWindow)parameter);
                    return;
                }
                if (SelectedFolderIndex.Value != -1 && HotFolderList[SelectedFolderIndex.Value] != null && HotFolderList[SelectedFolderIndex.Value].DefaultSettingViewModel.Value.FolderPath.Value == folder)
                {
                    MessageBoxUtil.WarningRepetitionTargetFolder((MainWindow)parameter);
                    return;
                }
                HotFolderList[SelectedFolderIndex.Value].FolderPath.Value = folder;
            }
        }
        /// <summary>
        /// Creates default_destination under the install path if it is absent.
        /// </summary>
        void CreateDefaultFolder()
        {
            var defaultFolderPath = IniUtil.GetInstallPath() + "default_destination";
            if (!Directory.Exists(defaultFolderPath))
            {
                Directory.CreateDirectory(defaultFolderPath);
            }
        }
        /// <summary>
        /// Adds a directory chosen in a dialog as a new, selected entry named after its last path
        /// segment. Duplicates are rejected as in ChangeFolder.
        /// </summary>
        void AddFolder(object parameter)
        {
            var window = parameter as Window;
            if (window != null)
            {
                var folder = FileSystemDialogUtil.PersonalFolderDialog(SelectedFolderIndex.Value == -1 ? string.Empty : HotFolderList[SelectedFolderIndex.Value].FolderPath.Value, window);
                if (HotFolderList.Any(x => x.FolderPath.Value == folder))
                {
                    MessageBoxUtil.WarningDuplicateTargetFolder((MainWindow)parameter);
                    return;
                }
                if (SelectedFolderIndex.Value != -1 && HotFolderList[SelectedFolderIndex.Value] != null && HotFolderList[SelectedFolderIndex.Value].DefaultSettingViewModel.Value.FolderPath.Value == folder)
                {
                    MessageBoxUtil.WarningRepetitionTargetFolder((MainWindow)parameter);
                    return;
                }
                var folderName = Path.GetFileName(folder);
                // A root path or an empty dialog result gives an empty name, which aborts the add.
                // For example, Path.GetFileName("C:\\") yields "".
                if (folderName == string.Empty)
                {
                    return;
                }
                FolderSetting folderSetting = new FolderSetting
                {
                    Name = folderName,
                    FolderPath = folder
                };
                // IsSelected is set in the initializer, before the item joins the list.
                HotFolderList.Add(new FolderViewModel(folderSetting, RemoveFolder)
                {
                    IsSelected =
                    {
                        Value = true
                    }
                });
            }
        }
        /// <summary>
        /// Callback handed to each FolderViewModel. After confirmation it removes the first entry
        /// with the given name.
        /// </summary>
        void RemoveFolder(string folderName)
        {
            if (MessageBoxUtil.FolderRemove())
            {
                var item = HotFolderList.FirstOrDefault(x => x.FolderName.Value == folderName);
                if (item == null)
                {return;}
                // Set just before removal so the selection watcher treats the resulting -1 as a
                // removal and picks a neighbouring index.
                isChangeByUser = false;
                HotFolderList.Remove(item);
            }
        }
        /// <summary>
        /// Saves _currentSetting after checking the selected folder's directories. On success it
        /// becomes the saved snapshot, so IsSaveEnable turns false at the next requery.
        /// </summary>
        void SaveSetting()
        {
            if (ExportImportUtil.SaveAppSetting(_currentSetting, SelectedFolderIndex.Value))
            {
                _appSetting = _currentSetting;
            }
        }

        /// <summary>
        /// Same as SaveSetting but without the directory check; returns whether the write succeeded
        /// so the closing handler can cancel on failure.
        /// </summary>
        bool SaveSettingWithOutCheck()
        {
            if (ExportImportUtil.SaveAppSetting(_currentSetting, SelectedFolderIndex.Value, validate: false))
            {
                _appSetting = _currentSetting;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Falls back to an empty setting stamped with the current version when loading returns
        /// null.
        /// </summary>
        AppSetting LoadSetting()
        {
            var setting = ExportImportUtil.LoadAppSetting();
            if (setting == null)
            {
                setting = new AppSetting();
                setting.Version = ExportImportUtil.Version;
            }
            return setting;
        }
        /// <summary>
        /// Edits a DeepCopy of the current setting in a modal dialog. On save, the folder list is
        /// cleared and rebuilt from the returned setting.
        /// </summary>
        void OpenApplicationSettingsWindow(object parameter)
        {
            var window = parameter as Window;
            ApplicationSettingsWindow dialog = new ApplicationSettingsWindow();
            ApplicationSettingsWindowViewModel applicationSettingsWindowViewModel = new ApplicationSettingsWindowViewModel(_currentSetting.DeepCopy(), SelectedFolderIndex.Value, dialog.Close);
            dialog.DataContext = applicationSettingsWindowViewModel;
            WindowHelper.ShowDialogOnCenter(dialog, window);
            var result = applicationSettingsWindowViewModel.GetResult();
            if (result.IsSave)
            {
                // The selected position is captured before clearing; with nothing selected, index
                // 0 is used.
                var item = HotFolderList.ToList().Find(x => x.IsSelected.Value);
                var selectedIndex = HotFolderList.IndexOf(item);
                selectedIndex = selectedIndex >= 0 ? selectedIndex : 0;
                HotFolderList.Clear();
                _currentSetting = result.AppSetting;
                _currentSetting.FolderSettings.ForEach(x =>
                {
                    // With IsCommon the first folder is selected. Otherwise the folder at the
                    // captured position is selected: position 2 stays selected if the list still
                    // has three items, and nothing is selected if it shrank below that.
                    bool isSelected = result.IsCommon ? (result.IsCommon && _currentSetting.FolderSettings.IndexOf(x) == 0) : _currentSetting.FolderSettings.IndexOf(x) == selectedIndex;
                    HotFolderList.Add(new FolderViewModel(x, RemoveFolder)
                    {
                        IsSelected =
                        {
                            Value = isSelected
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Requery handler that refreshes the current snapshot before comparing, so the comparison
        /// always sees the latest view model state.
        /// </summary>
        void IsSettingChanged(object sender, EventArgs e)
        {
            _currentSetting = GetApplicationSetting();
            IsSaveEnable.Value = !CompareSetting();
        }

        bool CompareSetting()
        {
            return _currentSetting.Equals(_appSetting);
        }

        /// <summary>
        /// Builds a new setting from the current snapshot's CommonSetting plus each folder view
        /// model's settings, in list order. This is how edits made only in the view models reach
        /// _currentSetting.
        /// </summary>
        public AppSetting GetApplicationSetting()
        {
            AppSetting appSetting = new AppSetting
            {
                CommonSetting = _currentSetting.CommonSetting,
                Version = ExportImportUtil.Version
            };
            HotFolderList.ToList().ForEach(x =>
            {
                appSetting.FolderSettings.Add(x.GetFolderSetting());
            });
            return appSetting;
        }

        /// <summary>
        /// True if the text holds any of the nine listed path-forbidden characters. The closing
        /// handler rules out null and empty macros before calling this.
        /// </summary>
        public bool IsInvalidPath(string filename)
        {
            var invalidChar = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            return filename.ToCharArray().Any(c => invalidChar.Contains(c));
        }
    }
}
