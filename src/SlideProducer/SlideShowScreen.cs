namespace SlideProducer
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Media.Imaging;
	using System.Windows.Shapes;
	using System.Windows.Threading;
	using BraraVel;
	using SlideShowProject;
	using SlideShowUtils;

	/// <summary>
	/// The show engine: lays out the design area and shows one slide after another, each with its
	/// transition, motion and components. The player runs by the clock; the encoder shows the show
	/// as it is at the Position that is set.
	/// </summary>
	public class SlideShowScreen : UserControl
	{
		private static TypeConverter<PictureViewMode, Stretch> PictureStretchConverter = new TypeConverter<PictureViewMode, Stretch>()
		{
			{PictureViewMode.Fit, Stretch.Uniform},
			{PictureViewMode.Stretch, Stretch.Fill},
			{PictureViewMode.CropToFill, Stretch.UniformToFill},
		};

		/// <summary>
		/// What runs while one slide is shown. Idx names its adapters in the parent's name scope.
		/// </summary>
		private class ShownSlide
		{
			public SlideItem Item;
			public int Idx;
			public FrameworkElement Visual;
			public MotionAdapter Motion;
			public TransitionAdapter Transition;
			public bool TransitionDone;
			public Storyboard ComponentTimeline = new Storyboard();
			public List<IMediaPosition> MediaPositions = new List<IMediaPosition>();
			public List<MediaElement> MediaElements = new List<MediaElement>();
		}

		private WorkMode WorkMode;
		private SlideShowProject.SlideProject SlideProject;
		private FrameworkElement ParentElement;
		private Size DesignSize;
		private int ScreenPixelsPerInch;
		private ImagePrefetcher ImagePrefetcher;

		private SlidePresenter Presenter;
		private SoundListManager SoundListManager;
		private DispatcherTimer AdvanceTimer;
		private DateTime AdvanceTimerStart;
		private bool AdvancePaused;
		private bool isPaused;

		private int SlideCounter;
		private ShownSlide Current;
		private ShownSlide Previous;
		private TimeSpan CurrentSlideTime;
		private TimeSpan position;

		/// <summary>
		/// ParentElement holds the name scope of the adapters. A null ImageLoader lets WPF read the
		/// pictures from their files. ColorFilterIndex 0, the picture as it is, is the only filter.
		/// </summary>
		public void Init(WorkMode AWorkMode, SlideShowProject.SlideProject ASlideProject, FrameworkElement AParentElement,
			Size ADesignSize, FrameFillMode FillMode, int ColorFilterIndex, int AScreenPixelsPerInch,
			IImageLoader ImageLoader)
		{
			WorkMode = AWorkMode;
			SlideProject = ASlideProject;
			ParentElement = AParentElement;
			DesignSize = ADesignSize;
			ScreenPixelsPerInch = AScreenPixelsPerInch;
			if (ImageLoader != null)
				ImagePrefetcher = new ImagePrefetcher(ImageLoader);

			if (NameScope.GetNameScope(ParentElement) == null)
				NameScope.SetNameScope(ParentElement, new NameScope());

			if (SlideProject.ProjectProperties.AutoShuffle)
				SlideProject.ShuffleItems();

			// Bottom to top: the common background, the slides, the global components.
			Presenter = new SlidePresenter();
			Grid DesignGrid = new Grid()
			{
				Width = DesignSize.Width,
				Height = DesignSize.Height,
				Background = SlideProject.ProjectProperties.CommonSlideProperties.BackgroundProperties.FillBrush
			};
			DesignGrid.Children.Add(Presenter);
			foreach (FrameworkElement Element in SlideProject.GlobalComponentList)
				DesignGrid.Children.Add(Element);
			Content = new Viewbox()
			{
				Stretch = (FillMode == FrameFillMode.StretchToFrame) ? Stretch.Fill : Stretch.Uniform,
				Child = DesignGrid
			};

			if (WorkMode == WorkMode.Player)
			{
				MediaElement SoundElement = new MediaElement();
				DesignGrid.Children.Add(SoundElement);
				SoundListManager = new SoundListManager(SoundElement, SlideProject.SyncSoundProperties);
				AdvanceTimer = new DispatcherTimer();
				AdvanceTimer.Tick += AdvanceTimer_Tick;
				Loaded += SlideShowScreen_Loaded;
				Unloaded += (sender, e) => AdvanceTimer.Stop();
			}
			else if (SlideProject.Items.Count > 0)
			{
				Position = TimeSpan.Zero;
			}
		}

		#region Player

		private void SlideShowScreen_Loaded(object sender, RoutedEventArgs e)
		{
			Loaded -= SlideShowScreen_Loaded;
			SoundListManager.Play();
			if (SlideProject.Items.Count > 0)
				PlaySlide(SlideProject.Items[0]);
		}

		private void AdvanceTimer_Tick(object sender, EventArgs e)
		{
			AdvanceTimer.Stop();
			SlideItem Next = Current.Item.NextSlideItem;
			if (Next == null && SlideProject.ProjectProperties.AutoRepeat)
				Next = SlideProject.Items[0];
			if (Next != null)
				PlaySlide(Next);
		}

		private void PlaySlide(SlideItem Item)
		{
			ShowSlide(Item);
			Current.Transition.StartTransition();
			Current.Motion.StartMotion();
			Current.ComponentTimeline.Resume(ParentElement);
			foreach (MediaElement Media in Current.MediaElements)
				Media.Play();

			if (Item.SlideProperties.AdvanceType == AdvanceType.Automatic)
			{
				AdvanceTimer.Interval = Item.SlideProperties.Duration;
				AdvanceTimer.Start();
				AdvanceTimerStart = DateTime.Now;
			}
		}

		/// <summary>
		/// Pauses everything that moves; the advance timer keeps the time it has left.
		/// </summary>
		public bool IsPaused
		{
			get { return isPaused; }
			set
			{
				if (isPaused == value)
					return;
				isPaused = value;

				if (isPaused)
				{
					AdvancePaused = AdvanceTimer.IsEnabled;
					if (AdvancePaused)
					{
						AdvanceTimer.Stop();
						TimeSpan Left = AdvanceTimer.Interval - (DateTime.Now - AdvanceTimerStart);
						AdvanceTimer.Interval = (Left > TimeSpan.Zero) ? Left : TimeSpan.Zero;
					}
					SoundListManager.Pause();
				}
				else
				{
					if (AdvancePaused)
					{
						AdvanceTimer.Start();
						AdvanceTimerStart = DateTime.Now;
					}
					SoundListManager.Play();
				}

				foreach (ShownSlide Slide in new ShownSlide[] { Previous, Current })
				{
					if (Slide == null)
						continue;
					if (isPaused)
					{
						Slide.Transition.PauseTransition();
						Slide.Motion.PauseMotion();
						Slide.ComponentTimeline.Pause(ParentElement);
						foreach (MediaElement Media in Slide.MediaElements)
							Media.Pause();
					}
					else
					{
						Slide.Transition.ResumeTransition();
						Slide.Motion.ResumeMotion();
						Slide.ComponentTimeline.Resume(ParentElement);
						foreach (MediaElement Media in Slide.MediaElements)
							Media.Play();
					}
				}
			}
		}

		#endregion

		#region Encoder

		/// <summary>
		/// The time in the show that is shown; past the end, the last slide at its end.
		/// </summary>
		public TimeSpan Position
		{
			get { return position; }
			set
			{
				SlideItem Item = SlideProject.PositionToSlide(value) ?? SlideProject.Items[SlideProject.Items.Count - 1];
				TimeSpan SlideTime = value - Item.CalcTransitionPosition();
				if (SlideTime > Item.SlideProperties.Duration)
					SlideTime = Item.SlideProperties.Duration;

				// Another slide, or back in time: the slide starts anew from the previous one as it
				// is at its end.
				if (Current == null || Current.Item != Item || SlideTime < CurrentSlideTime)
				{
					SlideItem Prev = Item.PrevSlideItem;
					if (Prev == null)
					{
						ReleaseAll();
					}
					else
					{
						if (Current == null || Current.Item != Prev)
							ShowSlide(Prev);
						SeekSlide(Current, Prev.SlideProperties.Duration);
					}
					ShowSlide(Item);
				}

				position = value;
				CurrentSlideTime = SlideTime;
				SeekSlide(Current, SlideTime);
			}
		}

		/// <summary>
		/// The index of the slide at Position.
		/// </summary>
		public int CurrentSlideIndex
		{
			get { return (Current == null) ? -1 : Current.Item.Index; }
		}

		/// <summary>
		/// Sets every storyboard of the slide to the time within it, so the values apply at once,
		/// and runs the dispatcher work that is pending, since no message loop runs here.
		/// </summary>
		private void SeekSlide(ShownSlide Slide, TimeSpan Time)
		{
			Slide.Transition.TransitionTimeline.SeekAlignedToLastTick(ParentElement, Time, TimeSeekOrigin.BeginTime);
			if (Slide.Motion.MotionTimeline != null)
				Slide.Motion.MotionTimeline.SeekAlignedToLastTick(ParentElement, Time, TimeSeekOrigin.BeginTime);
			Slide.ComponentTimeline.SeekAlignedToLastTick(ParentElement, Time, TimeSeekOrigin.BeginTime);
			foreach (IMediaPosition Media in Slide.MediaPositions)
				Media.CurrentPosition = (Time < Media.Duration) ? Time : Media.Duration;

			Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
		}

		#endregion

		#region Slides

		/// <summary>
		/// The shown slide becomes the old one and Item the new one, with its transition and
		/// motion begun paused.
		/// </summary>
		private void ShowSlide(SlideItem Item)
		{
			ShownSlide Old = Current;
			if (Old != null)
				EndTransition(Old);
			if (Previous != null)
				Release(Previous);
			Previous = Old;

			Current = CreateSlide(Item);
			Presenter.OldElement = (Old != null) ? Old.Visual : null;
			Presenter.NewElement = Current.Visual;
			// Pan is a share of the picture's size, so the picture is laid out before it moves.
			Current.Visual.Measure(DesignSize);
			Current.Visual.Arrange(new Rect(DesignSize));

			TransitionLib.Transition Transition = Current.Transition.Transition;
			Presenter.TopmostHost = (Transition != null && (Transition.IsNewContentTopmost || Transition.IsNewSlideTopmost())) ?
				TopmostHost.New : TopmostHost.Old;
			Presenter.ClipToBounds = (Transition != null) && Transition.ClipToBounds;

			Current.Transition.PrepareTransition();
			Current.Motion.PrepareMotion();
			Current.ComponentTimeline.Begin(ParentElement, true);
			Current.ComponentTimeline.Pause(ParentElement);
			// Begin and Pause take effect on the next tick: the encoder lets it run, so every
			// storyboard stands paused at 0 before it is seeked.
			if (WorkMode == WorkMode.Encoder)
				Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

			SlideItem Next = Item.NextSlideItem;
			if (ImagePrefetcher != null && Next != null && !string.IsNullOrEmpty(Next.ImageFilePath))
				ImagePrefetcher.PrefetchImage(Utils.FixPath(Next.ImageFilePath));
		}

		private ShownSlide CreateSlide(SlideItem Item)
		{
			SlideProperties Properties = Item.SlideProperties;
			ShownSlide Slide = new ShownSlide() { Item = Item, Idx = ++SlideCounter };

			Grid SlideGrid = new Grid()
			{
				Width = DesignSize.Width,
				Height = DesignSize.Height,
				Background = Properties.BackgroundProperties.FillBrush
			};
			Slide.Visual = SlideGrid;

			Border PictureBorder = new Border();
			SlideHelper.SetupSlideAdornments(Properties.PictureAdornmentProperties, PictureBorder);
			SlideGrid.Children.Add(PictureBorder);
			FrameworkElement Picture = CreatePicture(Item);
			PictureBorder.Child = new Grid() { ClipToBounds = true, Children = { Picture } };

			ScaleTransform Scale = new ScaleTransform();
			RotateTransform Rotate = new RotateTransform();
			TranslateTransform Translate = new TranslateTransform();
			Picture.RenderTransformOrigin = new Point(0.5, 0.5);
			Picture.RenderTransform = new TransformGroup() { Children = { Scale, Rotate, Translate } };
			Slide.Motion = new MotionAdapter(ParentElement, Slide.Idx, Properties.MotionEffectProperties, Properties.Duration);
			Slide.Motion.ConnectTo(Picture, Translate, Scale, Rotate);

			if (SlideProject.ProjectProperties.ShowCaptions)
			{
				FrameworkElement Caption = SlideHelper.CreateCaptionAsTextBlock(Item.Caption, Properties.CaptionProperties, ScreenPixelsPerInch);
				if (Caption != null)
					SlideGrid.Children.Add(Caption);
			}

			foreach (FrameworkElement Element in Item.ComponentList)
			{
				// A component shown before (AutoRepeat, a one-slide show) leaves its old visual.
				Panel OldParent = Element.Parent as Panel;
				if (OldParent != null)
					OldParent.Children.Remove(Element);
				SlideGrid.Children.Add(Element);

				Timeline Timeline = Element.Tag as Timeline;
				if (Timeline != null)
					Slide.ComponentTimeline.Children.Add(Timeline.Clone());
				if (Element is IMediaPosition)
					Slide.MediaPositions.Add((IMediaPosition)Element);
				MediaElement Media = Element as MediaElement;
				if (Media != null)
				{
					Media.LoadedBehavior = MediaState.Manual;
					Slide.MediaElements.Add(Media);
				}
			}

			Slide.Transition = new TransitionAdapter(ParentElement, Slide.Idx, Properties.TransitionEffectProperties,
				new Rect(DesignSize), Presenter, Presenter.OldHost, Presenter.NewHost);
			Slide.Transition.Completed += (Transition) => TransitionCompleted(Slide);
			return Slide;
		}

		/// <summary>
		/// The picture as its view mode shows it, or the loader's error text in its place.
		/// </summary>
		private FrameworkElement CreatePicture(SlideItem Item)
		{
			if (string.IsNullOrEmpty(Item.ImageFilePath))
				return new Grid();

			string ImageFilePath = Utils.FixPath(Item.ImageFilePath);
			ImageSource Source;
			if (ImagePrefetcher == null)
			{
				Source = new BitmapImage(new Uri(ImageFilePath, UriKind.RelativeOrAbsolute));
			}
			else
			{
				ImageData ImageData = ImagePrefetcher.GetImage(ImageFilePath);
				if (!string.IsNullOrEmpty(ImageData.ErrorMessage))
				{
					return new TextBlock()
					{
						Text = ImageData.ErrorMessage,
						Foreground = Brushes.White,
						TextWrapping = TextWrapping.Wrap,
						HorizontalAlignment = HorizontalAlignment.Center,
						VerticalAlignment = VerticalAlignment.Center
					};
				}
				Source = ImageData.BitmapSource;
			}

			if (Item.SlideProperties.PictureViewMode == PictureViewMode.Tile)
			{
				return new Rectangle()
				{
					Fill = new ImageBrush(Source)
					{
						Stretch = Stretch.None,
						TileMode = TileMode.Tile,
						ViewportUnits = BrushMappingMode.Absolute,
						Viewport = new Rect(0, 0, Source.Width, Source.Height)
					}
				};
			}
			return new Image()
			{
				Source = Source,
				Stretch = PictureStretchConverter.Convert(Item.SlideProperties.PictureViewMode, Stretch.Uniform)
			};
		}

		/// <summary>
		/// The old slide leaves once the new one is in.
		/// </summary>
		private void TransitionCompleted(ShownSlide Slide)
		{
			Slide.TransitionDone = true;
			if (Slide != Current)
				return;
			Presenter.OldElement = null;
			Presenter.TopmostHost = TopmostHost.New;
			if (Previous != null)
				Release(Previous);
		}

		/// <summary>
		/// Ends a transition that is still running; one that has not started yet is dropped with
		/// its slide.
		/// </summary>
		private void EndTransition(ShownSlide Slide)
		{
			TransitionLib.Transition Transition = Slide.Transition.Transition;
			if (!Slide.TransitionDone && (Transition == null || Transition.IsConnected()))
				Slide.Transition.StopTransition();
		}

		/// <summary>
		/// Stops what the slide runs and unregisters its adapters' names.
		/// </summary>
		private void Release(ShownSlide Slide)
		{
			if (Slide == Previous)
				Previous = null;
			if (Slide == Current)
				Current = null;

			Slide.Transition.TransitionTimeline.Remove(ParentElement);
			if (Slide.Motion.MotionTimeline != null)
				Slide.Motion.MotionTimeline.Remove(ParentElement);
			Slide.ComponentTimeline.Remove(ParentElement);
			foreach (MediaElement Media in Slide.MediaElements)
				Media.Stop();

			foreach (string Name in new string[] { typeof(TransitionAdapter).Name + Slide.Idx, typeof(MotionAdapter).Name + Slide.Idx })
			{
				if (ParentElement.FindName(Name) != null)
					ParentElement.UnregisterName(Name);
			}
		}

		/// <summary>
		/// Stops and releases every slide that is shown.
		/// </summary>
		internal void ReleaseAll()
		{
			if (Current != null)
				EndTransition(Current);
			foreach (ShownSlide Slide in new ShownSlide[] { Previous, Current })
			{
				if (Slide != null)
					Release(Slide);
			}
			Presenter.OldElement = null;
			Presenter.NewElement = null;
		}

		#endregion
	}
}
