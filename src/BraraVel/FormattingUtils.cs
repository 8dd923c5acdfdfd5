/*
 * Formats a count of seconds as a clock string: 3725.5 gives 01:02:05, or 01:02:05.50 with
 * UseSecondHundredths. Hours appear only when nonzero, and the option flags control whether
 * minutes are shown.
 */
namespace BraraVel {
  using System;
  using System.Globalization;
  using System.Text;

  public static class FormattingUtils {

    public static string FormatTimerStr(double Seconds, TimerFormatOptions Options) {
      int Hours, Minutes;
      var Result = new StringBuilder();
      Hours = (int)Math.Truncate(Seconds) / 3600;
      if (Hours > 0) {
        Result.AppendFormat("{0:D2}:", Hours);
        Seconds -= Hours * 3600;
      }
      Minutes = (int)Math.Truncate(Seconds) / 60;
      // Minutes are printed when hours or minutes are nonzero, or when RemoveEmptyMinutes is not
      // set: 45 seconds gives 00:45 normally and just 45 with the flag.
      if ((Hours > 0) || (Minutes > 0) || ((Options & TimerFormatOptions.RemoveEmptyMinutes) != TimerFormatOptions.RemoveEmptyMinutes)) {
        Result.AppendFormat("{0:D2}:", Minutes);
        Seconds -= Minutes * 60;
      }
      if ((Options & TimerFormatOptions.UseSecondHundredths) == TimerFormatOptions.UseSecondHundredths)
        Result.Append(Seconds.ToString("00.00", UsFormatProvider));
      else
        Result.Append(Math.Truncate(Seconds).ToString("00"));
      return Result.ToString();
    }

    public static string FormatTimerStr(double Seconds) {
      return FormatTimerStr(Seconds, TimerFormatOptions.None);
    }

    static IFormatProvider UsFormatProvider = CultureInfo.CreateSpecificCulture("en-US");
  }
}
