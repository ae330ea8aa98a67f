/*
 * Backs the download progress window. Its cancel command runs the action supplied by the creator,
 * and ProgressChangedCallBack pushes a percentage into Value for the progress bar.
 */
using System;

namespace BellaLin.ViewModels
{
    public class DownloadWindowViewModel : Livet.ViewModel
    {
        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand CommandProgressCancel { get; private set; } = new Reactive.Bindings.ReactiveCommand();

        /// <summary>
        /// プログレスバー　値
        /// </summary>
        public Reactive.Bindings.ReactiveProperty<int> Value { get; } = new Reactive.Bindings.ReactiveProperty<int>(0, Reactive.Bindings.ReactivePropertyMode.DistinctUntilChanged | Reactive.Bindings.ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public DownloadWindowViewModel(Action<object> cancelAction)
        {
            this.CommandProgressCancel.Subscribe(cancelAction);
        }

        /// <summary>
        /// Used as the download's progress callback. Because Value is DistinctUntilChanged, a
        /// repeated percentage raises no change notification.
        /// </summary>
        public void ProgressChangedCallBack(int progressPercentage)
        {
            this.Value.Value = progressPercentage;
        }
    }
}
