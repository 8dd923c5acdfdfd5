/*
 * Describes the frame drawn around a slide picture (margin, padding, border and shadow);
 * SlideHelper.SetupSlideAdornments applies these settings to a Border.
 */
namespace SlideShowProject
{
    using System.Windows;
    using System.Windows.Media;

    public class PictureAdornmentProperties : BaseProperties
    {
        public const double DefaultMarginSize = 20;
        public const double DefaultPaddingSize = 20;
        public const double DefaultBorderSize = 1;

        public static readonly Color DefaultBorderColor = Color.FromArgb(255, 95, 158, 160);
        public static readonly Brush DefaultBorderBrush = new SolidColorBrush(DefaultBorderColor);
        /// <summary>
        /// An alpha of 160 out of 255 makes the default padding a translucent white.
        /// </summary>
        public static readonly Color DefaultPaddingColor = Color.FromArgb(160, 255, 255, 255);
        public static readonly Brush DefaultPaddingBrush = new SolidColorBrush(DefaultPaddingColor);
        ShadowProperties shadowProperties;

        // Constructors
        public PictureAdornmentProperties()
        {
            // This instance must exist before Init runs, because Init calls ShadowProperties.Init
            // through the getter.
            shadowProperties = new ShadowProperties();
            Init();
        }

        public override void Init()
        {
            Margin = new Thickness(DefaultMarginSize);
            Padding = new Thickness(DefaultPaddingSize);
            BorderThickness = new Thickness(DefaultBorderSize);
            // The default brushes are shared static instances, so every adornment points at the
            // same brush objects until they are replaced.
            BorderBrush = DefaultBorderBrush;
            PaddingBrush = DefaultPaddingBrush;
            ShadowProperties.Init();
        }

        public void Assign(PictureAdornmentProperties Source)
        {
            Margin = Source.Margin;
            Padding = Source.Padding;
            BorderThickness = Source.BorderThickness;
            BorderBrush = Source.BorderBrush;
            PaddingBrush = Source.PaddingBrush;
            ShadowProperties = Source.ShadowProperties;
        }

        // Properties
        public Thickness Margin { get; set; }
        public Thickness Padding { get; set; }
        public Thickness BorderThickness { get; set; }
        public Brush BorderBrush { get; set; }
        public Brush PaddingBrush { get; set; }
        public ShadowProperties ShadowProperties
        {
            get { return shadowProperties; }
            // The setter copies values into the existing shadow instance instead of storing the
            // given object. The value must be non-null, since its fields are read.
            set { shadowProperties.Assign(value); }
        }
    }
}
