/*
 * Code-behind for the info window: it loads its XAML content and, once the native window source is
 * initialized, has IconHelper remove the window icon.
 */
using BellaLin.Views.Helper;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BellaLin.Views
{
    /// <summary>
    /// InfoWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class InfoWindow : Window
    {
        public InfoWindow()
        {
            this.InitializeComponent();
        }
        #region OnSourceInitialized
        /// <summary>
        /// コンポーネント初期化時イベント
        /// </summary>
        /// <param name="e">OnSourceInitializedイベント</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The base call runs first so the native window exists before the helper acts on it.
            base.OnSourceInitialized(e);
            // アイコンを非表示にする
            IconHelper.RemoveIcon(this);
        }
        #endregion
    }
}
