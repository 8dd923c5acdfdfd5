using System;

namespace SlideShowProject {
    /// <summary>
    /// Містить властивості переміщення зображеннь під час користування слайдшоу,
    /// включаючи випадкові переміщення
    /// </summary>
    public class MotionEffectProperties {
        /// <summary>
        /// typ of motion effect
        /// </summary>
        public MotionEffectType EffectType;
        /// <summary>
        /// Defines the character of a custom effect
        /// </summary>
        public MotionEffectItem CustomItem;
        /// <summary>
        /// the list of Motion Effect list if EffectType is MotionEffectType.List
        /// </summary>
        public MotionEffectList EffectList;
        /// <summary>
        /// Random Effect range Specification
        /// </summary>
        public MotionEffectRandomRange RandomRange;
        //---------------------------------------------------------------------------------------------
        //----constructors
        //---------------------------------------------------------------------------------------------
        /// <summary>
        /// constructer
        /// </summary>
        public MotionEffectProperties() {
            // Init leaves EffectType as None, so a default object applies no motion but still has
            // a ready CustomItem, EffectList and RandomRange.
            Init();            
        } //constructer
        /// <summary>
        /// constructer for custom item
        /// </summary>
        public MotionEffectProperties(MotionEffectPosition AStartingPosition
            , MotionEffectPosition AEndingPosition
            , TimeSpan ADuration
            , MotionEffectDurationType ADurationType) {
            // Init runs first so EffectList and RandomRange are never null for a custom effect;
            // the lines after it then replace its EffectType and CustomItem.
            Init();
            EffectType = MotionEffectType.Custom;
            CustomItem = new MotionEffectItem(AStartingPosition, AEndingPosition,
                ADuration, ADurationType);
        } //constructer
        /// <summary>
        /// Set the MotionEffectEventArgs to default
        /// </summary>
        public void Init() {
            EffectType = MotionEffectType.None;
            CustomItem = MotionEffectItem.DefaultItem();
            EffectList = new MotionEffectList();
            // Both from/to pairs of the random range get the same default limits.
            RandomRange = new MotionEffectRandomRange(DefaultRangeFromPosition, DefaultRangeToPosition,
                DefaultRangeFromPosition, DefaultRangeToPosition);
        } //Init
        public static readonly TimeSpan DefaultDuration = TimeSpan.FromSeconds(3.0);
        /// <summary>
        /// Default Range Positions
        /// </summary>
        public static readonly MotionEffectPosition DefaultRangeFromPosition =
            new MotionEffectPosition(1.5, -0.15, -0.10, 0);
        /// <summary>
        /// The two limit positions differ in their first three values: 1.5 to 2.3, -0.15 to 0.15
        /// and -0.10 to 0.10, with the fourth 0 in both.
        /// </summary>
        public static readonly MotionEffectPosition DefaultRangeToPosition =
            new MotionEffectPosition(2.3, 0.15, 0.10, 0);
    } // class MotionEffectProperties
} // Namespace
