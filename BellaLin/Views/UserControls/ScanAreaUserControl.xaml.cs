/*
 * Forwards mouse input on a scan area to the ScanAreaViewModel taken from DataContext. Pressing a
 * handle ellipse records it as the selected handle. Pressing the area clears that handle, stores
 * the press point, raises the selection flags and shows the handle grid. Entering and leaving the
 * area set and clear a hover flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;

namespace BellaLin.Views.UserControls
{
    public partial class ScanAreaUserControl : UserControl
    {
        public ScanAreaUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext is cast on each access, so it must be a ScanAreaViewModel whenever a handler
        /// runs.
        /// </summary>
        private ViewModels.ScanAreaViewModel ViewModel => (ViewModels.ScanAreaViewModel)DataContext;

        /// <summary>
        /// A handle starts resizing from its own corner or edge.
        /// </summary>
        private void Ellipse_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel.selectedEllipse.Value = (System.Windows.Shapes.Ellipse)sender;
            ViewModel.isSelected.Value = true;
            // Marking the press handled stops it bubbling, so handlers on enclosing elements do
            // not also run for it.
            e.Handled = true;
        }

        /// <summary>
        /// A press inside the area starts moving it from the point pressed and shows the handles.
        /// </summary>
        private void Area_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel.selectedEllipse.Value = null;
            // The point is relative to this whole control, not to the element that was pressed.
            ViewModel.clickPoint.Value = e.GetPosition(this);
            ViewModel.isSelected.Value = true;
            ViewModel.setSelected.Value = true;
            EllipseGrid.Visibility = Visibility.Visible;
        }

        private void ScanArea_OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // isLocation is true only between entering and leaving the scan area.
            ViewModel.isLocation.Value = true;
        }

        private void ScanArea_OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ViewModel.isLocation.Value = false;
        }
    }
}
