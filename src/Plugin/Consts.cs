/*
 * Compile-time constants shared by the plugin: the license module id, the Sentry and ELK
 * endpoints, and the project, source and release labels added to log events.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        
        public const string SentryDsn = "https://<sentry-public-key>@sentry.example/23";
        public const string ElkUrl = "https://elk.example";
        
        public const string ReleaseVersion = "0.30.1.15";
        public const string ReleaseType = "dev";

        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";

        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
