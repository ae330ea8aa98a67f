/*
 * Backs the update check progress window. Its cancel command runs the action given by the creator,
 * such as a token source's Cancel.
 */
using System;

namespace BellaLin.ViewModels
{
    public class UpdateCheckWindowViewModel : Livet.ViewModel
    {
        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        public Reactive.Bindings.ReactiveCommand CommandCancel { get; } = new Reactive.Bindings.ReactiveCommand();

        public UpdateCheckWindowViewModel(Action cancelAction)
        {
            this.CommandCancel.Subscribe(cancelAction);
        }
    }
}
