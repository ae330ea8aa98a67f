/*
 * Makes the last column of a DataGrid fill the width the other columns leave. The fit runs when
 * the grid loads, when its size changes and when any column present at load changes width. The
 * grid events stay hooked while the behavior is attached, and the per-column width watches exist
 * only between Loaded and Unloaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
namespace BellaLin.Views.Behaviors {
    public class DataGridBehavior : Behavior<DataGrid> {
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            AssociatedObject.SizeChanged += AssociatedObject_SizeChanged;
        }
        protected override void OnDetaching() {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            AssociatedObject.SizeChanged -= AssociatedObject_SizeChanged;
            base.OnDetaching();
        }
        private void AssociatedObject_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            ChangeColumnWidth();
        }
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e) {
            ChangeColumnWidth();
            // Width changes on columns raise no DataGrid event, so each column is watched so that
            // resizing one column refits the last. The watch ends when the grid unloads.
            DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn));
            // Only the columns present at load are watched, and the last is among them, so writing
            // its width also reaches ColumnWidth_Changed. The refit reads only the other columns,
            // so it comes out the same.
            foreach (DataGridColumn column in AssociatedObject.Columns) {
                dependencyPropertyDescriptor.AddValueChanged(column, ColumnWidth_Changed);
            }
        }
        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e) {
            DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn));
            // Mirrors Loaded, so a grid that is unloaded and loaded again holds one watch per
            // column.
            foreach (DataGridColumn column in AssociatedObject.Columns) {
                dependencyPropertyDescriptor.RemoveValueChanged(column, ColumnWidth_Changed);
            }
        }
        private void ColumnWidth_Changed(object sender, EventArgs e) {
            ChangeColumnWidth();
        }
        /// <summary>
        /// Gives the last column whatever width the other columns leave, less 2 for the border.
        /// Example: grid 600 wide, others 150 and 200, so the last gets 248.
        /// </summary>
        private void ChangeColumnWidth() {
            var colCount = AssociatedObject.Columns.Count;
            try {
                double otherColumnsWidth = 0;
                // The rendered ActualWidth of each other column is summed, so star or auto widths
                // count at their laid-out size.
                for (int i = 0; i < colCount - 1; i++) {
                    otherColumnsWidth += AssociatedObject.Columns[i].ActualWidth;
                }
                AssociatedObject.Columns[colCount - 1].Width = AssociatedObject.ActualWidth - otherColumnsWidth - 2;
            } catch {
                // If the computation throws, the last column gets a fixed 200.
                AssociatedObject.Columns[colCount - 1].Width = 200;
            }
        }
    }
}
