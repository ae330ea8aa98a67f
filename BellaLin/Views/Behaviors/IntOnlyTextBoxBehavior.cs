/*
 * Keeps a TextBox's text to decimal digits by rewriting it on every TextChanged and by cancelling
 * every paste. OnAttached and OnDetaching add and remove both handlers as a pair. Each assignment
 * to Text raises TextChanged again, so the handler reruns until the text stops changing.
 * IsFromFirst decides whether a lone "0" may stay.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
namespace BellaLin.Views.Behaviors {
    public  class IntOnlyTextBoxBehavior : Behavior<TextBox> {

        /// <summary>
        /// Registered without metadata, so it defaults to false and a lone zero is cleared.
        /// </summary>
        public static readonly DependencyProperty IsFromFirstProperty =
            DependencyProperty.Register(nameof(IsFromFirst), typeof(bool),
                typeof(IntOnlyTextBoxBehavior));
        public bool IsFromFirst {
            get => (bool)GetValue(IsFromFirstProperty);
            set => SetValue(IsFromFirstProperty, value);
        }
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.TextChanged += this.AssociatedObject_TextChanged;
            DataObject.AddPastingHandler(AssociatedObject, PastingHandler);
        }
        protected override void OnDetaching() {
            AssociatedObject.TextChanged -= this.AssociatedObject_TextChanged;

            DataObject.RemovePastingHandler(this.AssociatedObject, this.PastingHandler);
            base.OnDetaching();
        }

        private void PastingHandler(object sender, DataObjectPastingEventArgs e) {
            // Cancels the paste whatever it holds, so pasted digits are refused as well.
            e.CancelCommand();
        }

        private void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e) {
            TextBox textBox = (TextBox)sender;
            // With no number styles TryParse refuses a sign or spaces, so they are stripped; digits
            // past int range are kept.
            if (!int.TryParse(textBox.Text, System.Globalization.NumberStyles.None, null, out int resultNumber)) {
                textBox.Text = Regex.Replace(textBox.Text, "[^0-9]", "");
                textBox.SelectionStart = textBox.Text.Length;    // 光标定位到文本框文本最后

            }
            // Drops one leading zero per pass; the Text assignment retriggers the handler, so
            // "007" becomes "07" and then "7".
            if (textBox.Text.Length >= 2 && textBox.Text.Substring(0, 1) == "0") {
                textBox.Text = textBox.Text.Remove(0, 1);
                textBox.SelectionStart = textBox.Text.Length;    // 光标定位到文本框文本最后
            }

            if (textBox.Text == "0") {
                if (!IsFromFirst) {
                    textBox.Text = "";
                    textBox.SelectionStart = textBox.Text.Length;    // 光标定位到文本框文本最后
                }
            }
            // Saves the caret position so the Trim assignment does not move it.
            int start = textBox.SelectionStart;
            textBox.Text = textBox.Text.Trim();
            textBox.SelectionStart = start;
        }
    }
}
