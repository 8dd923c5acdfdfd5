/*
 * Runs a slide transition by animating a private Progress dependency property from 0 to 1 with a
 * Storyboard and copying each value into a Transition object chosen from TransitionDictionary.
 * State changes of the animation's clock drive a small state machine. Becoming Active runs the
 * start sequence: the Starting event, connecting the Transition to the presenter and both slide
 * hosts, then the Started event. Reaching Filling runs the end sequence: Completing, ending and
 * disconnecting the Transition, then Completed. A caller uses PrepareTransition to begin paused,
 * then StartTransition, with Pause, Resume and Stop also available, all against ParentElement,
 * where the adapter's name is registered. With effect type None the animation has zero length and
 * the Transition is null, so the events fire with a null argument.
 */
namespace SlideShowUtils
{
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Collections.Generic;
    using SlideShowProject;
    using TransitionLib;

    public class TransitionAdapter : DependencyObject
    {
        #region private fields

        /// <summary>
        /// Runs from 0 to 1 over the transition's duration; each change is copied into
        /// Transition.Progress.
        /// </summary>
        private static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(double), typeof(TransitionAdapter),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, ProgressPropertyChanged));


        private static Random Random = new Random();


        private FrameworkElement ParentElement;
        private string RegName;
        /// <summary>
        /// Handed to the transition creator as the area the effect works in.
        /// </summary>
        private Rect TransitionRect;

        /// <summary>
        /// These three elements are passed to Transition.ConnectTo when the transition starts.
        /// </summary>
        private FrameworkElement Presenter;
        private FrameworkElement OldSlideHost;
        private FrameworkElement NewSlideHost;

        private DoubleAnimation ProgressAnimation { get; set; }
        /// <summary>
        /// Null for effect type None; every use of it checks for null.
        /// </summary>
        public Transition Transition { get; set; }
        public Storyboard TransitionTimeline { get; private set; }

        #endregion

        #region public methods

        public TransitionAdapter(FrameworkElement AParentElement, int Idx,
            TransitionEffectProperties Properties, Rect ATransitionRect,
            FrameworkElement APresenter, FrameworkElement AOldSlideHost, FrameworkElement ANewSlideHost)
        {
            ParentElement = AParentElement;
            TransitionRect = ATransitionRect;
            Presenter = APresenter;
            OldSlideHost = AOldSlideHost;
            NewSlideHost = ANewSlideHost;

            Init(Idx, Properties);
            // Moving from Unknown to Initalized triggers no action in AdapterStateChanged; it
            // marks the starting point that the Finished case checks.
            AdapterState = State.Initalized;
        }

        #endregion

        #region private methods

        private void Init(int Idx, TransitionEffectProperties Properties)
        {
            RegName = this.GetType().Name + Idx.ToString();
            ParentElement.RegisterName(RegName, this);

            TimeSpan StartTime = TimeSpan.Zero;

            // Type None gives a zero-length animation, so the storyboard still runs its clock and
            // reaches the end state without visible motion.
            Duration Duration = new Duration(Properties.Type == TransitionEffectType.None ?
                TimeSpan.Zero : Properties.Duration);

            ProgressAnimation = CreateAnimation(Idx, StartTime, Duration, 0.0, 1.0);
            // Handlers added to the timeline are raised by the Clock created for it when the
            // storyboard begins, and that Clock is the sender.
            ProgressAnimation.CurrentStateInvalidated += ProgressAnimation_CurrentStateInvalidated;
            ProgressAnimation.Completed += ProgressAnimation_Completed;

            Transition = CreateTransition(Properties);

            TransitionTimeline = new Storyboard();
            TransitionTimeline.Children.Add(ProgressAnimation);

            Storyboard.SetTargetName(ProgressAnimation, RegName);
            Storyboard.SetTargetProperty(ProgressAnimation, new PropertyPath(ProgressProperty));
        }

        private DoubleAnimation CreateAnimation(int Idx, TimeSpan StartTime, Duration Duration,
            double From, double To)
        {
            DoubleAnimation DoubleAnimation = new DoubleAnimation()
            {
                Name = "TransitionAnimation" + Idx.ToString(),
                BeginTime = StartTime,
                Duration = Duration,
                From = From,
                To = To
            };
            return DoubleAnimation;
        }

        /// <summary>
        /// A path of three dot-separated parts loses its first part, so "A.B.C" becomes "B.C"; any
        /// other number of parts is returned unchanged. This aligns stored paths with the Selector
        /// keys.
        /// </summary>
        private string PrepareTransitionPath(string FullPath)
        {
            string[] List = FullPath.Split(new char[] { '.' });
            string Path = FullPath;
            if (List.Length == 3)
            {
                Path = List[1] + "." + List[2];
            }
            return Path;
        }

        private Transition CreateTransition(TransitionEffectProperties Properties)
        {
            TransitionCreator Creator = TransitionDictionary.DefaultCreator;

            switch (Properties.Type)
            {
                case TransitionEffectType.None:
                    Creator = null;
                    break;

                case TransitionEffectType.Random:
                    // Copies the keys, then removes each disabled effect after normalizing its
                    // path in the same way as the keys.
                    List<string> Tags = new List<string>(TransitionDictionary.Selector.Keys);
                    foreach (string Disabled in Properties.DisabledEffects)
                    {
                        Tags.Remove(PrepareTransitionPath(Disabled));
                    }

                    if (Tags.Count > 0)
                    {
                        // Rounding r * (Count - 1) with three tags gives index 0 for r below 0.25,
                        // 1 up to 0.75 and 2 above.
                        int Item = (int)Math.Round(Random.NextDouble() * (Tags.Count - 1));
                        // If every tag was removed, Creator stays the default creator.
                        Creator = TransitionDictionary.Selector[Tags[Item]];
                    }
                    break;

                case TransitionEffectType.Custom:
                    string Path = PrepareTransitionPath(Properties.Path);
                    // An unknown custom path keeps the default creator instead of failing.
                    if (TransitionDictionary.Selector.ContainsKey(Path))
                    {
                        Creator = TransitionDictionary.Selector[Path];
                    }
                    break;
            }

            // The creator builds the Transition for the configured duration and rectangle; with no
            // creator, no Transition exists.
            return Creator != null ? 
                Creator.Invoke((Duration)Properties.Duration, TransitionRect) : null;
        }

        private enum State
        {
            Unknown,
            Initalized,
            Started,
            Finished
        }

        private State adapterState;
        private State AdapterState
        {
            get
            {
                return adapterState;
            }
            set
            {
                // Acts only on a real change, so repeated Active notifications from the clock do
                // not re-run the start sequence.
                if (adapterState != value)
                {
                    State OldState = adapterState;
                    adapterState = value;
                    AdapterStateChanged(OldState, value);
                }
            }
        }

        private void AdapterStateChanged(State OldState, State NewState)
        {
            switch (NewState)
            {
                case State.Started:
                    OnTransitionStarted();
                    break;

                case State.Finished:
                    // Coming straight from Initalized, with no Active state seen, the start
                    // sequence runs first so that listeners always get a start before an end.
                    if (OldState == State.Initalized)
                        OnTransitionStarted();
                    OnTransitionEnded();
                    break;
            }
        }

        private void ProgressAnimation_CurrentStateInvalidated(object sender, EventArgs e)
        {
            Clock Clock = (Clock)sender;
            ClockState ClockState = Clock.CurrentState;

            switch (ClockState)
            {
                case ClockState.Active:
                    // Active means the progress animation is running.
                    AdapterState = State.Started;
                    break;

                case ClockState.Filling:
                    // Filling means the animation has passed its end and is holding its final
                    // value; a Stopped clock matches no case and leaves AdapterState unchanged.
                    AdapterState = State.Finished;
                    break;

            }
        }

        private void ProgressAnimation_Completed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order: Starting is raised before the Transition is connected, and Started after
        /// OnTransitionStart, so handlers of each event see a different stage.
        /// </summary>
        private void OnTransitionStarted()
        {
            if (Starting != null)
                Starting(Transition);

            if (Transition != null)
            {
                Transition.ConnectTo(Presenter, OldSlideHost, NewSlideHost);
                Transition.OnTransitionStart();
            }

            if (Started != null)
                Started(Transition);
        }

        /// <summary>
        /// Order: Completing is raised while the Transition is still connected, and Completed after
        /// it has been disconnected.
        /// </summary>
        private void OnTransitionEnded()
        {
            if (Completing != null)
                Completing(Transition);

            if (Transition != null)
            {
                Transition.OnTransitionEnd();
                Transition.Disconnect();
            }

            if (Completed != null)
                Completed(Transition);
        }

        public bool IsPlaying
        {
            get
            {
                // True only while the clock is Active and not paused; a prepared but not yet
                // started transition is paused and so reports false.
                return TransitionTimeline != null &&
                    !TransitionTimeline.GetIsPaused(ParentElement) &&
                    TransitionTimeline.GetCurrentState(ParentElement) == ClockState.Active;
            }
        }

        public bool IsStopped
        {
            get
            {
                return TransitionTimeline != null &&
                    TransitionTimeline.GetCurrentState(ParentElement) == ClockState.Stopped;
            }
        }

        public void PrepareTransition()
        {
            if (TransitionTimeline != null)
            {
                TransitionTimeline.Begin(ParentElement, true);
                TransitionTimeline.Pause(ParentElement);
            }
        }

        /// <summary>
        /// Needs PrepareTransition first; without a timeline, the end sequence runs directly so
        /// that listeners still get their completion events.
        /// </summary>
        public void StartTransition()
        {
            if (TransitionTimeline != null)
                TransitionTimeline.Resume(ParentElement);
            else
                OnTransitionEnded();
        }

        public void StopTransition()
        {
            if (TransitionTimeline != null)
                TransitionTimeline.Stop(ParentElement);
            // Runs the end sequence directly, because stopping leaves the clock Stopped rather
            // than Filling, and the state handler ignores Stopped.
            OnTransitionEnded();
        }

        public void PauseTransition()
        {
            if (TransitionTimeline != null)
                TransitionTimeline.Pause(ParentElement);
        }

        public void ResumeTransition()
        {
            if (TransitionTimeline != null)
                TransitionTimeline.Resume(ParentElement);
        }

        /// <summary>
        /// Progress values pass straight through to the Transition; with no Transition they are
        /// dropped.
        /// </summary>
        private static void ProgressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TransitionAdapter Adapter = (TransitionAdapter)d;
            double NewValue = (double)e.NewValue;
            if (Adapter.Transition != null)
            {
                Adapter.Transition.Progress = NewValue;
            }
        }

        #endregion

        #region properties

        private double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        #endregion

        #region delegate & events

        /// <summary>
        /// Handlers receive the adapter's Transition, which is null for effect type None.
        /// </summary>
        public delegate void TransitionEventHandler(Transition Transition);

        public event TransitionEventHandler Starting;
        public event TransitionEventHandler Started;
        public event TransitionEventHandler Completing;
        public event TransitionEventHandler Completed;

        #endregion
    }
}
