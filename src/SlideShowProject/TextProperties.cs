/*
 * Holds text formatting: font name, size, weight, style and color. The constructor calls Init to
 * apply the Default values, and Assign copies all five settings from another instance.
 */
using System.Windows;
using System.Windows.Media;

namespace SlideShowProject
{
    public class TextProperties : BaseProperties
    {
        public const string DefaultFontName = "Tahoma";
        /// <summary>
        /// These are static readonly rather than const because FontWeight and FontStyle are
        /// structs, which C# does not allow as constants.
        /// </summary>
        public static readonly FontWeight DefaultFontWeight = FontWeights.Bold;
        public static readonly FontStyle DefaultFontStyle = FontStyles.Normal;
        public const double DefaultFontSize = 16;
        public static readonly Color DefaultForeColor = Colors.Yellow;

        public TextProperties()
        {
            Init();
        }

        public override void Init()
        {
            FontName = DefaultFontName;
            FontSize = DefaultFontSize;
            FontWeight = DefaultFontWeight;
            FontStyle = DefaultFontStyle;
            ForeColor = DefaultForeColor;
        }

        /// <summary>
        /// The copied values are a string and structs, so later changes to Source do not affect
        /// this instance; a null Source throws.
        /// </summary>
        public void Assign(TextProperties Source)
        {
            FontName = Source.FontName;
            FontSize = Source.FontSize;
            FontWeight = Source.FontWeight;
            FontStyle = Source.FontStyle;
            ForeColor = Source.ForeColor;
        }

        public string FontName { get; set; }
        public double FontSize { get; set; }
        public System.Windows.FontWeight FontWeight { get; set; }
        public System.Windows.FontStyle FontStyle { get; set; }
        public System.Windows.Media.Color ForeColor { get; set; }
    }
}
