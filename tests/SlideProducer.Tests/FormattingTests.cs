/*
 * Unit tests fix the expected output of the formatting and parsing helpers: timer strings, XML
 * path lookups with defaults, dictionary converters, and number and set parsers. The culture test
 * swaps the thread culture and restores it in a finally block. The last test reads a sample show
 * file and checks every bracketed set in it.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using BraraVel;
using Xunit;

namespace SlideProducer.Tests
{
  public class FormattingTests
  {
    [Fact]
    public void FormatTimerStrWritesHoursMinutesAndCutSeconds()
    {
      // 3725.5 s is 1 h 2 min 5.5 s, and the half second is cut rather than rounded; 65 s has no
      // hour part.
      Assert.Equal("01:02:05", FormattingUtils.FormatTimerStr(3725.5));
      Assert.Equal("01:05", FormattingUtils.FormatTimerStr(65));
      // With RemoveEmptyMinutes a zero minute part is dropped, so 5.9 gives "05", while 65 keeps
      // its minute.
      Assert.Equal("05", FormattingUtils.FormatTimerStr(5.9, TimerFormatOptions.RemoveEmptyMinutes));
      Assert.Equal("01:05", FormattingUtils.FormatTimerStr(65, TimerFormatOptions.RemoveEmptyMinutes));
      Assert.Equal("01:02:05.50", FormattingUtils.FormatTimerStr(3725.5, TimerFormatOptions.UseSecondHundredths));
    }

    [Fact]
    public void XElementExFollowsPathsAndGivesDefaults()
    {
      XElement Root = XElement.Parse("<Root A=\"1\"><Slides><Slide Advance=\"atManual\" /></Slides></Root>");

      Assert.Equal("atManual", Root.GetAttrByPath("Slides.Slide.Advance", "x"));
      Assert.Equal("1", Root.GetAttrByPath("A", "x"));
      Assert.Equal("x", Root.GetAttrByPath("Slides.Missing.Advance", "x"));
      Assert.Equal("x", Root.GetAttrByPath("Slides.Slide.Missing", "x"));
      // The lookups are called as extension methods, so even a null element returns the default.
      Assert.Equal("x", ((XElement)null).GetAttrByPath("A", "x"));

      Assert.Equal("Slide", Root.GetElementByPath("Slides.Slide").Name.LocalName);
      Assert.Null(Root.GetElementByPath("Slides.Missing"));

      Assert.Equal("Tahoma", Root.GetAttr("FontName", "Tahoma"));
      Assert.Equal("1", Root.GetAttr("A", "Tahoma"));
      Assert.Equal("", Root.GetAttr("FontName"));
    }

    [Fact]
    public void ConvertersGiveTheDefaultForAMiss()
    {
      TypeConverter<string, int> Converter = new TypeConverter<string, int>() { { "one", 1 } };
      Assert.Equal(1, Converter.Convert("one", 7));
      Assert.Equal(7, Converter.Convert("two", 7));

      Assert.True(TypeConverters.BoolStringConverter.Convert("True", false));
      Assert.False(TypeConverters.BoolStringConverter.Convert("False", true));
      // Keys match case-sensitively, so lowercase "true" misses and yields the default.
      Assert.False(TypeConverters.BoolStringConverter.Convert("true", false));
    }

    [Fact]
    public void ParsersReadNumbersAndSets()
    {
      CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
      try
      {
        // Under de-DE a comma is the decimal separator, so this shows that a point is read as the
        // decimal separator whatever the thread culture.
        Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        Assert.Equal(1.5, Parsers.ParseDouble("1.5", 0));
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = Culture;
      }
      Assert.Equal(2.5, Parsers.ParseDouble("abc", 2.5));
      Assert.Equal(42, Parsers.ParseInt32("42", 0));
      Assert.Equal(3, Parsers.ParseInt32("4x", 3));
      Assert.Equal(50000000L, Parsers.ParseInt64("50000000", 0));
      Assert.Equal(9L, Parsers.ParseInt64("", 9));
      // Brackets are stripped and items are split on commas, but a space after a comma is kept.
      Assert.Equal(new[] { "a", " b", "c" }, Parsers.ParseSet("[a, b,c]"));
      Assert.Empty(Parsers.ParseSet("[]"));
    }

    [Fact]
    public void SampleShowWritesEverySetSoTheReaderKeepsEachName()
    {
      XDocument Sample = XDocument.Load("Sample.ssx");
      foreach (XAttribute Attr in Sample.Descendants().Attributes().Where(A => A.Value.StartsWith("[")))
      {
        // ParseSet keeps those spaces, so a set in the sample written with ", " between names
        // fails here.
        foreach (string Name in Parsers.ParseSet(Attr.Value))
          Assert.Equal(Name.Trim(), Name);
      }
    }
  }
}
