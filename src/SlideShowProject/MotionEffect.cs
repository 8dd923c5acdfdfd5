/*
 * Value types describing slide motion: a position (zoom, horizontal and vertical pan, rotation
 * angle), an item pairing a starting and ending position with a duration and duration type, and a
 * range holding from/to positions for each end. Being structs, they are copied on assignment, and
 * MotionEffectList stores copies of items.
 */
using System;
using System.Collections.Generic;

namespace SlideShowProject
{
    public struct MotionEffectPosition
    {
        public double Zoom;
        public double PanHorz;
        public double PanVert;
        public double RotateAngle;

        /// <summary>
        /// Values are stored as given with no range checks, so a zero or negative zoom passes
        /// through unchanged.
        /// </summary>
        public MotionEffectPosition(double AZoom, double APanHorz, double APanVert, double ARotateAngle)
        {
            Zoom = AZoom;
            PanHorz = APanHorz;
            PanVert = APanVert;
            RotateAngle = ARotateAngle;
        }

        /// <summary>
        /// Unlike default(MotionEffectPosition), which has Zoom 0, this returns Zoom 1 with no pan
        /// or rotation.
        /// </summary>
        public static MotionEffectPosition DefaultPosition()
        {
            return new MotionEffectPosition(1, 0, 0, 0);
        }
    }

    public struct MotionEffectItem
    {
        public MotionEffectPosition StartingPosition;
        public MotionEffectPosition EndingPosition;
        public TimeSpan Duration;
        public MotionEffectDurationType DurationType;

        public MotionEffectItem(MotionEffectPosition AStartingPosition, MotionEffectPosition AEndingPosition, TimeSpan ADuration, MotionEffectDurationType ADurationType)
        {
            StartingPosition = AStartingPosition;
            EndingPosition = AEndingPosition;
            Duration = ADuration;
            DurationType = ADurationType;
        }

        /// <summary>
        /// Both positions come from DefaultPosition and Duration is TimeSpan.Zero, so the start and
        /// end are identical.
        /// </summary>
        public static MotionEffectItem DefaultItem()
        {
            return new MotionEffectItem(MotionEffectPosition.DefaultPosition(), MotionEffectPosition.DefaultPosition(), TimeSpan.Zero, MotionEffectDurationType.Default);
        }
    }

    public struct MotionEffectRandomRange
    {
        public MotionEffectPosition StartingFromPosition;
        public MotionEffectPosition StartingToPosition;
        public MotionEffectPosition EndingFromPosition;
        public MotionEffectPosition EndingToPosition;

        public MotionEffectRandomRange(MotionEffectPosition AStartingFromPosition, MotionEffectPosition AStartingToPosition, MotionEffectPosition AEndingFromPosition, MotionEffectPosition AEndingToPosition)
        {
            StartingFromPosition = AStartingFromPosition;
            StartingToPosition = AStartingToPosition;
            EndingFromPosition = AEndingFromPosition;
            EndingToPosition = AEndingToPosition;
        }
    }

    /// <summary>
    /// The indexer returns a copy of an item, so to change a field, read the item, modify the copy
    /// and assign it back.
    /// </summary>
    public class MotionEffectList : List<MotionEffectItem>
    {
        public MotionEffectList() : base()
        {
        }
    }
}
