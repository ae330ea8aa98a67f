/*
 * Code-behind for the file-move rule tab; the constructor only loads the XAML, so content and
 * bindings come entirely from markup.
 */
using BellaLin.ViewModels;
using Livet;
using System.Windows;
using System.Windows.Controls;
namespace BellaLin.Views.UserControls
{
    /// <summary>
    /// FileMoveRuleTabItemUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class FileMoveRuleTabItemUserControl : UserControl
    {
        public FileMoveRuleTabItemUserControl()
        {
            InitializeComponent();
        }
    }

}
