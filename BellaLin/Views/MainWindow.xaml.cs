/*
 * Code-behind for the main window; it only loads its XAML content, leaving all behavior to the
 * markup.
 */
using BellaLin.Views.Helper;
using System.Windows;
using System.Windows.Controls;

namespace BellaLin.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
