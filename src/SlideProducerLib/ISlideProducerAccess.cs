/*
 * COM interface through which the slide producer is driven. Init and ShowPlayer share the loader,
 * design size, pixel density and project string; only Init also takes a frame-grabber factory,
 * output frame size, fill mode, background colour and safe-zone percent.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using BraraVel;
using SlideShowUtils;

namespace SlideProducerLib
{
  /// <summary>
  /// With an IUnknown-only layout, callers bind by slot, so the declaration order of members fixes
  /// the vtable; reordering or inserting breaks existing callers.
  /// </summary>
  [Guid("881385CF-AEF0-42da-8215-E986A24C6F4F")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISlideProducerAccess
  {
    void Init
    (
      UInt32 ParentWnd,
      IImageLoader ImageLoader,
      IVideoFrameGrabberFactory VideoFrameGrabberFactory,
      Int32 DesignWidth,
      Int32 DesignHeight,
      Int32 FrameWidth,
      Int32 FrameHeight,
      FrameFillMode FrameFillMode,
      UInt32 FrameBkColor,
      Int32 SafeZonePercent,
      Int32 ScreenPixelsPerInch,
      string SlideProjectStr
    );

    void Done();
    Int64 GetCurrentPositionTicks();
    void SetCurrentPositionTicks(Int64 Value);
    Int32 GetCurrentSlideIndex();
    /// <summary>
    /// BufferSize and Stride describe the caller-supplied memory at BitmapBuffer.
    /// </summary>
    void CopyFrameToBuffer(IntPtr BitmapBuffer, Int32 BufferSize, Int32 Stride);

    void ShowPlayer(
      UInt32 ParentWnd,
      IImageLoader ImageLoader,
      Int32 DesignWidth,
      Int32 DesignHeight,
      Int32 ScreenPixelsPerInch,
      string SlideProjectStr
    );
  }
}
