/*
 * Writes the plugin's start and stop messages through Serilog's static logger, so they go wherever
 * that logger is configured to send them.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin
{
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            // The :l format prints these strings without quotes.
            Log.Information("Plugin {ProjectName:l} {ReleaseVersion:l} ({ReleaseType:l}) is running.", projectName, releaseVersion, releaseType);
        }

        public static void Stop()
        {
            Log.Information("Plugin is stopping.");
        }
    }
}
