/*
 * Loads a slide project from a fixed file in player mode and hands it to the MainScreen control,
 * with a design area derived from a 1600 by 1200 pixel frame at an assumed screen density.
 */
namespace SlideProducer
{
    using System.Windows;
    using System.Windows.Controls;
    using SlideProducer.Properties;
    using SlideShowProject;
    using SlideShowUtils;

    /// <summary>
    /// Interaction logic for TestWindow.xaml
    /// </summary>
    public partial class TestWindow : Window
    {
        private const string TestProjectFilePath =
            @"c:\Documents and Settings\Raltano\My Documents\My SlideShows\Projects\a.ssx";


        /// <summary>
        /// Assumed screen density in pixels per inch, used both to scale DesignSize and as a value
        /// passed to MainScreen.Init.
        /// </summary>
        private int ScreenPixelsPerInch = 120;


        private SlideProject SlideProject;
        private Size DesignSize;


        public TestWindow()
        {
            InitializeComponent();

            SlideProject = ProjectReader.CreateProjectFromFile(TestProjectFilePath, WorkMode.Player);

            // WPF units are 1/96 inch, so each pixel count is scaled by 96/120 = 0.8: 1600 becomes
            // 1280 and 1200 becomes 960 device-independent units.
            DesignSize = new Size(1600 * (96.0 / ScreenPixelsPerInch), 1200 * (96.0 / ScreenPixelsPerInch));
            MainScreen.Init(WorkMode.Player, SlideProject, this, DesignSize, FrameFillMode.FitToFrame,
                0, ScreenPixelsPerInch, null);

            // A NaN width and height make WPF size MainScreen automatically from its layout
            // container.
            MainScreen.Width = double.NaN;
            MainScreen.Height = double.NaN;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
