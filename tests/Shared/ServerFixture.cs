/*
 * Provides one running HTTP server for every test class in the "Server" collection. The
 * constructor walks up to the repository root, launches KeyDepotServer.dll with dotnet and polls
 * its apicheck endpoint. Dispose kills the process tree only when one was started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Gives the tests a running server stand-in (stubs/KeyDepotServer). When KEYDEPOT_SERVER_URL is set
// (as .ci/run does) that server is used; otherwise the built KeyDepotServer.dll is started on a free
// loopback port and KEYDEPOT_SERVER_URL is set for this process, before any KeyDepotClient is created.
public sealed class ServerFixture : IDisposable
{
    /// <summary>
    /// Stays null when an external URL is used, which is what Dispose checks before killing
    /// anything.
    /// </summary>
    private readonly Process _server;

    public string Url { get; }

    public ServerFixture()
    {
        Url = Environment.GetEnvironmentVariable("KEYDEPOT_SERVER_URL");
        if (!string.IsNullOrEmpty(Url)) return;

        // Output layout: <repo>/tests/<project>/bin/<Configuration>/<tfm>/
        var baseDir = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        // For an output folder like bin/Debug/net10.0, Parent.Name is "Debug", so the server is
        // taken from the same configuration as the tests.
        string configuration = baseDir.Parent.Name;
        var root = baseDir;
        while (root != null && !File.Exists(Path.Combine(root.FullName, "Security.slnx"))) root = root.Parent;
        if (root == null) throw new InvalidOperationException("Repository root (Security.slnx) not found from " + baseDir);
        string dll = Path.Combine(root.FullName, "stubs", "KeyDepotServer", "bin", configuration, "net10.0", "KeyDepotServer.dll");
        if (!File.Exists(dll)) throw new InvalidOperationException("Build the server stand-in first: " + dll);

        int port = FreePort();
        _server = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, "--urls", "http://127.0.0.1:" + port }, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        // Empty handlers plus asynchronous reading keep draining the redirected output, so the
        // server never blocks on a full pipe.
        _server.OutputDataReceived += (s, e) => { };
        _server.ErrorDataReceived += (s, e) => { };
        _server.BeginOutputReadLine();
        _server.BeginErrorReadLine();
        Url = "http://127.0.0.1:" + port + "/keydepot.api/live/";
        WaitUntilServing(Url);
        // The variable is set only after the server answers, so clients never get a URL that is
        // not yet serving.
        Environment.SetEnvironmentVariable("KEYDEPOT_SERVER_URL", Url);
    }

    public static int FreePort()
    {
        // Port 0 lets the operating system pick a free port; stopping the listener releases it for
        // the caller to use.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private void WaitUntilServing(string url)
    {
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (DateTime.UtcNow < deadline)
        {
            // A server that dies during startup fails at once with its exit code instead of
            // waiting out the 30 seconds.
            if (_server.HasExited) throw new InvalidOperationException("Server stand-in exited with code " + _server.ExitCode);
            try
            {
                // .Result wraps connection errors in AggregateException, which is swallowed, as is
                // a non-success status, so polling retries every 200 ms.
                if (http.PostAsync(url + "apicheck", null).Result.IsSuccessStatusCode) return;
            }
            catch (AggregateException) { }
            Thread.Sleep(200);
        }
        // A constructor that throws produces no fixture for xUnit to dispose, so the process is
        // killed here first.
        Dispose();
        throw new TimeoutException("Server stand-in did not answer at " + url);
    }

    public void Dispose()
    {
        if (_server == null) return;
        if (!_server.HasExited) _server.Kill(true);
        _server.Dispose();
    }
}

[CollectionDefinition("Server")]
public class ServerCollection : ICollectionFixture<ServerFixture> { }
