/*
 * Seeds the default output controls from the error part of a folder setting: file format, file
 * naming mode, a macro view model for the file name, and the folder path. The property
 * initializers supply PDF and the default folder, but the constructor overwrites both from the
 * passed setting.
 */
using BellaLin.Models.Util;
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using FolderSetting = BellaLin.Models.V2.FolderSetting;
using System.Collections.Generic;

namespace BellaLin.ViewModels
{
    public class DefaultSettingViewModel : Livet.ViewModel
    {
        /// <summary>
        /// ファイル形式
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<string> FileFormat { get; } = new Reactive.Bindings.ReactiveProperty<string>(FileFormatString.PDF, Reactive.Bindings.ReactivePropertyMode.DistinctUntilChanged | Reactive.Bindings.ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        /// <summary>
        /// ファイル名命名規則
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<FileNameMode> FileNameMode { get; } = new Reactive.Bindings.ReactiveProperty<FileNameMode>();

        /// <summary>
        /// ファイル名
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<InsertMacroViewModel> InsertMacroViewModel { get; } = new Reactive.Bindings.ReactiveProperty<InsertMacroViewModel>();

        /// <summary>
        /// フォルダパス
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<string> FolderPath { get; } = new Reactive.Bindings.ReactiveProperty<string>(ErrorSetting.GetDefaultFolder(), Reactive.Bindings.ReactivePropertyMode.DistinctUntilChanged | Reactive.Bindings.ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public DefaultSettingViewModel(
            FolderSetting setting,
            List<string> defaultList)
        {
            // FileFormat is set twice. The final assignment below decides the result and keeps the
            // stored format only if defaultList contains it.
            this.FileFormat.Value = setting.ErrorSetting.FileFormat;
            this.FileNameMode.Value = setting.ErrorSetting.FileNameMode;
            this.InsertMacroViewModel.Value = new InsertMacroViewModel(setting.ErrorSetting.FileName, false, false, true, null, "");
            this.FolderPath.Value = setting.ErrorSetting.FolderPath;
            // For example, a stored format absent from defaultList ends as PDF, while one in the
            // list is kept. The comparison is the list's exact string match.
            this.FileFormat.Value = defaultList.Contains(setting.ErrorSetting.FileFormat) ? setting.ErrorSetting.FileFormat : FileFormatString.PDF;
        }
    }
}
