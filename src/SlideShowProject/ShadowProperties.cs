/*
 * Holds drop-shadow settings for captions and picture adornments.
 * SlideHelper.CreateDropShadowEffect turns them into a DropShadowEffect, and yields none while
 * DropShadow is false, which is the default.
 */
namespace SlideShowProject
{
    using System.Windows.Media;

    public class ShadowProperties : BaseProperties
    {
        #region Constants

        public static readonly Color DefaultColor = Colors.Black;
        public const bool DefaultDropShadow = false;
        public const double DefaultDepth = 3;
        /// <summary>
        /// Direction is in degrees, as DropShadowEffect expects, and 315 casts the shadow toward
        /// the lower right.
        /// </summary>
        public const double DefaultDirection = 315;
        public const double DefaultBlurRadius = 5;

        #endregion

        public ShadowProperties()
        {
            Init();
        }

        public override void Init()
        {
            DropShadow = DefaultDropShadow;
            Depth = DefaultDepth;
            Direction = DefaultDirection;
            Color = DefaultColor;
            BlurRadius = DefaultBlurRadius;
        }

        public void Assign(ShadowProperties Source)
        {
            DropShadow = Source.DropShadow;
            Depth = Source.Depth;
            Direction = Source.Direction;
            Color = Source.Color;
            BlurRadius = Source.BlurRadius;
        }

        public bool DropShadow { get; set; }
        public double Depth { get; set; }
        public double Direction { get; set; }
        /// <summary>
        /// The alpha of this colour also sets the shadow's opacity in SlideHelper.
        /// </summary>
        public Color Color { get; set; }
        public double BlurRadius { get; set; }
    }
}
