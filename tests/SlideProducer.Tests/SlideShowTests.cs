/*
 * Unit tests check the slide show helpers that draw a motion item from a random range or from a
 * list, and the flag test for full screen commands. The random test repeats its draw many times
 * and checks each coordinate of both positions against its own bounds.
 */
using System;
using SlideShowProject;
using Xunit;

namespace SlideProducer.Tests
{
  public class SlideShowTests
  {
    [Fact]
    public void RandomRangeDrawsEachCoordinateWithinItsOwnBounds()
    {
      MotionEffectRandomRange Range = new MotionEffectRandomRange(
        new MotionEffectPosition(1, 10, 100, 1000), new MotionEffectPosition(2, 20, 200, 2000),
        new MotionEffectPosition(-2, -20, -200, -2000), new MotionEffectPosition(-1, -10, -100, -1000));

      // The draw is random, so 50 rounds give a chance to catch a value that falls out of range.
      for (int i = 0; i < 50; i++)
      {
        MotionEffectItem Item = SlideShowUtils.SlideShowUtils.CreateMotionItemFromRandomRange(Range);
        AssertWithin(Item.StartingPosition, Range.StartingFromPosition, Range.StartingToPosition);
        AssertWithin(Item.EndingPosition, Range.EndingFromPosition, Range.EndingToPosition);
        Assert.Equal(MotionEffectDurationType.Default, Item.DurationType);
      }
    }

    /// <summary>
    /// Min and Max let the bounds come in either order, so a pair such as -2 and -1 gives the range
    /// -2 to -1.
    /// </summary>
    private static void AssertWithin(MotionEffectPosition P, MotionEffectPosition From, MotionEffectPosition To)
    {
      Assert.InRange(P.Zoom, Math.Min(From.Zoom, To.Zoom), Math.Max(From.Zoom, To.Zoom));
      Assert.InRange(P.PanHorz, Math.Min(From.PanHorz, To.PanHorz), Math.Max(From.PanHorz, To.PanHorz));
      Assert.InRange(P.PanVert, Math.Min(From.PanVert, To.PanVert), Math.Max(From.PanVert, To.PanVert));
      Assert.InRange(P.RotateAngle, Math.Min(From.RotateAngle, To.RotateAngle), Math.Max(From.RotateAngle, To.RotateAngle));
    }

    [Fact]
    public void MotionListGivesTheDefaultForEmptyAndTheOnlyItem()
    {
      MotionEffectList List = new MotionEffectList();
      // An empty list yields default(MotionEffectItem), and with a single item that item is the
      // one drawn.
      Assert.Equal(default(MotionEffectItem), SlideShowUtils.SlideShowUtils.GetRandomMotionItemFromList(List));

      MotionEffectItem Only = new MotionEffectItem(new MotionEffectPosition(1.2, 0.1, 0.2, 5),
        MotionEffectPosition.DefaultPosition(), TimeSpan.FromSeconds(2), MotionEffectDurationType.Custom);
      List.Add(Only);
      Assert.Equal(Only, SlideShowUtils.SlideShowUtils.GetRandomMotionItemFromList(List));
    }

    [Fact]
    public void HasFlagNeedsEveryBitOfTheQuery()
    {
      FullScreenCommands Commands = FullScreenCommands.fcNext | FullScreenCommands.fcPause;
      Assert.True(FullScreenCommandsHelper.HasFlag(Commands, FullScreenCommands.fcNext));
      Assert.True(FullScreenCommandsHelper.HasFlag(Commands, FullScreenCommands.fcNext | FullScreenCommands.fcPause));
      // Every bit of the query must be set: fcNext is present but fcPrev is not, so the result is
      // false.
      Assert.False(FullScreenCommandsHelper.HasFlag(Commands, FullScreenCommands.fcNext | FullScreenCommands.fcPrev));
      Assert.False(FullScreenCommandsHelper.HasFlag(Commands, FullScreenCommands.fcClose));
      Assert.False(FullScreenCommandsHelper.HasFlag(FullScreenCommands.fcGoto, FullScreenCommands.fcCopy));
    }
  }
}
