/*
 * Code-behind for a macro text box. A key-up pushes the text to its binding source at once. Losing
 * focus refills blank text with a default name when the control's own user control sits inside the
 * one named FolderCommonSettingUC.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BellaLin.Views.Helper;

namespace BellaLin.Views.UserControls
{
    public partial class InsertMacroUserControl : UserControl
    {
        public InsertMacroUserControl()
        {
            InitializeComponent();
        }

        private void TextMacro_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Pushing on every key-up makes the source follow typing, rather than waiting for the
            // binding's own update trigger.
            var exp = (sender as TextBox)?.GetBindingExpression(TextBox.TextProperty);
            exp?.UpdateSource();
        }

        private void TextMacro_OnLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                var parentUserControl = ControlHelper.GetParentObject<UserControl>(textBox);
                // Goes two levels up: first the text box's own user control, then the user control
                // that contains it.
                if (parentUserControl != null && ControlHelper.GetParentObject<UserControl>(parentUserControl).Name == "FolderCommonSettingUC" &&
                    string.IsNullOrWhiteSpace(textBox.Text))
                    textBox.Text = "DefaultOutputName";
            }
        }
    }
}
