using Serilog;

namespace SailPlay
{
    public static class PluginContext
    {
        public static string ReleaseType { get; private set; }

        /// <summary>
        /// Called after the logger is configured, so the line logged here reaches it.
        /// </summary>
        public static void Initialize(string releaseType)
        {
            ReleaseType = releaseType;
            Log.Information("SailPlay context initialized, release type:{ReleaseType}", releaseType);
        }
    }
}
