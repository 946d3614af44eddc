// Test helper: starts the servers stand-in (stubs/Servers) once for the whole test run on a free 127.0.0.1 port
// and points the game's HTTP at it through http_proxy, as run.sh does; stops it when the run ends.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

static class ServerFixture
{
    static Process server;

    [ModuleInitializer]
    internal static void Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs", "Servers"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
        string dll = Directory.GetFiles(Path.Combine(root, "stubs", "Servers", "bin"), "Servers.dll", SearchOption.AllDirectories)
                              .OrderByDescending(File.GetLastWriteTimeUtc).First();
        // The shell stops the server when its standard input closes, that is when this test run ends, however it ends.
        var start = new ProcessStartInfo("sh", new[] { "-c", "dotnet \"$0\" --urls \"$1\" >/dev/null 2>&1 & read _; kill $!", dll, "http://127.0.0.1:" + port })
                    { RedirectStandardInput = true };
        server = Process.Start(start);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", port)) return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
    }
}
