/*
 * Plugin entry point that the iiko front host creates and disposes. The constructor sets up
 * Serilog with a Sentry sink and an IikoSink, initializes the SailPlay context and the view
 * session, then starts SailPlay.Main, which receives the subscriptions stack to push its
 * disposables onto. Dispose undoes this in reverse: it stops Main, disposes the subscriptions in
 * last-in-first-out order, shuts down the view session and flushes Serilog. Startup failures are
 * written to the host log and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;

namespace Plugin
{
    /// <summary>
    /// Ties the plugin to the license module id held in Consts.
    /// </summary>
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack, so Dispose releases subscriptions in the reverse order from the one in which
        /// they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            // If any step throws, construction still succeeds, and whatever was pushed before the
            // failure is still disposed later.
            try
            {
                // The logger is configured first, so log calls made while SailPlay starts reach
                // Sentry and the host log.
                InitializeComponents();
                ViewSession.Initialize();

                SailPlay.Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);

                Serilog.Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception e)
            {
                // The host log is used here because the failure may have come from
                // InitializeLogger itself.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize(Consts.ReleaseType);
        }

        /// <summary>
        /// With these levels, Information and higher become Sentry breadcrumbs, Warning and higher
        /// are sent as Sentry events, and the IikoSink gets every event that passes the logger's
        /// own minimum level.
        /// </summary>
        private static void InitializeLogger()
        {
            Serilog.Log.Logger = new Serilog.LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(options =>
                {
                    options.Dsn = Consts.SentryDsn;
                    options.SendDefaultPii = true;
                    options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 200;
                    options.Environment = Consts.ReleaseType;
                    options.Release = Consts.ReleaseVersion;

                    options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                    AddIikoTags(options);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }
        
        /// <summary>
        /// Reads the host terminal, terminal group and restaurant. A null lookup leaves the
        /// matching tags null because of the null-conditional access.
        /// </summary>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal?.Name);

            var group = PluginContext.Operations.GetHostTerminalsGroup();
            options.DefaultTags.Add("TerminalsGroupId", group?.Id.ToString());
            options.DefaultTags.Add("TerminalsGroupName", group?.Name);
            
            var department = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", department?.Name);
            options.DefaultTags.Add("DepartmentCode", department?.DepartmentCode);
            options.DefaultTags.Add("CompanyName", department?.CompanyName);
            options.DefaultTags.Add("DepartmentId", department?.DepartmentId.ToString());
        }
        
        public void Dispose()
        {
            try
            {
                // Main is stopped before its subscriptions are disposed.
                SailPlay.Main.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // ignored
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each subscription has its own try block, so one failing Dispose does not skip the
            // rest. An InvalidComObjectException is swallowed without logging.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                    // ignored
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Runs last, so buffered Sentry events are sent before the plugin unloads.
            Serilog.Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
