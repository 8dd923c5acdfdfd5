/*
 * Displays frames of a video file in an image element: a grabber made by the static factory
 * supplies frames, and each frame is copied into a writable bitmap shown by MainImage. Setting
 * CurrentPosition seeks the grabber and then redraws, so the shown frame follows the position.
 * Positions and durations pass between the grabber and callers as tick counts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using BraraVel;

namespace AnControls
{
    public partial class VideoBox : UserControl, BraraVel.IMediaPosition
    {
        /// <summary>
        /// Must be assigned before the path constructor runs, because that constructor uses it to
        /// create the grabber.
        /// </summary>
        public static IVideoFrameGrabberFactory VideoFrameGrabberFactory;

        IVideoFrameGrabber VideoFrameGrabber;
        WriteableBitmap WriteableBitmap;

        public VideoBox()
        {
            InitializeComponent();
        }

        public VideoBox(string VideoFilePath)
        {
            InitializeComponent();

            VideoFrameGrabber = VideoFrameGrabberFactory.CreateVideoFrameGrabber(VideoFilePath);

            var Width = VideoFrameGrabber.GetFrameWidth();
            var Height = VideoFrameGrabber.GetFrameHeight();
            // The bitmap is sized once from the grabber's frame size, and every later frame is
            // copied into this same bitmap.
            WriteableBitmap = new WriteableBitmap(
                Width, Height,
                96.0, 96.0, PixelFormats.Pbgra32, null);
            MainImage.Source = WriteableBitmap;

            // Seeking through the setter also draws the first frame.
            CurrentPosition = new TimeSpan(0);
        }

        void ProcessCurrentFrame()
        {
            var ImageBuffer = VideoFrameGrabber.GetCurrentFrame();
            var BitmapData = ImageBuffer.GetBitmapData();
            var Int32Rect = new Int32Rect(0, 0, WriteableBitmap.PixelWidth, WriteableBitmap.PixelHeight);
            WriteableBitmap.WritePixels(
                Int32Rect,
                BitmapData.Bits,
                BitmapData.Height * BitmapData.Stride,
                BitmapData.Stride);
        }

        public TimeSpan CurrentPosition
        {
            get
            {
                return TimeSpan.FromTicks(VideoFrameGrabber.GetCurrentPosition());
            }

            set
            {
                VideoFrameGrabber.SetCurrentPosition(value.Ticks);
                ProcessCurrentFrame();
            }
        }

        public TimeSpan Duration
        {
            get
            {
                return TimeSpan.FromTicks(VideoFrameGrabber.GetDuration());
            }
        }
    }
}
