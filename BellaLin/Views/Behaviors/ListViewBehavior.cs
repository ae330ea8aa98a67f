/*
 * Keeps a ListBox scrolled to the bottom of its enclosing ScrollViewer. It scrolls once when
 * loaded and again whenever the folder path of the parent folder-rule user control changes between
 * selection changes. Height changes also trigger a scroll, but only while IsToEnd is true, and
 * that flag is cleared after one scroll, so a binding must set it again for the next one.
 */
using BellaLin.ViewModels;
using BellaLin.Views.Helper;
using BellaLin.Views.UserControls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BellaLin.Views.Behaviors
{
    public class ListViewBehavior : Behavior<ListBox>
    {
        /// <summary>
        /// Last folder path seen; starts null, so the first selection with a non-null path scrolls.
        /// </summary>
        private string folderPath;
        /// <summary>
        /// One-shot request: set it to true to scroll on the next height change; ScrollToEnd resets
        /// it to false.
        /// </summary>
        public bool IsToEnd
        {
            get { return (bool)GetValue(IsToEndProperty); }
            set { SetValue(IsToEndProperty, value); }
        }
        public static readonly DependencyProperty IsToEndProperty =
                              DependencyProperty.Register("IsToEnd",
                              typeof(bool), typeof(ListViewBehavior));
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += ListViewRule_Loaded;
            AssociatedObject.Unloaded += ListViewRule_Unloaded;
            AssociatedObject.SelectionChanged += ListViewRule_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= ListViewRule_Loaded;
            AssociatedObject.Unloaded -= ListViewRule_Unloaded;
            AssociatedObject.SelectionChanged -= ListViewRule_SelectionChanged;
            base.OnDetaching();
        }

        private void ListViewRule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var sourceUc = ControlHelper.GetParentObject<UserControl>(AssociatedObject);
            if (sourceUc is FolderRuleUserControl)
            {
                var bindData = sourceUc.DataContext as FolderViewModel;
                // Scrolls only when the path differs from the stored one, so selection changes
                // within one folder do not jump the list.
                if (bindData != null && bindData.FolderPath.Value != folderPath)
                {
                    ScrollToEnd_Load();
                    folderPath = bindData.FolderPath.Value;
                }
            }
        }

        private void ListViewRule_Loaded(object sender, RoutedEventArgs e)
        {
            // Height changes are watched through the property descriptor because ActualHeight
            // raises no event; this handler is added on every Loaded and removed on Unloaded.
            var dpd = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(ListBox));
            dpd.AddValueChanged(AssociatedObject, ScrollToEnd);
            ScrollToEnd_Load();
        }

        private void ListViewRule_Unloaded(object sender, RoutedEventArgs e)
        {
            var dpd = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(ListBox));
            dpd.RemoveValueChanged(AssociatedObject, ScrollToEnd);
        }

        /// <summary>
        /// Runs on each ActualHeight change; nothing happens unless IsToEnd is set.
        /// </summary>
        private void ScrollToEnd(object sender, EventArgs e)
        {
            if (IsToEnd)
            {
                var scroll = ControlHelper.GetParentObject<ScrollViewer>(AssociatedObject);
                // With no enclosing ScrollViewer the flag stays set for a later height change.
                if (scroll == null) return;
                scroll.ScrollToBottom();
                IsToEnd = false;
            }
        }
        private void ScrollToEnd_Load()
        {
            var scroll = ControlHelper.GetParentObject<ScrollViewer>(AssociatedObject);
            if (scroll == null) return;
            // Deferred to ContextIdle so layout of new items has finished before scrolling.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                scroll.ScrollToBottom();
            }));
        }
    }
}
