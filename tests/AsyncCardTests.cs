/*
 * Tests for the async-card diagnostics. Each test starts from a fresh temp folder and device
 * settings in which the async card is marked logged in. It then either drives the Step 1
 * fault-select form or calls AsyncDataCollector.Start directly, and inspects the JSON payload,
 * whose items sit under appTroubleshootingExecuteData.data as itemCode and itemData pairs.
 * Screenshot tests start a local pyftpdlib server on the card's IP and FTP port and kill it in
 * finally, so a failed assert does not leave it running. xUnit disposes the class after each test,
 * and Dispose then calls Ui.CloseAll.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Nova.LCT.GigabitSystem.SystemConfig;
using Novc.Platform.DAL.Player.Access;
using Novc.Platform.DAL.Player.Access.Model;
using PingBossMain.AsyncCard;
using PingBossMain.OnLineCheck;
using Xunit;

namespace Tests
{
    public class AsyncCardTests : IDisposable
    {
        public void Dispose()
        {
            Ui.CloseAll();
        }

        /// <summary>
        /// Passed to Env.Devices to edit the settings JSON; asyncCard must be present, or indexing
        /// its null value throws.
        /// </summary>
        internal static void LoggedIn(JObject settings)
        {
            settings["asyncCard"]["logined"] = true;
        }

        /// <summary>
        /// Start's string result must be a JSON object, or JObject.Parse throws.
        /// </summary>
        private static JObject Collect(string rule, int applicationType, bool online)
        {
            return JObject.Parse(new AsyncDataCollector().Start(AsyncDeviceVersion.Instance().getSn(), rule, applicationType, online));
        }

        private static JArray Items(JObject payload)
        {
            return (JArray)payload["appTroubleshootingExecuteData"]["data"];
        }

        /// <summary>
        /// Returns the body the collector queued for one command key under the card's SN and
        /// SCREENCONFIG; First throws if that command was never sent.
        /// </summary>
        private static JObject Requested(string command)
        {
            return CommonUtils.FetchRequestQueueBy(AsyncDeviceVersion.Instance().getSn(), LoginType.SCREENCONFIG).Received.First(r => r.Key == command).Value;
        }

        [Fact]
        public void BrightnessExportZipsTheCardsAnswers()
        {
            Env.NewTemp(false);
            FrmOnLineCheck_Step1_FaultSelect form = Ui.Step1(Env.Devices(LoggedIn));
            // Index 2 is the entry whose export yields RULE-10004, as the asserts below check.
            Ui.Select(form, 2);
            Ui.Click(form, "btnExportCheckData");

            Assert.Equal("导出诊断数据成功！", Ui.Message());
            Dictionary<string, string> zip = SyncCardTests.DesktopZip("TC0A1B2C3D4E5F02");
            // Ordinal order is fixed here: '-' (0x2D) sorts before '.' (0x2E), so the -00.oscfg
            // entry comes before the .json entry.
            Assert.Equal(new[] { "TC0A1B2C3D4E5F02-00.oscfg", "TC0A1B2C3D4E5F02.json" }, zip.Keys.OrderBy(k => k, StringComparer.Ordinal));
            JObject payload = JObject.Parse(zip["TC0A1B2C3D4E5F02.json"]);
            Assert.Equal("RULE-10004", (string)payload["code"]);
            Assert.Equal("TC0A1B2C3D4E5F02", (string)payload["sn"]);
            Assert.Equal(3, (int)payload["applicationType"]);
            // Items keep the collector's order, not code order: 000040 comes before 000020.
            Assert.Equal(new[] { "10004-000001", "10004-000040", "10004-000020", "10004-000060" }, Items(payload).Select(i => (string)i["itemCode"]));
            JObject sample = JObject.Parse(File.ReadAllText(Path.Combine(Env.Sample, "device.json")));
            // Index 2 is 10004-000020, and its data must be the sample's canned answer to command
            // 4003-2-1, unchanged.
            Assert.True(JToken.DeepEquals(sample["asyncCard"]["answers"]["4003-2-1"], Items(payload)[2]["itemData"]));
            // The zipped payload must match byte for byte the copy kept in the temp OnLineCheck
            // folder under the rule code.
            Assert.Equal(zip["TC0A1B2C3D4E5F02.json"], File.ReadAllText(Path.Combine(Env.Temp, "OnLineCheck", "RULE-10004.json")));
        }

        [Fact]
        public void UnansweredCommandStandsAsItsErrorAndTheRunGoesOn()
        {
            Env.NewTemp(false);
            Env.Devices(j =>
            {
                LoggedIn(j);
                ((JObject)j["asyncCard"]["answers"]).Remove("4002-2-1");
            });

            // With no answer for 4002-2-1, the collector still returns all four items:
            // 10004-000040 holds ErrorCode 404 instead of data, and the later 10004-000060 is
            // still collected.
            JArray items = Items(Collect("RULE-10004", 3, false));

            Assert.Equal(4, items.Count);
            Assert.Equal("10004-000040", (string)items[1]["itemCode"]);
            Assert.Equal(404, (int)items[1]["itemData"]["ErrorCode"]);
            Assert.Equal("10004-000060", (string)items[3]["itemCode"]);
        }

        /// <summary>The card's FTP server, serving the sample screenshot.</summary>
        private static Process Ftp()
        {
            AsyncDeviceVersion card = AsyncDeviceVersion.Instance();
            // The credentials are derived from the card's SN; Substring throws if the SN is
            // shorter than eight characters.
            Process ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i {card.getIpAdress()} -p {card.getFtpPort()} -u admin -P \"{card.getSn().Substring(card.getSn().Length - 8)}<FTP_PASSWORD_SUFFIX>\" -d \"{Path.Combine(Env.Sample, "ftp")}\"")
            { UseShellExecute = false, RedirectStandardError = true });
            // Polls until a TCP connect succeeds, so the collector is not started before the
            // server listens.
            Ui.WaitFor(() => Listening(card.getIpAdress(), card.getFtpPort()) ? "up" : null, 20);
            return ftp;
        }

        [Fact]
        public void ScreenshotIsAskedAtTheAnsweredSizeAndEmbedded()
        {
            Env.NewTemp(false);
            Env.Devices(LoggedIn);
            string folder = Path.Combine(Env.Sample, "ftp");
            Process ftp = Ftp();
            try
            {
                JArray items = Items(Collect("RULE-10001", 3, false));

                // The screenshot request must carry 1920 x 1080, and item 0000-9999 must hold
                // exactly the body sent for 3004-1-1.
                JObject screenshot = Requested("3002-1-2");
                Assert.Equal(1920, (int)screenshot["width"]);
                Assert.Equal(1080, (int)screenshot["height"]);
                Assert.True(JToken.DeepEquals(items.First(i => (string)i["itemCode"] == "0000-9999")["itemData"], Requested("3004-1-1")));
                // Offline, the screenshot fetched over FTP is embedded as the Base64 of the served
                // file.
                Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(Path.Combine(folder, "screenshot.png"))), (string)items.First(i => (string)i["itemCode"] == "10001-0013")["itemData"]["data"]);
            }
            finally
            {
                ftp.Kill();
                ftp.WaitForExit();
            }
        }

        /// <summary>
        /// The TcpClient constructor connects; a SocketException means nothing listens there, and
        /// any other exception is not caught.
        /// </summary>
        private static bool Listening(string host, int port)
        {
            try
            {
                new TcpClient(host, port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void OnlineScreenshotIsUploadedAndSentAsItsPath()
        {
            Env.NewTemp(true);
            // Online mode needs the cloud hosts loaded from the local records before collecting.
            ReportDataHelper.GetRealHostByLocalRecord();
            Env.Devices(LoggedIn);
            Process ftp = Ftp();
            try
            {
                JObject payload = Collect("RULE-10001", 4, true);

                // Online with application type 4, the item holds the uploaded file's server path,
                // /files/....png, not Base64.
                string path = (string)Items(payload).First(i => (string)i["itemCode"] == "10001-0013")["itemData"]["data"];
                Assert.StartsWith("/files/", path);
                Assert.EndsWith(".png", path);
                Assert.Equal(4, (int)payload["applicationType"]);
            }
            finally
            {
                ftp.Kill();
                ftp.WaitForExit();
            }
        }
    }
}
