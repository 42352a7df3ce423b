/*
 * Tests the plug-in's load and unload and its two log paths by reading what the till log writes to
 * standard output. The constructor swaps the console for a string writer and Dispose puts the old
 * one back. Each test sets PluginContext.Operations before it constructs EntryPoint. With it null,
 * loading is expected to log a NullReferenceException and no start line. One test checks how
 * IikoSink maps Serilog levels to till log levels, and another catches Sentry events with a scope
 * event processor to check their tags, environment, release and breadcrumbs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

// Serilog's logger, the host's context, the Sentry SDK and the console are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    public sealed class EntryPointTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty writer and
        /// restores the console it found.
        /// </summary>
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _tillLog = new StringWriter();

        public EntryPointTests()
        {
            Console.SetOut(_tillLog);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
        }

        /// <summary>
        /// Console.WriteLine ends each line with Environment.NewLine, so RemoveEmptyEntries drops
        /// the empty piece after the last one.
        /// </summary>
        private string[] TillLogLines() =>
            _tillLog.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void LoadWritesStartAndUnloadStopsInOrder()
        {
            PluginContext.Operations = new Operations(new Terminal { Id = Guid.NewGuid(), Name = "Till 1" },
                new TerminalsGroup { Id = Guid.NewGuid(), Name = "Hall" },
                new Restaurant { DepartmentId = Guid.NewGuid(), Name = "Cafe", DepartmentCode = "D-01", CompanyName = "Cafe Ltd" });

            var plugin = new EntryPoint();

            Assert.True(ViewSession.IsOpen);
            // Serilog renders string property values in quotes. The order expected is context
            // initialised, then SailPlay running, then the start warning.
            Assert.Equal(new[]
            {
                "INFO SailPlay context initialized, release type:\"dev\"",
                "INFO SailPlay running: project:\"iiko-sailplay\", version:\"0.30.1.15\", env:\"dev\"",
                "WARN Start project:\"iiko-sailplay\", version:\"0.30.1.15\", env:\"dev\""
            }, TillLogLines());

            plugin.Dispose();

            Assert.False(ViewSession.IsOpen);
            // Skip(3) leaves out the load lines, so only the unload lines are compared, SailPlay's
            // before the plug-in's.
            Assert.Equal(new[] { "INFO SailPlay stopped.", "INFO Plugin stopped." }, TillLogLines().Skip(3));
        }

        [Fact]
        public void LoadFailureIsWrittenToTillLogAsError()
        {
            PluginContext.Operations = null;

            new EntryPoint();

            var lines = TillLogLines();
            // The first line is the message. The second is the first line of the exception's
            // ToString, which starts with its type name.
            Assert.StartsWith("ERROR Object reference not set", lines[0]);
            Assert.StartsWith("System.NullReferenceException", lines[1]);
            Assert.DoesNotContain(lines, line => line.Contains("Start project"));
        }

        [Fact]
        public void IikoSinkMapsLevelsToTillLog()
        {
            // A Verbose minimum keeps the logger from filtering anything, so only the sink decides
            // each line.
            var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger();

            logger.Error(new InvalidOperationException("boom"), "failed {Code}", 7);
            logger.Error("plain error");
            logger.Information("info");
            logger.Fatal("fatal");

            // "failed {Code}" with 7 renders as "failed 7", since numbers are not quoted. The
            // exception was never thrown, so it has no stack trace and its ToString is one line.
            // Fatal is expected as WARN.
            Assert.Equal(new[]
            {
                "ERROR failed 7", "System.InvalidOperationException: boom", "ERROR plain error", "INFO info", "WARN fatal"
            }, TillLogLines());
        }

        [Fact]
        public void ErrorReachesSentryWithHostTagsAndBreadcrumbs()
        {
            var terminal = new Terminal { Id = Guid.NewGuid(), Name = "Till 1" };
            var restaurant = new Restaurant { DepartmentId = Guid.NewGuid(), Name = "Cafe", DepartmentCode = "D-01", CompanyName = "Cafe Ltd" };
            // The null terminals group is expected to show up as null TerminalsGroup tags.
            PluginContext.Operations = new Operations(terminal, null, restaurant);
            var plugin = new EntryPoint();
            var events = new List<SentryEvent>();
            // The processor is added after the plug-in loads and the SDK is initialised. It
            // returns null, so each event is recorded here and then dropped rather than sent.
            SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
            {
                events.Add(e);
                return null;
            }));

            Log.Information("before the error");
            Log.Error(new InvalidOperationException("boom"), "failed");
            plugin.Dispose();

            // Exactly one event is expected, because the Information line should only become a
            // breadcrumb.
            var sentryEvent = Assert.Single(events);
            Assert.Equal("failed", sentryEvent.Message.Message);
            Assert.Equal("boom", sentryEvent.Exception.Message);
            Assert.Equal(new Dictionary<string, string>
            {
                ["TerminalId"] = terminal.Id.ToString(), ["TerminalName"] = "Till 1",
                ["TerminalsGroupId"] = null, ["TerminalsGroupName"] = null,
                ["RestaurantName"] = "Cafe", ["DepartmentCode"] = "D-01", ["CompanyName"] = "Cafe Ltd",
                ["DepartmentId"] = restaurant.DepartmentId.ToString()
            }, sentryEvent.Tags);
            Assert.Equal(Consts.ReleaseType, sentryEvent.Environment);
            Assert.Equal(Consts.ReleaseVersion, sentryEvent.Release);
            Assert.Equal(Consts.ProjectName, sentryEvent.Extra["ProjectName"]);
            Assert.Equal("before the error", sentryEvent.Breadcrumbs.Last().Message);
        }
    }
}
