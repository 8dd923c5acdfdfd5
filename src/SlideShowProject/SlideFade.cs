/*
 * Plain value holders for fade timing: FadeProperties holds an enabled flag, a start time and a
 * duration, and FadeEffect pairs a fade-in with a fade-out. A default instance is disabled and has
 * zero times.
 */
using System;
using System.Windows;

namespace SlideShowProject
{
    public struct FadeProperties
    {
        public bool Enabled;
        public TimeSpan StartTime;
        public TimeSpan Duration;

        public FadeProperties(bool AEnabled, TimeSpan AStartTime, TimeSpan ADuration)
        {
            Enabled = AEnabled;
            StartTime = AStartTime;
            Duration = ADuration;
        }
    }

    public struct FadeEffect
    {
        public FadeProperties FadeIn;
        public FadeProperties FadeOut;

        public FadeEffect(FadeProperties AFadeIn, FadeProperties AFadeOut)
        {
            FadeIn = AFadeIn;
            FadeOut = AFadeOut;
        }
    }
}
