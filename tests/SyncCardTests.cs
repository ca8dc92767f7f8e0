/*
 * Checks how the sync-card diagnosis model is built and exported. A register table written into
 * the device file sets what each card read returns, and the monitoring-data file sets the screens.
 * OnLineCheckCfg_SyncCardArgs.GetSyncModel_BalckScreen turns both into an OnLineCheckCfg whose
 * first group lists items by code. Export tests drive the form and read the zip it leaves on the
 * Desktop; the other tests call the builder and MarsDataReaderHelper directly. Card must run
 * before the builder, because it sets the static ServerProxy the builder reads through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.LCT.Message.Client;
using PingBossMain.OnLineCheck;
using PingBossMain.SyncCard;
using Xunit;

namespace Tests
{
    public class SyncCardTests : IDisposable
    {
        public void Dispose()
        {
            Ui.CloseAll();
        }

        /// <summary>The zip's entries by name, the newest zip of sn on the Desktop.</summary>
        internal static Dictionary<string, string> DesktopZip(string sn)
        {
            // Only zips named sn-*.zip on the current user's Desktop count; the newest by write
            // time is taken, so an older leftover does not mask this run.
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string path = Directory.GetFiles(desktop, sn + "-*.zip").OrderBy(File.GetLastWriteTime).Last();
            using (ZipFile zip = new ZipFile(path))
            {
                // Entry names lose a leading '/', and every entry is read in full as text.
                Dictionary<string, string> entries = zip.Cast<ZipEntry>().ToDictionary(e => e.Name.TrimStart('/'), e => new StreamReader(zip.GetInputStream(e)).ReadToEnd());
                zip.Close();
                // Deleted after reading, so the Desktop holds no zip for the next run to pick up.
                File.Delete(path);
                return entries;
            }
        }

        private static LCTServerProxy Card(Dictionary<string, string> registers)
        {
            // Replaces the whole registers section. Keys join card indices and a hex address, as
            // in 0-0-0-02000001, and values are space-separated hex bytes.
            LCTServerProxy proxy = Env.Devices(j => j["registers"] = JObject.FromObject(registers));
            // The builder reads through this static proxy, so it keeps the last test's proxy until
            // Card is called again.
            OnLineCheckCfg_SyncCardArgs.ServerProxy = proxy;
            return proxy;
        }

        private static List<string> ItemCodes(OnLineCheckCfg model)
        {
            // Codes of the first group's items, in the order the builder added them.
            return model.data[0].data.Select(i => i.itemCode).ToList();
        }

        [Fact]
        public void ExportZipsTheScreenModelAndItsConfiguration()
        {
            Env.NewTemp(false);
            Env.MonitorData("SC0A1B2C3D4E5F01");
            FrmOnLineCheck_Step1_FaultSelect form = Ui.Step1(Env.Devices());
            // Index 0 is the first fault, which the export turns into a RULE-20001 model.
            Ui.Select(form, 0);
            Ui.Click(form, "btnExportCheckData");

            Assert.Equal("导出诊断数据成功！", Ui.Message());
            Dictionary<string, string> zip = DesktopZip("SC0A1B2C3D4E5F01");
            // Both zip entries are named after the renamed screen.
            Assert.Equal(new[] { "SC0A1B2C3D4E5F01.json", "SC0A1B2C3D4E5F01.oscfg" }, zip.Keys.OrderBy(k => k));
            OnLineCheckCfg model = JsonConvert.DeserializeObject<OnLineCheckCfg>(zip["SC0A1B2C3D4E5F01.json"]);
            Assert.Equal("RULE-20001", model.code);
            Assert.Equal("SC0A1B2C3D4E5F01", model.sn);
            Assert.Equal(new[] { "20001-0001", "20001-0002", "20001-0003", "20001-0004", "20001-0005" }, ItemCodes(model));
            // The .oscfg entry is JSON whose FirstSenderSN also carries that name.
            Assert.Equal("SC0A1B2C3D4E5F01", (string)JObject.Parse(zip["SC0A1B2C3D4E5F01.oscfg"])["FirstSenderSN"]);
        }

        [Fact]
        public void ExportWithoutMonitoringDataFailsAndAsksTheMonitorAgain()
        {
            Env.NewTemp(false);
            FrmOnLineCheck_Step1_FaultSelect form = Ui.Step1(Env.Devices());
            Ui.Select(form, 0);
            Ui.Click(form, "btnExportCheckData");

            // Without MonitorData the OnLineCheck folder is empty, so the export fails with code
            // 5101.
            Assert.Equal("导出诊断数据失败，请重试！[5101]", Ui.Message());
            // The count is exact: one request more or fewer fails the test.
            Assert.Equal(2, Env.Count(Env.Log, "[monitor] command 58"));
        }

        [Fact]
        public void AllBlackModelReadsMonitoringDataAndRegisters()
        {
            Env.NewTemp(false);
            Env.MonitorData("SC0A1B2C3D4E5F01");
            // Register 02000001 at 0-0-0 and register 09000000 on sender 0, the same keys the
            // read-helper test uses.
            Card(new Dictionary<string, string> { { "0-0-0-02000001", "00" }, { "0-09000000", "FF FF FF FF" } });

            OnLineCheckCfg model = OnLineCheckCfg_SyncCardArgs.GetSyncModel_BalckScreen("RULE-20001", "全屏黑屏", out List<SyncCardOnlineModel> screens, "SC0A1B2C3D4E5F01", false);

            Assert.Equal(new[] { "20001-0001", "20001-0002", "20001-0003", "20001-0004", "20001-0005" }, ItemCodes(model));
            List<OnLineCheckCfg_Base> items = model.data[0].data;
            // Items are typed by code: item 0 holds sender monitor info, item 1 screen monitor
            // data, and items 2 to 4 plain values.
            Assert.Equal(new[] { 0, 1 }, ((List<SyncCardOnlineModel_SendCardMonitorInfo>)items[0].itemData).Select(s => s.deviceWorkState));
            Assert.Equal(2, ((List<SyncCardOnlineModel_ScreenMonitorData>)items[1].itemData).Count);
            Assert.Equal(0, items[2].itemData);
            Assert.Equal("OPEN", items[3].itemData);
            // False here matches the FF FF FF FF case of the licence theory below.
            Assert.Equal(false, items[4].itemData);
            Assert.Equal("SC0A1B2C3D4E5F01", screens.Single().sn);
            Assert.Equal(0, screens[0].config_info.ratio);
        }

        [Fact]
        public void OtherRulesCarryTheHdrOfSendersAndReceivers()
        {
            Env.NewTemp(false);
            Env.MonitorData("SC0A1B2C3D4E5F01");
            Card(new Dictionary<string, string> { { "0-020001EA", "58" }, { "0-02200117", "58" }, { "0-0-0-02000224", "30" }, { "0-0-1-02000224", "20" }, { "0-0-0-02000100", "01" }, { "0-09000000", "FF FF FF FF" } });

            // RULE-20003 yields two items, with code 0002 ahead of 0001.
            OnLineCheckCfg model = OnLineCheckCfg_SyncCardArgs.GetSyncModel_BalckScreen("RULE-20003", "闪屏", out List<SyncCardOnlineModel> screens, "SC0A1B2C3D4E5F01", false);

            Assert.Equal(new[] { "20003-0002", "20003-0001" }, ItemCodes(model));
            List<SupportHdrModel> hdr = (List<SupportHdrModel>)model.data[0].data[1].itemData;
            // The two HDR entries differ in status, while senderSwitch is true for both.
            Assert.Equal(new[] { true, false }, hdr.Select(h => h.status));
            Assert.All(hdr, h => Assert.True(h.senderSwitch));
            Assert.Equal(new[] { true, false }, screens[0].sendCardMonitorInfo.Select(s => s.senderSwitch));
            Assert.Equal("CLOSE", screens[0].config_info.state);
        }

        [Fact]
        public void UnreadableMonitoringDataIsAskedAgainAndTheModelRebuilt()
        {
            Env.NewTemp(false);
            // A truncated JSON array that the builder cannot parse.
            File.WriteAllText(Path.Combine(Env.Temp, "OnLineCheck", "DataAcquisition_MonitorData.json"), "[{");
            Card(new Dictionary<string, string> { { "0-09000000", "FF FF FF FF" } });

            // Runs off the test thread because the builder waits for readable data; the out value
            // is not needed.
            Task<OnLineCheckCfg> build = Task.Run(() => OnLineCheckCfg_SyncCardArgs.GetSyncModel_BalckScreen("RULE-20001", "全屏黑屏", out List<SyncCardOnlineModel> screens, "SC0A1B2C3D4E5F01", false));
            // Waits up to ten seconds for the builder to log its request for monitoring data; only
            // then is valid data written.
            Ui.WaitFor(() => Env.Log.Contains("[monitor] command 58") ? "asked" : null, 10);
            Env.MonitorData("SC0A1B2C3D4E5F01");

            // Result blocks until the rebuilt model is done and fails if the builder gave up on
            // the bad file.
            Assert.Equal(new[] { "20001-0001", "20001-0002", "20001-0003", "20001-0004", "20001-0005" }, ItemCodes(build.Result));
        }

        [Theory]
        [InlineData("FF FF FF FF", false)]
        [InlineData("20 01 01 00", true)]
        [InlineData("99 12 31 23", false)]
        public void LicenceEndDecidesExpiry(string licenceEnd, bool expired)
        {
            Env.NewTemp(false);
            Env.MonitorData("SC0A1B2C3D4E5F01");
            Card(new Dictionary<string, string> { { "0-09000000", licenceEnd } });

            // Item 4 is the expiry flag derived from register 09000000.
            OnLineCheckCfg model = OnLineCheckCfg_SyncCardArgs.GetSyncModel_BalckScreen("RULE-20001", "全屏黑屏", out List<SyncCardOnlineModel> screens, "", false);

            Assert.Equal(expired, model.data[0].data[4].itemData);
        }

        [Fact]
        public void RegisterReadsGiveHexTextOrAnError()
        {
            Env.NewTemp(false);
            // Seventeen bytes, 00 to 10 in hex, one more than fits on a line.
            string bytes = string.Join(" ", Enumerable.Range(0, 17).Select(i => i.ToString("X2")));
            LCTServerProxy proxy = Card(new Dictionary<string, string> { { "0-09000000", "FF FF FF FF" }, { "1-2-3-02000001", bytes } });

            Assert.Equal("FF FF FF FF", MarsDataReaderHelper.ReadSenderPara(proxy, "COM3", "09000000", "4", 0, "licence"));
            // Length 1 returns one byte from the 1-2-3 key.
            Assert.Equal("00", MarsDataReaderHelper.ReadScanerPara(proxy, "COM3", "02000001", "1", 1, 2, 3, "brightness"));
            // Length 11 in hex asks for all 17 bytes: sixteen on the first line, each followed by
            // a space, then \r\n and the last byte.
            Assert.Equal("00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F \r\n10", MarsDataReaderHelper.ReadScanerPara(proxy, "COM3", "02000001", "11", 1, 2, 3, "brightness"));
            // Receiver index 4 has no register key, so the read fails.
            Assert.Equal("Error:读取参数失败", MarsDataReaderHelper.ReadScanerPara(proxy, "COM3", "02000001", "1", 1, 2, 4, "brightness"));
            // The registers answer only on COM3; COM9 gives the same read error.
            Assert.Equal("Error:读取参数失败", MarsDataReaderHelper.ReadSenderPara(proxy, "COM9", "09000000", "4", 0, "licence"));
            // An empty address is refused with its own error instead of the read error.
            Assert.Equal("Error:参数不能为空", MarsDataReaderHelper.ReadScanerPara(proxy, "COM3", "", "1", 1, 2, 3, "brightness"));
        }
    }
}
