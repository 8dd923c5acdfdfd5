namespace TransitionLib
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Base class for all transitions.<br/>
	/// Tranzition object derived from DependencyObject and hosts dp properties animated 
	/// by media animations to show transion effect.
	/// DO NOT USE IT DIRECTLY!
	/// </summary>
	/// <remarks>
	/// Derived classes -<see cref="WipeTransition"/>, <see cref="SquareTransition"/>, etc define 
	/// behaviour how transition affects on slide's content. 
	/// </remarks>
	public abstract class Transition : DependencyObject
	{
		#region Constants & Data

		/// <summary>
		/// Dependency property that contains duration of transition effect.
		/// </summary>
		public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(
			"Duration",
			typeof(Duration),
			typeof(Transition),
			new UIPropertyMetadata(Duration.Automatic));

		/// <summary>
		/// Dependency property that contains flag whether presenter clips its content to bounds.
		/// If true presenter clips.
		/// </summary>
		public static readonly DependencyProperty ClipToBoundsProperty = DependencyProperty.Register(
			"ClipToBounds",
			typeof(bool),
			typeof(Transition),
			new UIPropertyMetadata(false));

		/// <summary>
		/// Dependency property that contains flag whether new slide content is topmost one.
		/// </summary>
		public static readonly DependencyProperty IsNewContentTopmostProperty = DependencyProperty.Register(
			"IsNewContentTopmost",
			typeof(bool),
			typeof(Transition),
			new UIPropertyMetadata(false));
				
		/// <summary>
		/// Dependency property that contains current transition progress
		/// from 0.0 (just started) to 1.0 (completed).
		/// </summary>
		public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(
			"Progress",
			typeof(double),
			typeof(Transition),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.None,
			                              new PropertyChangedCallback(ProgressPropertyChanged)));
		#endregion

		#region General public interface
		/// <summary>
		/// Duration of transition effect.
		/// </summary>
		public Duration Duration
		{
			get
			{
				return (Duration)GetValue(DurationProperty);
			}
	
			set
			{
				SetValue(DurationProperty, value);
			}
		}

		/// <summary>
		/// Indicates whether slide presenter clips its content to bounds.
		/// </summary>
		public bool ClipToBounds
		{
			get
			{
				return (bool)GetValue(ClipToBoundsProperty);
			}
	
			set
			{
				SetValue(ClipToBoundsProperty, value);
			}
		}

		/// <summary>
		/// Indicates whether new slide content is topmost.
		/// </summary>
		public bool IsNewContentTopmost
		{
			get
			{
				return (bool)GetValue(IsNewContentTopmostProperty);
			}

			set
			{
				SetValue(IsNewContentTopmostProperty, value);
			}
		}
		#endregion

		#region Major public interface
		/// <summary>
		/// Derived classes override this method, that is called just after <see cref="Progress"/> 
		/// dependency property is changed.
		/// </summary>
		protected abstract void ProgressChanged();

		/// <summary>
		/// Forward ProgressProperty change to virtual method ProgressChanged.
		/// </summary>
		/// <param name="t">DependencyObject that fires that event.</param>
		/// <param name="e">Event details info</param>
		private static void ProgressPropertyChanged(DependencyObject t, DependencyPropertyChangedEventArgs e)
		{
			// The callback is registered only on Transition, so the cast holds for every object
			// carrying this property.
			Transition t1 = (Transition)t;
			// Runs on every Progress change, including each animation tick, so overrides must
			// tolerate being called before a mask exists.
			t1.ProgressChanged();
		}

		/// <summary>
		/// Current progress in range [0.0; 1.0]
		/// </summary>
		public double Progress
		{
			// The range is not enforced; animations or callers may set values outside 0 to 1 and
			// overrides receive them unchanged.
			get
			{
				return (double)GetValue(ProgressProperty);
			}

			set
			{
				SetValue(ProgressProperty, value);
			}
		}

		/// <summary>
		/// Create new instance of transition derived class.
		/// </summary>
		/// <param name="ADuration">Transition effect duration.</param>
		/// <param name="ATransitionRect">Transition rectangle. Transition effect is placed inside this rectangle. 
		/// Transition rectangle definition is that there no sense to show non-transition effect outside transition
		/// rectangle. So usually it must have same size and position as slide presenter has. </param>
		public Transition(Duration ADuration, Rect ATransitionRect)
		{
			// Setting Duration here goes through the dependency property, so it is a local value
			// that overrides the Automatic default.
			Duration = ADuration;
			// This rectangle is kept for later use and not tied to the presenter size, so it must
			// be replaced if the presenter is resized.
			TransitionRect = ATransitionRect;
		}
		#endregion

		#region Utilities & Housekeeping
		/// <summary>
		/// Transition rectangle. See transition constructor for details.
		/// </summary>
		protected Rect TransitionRect { get; set; }
		
		/// <summary>
		/// Slide presenter
		/// </summary>
		protected FrameworkElement Presenter { get; set; }

		/// <summary>
		/// Old slide host.
		/// </summary>
		protected FrameworkElement OldSlideHost { get; set; }

		/// <summary>
		/// New slide host.
		/// </summary>
		protected FrameworkElement NewSlideHost { get; set; }

		/// <summary>
		/// Connnect transition to given presenter and slide hosts.
		/// </summary>
		public void ConnectTo(FrameworkElement APresenter, FrameworkElement AOldSlideHost, FrameworkElement ANewSlideHost)
		{
			// The presenter is stored but takes no part in IsConnected.
			Presenter = APresenter;
			OldSlideHost = AOldSlideHost;
			NewSlideHost = ANewSlideHost;
		}

		/// <summary>
		/// Disconects from any of slide presenter, host etc.
		/// </summary>
		public void Disconnect()
		{
			// After this call, ProgressChanged overrides return early through IsConnected, so a
			// running animation stops touching the hosts.
			Presenter = null;
			OldSlideHost = null;
			NewSlideHost = null;
		}

		/// <summary>
		/// Checks whether transition is connected to any of presenter, hosts etc.
		/// </summary>
		public bool IsConnected()
		{
			// Only the two hosts are required; a null presenter still counts as connected.
			return OldSlideHost != null && NewSlideHost != null;
		}

		/// <summary>
		/// Return <c>true</c> if new slide content has to be topmost during transition.<br/>
		/// Sometimes It needs to override this value and set it depending on transition implementation.
		/// </summary>
		public virtual bool IsNewSlideTopmost()
		{
			// This method is separate from the IsNewContentTopmost property; derived classes may
			// override one without the other.
			return false;
		}

		/// <summary>
		/// Transition start virtual method. Derived classes overrides it to implement transition effect.
		/// </summary>
		public virtual void OnTransitionStart()
		{
		}

		/// <summary>
		/// Transition end virtual method. Derived classes overrides it to implement transition effect.
		/// </summary>
		public virtual void OnTransitionEnd()
		{
		}

		/// <summary>
		/// Returns true if old slide contains anything other that empty control.
		/// </summary>
		protected bool HasOldContent
		{
			get
			{
				// False both when the host is not a ContentPresenter and when it is empty; callers
				// then skip creating a mask.
				return OldSlideHost is ContentPresenter && (OldSlideHost as ContentPresenter).Content != null;
			}
		}
		#endregion
	}
}
