using System.Windows;
using System.Windows.Media.Animation;
using SlideProducer;

namespace TransitionLib
{
    /// <summary>
    /// A simple transition effect which renders the current slide
    /// fading out above the new slide.
    /// </summary>
    public class FadeTransition : Transition
    {
        /// <summary>
        /// A default of false keeps the old slide above the new one, so fading the old slide's
        /// opacity reveals the new slide beneath it.
        /// </summary>
        static FadeTransition()
        {
            IsNewContentTopmostProperty.OverrideMetadata(typeof(FadeTransition), 
                new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Class construction. Simply passes it's parameters to the base class.
        /// </summary>
        /// <param name="ADuration"></param>
        /// <param name="ATransitionRect"></param>
        public FadeTransition(Duration ADuration, Rect ATransitionRect)
            : base(ADuration, ATransitionRect)
        {
        }

        protected override void ProgressChanged()
        {
            // Check for an active run
            if (!IsConnected())
                return;

            // With no old content nothing is faded, and the new slide shows at once.
            bool IsDataAvailable = (OldSlideHost as ISlideHost).HasContent();
            if (IsDataAvailable)
            {
                // Progress 0.25 gives opacity 0.75.
                OldSlideHost.Opacity = 1 - Progress;
            }
        }

        public override void OnTransitionStart()
        {
            ProgressChanged();
        }

        public override void OnTransitionEnd()
        {
            // Check for an active run
            if (!IsConnected())
                return;

            // The hosts go back to fully opaque so no partial opacity carries into the next slide.
            NewSlideHost.Opacity = 1;
            OldSlideHost.Opacity = 1;
        }
    }
}
