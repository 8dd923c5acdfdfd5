namespace SlideShowProject {
    /// <summary>
    /// Defines Thumb panel properties.
    /// </summary>
    public class ThumbPanelProperties {
        /// <summary>
        /// By default the thumb panel is shown and the navigation panel hidden.
        /// </summary>
        public const bool DefaultShowThumbPanel = true;
        public const bool DefaultShowNavPanel = false;

        //---------------------------------------------------------------------------------------------
        //----constructors
        //---------------------------------------------------------------------------------------------
        /// <summary>
        /// constructer
        /// </summary>
        public ThumbPanelProperties() {
            // The constructor takes its values from Init, so the defaults are set in one place.
            Init();            
        } //constructer        
        /// <summary>
        /// Set the ThumbPanelProperties to default
        /// </summary>
        public void Init() {
            // Calling Init again on a used object resets both panel flags to the default
            // constants.
            ShowThumbPanel = DefaultShowThumbPanel;
            ShowNavPanel = DefaultShowNavPanel;
        } //Init

        //---------------------------------------------------------------------------------------------
        //----public properties
        //---------------------------------------------------------------------------------------------
        /// <summary>
        /// gets and sets the visibility state of the thumb panel
        /// </summary>
        public bool ShowThumbPanel { set; get; }
        /// <summary>
        /// gets and sets the visibility state of the navigation panel
        /// </summary>
        public bool ShowNavPanel { set; get; }
    } // class ThumbPanelProperties
} // namespace
