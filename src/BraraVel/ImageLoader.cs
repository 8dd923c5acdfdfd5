using System;
using System.Runtime.InteropServices;

namespace BraraVel
{
  /// <summary>
  /// Implemented by the host: decodes a picture file into a Pbgra32 buffer. A non-empty
  /// ErrorMessage means the picture could not be loaded.
  /// </summary>
  [Guid("5F1B3C2A-7D4E-4A8B-9C61-2E7F0A9D4B13"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IImageLoader
  {
    IImageBuffer LoadImage(string ImageFilePath, out string ErrorMessage);
  }

  /// <summary>
  /// Implemented by the host: a decoded picture or video frame that keeps its pixels alive.
  /// </summary>
  [Guid("A2C4E6F8-1B3D-4F5A-8C7E-9D0B2A4C6E81"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IImageBuffer
  {
    BitmapData GetBitmapData();
  }

  /// <summary>
  /// Pbgra32 pixels; Stride is the byte length of one row.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct BitmapData
  {
    public Int32 Width;
    public Int32 Height;
    public Int32 Stride;
    public IntPtr Bits;
  }
}
