// Stand-in for the host program's API, Resto.Front.Api: only what the plugin calls. The host sets
// PluginContext.Log and PluginContext.Operations; nothing here reads the licence attribute.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    public sealed class Terminal
    {
        public Guid   Id   { get; set; }
        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name           { get; set; }
        public string DepartmentCode { get; set; }
    }

    public sealed class OperationService
    {
        private readonly Terminal   terminal;
        private readonly Restaurant restaurant;

        public OperationService(Terminal terminal, Restaurant restaurant)
        {
            this.terminal   = terminal;
            this.restaurant = restaurant;
        }

        public Terminal   GetHostTerminal()   => terminal;
        public Restaurant GetHostRestaurant() => restaurant;
    }

    public static class PluginContext
    {
        public static ILog             Log        { get; set; }
        public static OperationService Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}

namespace Resto.Front.Api.Attributes.JetBrains
{
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
