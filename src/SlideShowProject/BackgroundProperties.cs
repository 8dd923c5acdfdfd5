/*
 * Holds a slide's background fill brush, together with public default colours, gradient angle and
 * view mode for other code to use.
 */
namespace SlideShowProject
{
    using System.Windows.Media;

    public class BackgroundProperties : BaseProperties
    {
        public static readonly Color DefaultFillColor = Colors.Black;
        public static readonly Brush DefaultFillBrush = new SolidColorBrush(DefaultFillColor);
        public static readonly Color DefaultGradientBeginColor = Colors.Black;
        public static readonly Color DefaultGradientEndColor = Colors.Blue;
        public static readonly double DefaultGradientAngle = 0;
        public const PictureViewMode DefaultPictureViewMode = PictureViewMode.Stretch;

        public BackgroundProperties()
        {
            Init();
        }

        public override void Init()
        {
            // A new or reset instance has no brush at all, and the Default fields are not applied
            // here.
            FillBrush = null;
        }

        public Brush FillBrush { get; set; }
    }
}
