/*
 * Models a slide show as an ordered list of slides, each with a duration and nested display
 * settings, plus sound and global component settings. Every slide keeps a back-reference to its
 * list, and its timing comes from list order: a slide starts at the sum of the earlier durations.
 * PositionToSlide relies on that sum to find the slide showing at a given time.
 */
namespace SlideShowProject
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    public class SlideItem
    {
        // Constructors
        public SlideItem(SlideList ASlideList)
        {
            // The constructor records the list but does not add the slide to it; CreateSlideItem
            // does both.
            SlideList = ASlideList;
            SlideProperties = new SlideProperties();
            ComponentList = new FrameworkElementList();
        }

        // Methods
        public TimeSpan CalcTransitionPosition()
        {
            // Sums the durations of all earlier slides: with 5 s, 3 s and 4 s, the third slide
            // starts at 8 s. A slide with no list, or one not found in its list, starts at zero.
            TimeSpan Result = TimeSpan.Zero;
            if (SlideList != null)
                for (var i = 0; i < Index; i++)
                    Result += SlideList[i].SlideProperties.Duration;
            return Result;
        }

        // Properties
        public SlideList SlideList { get; set; }
        /// <summary>
        /// IndexOf is a linear search by reference, and −1 means the slide has no list or is not in
        /// it.
        /// </summary>
        public int Index { get { return (SlideList == null) ? (-1) : (SlideList.IndexOf(this)); } }
        public SlideItem NextSlideItem { get {
            int idx = Index;
            return ((SlideList == null) || (idx >= SlideList.Count - 1)) ? (null) : (SlideList[idx + 1]);
        } }
        public SlideItem PrevSlideItem{ get {
            int idx = Index;
            return ((SlideList == null) || (idx <= 0)) ? (null) : (SlideList[idx - 1]);
        } }
        /// <summary>
        /// Both IsFirst and IsLast are false for a slide with no list.
        /// </summary>
        public bool IsFirst { get { return (SlideList != null) && (Index == 0); } }
        public bool IsLast { get { return (SlideList != null) && (Index == SlideList.Count - 1); } }
        public string ImageFilePath { get; set; }
        public string Caption { get; set; }
        public SlideProperties SlideProperties { get; set; }
        public FrameworkElementList ComponentList { get; set; }
    }

    public class SlideProperties
    {
        public static readonly TimeSpan DefaultDuration = TimeSpan.FromSeconds(5);
        public const AdvanceType DefaultAdvanceType = AdvanceType.Automatic;
        public const PictureViewMode DefaultPictureViewMode = PictureViewMode.Fit;

        public SlideProperties()
        {
            // The nested groups are created before Init, because Init resets each of them.
            MotionEffectProperties = new MotionEffectProperties();
            TransitionEffectProperties = new TransitionEffectProperties();
            CaptionProperties = new CaptionProperties();
            BackgroundProperties = new BackgroundProperties();
            PictureAdornmentProperties = new PictureAdornmentProperties();
            Init();
        }

        public void Init()
        {
            AdvanceType = DefaultAdvanceType;
            PictureViewMode = DefaultPictureViewMode;
            Duration = DefaultDuration;
            MotionEffectProperties.Init();
            TransitionEffectProperties.Init();
            CaptionProperties.Init();
            BackgroundProperties.Init();
            PictureAdornmentProperties.Init();
        }

        public AdvanceType AdvanceType { get; set; }
        public PictureViewMode PictureViewMode { get; set; }
        public TimeSpan Duration { get; set; }
        public MotionEffectProperties MotionEffectProperties { get; set; }
        public TransitionEffectProperties TransitionEffectProperties { get; set; }
        public CaptionProperties CaptionProperties { get; set; }
        public BackgroundProperties BackgroundProperties { get; set; }
        public PictureAdornmentProperties PictureAdornmentProperties { get; set; }
    }

    public class SlideList : List<SlideItem>
    {
    }

    public class FrameworkElementList : List<System.Windows.FrameworkElement>
    {
    }

    public class SoundItem
    {
        // Constructors
        public SoundItem(SoundList ASoundList)
        {
            // The back-reference is visible only to derived types.
            SoundList = ASoundList;
        }

        // Properties
        protected SoundList SoundList { get; private set; }
        public string FilePath { get; set; }
    }

    public class SoundList : List<SoundItem>
    {
    }

    public class SoundProperties
    {
        public SoundProperties()
        {
            SoundList = new SoundList();
        }

        public SoundList SoundList { get; set; }
        public bool AutoRepeat { get; set; }
        public bool AutoShuffle { get; set; }
    }

    public class SlideProject
    {
        // Constructors
        public SlideProject()
        {
            Items = new SlideList();
            SyncSoundProperties = new SoundProperties();
            ProjectProperties = new ProjectProperties();
            GlobalComponentList = new FrameworkElementList();
        }

        // Methods
        public SlideItem CreateSlideItem()
        {
            // The new slide gets default properties and is added at the end of the list.
            var Result = new SlideItem(Items);
            Items.Add(Result);
            return Result;
        }

        public TimeSpan CalcDuration()
        {
            TimeSpan Result = TimeSpan.Zero;
            foreach (SlideItem SlideItem in Items)
                Result += SlideItem.SlideProperties.Duration;
            return Result;
        }

        public SlideItem PositionToSlide(TimeSpan Position)
        {
      		TimeSpan TransPos, MaxTransPos;

            // Each slide owns the half-open span [start, start + duration). With 5 s and 3 s
            // slides, 5 s maps to the second slide, 8 s or later returns null, and a zero-duration
            // slide is never found. CalcTransitionPosition rescans the earlier slides, so the
            // search is quadratic in the slide count.
            foreach (var SlideItem in Items)
            {
				TransPos = SlideItem.CalcTransitionPosition();
				MaxTransPos = TransPos + SlideItem.SlideProperties.Duration;
				if ((Position >= TransPos) && (Position < MaxTransPos))
      				return SlideItem;
            }
            return null;
	    }

        public void ShuffleItems()
        {
            var Rnd = new Random();
            var TempSlideList = new SlideList();
            while (Items.Count > 0) {
                // Picking a random remaining slide in each round yields a uniformly random order.
                int RndNdx = Rnd.Next(Items.Count);
                var P = Items[RndNdx];
                Items.RemoveAt(RndNdx);
                // Each slide is repointed at the new list, so Index and timing follow the new
                // order.
                P.SlideList = TempSlideList;
                TempSlideList.Add(P);
            }
            // Items now refers to a new list, and the old list object is left empty for anyone
            // still holding it.
            Items = TempSlideList;
        }

        // Properties
        public SlideList Items { get; set; }
        public SoundProperties SyncSoundProperties { get; set; }
        public ProjectProperties ProjectProperties { get; set; }
        public FrameworkElementList GlobalComponentList { get; set; }
    }
}
