/*
 * Holds the text and button set of a modal message box and records which button closed it;
 * ButtonEvent sets Result and then always calls the close callback.
 */
using System;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// MessageDialog のビューモデル。閉じるボタンで閉じた場合の結果は Cancel です。
    /// </summary>
    public class MessageDialogViewModel : Livet.ViewModel
    {
        private readonly MessageButton _buttons;
        private readonly Action _close;

        public MessageDialogViewModel(string message, MessageButton buttons, Action close, IconImage icon)
        {
            MessageContent = message;
            _buttons = buttons;
            _close = close;
        }

        /// <summary>
        /// 表示するメッセージ
        /// </summary>
        public string MessageContent { get; }

        /// <summary>
        /// 確定ボタン(削除・保存・はい)があるか
        /// </summary>
        public bool EnableSet => _buttons != MessageButton.Close;

        /// <summary>
        /// 「保存しない」ボタンがあるか
        /// </summary>
        public bool IsSaveSet => _buttons == MessageButton.SaveNotSaveCancel;

        /// <summary>
        /// 取り消しボタンの文字列
        /// </summary>
        public string CancelText => _buttons == MessageButton.Close ? Properties.Resources.Button_Close : Properties.Resources.Button_Cancel;

        /// <summary>
        /// 押されたボタン
        /// </summary>
        public MessageResult Result { get; private set; } = MessageResult.Cancel;

        public void ButtonEvent(string key)
        {
            switch (key)
            {
                case "ButtonOkPressed":
                    // OK maps to the affirmative result of the button set: Delete for
                    // DeleteCancel, Save for SaveNotSaveCancel, and Yes for any other set.
                    Result = _buttons == MessageButton.DeleteCancel ? MessageResult.Delete
                        : _buttons == MessageButton.SaveNotSaveCancel ? MessageResult.Save
                        : MessageResult.Yes;
                    break;
                case "ButtonNotSavePresed":
                    Result = MessageResult.NotSave;
                    break;
                case "ButtonCancelPressed":
                    // The cancel button reports Close when it is the only button, otherwise
                    // Cancel.
                    Result = _buttons == MessageButton.Close ? MessageResult.Close : MessageResult.Cancel;
                    break;
            }
            // Runs for every key, so an unrecognized key still closes the dialog and leaves Result
            // unchanged, Cancel unless it was set earlier.
            _close();
        }
    }
}
