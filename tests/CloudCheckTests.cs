/*
 * UI and HTTP tests for the online check. CloudCheckTests drives the Step 1 form, then the Step 2
 * loading form, then the Step 3 result form for a screen SN the cloud has not seen. Controls are
 * found by name and read on the UI thread through the Ui helpers, and each wait polls until its
 * lambda returns non-null. ReportDataHelperTests checks how ReportDataHelper picks its two hosts
 * from the local server-list and record files, that Post waits for a slow answer, and the
 * registration check. The tests share static state: ReportDataHelper's hosts and
 * StaticRegisterAccount, and OnLineCheckUIHelper's Step 3 reference. A test sets whatever it
 * depends on before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.LCT.GigabitSystem.CloudServerManager;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.SystemConfig;
using PingBossMain.OnLineCheck;
using RestSharp;
using Xunit;

namespace Tests
{
    public class CloudCheckTests : IDisposable
    {
        public void Dispose()
        {
            Ui.CloseAll();
        }

        /// <summary>Step 1 online for a screen the cloud has not seen.</summary>
        private static FrmOnLineCheck_Step1_FaultSelect Start(out string sn, Action<JObject> edit = null)
        {
            // "SC" plus 14 uppercase hex digits gives a new 16-character SN on each run. Clearing
            // the static Step 3 reference keeps Result from returning a form left by an earlier
            // test.
            string screen = sn = "SC" + Guid.NewGuid().ToString("N").Substring(0, 14).ToUpper();
            Env.NewTemp(true);
            OnLineCheckUIHelper.frmOnLineCheck_Step3_ResultShow = null;
            return Ui.Step1(Env.Devices(j =>
            {
                j["firstSenderSN"] = screen;
                edit?.Invoke(j);
            }));
        }

        /// <summary>
        /// Waits for a visible Step 3 form other than previous, so a second check waits for its new
        /// form instead of the old one.
        /// </summary>
        private static FrmOnLineCheck_Step3_ResultShow Result(FrmOnLineCheck_Step3_ResultShow previous = null)
        {
            return Ui.WaitFor(() =>
            {
                FrmOnLineCheck_Step3_ResultShow form = OnLineCheckUIHelper.frmOnLineCheck_Step3_ResultShow;
                return form != null && form != previous && form.Visible ? form : null;
            });
        }

        /// <summary>
        /// The failure counts as shown only when both the message label and the retry button are
        /// visible; the label's text is returned.
        /// </summary>
        private static string Failure(FrmOnLineCheck_Step2_StartLoading step2)
        {
            Label message = Ui.Find<Label>(step2, "lblFaieMessage");
            Button retry = Ui.Find<Button>(step2, "btnTryAgain");
            return Ui.WaitFor(() => message.Visible && retry.Visible ? message.Text : null);
        }

        /// <summary>
        /// Reads the row's cell values on the UI thread; a null cell value throws.
        /// </summary>
        private static List<string> Row(DataGridView grid, int index)
        {
            return Ui.Get(() => grid.Rows[index].Cells.Cast<DataGridViewCell>().Select(c => c.Value.ToString()).ToList());
        }

        [Fact]
        public void SyncCheckRegistersTheScreenThenShowsTheDiagnosisAndChecksAgain()
        {
            FrmOnLineCheck_Step1_FaultSelect form = Start(out string sn);
            // Monitoring data for this SN must exist before the check, or it fails with 5011, as a
            // later test shows.
            Env.MonitorData(sn);
            Ui.Select(form, 0);
            Ui.Click(form, "btnCheckOnline");

            FrmOnLineCheck_Step3_ResultShow result = Result();
            List<string> texts = Ui.Texts(result);
            Assert.Contains("【检查项1】：1张发送卡通讯异常", texts);
            Assert.Contains("【建议排查项】：请检查发送卡的电源和网线", texts);
            Assert.Contains("【检查项3】：屏体亮度：100 %", texts);
            // The async card is not logged in here, so the saved config is named after the first
            // sender SN.
            Assert.True(File.Exists(Path.Combine(Env.Temp, "OnLineCheck", "offlinedata", sn + ".oscfg")));

            Ui.Click(result, "btnTrayAgain");
            FrmOnLineCheck_Step3_ResultShow again = Result(result);
            Assert.Contains("【检查项1】：1张发送卡通讯异常", Ui.Texts(again));
            // The unregistered-export log line must appear exactly once across both runs, so the
            // second check does not export again.
            Assert.Equal(1, Env.Count(Env.Log, "[未注册导出Oscfg文件]"));
            // The registration query is logged with the SN and this machine's MAC.
            Assert.Contains($"hasRegistedDevice =[{{\"sn\":\"{sn}\",\"mac\":\"{ShenceDataConfig.Instance().getMac()}\"}}]", Env.Log);
        }

        [Fact]
        public void AsyncBrightnessCheckShowsTheTaskAndMappingTables()
        {
            FrmOnLineCheck_Step1_FaultSelect form = Start(out string sn, AsyncCardTests.LoggedIn);
            Ui.Select(form, 2);
            Ui.Click(form, "btnCheckOnline");

            FrmOnLineCheck_Step3_ResultShow result = Result();
            List<string> texts = Ui.Texts(result);
            Assert.Contains("【检查项1】：10004-000001：手动亮度模式", texts);
            Assert.Contains("【检查项2】：10004-000040：定时任务", texts);
            // Cells are compared as their ToString text, in grid column order.
            Assert.Equal(new[] { "08:00:00", "定时 80%", "每天", "2026-01-01～2027-12-31", "启用" }, Row(Ui.Find<DataGridView>(result, "dgvBrightTask"), 0));
            DataGridView mapping = Ui.Find<DataGridView>(result, "dgvBrightMapping");
            Assert.Equal(new[] { "1000", "100" }, Row(mapping, 1));
        }

        [Fact]
        public void ResultViewFiltersFollowsTheRuleAndLinksToTheDetail()
        {
            Env.NewTemp(true);
            ReportDataHelper.GetRealHostByLocalRecord();
            // Three items: one abnormal item with a suggestion and two normal items. A {xxx} in a
            // text is filled from its value list, so 1 gives "1张…", and HDR's '1' is shown as the
            // text for on.
            CheckResultModel model = JsonConvert.DeserializeObject<CheckResultModel>(@"{'code':'RULE-20002','status':'2','id':'7','sid':'SC01','deviceTroubleshootingItems':[
                {'abnormalCode':'ERROR-20002-000010','errorText':'{xxx}张发送卡通讯异常','normalCode':'','normalText':'','suggestCode':'S','suggestText':'检查网线','value':[{'name':'N','value':1}]},
                {'abnormalCode':'','errorText':'','normalCode':'NORMAL-20002-000020','normalText':'接收卡工作正常','suggestCode':'','suggestText':'','value':[]},
                {'abnormalCode':'','errorText':'','normalCode':'NORMAL-20002-000040','normalText':'HDR：{xxx}','suggestCode':'','suggestText':'','value':[{'name':'NORMAL-20002-000040-0001','value':'1'}]}]}");
            FrmOnLineCheck_Step3_ResultShow result = Ui.Get(() =>
            {
                FrmOnLineCheck_Step3_ResultShow form = new FrmOnLineCheck_Step3_ResultShow(0, 0, model);
                form.Show(Ui.Host);
                return form;
            });

            List<string> texts = Ui.Texts(result);
            // Only the labels starting with the check-item marker are compared, in order.
            Assert.Equal(new[] { "【检查项1】：1张发送卡通讯异常", "【检查项2】：接收卡工作正常", "【检查项3】：HDR：开启" }, texts.Where(t => t.StartsWith("【检查项")));
            Assert.Equal(new[] { "1.检查视频线材是否匹配", "2.检查输入源画面是否正常", "3.其他情况请联系客服400-000-0000提供支持", "4.点击此处" }, texts.Where(t => char.IsDigit(t[0])));
            // btnSuggest narrows the view to abnormal items; btnAll brings back all three.
            Ui.Click(result, "btnSuggest");
            Assert.Equal(new[] { "【检查项1】：1张发送卡通讯异常" }, Ui.Texts(result).Where(t => t.StartsWith("【检查项")));
            Ui.Click(result, "btnAll");
            Assert.Equal(3, Ui.Texts(result).Count(t => t.StartsWith("【检查项")));

            Ui.Get(() =>
            {
                LinkLabel link = Ui.All(result).OfType<LinkLabel>().Single(l => Equals(l.Tag, 1));
                try
                {
                    // OnLinkClicked is protected, and no public member raises LinkClicked, so it
                    // is invoked through reflection with the link's first Link.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                }
                catch (TargetInvocationException)
                {
                    // Process.Start may find no browser here; the link's URL is logged before it.
                }
                return link;
            });
            // The logged URL must carry the sid and id from the model and type=1.
            Assert.Contains($"urlStr=[{ReportDataHelper.OnLineCheckHost}/#/diagnosisTopo/SC01/7?from=lct&type=1]", Env.Log);

            Ui.Click(result, "btnClose");
            Assert.True(Ui.Get(() => result.IsDisposed || !result.Visible));
            // Closing hides or disposes the form without a Yes result.
            Assert.NotEqual(DialogResult.Yes, result.DialogResult);
        }

        [Fact]
        public void MissingMonitoringDataFailsWith5011UntilTheDataIsThere()
        {
            FrmOnLineCheck_Step1_FaultSelect form = Start(out string sn);
            Ui.Select(form, 0);
            Ui.Click(form, "btnCheckOnline");

            FrmOnLineCheck_Step2_StartLoading step2 = Ui.WaitFor(() => Application.OpenForms.OfType<FrmOnLineCheck_Step2_StartLoading>().FirstOrDefault());
            // Without monitoring data, Step 2 shows code 5011 with the retry button.
            Assert.Equal("读取屏体信息失败，请重试[5011]", Failure(step2));
            Assert.Equal("诊断失败", Ui.Find<Label>(step2, "lblStatus").Text);
            // The monitoring command 58 must be logged exactly twice before the failure shows.
            Assert.Equal(2, Env.Count(Env.Log, "[monitor] command 58"));

            Env.MonitorData(sn);
            Ui.Click(step2, "btnTryAgain");
            // Once the data exists, a retry from Step 2 reaches the result form.
            Assert.Contains("【检查项1】：1张发送卡通讯异常", Ui.Texts(Result()));
        }

        [Fact]
        public void RefusedSignInFailsWith5002()
        {
            FrmOnLineCheck_Step1_FaultSelect form = Start(out string sn);
            Env.MonitorData(sn);
            // A blank account makes the cloud sign-in fail, which Step 2 reports as 5002.
            ReportDataHelper.StaticRegisterAccount = "";
            Ui.Select(form, 0);
            Ui.Click(form, "btnCheckOnline");

            FrmOnLineCheck_Step2_StartLoading step2 = Ui.WaitFor(() => Application.OpenForms.OfType<FrmOnLineCheck_Step2_StartLoading>().FirstOrDefault());
            Assert.Equal("读取屏体信息失败，请重试[5002]", Failure(step2));
        }
    }

    public class ReportDataHelperTests
    {
        /// <summary>
        /// Both server lists pair a node with label A or B. The two record files give the saved
        /// backup host and the saved ICare host.
        /// </summary>
        private static void Hosts(string backupHost, string icareHost)
        {
            Env.NewTemp(false);
            File.WriteAllText(Path.Combine(Env.Temp, "ServerList_PingBoss.txt"), "[{'node':'http://a.example','label':'A','vnnox':'a.example'},{'node':'http://b.example','label':'B','vnnox':'b.example'}]");
            File.WriteAllText(Path.Combine(Env.Temp, "ServerList_ICare.txt"), "[{'node':'ia.example','label':'A'},{'node':'ib.example','label':'B'}]");
            File.WriteAllText(Path.Combine(Env.Temp, "account_backup_Host.txt"), backupHost);
            File.WriteAllText(Path.Combine(Env.Temp, "account_screenregisted_Host.txt"), icareHost);
        }

        [Fact]
        public void BackupHostIsPairedWithTheICareNodeOfItsLabel()
        {
            // The trailing CRLF is trimmed, b.example matches label B, and label B selects
            // ib.example from the ICare list.
            Hosts("http://b.example\r\n", "ia.example");
            ReportDataHelper.GetRealHostByLocalRecord();
            Assert.Equal("http://b.example", ReportDataHelper.OnLineCheckHost);
            Assert.Equal("ib.example", ReportDataHelper.OnLineCheckHost_ICare);
        }

        [Fact]
        public void ICareHostPicksThePingBossNodeOfItsLabel()
        {
            // With no backup host, the ICare record selects label B, and label B selects the
            // PingBoss node.
            Hosts("", "ib.example\n");
            ReportDataHelper.GetRealHostByLocalRecord();
            Assert.Equal("http://b.example", ReportDataHelper.OnLineCheckHost);
            Assert.Equal("ib.example", ReportDataHelper.OnLineCheckHost_ICare);
        }

        [Fact]
        public void MissingServerListsKeepTheHosts()
        {
            // With the ICare list deleted, the recorded hosts are not applied; both keep the
            // values asserted below.
            Hosts("http://b.example", "ib.example");
            File.Delete(Path.Combine(Env.Temp, "ServerList_ICare.txt"));
            ReportDataHelper.GetRealHostByLocalRecord();
            Assert.Equal("https://www.checkhost.example", ReportDataHelper.OnLineCheckHost);
            Assert.Equal("care.monitorhost.example", ReportDataHelper.OnLineCheckHost_ICare);
        }

        [Fact]
        public void ReportWaitsForACloudThatAnswersSlowly()
        {
            Env.NewTemp(false);
            // Binding to port 0 gets a free port from the OS, which is released at once for
            // HttpListener to use.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener cloud = new HttpListener();
            cloud.Prefixes.Add($"http://127.0.0.1:{port}/");
            cloud.Start();
            Task.Run(() =>
            {
                HttpListenerContext context = cloud.GetContext();
                // The cloud answers only after 500 ms, so the callback must come after that wait.
                Thread.Sleep(500);
                context.Response.Close(Encoding.UTF8.GetBytes("{}"), false);
            });
            ReportDataHelper.OnLineCheckHost_ICare = "127.0.0.1:" + port;
            TaskCompletionSource<IRestResponse> answer = new TaskCompletionSource<IRestResponse>();

            // Post returns true right away; the response arrives later through the callback.
            Assert.True(ReportDataHelper.Post("api/index/reportdata", new { sn = "SC01" }, r => answer.SetResult(r)));
            Assert.True(answer.Task.Wait(10000));
            cloud.Stop();
            // A null response passed to the callback gives a null StatusCode and fails the assert.
            Assert.Equal(HttpStatusCode.OK, answer.Task.Result?.StatusCode);
        }

        [Fact]
        public void ScreensCountAsRegisteredOnlyWhenAllAre()
        {
            Env.NewTemp(true);
            ReportDataHelper.GetRealHostByLocalRecord();
            string a = Guid.NewGuid().ToString("N"), b = Guid.NewGuid().ToString("N");
            foreach (string sn in new[] { a, b })
            {
                // Uploads a config for each of two random SNs, so both become known to the cloud.
                Assert.True(new BackupRestoreHttpClient().UploadOfflineConfigFileAuto(sn + ".oscfg", "/files/" + sn, 1, ReportDataHelper.OnLineCheckHost, out string errMsg, out PingBossErrorCode errCode));
            }

            // Succeeds only when every SN in the list is registered, and returns this machine's
            // MAC.
            Assert.True(ReportDataHelper.CheckScreenHasRegister(new List<string> { a, b }, out string mac, out string msg, out PingBossErrorCode code));
            Assert.Equal(ShenceDataConfig.Instance().getMac(), mac);
            Assert.False(ReportDataHelper.CheckScreenHasRegister(new List<string> { a, "missing" }, out mac, out msg, out code));
            // An empty list counts as not registered.
            Assert.False(ReportDataHelper.CheckScreenHasRegister(new List<string>(), out mac, out msg, out code));
        }
    }
}
