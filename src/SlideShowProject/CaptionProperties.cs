/*
 * Stores how a slide caption is placed and styled: alignment, wrapping and margin, plus nested
 * text, shadow and shape settings. SlideHelper reads these to build the caption element.
 */
using System.Windows;

namespace SlideShowProject
{
    public class CaptionProperties : BaseProperties
    {
        public const HorizontalAlignment DefaultHorzAlignment = HorizontalAlignment.Center;
        public const VerticalAlignment DefaultVertAlignment = VerticalAlignment.Bottom;
        public const TextAlignment DefaultTextAlignment = TextAlignment.Center;
        public const TextWrapping DefaultTextWrapping = TextWrapping.NoWrap;
        public const double DefaultMarginSize = 10;

        public CaptionProperties()
        {
            Init();
        }

        public override void Init()
        {
            HorzAlignment = DefaultHorzAlignment;
            VertAlignment = DefaultVertAlignment;
            TextAlignment = DefaultTextAlignment;
            TextWrapping = DefaultTextWrapping;
            Margin = new Thickness(DefaultMarginSize);
            // Init replaces the nested objects with new ones, so code still holding the old
            // instances does not see them reset.
            TextProperties = new TextProperties();
            ShadowProperties = new ShadowProperties();
            ShapeProperties = new ShapeProperties();
        }

        public void Assign(CaptionProperties Source)
        {
            HorzAlignment = Source.HorzAlignment;
            VertAlignment = Source.VertAlignment;
            TextAlignment = Source.TextAlignment;
            TextWrapping = Source.TextWrapping;
            Margin = Source.Margin;
            // The nested groups are copied into this object's own instances through their Assign,
            // so two captions never share them. Both sides must have non-null nested objects.
            TextProperties.Assign(Source.TextProperties);
            ShadowProperties.Assign(Source.ShadowProperties);
            ShapeProperties.Assign(Source.ShapeProperties);
        }

        public System.Windows.HorizontalAlignment HorzAlignment { get; set; }
        public System.Windows.VerticalAlignment VertAlignment { get; set; }

        public TextAlignment TextAlignment { get; set; }
        public TextWrapping TextWrapping { get; set; }

        public System.Windows.Thickness Margin { get; set; }

        public TextProperties TextProperties { get; set; }
        public ShadowProperties ShadowProperties { get; set; }
        public ShapeProperties ShapeProperties { get; set; }
    }
}
