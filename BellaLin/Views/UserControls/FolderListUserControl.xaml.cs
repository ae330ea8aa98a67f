/*
 * Code-behind for the folder list control, whose constructor just loads the XAML and leaves all
 * presentation to the markup.
 */
using BellaLin.Models;
using BellaLin.Views.Helper;
using BellaLin.ViewModels;
using Livet;
using System.Windows;
using System.Windows.Controls;
namespace BellaLin.Views.UserControls
{
    /// <summary>
    /// FolderListUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class FolderListUserControl : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FolderListUserControl()
        {
            InitializeComponent();
        }
    }
}
