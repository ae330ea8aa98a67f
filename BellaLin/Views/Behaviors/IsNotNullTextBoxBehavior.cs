/*
 * Stops a TextBox from losing keyboard focus while its text is empty or contains any character
 * from a fixed set, by handling the preview focus-loss event. When focus would move to another
 * control in the same window, the move is cancelled and, for most targets, a warning is shown and
 * focus is queued back to the box. A few targets named in the handler are let through or blocked
 * silently.
 */
using BellaLin.ViewModels;
using BellaLin.ViewModels.Util;
using BellaLin.Views.Helper;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace BellaLin.Views.Behaviors
{
    class IsNotNullTextBoxBehavior : Behavior<TextBox>
    {
        #region Event handle
        protected override void OnAttached()
        {
            base.OnAttached();
            // Event
            AssociatedObject.PreviewLostKeyboardFocus += PreLostKeyboardFocus;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewLostKeyboardFocus -= PreLostKeyboardFocus;
            base.OnDetaching();
        }
        /// <summary>
        /// Any exception raised here is swallowed by the empty catch, and focus then moves
        /// normally.
        /// </summary>
        private void PreLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                TextBox textBox = (TextBox)sender;
                bool isInvalid = IsInvalidPath(textBox.Text);
                // Both checks feed one test, so an empty or whitespace-free but bad name such as
                // "a?b" is treated alike.
                if ((string.IsNullOrEmpty(textBox.Text) | isInvalid) == true)
                {
                    var newFocus = e.NewFocus;
                    // Targets that are not Controls, or a null target, always let focus go.
                    if (newFocus != null && newFocus is System.Windows.Controls.Control)
                    {
                        System.Windows.Controls.Control control = (System.Windows.Controls.Control)newFocus;
                        // Moving to the cancel button is always allowed, even with invalid text.
                        if (control.Name == "Button_Cancel") return;
                        var newFocusWindow = ControlHelper.GetParentObject<System.Windows.Window>(control);
                        var windowThis = ControlHelper.GetParentObject<System.Windows.Window>(textBox);
                        // The metadata checkbox in the same window blocks the move without showing
                        // a message.
                        if (control.Name == "CheckBoxMetaData" && newFocusWindow == windowThis)
                        {
                            e.Handled = true;
                        }
                        // The file-name-rule radio button is let through; any other control in a
                        // different window is let through too.
                        if (control.Name != "RadioButtonFileNameRuleAll" && control.Name != "CheckBoxMetaData" && newFocusWindow == windowThis)
                        {
                            ShowMessage(textBox, windowThis);
                            e.Handled = true;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Picks the message from the text: empty text gets the resource message, anything else
        /// gets the invalid-file-name warning.
        /// </summary>
        private void ShowMessage(TextBox textBox, System.Windows.Window window)
        {
            if (string.IsNullOrEmpty(textBox.Text))
            {
                MessageBoxUtil.ShowMessage(Properties.Resources.MsgBox_InvalidFileText, MessageButton.Close, IconImage.Warning, window);
            }
            else
            {
                MessageBoxUtil.WarningInvalidFileName(window);
            }
            // Focus is returned at Render priority so it runs after the current focus change has
            // finished.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => {
                textBox.Focus();
            }));

        }


        /// <summary>
        /// Returns true if any character of the name is in the set, e.g. "a:b" gives true and
        /// "report" gives false; an empty string gives false.
        /// </summary>
        public bool IsInvalidPath(string filename)
        {
            var pattern = new char[]
            {
                '\\',
                '/',
                ':',
                '*',
                '?',
                '\"',
                '<',
                '>',
                '|',
            };
            return filename.ToCharArray().Any(c => pattern.Contains(c));
        }
        #endregion Event handle
    }
}
