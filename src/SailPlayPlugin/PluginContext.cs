/*
 * Logs through Serilog's static logger that the plugin context is initialized.
 */
using Serilog;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("Plugin context initialized.");
        }
    }
}
