using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlay
{
    public static class Main
    {
        /// <summary>
        /// What is pushed onto subscriptions is disposed by EntryPoint on unload; nothing here needs one yet.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            Log.Information("SailPlay running: project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                projectName, releaseVersion, releaseType);
        }

        public static void Stop()
        {
            Log.Information("SailPlay stopped.");
        }
    }
}
