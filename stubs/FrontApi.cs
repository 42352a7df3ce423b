// Stand-in for the till program's plug-in API (Resto.Front.Api), which no registry serves: the host is
// not rebuilt here, so this holds only the members the plug-in calls. The till log writes to standard output.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static TillLog Log { get; } = new TillLog();

        /// <summary>
        /// What the host knows of itself; the host sets it before it loads the plug-in, or leaves it null.
        /// </summary>
        public static Operations Operations { get; set; }
    }

    public sealed class TillLog
    {
        public void Error(string message) => Write("ERROR", message, null);

        public void Error(string message, Exception exception) => Write("ERROR", message, exception);

        public void Info(string message) => Write("INFO", message, null);

        public void Warn(string message) => Write("WARN", message, null);

        private static void Write(string level, string message, Exception exception)
        {
            Console.WriteLine(level + " " + message);
            if (exception != null)
                Console.WriteLine(exception);
        }
    }

    public sealed class Operations
    {
        private readonly Terminal _terminal;
        private readonly TerminalsGroup _terminalsGroup;
        private readonly Restaurant _restaurant;

        public Operations(Terminal terminal, TerminalsGroup terminalsGroup, Restaurant restaurant)
        {
            _terminal = terminal;
            _terminalsGroup = terminalsGroup;
            _restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => _terminal;

        public TerminalsGroup GetHostTerminalsGroup() => _terminalsGroup;

        public Restaurant GetHostRestaurant() => _restaurant;
    }

    public sealed class Terminal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class TerminalsGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
        public string CompanyName { get; set; }
        public Guid DepartmentId { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Metadata for the host's licence check of the module; nothing here reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
