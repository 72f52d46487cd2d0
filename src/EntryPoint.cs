/*
 * Starts and stops the plugin inside iikoFront. The constructor builds a global Serilog logger
 * that writes to an HTTP endpoint, to Sentry and back into the iikoFront log. It then initializes
 * the view session and hands the shared subscriptions stack to SailPlayPlugin.Plugin.Run, which
 * may push disposables onto it. Dispose reverses this: it stops the plugin, pops and disposes
 * every subscription, shuts the view session down and flushes the logger. Failures on either path
 * are written to the iikoFront log and do not escape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.LogEventSinks;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Serilog;
using ILogger = Serilog.ILogger;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId), UsedImplicitly]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>Подписки плагина на события iikoFront.</summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // Startup errors are caught here and logged through the iikoFront log rather than
            // Serilog, since the Serilog logger may not exist yet.
            try
            {
                InitializeComponents();
                ViewSession.Initialize();
                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            // The logger is set up before the plugin context, so later steps run with Log.Logger
            // already assigned.
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }
        
        private static void InitializeLogger()
        {
            var configuration = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName",    Consts.ProjectName)
                .Enrich.WithProperty("SourceName",     Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType",    Consts.ReleaseType)
                .WriteTo.Http(Consts.ElkUrl, null)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn                   = Consts.SentryDsn; 
                    item.SendDefaultPii        = true; 
                    item.StackTraceMode        = Sentry.StackTraceMode.Enhanced; 
                    item.MaxBreadcrumbs        = 100; 
                    item.Environment           = Consts.ReleaseType; 
                    item.Release               = Consts.ReleaseVersion; 
                    // Information and above are kept as breadcrumbs, while only Warning and above
                    // are sent as Sentry events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information; 
                    item.MinimumEventLevel     = Serilog.Events.LogEventLevel.Warning; 
                    item.DefaultTags.Add("ProjectName",    Consts.ProjectName);
                    item.DefaultTags.Add("SourceName",     Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType",    Consts.ReleaseType);
                    // Reads the host terminal and restaurant, so this configuration needs
                    // PluginContext.Operations to be usable at this point.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink();
            
            // Replaces the global Serilog logger; Dispose closes it with Log.CloseAndFlush.
            Log.Logger = configuration.CreateLogger();
        }
        
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId",     terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName",   terminal.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName",  restaurant.Name);
            item.DefaultTags.Add("DepartmentCode",  restaurant.DepartmentCode);
        }
        
        public void Dispose()
        {
            // A COM exception here is ignored without logging, as in the loop below; anything else
            // is logged and disposal carries on.
            try
            {
                SailPlayPlugin.Plugin.Stop();
            }
            catch (InvalidComObjectException) {} 
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            while (subscriptions.Any())
            {
                // Each disposal has its own try, so one failing subscription does not leave the
                // rest undisposed.
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException) {} 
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
            // Flushes buffered events to the sinks; the final message goes straight to the
            // iikoFront log because Serilog is closed by now.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
