/*
 * Enums selecting frame fill behaviour and encoder or player operation.
 */
namespace SlideShowUtils
{
  public enum FrameFillMode
  {
    FitToFrame,
    StretchToFrame
  }

  public enum WorkMode
  {
    Encoder,
    Player
  }
}
