/*
 * Direction, corner and kind enums that parameterise transition effects. No member has an explicit
 * value, so each one's number follows its declaration order from zero.
 */
namespace TransitionLib
{
  public enum BlindsDirection
  {
    Horz,
    Vert
  }

  public enum Box4Direction
  {
    In,
    Out
  }

  public enum Box4TransitionType
  {
    Iris,
    Spiral
  }

  public enum BoxCenterPosition
  {
    Center,
    LeftTopCorner,
    LeftBottomCorner,
    RightTopCorner,
    RightBottomCorner
  }

  public enum BoxDirection
  {
    In,
    Out
  }

  public enum CheckerboardDirection
  {
    Horz,
    Vert
  }

  public enum Corner
  {
    LeftTop,
    RightTop,
    RightBottom,
    LeftBottom
  }

  public enum RotateDirection
  {
    Clockwise,
    CounterClockwise
  }

  public enum RotateKind
  {
    Clock,
    Wheel
  }

  /// <summary>
  /// One value carries both axis and direction: HorzIn is 0, VertOut is 3.
  /// </summary>
  public enum SplitDirection
  {
    HorzIn,
    HorzOut,
    VertIn,
    VertOut
  }

  public enum WipeDirection
  {
    LeftToRight,
    RightToLeft,
    TopToBottom,
    BottomToTop
  }

  public enum ZoomFadeDirection
  {
    FarToNear,
    NearToFar
  }
}
