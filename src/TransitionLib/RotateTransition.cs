/*
 * Hides the old slide through a clock-wipe opacity mask: a white rectangle is combined by the
 * even-odd rule with wedge polygons drawn from the rectangle's center, so wherever a wedge covers
 * the rectangle the mask is empty. Angles are in degrees, measured clockwise from straight up.
 * Each wedge figure starts at the center, runs to its start edge point, collects rectangle corners
 * as the sweep passes them, and ends in a segment whose point ProgressChanged moves to the edge
 * point at the current angle. CreateOpacityMask must run before ProgressChanged, because it builds
 * CornerAngles, ClockFigures and WorkRect.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BraraVel;
using System.Collections.Generic;
using System.Linq;

namespace TransitionLib
{
  public class RotateTransition : MaskTransition
  {
    public const RotateKind DefaultKind = RotateKind.Clock;
    public const RotateDirection DefaultDirection = RotateDirection.Clockwise;
    public const double DefaultGradientSize = 0.06;

    private Rect WorkRect;
    private PathFigureCollection PathFigureCollection;

    /// <summary>
    /// Represents one sweeping wedge: its figure, the angle range that Progress interpolates from
    /// StartAngle to EndAngle, and the corners still to be passed, in sweep order.
    /// </summary>
    private class ClockFigureData
    {
      public PathFigure Figure { get; set; }
      public double StartAngle { get; set; }
      public double EndAngle { get; set; }
      public List<Corner> Corners { get; set; }

      public void SwapAngles()
      {
        double Swap = StartAngle;
        StartAngle = EndAngle;
        EndAngle = Swap;
      }
    }
    private List<ClockFigureData> ClockFigures;
    private Dictionary<Corner, double> CornerAngles;

    public RotateTransition(Duration ADuration, Rect ATransitionRect) :
      base(ADuration, ATransitionRect)
    {
      Kind = DefaultKind;
      Direction = DefaultDirection;
      GradientSize = DefaultGradientSize;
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
    }

    private double TanD(double AngleInDegrees)
    {
      return Math.Tan(AngleInDegrees*Math.PI/180.0);
    }

    private Point GetRectCornerPoint(Rect R, Corner Corner)
    {
      Point Point = new Point();
      switch (Corner)
      {
        case Corner.LeftTop: Point = R.TopLeft; break;
        case Corner.RightTop: Point = R.TopRight; break;
        case Corner.RightBottom: Point = R.BottomRight; break;
        case Corner.LeftBottom: Point = R.BottomLeft; break;
      }
      return Point;
    }

    /// <summary>
    /// Inserts before the final segment, which stays the moving edge point, so corners pile up in
    /// the order they are passed.
    /// </summary>
    private void AddNewLineSegment(PathFigure ClockFigure, Point P)
    {
      ClockFigure.Segments.Insert(ClockFigure.Segments.Count - 1,
        new LineSegment(P, isStroked: true));
    }

    private void CheckCorners(PathFigure ClockFigure, List<Corner> Corners, double CurrentAngle)
    {
      // IEnumerable - "Collection was modified" - прямой проход по списку.
      // Строим копию списка - его можно модифицировать.
      List<Corner> Corners2 = new List<Corner>(Corners);
      foreach (Corner Corner in Corners2)
      {
        // A clockwise sweep passes a corner once the angle reaches it, and a counterclockwise
        // sweep once the angle drops below it. A passed corner is removed, so it is inserted only
        // once per mask.
        bool flag = Direction == RotateDirection.Clockwise &&
          CurrentAngle >= CornerAngles[Corner];
        flag = flag ||  Direction == RotateDirection.CounterClockwise &&
          CurrentAngle < CornerAngles[Corner];
        if (flag)
        {
          AddNewLineSegment(ClockFigure, GetRectCornerPoint(WorkRect, Corner));
          Corners.Remove(Corner);
        }
      }
    }

    /// <summary>
    /// Finds where the ray at Angle leaves WorkRect, choosing the edge by the sector between corner
    /// angles. Example for 800 by 600: at 45 degrees the point is on the top edge, 300 right of
    /// center; at 60 degrees it is on the right edge, tan 30 times 400, about 231 above center.
    /// Angles outside every sector, such as exactly 360, give the top center.
    /// </summary>
    private Point CalcLastPoint(double Angle)
    {
      Point RectCenter = Center(WorkRect);
      Point LastPoint;
      if (Angle >= 0.0 && Angle < CornerAngles[Corner.RightTop])
      {
        LastPoint = new Point(RectCenter.X + TanD(Angle) * (WorkRect.Height / 2.0), WorkRect.Top);
      }
      else if (Angle >= CornerAngles[Corner.RightTop] && Angle < 90.0)
      {
        LastPoint = new Point(WorkRect.Right, RectCenter.Y - TanD(90.0 - Angle) * WorkRect.Width/2.0);
      }
      else if (Angle >= 90.0 && Angle < CornerAngles[Corner.RightBottom])
      {
        LastPoint = new Point(WorkRect.Right, RectCenter.Y + TanD(Angle - 90.0) * WorkRect.Width/2.0);
      }
      else if (Angle >= CornerAngles[Corner.RightBottom] && Angle < 180.0)
      {
        LastPoint = new Point(RectCenter.X + TanD(180.0 - Angle) * (WorkRect.Height / 2.0), WorkRect.Bottom);
      }
      else if (Angle >= 180.0 && Angle < CornerAngles[Corner.LeftBottom])
      {
        LastPoint = new Point(RectCenter.X - TanD(Angle - 180.0) * (WorkRect.Height / 2.0), WorkRect.Bottom);
      }
      else if (Angle >= CornerAngles[Corner.LeftBottom] && Angle < 270.0)
      {
        LastPoint = new Point(WorkRect.Left, RectCenter.Y + TanD(270.0 - Angle) * WorkRect.Width/2.0);
      }
      else if (Angle >= 270.0 && Angle < CornerAngles[Corner.LeftTop])
      {
        LastPoint = new Point(WorkRect.Left, RectCenter.Y - TanD(Angle - 270.0) * WorkRect.Width/2.0);
      }
      else if (Angle >= CornerAngles[Corner.LeftTop] && Angle < 360.0)
      {
        LastPoint = new Point(RectCenter.X - TanD(360.0 - Angle) * (WorkRect.Height / 2.0), WorkRect.Top);
      }
      else
      {
        LastPoint = new Point(RectCenter.X, WorkRect.Top);
      }
      return LastPoint;
    }

    private void SetFigureLastPoint(PathFigure ClockFigure, Point LastPoint)
    {
      // Relies on the last segment being the LineSegment that CreateClockFigure added as the
      // moving end.
      LineSegment LineSegment = ClockFigure.Segments.Last() as LineSegment;
      LineSegment.Point = LastPoint;
    }

    protected override void ProgressChanged()
    {
      if (IsConnected() && OldSlideHost.OpacityMask != null)
        foreach (ClockFigureData Data in ClockFigures)
        {
          // Example: a Clock figure swapped for counterclockwise runs from 360 to 0, so Progress
          // 0.25 gives 270 degrees.
          double Angle = Data.StartAngle +
            Progress*(Data.EndAngle - Data.StartAngle);
          CheckCorners(Data.Figure, Data.Corners, Angle);
          Point LastPoint = CalcLastPoint(Angle);
          SetFigureLastPoint(Data.Figure, LastPoint);
        }
    }

    public static Point Center(Rect R)
    {
      return new Point(R.Left + R.Width / 2.0, R.Top + R.Height / 2.0);
    }

    /// <summary>
    /// Collects corners whose angles lie in the half-open range from the smaller to the larger
    /// angle, reversed when the range was given backwards, so a counterclockwise figure meets its
    /// corners in order. Example: 360 to 180 checks the range 180 to 360, which takes in LeftBottom
    /// and LeftTop.
    /// </summary>
    private List<Corner> GetCorners(double StartAngle, double EndAngle)
    {
      List<Corner> Corners = new List<Corner>();
      bool Swapped = StartAngle > EndAngle;
      if (Swapped)
        Utils.Swap(ref StartAngle, ref EndAngle);
      foreach (var Corner in CornerAngles)
        if (CornerAngles[Corner.Key] >= StartAngle &&
            CornerAngles[Corner.Key] < EndAngle)
          Corners.Add(Corner.Key);
      if (Swapped)
        Corners.Reverse();
      return Corners;
    }

    /// <summary>
    /// Both segments start at NextPoint: the first is the fixed edge from the start point, and the
    /// second is the moving end point that corners are inserted before.
    /// </summary>
    private PathFigure CreateClockFigure(Point StartPoint, Point NextPoint)
    {
      PathFigure ClockFigure = new PathFigure();
      ClockFigure.StartPoint = StartPoint;
      PathSegmentCollection PathSegmentCollection = new PathSegmentCollection();
      PathSegmentCollection.Add(new LineSegment(NextPoint, isStroked: true));
      PathSegmentCollection.Add(new LineSegment(NextPoint, isStroked: true));
      ClockFigure.Segments = PathSegmentCollection;
      return ClockFigure;
    }

    private void CreateClockFigures(Rect R)
    {
      Point Center = RotateTransition.Center(R);
      ClockFigures = new List<ClockFigureData>();
      if (Kind == RotateKind.Clock)
      {
        ClockFigures.Add(new ClockFigureData()
        {
          Figure = CreateClockFigure(Center, new Point(Center.X, R.Top)),
          StartAngle = 0.0,
          EndAngle = 360.0
        });
        if (Direction == RotateDirection.CounterClockwise)
          ClockFigures[0].SwapAngles();
      }
      else
      {
        // Any other Kind uses two wedges that each sweep 180 degrees at the same time, one from
        // the top center and one from the bottom center, so together they cover the whole turn at
        // Progress 1.
        if (Direction == RotateDirection.Clockwise)
        {
          ClockFigures.Add(new ClockFigureData()
          {
            Figure = CreateClockFigure(Center, new Point(Center.X, R.Top)),
            StartAngle = 0.0,
            EndAngle = 180.0
          });
          ClockFigures.Add(new ClockFigureData()
          {
            Figure = CreateClockFigure(Center, new Point(Center.X, R.Bottom)),
            StartAngle = 180.0,
            EndAngle = 360.0
          });
        }
        else
        {
          ClockFigures.Add(new ClockFigureData()
          {
            Figure = CreateClockFigure(Center, new Point(Center.X, R.Top)),
            StartAngle = 360.0,
            EndAngle = 180.0
          });
          ClockFigures.Add(new ClockFigureData()
          {
            Figure = CreateClockFigure(Center, new Point(Center.X, R.Bottom)),
            StartAngle = 180.0,
            EndAngle = 0.0
          });
        }
      }

      PathFigureCollection = new PathFigureCollection();
      foreach (ClockFigureData Data in ClockFigures)
      {
        // Corner lists are built here and consumed by CheckCorners, so they are full again only
        // after a fresh CreateOpacityMask.
        Data.Corners = GetCorners(Data.StartAngle, Data.EndAngle);
        PathFigureCollection.Add(Data.Figure);
      }
    }

    protected Brush CreateOpacityMask()
    {
      Size Size = TransitionRect.Size;
      // The working rectangle has TransitionRect's size but sits at the origin.
      Rect R = new Rect(Size);
      // Формулу tg получить можно, рассматривая проекцию половины прямоугольника,
      // выходящую из его центра, на плоскость, перпендикулярную направлению взгляда.
      double a = Math.Atan(R.Width/2.0/(R.Height/2.0))*180.0/Math.PI;
      CornerAngles = new Dictionary<Corner, double>() 
      {
        { Corner.RightTop, a },
        { Corner.RightBottom, 180.0 - a },
        { Corner.LeftBottom, 180.0 + a }, 
        { Corner.LeftTop, 360.0 - a }
      };

      GeometryDrawing Drawing = new GeometryDrawing();
      GeometryGroup Group = new GeometryGroup();
      CreateClockFigures(R);
      // EvenOdd leaves unfilled the parts covered by both the rectangle and a wedge, so the swept
      // area is transparent in the mask.
      Group.FillRule = FillRule.EvenOdd;
      Group.Children.Add(new RectangleGeometry(R));
      Group.Children.Add(new PathGeometry(PathFigureCollection));
      WorkRect = R;
      Drawing.Brush = Brushes.White;
      Drawing.Geometry = Group;
      DrawingBrush Brush = new DrawingBrush(Drawing);
      return SetupDrawingBrush(Brush);
    }

    public RotateKind Kind { get; set; }
    public RotateDirection Direction { get; set; }
    public double GradientSize { get; set; }
  }
}
