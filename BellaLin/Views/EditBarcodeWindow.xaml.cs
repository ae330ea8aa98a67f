/*
 * Edit window whose name box takes focus as soon as it loads and selects all of its text on every
 * keyboard focus; the title-bar icon is removed once the native source exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BellaLin.Views.Helper;

namespace BellaLin.Views
{
    /// <summary>
    /// EditBarcodeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditBarcodeWindow : Window
    {
        public EditBarcodeWindow()
        {
            this.InitializeComponent();
        }

        private void TextBarcodeName_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Deferred to ContextIdle so the selection is made after focus handling and any
            // mouse-down caret placement finish, which would otherwise clear it.
            this.Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                (sender as TextBox)?.SelectAll();
            }));
        }
        
        private void TextBarcodeName_OnLoaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBox)?.Focus();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            //アイコンを消す  Delete the icon
            IconHelper.RemoveIcon(this);
        }
    }
}
