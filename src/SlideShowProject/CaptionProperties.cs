namespace SlideShowProject
{
    using System.Windows;

    public partial class CaptionProperties : BaseProperties
    {
        // Constructors
        public CaptionProperties()
        {
            Init();
        }

        // Outsider methods
        public override void Init()
        {
            this.Margin = new Thickness(15);
            this.HorzAlignment = HorizontalAlignment.Center;
            this.VertAlignment = VerticalAlignment.Bottom;
            // A new TextProperties replaces any earlier one, so font settings always return to
            // defaults.
            this.TextProperties = new TextProperties() { FontSize = TextProperties.DefaultFontSize, FontName = TextProperties.DefaultFontName };
            // Shadow, shape and substitution objects are only reset here, so they must already
            // exist before Init is called.
            this.ShadowProperties.Init();
            this.ShapeProperties.Init();
            this.VariableSubstitutionProperties.Init();
            TextAlignment = TextAlignment.Center;
            TextWrapping = TextWrapping.Wrap;
            RenderMode = CaptionRenderMode.LayoutSystem;
            UpdateMode = CaptionUpdateMode.AsNeeded;
        }
    }
}
