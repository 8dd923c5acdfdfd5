/*
 * Holds transition settings: a duration, a type, a path string and a list of disabled effect
 * names. Init restores the defaults, which are 1.5 seconds, the Random type, an empty path and an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Effects;

namespace SlideShowProject
{
    public class TransitionEffectProperties
    {
        public static readonly TimeSpan DefaultDuration = TimeSpan.FromSeconds(1.5);
        public const TransitionEffectType DefaultType = TransitionEffectType.Random;

        public TransitionEffectProperties()
        {
            // The list must exist before Init, which empties it in place, so anyone holding the
            // same list also sees it emptied.
            DisabledEffects = new List<string>();
            Init();
        }

        public void Init()
        {
            Duration = DefaultDuration;
            Type = DefaultType;
            Path = "";
            DisabledEffects.Clear();
        }

        public TimeSpan Duration { get; set; }
        public TransitionEffectType Type { get; set; }
        public string Path { get; set; }
        public List<string> DisabledEffects { get; set; }
    }
}
