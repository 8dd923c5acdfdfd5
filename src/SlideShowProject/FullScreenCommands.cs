using System;

namespace SlideShowProject {
    [Flags]
    public enum FullScreenCommands { None=0, ShowThumbPanel=1, ShowNavigationPanel=1<<1,
        /// <summary>
        /// All is 1|2|4|8 = 15, so it must change whenever a flag is added.
        /// </summary>
        ToggleFullScreen=1<<2, ShowMenu=1<<3, All=15 }

    public static class FullScreenCommandsHelper {
        /// <summary>
        /// True only when every bit of query is set; a query of None always gives true.
        /// </summary>
        public static bool HasFlag(this FullScreenCommands item, FullScreenCommands query) {
            return ((item & query) == query );
        }
    }

}
