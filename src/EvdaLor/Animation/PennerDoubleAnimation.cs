/*
 * Animates a double along the Penner easing curve chosen by AnimationType. WPF calls
 * GetCurrentValueCore on each frame with the clock's progress from 0 to 1. That method resolves
 * the start and end values, dispatches to the matching tween and returns the eased value. Every
 * tween takes progress t, start b and end c, and most of them first turn c into the distance c −
 * b. The settings are dependency properties, so the timeline can be frozen and cloned like any WPF
 * animation.
 */
namespace EvdaLor.Animation
{
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;

    public partial class PennerDoubleAnimation : DoubleAnimationBase
    {
        /// <summary>
        /// The members of each curve family carry the same Description tag, and GetEnumDescription
        /// reads it back.
        /// </summary>
        public enum Equations
        {
            [Description("Curvea")]
            Linear,
			[Description("Curveb")]
            BackEaseIn,
			[Description("Curveb")]
            BackEaseOut,
			[Description("Curveb")]
            BackEaseInOut,
			[Description("Curvej")]
            BounceEaseIn,
			[Description("Curvej")]
            BounceEaseOut,
			[Description("Curveh")]
            CircleEaseIn,
			[Description("Curveh")]
            CircleEaseOut,
			[Description("Curveh")]
            CircleEaseInOut,
			[Description("Curvef")]
            ElasticEaseIn,
			[Description("Curvef")]
            ElasticEaseOut,
			[Description("Curvef")]
            ElasticEaseInOut,
			[Description("Curvei")]
            ExponentialEaseIn,
			[Description("Curvei")]
            ExponentialEaseOut,
			[Description("Curvei")]
            ExponentialEaseInOut,
			[Description("Curvec")]
            QuadraticEaseIn,
			[Description("Curvec")]
            QuadraticEaseOut,
			[Description("Curvec")]
            QuadraticEaseInOut,
			[Description("Curved")]
            QuarticEaseIn,
			[Description("Curved")]
            QuarticEaseOut,
			[Description("Curved")]
            QuarticEaseInOut,
			[Description("Curvek")]
            QuinticEaseIn,
			[Description("Curvek")]
            QuinticEaseOut,
			[Description("Curvek")]
            QuinticEaseInOut,
			[Description("Curveg")]
            SineEaseIn,
			[Description("Curveg")]
            SineEaseOut,
			[Description("Curveg")]
            SineEaseInOut,
        }

        public PennerDoubleAnimation() { }
        public PennerDoubleAnimation(Equations type, double? from, double to)
        {
            FromValue = from;
            ToValue = to;
            AnimationType = type;
        }

        /// <summary>
        /// FromValue and ToValue default to null, which GetCurrentValueCore replaces with the
        /// origin and destination values WPF passes in.
        /// </summary>
        public static readonly DependencyProperty FromValueProperty = DependencyProperty.Register(
            "FromValue", typeof(double?), typeof(PennerDoubleAnimation), new PropertyMetadata(null));

        public static readonly DependencyProperty ToValueProperty = DependencyProperty.Register(
            "ToValue", typeof(double?), typeof(PennerDoubleAnimation), new PropertyMetadata(null));

        public static readonly DependencyProperty AnimationTypeProperty = DependencyProperty.Register(
            "AnimationType", typeof(Equations), typeof(PennerDoubleAnimation), new PropertyMetadata(Equations.Linear));

        /// <summary>
        /// How far the Back tweens overshoot.
        /// </summary>
        public static readonly DependencyProperty BackMagnitudeProperty = DependencyProperty.Register(
            "BackMagnitude", typeof(double), typeof(PennerDoubleAnimation), new PropertyMetadata(1.70158));

        public double BackMagnitude
        {
            get { return (double)GetValue(BackMagnitudeProperty); }
            set { SetValue(BackMagnitudeProperty, value); }
        }

        public double? FromValue
        {
            get { return (double?)GetValue(FromValueProperty); }
            set { SetValue(FromValueProperty, value); }
        }

