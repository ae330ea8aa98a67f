/*
 * Window code-behind that loads its XAML and, after the window's native source has been created,
 * strips the title-bar icon via IconHelper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BellaLin.Views.Helper;

namespace BellaLin.Views
{
    /// <summary>
    /// AreaWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AreaWindow : Window
    {
        public AreaWindow()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            //アイコンを消す  Delete the icon
            IconHelper.RemoveIcon(this);
        }
    }
}
