/*
 * Hides the old slide through an opacity mask made of BlindsCount strips laid along a linear
 * gradient across the transition rectangle. Each strip has four stops: transparent, transparent,
 * white, white. ProgressChanged slides the two middle stops from the strip's start to its end, so
 * the transparent part grows, led by a GradientSize-wide soft edge. CreateOpacityMask must run
 * before ProgressChanged, because it fills ElementList with the stops that ProgressChanged moves.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;

namespace TransitionLib
{
  public class BlindsTransition : Transition
  {
    public const BlindsDirection DefaultDirection = BlindsDirection.Vert;
    public const int DefaultBlindsCount = 7;
    public const double DefaultGradientSize = 0.03;

    /// <summary>
    /// This is a struct, but its fields reference GradientStop objects that are also in the brush,
    /// so setting an Offset through an ElementList copy changes the mask.
    /// </summary>
    private struct ElementStops
    {
      public GradientStop S0;
      public GradientStop S1;
      public GradientStop S2;
      public GradientStop S3;
    }

    private List<ElementStops> ElementList;

    public BlindsTransition(Duration ADuration, Rect ATransitionRect) : 
      base(ADuration, ATransitionRect)
    {
      Direction = DefaultDirection;
      BlindsCount = DefaultBlindsCount;
      GradientSize = DefaultGradientSize;
      ElementList = new List<ElementStops>(BlindsCount);
    }

    public override void OnTransitionStart()
    {
      if (HasOldContent)
        OldSlideHost.OpacityMask = CreateOpacityMask();
      ProgressChanged();
    }

    public override void OnTransitionEnd()
    {
      OldSlideHost.OpacityMask = null;
      ElementList.Clear();
    }

    private double Range(double d, double MinValue, double MaxValue)
    {
      return Math.Min(Math.Max(d, MinValue), MaxValue);
    }

    protected override void ProgressChanged()
    {
      if (IsConnected() && OldSlideHost.OpacityMask != null)
      {
        double EachStepLength = 1.0/BlindsCount;
        for (int i = 0; i < BlindsCount; i++)
        {
          double StopBegin = EachStepLength*i;
          double StopEnd = StopBegin + EachStepLength;
          // GradientSize is added to the travel so the trailing stop also reaches StopEnd at
          // Progress 1. Example with 7 strips and 0.03: the step is about 0.1429, and at Progress
          // 0.5 strip 0 gets Stop 0.0864 and Stop0 0.0564, so it is transparent up to 0.056, fades
          // until 0.086 and is white after that. At Progress 0 both stops clamp to the strip
          // start.
          double Stop = Progress*(EachStepLength + GradientSize) + EachStepLength*i;
          double Stop0 = Stop - GradientSize;
          Stop0 = Range(Stop0, StopBegin, StopEnd);
          Stop = Range(Stop, StopBegin, StopEnd);
          ElementList[i].S1.Offset = Stop0;
          ElementList[i].S2.Offset = Stop;
        }
      }
    }

    protected LinearGradientBrush CreateBrush()
    {
      LinearGradientBrush Brush = new LinearGradientBrush();
      ElementList.Clear();
      double EachStepLength = 1.0/BlindsCount;
      for (int i = 0; i < BlindsCount; i++)
      {
        double Stop0 = EachStepLength*i;
        ElementStops E;
        E.S0 = new GradientStop(Colors.Transparent, Stop0);
        E.S1 = new GradientStop(Colors.Transparent, Stop0);
        E.S2 = new GradientStop(Colors.White, Stop0);
        E.S3 = new GradientStop(Colors.White, Stop0 + EachStepLength);
        ElementList.Add(E);
        Brush.GradientStops.Add(E.S0);
        Brush.GradientStops.Add(E.S1);
        Brush.GradientStops.Add(E.S2);
        Brush.GradientStops.Add(E.S3);
      }
      return Brush;
    }

    protected Brush CreateOpacityMask()
    {
      LinearGradientBrush Brush = CreateBrush();
      return SetupBrush(Brush);
    }

    protected LinearGradientBrush SetupBrush(LinearGradientBrush Brush)
    {
      // Absolute mapping spreads offsets 0 to 1 along the rectangle's width for Horz, or along its
      // height otherwise.
      Brush.MappingMode = BrushMappingMode.Absolute;
      Brush.StartPoint = TransitionRect.TopLeft;
      if (Direction == BlindsDirection.Horz)
        Brush.EndPoint = TransitionRect.TopRight;
      else
        Brush.EndPoint = TransitionRect.BottomLeft;
      return Brush;
    }

    public BlindsDirection Direction { get; set; }
    public double GradientSize { get; set; }
    public int BlindsCount { get; set; }
  }
}
