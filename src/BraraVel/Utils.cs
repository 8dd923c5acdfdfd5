namespace BraraVel {
  using System;
  using System.Globalization;
  using System.IO;

  public static class Utils {

    /// <summary>
    /// A uniform value between the two bounds, given in either order.
    /// </summary>
    public static double RandomFromRange(double AFrom, double ATo) {
      return Math.Min(AFrom, ATo) + Random.NextDouble() * Math.Abs(ATo - AFrom);
    }

    /// <summary>
    /// The stored path as a full local path; a relative one is resolved against the current
    /// directory and an empty one stays empty.
    /// </summary>
    public static string FixPath(string FilePath) {
      return string.IsNullOrEmpty(FilePath) ? "" : Path.GetFullPath(FilePath);
    }

    public static void Swap<T>(ref T A, ref T B) {
      T Temp = A;
      A = B;
      B = Temp;
    }

    public static readonly IFormatProvider UsCultureFormatter = CultureInfo.GetCultureInfo("en-US");

    static Random Random = new Random();
  }
}
