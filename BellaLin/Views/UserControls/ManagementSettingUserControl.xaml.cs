/*
 * Code-behind of a user control; its constructor only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace BellaLin.Views.UserControls
{
    public partial class ManagementSettingUserControl : UserControl
    {
        public ManagementSettingUserControl()
        {
            InitializeComponent();
        }
    }
}
