/*
 * Focuses the rule-name text box as soon as it loads and selects all of its text whenever it gains
 * keyboard focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BellaLin.ViewModels;

namespace BellaLin.Views.UserControls
{
    /// <summary>
    /// GeneralTabItemUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class GeneralTabItemUserControl : UserControl
    {
        public GeneralTabItemUserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The selection is queued at ContextIdle so it runs after the pending focus and input
        /// work, which could otherwise collapse it to a caret.
        /// </summary>
        private void TextRuleName_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // フォーカスが当たったときはすべて選択状態にする
            this.Dispatcher?.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => (sender as TextBox)?.SelectAll()));
        }
        private void TextRuleName_OnLoaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBox)?.Focus();
        }
    }

}
