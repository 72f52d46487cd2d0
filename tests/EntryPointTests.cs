/*
 * Checks, through the host's log, what the plugin's entry point writes while starting, stopping
 * and forwarding Serilog events. The test class itself acts as the host ILog: its constructor
 * installs it, along with a new terminal and restaurant, in PluginContext. Each ILog method
 * appends a level, message and exception to hostLog, which the assertions then search. xUnit
 * builds a new instance for each test, so hostLog starts empty every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api;
using Serilog;
using Serilog.Events;
using Xunit;

namespace Plugin.Tests
{
    // Serilog's Log.Logger, PluginContext and the Sentry SDK are process-wide, so every test stays in this class.
    public sealed class EntryPointTests : ILog
    {
        /// <summary>
        /// Keeps host log lines in arrival order, so tests can check the last line or search all of
        /// them.
        /// </summary>
        private readonly List<(string Level, string Message, Exception Exception)> hostLog = new List<(string, string, Exception)>();

        /// <summary>
        /// Runs before each test, so it also restores Operations after a test that set it to null.
        /// </summary>
        public EntryPointTests()
        {
            PluginContext.Log        = this;
            PluginContext.Operations = new OperationService(
                new Terminal { Id = Guid.NewGuid(), Name = "Till-1" },
                new Restaurant { Name = "Main hall", DepartmentCode = "D42" });
        }

        void ILog.Info(string message)                         => hostLog.Add(("Info", message, null));
        void ILog.Warn(string message)                         => hostLog.Add(("Warn", message, null));
        void ILog.Error(string message)                        => hostLog.Add(("Error", message, null));
        void ILog.Error(string message, Exception exception)   => hostLog.Add(("Error", message, exception));

        [Fact]
        public void StartLogsTheRunMessage()
        {
            using (new EntryPoint())
            {
                Assert.Contains(hostLog, line => line.Level == "Info" && line.Message.Contains(Consts.ProjectName)
                    && line.Message.Contains(Consts.ReleaseVersion) && line.Message.Contains(Consts.ReleaseType));
                Assert.DoesNotContain(hostLog, line => line.Level == "Error");
            }
        }

        [Fact]
        public void StopLogsTheStopMessageThenPluginStopped()
        {
            new EntryPoint().Dispose();

            var messages = hostLog.Select(line => line.Message).ToList();
            // The stop message must come last, and "Plugin is stopping." must appear somewhere
            // before it.
            Assert.Equal("Plugin stopped.", messages.Last());
            Assert.Contains("Plugin is stopping.", messages.Take(messages.Count - 1));
        }

        [Fact]
        public void StartUpFailureReachesTheHostLogAndDisposeStillStops()
        {
            // With no Operations, start-up is expected to fail. The test expects that failure to
            // be logged as an Error with its exception rather than thrown out of the constructor.
            PluginContext.Operations = null;

            var plugin = new EntryPoint();
            Assert.Contains(hostLog, line => line.Level == "Error" && line.Exception != null);
            plugin.Dispose();

            // Dispose must still end with the stop message even though start-up failed.
            Assert.Equal("Plugin stopped.", hostLog.Last().Message);
        }

        /// <summary>
        /// Error and Fatal both map to the host's Error, with or without an exception. Information
        /// maps to Info, and Warning maps to Warn.
        /// </summary>
        [Theory]
        [InlineData(LogEventLevel.Error,       true,  "Error")]
        [InlineData(LogEventLevel.Error,       false, "Error")]
        [InlineData(LogEventLevel.Fatal,       true,  "Error")]
        [InlineData(LogEventLevel.Fatal,       false, "Error")]
        [InlineData(LogEventLevel.Information, false, "Info")]
        [InlineData(LogEventLevel.Warning,     false, "Warn")]
        public void EventsReachTheHostLogByLevel(LogEventLevel level, bool withException, string hostLevel)
        {
            var exception = withException ? new InvalidOperationException("failed") : null;
            using (new EntryPoint())
            {
                Log.Write(level, exception, "Forwarded event");

                // The tuple == compares each element in turn, and the exception by reference. The
                // host must therefore receive the very exception passed to Log.Write, or null when
                // none was passed.
                Assert.Contains(hostLog, line => line == (hostLevel, "Forwarded event", exception));
            }
        }
    }
}
