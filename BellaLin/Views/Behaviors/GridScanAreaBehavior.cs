/*
 * Lets the user place a rectangular scan area over a preview image on a Canvas, by dragging the
 * whole area or one of its handles. The area's sides are kept in scan units and stay in step with
 * the bound Scan* properties. The canvas sits in a Grid beside an Image. On the first laid-out
 * pass with IsLoad set, the full scan size and the scan-units-per-pixel zoom are taken, and the
 * ScanAreaUserControl is found and drawn from the bound sides. Later image resizes rescale the
 * drawn area in pixels while its scan-unit sides stay the same. Mouse moves shift edges or the
 * whole area and feed LabelPositionSet, using shared state in the control's ScanAreaViewModel.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BellaLin.ViewModels;
using BellaLin.Views.UserControls;
using System.Windows.Interactivity;

namespace BellaLin.Views.Behaviors {
    public class GridScanAreaBehavior : Behavior<Canvas> {
        /// <summary>
        /// Sides of the marked area in scan units. Reset reads them, and LabelPositionSet writes
        /// them back after every redraw or drag. They have no change callback, so setting one on
        /// its own does not move the area.
        /// </summary>
        public static readonly DependencyProperty ScanLeftProperty =
            DependencyProperty.Register(nameof(ScanLeft), typeof(double), typeof(GridScanAreaBehavior));

        public static readonly DependencyProperty ScanTopProperty =
            DependencyProperty.Register(nameof(ScanTop), typeof(double), typeof(GridScanAreaBehavior));

        public static readonly DependencyProperty ScanRightProperty =
            DependencyProperty.Register(nameof(ScanRight), typeof(double), typeof(GridScanAreaBehavior));

        public static readonly DependencyProperty ScanBottomProperty =
            DependencyProperty.Register(nameof(ScanBottom), typeof(double), typeof(GridScanAreaBehavior));

        /// <summary>
        /// Setting IsReset to true asks for a redraw from the Scan* sides. OnIsResetChanged or
        /// Canvas_SizeChanged clears it once Reset has run.
        /// </summary>
        public static readonly DependencyProperty IsResetProperty =
            DependencyProperty.Register(nameof(IsReset), typeof(bool), typeof(GridScanAreaBehavior), new PropertyMetadata(false, OnIsResetChanged));

        /// <summary>
        /// IsLoad marks the first layout. The next UpdateArea pass with it set takes the full size
        /// and zoom, and UpdateArea then clears it.
        /// </summary>
        public static readonly DependencyProperty IsLoadProperty =
            DependencyProperty.Register(nameof(IsLoad), typeof(bool), typeof(GridScanAreaBehavior));

        /// <summary>
        /// The full scan size in scan units. It is read into FullWidth and FullHeight only during a
        /// load pass.
        /// </summary>
        public static readonly DependencyProperty ScanWidthProperty =
            DependencyProperty.Register(nameof(ScanWidth), typeof(double), typeof(GridScanAreaBehavior));


        public static readonly DependencyProperty ScanHeightProperty =
            DependencyProperty.Register(nameof(ScanHeight), typeof(double), typeof(GridScanAreaBehavior));

        /// <summary>
        /// ScanArea is found among the canvas children by LoadScanarea and again on every mouse
        /// move. grid and image are the canvas's parent Grid and the Image inside it, both found by
        /// Canvas_SizeChanged.
        /// </summary>
        private ScanAreaUserControl ScanArea;
        private Grid grid;
        private Image image;
        /// <summary>
        /// ScanArea is this much larger than the area it marks, and the canvas this much larger
        /// than the image. Every width conversion subtracts SetWidth first, and every height
        /// conversion SetHeight.
        /// </summary>
        private const double SetWidth = 170;
        private const double SetHeight = 10;

        /// <summary>
        /// The image size at the last layout pass. A new size is divided by it to get the resize
        /// ratio.
        /// </summary>
        private double PreWidth;

        private double PreHeight;

        /// <summary>
        /// The area's canvas position in pixels. It is kept in step with Canvas.SetLeft and SetTop
        /// so that resizes can scale it.
        /// </summary>
        private double PreLeft;

        private double PreTop;

        /// <summary>
        /// The sides in scan units as tracked during drags. They change by pixel step times zoom,
        /// and LabelPositionSet copies them to the Scan* properties.
        /// </summary>
        public double Coordinate_Left;

        public double Coordinate_Top;

        public double Coordinate_Right;

        public double Coordinate_Bottom;

        /// <summary>
        /// The full scan size taken from ScanWidth and ScanHeight on load. The percentage labels
        /// divide by it.
        /// </summary>
        public double FullWidth;

        public double FullHeight;

        /// <summary>
        /// Scan units per preview pixel, FullWidth or FullHeight over the image size. It is
        /// recomputed on every resize, so a pixel step keeps mapping to the same scan distance.
        /// </summary>
        private double FirstWidthZoom;

        private double FirstHeightZoom;


        /// <summary>
        /// View model of the ScanAreaUserControl, set by LoadScanarea. It carries the held handle,
        /// whether the whole area is held, the click point and the location mode. Until it is set,
        /// the mouse handlers throw when they read it, and their empty catch blocks make them do
        /// nothing.
        /// </summary>
        private ScanAreaViewModel scanareaViewModel;
        public double ScanLeft {
            get => (double) GetValue(ScanLeftProperty);
            set => SetValue(ScanLeftProperty, value);
        }


        public double ScanTop {
            get => (double) GetValue(ScanTopProperty);
            set => SetValue(ScanTopProperty, value);
        }


        public double ScanRight {
            get => (double) GetValue(ScanRightProperty);
            set => SetValue(ScanRightProperty, value);
        }


        public double ScanBottom {
            get => (double) GetValue(ScanBottomProperty);
            set => SetValue(ScanBottomProperty, value);
        }


        public double ScanWidth {
            get => (double) GetValue(ScanWidthProperty);
            set => SetValue(ScanWidthProperty, value);
        }


        public double ScanHeight {
            get => (double) GetValue(ScanHeightProperty);
            set => SetValue(ScanHeightProperty, value);
        }


        public bool IsReset {
            get => (bool) GetValue(IsResetProperty);
            set => SetValue(IsResetProperty, value);
        }

        public bool IsLoad {
            get => (bool) GetValue(IsLoadProperty);
            set => SetValue(IsLoadProperty, value);
        }

        /// <summary>
        /// Only canvas events are hooked here. The image's SizeChanged is hooked later by
        /// Canvas_SizeChanged, which finds the Image through the canvas's parent Grid.
        /// </summary>
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.MouseMove += Canvas_OnMouseMove;
            AssociatedObject.MouseDown += Canvas_OnMouseDown;
            AssociatedObject.MouseUp += Canvas_OnMouseUp;
            AssociatedObject.MouseLeave += Canvas_OnMouseLeave;
            AssociatedObject.SizeChanged += Canvas_SizeChanged;
        }

        protected override void OnDetaching() {
            base.OnDetaching();
            AssociatedObject.MouseMove -= Canvas_OnMouseMove;
            AssociatedObject.MouseDown -= Canvas_OnMouseDown;
            AssociatedObject.MouseUp -= Canvas_OnMouseUp;
            AssociatedObject.MouseLeave -= Canvas_OnMouseLeave;
            AssociatedObject.SizeChanged -= Canvas_SizeChanged;
            // image is still null if no canvas size change has run.
            if (image != null) image.SizeChanged -= Image_SizeChanged;
        }

        /// <summary>
        /// Rebuilds position, size and labels from the bound Scan* values. Each side is rounded to
        /// a whole unit first and then divided by the zoom to get canvas pixels.
        /// </summary>
        private void Reset () {
            AssociatedObject.Height = image.ActualHeight + SetHeight;
            AssociatedObject.Width = image.ActualWidth + SetWidth;
            int IsScanTop = GetIntNum(ScanTop);
            int IsScanBottom = GetIntNum(ScanBottom);
            int IsScanLeft = GetIntNum(ScanLeft);
            int IsScanRight = GetIntNum(ScanRight);
            // Width and height come from the rounded difference, not from the rounded sides. With
            // ScanLeft 10.4 and ScanRight 20.6 the width is 10, while the sides round to 10 and
            // 21.
            int IsScanWidth = GetIntNum(ScanRight - ScanLeft);
            int IsScanHeight = GetIntNum(ScanBottom - ScanTop);
            // Example: ScanLeft 320, ScanRight 960 and zoom 2 place the area at 160 pixels, with
            // Width 640 / 2 + 170 = 490.
            PreLeft = IsScanLeft / FirstWidthZoom;
            PreTop = IsScanTop / FirstHeightZoom;
            ScanArea.Width = IsScanWidth / FirstWidthZoom + SetWidth;
            ScanArea.Height = IsScanHeight / FirstHeightZoom + SetHeight;
            Canvas.SetLeft(ScanArea, PreLeft);
            Canvas.SetTop(ScanArea, PreTop);
            // The rounded sides are passed on, so the bound Scan* values come back as whole
            // numbers.
            LabelPositionSet(IsScanLeft, IsScanTop, IsScanRight, IsScanBottom);
        }
        /// <summary>
        /// A reset raised after the area was loaded redraws it at once from the bound sides.
        /// </summary>
        private static void OnIsResetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var behavior = (GridScanAreaBehavior) d;
            if (behavior.IsReset && behavior.scanareaViewModel != null) {
                behavior.Reset();
                // Setting the flag back to false re-enters this callback, which then does nothing.
                // Until LoadScanarea has set the view model, the flag is left set.
                behavior.IsReset = false;
            }
        }
        private void UpdateArea(Canvas canvas, Image image) {
            // Any exception in the pass is swallowed, and the steps after it are left undone.
            try {
                double widthZoom;
                double heightZoom;
                // Setting the canvas size raises Canvas_SizeChanged only after layout. By then
                // this pass has cleared IsLoad, so the load is not repeated.
                canvas.Height = image.ActualHeight + SetHeight;
                canvas.Width = image.ActualWidth + SetWidth;
                // The canvas is raised above every other child of the Grid, the image included.
                BringToFront(canvas);
                canvas.Focus();
                if (IsLoad) {
                    FullWidth = ScanWidth;
                    FullHeight = ScanHeight;
                    PreWidth = image.ActualWidth;
                    PreHeight = image.ActualHeight;
                    // Zoom maps preview pixels to scan units, so it is taken on load only.
                    // Example: ScanWidth 1280 over an image 640 wide gives 2.
                    FirstWidthZoom = FullWidth / image.ActualWidth;
                    FirstHeightZoom = FullHeight / image.ActualHeight;
                    // LoadScanarea must run before Reset, because Reset uses ScanArea and the zoom
                    // just taken.
                    LoadScanarea();
                    Reset();
                }
                if (!IsLoad) {
                    // On a resize only the preview scale changes: size and position are scaled by
                    // new size over previous size, and the kept coordinates stay as they are.
                    FirstWidthZoom = FullWidth / image.ActualWidth;
                    FirstHeightZoom = FullHeight / image.ActualHeight;
                    // Example: the image shrinks from 640 to 320, giving a ratio of 0.5. An area
                    // Width of 490 becomes 320 * 0.5 + 170 = 330, and PreLeft 160 becomes 80. With
                    // the zoom now 4, 80 pixels still mean 320 scan units.
                    widthZoom = image.ActualWidth / PreWidth;
                    heightZoom = image.ActualHeight / PreHeight;
                    ScanArea.Width = (ScanArea.Width - SetWidth) * widthZoom + SetWidth;
                    ScanArea.Height = (ScanArea.Height - SetHeight) * heightZoom + SetHeight;
                    PreLeft = PreLeft * widthZoom;
                    PreTop = PreTop * heightZoom;
                    Canvas.SetLeft(ScanArea, PreLeft);
                    Canvas.SetTop(ScanArea, PreTop);
                }
                // After the first layout every later pass is a resize, and PreWidth and PreHeight
                // hold the size that the next ratio divides by.
                IsLoad = false;
                PreWidth = image.ActualWidth;
                PreHeight = image.ActualHeight;
            } catch {

            }
        }
        /// <summary>
        /// Sets the canvas's Panel.ZIndex one above the highest among the other children of its
        /// parent Grid. With no Grid parent it does nothing. Example: siblings at 0 and 3 give the
        /// canvas 4.
        /// </summary>
        public static void BringToFront(Canvas element) {
            if (element == null)
                return;

            var parent = element.Parent as Grid;
            if (parent == null)
                return;

            // Max throws when the Grid holds only this canvas; the exception is caught in
            // UpdateArea.
            var maxZ = parent.Children.OfType<UIElement>()
                .Where(x => x != element)
                .Select(x => Panel.GetZIndex(x))
                .Max();
            Panel.SetZIndex(element, maxZ + 1);
        }

        private void LoadScanarea() {
            // If there are several ScanAreaUserControl children, the last one found is kept.
            foreach (var obj in AssociatedObject.Children) {
                if (obj is ScanAreaUserControl) {
                    ScanArea = obj as ScanAreaUserControl;
                    scanareaViewModel = ScanArea.DataContext as ScanAreaViewModel;
                    // Assumes exactly one ScanAreaUserControl child; if there is none, ScanArea
                    // stays null and the lines below throw.
                    scanareaViewModel.setSelected.Value = true;
                }
            }
            // The area is made visible here, so it appears only after the first laid-out pass.
            ScanArea.Visibility = System.Windows.Visibility.Visible;
            // Both minimums equal the Set* padding plus 20, so the marked area never drops below
            // 20 pixels in either direction.
            ScanArea.MinHeight = 30;
            ScanArea.MinWidth = 190;
        }

        /// <summary>
        /// Stores the sides in scan units, writes them back to the bound properties, and shows them
        /// as fractions of the full size. Example: Left 320 of 1280 reads "25%". Right or bottom
        /// past the full size shows as 100%.
        /// </summary>
        private void LabelPositionSet(double Left, double Top, double Right, double Bottom) {
            Coordinate_Top = Top;
            Coordinate_Left = Left;
            Coordinate_Right = Right;
            Coordinate_Bottom = Bottom;
            // Rounding to two places gives whole percents, which matches the "0%" format.
            double showCoorLeft = System.Math.Round(Left / FullWidth, 2, System.MidpointRounding.AwayFromZero);
            double showCoorTop = System.Math.Round(Top / FullHeight, 2, System.MidpointRounding.AwayFromZero);
            // Example: Right 1281 with FullWidth 1280 takes the first branch and shows 100%. Left
            // and Top have no such cap.
            double showCoorRight = GetIntNum(Right) > GetIntNum(FullWidth) ? 1 : System.Math.Round(Right / FullWidth, 2, System.MidpointRounding.AwayFromZero);
            double showCoorBottom = GetIntNum(Bottom) > GetIntNum(FullHeight) ? 1 : System.Math.Round(Bottom / FullHeight, 2, System.MidpointRounding.AwayFromZero);
            // Writing the bound properties here is how drags reach the bindings. It raises no
            // callback in this class.
            ScanTop = Coordinate_Top;
            ScanLeft = Coordinate_Left;
            ScanRight = Coordinate_Right;
            ScanBottom = Coordinate_Bottom;
            ScanArea.StartLabel.Content = "(" + showCoorLeft.ToString("0%") + "," + showCoorTop.ToString("0%") + ")";
            ScanArea.EndLabel.Content = "(" + showCoorRight.ToString("0%") + "," + showCoorBottom.ToString("0%") + ")";
        }

        /// <summary>
        /// Rounds halves away from zero, so 2.5 gives 3 and -2.5 gives -3, where Math.Round on its
        /// own would give 2.
        /// </summary>
        private int GetIntNum(double num) {
            return (int)System.Math.Round(num, System.MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Runs on every canvas size change, including those caused when UpdateArea and Reset set
        /// the canvas size.
        /// </summary>
        private void Canvas_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            // The canvas is expected to sit directly in a Grid that also holds the Image.
            grid = AssociatedObject.Parent as Grid;
            foreach (var obj in grid.Children) {
                if (obj is Image) {
                    image = obj as Image;
                    // Removed before it is added, so each canvas resize leaves one handler.
                    image.SizeChanged -= Image_SizeChanged;
                    image.SizeChanged += Image_SizeChanged;
                    // Before layout the image sizes are 0, and the zoom ratios would divide by
                    // zero.
                    if (image.ActualHeight != 0 && image.ActualWidth != 0) {
                        if (IsReset) {
                            Reset();
                            IsReset = false;
                        }
                        // After loading, later image resizes reach UpdateArea through
                        // Image_SizeChanged instead of this path.
                        if (IsLoad) {
                            UpdateArea(AssociatedObject, image);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Once IsLoad is cleared, every image resize takes the rescale branch of UpdateArea.
        /// </summary>
        private void Image_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            UpdateArea(AssociatedObject, image);
        }

        /// <summary>
        /// Releasing a button over the canvas ends both a handle drag and a whole-area drag, by
        /// clearing the held handle and the selected flag.
        /// </summary>
        private void Canvas_OnMouseUp(object sender, MouseButtonEventArgs e) {
            try {
                scanareaViewModel.isSelected.Value = false;
                scanareaViewModel.selectedEllipse.Value = null;
            } catch {

            }
        }

        /// <summary>
        /// Any press that reaches the canvas outside location mode deselects the area and hides
        /// EllipseGrid.
        /// </summary>
        private void Canvas_OnMouseDown(object sender, MouseButtonEventArgs e) {
            try {
                if (!scanareaViewModel.isLocation.Value) {
                    scanareaViewModel.setSelected.Value = false;
                    ScanArea.EllipseGrid.Visibility = Visibility.Hidden;
                }
            } catch {

            }
        }

        /// <summary>
        /// Leaving the canvas ends any drag the same way as MouseUp, but only while the canvas has
        /// children.
        /// </summary>
        private void Canvas_OnMouseLeave(object sender, MouseEventArgs e) {
            try {
                if (AssociatedObject.Children.Count != 0) {
                    scanareaViewModel.isSelected.Value = false;
                    scanareaViewModel.selectedEllipse.Value = null;
                }
            } catch {

            }
        }

        /// <summary>
        /// x and y are the drag deltas in canvas pixels. For a handle they are measured from the
        /// handle's corner; for a whole-area drag, from the point first clicked.
        /// </summary>
        private void Canvas_OnMouseMove(object sender, MouseEventArgs e) {
            try {
                // ScanArea is looked up again on every move.
                foreach (var obj in AssociatedObject.Children) {
                    if (obj is ScanAreaUserControl) {
                        ScanArea = obj as ScanAreaUserControl;
                    }
                }
                if (ScanArea == null) return;//加判断控件是否存在
                // The base cursor is SizeAll in location mode and Arrow otherwise. A held handle
                // overrides it below.
                if (!scanareaViewModel.isLocation.Value) {
                    AssociatedObject.Cursor = Cursors.Arrow;
                } else {
                    AssociatedObject.Cursor = Cursors.SizeAll;
                }
                var selected = scanareaViewModel.selectedEllipse.Value;
                var point = scanareaViewModel.clickPoint.Value;
                double x;
                double y;
                // Example for a handle: a handle corner at canvas x 400 and the mouse at 410 give
                // x = 10.
                if (selected != null) {
                    var start = selected.TransformToAncestor(AssociatedObject)
                        .Transform(new Point(0, 0));
                    var ptOut = e.GetPosition(AssociatedObject);
                    x = ptOut.X - start.X;
                    y = ptOut.Y - start.Y;
                } else {
                    if (!scanareaViewModel.isSelected.Value) return;
                    var start = ScanArea.TransformToAncestor(AssociatedObject)
                        .Transform(new Point(0, 0));
                    // Example: the area was clicked 30 pixels in from its left. After the mouse
                    // moves 5 right it is 35 in, so x = 30 - 35 = -5.
                    var ptOut = e.GetPosition(AssociatedObject);
                    // Here positive x means the area moves left and positive y means it moves up,
                    // which is why moves below subtract x and y.
                    x = point.X - (ptOut.X - start.X);
                    y = point.Y - (ptOut.Y - start.Y);
                }
                // The offset is the area's position before this move changes it. Every branch
                // computes from it.
                var offset = VisualTreeHelper.GetOffset(ScanArea);
                var xPos = offset.X;
                var yPos = offset.Y;
                //验证左上角的坐标点变化
                if (selected != null) {
                    // Each handle is told apart by its alignment inside the area. The horizontal
                    // alignment picks left, center or right, and the vertical one picks top,
                    // center or bottom.
                    if (selected.HorizontalAlignment == HorizontalAlignment.Left) {
                        if (selected.VerticalAlignment == VerticalAlignment.Top) {
                            AssociatedObject.Cursor = Cursors.SizeNWSE;
                            // Left and top handles flip the sign so that growing the area stays
                            // positive: the left or top edge moves by -x or -y while Width or
                            // Height grows by x or y.
                            x = 0 - x;
                            y = 0 - y;
                            // Clamps at the canvas edge: a step that would pass it is dropped.
                            if (xPos - x <= 0) {
                                x = 0;
                                Canvas.SetLeft(ScanArea, 0);
                                PreLeft = 0;
                                Coordinate_Left = 0;
                            }
                            if (yPos - y <= 0) {
                                y = 0;
                                Canvas.SetTop(ScanArea, 0);
                                PreTop = 0;
                                Coordinate_Top = 0;
                            }
                            if (ScanArea.Height + y >= ScanArea.MinHeight) {
                                Canvas.SetTop(ScanArea, yPos - y);
                                // Scan-unit coordinates follow each pixel step times the load-time
                                // zoom. Small rounding errors pile up until a Reset rebuilds them
                                // from the bound values.
                                Coordinate_Top = Coordinate_Top - (y * FirstHeightZoom);
                                PreTop = yPos - y;

                            }
                            if (ScanArea.Width + x >= ScanArea.MinWidth) {
                                Canvas.SetLeft(ScanArea, xPos - x);
                                Coordinate_Left = Coordinate_Left - (x * FirstWidthZoom);
                                PreLeft = xPos - x;
                            }

                        }
                        // Bottom-left handle: only x is flipped, because dragging down already
                        // grows the height.
                        if (selected.VerticalAlignment == VerticalAlignment.Bottom) {
                            AssociatedObject.Cursor = Cursors.SizeNESW;
                            x = 0 - x;
                            if (xPos - x <= 0) {
                                x = 0;
                                Canvas.SetLeft(ScanArea, 0);
                                PreLeft = 0;
                                Coordinate_Left = 0;
                            }
                            // The 0.5 tolerance absorbs sub-pixel layout rounding, so an edge
                            // already flush with the canvas is not blocked.
                            if (y > 0 && yPos + y + ScanArea.Height >= AssociatedObject.ActualHeight + 0.5) {
                                y = 0;
                            }
                            if (ScanArea.Width + x >= ScanArea.MinWidth) {
                                Canvas.SetLeft(ScanArea, xPos - x);
                                Coordinate_Left = Coordinate_Left - (x * FirstWidthZoom);
                                PreLeft = xPos - x;
                            }
                            if (ScanArea.Height + y >= ScanArea.MinHeight) {
                                // Right and bottom handles do not move the area; only the size
                                // changes, which happens at the end of the method.
                                Coordinate_Bottom = Coordinate_Bottom + (y * FirstHeightZoom);
                            }
                        }
                        // Left-middle handle: y is zeroed, so only the left edge and the width
                        // change.
                        if (selected.VerticalAlignment == VerticalAlignment.Center) {
                            AssociatedObject.Cursor = Cursors.SizeWE;
                            x = 0 - x;
                            y = 0;
                            if (xPos - x <= 0) {
                                x = 0;
                                Canvas.SetLeft(ScanArea, 0);
                                PreLeft = 0;
                                Coordinate_Left = 0;
                            }
                            if (ScanArea.Width + x >= ScanArea.MinWidth) {
                                Canvas.SetLeft(ScanArea, xPos - x);
                                PreLeft = xPos - x;
                                Coordinate_Left = Coordinate_Left - (x * FirstWidthZoom);
                            }
                        }
                    }
                    if (selected.HorizontalAlignment == HorizontalAlignment.Center) {
                        // Top-middle handle: x is zeroed, and the top edge works as for the
                        // top-left handle.
                        if (selected.VerticalAlignment == VerticalAlignment.Top) {
                            AssociatedObject.Cursor = Cursors.SizeNS;
                            x = 0;
                            y = 0 - y;
                            if (yPos - y <= 0) {
                                y = 0;
                                Canvas.SetTop(ScanArea, 0);
                                PreTop = 0;
                                Coordinate_Top = 0;
                            }
                            if (ScanArea.Height + y >= ScanArea.MinHeight) {
                                Canvas.SetTop(ScanArea, yPos - y);
                                PreTop = yPos - y;
                                Coordinate_Top = Coordinate_Top - (y * FirstHeightZoom);
                            }
                        }
                        // Bottom-middle handle: only the height and Coordinate_Bottom change.
                        if (selected.VerticalAlignment == VerticalAlignment.Bottom) {
                            AssociatedObject.Cursor = Cursors.SizeNS;
                            x = 0;
                            if (y > 0 && yPos + y + ScanArea.Height >= AssociatedObject.ActualHeight + 0.5) {
                                y = 0;
                            }
                            if (ScanArea.Height + y >= ScanArea.MinHeight) {
                                Coordinate_Bottom = Coordinate_Bottom + (y * FirstHeightZoom);
                            }
                        }
                    }
                    if (selected.HorizontalAlignment == HorizontalAlignment.Right) {
                        // Top-right handle: y is flipped as for the other top handles. x is kept,
                        // because dragging right grows the width.
                        if (selected.VerticalAlignment == VerticalAlignment.Top) {
                            AssociatedObject.Cursor = Cursors.SizeNESW;
                            y = 0 - y;
                            if (yPos - y <= 0) {
                                y = 0;
                                Canvas.SetTop(ScanArea, 0);
                                PreTop = 0;
                                Coordinate_Top = 0;
                            }
                            // Width and canvas width both carry the 170 padding, so this stops the
                            // marked area's right side at the image edge. Example: image 640 and
                            // canvas 810; an area at 100 with Width 710 ends at 810, so it marks
                            // 100 to 640.
                            if (x > 0 && xPos + x + ScanArea.Width >= AssociatedObject.ActualWidth + 0.5) {
                                x = 0;
                            }
                            if (ScanArea.Height + y >= ScanArea.MinHeight) {
                                Canvas.SetTop(ScanArea, yPos - y);
                                PreTop = yPos - y;
                                Coordinate_Top = Coordinate_Top - (y * FirstHeightZoom);
                            }
                            if (ScanArea.Width + x >= ScanArea.MinWidth) {
                                // Example: x 10 with zoom 2 adds 20 scan units to the right side.
                                // The width grows by 10 pixels at the end of the method.
                                Coordinate_Right = Coordinate_Right + (x * FirstWidthZoom);
                            }
                        }
                        if (selected.VerticalAlignment == VerticalAlignment.Center) {
                            AssociatedObject.Cursor = Cursors.SizeWE;
                            y = 0;
                            if (x > 0 && xPos + x + ScanArea.Width >= AssociatedObject.ActualWidth + 0.5) {
                                x = 0;
                            }
                            if (ScanArea.Width + x >= ScanArea.MinWidth) {
                                Coordinate_Right = Coordinate_Right + (x * FirstWidthZoom);
                            }
                        }
                        if (selected.VerticalAlignment == VerticalAlignment.Bottom) {
                            // Bottom-right handle: neither delta is flipped. Both sides grow with
                            // positive steps, and the area does not move.
                            AssociatedObject.Cursor = Cursors.SizeNWSE;
                            if (x > 0 && xPos + x + ScanArea.Width >= AssociatedObject.ActualWidth + 0.5) {
                                x = 0;
                            }
                            if (y > 0 && yPos + y + ScanArea.Height >= AssociatedObject.ActualHeight + 0.5) {
                                y = 0;
                            }
                            if (ScanArea.Width + x >= ScanArea.MinWidth) {
                                Coordinate_Right = Coordinate_Right + (x * FirstWidthZoom);
                            }
                            if (ScanArea.Height + y >= ScanArea.MinHeight) {
                                Coordinate_Bottom = Coordinate_Bottom + (y * FirstHeightZoom);
                            }

                        }
                    }
                    // The labels and bound sides are refreshed once for any handle drag, even when
                    // every step was dropped.
                    LabelPositionSet(Coordinate_Left, Coordinate_Top, Coordinate_Right, Coordinate_Bottom);
                } else if (scanareaViewModel.isSelected.Value) {
                    // Each axis is handled on its own, so a diagonal drag can still move along one
                    // axis while the other is held at an edge.
                    if (y < 0) {//下移y < 0 
                        // A whole-area move keeps top and bottom together. A downward or rightward
                        // step that would pass the canvas edge is dropped, not clamped.
                        if (yPos + ScanArea.ActualHeight - y < AssociatedObject.ActualHeight + 0.5) {
                            Canvas.SetTop(ScanArea, yPos - y);
                            PreTop = yPos - y;
                            Coordinate_Top = Coordinate_Top - (y * FirstHeightZoom);
                            Coordinate_Bottom = Coordinate_Bottom - (y * FirstHeightZoom);
                            LabelPositionSet(Coordinate_Left, Coordinate_Top, Coordinate_Right, Coordinate_Bottom);
                        }
                    } else if (y > 0) {//上移y > 0
                        // The test is strict, so an upward step that would land exactly at 0 takes
                        // the snap branch.
                        if (yPos - y > 0) {
                            Canvas.SetTop(ScanArea, yPos - y);
                            PreTop = yPos - y;
                            Coordinate_Top = Coordinate_Top - (y * FirstHeightZoom);
                            Coordinate_Bottom = Coordinate_Bottom - (y * FirstHeightZoom);
                            LabelPositionSet(Coordinate_Left, Coordinate_Top, Coordinate_Right, Coordinate_Bottom);
                        } else {
                            // An upward or leftward move that passes the edge snaps the area to 0,
                            // and the far side moves with it, so the stored span stays.
                            Canvas.SetTop(ScanArea, 0);
                            PreTop = 0;
                            // Example: top 100 and bottom 400 in scan units become 0 and 300.
                            Coordinate_Bottom = Coordinate_Bottom - Coordinate_Top;
                            Coordinate_Top = 0;
                            LabelPositionSet(Coordinate_Left, Coordinate_Top, Coordinate_Right, Coordinate_Bottom);
                        }
                    }

                    if (x < 0) {//右移x < 0
                        // Both sides of the comparison include the padding, as in handle drags.
                        if (xPos - x + ScanArea.ActualWidth < AssociatedObject.ActualWidth + 0.5) {
                            Canvas.SetLeft(ScanArea, xPos - x);
                            PreLeft = xPos - x;
                            Coordinate_Left = Coordinate_Left - (x * FirstWidthZoom);
                            Coordinate_Right = Coordinate_Right - (x * FirstWidthZoom);
                            LabelPositionSet(Coordinate_Left, Coordinate_Top, Coordinate_Right, Coordinate_Bottom);
                        }
                    } else if (x > 0) {//左移x > 0
                        if (xPos - x > 0) {
                            Canvas.SetLeft(ScanArea, xPos - x);
                            PreLeft = xPos - x;
                            Coordinate_Left = Coordinate_Left - (x * FirstWidthZoom);
                            Coordinate_Right = Coordinate_Right - (x * FirstWidthZoom);
                            LabelPositionSet(Coordinate_Left, Coordinate_Top, Coordinate_Right, Coordinate_Bottom);
                        } else {
                            Canvas.SetLeft(ScanArea, 0);
                            PreLeft = 0;
                            Coordinate_Right = Coordinate_Right - Coordinate_Left;
                            Coordinate_Left = 0;
                            LabelPositionSet(Coordinate_Left, Coordinate_Top, Coordinate_Right, Coordinate_Bottom);
                        }
                    }

                }
                // The size is applied last, after the position, using the same minimum check as
                // each branch, so position and size change together.
                if (selected != null) {
                    //上下移动
                    if (ScanArea.Height + y > 0 && System.Math.Abs(y) > 0 && ScanArea.Height + y >= ScanArea.MinHeight) {
                        ScanArea.Height += y;
                    }
                    //左右移动
                    if (ScanArea.Width + x > 0 && System.Math.Abs(x) > 0 && ScanArea.Width + x >= ScanArea.MinWidth) {
                        ScanArea.Width += x;
                    }
                }


            } catch {

            }
        }
    }
}
