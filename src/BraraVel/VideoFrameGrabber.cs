using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace BraraVel
{
  /// <summary>
  /// Member order is the COM vtable order, so new methods belong only at the end.
  /// </summary>
  [Guid("3AC20721-BC36-48AD-821A-04D146A43DE4"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IVideoFrameGrabber
  {
    Int32 GetFrameWidth();
    Int32 GetFrameHeight();
    Int64 GetDuration();
    Int64 GetCurrentPosition();
    /// <summary>
    /// Takes the same units as GetDuration and GetCurrentPosition.
    /// </summary>
    void SetCurrentPosition(Int64 Value);
    IImageBuffer GetCurrentFrame();
  }

  /// <summary>
  /// Implemented by the host: opens a video file for frame-by-frame reading.
  /// </summary>
  [Guid("6D8E0F21-4A3B-4C5D-9E7F-1A2B3C4D5E6F"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IVideoFrameGrabberFactory
  {
    IVideoFrameGrabber CreateVideoFrameGrabber(string VideoFilePath);
  }

  /// <summary>
  /// A component whose shown frame follows a position that is set from outside.
  /// </summary>
  public interface IMediaPosition
  {
    TimeSpan CurrentPosition { get; set; }
    TimeSpan Duration { get; }
  }

  /// <summary>
  /// A result holds either a bitmap or an error text.
  /// </summary>
  public struct ImageData
  {
    public BitmapSource BitmapSource;
    public string ErrorMessage;
  }
}
