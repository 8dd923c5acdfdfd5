/*
 * Fades between two slides through a shader effect. At start, the old and new slide hosts become
 * visual brushes that feed one effect, which is created once per instance and attached to the
 * presenter. Each progress change forwards Progress to the effect, and the end detaches it.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace TransitionLib
{
	/// <summary>
	/// A fade transition that renders through a pixel shader effect
	/// applied to the presenter.
	/// </summary>
    public class FadeFxTransition : Transition
    {
        protected TransitionEffects.FadeTransitionEffect Effect;

        static FadeFxTransition()
        {
            // Sets the IsNewContentTopmost default to false for this class only.
            IsNewContentTopmostProperty.OverrideMetadata(typeof(FadeFxTransition),
                new FrameworkPropertyMetadata(false));
        }

        public FadeFxTransition(Duration ADuration, Rect ATransitionRect)
            : base(ADuration, ATransitionRect)
        {
            Effect = new TransitionEffects.FadeTransitionEffect();
        }

        protected override void ProgressChanged()
        {
            // Check for an active run
            if (!IsConnected())
                return;

            Effect.Progress = Progress;
        }

        public override void OnTransitionStart()
        {
            VisualBrush OldBrush = new VisualBrush(OldSlideHost);
            OldBrush.AlignmentX        = AlignmentX.Left;
            OldBrush.AlignmentY        = AlignmentY.Top;
            OldBrush.AutoLayoutContent = false;

            VisualBrush NewBrush = new VisualBrush(NewSlideHost);
            NewBrush.AlignmentX        = AlignmentX.Left;
            NewBrush.AlignmentY        = AlignmentY.Top;
            NewBrush.AutoLayoutContent = false;

            Effect.OldImage = OldBrush;
            Effect.NewImage = NewBrush;

            // Progress is pushed before the effect is attached, so the effect already holds the
            // current value when the presenter starts using it.
            ProgressChanged();

            Presenter.Effect = Effect;
        }

        public override void OnTransitionEnd()
        {
            // Check for an active run
            if (!IsConnected())
                return;

            // Removing the effect lets the presenter draw its hosts directly again.
            Presenter.Effect = null;
        }
    }
}
