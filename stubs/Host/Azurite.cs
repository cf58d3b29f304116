// Starts Azurite (the Azure Storage emulator from npm, installed at the repo root) for the app's blob storage calls.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace FenraRen.Host
{
    public static class Azurite
    {
        /// <summary>The emulator's well-known account key.</summary>
        const string Key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
        static Process process;
        static string connection;

        /// <summary>The repo root: the folder up from here that holds FenraRen.sln.</summary>
        public static string RepoRoot()
        {
            foreach (var start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "FenraRen.sln"))) return d.FullName;
            return null;
        }

        /// <summary>Starts the blob service on a free 127.0.0.1 port once per process; its connection string, or null when Azurite is not installed.</summary>
        public static string Start()
        {
            if (connection != null) return connection;
            var root = RepoRoot();
            var bin = root == null ? null : Path.Combine(root, "node_modules", ".bin", "azurite-blob");
            if (bin == null || !File.Exists(bin)) return null;
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // through a shell that ends it when this process is gone, even if this process is killed
            var psi = new ProcessStartInfo("/bin/sh") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.ArgumentList.Add("-c");
            psi.ArgumentList.Add($"\"$0\" --silent --inMemoryPersistence --skipApiVersionCheck --blobHost 127.0.0.1 --blobPort {port} & c=$!; " +
                $"while kill -0 {Environment.ProcessId} 2>/dev/null && kill -0 $c 2>/dev/null; do sleep 1; done; kill $c 2>/dev/null");
            psi.ArgumentList.Add(bin);
            process = Process.Start(psi);
            process.OutputDataReceived += (_, _) => { };
            process.ErrorDataReceived += (_, _) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Stop();
            for (var sw = Stopwatch.StartNew(); sw.ElapsedMilliseconds < 15000 && !process.HasExited; Thread.Sleep(100))
                try
                {
                    using var c = new TcpClient();
                    c.Connect(IPAddress.Loopback, port);
                    return connection = $"DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey={Key};BlobEndpoint=http://127.0.0.1:{port}/devstoreaccount1;";
                }
                catch (SocketException) { }
            Stop();
            return null;
        }

        public static void Stop()
        {
            try { if (process != null && !process.HasExited) process.Kill(true); } catch (Exception) { }
            process = null;
            connection = null;
        }
    }
}
