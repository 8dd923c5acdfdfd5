/*
 * Turns strings into numbers, sizes, colours and string sets, and falls back to the caller's
 * default when the text does not parse.
 */
namespace BraraVel {
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Media;

  public static class Parsers {

    public static double ParseDouble(string S, double DefaultValue) {
      double Result;
      if (!double.TryParse(S, NumberStyles.Float, Utils.UsCultureFormatter, out Result))
        Result = DefaultValue;
      return Result;
    }

    public static int ParseInt32(string S, int DefaultValue) {
      int Result;
      if (!int.TryParse(S, out Result))
        Result = DefaultValue;
      return Result;
    }

    public static long ParseInt64(string S, long DefaultValue) {
      long Result;
      if (!long.TryParse(S, out Result))
        Result = DefaultValue;
      return Result;
    }

    /// <summary>
    /// Expects exactly two parts, width then height, as in "800;600". Any other count keeps
    /// DefaultSize, and a half that fails to parse keeps its own default.
    /// </summary>
    public static Size ParseSize(string S, Size DefaultSize) {
      var Result = DefaultSize;
      var Parts = S.Split(new char[] { ';' });
      if (Parts.Length == 2) {
        Result.Width = ParseDouble(Parts[0], Result.Width);
        Result.Height = ParseDouble(Parts[1], Result.Height);
      }
      return Result;
    }

    /// <summary>
    /// Skips the first character, then reads four hex pairs as alpha, red, green and blue. A short
    /// string or a bad digit is caught and yields DefaultColor.
    /// </summary>
    public static Color ParseColor(string S, Color DefaultColor) {
      try {
        return Color.FromArgb(
          byte.Parse(S.Substring(1, 2), NumberStyles.HexNumber),
          byte.Parse(S.Substring(3, 2), NumberStyles.HexNumber),
          byte.Parse(S.Substring(5, 2), NumberStyles.HexNumber),
          byte.Parse(S.Substring(7, 2), NumberStyles.HexNumber));
      }
      catch {
        return DefaultColor;
      }
    }

    public static string[] ParseSet(string s) {
      var Separators = new char[] { '[', ']', ',' };
      // Brackets and commas both split the text and empty pieces are dropped, so "[a,b]" gives a
      // and b.
      return s.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
    }
  }
}
