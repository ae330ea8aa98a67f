/*
 * Exposes the post-processing choice for input files, meaning the mode and the folder to move
 * files to, by wrapping a folder setting's PostProcessingSetting.InputFile in a child view model.
 */
using BellaLin.Models.V1;
using BellaLin.Models.V2;
using FolderSetting = BellaLin.Models.V2.FolderSetting;
using BellaLin.Models.Util;
using Reactive.Bindings.Helpers;
using System.Reactive.Linq;
using BellaLin.Properties;
using BellaLin.Views;

namespace BellaLin.ViewModels
{
    public class PostProcessingSettingViewModel : Livet.ViewModel
    {
#pragma warning disable 1591
        public Reactive.Bindings.ReactiveProperty<PostProcessingInputFileSettingViewModel> InputFile { get; } = new Reactive.Bindings.ReactiveProperty<PostProcessingInputFileSettingViewModel>();

        public PostProcessingSettingViewModel(FolderSetting setting)
        {
            // Only the mode and the folder are read from setting. Nothing here writes edits back
            // to it.
            this.InputFile.Value = new PostProcessingInputFileSettingViewModel(setting.PostProcessingSetting.InputFile.Mode, setting.PostProcessingSetting.InputFile.MoveFolder);
        }
    }

    /// <summary>
    /// This is a plain class, not a Livet view model. Its properties have setters, so a whole
    /// property object can be replaced.
    /// </summary>
    public class PostProcessingInputFileSettingViewModel
    {
        public Reactive.Bindings.ReactiveProperty<PostProcessingMode> Mode { get; set; } = new Reactive.Bindings.ReactiveProperty<PostProcessingMode>();

        /// <summary>
        /// The property starts empty, but the constructor overwrites it with the given folder.
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<string> MoveFolder { get; set; } = new Reactive.Bindings.ReactiveProperty<string>(string.Empty, Reactive.Bindings.ReactivePropertyMode.DistinctUntilChanged | Reactive.Bindings.ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public PostProcessingInputFileSettingViewModel(PostProcessingMode mode, string folder)
        {
            this.Mode.Value = mode;
            this.MoveFolder.Value = folder;
        }
    }
#pragma warning restore 1591
}
