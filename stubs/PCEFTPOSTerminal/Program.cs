// A plain stand-in for a Linkly card terminal on TCP/IP (a device), written for this project; see
// Terminal.cs for what it answers. Its operator answers each transaction at the console prompt.
// Usage: dotnet run --project stubs/PCEFTPOSTerminal [port]      (default 2011, on 127.0.0.1)
using PCEFTPOSTerminal;

int port = args.Length > 0 ? int.Parse(args[0]) : 2011;
var terminal = new Terminal(port, prompt =>
{
    while (true)
    {
        Console.Write(prompt + " ");
        string answer = Console.ReadLine();
        if (answer == null) return 'n';
        answer = answer.Trim().ToLowerInvariant();
        if (answer == "y" || answer == "n" || answer == "s") return answer[0];
    }
}, Console.Out);
terminal.Start();
Console.WriteLine($"Terminal on 127.0.0.1:{terminal.Port}; pair the POS to this address and port.");
Thread.Sleep(Timeout.Infinite);
