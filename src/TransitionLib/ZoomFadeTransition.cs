/*
 * Fades one slide host while zooming it about its centre, and Direction picks which host.
 * FarToNear fades the old slide out while it grows from 1 to MaxScale. NearToFar fades the new
 * slide in while it shrinks from MaxScale to 1. OnTransitionStart attaches a ScaleTransform that
 * ProgressChanged then drives.
 */
using System.Windows;
using System.Windows.Media;
using SlideProducer;

namespace TransitionLib
{
    /// <summary>
    /// A transition that fades one slide while zooming it in or out.
    /// </summary>
    public class ZoomFadeTransition : Transition
    {
        private ScaleTransform ScaleTransform;

        /// <summary>
        /// The constructor copies these defaults into MaxScale and Direction once, so changing them
        /// later has no effect on that instance.
        /// </summary>
        public double DefaultMaxScale = 1.5;
        public ZoomFadeDirection DefaultDirection = ZoomFadeDirection.NearToFar;

        public ZoomFadeTransition(Duration ADuration, Rect ATransitionRect)
            : base(ADuration, ATransitionRect)
        {
            MaxScale  = DefaultMaxScale;
            Direction = DefaultDirection;
        }

        public double MaxScale { get; set; }

        public ZoomFadeDirection Direction { get; set; }

        protected override void ProgressChanged()
        {
            // Check for an active run
            if (!IsConnected())
                return;

            bool IsDataAvailable = (OldSlideHost as ISlideHost).HasContent();
            // If the old host has no content, nothing changes: the scale stays at 1 and opacities
            // are left as they are.
            if (IsDataAvailable)
            {
                switch (Direction)
                {
                    case ZoomFadeDirection.FarToNear:
                        OldSlideHost.Opacity = 1 - Progress;
                        // With MaxScale 1.5 and Progress 0.5, the scale is 1 + 0.5 × 0.5 = 1.25.
                        ScaleTransform.ScaleX = 1 + (MaxScale - 1) * Progress;
                        ScaleTransform.ScaleY = 1 + (MaxScale - 1) * Progress;
                        break;

                    case ZoomFadeDirection.NearToFar:
                        NewSlideHost.Opacity = Progress;
                        // With MaxScale 1.5, Progress 0 gives 1.5 and Progress 0.5 gives 1.25.
                        ScaleTransform.ScaleX = MaxScale - (MaxScale - 1) * Progress;
                        ScaleTransform.ScaleY = MaxScale - (MaxScale - 1) * Progress;
                        break;
                }
            }
        }

        public override void OnTransitionStart()
        {
            // Check for an active run
            if (!IsConnected())
                return;

            // The transform must exist before ProgressChanged runs below, because that method
            // writes to it.
            ScaleTransform = new ScaleTransform(1, 1);

            switch (Direction)
            {
                case ZoomFadeDirection.FarToNear:
                    OldSlideHost.RenderTransformOrigin = new Point(0.5, 0.5);
                    OldSlideHost.RenderTransform = ScaleTransform;
                    break;

                case ZoomFadeDirection.NearToFar:
                    NewSlideHost.RenderTransformOrigin = new Point(0.5, 0.5);
                    NewSlideHost.RenderTransform = ScaleTransform;
                    break;
            }

            ProgressChanged();
        }

        public override void OnTransitionEnd()
        {
            // Check for an active run
            if (!IsConnected())
                return;

            // Both hosts are reset, since Direction decides which one was changed.
            OldSlideHost.Opacity = 1;
            NewSlideHost.Opacity = 1;
            OldSlideHost.RenderTransform = null;
            NewSlideHost.RenderTransform = null;
            ScaleTransform = null;
        }

        public override bool IsNewSlideTopmost()
        {
            // The new slide is drawn on top only when it is the one fading in.
            return Direction == ZoomFadeDirection.NearToFar;
        }
    }
}
