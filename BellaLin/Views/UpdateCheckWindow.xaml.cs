/*
 * Code-behind for the update-check window: it loads its XAML content and, when the native source
 * is initialized, passes the window to a helper so that its system close button is disabled.
 */
using BellaLin.Views.Helper;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BellaLin.Views
{
    /// <summary>
    /// UpdateCheckWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UpdateCheckWindow : Window
    {
        public UpdateCheckWindow()
        {
            this.InitializeComponent();
        }

        #region SourceInitialized

        /// <summary>
        /// ウインドウのコンテンツ領域初期化時、閉じるボタン無効化処理するイベント
        /// </summary>
        /// <param name="e">EventArgsイベント</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // Called after the base override so the native window handle already exists for the
            // helper.
            DisableSystemCloseButtonHelper.AddHookDisableSystemCloseButtonHandler(this);
        }

        #endregion
    }
}
