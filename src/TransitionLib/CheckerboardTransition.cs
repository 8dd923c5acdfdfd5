/*
 * Hides the old slide through a tiled opacity mask of white rectangles arranged as a checkerboard.
 * One tile is a 2 by 2 unit drawing, repeated 5 times across and 4 times down the transition
 * rectangle. R1 covers the tile's top row (Horz) or left column, R2 and R3 cover the other two
 * cells, and ProgressChanged shrinks geometries G1 to G3 from one side. Diagonal cells clear in
 * the first half of the progress and the other two cells clear in the second half.
 * CreateDrawingBrush must run first, since it sets the rectangles, the geometries and the factor K
 * that ProgressChanged reads.
 */
using System.Windows;
using System.Windows.Media;

namespace TransitionLib
{
  public class CheckerboardTransition : MaskTransition
  {
    private const int HorzCount = 5;
    private const int VertCount = 4;

    public const CheckerboardDirection DefaultDirection = CheckerboardDirection.Horz;

    private struct Factor
    {
      public double Horz;
      public double Vert;
    }

    private Rect R1;
    private Rect R2;
    private Rect R3;
    private RectangleGeometry G1;
    private RectangleGeometry G2;
    private RectangleGeometry G3;
    /// <summary>
    /// Gives the direction of the shrink: (1, 0) moves left edges right for Horz, and (0, 1) moves
    /// top edges down for Vert.
    /// </summary>
    private Factor K;

    private static Size RectSize = new Size(1.0, 1.0);

    public CheckerboardTransition(Duration ADuration, Rect ATransitionRect) :
      base(ADuration, ATransitionRect)
    {
      Direction = DefaultDirection;
    }

    public override void OnTransitionStart()
    {
      if (HasOldContent)
        OldSlideHost.OpacityMask = CreateDrawingBrush();
      ProgressChanged();
    }

    public override void OnTransitionEnd()
    {
      OldSlideHost.OpacityMask = null;
    }

    protected override void ProgressChanged()
    {
      if (IsConnected() && OldSlideHost.OpacityMask != null)
      {
        G1.Rect = new Rect(
          new Point(R1.Left + Progress*R1.Width*K.Horz, R1.Top + Progress*R1.Height*K.Vert),
          R1.BottomRight);
        // P runs from -1 at Progress 0 to 1 at Progress 1. Below 0.5 the third cell's edge moves
        // by (1 + P) cells; for example, Progress 0.25 gives P -0.5 and half the cell gone. From
        // 0.5 on, the second cell shrinks by P and the third is collapsed to zero size.
        double P = (Progress - 0.5)/0.5;
        if (Progress >= 0.5)
        {
          G2.Rect = new Rect(
            new Point(R2.Left + P*R2.Width*K.Horz, R2.Top + P*R2.Height*K.Vert), R2.BottomRight);
          G3.Rect = new Rect(R3.Left, R3.Top, 0.0, 0.0);
        }
        if (Progress < 0.5)
        {
          G3.Rect = new Rect(
            new Point(R3.Left + (1.0 + P)*R3.Width*K.Horz, R3.Top + (1.0 + P)*R3.Height*K.Vert), 
            R3.BottomRight);
        }
      }
    }

    protected DrawingBrush CreateDrawingBrush()
    {
      GeometryDrawing Drawing = new GeometryDrawing();
      GeometryGroup Group = new GeometryGroup();
      if (Direction == CheckerboardDirection.Horz)
      {
        K = new Factor() { Horz = 1.0, Vert = 0.0 };
        R1 = new Rect(0, 0, RectSize.Width*2, RectSize.Height);
        R2 = new Rect(0.0, RectSize.Height, RectSize.Width, RectSize.Height);
        R3 = new Rect(RectSize.Width, RectSize.Height, RectSize.Width, RectSize.Height);
      }
      else
      {
        K = new Factor() { Horz = 0.0, Vert = 1.0 };
        R1 = new Rect(0, 0, RectSize.Width, RectSize.Height*2);
        R2 = new Rect(RectSize.Width, 0.0, RectSize.Width, RectSize.Height);
        R3 = new Rect(RectSize.Width, RectSize.Height, RectSize.Width, RectSize.Height);
      }
      G1 = new RectangleGeometry(R1);
      G2 = new RectangleGeometry(R2);
      G3 = new RectangleGeometry(R3);
      Group.FillRule = FillRule.Nonzero;
      Group.Children.Add(G1);
      Group.Children.Add(G2);
      Group.Children.Add(G3);
      Drawing.Brush = Brushes.White;
      Drawing.Geometry = Group;
      DrawingBrush DrawingBrush = new DrawingBrush(Drawing);
      DrawingBrush.TileMode = TileMode.Tile;
      DrawingBrush.Viewbox = new Rect(0.0, 0.0, RectSize.Width*2.0, RectSize.Height*2.0);
      DrawingBrush.ViewboxUnits = BrushMappingMode.Absolute;
      DrawingBrush.ViewportUnits = BrushMappingMode.Absolute;
      DrawingBrush.Viewport = new Rect(TransitionRect.Left, TransitionRect.Top,
        TransitionRect.Width/HorzCount, TransitionRect.Height/VertCount);
      return DrawingBrush;
    }

    public CheckerboardDirection Direction { get; set; }
  }
}
