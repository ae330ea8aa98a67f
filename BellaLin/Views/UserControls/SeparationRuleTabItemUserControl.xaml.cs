/*
 * Code-behind of a user control; its constructor only loads the XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace BellaLin.Views.UserControls
{
    /// <summary>
    ///     SeparationRuleTabItemUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class SeparationRuleTabItemUserControl : UserControl
    {
        public SeparationRuleTabItemUserControl()
        {
            InitializeComponent();
        }
    }
}
