/*
 * Window code-behind that loads its XAML and, once the native window source exists, removes the
 * title-bar icon and disables the minimize button through shared helpers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BellaLin.Views.Helper;

namespace BellaLin.Views
{
    /// <summary>
    /// AddRuleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddRuleWindow : Window
    {
        public AddRuleWindow()
        {
            this.InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // アイコンを消す
            IconHelper.RemoveIcon(this);
            // 縮小ボタンを無効にする
            WindowSystemHelper.DisableMinimizeButton(this);
        }
    }
}
