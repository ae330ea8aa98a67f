/*
 * Tests for update checks and downloads run against the single UpdateServerFixture shared by the
 * whole class. Some tests point the default proxy at a closed port or at a silent listener, so the
 * constructor and Dispose set it back to the server's port around every test. The expected results
 * follow from the fixture's catalogue: application 9.9.9 and firmware 2.0 are the latest versions,
 * and every download must match the seeded SetupFile bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.Model;
using Norvirex.AppDevKit.UpdateCheck;
using Norvirex.AppDevKit.UpdateCheck.ETC.Log;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;
using Norvirex.AppDevKit.UpdateCheck.Models.Devices;
using Xunit;
using UpdateCheckResult = BellaLin.Model.UpdateCheckResult;

namespace BellaLin.Tests
{
    public class UpdateTests : IClassFixture<UpdateServerFixture>, IDisposable
    {
        private readonly UpdateServerFixture _server;

        public UpdateTests(UpdateServerFixture server)
        {
            _server = server;
            _server.UseProxy(_server.Port);
        }

        public void Dispose()
        {
            _server.UseProxy(_server.Port);
        }

        [Fact]
        public async Task CheckUpdateFindsTheNewerVersion()
        {
            // Without explicit version information the check uses the application's own versions,
            // which the test expects to be older than the catalogue's 9.9.9.
            var result = await new UpdateCheckService().CheckUpdate(false, CancellationToken.None);

            Assert.Equal(UpdateCheckResult.Succeeded, result.Result);
            Assert.Equal(UpdateCheckResultType.Newer, result.Information.Result);
            Assert.Equal(UpdateServerFixture.LatestApplication, result.Information.LatestVersion);
            Assert.EndsWith("/download/setup.exe", result.Information.URL);
        }

        [Fact]
        public async Task CheckUpdateOnTheLatestVersionSaysLatest()
        {
            // Reporting exactly the catalogue version is expected to give Latest with no download
            // URL.
            var info = new ApplicationsInformation("BCUV2", "NotUsed", "0409", new ApplicationVersion("BarcodeUtility", UpdateServerFixture.LatestApplication));

            var result = await new UpdateCheckService().CheckUpdate(info, false, CancellationToken.None);

            Assert.Equal(UpdateCheckResult.Succeeded, result.Result);
            Assert.Equal(UpdateCheckResultType.Latest, result.Information.Result);
            Assert.Null(result.Information.URL);
        }

        [Fact]
        public async Task CheckUpdateWithTheServerDownFails()
        {
            // The port is taken and then released, so nothing listens on it; requests through the
            // proxy are refused and the check is expected to report Failed.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            _server.UseProxy(port);

            var result = await new UpdateCheckService().CheckUpdate(false, CancellationToken.None);

            Assert.Equal(UpdateCheckResult.Failed, result.Result);
        }

        [Fact]
        public async Task CheckUpdateCancelledWhileWaitingIsCancelled()
        {
            var silent = _server.StartSilentProxy();
            // The silent proxy never answers, so only the token's 500 ms timeout can end the
            // request, and the result must be Cancelled rather than Failed.
            var cancel = new CancellationTokenSource(500);

            var result = await new UpdateCheckService().CheckUpdate(false, cancel.Token);

            Assert.Equal(UpdateCheckResult.Cancelled, result.Result);
            silent.Stop();
        }

        [Fact]
        public async Task DownloadFileFetchesTheUpdateWithProgress()
        {
            var check = await new UpdateCheckService().CheckUpdate(false, CancellationToken.None);
            var path = Path.Combine(_server.Folder, "downloaded.exe");
            var progress = new List<int>();

            // The download runs on a pool thread and the progress callback may be called from
            // other threads, hence the lock around the list; a finished download must report 100
            // at least once.
            var result = await Task.Run(() => new DownloadService().DownloadFile(new Uri(check.Information.URL), path, p => { lock (progress) progress.Add(p); }, CancellationToken.None));

            Assert.Equal(DownloadResult.Succeeded, result);
            Assert.Equal(_server.SetupFile, File.ReadAllBytes(path));
            Assert.Contains(100, progress);
        }

        [Fact]
        public async Task DownloadCancelledWhileWaitingIsCancelled()
        {
            var silent = _server.StartSilentProxy();
            var cancel = new CancellationTokenSource(500);
            var path = Path.Combine(_server.Folder, "cancelled.exe");

            // The request goes to the silent proxy, so the host in the URL is never reached; only
            // cancellation after 500 ms can end the download.
            var result = await Task.Run(() => new DownloadService().DownloadFile(new Uri("https://firmverup.example/download/setup.exe"), path, p => { }, cancel.Token));

            Assert.Equal(DownloadResult.Cancelled, result);
            silent.Stop();
        }

        [Fact]
        public async Task FirmwareCheckFindsTheNewerFirmware()
        {
            // Firmware MAIN at 1.0 against the catalogue's 2.0 is expected to give a single Newer
            // result carrying 2.0.
            var firmware = new FirmwareInformation("MODEL", "SERIAL", new FirmwareVersion("MAIN", "1.0"));

            var result = await new UpdateChecker().CheckUpdatesForFirmwareAsnyc(firmware);

            var update = Assert.Single(result.UpdateCheckResults);
            Assert.Equal(UpdateCheckResultType.Newer, update.Value.Result);
            Assert.Equal(UpdateServerFixture.LatestFirmware, update.Value.LatestVersion);
        }

        [Fact]
        public async Task UpdateToolCheckAnswersFirmwareAndApplicationsInOneRequest()
        {
            var firmware = new FirmwareInformation("MODEL", "SERIAL", new FirmwareVersion("MAIN", UpdateServerFixture.LatestFirmware));
            // BarcodeUtility 1.0 is below the catalogue's 9.9.9 and is expected to be Newer, while
            // Other is expected to be Latest; the results are checked in the order the versions
            // are given.
            var application = new ApplicationsInformation("BCUV2", "NotUsed", "0409", new ApplicationVersion("BarcodeUtility", "1.0"), new ApplicationVersion("Other", "1.0"));

            var log = new RequestLog();

            var result = await new UpdateChecker(log).CheckUpdatesForUpdateToolAsnyc(new[] { firmware }, new[] { application }, WebRequest.DefaultWebProxy, InspectMode.DEBUG);

            // The debug inspect mode is checked through the request XML that the logger captured.
            Assert.Contains("<Inspect>true</Inspect>", log.Request);

            Assert.Equal(UpdateCheckResultType.Latest, Assert.Single(Assert.Single(result.FirmwareUpdateInformations).UpdateCheckResults).Value.Result);
            var applications = Assert.Single(result.ApplicationsUpdateInformations).UpdateCheckResults;
            Assert.Equal(new[] { UpdateCheckResultType.Newer, UpdateCheckResultType.Latest }, applications.Select(a => a.Value.Result).ToArray());
        }

        /// <summary>
        /// Logger that keeps only the XML labelled "Request"; each new request overwrites the
        /// previous one.
        /// </summary>
        private class RequestLog : ILogger
        {
            public string Request;

            public void WriteXML(string xml, string label)
            {
                if (label == "Request") Request = xml;
            }
        }

        [Fact]
        public async Task DownloadsReturnTheServedFile()
        {
            var url = "https://firmverup.example/download/setup.exe";
            var checker = new UpdateChecker();

            // Both download helpers, the stream one and the byte-array one, must return exactly
            // the fixture's setup file.
            using (var stream = await UpdateCheckerExtension.DownloadFileAsync(checker, url))
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                Assert.Equal(_server.SetupFile, copy.ToArray());
            }
            Assert.Equal(_server.SetupFile, await UpdateCheckerExtension.DownloadFileAsyncByByteArray(checker, url));
        }
    }
}
