/*
 * Enumerations and a delegate type describing slide-show settings: advance mode, full-screen
 * commands, sizing units, picture view, motion and transition choices, window border and layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Dynamic;
using TransitionLib;
using SlideShowUtils;
using BraraVel;

namespace SlideShowProject
{
  public enum AdvanceType
  {
    Automatic,
    Manual
  }

  /// <summary>
  /// Each member is a distinct power of two, so commands combine with bitwise OR; fcNext | fcPrev
  /// gives 3, and fcNone (0) means no command.
  /// </summary>
  [Flags]
  public enum FullScreenCommands
  {
    fcNone = 0,
    fcNext = 1,
    fcPrev = 2,
    fcFirstSlide = 4,
    fcLastSlide = 8,
    fcPause = 16,
    fcGoto = 32,
    /// <summary>
    /// fcCopy takes the highest bit, 65536, above fcClose; its value, not its place in the list,
    /// identifies it.
    /// </summary>
    fcCopy = 65536,
    fcSave = 64,
    fcPrint = 128,
    fcRotate = 256,
    fcFitImage = 512,
    fcStretchImage = 1024,
    fcShowInfo = 2048,
    fcShowCaptions = 4096,
    fcMute = 8192,
    fcVolume = 16384,
    fcClose = 32768
  }

  public enum SizeUnit
  {
    Pixel,
    Percent
  }

  public enum PictureViewMode
  {
    Fit,
    Stretch,
    CropToFill,
    Tile
  }

  public enum MotionEffectDurationType
  {
    Default,
    Custom
  }

  public enum MotionEffectType
  {
    None,
    Custom,
    List,
    RandomRange
  }

  public enum TransitionEffectType
  {
    None,
    Custom,
    Random
  }

  public enum WindowBorderStyle
  {
    Dialog,
    None
  }

  public enum FormLayoutMode
  {
    Fullscreen,
    Windowed
  }

  /// <summary>
  /// Produces a Transition for a given duration and rectangle.
  /// </summary>
  public delegate Transition TransitionCreator(Duration ADuration, Rect ATransitionRect);
}
