/*
 * Drives a slide's pan, zoom and rotate motion by animating four private dependency properties on
 * the adapter itself with one Storyboard, and forwarding each new value to transforms handed in
 * through ConnectTo. The constructor picks one motion item (default, custom, random range or
 * random pick from a list) and builds four DoubleAnimations that target the adapter by a name
 * registered on the parent element. A caller uses PrepareMotion to begin the storyboard paused,
 * StartMotion to run it, and the Pause, Resume and Stop methods to control it, all issued against
 * ParentElement. Values that change before ConnectTo or after Disconnect are stored but reach no
 * transform.
 */
namespace SlideShowUtils
{
    using System;
    using System.Windows.Controls;
    using SlideShowProject;
    using System.Windows.Media;
    using System.Windows;
    using System.Collections.Generic;
    using System.Windows.Media.Animation;

    public class MotionAdapter : DependencyObject
    {
        #region private fields

        /// <summary>
        /// Horizontal pan as a fraction of the connected element's ActualWidth; the default 0 means
        /// no shift.
        /// </summary>
        private static readonly DependencyProperty PanHorzProperty =
            DependencyProperty.Register("PanHorz", typeof(double), typeof(MotionAdapter),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, PanHorzPropertyChanged));

        private static readonly DependencyProperty PanVertProperty =
            DependencyProperty.Register("PanVert", typeof(double), typeof(MotionAdapter),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, PanVertPropertyChanged));

        /// <summary>
        /// Uniform scale factor; the default 1.0 leaves the element unscaled.
        /// </summary>
        private static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(MotionAdapter),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.None, ZoomPropertyChanged));

        /// <summary>
        /// Rotation passed straight to RotateTransform.Angle, so it is in degrees.
        /// </summary>
        private static readonly DependencyProperty RotateAngleProperty =
            DependencyProperty.Register("RotateAngle", typeof(double), typeof(MotionAdapter),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None, RotateAnglePropertyChanged));


        /// <summary>
        /// One generator shared by every instance.
        /// </summary>
        private static Random Random = new Random();


        /// <summary>
        /// Holds the name scope for RegName and is the object every storyboard call is issued
        /// against; Begin, Pause, Resume, Stop and GetCurrentState must all use this same element
        /// to reach the same controllable clock.
        /// </summary>
        private FrameworkElement ParentElement;
        private string RegName;

        /// <summary>
        /// Set by ConnectTo and cleared by Disconnect; the change callbacks apply values only while
        /// all four of these are non-null.
        /// </summary>
        private FrameworkElement WorkElement;
        private TranslateTransform TranslateTransform;
        private ScaleTransform ScaleTransform;
        private RotateTransform RotateTransform;

        private DoubleAnimation ZoomAnimation { get; set; }
        private DoubleAnimation PanHorzAnimation { get; set; }
        private DoubleAnimation PanVertAnimation { get; set; }
        private DoubleAnimation RotateAnimation { get; set; }

        /// <summary>
        /// Null when the effect type is None, because Init never runs; every public motion method
        /// checks for that.
        /// </summary>
        public Storyboard MotionTimeline { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// When the effect type is None, Init is skipped and MotionTimeline stays null; every
        /// motion method checks for that, and IsStopped is then false, as in TransitionAdapter.
        /// </summary>
        public MotionAdapter(FrameworkElement AParentElement, int Idx, MotionEffectProperties MotionEffectProperties, TimeSpan SlideDuration)
        {
            ParentElement = AParentElement;

            if (MotionEffectProperties.EffectType != MotionEffectType.None)
                Init(Idx, MotionEffectProperties, SlideDuration);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns a uniform value between the two bounds whichever order they arrive in; for 5 and
        /// 2 the result is 2 + r * 3 with r in [0, 1).
        /// </summary>
        private double RandomRange(double AFrom, double ATo)
        {
            if (AFrom > ATo)
                return Random.NextDouble() * (AFrom - ATo) + ATo;
            else
                return Random.NextDouble() * (ATo - AFrom) + AFrom;
        }

        private void Init(int Idx, MotionEffectProperties Properties, TimeSpan SlideDuration)
        {
            // The name is the type name plus Idx, for example MotionAdapter3; RegisterName throws
            // if that name is already registered in the parent's scope, so adapters living on the
            // same parent need distinct Idx values.
            RegName = this.GetType().Name + Idx.ToString();
            ParentElement.RegisterName(RegName, this);

            // The default item stays in use for any effect type the switch does not handle.
            MotionEffectItem MotionEffectItem = MotionEffectItem.DefaultItem();
            switch (Properties.EffectType)
            {
                case MotionEffectType.Custom:
                    MotionEffectItem = Properties.CustomItem;
                    break;

                case MotionEffectType.RandomRange:
                    MotionEffectItem = SlideShowUtils.CreateMotionItemFromRandomRange(Properties.RandomRange);
                    break;

                case MotionEffectType.List:
                    MotionEffectItem = SlideShowUtils.GetRandomMotionItemFromList(Properties.EffectList);
                    break;
            }

            TimeSpan StartTime = TimeSpan.Zero;
            Duration Duration;
            // A custom duration comes from the motion item itself; otherwise the motion lasts as
            // long as the slide.
            if (MotionEffectItem.DurationType == MotionEffectDurationType.Custom)
                Duration = MotionEffectItem.Duration;
            else
                Duration = SlideDuration;

            // Each animation starts at time zero and runs from the item's starting position to its
            // ending position over the same Duration, so all four components finish together.
            ZoomAnimation = CreateAnimation(Idx, StartTime, Duration,
                MotionEffectItem.StartingPosition.Zoom, MotionEffectItem.EndingPosition.Zoom);
            PanHorzAnimation = CreateAnimation(Idx, StartTime, Duration,
                MotionEffectItem.StartingPosition.PanHorz, MotionEffectItem.EndingPosition.PanHorz);
            PanVertAnimation = CreateAnimation(Idx, StartTime, Duration,
                MotionEffectItem.StartingPosition.PanVert, MotionEffectItem.EndingPosition.PanVert);
            RotateAnimation = CreateAnimation(Idx, StartTime, Duration,
                MotionEffectItem.StartingPosition.RotateAngle, MotionEffectItem.EndingPosition.RotateAngle);

            // All four animations share the storyboard's clock, so a single Begin, Pause, Resume
            // or Stop controls pan, zoom and rotation at once.
            MotionTimeline = new Storyboard();
            MotionTimeline.Children.Add(ZoomAnimation);
            MotionTimeline.Children.Add(PanHorzAnimation);
            MotionTimeline.Children.Add(PanVertAnimation);
            MotionTimeline.Children.Add(RotateAnimation);

            // Targets are set by property and by registered name; the name is resolved in
            // ParentElement's scope when Begin is called with that element.
            SetTargetProperties(ZoomProperty, PanHorzProperty, PanVertProperty, RotateAngleProperty);
            SetTargetObject(RegName);
        }

        private static DoubleAnimation CreateAnimation(int Idx, TimeSpan StartTime, Duration Duration,
            double From, double To)
        {
            DoubleAnimation DoubleAnimation = new DoubleAnimation();
            // The name is the type name plus Idx, so the four animations of one adapter all get
            // the same name, for example DoubleAnimation2.
            DoubleAnimation.Name = DoubleAnimation.GetType().Name + Idx.ToString();
            DoubleAnimation.BeginTime = StartTime;
            DoubleAnimation.Duration = Duration;
            DoubleAnimation.From = From;
            DoubleAnimation.To = To;

            return DoubleAnimation;
        }

        public bool IsStopped
        {
            // False when there is no timeline, so an adapter with no effect never reports itself
            // as stopped.
            get { return MotionTimeline != null && MotionTimeline.GetCurrentState(ParentElement) == ClockState.Stopped; }
        }

        public void PrepareMotion()
        {
            if (MotionTimeline != null)
            {
                // Beginning as controllable is what allows the later Pause, Resume and Stop calls;
                // pausing right away holds the motion at its start until StartMotion resumes it.
                MotionTimeline.Begin(ParentElement, true);
                MotionTimeline.Pause(ParentElement);
            }
        }

        public void StartMotion()
        {
            // Does the same as ResumeMotion and relies on PrepareMotion having begun the
            // storyboard first.
            if (MotionTimeline != null)
                MotionTimeline.Resume(ParentElement);
        }

        public void StopMotion()
        {
            if (MotionTimeline != null)
                MotionTimeline.Stop(ParentElement);
        }

        public void PauseMotion()
        {
            if (MotionTimeline != null)
                MotionTimeline.Pause(ParentElement);
        }

        public void ResumeMotion()
        {
            if (MotionTimeline != null)
                MotionTimeline.Resume(ParentElement);
        }

        /// <summary>
        /// The transforms are only stored; they receive values on the next change of each animated
        /// property.
        /// </summary>
        public void ConnectTo(FrameworkElement AElement, TranslateTransform ATranslateTransform,
            ScaleTransform AScaleTransform, RotateTransform ARotateTransform)
        {
            WorkElement = AElement;
            TranslateTransform = ATranslateTransform;
            ScaleTransform = AScaleTransform;
            RotateTransform = ARotateTransform;
        }

        public void Disconnect(FrameworkElement AElement)
        {
            // Clears the connection only for the element that is currently connected, so a
            // Disconnect for some other element leaves the current one untouched.
            if (WorkElement == AElement)
            {
                WorkElement = null;
                TranslateTransform = null;
                ScaleTransform = null;
                RotateTransform = null;
            }
        }

        #endregion

        #region properties callbacks

        private bool IsConnected
        {
            get
            {
                return WorkElement != null && TranslateTransform != null && ScaleTransform != null &&
                    RotateTransform != null;
            }
        }

        #endregion

        #region properties

        private double PanHorz
        {
            get { return (double)GetValue(PanHorzProperty); }
            set { SetValue(PanHorzProperty, value); }
        }

        private double PanVert
        {
            get { return (double)GetValue(PanVertProperty); }
            set { SetValue(PanVertProperty, value); }
        }

        private double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        private double RotateAngle
        {
            get { return (double)GetValue(RotateAngleProperty); }
            set { SetValue(RotateAngleProperty, value); }
        }

        #endregion

        #region animation

        /// <summary>
        /// The parameters share their names with the static fields, and Init passes those fields
        /// in, so each animation ends up targeting its matching property.
        /// </summary>
        private void SetTargetProperties(object ZoomProperty, object PanHorzProperty, object PanVertProperty,
            object RotateAngleProperty)
        {
            Storyboard.SetTargetProperty(ZoomAnimation, new PropertyPath(ZoomProperty));
            Storyboard.SetTargetProperty(PanHorzAnimation, new PropertyPath(PanHorzProperty));
            Storyboard.SetTargetProperty(PanVertAnimation, new PropertyPath(PanVertProperty));
            Storyboard.SetTargetProperty(RotateAnimation, new PropertyPath(RotateAngleProperty));
        }

        /// <summary>
        /// All four animations target the same object, the adapter registered under TargetName.
        /// </summary>
        private void SetTargetObject(string TargetName)
        {
            Storyboard.SetTargetName(ZoomAnimation, TargetName);
            Storyboard.SetTargetName(PanHorzAnimation, TargetName);
            Storyboard.SetTargetName(PanVertAnimation, TargetName);
            Storyboard.SetTargetName(RotateAnimation, TargetName);
        }

        #endregion

        #region properties callbacks

        private static void PanHorzPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MotionAdapter Adapter = (MotionAdapter)d;
            if (Adapter.IsConnected)
            {
                double Value = (double)e.NewValue;
                // The pan is relative to the element's current width; for example, a value of 0.25
                // on an element 800 wide gives X = 200.
                Adapter.TranslateTransform.X = Adapter.WorkElement.ActualWidth * Value;
            }
        }

        private static void PanVertPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MotionAdapter Adapter = (MotionAdapter)d;
            if (Adapter.IsConnected)
            {
                double Value = (double)e.NewValue;
                Adapter.TranslateTransform.Y = Adapter.WorkElement.ActualHeight * Value;
            }
        }

        private static void ZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MotionAdapter Adapter = (MotionAdapter)d;
            if (Adapter.IsConnected)
            {
                double Value = (double)e.NewValue;
                // The same value goes to both axes, so zoom never distorts the aspect ratio.
                Adapter.ScaleTransform.ScaleX = Value;
                Adapter.ScaleTransform.ScaleY = Value;
            }
        }

        private static void RotateAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MotionAdapter Adapter = (MotionAdapter)d;
            if (Adapter.IsConnected)
            {
                Adapter.RotateTransform.Angle = (double)e.NewValue;
            }
        }

        #endregion
    }
}
