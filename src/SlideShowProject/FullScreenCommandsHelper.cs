/*
 * Extension test: true when every bit of query is set in item.
 */
using System;

namespace SlideShowProject {
    public static class FullScreenCommandsHelper {
        public static bool HasFlag(this FullScreenCommands item, FullScreenCommands query) {
            return ((item & query) == query );
        }
    }

}
