// A plain stand-in for a network receipt or label printer (a device), written for this project:
// it listens where the server sends print jobs (the printer's address, port 9100) and writes the
// bytes of each connection to a file, so a run can read what was printed.
// Usage: dotnet run --project stubs/NetworkPrinter [port] [output folder]
using System.Net;
using System.Net.Sockets;

int port = args.Length > 0 ? int.Parse(args[0]) : 9100;
string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "printed");
Directory.CreateDirectory(folder);
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"Printer on 127.0.0.1:{port}, jobs go to {folder}");
int job = 0;
while (true)
{
    using var client = listener.AcceptTcpClient();
    string file = Path.Combine(folder, $"job-{++job:D4}.bin");
    using (var output = File.Create(file))
    {
        client.GetStream().CopyTo(output);
    }
    Console.WriteLine($"{file}: {new FileInfo(file).Length} bytes");
}
