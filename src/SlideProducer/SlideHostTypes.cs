/*
 * Declares an internal contract for slide hosts and an enum naming which of two hosts, new or old,
 * is topmost.
 */
using System;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using TransitionLib;
using SlideShowUtils;
using BraraVel;

namespace SlideProducer
{
  internal interface ISlideHost
  {
    /// <summary>
    /// Reports whether the host currently holds content.
    /// </summary>
    Boolean HasContent();
  }

  public enum TopmostHost
  {
    New,
    Old
  }
}
