/*
 * Holds the management options of the settings dialog and seeds them from the common settings.
 * With a setting given, MinFreeNumMode is true when the counter mode is NotUsed and
 * NextOfMaxExistNumMode is its opposite. With null, MinFreeNumMode is true and the other two flags
 * stay false.
 */
using BellaLin.Models.V2;
using BellaLin.Models.V1;

namespace BellaLin.ViewModels
{
    public class ManagementSettingViewModel : Livet.ViewModel
    {
        /// <summary>
        /// 出力バーコード情報を CSV ファイルに含めるかどうかの設定
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<bool> OutputBarcodeInformation { get; } = new Reactive.Bindings.ReactiveProperty<bool>();

        /// <summary>
        /// 作成ファイルの管理No　PDF/Jpeg/Tiff
        /// </summary>

        public Reactive.Bindings.ReactiveProperty<bool> MinFreeNumMode { get; } = new Reactive.Bindings.ReactiveProperty<bool>();

        public Reactive.Bindings.ReactiveProperty<bool> NextOfMaxExistNumMode { get; } = new Reactive.Bindings.ReactiveProperty<bool>();

        public ManagementSettingViewModel(CommonSettings setting)
        {
            if (setting != null)
            {
                this.OutputBarcodeInformation.Value = setting.OutputBarcodeInformation;
                // The parent dialog maps this flag back as true to NotUsed and false to Max, so
                // any other stored counter mode comes back as Max.
                this.MinFreeNumMode.Value = setting.CounterMode == CounterMode.NotUsed;
                this.NextOfMaxExistNumMode.Value = !MinFreeNumMode.Value;
            }
            else
            {
                this.MinFreeNumMode.Value = true;
            }
        }
    }
}
