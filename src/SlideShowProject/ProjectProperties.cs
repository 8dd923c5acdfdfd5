/*
 * Holds project-wide settings for the toolbar, playback and captions, plus three nested property
 * objects. The constructor builds the nested objects, then Init resets every value to its Default
 * constant and calls Init on each nested object. CommonSlideProperties follows the same
 * create-then-Init pattern for its background settings.
 */
using System.Windows;

namespace SlideShowProject
{
    public class ProjectProperties
    {
        public const bool DefaultShowToolbar = true;
        public const HorizontalAlignment DefaultToolbarHorzAlignment = HorizontalAlignment.Right;
        public const VerticalAlignment DefaultToolbarVertAlignment = VerticalAlignment.Top;
        /// <summary>
        /// The flags are combined with bitwise OR, so the default toolbar holds fcNext, fcPrev and
        /// fcPause together.
        /// </summary>
        public const FullScreenCommands DefaultToolbarCommands = FullScreenCommands.fcNext | FullScreenCommands.fcPrev | FullScreenCommands.fcPause;
        public const bool DefaultAutoRepeat = true;
        public const bool DefaultAutoShuffle = true;
        public const bool DefaultShowCaptions = true;
        public const bool DefaultShowTimer = false;

        public ProjectProperties()
        {
            // The nested objects must exist before Init runs, because Init calls Init on each of
            // them.
            ThumbPanelProperties = new ThumbPanelProperties();
            CommonSlideProperties = new CommonSlideProperties();
            FormLayoutProperties = new FormLayoutProperties();
            Init();
        }

        /// <summary>
        /// Can be called again later to restore the defaults; if a nested property has been set to
        /// null, the call throws NullReferenceException.
        /// </summary>
        public void Init()
        {
            ShowToolbar = DefaultShowToolbar;
            ToolbarHorzAlignment = DefaultToolbarHorzAlignment;
            ToolbarVertAlignment = DefaultToolbarVertAlignment;
            ToolbarCommands = DefaultToolbarCommands;
            ThumbPanelProperties.Init();
            AutoRepeat = DefaultAutoRepeat;
            AutoShuffle = DefaultAutoShuffle;
            ShowCaptions = DefaultShowCaptions;
            ShowTimer = DefaultShowTimer;
            CommonSlideProperties.Init();
            FormLayoutProperties.Init();
        }

        public bool ShowToolbar { get; set; }
        public HorizontalAlignment ToolbarHorzAlignment { get; set; }
        public VerticalAlignment ToolbarVertAlignment { get; set; }
        public FullScreenCommands ToolbarCommands { get; set; }

        /// <summary>
        /// This property is settable, so a caller can swap in another instance; a later Init resets
        /// whichever instance is assigned at that time.
        /// </summary>
        public ThumbPanelProperties ThumbPanelProperties { get; set; }

        public bool AutoRepeat { get; set; }
        public bool AutoShuffle { get; set; }
        public bool ShowCaptions { get; set; }
        public bool ShowTimer { get; set; }

        public CommonSlideProperties CommonSlideProperties { get; set; }
        public FormLayoutProperties FormLayoutProperties { get; set; }
    }

    public class CommonSlideProperties
    {
        public CommonSlideProperties()
        {
            BackgroundProperties = new BackgroundProperties();
            Init();
        }

        public void Init()
        {
            BackgroundProperties.Init();
        }

        public BackgroundProperties BackgroundProperties { get; set; }
    }
}
