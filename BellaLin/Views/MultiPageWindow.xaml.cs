/*
 * Code-behind for the multi-page window: the constructor loads the XAML content, and the
 * OnSourceInitialized override hands the window to IconHelper to remove its icon once the native
 * source is ready.
 */
using BellaLin.Models;
using BellaLin.Views.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BellaLin.Views
{
    /// <summary>
    /// MultiPageWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MultiPageWindow : Window
    {
        public MultiPageWindow()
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
            // This must precede the helper call so that the native window already exists.
            base.OnSourceInitialized(e);
            // アイコンを非表示にする
            IconHelper.RemoveIcon(this);
        }
        #endregion
    }
}
