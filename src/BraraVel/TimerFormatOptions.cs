/*
 * Flag options for timer text formatting, combinable with bitwise OR.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;

namespace BraraVel
{
  [Flags]
  public enum TimerFormatOptions
  {
    None = 0,
    RemoveEmptyMinutes = 1,
    UseSecondHundredths = 2
  }
}
