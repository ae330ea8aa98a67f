/*
 * Moves keyboard focus to the list box item's text box named TextMacro, with the caret at the end,
 * when the check box named CheckBoxFileNameChange is checked or the one named CheckBoxAddCounter
 * is unchecked. OnAttached hooks Click and OnDetaching unhooks it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using BellaLin.Views.Helper;

namespace BellaLin.Views.Behaviors
{
    public class CheckBoxBehavior : Behavior<CheckBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Click is raised by a user toggle, not when code or a binding sets IsChecked, so only
            // a click by the user moves focus.
            AssociatedObject.Click += CheckBox_Checked;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Click -= CheckBox_Checked;
            base.OnDetaching();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var listBoxItem = ControlHelper.GetParentObject<ListBoxItem>(AssociatedObject);
            var textBox = ControlHelper.GetChildObject<TextBox>(listBoxItem, "TextMacro");
            var textSample = ControlHelper.GetChildObject<TextBlock>(listBoxItem, "TextBlockSampleFileName");
            if (textBox != null)
            {
                if (AssociatedObject.Name == "CheckBoxFileNameChange" && AssociatedObject.IsChecked == true)
                {
                    textBox.Focus();
                    // A zero-length selection starting at Text.Length puts the caret after the
                    // last character.
                    textBox.Select(textBox.Text.Length, 0);
                }

                if (AssociatedObject.Name == "CheckBoxAddCounter" && AssociatedObject.IsChecked == false)
                {
                    textBox.Focus();
                    textBox.Select(textBox.Text.Length, 0);
                }
            }
        }
    }
}
