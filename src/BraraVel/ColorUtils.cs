/*
 * Converts in both directions between a WPF Color and a packed 32-bit ARGB integer, with alpha in
 * the top byte and blue in the lowest.
 */
namespace BraraVel {
  using System.Windows.Media;

  public class ColorUtils {

    public static Color Uint32ToWPFColor(uint argb) {
      byte a = (byte)((argb & 0xFF000000) >> 24);
      byte r = (byte)((argb & 0x00FF0000) >> 16);
      byte g = (byte)((argb & 0x0000FF00) >> 8);
      byte b = (byte)(argb & 0x000000FF);
      return Color.FromArgb(a, r, g, b);
    }

    public static uint WPFColorToUInt32(Color c) {
      return (uint)(((c.R << 16) | (c.G << 8) | c.B | (c.A << 24)) & 0xFFFFFFFFL);
    }
  }
}
