/*
 * Runs one online diagnosis for the selected fault and shows its progress, failure or result. The
 * Load handler resets the layout, starts the spinner and applies language resources. It then calls
 * StartOnlineCheck, which does the real work on a thread-pool task. That task finds the screen's
 * serial number, makes sure the screen is registered (exporting and uploading its oscfg file if
 * not) and logs in. It then either sends sync-card check items or async-card collected data, gets
 * a sequence number and polls for the result. The static fields must be set before the form loads,
 * and every UI change from the worker goes through BeginInvoke.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.Control.Panel;
using Nova.LCT.GigabitSystem.CloudServerManager;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.MonitorClientManager;
using Nova.LCT.GigabitSystem.SystemConfig;
using Nova.LCT.GigabitSystem.UI;
using Nova.Resource.Language;
using PingBossMain.AsyncCard;
using PingBossMain.SyncCard;

namespace PingBossMain.OnLineCheck
{
    public partial class FrmOnLineCheck_Step2_StartLoading : Form
    {
        /// <summary>
        /// Its EquipmentTable is indexed by SelectCom in both branches and again in
        /// OnlineCheckFaile, so a missing proxy or key surfaces as an exception that ends the run
        /// with C5099.
        /// </summary>
        public static Nova.LCT.Message.Client.ILCTServerBaseProxy ServerProxy = null;
        public static string SelectCom = "";

        /// <summary>
        /// Chooses the async or sync branch in StartOnlineCheck and how
        /// CheckScreenHasResisterWithSsaveOscfgFile builds its screen ID list.
        /// </summary>
        public static bool isAsyncCard = false;
        /// <summary>
        /// Key is the rule id sent to the server and written in logs; Value is the fallback
        /// analytics name in GetFaultShenCeName. Null makes the worker throw.
        /// </summary>
        public static FaultModel curFaultSelected = null;
        /// <summary>
        /// Position saved before the form hides, so the result form opens in the same place and a
        /// retry shows this form there again.
        /// </summary>
        public static int TopNew = 0;
        public static int LeftNew = 0;

        /// <summary>
        /// Replaced on each sync run by the out list from GetSyncModel_BalckScreen; UploadCheckData
        /// edits its items' sn in place.
        /// </summary>
        List<SyncCardOnlineModel> onlineModelList = new List<SyncCardOnlineModel>();

        OnLineCheckCfg checkModel = new OnLineCheckCfg();

        /// <summary>
        /// Written by the worker after login; WaitCheckResult reads Token, oid and uid from it, so
        /// login must come before polling.
        /// </summary>
        LoginResult LoginResult = null;


        /// <summary>
        /// Holds the last parsed poll response and is handed to the result form on success.
        /// </summary>
        CheckResultModel checkResultModel = new CheckResultModel();


        public FrmOnLineCheck_Step2_StartLoading()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A language-loading failure is only logged and the check still starts; any other
        /// exception here switches to the failure layout with C5000.
        /// </summary>
        private void FrmOnLineCheck_Step2_StartLoading_Load(object sender, EventArgs e)
        {
            try
            {
                lblPartProcess.Text = "0%";
                picFaile.Visible = false;
                lblFaieMessage.Visible = false;
                btnTryAgain.Visible = false;

                picLoading.AnimationSpeed = 50;
                picLoading.Start();

                // Lets the reset labels and spinner paint before the synchronous resource loading
                // below.
                Application.DoEvents();

                //加载语言
                try
                {
                    // For example, LangType "en" gives the resource file
                    // Lang\en\AllPingBoss2022.en.resources under the application folder.
                    string fileName = System.AppDomain.CurrentDomain.BaseDirectory + "\\Lang\\" + ConstValue.LangType + "\\";

                    MultiLanguageUtils.UpdateLanguage(fileName + "AllPingBoss2022." + ConstValue.LangType + ".resources", this);
                    Application.DoEvents();
                    SystemLogCtrl.Info("【在线诊断】多语言 - 加载结束");
                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Error(string.Format("【在线诊断】Error：{0}", ex));
                }
                StartOnlineCheck();
                SystemLogCtrl.Info("【在线诊断】已启动在线诊断，流程开始");
            }
            catch (Exception ex)
            {
                OnlineCheckFaile("读取屏体信息失败，请重试", "初始化", PingBossErrorCode.C5000);
                SystemLogCtrl.Error(string.Format("【在线诊断】Error：{0}", ex));
            }
        }

        /// <summary>
        /// Sets 1% on the calling thread, then runs the rest on a task and returns at once. Each
        /// failing step calls OnlineCheckFaile and returns. Progress goes 2, 8, 10, 20, then 30 on
        /// the sync path only, 40 and 50, then 50–99 while polling.
        /// </summary>
        private void StartOnlineCheck()
        {

            RefreshProcess(1);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    string mac = "";
                    CustomTransform.Delay(2000, 5);

                    //1.获取异步卡信息
                    RefreshProcess(2);


                    //为了读取一些信息，故重新new一个

                    BackupRestoreHttpClient httpClient = new BackupRestoreHttpClient();

                    // Folder where the oscfg export is expected as <SN>.oscfg; passed on as the
                    // backup path.
                    string offlineDataPath = Path.Combine(ConstValue.TEMP_FOLDER, "OnLineCheck\\offlinedata");

                    // Looked up even for async cards, so SelectCom must be valid in both modes;
                    // async runs then switch to the device's RealSN.
                    string firstSNToCheck = ServerProxy.EquipmentTable[SelectCom].FirstSenderSN;

                    if (isAsyncCard)
                    {
                        firstSNToCheck = AsyncDeviceVersion.Instance().RealSN;
                    }

                    CustomTransform.Delay(3000, 5);

                    //2.检查是否注册
                    RefreshProcess(8);

                    // Must run before Login, because on an unregistered screen it overwrites
                    // ReportDataHelper.OnLineCheckHost, which Login and polling use. Its error
                    // outputs are not used here: any false becomes C5001. Its timeout exceptions
                    // reach the outer catch as C5099.
                    if (!CheckScreenHasResisterWithSsaveOscfgFile(firstSNToCheck, offlineDataPath, false, out mac, out string errMessage, out PingBossErrorCode ErrorCode))
                    {
                        OnlineCheckFaile("读取屏体信息失败，请重试", "检查是否已注册并保存oscfg文件", PingBossErrorCode.C5001);
                        return;
                    }


                    //6.上传诊断数据

                    RefreshProcess(10);

              
                    // Reuses ErrorCode as an out target. A null result is the only login failure
                    // checked (C5002); a null vnnox_user would throw in the log line below.
                    LoginResult = httpClient.Login(ReportDataHelper.StaticRegisterAccount, ReportDataHelper.StaticRegisterAccountPwd, ReportDataHelper.OnLineCheckHost, out string token, out ErrorCode);

                    if (LoginResult == null)
                    {
                        OnlineCheckFaile("读取屏体信息失败，请重试", "账户登录", PingBossErrorCode.C5002);
                        return;
                    }

                    SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】登录结果：oid=" + LoginResult.vnnox_user.oid + ",uid=" + LoginResult.vnnox_user.uid);

                    if (!isAsyncCard)
                    {

                        RefreshProcess(20);


                        onlineModelList = new List<SyncCardOnlineModel>();

                        checkModel = OnLineCheckCfg_SyncCardArgs.GetSyncModel_BalckScreen(curFaultSelected.Key, curFaultSelected.Value, out onlineModelList, firstSNToCheck, false);

                        SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】checkModel=" + JSONHelper.ToJson(checkModel) + " onlineModelList=" + JSONHelper.ToJson(onlineModelList));

                        // C5011 carries the step text "获取数据失败", so OnlineCheckFaile also asks the
                        // monitor client to collect data.
                        if (onlineModelList == null || onlineModelList.Count == 0)
                        {
                            OnlineCheckFaile("读取屏体信息失败，请重试", "获取数据失败", PingBossErrorCode.C5011);
                            return;
                        }

                        RefreshProcess(30);


                        // Read before UploadCheckData prefixes the MAC, so polling uses the
                        // unprefixed serial number.
                        string screenSN = onlineModelList[0].sn;

                        // Prefers the MAC returned by the registration check; an empty one falls
                        // back to this machine's MAC. The value stays in a static field that
                        // UploadCheckData reads.
                        ReportDataHelper.CurCheckMacAddr = string.IsNullOrEmpty(mac) ? ShenceDataConfig.Instance().getMac() : mac;

                        SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】最终使用的MAC=" + ReportDataHelper.CurCheckMacAddr + ",已注册MAC=" + mac + ",当前设备MAC=" + ShenceDataConfig.Instance().getMac());

                        //获取序列号
                        string sequenceNo = httpClient.SyncOnline_Execute("4", curFaultSelected.Key, "0", ReportDataHelper.CurCheckMacAddr, screenSN, LoginResult.Token, LoginResult.vnnox_user.oid, LoginResult.vnnox_user.uid, ReportDataHelper.OnLineCheckHost);

                        SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】sequenceNo=" + sequenceNo);

                        // An empty or null sequence number from the server ends the run with
                        // C5012.
                        if (string.IsNullOrEmpty(sequenceNo))
                        {
                            OnlineCheckFaile("读取屏体信息失败，请重试", "获取服务端检测流水号", PingBossErrorCode.C5012);
                            return;
                        }

                        RefreshProcess(40);

                        //封装数据并且上报
                        if (!UploadCheckData(sequenceNo))
                        {
                            OnlineCheckFaile("读取屏体信息失败，请重试", "上报数据 ", PingBossErrorCode.C5013);
                            return;
                        }

                        RefreshProcess(50);

                        //轮询获取结果
                        if (!WaitCheckResult(screenSN, sequenceNo, true))
                        {
                            OnlineCheckFaile("读取屏体信息失败，请重试", "等待诊断结果", PingBossErrorCode.C5014);
                            return;
                        }
                        else
                        {
                            OnlineCheckSuccess();
                        }
                    }
                    else
                    {


                        RefreshProcess(20);

                        // The serial number used for collection and polling comes from getSn, not
                        // the RealSN used for registration.
                        string detectionSn = AsyncDeviceVersion.Instance().getSn();


                        AsyncDataCollector asyncDataCollector = new AsyncDataCollector();

                        string checkResultStr = asyncDataCollector.Start(detectionSn, curFaultSelected.Key, 4, true);

                        SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】异步卡采集数据 checkResultStr=" + checkResultStr);

                        // An empty collector result is C5021 and, like C5011, also triggers the
                        // monitor-side data collection.
                        if (string.IsNullOrEmpty(checkResultStr))
                        {

                            OnlineCheckFaile("读取屏体信息失败，请重试", "获取数据失败", PingBossErrorCode.C5021);
                            return;
                        }

                        RefreshProcess(40);


                        int sequenceNo = httpClient.ASyncOnline_Execute("4", curFaultSelected.Key, "0", LoginResult.Token, LoginResult.vnnox_user.oid, LoginResult.vnnox_user.uid, checkResultStr, ReportDataHelper.OnLineCheckHost);


                        SystemLogCtrl.Info(string.Format("【在线 {0}】sequenceNo={1}", curFaultSelected.Key, sequenceNo));

                        // The async service returns an integer; anything below 1 is treated as no
                        // sequence number (C5022). It is passed to polling as a string.
                        if (sequenceNo < 1)
                        {
                            OnlineCheckFaile("读取屏体信息失败，请重试", "获取服务端检测流水号", PingBossErrorCode.C5022);
                            return;
                        }

                        RefreshProcess(50);

                        //轮询
                        if (!WaitCheckResult(detectionSn, sequenceNo.ToString(), false))
                        {
                            OnlineCheckFaile("读取屏体信息失败，请重试", "等待诊断结果", PingBossErrorCode.C5024);
                            return;
                        }
                        else
                        {
                            OnlineCheckSuccess();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including the registration timeout exceptions, ends here; the
                    // full exception text becomes the step message in the analytics reason.
                    OnlineCheckFaile("读取屏体信息失败，请重试", ex.ToString(), PingBossErrorCode.C5099);
                    return;
                }
            });
        }


        /// <summary>
        /// 封装诊断数据并且上报数据
        /// </summary>
        /// <returns></returns>
        private bool UploadCheckData(string sequenceNo)
        {
            // Prefixes every item's sn with the current MAC and posts all items as one report.
            // Returns false only if building or posting throws; otherwise true without waiting for
            // the response callback.
            try
            {
                //开始封装数据并且上报数据
                foreach (var model in onlineModelList)
                {
                    // For example, MAC "AA-BB" and sn "X1" become "AA-BB+X1". StartOnlineCheck
                    // builds a new list before each call, so items are prefixed once per run.
                    model.sn = ReportDataHelper.CurCheckMacAddr + "+" + model.sn;
                }

                // Milliseconds since the Unix epoch in UTC; 1.5 seconds after the epoch gives
                // 1500.
                TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                long reportTme = Convert.ToInt64(ts.TotalMilliseconds);

                // sn is the first item after prefixing, so it carries the MAC as well.
                var reqModel = new
                {
                    sn = onlineModelList[0].sn,
                    type = 1,
                    data_time = reportTme,
                    sequenceNo = sequenceNo,
                    checkItems = onlineModelList,
                    client_version = ShenceDataConfig.Instance().getLCTVersion()
                };

                SystemLogCtrl.Info(string.Format("【在线 {0}】api/index/reportdata 上报数据：{1}", curFaultSelected.Key, reqModel));

                //上报数据
                ReportDataHelper.Post("api/index/reportdata", reqModel, (response) =>
                 {
                     try
                     {
                         SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】api/index/reportdata 结束");
                     }
                     catch (Exception ex)
                     {
                         SystemLogCtrl.Error("【在线 " + curFaultSelected.Key + "】Error:" + ex.ToString());
                     }
                 }, 60, "PingBossOnLineCheck");

                return true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("[上报数据] UploadCheckData:Error：" + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// 轮询获取诊断结果
        /// </summary>
        /// <returns></returns>
        private bool WaitCheckResult(string sn, string sequenceNo, bool isSyncCard)
        {
            // At most 6 requests with a 5-second pause after each one that does not finish; a
            // status "2" returns at once.
            int CheckExCount = 6;

            int EveryTimeSec = 5;//每次访问间隔5秒


            int cheCount = 0;


            // The post-increment means the body sees attempts 1 to 6.
            while (cheCount++ < CheckExCount)
            {
                try
                {
                    // Uses the host and token left by the login step. The last argument asks for
                    // Chinese text only when LangType is "zh-CN".
                    var resultStr = new BackupRestoreHttpClient().SyncOnline_Single(LoginResult.Token, LoginResult.vnnox_user.oid, LoginResult.vnnox_user.uid, sequenceNo, ReportDataHelper.OnLineCheckHost, isSyncCard, ConstValue.LangType == "zh-CN");

                    SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】【" + (isSyncCard ? "同步卡" : "异步卡") + "】 resultStr=" + resultStr);


                    // For example, attempt 3 gives step 0.5 and shows 75%; attempt 6 gives 100,
                    // shown as 99.
                    RefreshProcess(50, Convert.ToDouble(cheCount) / Convert.ToDouble(CheckExCount));

                    // Null or invalid JSON throws here; the catch logs it and the attempt still
                    // counts.
                    checkResultModel = JObject.Parse(resultStr).ToObject<CheckResultModel>();

                    // A null status throws on Equals and is treated like a failed attempt.
                    if (checkResultModel != null && checkResultModel.status.Equals("2"))
                    {
                        SystemLogCtrl.Info("【在线 " + curFaultSelected.Key + "】【" + (isSyncCard ? "同步卡" : "异步卡") + "】 checkResultModel=" + JSONHelper.ToJson(checkResultModel));

                        return true;
                    }
                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Error(string.Format("[等待结果:({0}/{1})] WaitCheckResult:Error：{2}", cheCount, CheckExCount, ex.ToString()));
                }
                CustomTransform.Delay(EveryTimeSec * 1000, 5);
            }

            return false;
        }






        /// <summary>
        /// Posts the label update to the UI thread and does not wait. With step 0 it shows process
        /// as given; otherwise it ignores process and shows 50 + 50 × step, capped at 99.
        /// </summary>
        private void RefreshProcess(int process, double step = 0)
        {
            this.BeginInvoke(new Action(() =>
            {
                if (step == 0)
                {
                    lblPartProcess.Text = string.Format("{0}%", process);
                }
                else
                {
                    process = (int)(50 + (50 * step));

                    lblPartProcess.Text = string.Format("{0}%", process >= 100 ? 99 : process);
                }
                Application.DoEvents();
            }));
        }

        /// <summary>
        /// Records a success analytics event, then on the UI thread hides this form and opens the
        /// result form modally. That callback stays blocked until the result form closes.
        /// </summary>
        private void OnlineCheckSuccess()
        {
            //成功打点
            ShenceDataTransfer.TransferData(GetFaultShenCeName(), new Hashtable() { { "result", "成功" }, { "reason", "" } });

            this.BeginInvoke(new Action(() =>
            {
                TopNew = this.Top;
                LeftNew = this.Left;

                this.Hide();

                //转到结果页
                OnLineCheckUIHelper.frmOnLineCheck_Step3_ResultShow = new FrmOnLineCheck_Step3_ResultShow(TopNew, LeftNew, checkResultModel);

                var showDialogResult = OnLineCheckUIHelper.frmOnLineCheck_Step3_ResultShow.ShowDialog(OnLineCheckUIHelper.parentFrom);

                //再试一次
                if (showDialogResult == DialogResult.Yes)
                {
                    this.Top = TopNew;
                    this.Left = LeftNew;

                    this.Show();

                    btnTryAgain_Click(null, null);
                }
                else
                {
                    Close();
                }

            }));
        }

        /// <summary>
        /// 失败打点
        /// </summary>
        /// <param name="errMessage"></param>
        /// <param name="stepMessage"></param>
        /// <param name="ErrorCode"></param>
        private void OnlineCheckFaile(string errMessage, string stepMessage, PingBossErrorCode ErrorCode)
        {
            //失败打点
            ShenceDataTransfer.TransferData(GetFaultShenCeName(), new Hashtable() { { "result", "失败" }, { "reason", string.Format("{0}[{1}][{2}]", errMessage, stepMessage, (int)ErrorCode) } });


            // The analytics event is sent on the calling thread; the layout change is posted to
            // the UI thread. The reason text reads errMessage[stepMessage][numeric error code].
            this.BeginInvoke(new Action(() =>
            {
                Nova.LCT.GigabitSystem.Common.CustomTransform.Delay(1000, 2);
                picLoading.Stop();
                lblStatus.Text = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step2("lblStatusFailed", "诊断失败");
                lblPartProcess.Text = "0%";
                lblPartWait.Visible = false;
                picRefresh.Visible = false;
                lblRefreshMessage.Visible = false;
                btnClose.Visible = true;
                picFaile.Visible = true;
                lblFaieMessage.Visible = true;
                // The localized failure text is looked up by key, with errMessage as the fallback,
                // and the numeric error code is appended in brackets.
                lblFaieMessage.Text = string.Format("{0}[{1}]", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step2("lblFaieMessage", errMessage), (int)ErrorCode);
                btnTryAgain.Visible = true;

                //判断设备连接状态
                if (!FrmOnLineCheck_Step1_FaultSelect.CheckEquipConnected(SelectCom))
                {
                    lblFaieMessage.Text = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("EquipUnConnected", "设备已断开连接，终止诊断过程") + "[0001]";
                }

                Application.DoEvents();
                SystemLogCtrl.Info("[在线检测失败]->" + errMessage + "[" + stepMessage + "]");
            }));


            // Runs on the calling thread without waiting for the UI update, only for steps whose
            // text contains "获取数据失败" (C5011 and C5021).
            if (stepMessage.Contains("获取数据失败"))
            {
                //监控端采集数据
                try
                {
                    // Each failure gets a new task GUID; the target folder is offlineData\monitor
                    // under TEMP_FOLDER.
                    string diagParam = JsonConvert.SerializeObject(new
                    {
                        folderPath = Path.Combine(Path.Combine(ConstValue.TEMP_FOLDER, "offlineData"), "monitor"),
                        taskUUID = Guid.NewGuid().ToString(),
                        macAddress = ShenceDataConfig.Instance().getMac(),
                        sourceSN = ServerProxy.EquipmentTable[SelectCom].FirstSenderSN,
                        isAsync = AsyncDeviceDetail.IsLogined
                    });

                    MonitorClient.Instance().ExecuteCommand(58, diagParam, true);
                }
                catch (Exception ex)
                {
                    // A failure here is logged at Info level and does not change the form.
                    SystemLogCtrl.Info("[通知获取监控数据] OnlineCheckFaile:Error：" + ex.ToString());
                }

            }
        }

        /// <summary>
        /// Restores the diagnosing layout, reversing each visibility change OnlineCheckFaile made,
        /// then starts a new run. OnlineCheckSuccess also calls it with null arguments.
        /// </summary>
        private void btnTryAgain_Click(object sender, EventArgs e)
        {

            picLoading.Start();

            lblStatus.Text = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step2("lblStatus", "正在诊断");
            lblPartProcess.Text = "0%";
            lblPartWait.Visible = true;
            picRefresh.Visible = true;
            lblRefreshMessage.Visible = true;
            btnClose.Visible = false;
            picFaile.Visible = false;
            lblFaieMessage.Visible = false;
            btnTryAgain.Visible = false;
            Application.DoEvents();
            StartOnlineCheck();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Maps rule keys to analytics event names, some pairs sharing one name; unknown keys keep
        /// curFaultSelected.Value.
        /// </summary>
        private string GetFaultShenCeName()
        {
            var typeName = curFaultSelected.Value;
            switch (curFaultSelected.Key)
            {
                case "RULE-20001":
                case "RULE-10001":
                    typeName = "全屏黑屏诊断";
                    break;
                case "RULE-20002":
                case "RULE-10005":
                    typeName = "局部黑屏诊断";
                    break;
                case "RULE-20003":
                    typeName = "闪屏诊断";
                    break;
                case "RULE-20004":
                    typeName = "花屏诊断";
                    break;
                case "RULE-10004":
                    typeName = "亮度诊断";
                    break;
                case "RULE-10002":
                    typeName = "4G问题诊断";
                    break;
                case "RULE-10006":
                    typeName = "有线网络诊断";
                    break;
            }

            return typeName;
        }

        /// <summary>
        /// 保存oscfg文件 并返回是否已经注册
        /// </summary>
        /// <param name="firstSN"></param>
        /// <param name="backUpFilePath"></param>
        /// <param name="macInfo"></param>
        /// <returns></returns>
        public bool CheckScreenHasResisterWithSsaveOscfgFile(string firstSN, string backUpFilePath, bool online, out string macInfo,out string errMsg, out PingBossErrorCode errCode)
        {
            // Sync cards check every screen ID for the first sender; async cards check one ID made
            // from the serial number. A registered screen returns true at once with macInfo from
            // the registry check. Otherwise it triggers an oscfg export, waits for it, uploads it
            // and registers the file. It returns false if either upload fails and throws after
            // repeated export timeouts.
            List<string> curScreenIDList = new List<string>();
            macInfo = "";
            errMsg = "";
            errCode = 0;

            if (!isAsyncCard)
            {
                foreach (string str in OnLineCheckCfg_SyncCardArgs.GetCurScreenIDList(firstSN))
                {
                    curScreenIDList.Add(str);
                }
            }
            else
            {
                // For example, RealSN "ABC" becomes "ABC-00", which also names the uploaded file
                // "ABC-00.oscfg".
                firstSN = firstSN + "-00";

                curScreenIDList.Add(firstSN);
            }

            bool hasResisterd = ReportDataHelper.CheckScreenHasRegister(curScreenIDList, out macInfo, out string firstRegiserSN, out PingBossErrorCode ErrorCode);

            //本机未注册

            if (!hasResisterd)
            {
                // Reset on every call, so each check gets its own retry budget.
                TestMoreCount = 3;

                int overTime;

                int TestOverTime;

                do
                {
                    //保存Oscfg数据
                    Form_LEDScreenConfig.OnLineCheckSaveFileEvent.Set();

                    //刚点击时Oscfg文件可能还没准备好   先延迟10.0秒
                    CustomTransform.Delay(10000, 10);

                    //最大循环等待截止时间２分钟
                    overTime = 120;

                    //获取oscfg文件超时    
                    TestOverTime = overTime;

                    // Checks the finished flag up to 120 times about a second apart. The success
                    // flag is read afterwards, so a finished but failed export is handled like a
                    // timeout.
                    while (TestOverTime-- > 0)
                    {
                        if (Form_LEDScreenConfig.OnLineCheckSaveFileFinished)
                        {
                            break;
                        }

                        CustomTransform.Delay(1000, 2);
                    }
                    if (Form_LEDScreenConfig.OnLineCheckSaveFileSuccess)
                    {
                        SystemLogCtrl.Info("[未注册导出Oscfg文件] CheckScreenHasResisterWithSsaveOscfgFile ---> 成功 ");


                        //保存成功     OnlineCheckHost 确定为所需地址



                        //上传oscfg文件到阿里云
                        BackupRestoreHttpClient httpClient = new BackupRestoreHttpClient();


                        //获取导出文件节点及VNNOX地址

                        ServerInfo serverinfo = httpClient.ReturnNodeIndex();

                        // A null server info would throw here and reach StartOnlineCheck's catch.
                        string OnlineCheckUploadHost = serverinfo.node;



                        // These static hosts are the ones StartOnlineCheck then uses for Login,
                        // the sequence-number requests and polling.
                        ReportDataHelper.OnLineCheckHost = OnlineCheckUploadHost;

                        ReportDataHelper.OnLineCheckHost_ICare = serverinfo.vnnox;



                        string downLoadPath = "";

                        //先上传ｏｓｃｆｇ文件
                        if (!httpClient.UpLoadFile(OnlineCheckUploadHost, "onlinecheck/" + firstSN + ".oscfg", Path.Combine(backUpFilePath, firstSN + ".oscfg"), out downLoadPath, out errMsg, out errCode))
                        {
                            SystemLogCtrl.Info("[导出诊断数据] UpLoadFile : *.oscfg 文件上传阿里云失败");
                            return false;
                        }

                        // The file length is sent with the download path when registering the
                        // uploaded file.
                        FileInfo fileInfo = new FileInfo(Path.Combine(backUpFilePath, firstSN + ".oscfg"));

                        //上传Oscfg配置文件
                        if (!httpClient.UploadOfflineConfigFileAuto(firstSN + ".oscfg", downLoadPath, fileInfo.Length, OnlineCheckUploadHost, out errMsg, out errCode))
                        {
                            SystemLogCtrl.Info("[导出诊断数据] UploadOfflineConfigFileAuto : 失败");
                            return false;
                        }


                        return true;

                    }
                    else
                    {
                        string strMsg = string.Format("[未注册导出Oscfg文件] CheckScreenHasResisterWithSsaveOscfgFile ---> 失败（超时结束，已等待{0}秒） ", overTime);

                        SystemLogCtrl.Info(strMsg);

                        // The post-decrement allows retries while the counter reads 3, 2 and 1, so
                        // at most four export rounds of at least 10 seconds each are tried. The
                        // fourth timeout throws.
                        if (TestMoreCount-- > 0)
                        {
                            if (FrmOnLineCheck_Step1_FaultSelect.CheckEquipConnected(FrmOnLineCheck_Step2_StartLoading.SelectCom))
                            {
                                continue;
                            }
                            else
                            {
                               
                                // A disconnected device stops the retries at once with the timeout
                                // message.
                                throw new Exception(strMsg);
                            }
                        }
                        else
                        {
                            throw new Exception(strMsg);
                        }
                    }

                } while (true);


            }
            return hasResisterd;
        }

        /// <summary>
        /// Read and changed only by CheckScreenHasResisterWithSsaveOscfgFile.
        /// </summary>
        int TestMoreCount = 3;
    }
}
