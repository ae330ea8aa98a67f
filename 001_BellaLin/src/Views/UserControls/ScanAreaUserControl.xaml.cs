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
        /// <summary>
        /// Layout-only page; labels and the area grid are declared in XAML.
        /// </summary>
        public ScanAreaUserControl()
        {
            InitializeComponent();
        }
    }
}
