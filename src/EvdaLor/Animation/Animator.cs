namespace EvdaLor.Animation
{
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;

    public class Animator
    {
        public static AnimationClock AnimatePenner(DependencyObject element, DependencyProperty prop, PennerDoubleAnimation.Equations type, double to, int durationMS, EventHandler callbackFunc)
        {
            return AnimatePenner(element, prop, type, null, to, durationMS, callbackFunc);
        }

        /// <summary>
        /// The start value is taken from the property when from is null; the returned clock can be
        /// used to stop or seek the animation.
        /// </summary>
        public static AnimationClock AnimatePenner(DependencyObject element, DependencyProperty prop, PennerDoubleAnimation.Equations type, double? from, double to, int durationMS, EventHandler callbackFunc)
        {
            // A NaN current value (an unset or Auto size) is read as 0 so the tween has a finite
            // start point.
            var fromVal = Double.IsNaN((double)element.GetValue(prop)) ? 0.0 : (double)element.GetValue(prop); //Element's starting prop value
            var pennerDa = new PennerDoubleAnimation(type, from ?? fromVal, to);
            return Animate(element, prop, pennerDa, durationMS, null, null, callbackFunc);
        }

        public static AnimationClock AnimateDouble(DependencyObject element, DependencyProperty prop, double? from, double to, int durationMS, double? accel, double? decel, EventHandler callbackFunc)
        {
            var fromVal = Double.IsNaN((double)element.GetValue(prop)) ? 0.0 : (double)element.GetValue(prop); //Element's starting prop value
            var doubleAnim = new DoubleAnimation();
            doubleAnim.From = from ?? fromVal;
            doubleAnim.To = to;

            return Animate(element, prop, doubleAnim, durationMS, accel, decel, callbackFunc);
        }

        private static AnimationClock Animate(DependencyObject animatable, DependencyProperty prop, AnimationTimeline anim, int duration, double? accel, double? decel, EventHandler func)
        {
            //Animate with given acceleration/deceleration ratios (none on default) and duration, and with a completion handler that prevents
            //the object from disappearing after the animation through keeping its final value.  func is a optionally desired function called on animation completion.
            anim.AccelerationRatio = accel ?? 0d;
            anim.DecelerationRatio = decel ?? 0d;
            anim.Duration = TimeSpan.FromMilliseconds(duration);
            // Freezing before CreateClock lets the clock share the timeline without copying it on
            // each tick.
            anim.Freeze();

            var animClock = anim.CreateClock();
            EventHandler eh = null;
            eh = delegate
            {
                // Copies the animated value into the local value so removing the clock below does
                // not snap the property back to its base value.
                animatable.SetValue(prop, animatable.GetValue(prop));
                ((IAnimatable) animatable).ApplyAnimationClock(prop, null);
                // The handler unsubscribes itself so the closure does not keep the element and
                // clock alive after completion.
                animClock.Completed -= eh;
            };

            // Subscribed before func so the final value is already written when the caller's
            // callback runs.
            animClock.Completed += eh;
            if (func != null) //Subscribe to completed animation callback function, if applicable.
                animClock.Completed += func;

            // The clock is started before it is applied, so the first frame the property shows
            // already belongs to the running clock.
            animClock.Controller.Begin();
            ((IAnimatable) animatable).ApplyAnimationClock(prop, animClock);
            return animClock;
        }
    }
}
