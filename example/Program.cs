// Stand-in for the host program: it plays the host's part in loading the plugin, and no more.
// Arguments: terminal name, restaurant name, department code. Without them no Operations are set.
using System;
using Plugin;
using Resto.Front.Api;

PluginContext.Log = new ConsoleLog();
if (args.Length >= 3)
    PluginContext.Operations = new OperationService(
        new Terminal { Id = Guid.NewGuid(), Name = args[0] },
        new Restaurant { Name = args[1], DepartmentCode = args[2] });

using (new EntryPoint())
    Console.ReadLine();

internal sealed class ConsoleLog : ILog
{
    public void Info(string message)                       => Console.WriteLine($"INFO  {message}");
    public void Warn(string message)                       => Console.WriteLine($"WARN  {message}");
    public void Error(string message)                      => Console.WriteLine($"ERROR {message}");
    public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message}{Environment.NewLine}{exception}");
}
