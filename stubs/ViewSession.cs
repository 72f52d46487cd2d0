// Stand-in for the outside UI library's view session: it only logs that it started and stopped.
using Serilog;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize() => Log.Information("View session started.");

        public static void Shutdown() => Log.Information("View session stopped.");
    }
}
