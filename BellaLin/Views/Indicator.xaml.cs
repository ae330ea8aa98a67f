/*
 * Spinner control driven by a DispatcherTimer: each tick turns SpinnerRotate by 30 degrees,
 * wrapping at 360. Spinning starts when the canvas loads or the control becomes visible, and stops
 * when it is hidden or unloaded; stopping also sets Opacity to 0. RotationsPerMinute sets the tick
 * interval and is read each time spinning starts.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BellaLin.Views
{
    /// <summary>
    /// Indicator.xaml の相互作用ロジック
    /// </summary>
    public partial class Indicator : UserControl
    {
        private readonly System.Windows.Threading.DispatcherTimer animationTimer;

        public static readonly DependencyProperty RotationsPerMinuteProperty = DependencyProperty.Register("RotationsPerMinute", typeof(double), typeof(Indicator), new PropertyMetadata((double)60));

        public double RotationsPerMinute
        {
            get
            {
                return (double)GetValue(RotationsPerMinuteProperty);
            }
            set
            {
                SetValue(RotationsPerMinuteProperty, value);
            }
        }

        public static readonly DependencyProperty BarWeightProperty = DependencyProperty.Register("BarWeight", typeof(double), typeof(Indicator), new PropertyMetadata((double)3));

        public double BarWeight
        {
            get
            {
                return (double)GetValue(BarWeightProperty);
            }
            set
            {
                SetValue(BarWeightProperty, value);
            }
        }

        public Indicator()
        {
            InitializeComponent();
            // Bound to this control's Dispatcher so ticks run on the UI thread that owns
            // SpinnerRotate.
            animationTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal, Dispatcher);
        }

        private void StartSpinning()
        {
            animationTimer.Stop();
            // The interval is 6000 / RotationsPerMinute milliseconds: the default 60 gives 100 ms,
            // and twelve 30-degree ticks make one turn.
            animationTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)(6000.0 / RotationsPerMinute));
            animationTimer.Tick += HandleAnimationTick;
            animationTimer.Start();
            // Opacity rather than Visibility is toggled, so showing or hiding the spinner leaves
            // IsVisible unchanged and does not re-enter HandleVisibleChanged.
            Opacity = 1.0;
        }

        private void StopSpinning()
        {
            animationTimer.Stop();
            animationTimer.Tick -= HandleAnimationTick;
            Opacity = 0.0;
        }

        private void HandleAnimationTick(object sender, EventArgs e)
        {
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 30) % 360;
        }

        private void HandleCanvasUnloaded(object sender, RoutedEventArgs e)
        {
            StopSpinning();
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Skipped at design time so the designer never starts the timer.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                StartSpinning();
                return;
            }
            StopSpinning();
        }

        private void Canvas_Loaded(object sender, RoutedEventArgs e)
        {
            StartSpinning();
        }
    }
}
