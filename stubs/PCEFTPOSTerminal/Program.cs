// A plain stand-in for a Linkly card terminal on TCP/IP (a device), written for this project; see
// Terminal.cs for what it answers. Its operator answers each transaction at the console prompt.
// Usage: dotnet run --project stubs/PCEFTPOSTerminal [port]      (default 2011, on 127.0.0.1)
using System.Collections.Concurrent;
using PCEFTPOSTerminal;

int port = args.Length > 0 ? int.Parse(args[0]) : 2011;
// The console is read in one place, so a prompt the POS cancelled takes no later answer.
var lines = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null) lines.Add(line);
    lines.CompleteAdding();
}) { IsBackground = true }.Start();
var terminal = new Terminal(port, (prompt, cancelled) =>
{
    while (true)
    {
        Console.Write(prompt + " ");
        if (!lines.TryTake(out string answer, Timeout.Infinite, cancelled)) return 'n';
        answer = answer.Trim().ToLowerInvariant();
        if (answer == "y" || answer == "n" || answer == "s") return answer[0];
    }
}, Console.Out);
terminal.Start();
Console.WriteLine($"Terminal on 127.0.0.1:{terminal.Port}; pair the POS to this address and port.");
Thread.Sleep(Timeout.Infinite);
