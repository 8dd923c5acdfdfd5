/*
 * Stores how a shape is drawn: whether to draw it, its line thickness, corner radius, and fill and
 * line brushes. Init restores the defaults, and Assign copies every value from another instance.
 */
using System.Windows.Media;

namespace SlideShowProject
{
    public class ShapeProperties : BaseProperties
    {
        public const bool DefaultDrawShape = true;
        public const double DefaultLineThickness = 0;
        public const double DefaultCornerRadius = 5;
        /// <summary>
        /// An alpha of 0xC0 in FromArgb makes both default colors partly transparent.
        /// </summary>
        public static readonly Color DefaultFillColor = Color.FromArgb(0xC0, 0x87, 0xCE, 0xEB);
        public static readonly Color DefaultLineColor = Color.FromArgb(0xC0, 0xFF, 0xFF, 0xFF);
        /// <summary>
        /// These are single static brush objects, so every instance reset by Init points at the
        /// same two brushes.
        /// </summary>
        public static readonly Brush DefaultFillBrush = new SolidColorBrush(DefaultFillColor);
        public static readonly Brush DefaultLineBrush = new SolidColorBrush(DefaultLineColor);

        public ShapeProperties()
        {
            Init();
        }

        public override void Init()
        {
            DrawShape = DefaultDrawShape;
            LineThickness = DefaultLineThickness;
            CornerRadius = DefaultCornerRadius;

            FillBrush = DefaultFillBrush;
            LineBrush = DefaultLineBrush;
        }

        /// <summary>
        /// Brushes are copied by reference, so the source and target share the same brush objects
        /// afterward; a null Source throws.
        /// </summary>
        public void Assign(ShapeProperties Source)
        {
            DrawShape = Source.DrawShape;
            LineThickness = Source.LineThickness;
            CornerRadius = Source.CornerRadius;
            FillBrush = Source.FillBrush;
            LineBrush = Source.LineBrush;
        }

        public bool DrawShape { get; set; }
        public double LineThickness { get; set; }
        public double CornerRadius { get; set; }

        public System.Windows.Media.Brush FillBrush { get; set; }

        public System.Windows.Media.Brush LineBrush { get; set; }
    }
}
