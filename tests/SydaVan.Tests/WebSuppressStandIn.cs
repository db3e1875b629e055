/*
 * Launches the WebSuppressService executable under mono on a free loopback port. It then waits for
 * the service to print a line saying it is ready and rewrites the engine's Live service and
 * authentication settings to that port. The Lazy runs Start at most once, however many tests call
 * Use, and the process is killed when the domain unloads or the process exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SydaVan.Engine.Cleanse.Api.Properties;

namespace SydaVan.Tests
{
    /// <summary>
    /// Starts stubs/WebSuppressService once, on a free loopback port, and points the engine's Live
    /// service and authority settings at it.
    /// </summary>
    internal static class WebSuppressStandIn
    {
        public const string ClientId = "test-client";
        public const string ClientSecret = "test-secret";
        private static readonly Lazy<string> Started = new Lazy<string>(Start);

        public static void Use()
        {
            _ = Started.Value;
        }

        private static string Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Binding port 0 lets the system choose a free port, and the listener is released at
            // once so the service can bind the same number.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // tests/SydaVan.Tests/bin/<configuration>/net48 -> stubs/WebSuppressService/bin/<configuration>/net48
            DirectoryInfo bin = TestFolder.Bin;
            string exe = Path.Combine(TestFolder.Root, "stubs", "WebSuppressService", "bin", bin.Parent.Name, bin.Name, "WebSuppressService.exe");
            var process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} {ClientId} {ClientSecret}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            EventHandler stop = (s, e) =>
            {
                // Kill throws InvalidOperationException once the process has exited, and both
                // events may fire, so the later call is ignored.
                try { process.Kill(); } catch (InvalidOperationException) { }
            };
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            // This blocks until the service prints its first line, and the settings change only
            // after that line says ready.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.Contains("ready"))
            {
                throw new InvalidOperationException("The service stand-in did not start: " + exe);
            }

            Settings.Default["LiveSwiftService"] = $"http://127.0.0.1:{port}/";
            Settings.Default["LiveAuthenticationService"] = $"http://127.0.0.1:{port}";
            return line;
        }
    }
}
