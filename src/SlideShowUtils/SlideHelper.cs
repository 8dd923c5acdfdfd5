/*
 * Builds WPF elements from slide settings: a caption as a Grid holding a Border around either a
 * TextBlock or a glyph-outline Path, plus picture borders and drop-shadow effects. Both caption
 * builders scale the font for the screen's pixels per inch. They pass border styling to
 * SetupCaptionBorder and shadows to CreateDropShadowEffect, which the picture adornments also use.
 */
namespace SlideShowUtils
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;

    using SlideShowProject;

    public static class SlideHelper
    {
        public static FrameworkElement CreateCaptionAsTextBlock(string Caption, CaptionProperties CaptionProperties, int ScreenPixelsPerInch)
        {
            // An empty caption produces no element at all.
            if (Caption == "") return null;

            var Panel = new Grid();
            var Border = new Border();
            var TextElement = new TextBlock();
            Panel.Children.Add(Border);
            Border.Child = TextElement;
            TextElement.Text = Caption;
            // The properties are applied after the tree is built, and SetupCaptionElements can
            // also restyle an existing caption tree.
            SetupCaptionElements(CaptionProperties, ScreenPixelsPerInch, Panel, Border, TextElement);
            return Panel;
        }

        public static void SetupCaptionElements(CaptionProperties CaptionProperties, int ScreenPixelsPerInch, Grid CaptionPanel, Border CaptionBorder, TextBlock CaptionTextElement)
        {
            // Alignment and margin go on the outer Grid, which places the whole bordered caption
            // within its parent.
            CaptionPanel.HorizontalAlignment = CaptionProperties.HorzAlignment;
            CaptionPanel.VerticalAlignment = CaptionProperties.VertAlignment;
            CaptionPanel.Margin = CaptionProperties.Margin;
            CaptionTextElement.FontFamily = new FontFamily(CaptionProperties.TextProperties.FontName);
            // Points become device-independent pixels (× 96/72) and are then scaled by the
            // screen's pixels per inch over 96: 12 pt gives 16 at 96 ppi and 20 at 120 ppi.
            CaptionTextElement.FontSize = CaptionProperties.TextProperties.FontSize * (96.0 / 72.0) * (ScreenPixelsPerInch / 96.0);
            CaptionTextElement.FontWeight = CaptionProperties.TextProperties.FontWeight;
            CaptionTextElement.FontStyle = CaptionProperties.TextProperties.FontStyle;
            CaptionTextElement.Foreground = new SolidColorBrush(CaptionProperties.TextProperties.ForeColor);
            CaptionTextElement.TextAlignment = CaptionProperties.TextAlignment;
            CaptionTextElement.TextWrapping = CaptionProperties.TextWrapping;
            // A fixed gap of 8 separates the text from the border, the same gap the Path caption
            // uses.
            CaptionTextElement.Margin = new Thickness(8);
            CaptionTextElement.Effect = CreateDropShadowEffect(CaptionProperties.ShadowProperties);
            SetupCaptionBorder(CaptionProperties.ShapeProperties, CaptionBorder);
        }

        public static void SetupCaptionBorder(ShapeProperties ShapeProperties, Border CaptionBorder)
        {
            if (ShapeProperties.DrawShape)
            {
                CaptionBorder.Background = ShapeProperties.FillBrush;
                CaptionBorder.BorderBrush = ShapeProperties.LineBrush;
                CaptionBorder.BorderThickness = new Thickness(ShapeProperties.LineThickness);
                CaptionBorder.CornerRadius = new CornerRadius(ShapeProperties.CornerRadius);
            }
            else
            {
                // With no shape the border is invisible, with no background and zero thickness;
                // its brush and corner radius keep their earlier values.
                CaptionBorder.Background = null;
                CaptionBorder.BorderThickness = new Thickness(0);
            }
        }

        /// <summary>
        /// Builds the caption as vector geometry instead of a TextBlock, sized as the TextBlock is.
        /// </summary>
        public static FrameworkElement CreateCaptionAsPath(string Caption, CaptionProperties CaptionProperties, int ScreenPixelsPerInch)
        {
            if (Caption == "") return null;

            var Panel = new Grid();
            var Border = new Border();
            Panel.Children.Add(Border);
            var Path = new Path();

            // Example: 12 pt at 120 ppi gives 12 × 96/72 × 120/96 = 20.
            double dFontSize = CaptionProperties.TextProperties.FontSize * (96.0 / 72.0);
            double Size = dFontSize * (ScreenPixelsPerInch / 96.0);
            var Typeface = new Typeface(new FontFamily(CaptionProperties.TextProperties.FontName), CaptionProperties.TextProperties.FontStyle, CaptionProperties.TextProperties.FontWeight, FontStretches.Normal);
            Brush Foreground = new SolidColorBrush(CaptionProperties.TextProperties.ForeColor);

            // The black brush only satisfies the constructor: BuildGeometry keeps just the
            // outlines, and Path.Fill supplies the caption colour.
            var FormattedText = new FormattedText(Caption, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                Typeface, Size, Brushes.Black);
            FormattedText.TextAlignment = CaptionProperties.TextAlignment;
            Point Loc = new Point(0, 0);
            // Centred and right-aligned FormattedText is laid out around or to the left of its
            // origin, so the origin moves by half or all of the width to keep the outline starting
            // at x = 0.
            switch (FormattedText.TextAlignment) {
              case TextAlignment.Center: Loc = new Point(FormattedText.Width/2, 0); break;
              case TextAlignment.Right: Loc = new Point(FormattedText.Width, 0); break;
            }

            Path.Data = FormattedText.BuildGeometry(Loc);
            Path.Fill = Foreground;
            Path.Margin = new Thickness(8);
            Path.Effect = CreateDropShadowEffect(CaptionProperties.ShadowProperties);
            Border.Child = Path;
            Panel.HorizontalAlignment = CaptionProperties.HorzAlignment;
            Panel.VerticalAlignment = CaptionProperties.VertAlignment;
            Panel.Margin = CaptionProperties.Margin;
            SetupCaptionBorder(CaptionProperties.ShapeProperties, Border);
            return Panel;
        }

        static readonly Thickness NullPadding = new Thickness(0);

        public static void SetupSlideAdornments(PictureAdornmentProperties Properties, Border SlideBorder)
        {
            SlideBorder.Margin = Properties.Margin;
            SlideBorder.Padding = Properties.Padding;
            SlideBorder.BorderThickness = Properties.BorderThickness;
            SlideBorder.BorderBrush = Properties.BorderBrush;
            // Thickness equality compares all four sides, so the padding brush is painted unless
            // every padding side is zero.
            SlideBorder.Background = (Properties.Padding == NullPadding) ? (null) : (Properties.PaddingBrush);
            // A null from CreateDropShadowEffect also clears any earlier effect.
            SlideBorder.Effect = CreateDropShadowEffect(Properties.ShadowProperties);
        }

        public static Effect CreateDropShadowEffect(ShadowProperties Properties)
        {
            if (Properties.DropShadow)
            {
                // The colour's alpha becomes the effect's opacity, so an alpha of 128 gives about
                // 0.5.
                var Result = new DropShadowEffect
                {
                    ShadowDepth = Properties.Depth,
                    Direction = Properties.Direction,
                    BlurRadius = Properties.BlurRadius,
                    Color = Properties.Color,
                    Opacity = Properties.Color.A / 255.0
                };
                return Result;
            }
            // Null means no effect, and callers assign it directly.
            return null;
        }
    }
}
