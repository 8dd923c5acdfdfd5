/*
 * Chooses motion effects at random. It either builds an effect whose start and end zoom, pan and
 * rotation are drawn between paired bounds, or picks one item from a list.
 */
namespace SlideShowUtils
{
    using System;

    using SlideShowProject;

    public static class SlideShowUtils
    {
        public static MotionEffectItem CreateMotionItemFromRandomRange(MotionEffectRandomRange RandomRange)
        {
            MotionEffectItem Result = new MotionEffectItem();
            // Each coordinate is drawn independently, so the start and end positions are related
            // only through their ranges.
            Result.StartingPosition = new MotionEffectPosition(
                BraraVel.Utils.RandomFromRange(RandomRange.StartingFromPosition.Zoom, RandomRange.StartingToPosition.Zoom),
                BraraVel.Utils.RandomFromRange(RandomRange.StartingFromPosition.PanHorz, RandomRange.StartingToPosition.PanHorz),
                BraraVel.Utils.RandomFromRange(RandomRange.StartingFromPosition.PanVert, RandomRange.StartingToPosition.PanVert),
                BraraVel.Utils.RandomFromRange(RandomRange.StartingFromPosition.RotateAngle, RandomRange.StartingToPosition.RotateAngle)
            );
            Result.EndingPosition = new MotionEffectPosition(
                BraraVel.Utils.RandomFromRange(RandomRange.EndingFromPosition.Zoom, RandomRange.EndingToPosition.Zoom),
                BraraVel.Utils.RandomFromRange(RandomRange.EndingFromPosition.PanHorz, RandomRange.EndingToPosition.PanHorz),
                BraraVel.Utils.RandomFromRange(RandomRange.EndingFromPosition.PanVert, RandomRange.EndingToPosition.PanVert),
                BraraVel.Utils.RandomFromRange(RandomRange.EndingFromPosition.RotateAngle, RandomRange.EndingToPosition.RotateAngle)
            );
            Result.DurationType = MotionEffectDurationType.Default;
            return Result;
        }

        public static MotionEffectItem GetRandomMotionItemFromList(MotionEffectList List)
        {
            // The draw between 0 and Count − 1 is rounded to the nearest index; for an empty list
            // the range is 0 to −1.
            int Idx = (int)Math.Round(BraraVel.Utils.RandomFromRange(0, List.Count - 1));
            // The bounds check returns default(MotionEffectItem) instead of throwing, both for an
            // empty list and for any index outside the list.
            return ((Idx >= 0) && (Idx < List.Count)) ? List[Idx] : default(MotionEffectItem);
        }
    }
}
