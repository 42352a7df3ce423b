// Plays the till program's part: it tells the plug-in what the host knows of itself, loads it, and
// unloads it once standard input ends. The till program's licence check for the module is its own
// and is not made here.
using System;
using Resto.Front.Api;

namespace Host
{
    internal static class Program
    {
        /// <summary>
        /// Arguments: terminal name, terminals group name, restaurant name, department code, company name;
        /// one left off means the host has none.
        /// </summary>
        private static void Main(string[] args)
        {
            string Arg(int index) => index < args.Length ? args[index] : null;

            PluginContext.Operations = new Operations(
                args.Length > 0 ? new Terminal { Id = Guid.NewGuid(), Name = args[0] } : null,
                args.Length > 1 ? new TerminalsGroup { Id = Guid.NewGuid(), Name = args[1] } : null,
                args.Length > 2
                    ? new Restaurant { DepartmentId = Guid.NewGuid(), Name = args[2], DepartmentCode = Arg(3), CompanyName = Arg(4) }
                    : null);

            var plugin = new Plugin.EntryPoint();
            Console.In.ReadToEnd();
            plugin.Dispose();
        }
    }
}
