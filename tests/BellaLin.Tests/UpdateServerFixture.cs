/*
 * Test fixture that runs the update server stub for one test class. It fills a temporary folder
 * with a catalogue announcing application 9.9.9 and firmware 2.0, a 300000-byte setup file and a
 * 3-byte firmware file, then starts the server with dotnet and waits for its first output line,
 * which gives the port and the certificate thumbprint. From then on it sets the process-wide
 * default web proxy to that port and accepts only that certificate. Dispose removes the
 * certificate callback, stops the server and deletes the folder, but leaves the default proxy set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace BellaLin.Tests
{
    /// <summary>
    /// Starts the update server stand-in (stubs/UpdateServer) on a catalogue with a newer
    /// application and firmware, makes it the process's default proxy, and trusts its own
    /// certificate, and nothing else, for the test run.
    /// </summary>
    public sealed class UpdateServerFixture : IDisposable
    {
        public const string LatestApplication = "9.9.9";
        public const string LatestFirmware = "2.0";

        private readonly Process _server;
        private readonly string _thumbprint;

        public UpdateServerFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "update-server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            SetupFile = new byte[300000];
            // A fixed seed makes the setup file's bytes the same on every run, and the download
            // tests compare what they receive with SetupFile.
            new Random(1).NextBytes(SetupFile);
            File.WriteAllBytes(Path.Combine(Folder, "setup.exe"), SetupFile);
            File.WriteAllBytes(Path.Combine(Folder, "firm.bin"), new byte[] { 1, 2, 3 });
            File.WriteAllLines(Path.Combine(Folder, "catalogue.txt"), new[]
            {
                "application BarcodeUtility " + LatestApplication + " setup.exe",
                "firmware MAIN " + LatestFirmware + " firm.bin"
            });

            var testFolder = AppDomain.CurrentDomain.BaseDirectory;
            // The name of the folder above the test output, for example Debug in
            // bin/Debug/net10.0, selects the server build of the same configuration.
            var configuration = new DirectoryInfo(testFolder).Parent.Name;
            var server = Path.GetFullPath(Path.Combine(testFolder, "../../../../../stubs/UpdateServer/bin", configuration, "net10.0/UpdateServer.dll"));
            _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" --catalogue \"{Path.Combine(Folder, "catalogue.txt")}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // ReadLine blocks until the server prints its first line, so the constructor returns
            // only once the server is listening; that line is split on spaces, field 1 holding the
            // port and field 3 the thumbprint.
            var ready = _server.StandardOutput.ReadLine().Split(' ');
            Port = int.Parse(ready[1]);
            _thumbprint = ready[3];

            UseProxy(Port);
            // The callback is process-wide on ServicePointManager, and it accepts a certificate
            // only when its thumbprint equals the one the server reported.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                new X509Certificate2(certificate).Thumbprint == _thumbprint;
        }

        public string Folder { get; }

        public int Port { get; }

        public byte[] SetupFile { get; }

        /// <summary>
        /// Points the system's default proxy at a port on this machine.
        /// </summary>
        public void UseProxy(int port)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>
        /// A port that takes connections and never answers, for requests that hang until cancelled.
        /// </summary>
        public TcpListener StartSilentProxy()
        {
            // Port 0 lets the system choose a free loopback port, which is read back from
            // LocalEndpoint before it is used as the proxy port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Accepted clients are kept in the list so that the connections stay open without any
            // reply being sent; the loop ends only when accepting throws, such as after the caller
            // stops the listener.
            System.Threading.Tasks.Task.Run(() =>
            {
                var held = new System.Collections.Generic.List<TcpClient>();
                while (true)
                {
                    held.Add(listener.AcceptTcpClient());
                }
            });
            UseProxy(((IPEndPoint)listener.LocalEndpoint).Port);
            return listener;
        }

        public void Dispose()
        {
            // The callback is cleared before the server is killed and its folder deleted; the
            // default proxy is not reset here.
            ServicePointManager.ServerCertificateValidationCallback = null;
            _server.Kill();
            _server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
