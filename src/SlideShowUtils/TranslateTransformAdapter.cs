/*
 * Maps two public, animatable PanHorz and PanVert dependency properties onto a TranslateTransform,
 * multiplying each fraction by the element's current actual size. Unlike MotionAdapter it has no
 * connect step, so the element and the transform given to the constructor must be non-null,
 * because each change callback dereferences both.
 */
namespace SlideShowUtils
{
    using System.Windows.Media;
    using System.Windows;
    using System.Windows.Media.Animation;

    public class TranslateTransformAdapter : DependencyObject
    {
		#region private fields

		/// <summary>
		/// Public so that a storyboard or binding can target it; for example, PanVert 0.5 on an
		/// element 600 high gives Y = 300.
		/// </summary>
		public static readonly DependencyProperty PanHorzProperty =
            DependencyProperty.Register("PanHorz", typeof(double), typeof(TranslateTransformAdapter),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, PanHorzPropertyChanged));

        public static readonly DependencyProperty PanVertProperty =
            DependencyProperty.Register("PanVert", typeof(double), typeof(TranslateTransformAdapter),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, PanVertPropertyChanged));


        private FrameworkElement Element;
        private TranslateTransform TranslateTransform;

        #endregion

        #region public methods

        public TranslateTransformAdapter(FrameworkElement AElement, TranslateTransform ATranslateTransform)
        {
            Element = AElement;
            TranslateTransform = ATranslateTransform;
        }

        #endregion

        #region properties callbacks

        private static void PanHorzPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TranslateTransformAdapter Adapter = (TranslateTransformAdapter)d;
            // ActualWidth is read only when the value changes, so resizing the element later
            // leaves X unchanged until the next change.
            Adapter.TranslateTransform.X = Adapter.Element.ActualWidth * (double)e.NewValue;
        }

        private static void PanVertPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TranslateTransformAdapter Adapter = (TranslateTransformAdapter)d;
            Adapter.TranslateTransform.Y = Adapter.Element.ActualHeight * (double)e.NewValue;
        }

        #endregion

        #region properties

        private double PanHorz
        {
            get { return (double)GetValue(PanHorzProperty); }
            set { SetValue(PanHorzProperty, value); }
        }

        private double PanVert
        {
            get { return (double)GetValue(PanVertProperty); }
            set { SetValue(PanVertProperty, value); }
        }

        #endregion
    }
}