        public double? ToValue
        {
            get { return (double?)GetValue(ToValueProperty); }
            set { SetValue(ToValueProperty, value); }
        }

        public Equations AnimationType
        {
            get { return (Equations)GetValue(AnimationTypeProperty); }
            set { SetValue(AnimationTypeProperty, value); }
        }

        protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue, AnimationClock animationClock)
        {
            // Progress is null while the clock is not active, and zero is returned then rather
            // than either endpoint.
            if (animationClock.CurrentProgress == null)
                return default(double);

            double p = animationClock.CurrentProgress.Value;
            // Example: From 10, To 20, progress 0.5 and Linear give 15.
            double b = FromValue ?? defaultOriginValue;
            double c = ToValue ?? defaultDestinationValue;

            switch (AnimationType)
            {
                case Equations.Linear: return Linear(p, b, c);
                case Equations.BackEaseIn: return BackEaseIn(p, b, c);
                case Equations.BackEaseOut: return BackEaseOut(p, b, c);
                case Equations.BackEaseInOut: return BackEaseInOut(p, b, c);
                case Equations.BounceEaseIn: return BounceEaseIn(p, b, c);
                case Equations.BounceEaseOut: return BounceEaseOut(p, b, c);
                case Equations.CircleEaseIn: return CircleEaseIn(p, b, c);
                case Equations.CircleEaseOut: return CircleEaseOut(p, b, c);
                case Equations.CircleEaseInOut: return CircleEaseInOut(p, b, c);
                case Equations.ElasticEaseIn: return ElasticEaseIn(p, b, c);
                case Equations.ElasticEaseInOut: return ElasticEaseInOut(p, b, c);
                case Equations.ElasticEaseOut: return ElasticEaseOut(p, b, c);
                case Equations.ExponentialEaseIn: return ExponentialEaseIn(p, b, c);
                case Equations.ExponentialEaseInOut: return ExponentialEaseInOut(p, b, c);
                case Equations.ExponentialEaseOut: return ExponentialEaseOut(p, b, c);
                case Equations.QuadraticEaseIn: return QuadraticEaseIn(p, b, c);
                case Equations.QuadraticEaseInOut: return QuadraticEaseInOut(p, b, c);
                case Equations.QuadraticEaseOut: return QuadraticEaseOut(p, b, c);
                case Equations.QuarticEaseIn: return QuarticEaseIn(p, b, c);
                case Equations.QuarticEaseInOut: return QuarticEaseInOut(p, b, c);
                case Equations.QuarticEaseOut: return QuarticEaseOut(p, b, c);
                case Equations.QuinticEaseIn: return QuinticEaseIn(p, b, c);
                case Equations.QuinticEaseInOut: return QuinticEaseInOut(p, b, c);
                case Equations.QuinticEaseOut: return QuinticEaseOut(p, b, c);
                case Equations.SineEaseIn: return SineEaseIn(p, b, c);
                case Equations.SineEaseInOut: return SineEaseInOut(p, b, c);
                case Equations.SineEaseOut: return SineEaseOut(p, b, c);
                // An enum value outside the list jumps straight to the destination.
                default: return defaultDestinationValue;
            }
        }

