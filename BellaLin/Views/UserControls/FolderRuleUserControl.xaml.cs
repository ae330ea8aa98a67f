/*
 * Mouse hover handlers for the rule view: entering a Grid whose DataContext is a RuleViewModel
 * sets its OpenWindowType from the grid's Name, and leaving such a Grid resets it to General, so
 * while the mouse is over a named grid the view model carries that grid's type.
 */
using BellaLin.Views.Helper;
using BellaLin.ViewModels;
using Livet;
using Reactive.Bindings;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace BellaLin.Views.UserControls
{
    /// <summary>
    /// FolderRuleUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class FolderRuleUserControl : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FolderRuleUserControl()
        {
            InitializeComponent();
        }
        #region 切り出しルールの表示切り替え
        private void UIElement_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var grid = sender as Grid;
            var ruleViewModel = grid?.DataContext as RuleViewModel;
            // Senders that are not a Grid, or whose DataContext is not a RuleViewModel, are
            // ignored.
            if (ruleViewModel == null)
            {
                return;
            }
            // The match is on the XAML element name: hovering FileMoveGrid sets FileMove, while an
            // unknown name leaves the current value unchanged.
            switch (grid.Name)
            {
                case "SeparationGrid":
                    ruleViewModel.OpenWindowType = OpenWindowType.Separation;
                    break;
                case "FileChangeGrid":
                    ruleViewModel.OpenWindowType = OpenWindowType.FileChange;
                    break;
                case "FileMoveGrid":
                    ruleViewModel.OpenWindowType = OpenWindowType.FileMove;
                    break;
                default:
                    break;
            }

        }
        private void UIElement_OnMouseLeave(object sender, MouseEventArgs e)
        {
            var ruleViewModel = (sender as Grid)?.DataContext as RuleViewModel;
            // The reset does not check the grid name, so leaving any Grid bound to a RuleViewModel
            // returns it to General.
            if (ruleViewModel != null)
            {
                ruleViewModel.OpenWindowType = OpenWindowType.General;
            }
        }
        #endregion
    }
}
