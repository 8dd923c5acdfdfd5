/*
 * Plays a slide project in its own window. Init stores the project, design size, screen resolution
 * and image loader, then sizes and places the window from the project's form layout properties.
 * Window_Loaded builds a SlideShowScreen in Player mode from those stored values, so Init must run
 * first. Key presses close the window or toggle the screen's pause state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SlideShowProject;
using BraraVel;

namespace SlideProducer
{
	/// <summary>
	/// Interaction logic for SlideShowWindow.xaml
	/// </summary>
	public partial class SlideShowWindow : Window
	{
		SlideShowProject.SlideProject SlideProject;
		int ScreenPixelsPerInch;
		SlideShowScreen MainScreen;
		Size DesignSize;
        IImageLoader ImageLoader;

		public SlideShowWindow()
		{
			InitializeComponent();

			ShowInTaskbar = false;
		}

        public void Init(SlideProject ASlideProject, Size ADesignSize, 
                            int AScreenPixelsPerInch, IImageLoader  AImageLoader)
		{
			SlideProject	    = ASlideProject;
			DesignSize          = ADesignSize;
			ScreenPixelsPerInch = AScreenPixelsPerInch;
            ImageLoader         = AImageLoader;

			ProcessFormLayoutProperties();
		}

		private void Window_Loaded(System.Object sender, RoutedEventArgs e)
		{
			// The player always fits slides to the frame and uses color filter index 0; neither
			// value comes from the project.
			SlideShowUtils.FrameFillMode  FillMode       = SlideShowUtils.FrameFillMode.FitToFrame;
			int                 ColorFilterIndex = 0;

			MainScreen = new SlideShowScreen();
			MainScreen.Init(SlideShowUtils.WorkMode.Player, SlideProject, MainGrid, 
                    DesignSize, FillMode, ColorFilterIndex, ScreenPixelsPerInch, ImageLoader);
			MainGrid.Children.Add(MainScreen);
		}

		private void ProcessFormLayoutProperties()
		{
			FormLayoutProperties fp = SlideProject.ProjectProperties.FormLayoutProperties;

			// Fullscreen maximizes the window without a border and skips the sizing and centering
			// below.
			if (fp.LayoutMode == FormLayoutMode.Fullscreen)  {
				WindowState = System.Windows.WindowState.Maximized;
				WindowStyle = System.Windows.WindowStyle.None;

				return;
			}

			WindowState = System.Windows.WindowState.Normal;
			WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;

			// Ignore the task bar
			Size ScreenAreaSize;
			Rect Area = SystemParameters.WorkArea;
			ScreenAreaSize = new Size(Area.Width, Area.Height);

			// Displayed in percent of screen size

			if (fp.SizeUnit == SizeUnit.Percent)  {
				// For a 1920 × 1040 work area and a size of 50% by 50%, this gives a 960 × 520
				// window.
				this.Width  = ScreenAreaSize.Width * (fp.PercentSize.Width / 100);
				this.Height = ScreenAreaSize.Height * (fp.PercentSize.Height / 100);
			}
			// Displayed in screen pixels, designed with reference to a nominal 96 points
			// per inch.  Scale according to the actual points per inch of the system
			else  {
				// WPF sizes are in 1/96-inch units, so pixels are scaled by 96/ppi: an 800-pixel
				// width at 120 pixels per inch becomes 800 × 96 / 120 = 640.
				this.Width  = fp.PixelSize.Width * (96.0 / ScreenPixelsPerInch);
				this.Height = fp.PixelSize.Height * (96.0 / ScreenPixelsPerInch);
			}

			// Center the window on the screen
			this.Left = (ScreenAreaSize.Width - this.Width) / 2;
			this.Top  = (ScreenAreaSize.Height - this.Height) / 2;
		}

		private void Window_KeyDown(System.Object sender, KeyEventArgs e)
		{
			switch (e.Key)  {
				case Key.Escape:
					Close();
					break;

				case Key.P:
					// Only Ctrl alone with P toggles pause, because the comparison is exact, so
					// Ctrl+Shift+P does nothing; the Pause key below toggles whatever modifiers
					// are held.
					if (Keyboard.Modifiers == ModifierKeys.Control)  {
						MainScreen.IsPaused = !MainScreen.IsPaused;
					}
					break;

				case Key.Pause:
					MainScreen.IsPaused = !MainScreen.IsPaused;
					break;
			}
		}
	}
}