        /// <summary>
        /// Freezable uses this factory when cloning, so copies stay PennerDoubleAnimation
        /// instances.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new PennerDoubleAnimation();
        }

        #region TweenFunctions

        double Linear(double t, double b, double c)
        {
            return b + (t * (c - b));
        }

        double BackEaseIn(double t, double b, double c)
        {
            // With the default magnitude, t = 0.5 gives 0.25 × (2.70158 × 0.5 − 1.70158) ≈ −0.088,
            // so the value first dips about 9% of the range behind the start and reaches c exactly
            // at t = 1.
            double s = BackMagnitude;
            return b + (t * t * ((s + 1) * t - s) * (c - b));
        }

        double BackEaseOut(double t, double b, double c)
        {
            double s = BackMagnitude;
            // The pre-decrement evaluates at t − 1, so t = 0 gives b, t = 1 gives exactly c, and
            // the value overshoots past c in between.
            return b + ((--t * t * ((s + 1) * t + s) + 1) * (c - b));
        }

        double BackEaseInOut(double t, double b, double c)
        {
            // The magnitude is scaled by 1.525 for the half-length curves. Doubling t makes the
            // first half run from 0 to 1; the second half is shifted by 2 to run from −1 to 0, and
            // both meet halfway between the start and the end.
            double s = BackMagnitude * 1.525;
            c -= b;
            t *= 2;
            if (t < 1) return c / 2 * (t * t * ((s + 1) * t - s)) + b;
            return c / 2 * ((t -= 2) * t * ((s + 1) * t + s) + 2) + b;
        }

        double BounceEaseIn(double t, double b, double c)
        {
            // Mirrors BounceEaseOut in time and value, so it runs from b to c.
            return c - BounceEaseOut(1d - t, b, c) + b;
        }

        double BounceEaseOut(double t, double b, double c)
        {
            // The curve is four parabolic arcs split at 1, 2 and 2.5 over 2.75. Because 7.5625 is
            // 2.75², the first arc reaches the full distance at t = 1/2.75, and the later arcs dip
            // back to 75%, 93.75% and 98.4375% of it. At t = 1 the last arc gives 7.5625 ×
            // (0.125/2.75)² + 0.984375 = 1.
            c -= b;
            if (t < (1 / 2.75))
                return b + c * (7.5625 * (t) * t);
            else if (t < (2 / 2.75))
                return b + c * (7.5625 * (t -= (1.5 / 2.75)) * t + .75);
            else if (t < (2.5 / 2.75))
                return b + c * (7.5625 * (t -= (2.25 / 2.75)) * t + .9375);
            else
                return b + c * (7.5625 * (t -= (2.625 / 2.75)) * t + .984375);
        }

        double CircleEaseIn(double t, double b, double c)
        {
            c -= b;
            // This is a quarter circle: sqrt(1 − t²) stays real for t from 0 to 1 and moves the
            // value from b to the end.
            return -c * (Math.Sqrt(1 - ((t) * t)) - 1) + b;
        }

        double CircleEaseOut(double t, double b, double c)
        {
            c -= b;
            // The pre-decrement evaluates sqrt(1 − (t − 1)²), so t = 0 gives b and t = 1 gives the
            // end.
            return c * Math.Sqrt(1 - ((--t) * t)) + b;
        }

        double CircleEaseInOut(double t, double b, double c)
        {
            c -= b;
            t *= 2;
            if (t < 1) return -c / 2 * (Math.Sqrt(1 - (t * t)) - 1) + b;
            return c / 2 * (Math.Sqrt(1 - ((t -= 2) * t)) + 1) + b;
        }

        double ElasticEaseIn(double t, double b, double c)
        {
            c -= b;
            // p is the oscillation period and s = p/4 the phase. At t = 1 the sine argument is
            // −π/2, so the result is exactly c. At t = 0 the 2^−10 factor leaves the value within
            // about 0.1% of the range from b.
            double d = 1, p = .3, s = p / 4;
            return -(c * Math.Pow(2, 10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
        }

        double ElasticEaseOut(double t, double b, double c)
        {
            c -= b;
            double d = 1, p = 0.3, s = p / 4;
            // This mirrors ElasticEaseIn: at t = 0 the sine is −1, so the result is exactly b, and
            // at t = 1 it settles within 2^−10 of the range from c.
            return c * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b;
        }

        double ElasticEaseInOut(double t, double b, double c)
        {
            c -= b;
            // The period is widened by 1.5 to 0.45 for the split curve, and each half's swing is
            // halved.
            double d = 1, p = (0.3 * 1.5), s = p / 4;

            if ((t *= 2) < 1) return -.5 * (c * Math.Pow(2, 10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
            return c * Math.Pow(2, -10 * (t -= 1)) * Math.Sin((t * d - s) * (2 * Math.PI) / p) * .5 + c + b;
        }

        double ExponentialEaseIn(double t, double b, double c)
        {
            c -= b;
            // At t = 0 this yields b plus 2^−10 of the range rather than b exactly; at t = 1 it
            // gives c.
            return c * Math.Pow(2, 10 * (t - 1)) + b;
        }

        double ExponentialEaseOut(double t, double b, double c)
        {
            c -= b;
            // This mirrors the ease-in: exactly b at t = 0, and 2^−10 of the range short of c at t
            // = 1.
            return c * (-Math.Pow(2, -10 * t) + 1) + b;
        }

        double ExponentialEaseInOut(double t, double b, double c)
        {
            c -= b;
            // Dividing by 0.5 doubles t, and the second half decrements it so that both exponents
            // run into the midpoint.
            if ((t /= 0.5) < 1) return c / 2 * Math.Pow(2, 10 * (t - 1)) + b;
            return c / 2 * (-Math.Pow(2, -10 * --t) + 2) + b;
        }

        double QuadraticEaseIn(double t, double b, double c)
        {
            c -= b;
            return c * t * t + b;
        }

        double QuadraticEaseOut(double t, double b, double c)
        {
            c -= b;
            // −c·t·(t − 2) equals c·(2t − t²), so t = 0.5 gives 75% of the distance.
            return -c * t * (t - 2) + b;
        }

        double QuadraticEaseInOut(double t, double b, double c)
        {
            c -= b;
            t /= 0.5;
            if (t < 1) return c / 2 * t * t + b;
            // The decrement brings the second half back to 0..1. For example, t = 0.75 doubles to
            // 1.5, becomes 0.5, and −(0.5 × −1.5 − 1)/2 gives 0.875 of the distance.
            --t;
            return -c / 2 * (t * (t - 2) - 1) + b;
        }

        double QuarticEaseIn(double t, double b, double c)
        {
            c -= b;
            return c * t * t * t * t + b;
        }

        double QuarticEaseOut(double t, double b, double c)
        {
            c -= b;
            // Shifting t by −1 makes the quartic run from −1 to 0, so the result goes from b to
            // exactly c.
            t -= 1;
            return -c * (t * t * t * t - 1) + b;
        }

        double QuarticEaseInOut(double t, double b, double c)
        {
            c -= b;
            t /= 0.5;
            if (t < 1) return c / 2 * t * t * t * t + b;
            t -= 2;
            return -c / 2 * (t * t * t * t - 2) + b;
        }

        double QuinticEaseIn(double t, double b, double c)
        {
            c -= b;
            return c * t * t * t * t * t + b;
        }

        double QuinticEaseOut(double t, double b, double c)
        {
            c -= b;
            // Because the power is odd, (t − 1)^5 runs from −1 to 0, and adding 1 gives the 0..1
            // fraction directly.
            t -= 1;
            return c * (t * t * t * t * t + 1) + b;
        }

        double QuinticEaseInOut(double t, double b, double c)
        {
            c -= b;
            t /= 0.5;

            if (t < 1)
                return c / 2 * t * t * t * t * t + b;
            else
            {
                t -= 2;
                return c / 2 * (t * t * t * t * t + 2) + b;
            }
        }

        double SineEaseIn(double t, double b, double c)
        {
            // At t = 0, cos 0 = 1 cancels the added range and leaves b; at t = 1, cos(π/2) = 0
            // leaves c.
            return -(c-b) * Math.Cos(t * (Math.PI/2)) + (c-b) + b;
        }

        double SineEaseInOut(double t, double b, double c)
        {
            return -(c - b) / 2 * (Math.Cos(Math.PI * t) - 1) + b;
        }

        double SineEaseOut(double t, double b, double c)
        {
            return (c - b) * Math.Sin(t * (Math.PI/2)) + b;
        }

        #endregion

        #region AccessToDescriptions

        public static Description GetEnumDescription(Enum value)
        {
            // Finds the enum member's field by name so its Description attribute can be read; the
            // attribute lookup returns null when the member has none.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
            return (Description)Attribute.GetCustomAttribute(fi, typeof(Description));
        }

        #endregion
    }
}
