using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AnControls;
using BraraVel;
using SlideProducer;
using SlideShowProject;
using SlideShowUtils;

namespace SlideProducerLib
{
  /// <summary>
  /// The class the host creates over COM (through SlideProducer.comhost.dll): it plays a show in a
  /// window, or renders it frame by frame into the host's buffer.
  /// </summary>
  [ComVisible(true)]
  [Guid("2E8B7C41-6F0A-4D93-B5C2-8A1E4F7D3C60")]
  [ClassInterface(ClassInterfaceType.None)]
  public class SlideProducerAccess : ISlideProducerAccess
  {
    private SlideShowScreen Screen;
    private Grid Frame;
    private HwndSource FrameSource;
    private Int32 FrameWidth;
    private Int32 FrameHeight;

    /// <summary>
    /// No WPF Application runs in a COM host; its class constructor registers the pack: URIs that
    /// the windows, the shader and the masks are loaded by.
    /// </summary>
    static SlideProducerAccess()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Application).TypeHandle);
    }

    public void Init
    (
      UInt32 ParentWnd,
      IImageLoader ImageLoader,
      IVideoFrameGrabberFactory VideoFrameGrabberFactory,
      Int32 DesignWidth,
      Int32 DesignHeight,
      Int32 AFrameWidth,
      Int32 AFrameHeight,
      FrameFillMode FrameFillMode,
      UInt32 FrameBkColor,
      Int32 SafeZonePercent,
      Int32 ScreenPixelsPerInch,
      string SlideProjectStr
    )
    {
      // The reader builds the VideoBoxes, which open their videos through the factory.
      VideoBox.VideoFrameGrabberFactory = VideoFrameGrabberFactory;
      SlideProject Project = ProjectReader.CreateProjectFromString(SlideProjectStr, WorkMode.Encoder);

      FrameWidth = AFrameWidth;
      FrameHeight = AFrameHeight;
      Frame = new Grid()
      {
        Width = FrameWidth,
        Height = FrameHeight,
        Background = new SolidColorBrush(ColorUtils.Uint32ToWPFColor(FrameBkColor))
      };
      // Half of the safe zone on each side.
      double HorzZone = FrameWidth * SafeZonePercent / 200.0;
      double VertZone = FrameHeight * SafeZonePercent / 200.0;
      Screen = new SlideShowScreen() { Margin = new Thickness(HorzZone, VertZone, HorzZone, VertZone) };
      Frame.Children.Add(Screen);
      Screen.Init(WorkMode.Encoder, Project, Frame, DesignSize(DesignWidth, DesignHeight, ScreenPixelsPerInch),
        FrameFillMode, 0, ScreenPixelsPerInch, ImageLoader);

      if (ParentWnd != 0)
      {
        const int WS_CHILD = 0x40000000, WS_VISIBLE = 0x10000000;
        HwndSourceParameters Parameters = new HwndSourceParameters("SlideProducerFrame", FrameWidth, FrameHeight)
        {
          ParentWindow = new IntPtr(ParentWnd),
          WindowStyle = WS_CHILD | WS_VISIBLE
        };
        FrameSource = new HwndSource(Parameters) { RootVisual = Frame };
      }
    }

    public void Done()
    {
      Screen.ReleaseAll();
      if (FrameSource != null)
        FrameSource.Dispose();
      FrameSource = null;
      Screen = null;
      Frame = null;
      VideoBox.VideoFrameGrabberFactory = null;
    }

    public Int64 GetCurrentPositionTicks()
    {
      return Screen.Position.Ticks;
    }

    public void SetCurrentPositionTicks(Int64 Value)
    {
      Screen.Position = TimeSpan.FromTicks(Value);
    }

    public Int32 GetCurrentSlideIndex()
    {
      return Screen.CurrentSlideIndex;
    }

    /// <summary>
    /// Renders the frame at 96 dpi in Pbgra32, the format of the loader's pictures.
    /// </summary>
    public void CopyFrameToBuffer(IntPtr BitmapBuffer, Int32 BufferSize, Int32 Stride)
    {
      Size FrameSize = new Size(FrameWidth, FrameHeight);
      Frame.Measure(FrameSize);
      Frame.Arrange(new Rect(FrameSize));
      Frame.UpdateLayout();

      RenderTargetBitmap Bitmap = new RenderTargetBitmap(FrameWidth, FrameHeight, 96, 96, PixelFormats.Pbgra32);
      Bitmap.Render(Frame);
      Bitmap.CopyPixels(new Int32Rect(0, 0, FrameWidth, FrameHeight), BitmapBuffer, BufferSize, Stride);
    }

    /// <summary>
    /// Shown modally until Esc closes it.
    /// </summary>
    public void ShowPlayer(
      UInt32 ParentWnd,
      IImageLoader ImageLoader,
      Int32 DesignWidth,
      Int32 DesignHeight,
      Int32 ScreenPixelsPerInch,
      string SlideProjectStr
    )
    {
      SlideProject Project = ProjectReader.CreateProjectFromString(SlideProjectStr, WorkMode.Player);
      SlideShowWindow Window = new SlideShowWindow();
      Window.Init(Project, DesignSize(DesignWidth, DesignHeight, ScreenPixelsPerInch), ScreenPixelsPerInch, ImageLoader);
      if (ParentWnd != 0)
        new WindowInteropHelper(Window).Owner = new IntPtr(ParentWnd);
      Window.ShowDialog();
    }

    /// <summary>
    /// The design size in pixels as device-independent units.
    /// </summary>
    private static Size DesignSize(Int32 DesignWidth, Int32 DesignHeight, Int32 ScreenPixelsPerInch)
    {
      return new Size(DesignWidth * (96.0 / ScreenPixelsPerInch), DesignHeight * (96.0 / ScreenPixelsPerInch));
    }
  }
}
