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
  /// A result holds either a bitmap or an error text.
  /// </summary>
  public struct ImageData
  {
    public BitmapSource BitmapSource;
    public string ErrorMessage;
  }
}
