/*
 * Defines the post-processing enums and the settings applied after a file is handled: a
 * barcode-information flag, a counter mode and an input-file rule. CompareSetting chains into the
 * nested rule, whose move folder starts at the same default folder DefaultSetting uses.
 */
using BellaLin.Models.Util;

namespace BellaLin.Models.V1
{
    public enum PostProcessingMode
    {
        /// <summary>
        /// Remove has the value 0, so an unset PostProcessingMode is Remove; the input-file rule
        /// sets None explicitly.
        /// </summary>
        Remove,
        None,
        Move
    }

    public enum CounterMode
    {
        NotUsed,
        Max
    }

    public enum FileNameMode
    {
        AsIs,
        Rename
    }

    public class PostProcessingSetting
    {
        public bool OutputBarcodeInformation { get; set; }
        public CounterMode CounterMode { get; set; }
        public PostProcessingInputFileSetting InputFile { get; set; }
            = new PostProcessingInputFileSetting();

        public bool CompareSetting(PostProcessingSetting setting)
        {
            return setting.OutputBarcodeInformation == OutputBarcodeInformation &&
                InputFile.CompareSetting(setting.InputFile) &&
                setting.CounterMode == CounterMode;
        }

        public class PostProcessingInputFileSetting
        {
            public bool CompareSetting(PostProcessingInputFileSetting setting)
            {
                return setting.Mode == Mode && setting.MoveFolder == MoveFolder;
            }

            public PostProcessingMode Mode { get; set; } = PostProcessingMode.None;
            public string MoveFolder { get; set; } = DefaultSetting.GetDefaultFolder();
        }
    }
}
