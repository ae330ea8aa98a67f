/*
 * Holds bindable state for a scan-area view: a selected Ellipse, a click Point and three flags,
 * defaulting to null, the origin and false. The constructor sets nothing, and no logic here reads
 * or writes them.
 */
using Livet;
using Reactive.Bindings;
using System.Windows;
using System.Windows.Shapes;

namespace BellaLin.ViewModels
{
    public class ScanAreaViewModel : Livet.ViewModel
    {
        public ReactiveProperty<Ellipse> selectedEllipse { get; } = new ReactiveProperty<Ellipse>();

        public ReactiveProperty<bool> isSelected { get; } = new ReactiveProperty<bool>();

        public ReactiveProperty<Point> clickPoint { get; } = new ReactiveProperty<Point>();

        public ReactiveProperty<bool> setSelected { get; } = new ReactiveProperty<bool>();

        public ReactiveProperty<bool> isLocation { get; } = new ReactiveProperty<bool>();


        public ScanAreaViewModel()
        {
        }

    }
}
