/*
 * Code-behind for the folder common settings control; it only runs InitializeComponent, so layout,
 * bindings and any interaction behaviors are declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Livet;
using Livet.Messaging;

using System.Windows.Interactivity;

namespace BellaLin.Views.UserControls
{
    #region xaml.cs
    /// <summary>
    /// FolderCommonSettingUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class FolderCommonSettingUserControl : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FolderCommonSettingUserControl()
        {
            InitializeComponent();
        }
    }
    #endregion
}
