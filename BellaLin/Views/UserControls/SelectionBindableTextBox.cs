/*
 * Text box that exposes its selection as bindable dependency properties and checks the text before
 * keyboard focus leaves. Selection changes are copied into BindableSelectionStart and
 * BindableSelectionLength later on the dispatcher. The _changeFromUi flag stops those copies from
 * being written back to the real selection, while values coming from a binding do move it. Before
 * focus moves away, the hosting page is found from the ancestor user controls and the text is
 * validated through an InsertMacroViewModel; focus stays if validation fails. A Closing hook on
 * the parent window lets one focus loss pass while that window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BellaLin.ViewModels;
using BellaLin.Views.Helper;

namespace BellaLin.Views.UserControls
{
    internal class SelectionBindableTextBox : TextBox
    {
        /// <summary>
        /// An int property, so it starts at 0 until a binding or setter changes it.
        /// </summary>
        public static readonly DependencyProperty BindableSelectionStartProperty = DependencyProperty.Register("BindableSelectionStart", typeof(int),
               typeof(SelectionBindableTextBox), new PropertyMetadata(OnBindableSelectionStartChanged));

        public static readonly DependencyProperty BindableSelectionLengthProperty = DependencyProperty.Register("BindableSelectionLength", typeof(int),
            typeof(SelectionBindableTextBox), new PropertyMetadata(OnBindableSelectionLengthChanged));

        /// <summary>
        /// Maps each page index from GetPage to the names of controls that focus may not move to.
        /// Index 0 has no entry, so an unknown page makes the lookup throw inside
        /// PreLostKeyboardFocus's try.
        /// </summary>
        private Dictionary<int, string[]> PageControlDict = new Dictionary<int, string[]>()
        {
            {1, new[] {"ComboBoxMacroList", "ButtonInsert", "ButtonDeleteFolder"}},
            {2, new[] {"ButtonInsert", "CheckBoxAddCounter", "ButtonDelete"}},
            {3, new[] {"ButtonInsert", "ButtonDelete", "ButtonBrowser"}}
        };

        /// <summary>
        /// Setting this attached flag to true focuses the element; only the change to true does
        /// anything.
        /// </summary>
        public static readonly DependencyProperty FocusedProperty = DependencyProperty.RegisterAttached("Focused", typeof(bool), typeof(SelectionBindableTextBox), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        /// <summary>
        /// Set just before a selection value is pushed into a bindable property. The change
        /// callback then clears it instead of writing the value back to the selection.
        /// </summary>
        private bool _changeFromUi;

        /// <summary>
        /// Set from the parent window's Closing event and consumed by the next focus loss, which
        /// then skips validation.
        /// </summary>
        private bool isClosing;

        public SelectionBindableTextBox()
        {
            SelectionChanged += OnSelectionChanged;
            Loaded += TextBox_Loaded;
            PreviewLostKeyboardFocus += PreLostKeyboardFocus;
        }

        public bool Focused
        {
            get { return (bool)GetValue(FocusedProperty); }
            set { SetValue(FocusedProperty, value); }
        }

        public int BindableSelectionStart
        {
            get { return (int)GetValue(BindableSelectionStartProperty); }
            set { SetValue(BindableSelectionStartProperty, value); }
        }

        public int BindableSelectionLength
        {
            get { return (int)GetValue(BindableSelectionLengthProperty); }
            set { SetValue(BindableSelectionLengthProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var element = (UIElement)dependencyObject;

            // Focus is deferred to Background priority, so queued layout and input work finish
            // first. A change to false does not move focus away.
            if ((bool)args.NewValue)
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => element.Focus()));
        }

        private static void OnBindableSelectionStartChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            var txt = dependencyObject as SelectionBindableTextBox;

            if (txt != null)
            {
                // A value that came from OnSelectionChanged already matches the real selection, so
                // it is not applied again; the flag is reset for the next change.
                if (!txt._changeFromUi)
                {
                    var selectionStart = (int)args.NewValue;
                    // This raises SelectionChanged, and the queued sync then finds the values
                    // equal unless the box adjusted the value. For example, 10 on a 4-character
                    // text becomes 4, and 4 is written back.
                    txt.SelectionStart = selectionStart;
                }
                else
                {
                    txt._changeFromUi = false;
                }
            }
        }

        private static void OnBindableSelectionLengthChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            var txt = dependencyObject as SelectionBindableTextBox;

            if (txt != null)
            {
                // Same guard as the start callback, applied to the length.
                if (!txt._changeFromUi)
                {
                    var selectionStart = (int)args.NewValue;
                    txt.SelectionLength = selectionStart;
                }
                else
                {
                    txt._changeFromUi = false;
                }
            }
        }

        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(FocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(FocusedProperty, value);
        }

        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // BeginInvoke runs the copy after the current selection change completes. A property
            // is written only when it differs, because setting _changeFromUi without a real change
            // would leave it set and swallow the next value from the binding.
            Dispatcher?.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (BindableSelectionStart != SelectionStart)
                {
                    _changeFromUi = true;
                    BindableSelectionStart = SelectionStart;
                }

                if (BindableSelectionLength != SelectionLength)
                {
                    _changeFromUi = true;
                    BindableSelectionLength = SelectionLength;
                }
            }));
        }

        private void PreLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // An exception in these lookups, such as a missing ancestor or a page with no
            // PageControlDict entry, is caught, and focus then leaves without validation.
            try
            {
                var textBox = (TextBox)sender;
                var userControl = ControlHelper.GetParentObject<UserControl>(textBox);
                var listBoxItem = ControlHelper.GetParentObject<ListBoxItem>(userControl);
                var parentUserControl = ControlHelper.GetParentObject<UserControl>(userControl);
                // The user control one level above the text box's own user control decides the
                // page: 1, 2, 3, or 0 for an unknown type name.
                var pageIndex = GetPage(parentUserControl.GetType().Name);

                // Only a focus target that is a Control is examined; focus moving to anything
                // else, or to nothing, passes without validation.
                if (e.NewFocus != null && e.NewFocus is Control)
                {
                    var control = e.NewFocus as Control;
                    if (control.Name == "Button_Cancel") return;
                    var window = ControlHelper.GetParentObject<Window>(textBox);

                    // Focus moving to the macro combo box of the same item, or to a control listed
                    // for this page, is cancelled by Handled, so it stays in this box.
                    if (IsOnCommandItem(listBoxItem, control, textBox) ||
                        PageControlDict[pageIndex].Any(x => x == control.Name))
                    {
                        e.Handled = true;
                        return;
                    }

                    // Focus moving to a drop-down item is also cancelled.
                    if (control is ComboBoxItem)
                    {
                        e.Handled = true;
                        return;
                    }

                    // While a non-main window is closing, one focus loss passes unvalidated and
                    // the flag is reset.
                    if (isClosing)
                    {
                        isClosing = false;
                        return;
                    }

                    // Invoke runs synchronously, so a Handled set inside the delegate still takes
                    // effect when the preview handler returns.
                    Application.Current.Dispatcher?.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        if (!CheckMacro(pageIndex, window))
                        {
                            // On a failed check, focus is put back here and the move is cancelled.
                            Focus();
                            e.Handled = true;
                            return;
                        }

                        // Clearing Focused lets a later true value raise
                        // OnIsFocusedPropertyChanged again, since the callback only fires on a
                        // change.
                        Focused = false;
                    }));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pages 1 and 2 validate the file name and page 3 the output folder, both through the
        /// InsertMacroViewModel in DataContext. Any other page, a different DataContext type, or a
        /// check that does not return true gives false.
        /// </summary>
        private bool CheckMacro(int pageIndex, Window window)
        {
            var viewModel = DataContext as InsertMacroViewModel;
            switch (pageIndex)
            {
                case 1:
                case 2:
                    if (viewModel?.CheckFileName(window) == true) return true;
                    break;
                case 3:
                    if (viewModel?.CheckOutPutFolder(window) == true) return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// True only when the new focus target is the ComboBoxMacroList inside the enclosing
        /// InsertMacroUserControl. In addition, either this box is outside any list box item, or
        /// the target's list box item has the same DataContext, so another row's combo box does not
        /// count.
        /// </summary>
        private bool IsOnCommandItem(ListBoxItem parentBox, Control control, TextBox textbox)
        {
            var childBox = ControlHelper.GetParentObject<ListBoxItem>(control);
            var comboBoxMacroList =
                ControlHelper.GetChildObject<ComboBox>(
                    ControlHelper.GetParentObject<InsertMacroUserControl>(textbox), "ComboBoxMacroList");

            if (parentBox == null || childBox?.DataContext == parentBox.DataContext)
                if (control == comboBoxMacroList)
                    return true;
            return false;
        }

        /// <summary>
        /// Maps the host user control's type name to the page index used by PageControlDict and
        /// CheckMacro; any other name gives 0.
        /// </summary>
        private int GetPage(string usercontrol)
        {
            switch (usercontrol)
            {
                case "FolderCommonSettingUserControl":
                    return 1;
                case "FileChangeRuleTabItemUserControl":
                    return 2;
                case "FileMoveRuleTabItemUserControl":
                    return 3;
            }

            return 0;
        }

        private void UserWindow_Closing(object sender, CancelEventArgs e)
        {
            // ignore this if the userWindow is really the main window
            if (sender is MainWindow) return;
            // Only a closing window other than MainWindow sets the flag, so the focus loss caused
            // by that window closing skips validation.
            isClosing = true;
        }

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            if (textBox != null)
            {
                // Hooks Closing once; a further Loaded replaces the handler rather than adding one.
                var parentWindow = Window.GetWindow(textBox);
                if (parentWindow != null)
                {
                    parentWindow.Closing -= UserWindow_Closing;
                    parentWindow.Closing += UserWindow_Closing;
                }

                // On load, the box takes focus with the caret after the last character.
                textBox.Focus();
                textBox.Select(textBox.Text.Length, 0);
            }
        }
    }
}
