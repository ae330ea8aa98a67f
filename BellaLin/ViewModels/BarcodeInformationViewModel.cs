/*
 * Builds a barcode substring command from a start position and an optional character count,
 * counted from the left or the right end. One boolean backs both radio buttons. Each side keeps
 * its own start and count text, and only the selected side's pair is validated, both on focus loss
 * and on insert. Insert validates, stores the command in Result and closes; cancel closes and
 * leaves Result null.
 */
using System;
using System.ComponentModel;
using BellaLin.Properties;
using BellaLin.ViewModels.Util;

namespace BellaLin.ViewModels
{
    /// <summary>
    /// BarcodeInformationWindow のビューモデル。バーコードの一部を表すコマンド [BARCODE L(開始,文字数)] / [BARCODE R(開始,文字数)] を作ります。
    /// </summary>
    public class BarcodeInformationViewModel : Livet.ViewModel, INotifyPropertyChanged
    {
        private readonly Action _close;
        /// <summary>
        /// Left is selected by default. The right radio is its negation, so the two can never both
        /// be checked.
        /// </summary>
        private bool _isLeft = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public BarcodeInformationViewModel(Action close)
        {
            _close = close;
        }

        public bool IsRadioButtonLeftSpecifyChecked
        {
            get => _isLeft;
            // Both radio properties are notified because they share this one field.
            set { _isLeft = value; OnPropertyChanged(nameof(IsRadioButtonLeftSpecifyChecked)); OnPropertyChanged(nameof(IsRadioButtonRightSpecifyChecked)); }
        }

        public bool IsRadioButtonRightSpecifyChecked
        {
            get => !_isLeft;
            // Assigning false here selects the left side.
            set => IsRadioButtonLeftSpecifyChecked = !value;
        }

        /// <summary>
        /// バーコードが2つだけ見つかった場合に2つ目から数えるか
        /// </summary>
        public bool IsCheckBoxFromFirstChecked { get; set; }

        /// <summary>
        /// Defaults are start 1 with an empty count, so inserting unchanged gives "[BARCODE L(1)]".
        /// </summary>
        public string BarcodeFirstStart { get; set; } = "1";

        public string BarcodeFirstCount { get; set; } = string.Empty;

        public string BarcodeRightStart { get; set; } = "1";

        public string BarcodeRightCount { get; set; } = string.Empty;

        public bool EnableSet => true;

        /// <summary>
        /// 挿入するコマンド。キャンセルした場合は null です。
        /// </summary>
        public string Result { get; private set; }

        public void ButtonEvent(string key)
        {
            switch (key)
            {
                case "TextBoxBarcodeFirstStartLostFocus":
                case "TextBoxBarcodeRightStartLostFocus":
                    // Either box's event checks the text of whichever side is selected. An invalid
                    // value only shows a warning; the text is kept.
                    IsValidStart(IsRadioButtonLeftSpecifyChecked ? BarcodeFirstStart : BarcodeRightStart);
                    break;
                case "TextBoxBarcodeFirstCountLostFocus":
                case "TextBoxBarcodeRightCountLostFocus":
                    IsValidCount(IsRadioButtonLeftSpecifyChecked ? BarcodeFirstCount : BarcodeRightCount);
                    break;
                case "ButtonInsertPressed":
                    var start = IsRadioButtonLeftSpecifyChecked ? BarcodeFirstStart : BarcodeRightStart;
                    var count = IsRadioButtonLeftSpecifyChecked ? BarcodeFirstCount : BarcodeRightCount;
                    // Short-circuit order means a bad start shows only the start warning and the
                    // count is not checked.
                    if (!IsValidStart(start) || !IsValidCount(count))
                    {
                        return;
                    }
                    // Trimmed values go into the command. For example, " 3 " and "5" on the right
                    // side give "[BARCODE R(3,5)]".
                    Result = GetCommand(IsRadioButtonLeftSpecifyChecked, start.Trim(), count.Trim());
                    _close();
                    break;
                case "ButtonCancelPressed":
                    _close();
                    break;
            }
        }

        /// <summary>
        /// 例: 左から3文字目から5文字は "[BARCODE L(3,5)]"、文字数を省くと末尾まで "[BARCODE L(3)]" です。
        /// </summary>
        private static string GetCommand(bool fromLeft, string start, string count)
        {
            return $"[BARCODE {(fromLeft ? "L" : "R")}({start}{(count == string.Empty ? string.Empty : "," + count)})]";
        }

        private static bool IsPositiveNumber(string text)
        {
            // Surrounding spaces are allowed, and any value from 1 up to int.MaxValue passes. "0",
            // "-2", "abc", null and numbers too large for int fail.
            return int.TryParse(text?.Trim(), out var number) && number >= 1;
        }

        private static bool IsValidStart(string start)
        {
            if (IsPositiveNumber(start))
            {
                return true;
            }
            MessageBoxUtil.InvalidStartPosition(Resources.MsgBox_Warning_TextBlock_InvalidStart);
            return false;
        }

        private static bool IsValidCount(string count)
        {
            // An empty or whitespace count is valid. After trimming it becomes empty, so
            // GetCommand leaves the count out.
            if (string.IsNullOrWhiteSpace(count) || IsPositiveNumber(count))
            {
                return true;
            }
            MessageBoxUtil.InvalidStartPosition(Resources.MsgBox_Warning_TextBlock_InvalidWordCount);
            return false;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
