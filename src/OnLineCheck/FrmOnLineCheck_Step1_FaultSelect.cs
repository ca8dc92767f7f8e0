/*
 * Runs the first step of a screen fault diagnosis: a dialog where the user picks a fault symptom,
 * then either opens the step-2 loading form or, when offline, exports diagnostic data to a zip on
 * the desktop. The constructor pings the check host to set CurNetIsOK, and the Load handler uses
 * that flag to choose which labels and buttons to show. The fault list depends on
 * AsyncDeviceDetail.IsLogined. The export runs on a background task that writes device data into a
 * temp folder, signals Form_LEDScreenConfig to save a config file and polls its static flags, then
 * zips the folder and reports back through BeginInvoke. The static ServerProxy is set by the
 * constructor and read by CheckEquipConnected and the step-2 form.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Nova.Control;
using Nova.LCT.GigabitSystem;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.SystemConfig;
using Nova.LCT.GigabitSystem.UI;
using Nova.LCT.Message.Client;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CloudServerManager = Nova.LCT.GigabitSystem.CloudServerManager;
using MonitorClientManager = Nova.LCT.GigabitSystem.MonitorClientManager;

namespace PingBossMain.OnLineCheck
{
    /// <summary>
    /// A FaultModel's Key picks the diagnosis rule, and its Value is the text shown in the combo
    /// box.
    /// </summary>
    public class FrmOnLineCheck_Step1_FaultSelect : System.Windows.Forms.Form
    {

        // 是否是异步卡
        private bool isAsyncCard = false;

        /// <summary>
        /// Static, so every instance and the static CheckEquipConnected share it, and each new
        /// instance's constructor replaces the proxy for all of them.
        /// </summary>
        private static ILCTServerBaseProxy ServerProxy = null;

        /// <summary>
        /// Key into ServerProxy.EquipmentTable; it finds the device's FirstSenderSN and is the key
        /// CheckEquipConnected looks for.
        /// </summary>
        private string SelectCom = ""; //默认选中的串口号
        /// <summary>
        /// 当前网络是否OK
        /// </summary>
        private bool CurNetIsOK = true;

        [System.Runtime.InteropServices.DllImport("wininet")]
        public static extern bool InternetGetConnectedState(out int conState, int reder);
        /// <summary>
        /// 黑屏同步卡的数据对象
        /// </summary>
        List<PingBossMain.SyncCard.SyncCardOnlineModel> onlineModelList = new List<PingBossMain.SyncCard.SyncCardOnlineModel>();

        /// <summary>
        /// 黑屏同步卡的数据对象
        /// </summary>
        PingBossMain.SyncCard.OnLineCheckCfg checkModel = new PingBossMain.SyncCard.OnLineCheckCfg();

        /// <summary>
        /// 试探次数
        /// </summary>
        private int TestMoreCount = 3;

        /// <summary>
        /// FrmOnLineCheck_Step1_FaultSelect
        /// </summary>
        /// <param name="_formParent"></param>
        public FrmOnLineCheck_Step1_FaultSelect(Form _formParent, ILCTServerBaseProxy _ServerProxy,string _curCom)
        {
            // Must run first so the controls exist before the language update at the end of the
            // constructor rewrites their text.
            InitializeComponent();

            // The same proxy is also handed to OnLineCheckCfg_SyncCardArgs, so
            // GetSyncModel_BalckScreen in the export task queries the same equipment table.
            ServerProxy = _ServerProxy;
            PingBossMain.SyncCard.OnLineCheckCfg_SyncCardArgs.ServerProxy = _ServerProxy;

            SelectCom = _curCom;

            // Stored so the step-2 dialog can later be shown with this parent as its owner.
            OnLineCheckUIHelper.parentFrom = _formParent; 
            // Read once here; it fixes both the fault list and the export branch for the life of
            // this form.
            isAsyncCard = AsyncDeviceDetail.IsLogined;


            // 判断网络是否OK
            ReportDataHelper.GetRealHostByLocalRecord();
            Ping ping = null;
            string curPingUrl = ReportDataHelper.OnLineCheckHost.Replace("https://", "").Replace("http://", "").Replace("/care", "");
            try
            {
                ping = new Ping();
                // Synchronous Ping.Send on the UI thread in the constructor, so the form cannot
                // appear until a reply arrives or the default timeout passes.
                PingReply pingReply = ping.Send(curPingUrl);
                if (pingReply == null)
                {
                    CurNetIsOK = false;
                }
                else
                {
                    // Any status other than Success, such as TimedOut, counts as offline.
                    CurNetIsOK = pingReply.Status == IPStatus.Success;
                }
                SystemLogCtrl.Info($"在线检测 -- LCT已联网,curPingUrl={curPingUrl}, CutNetIsOK = {CurNetIsOK}");
            }
            catch (Exception ex)
            {
                // Ping.Send throws for a host that cannot be resolved or reached; the form then
                // opens in offline mode.
                CurNetIsOK = false;
                SystemLogCtrl.Error("在线检测 -- LCT未联网,curPingUrl=" + curPingUrl + ",Error:" + ex.ToString());
            }
            finally
            {
                if (ping != null)
                {
                    ping.Dispose();
                    ping = null;
                }
            }

            // 多语言
            var curFolder = AppDomain.CurrentDomain.BaseDirectory + @"\Lang\" + ConstValue.LangType + @"\";
            // Loads the resources file for the current language from Lang\<LangType>\ under the
            // application folder and applies it to this form, replacing the designer text.
            Nova.Resource.Language.MultiLanguageUtils.UpdateLanguage(curFolder + @"AllPingBoss2022." + ConstValue.LangType + @".resources", this);
        }

        /// <summary>
        /// FrmOnLineCheck_Step1逻辑
        /// </summary>
        private void FrmOnLineCheck_Step1_FaultSelect_Load(object sender, EventArgs e)
        {
            // Online: btnCheckOnline stays visible and the export button is hidden in both
            // sub-branches, so the diagnosis can only run through step 2.
            if (CurNetIsOK)
            {
                var isOversea = false;  // 是否海外

                // Any language other than zh-CN counts as overseas, which also hides the "other
                // fault" label and the help link.
                if (ConstValue.LangType != "zh-CN")
                {
                    isOversea = true;
                }

                if (!isOversea)
                {
                    lblHelperLink.LinkBehavior = LinkBehavior.NeverUnderline;
                    lblInfoOffLine.Visible = false;
                    btnExportCheckData.Visible = false;
                }
                else
                {
                    lblInfoOffLine.Visible = false;
                    lblOtherFault.Visible = false;
                    lblHelperLink.Visible = false;
                    btnExportCheckData.Visible = false;
                }
            }
            else
            {
                // Offline: the offline text takes the online label's position and the online
                // button is hidden, which leaves the export button as the only action.
                lblInfoOffLine.Top = lblInfoOnLine.Top;
                lblInfoOnLine.Visible = false;
                lblHelperLink.Visible = false;
                lblOtherFault.Text = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("lblOtherFault2", "请在电脑联网后再次点击以获取帮助");
                btnCheckOnline.Visible = false;
            }
            var listFaultAll = new List<FaultModel>();
            // Sync cards get the RULE-2000x keys and async cards get RULE-1000x; the key goes to
            // step 2 or to the data collectors unchanged.
            if (!isAsyncCard)
            {
                listFaultAll.Add(new FaultModel() { Key = "RULE-20001", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-20001", "全屏黑屏") });
                listFaultAll.Add(new FaultModel() { Key = "RULE-20002", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-20002", "局部黑屏") });

                listFaultAll.Add(new FaultModel() { Key = "RULE-20003", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-20003", "闪屏") });
                listFaultAll.Add(new FaultModel() { Key = "RULE-20004", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-20004", "花屏") });
                try
                {
                    // Properties of the anonymous object become the JSON keys of the command
                    // parameters; FileName is a fresh GUID on every call.
                    var temp = new
                    {
                        Url = System.IO.Path.Combine(System.IO.Path.Combine(ConstValue.TEMP_FOLDER, "offlineData"), "monitor"),    // 存储数据的文件夹名
                        FileName = Guid.NewGuid().ToString(),           // 文件名
                        MAC = ShenceDataConfig.Instance().getMac(),                 // 获取离线MAC地址
                        SenderSN = ServerProxy.EquipmentTable[SelectCom].FirstSenderSN,
                        TfType = AsyncDeviceDetail.IsLogined
                    };

                    var jsonParam = JsonConvert.SerializeObject(temp);

                    // Sends command 58 with these parameters. If EquipmentTable has no entry for
                    // SelectCom, the indexer throws before this line, the catch logs it, and the
                    // list is still filled.
                    MonitorClientManager.MonitorClient.Instance().ExecuteCommand(58, jsonParam, true);
                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Error(ex.ToString());
                }
            }
            else
            {
                listFaultAll.Add(new FaultModel() { Key = "RULE-10001", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-10001", "全屏黑屏") });
                listFaultAll.Add(new FaultModel() { Key = "RULE-10005", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-10005", "局部黑屏") });

                listFaultAll.Add(new FaultModel() { Key = "RULE-10004", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-10004", "亮度") });

                listFaultAll.Add(new FaultModel() { Key = "RULE-10002", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-10002", "4G问题") });
                listFaultAll.Add(new FaultModel() { Key = "RULE-10006", Value = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("RULE-10006", "有线网络") });
            }

            // Cleared first so a repeated Load does not duplicate items; an empty Text with
            // DropDownList style leaves nothing selected.
            cboFaultSelect.Items.Clear();
            cboFaultSelect.Text = "";

            foreach (var item in listFaultAll)
            {
                cboFaultSelect.Items.Add(item);
                // Items are the FaultModel objects themselves, so SelectedItem casts back to
                // FaultModel while the box shows Value.
                cboFaultSelect.DisplayMember = "Value";
            }
        }

        private void btnCheckOnline_Click(object sender, EventArgs e)
        {
            // Null means the user has not picked a symptom, because Load sets no default
            // selection.
            if (cboFaultSelect.SelectedItem == null)
            {
                OnLineCheckUIHelper.ShowCustomMessage(this, PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("lblSelectFault", "请选择故障现象"), PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("FrmOnLineCheck_Step1_FaultSelect", "故障诊断"), MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Error);
                return;
            }

            FaultModel curSelectItem = (FaultModel)cboFaultSelect.SelectedItem;
            // Hides this form and pumps pending messages so it disappears before the modal step-2
            // form takes over.
            this.Hide();
            Application.DoEvents();

            // Step 2 reads its inputs from these static fields, so they must be set before it is
            // constructed.
            FrmOnLineCheck_Step2_StartLoading.isAsyncCard = isAsyncCard;
            FrmOnLineCheck_Step2_StartLoading.curFaultSelected = curSelectItem;
            FrmOnLineCheck_Step2_StartLoading.ServerProxy = ServerProxy;
            FrmOnLineCheck_Step2_StartLoading.SelectCom = SelectCom;


            OnLineCheckUIHelper.frmOnLineCheck_Step2_StartLoading = new FrmOnLineCheck_Step2_StartLoading();
            OnLineCheckUIHelper.frmOnLineCheck_Step2_StartLoading.StartPosition = FormStartPosition.CenterScreen;
            // ShowDialog blocks until step 2 closes; this form then closes, which ends the flow.
            OnLineCheckUIHelper.frmOnLineCheck_Step2_StartLoading.ShowDialog(OnLineCheckUIHelper.parentFrom);
            this.Close();
        }

        private void lblHelperLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the check host address through the shell, normally in the default browser,
            // then records an analytics event with an empty result and reason.
            Process.Start(ReportDataHelper.OnLineCheckHost);
            var paramHash = new Hashtable();
            paramHash["result"] = "";
            paramHash["reason"] = "";
            CloudServerManager.ShenceDataTransfer.TransferData("点击获取帮助", paramHash);
        }

        private void btnExportCheckData_Click(object sender, EventArgs e)
        {
            if (cboFaultSelect.SelectedItem == null)
            {
                OnLineCheckUIHelper.ShowCustomMessage(this, PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("lblSelectFault", "请选择故障现象"), PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("FrmOnLineCheck_Step1_FaultSelect", "故障诊断"), MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Error);
                return;
            }

            FaultModel curSelectItem = (FaultModel)cboFaultSelect.SelectedItem;

            // 判断当前设备是否还连接着
            if (!CheckEquipConnected(SelectCom))
            {
                OnLineCheckUIHelper.ShowCustomMessage(this, PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("EquipUnConnected", "设备已断开连接，终止诊断过程"), PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("FrmOnLineCheck_Step1_FaultSelect", "故障诊断"), MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Error);
                return;
            }

            // The body runs on a thread-pool thread, so it reaches the UI only through
            // OfflineExpostSuccess and OfflineExpostFaile. Every path ends in exactly one of them,
            // which closes the progress form.
            Task task = new Task(() =>
            {
                // 存储数据的文件夹名
                try
                {

                    // Working folder under TEMP_FOLDER; its contents become the root of the zip.
                    var savePath = System.IO.Path.Combine(ConstValue.TEMP_FOLDER, @"OnLineCheck\offlinedata");

                    string SN = ServerProxy.EquipmentTable[SelectCom].FirstSenderSN;

                    if (isAsyncCard)
                    {
                        // For async cards RealSN replaces the sender SN; this SN names both the
                        // JSON file and the zip.
                        SN = AsyncDeviceVersion.Instance().RealSN;
                    }

                    // Emptied first so the zip holds only this run's files.
                    FileHelper2.DirectoryFilesClear(savePath, false);
                    if (!isAsyncCard)
                    {
                        // Waits 5 seconds before reading the sync-card model on this worker
                        // thread.
                        Thread.Sleep(5000);
                        onlineModelList = new List<PingBossMain.SyncCard.SyncCardOnlineModel>();
                        // onlineModelList comes back through the out parameter and is only logged;
                        // checkModel is what gets saved.
                        checkModel = PingBossMain.SyncCard.OnLineCheckCfg_SyncCardArgs.GetSyncModel_BalckScreen(curSelectItem.Key, curSelectItem.Value, out onlineModelList, SN, false);

                        SystemLogCtrl.Info("【离线 " + curSelectItem.Key + "】 checkModel=" + JSONHelper.ToJson(checkModel) + " onlineModelList=" + JSONHelper.ToJson(onlineModelList));

                        // A model counts as usable only when it has a non-null data list with at
                        // least one entry.
                        if (checkModel != null && checkModel.data != null && checkModel.data.Count > 0)
                        {
                            SystemLogCtrl.Info("【离线 " + curSelectItem.Key + "】 成功保存了 SN.json 文件");

                            checkModel.sn = SN;
                            // The SN is stamped into the model and the model is written to
                            // savePath as "<SN>.json".
                            LogHelper.RecordInfo_JSON(JSONHelper.ToJson(checkModel), SN + ".json", savePath, true);
                        }
                        else
                        {
                            SystemLogCtrl.Info("【离线 " + curSelectItem.Key + "】 checkModel 数据为空，无法成功保存 SN.json 文件，需要重新请求监控数据！！！");

                            // 尝试再次获取状态
                            try
                            {
                                // Sends command 58 again so that a later export click may find
                                // data, then reports a timeout failure; nothing here retries on
                                // its own.
                                var temp = new
                                {
                                    Url = System.IO.Path.Combine(System.IO.Path.Combine(ConstValue.TEMP_FOLDER, "offlineData"), "monitor"),    // 存储数据的文件夹名
                                    FileName = Guid.NewGuid().ToString(),           // 文件名
                                    MAC = ShenceDataConfig.Instance().getMac(),                 // 获取离线MAC地址
                                    SenderSN = ServerProxy.EquipmentTable[SelectCom].FirstSenderSN,
                                    TfType = AsyncDeviceDetail.IsLogined
                                };

                                var jsonParam = JsonConvert.SerializeObject(temp);

                                MonitorClientManager.MonitorClient.Instance().ExecuteCommand(58, jsonParam, true);
                            }
                            catch (Exception ex)
                            {
                                SystemLogCtrl.Error(ex.ToString());
                            }

                            OfflineExpostFaile(PingBossErrorCode.PingBossError_GetReportInfo_Failed_TimeOut);
     
                            return;
                        }

                    }
                    else
                    {
                        // The collector receives getSn(), while the saved file is named with
                        // RealSN taken earlier.
                        string tempSN = AsyncDeviceVersion.Instance().getSn();

                        PingBossMain.AsyncCard.AsyncDataCollector collector = new PingBossMain.AsyncCard.AsyncDataCollector();
                        string checkResultStr = collector.Start(tempSN, curSelectItem.Key, 3, false);

                        SystemLogCtrl.Info("【离线 " + curSelectItem.Key + "】 checkResultStr=" + checkResultStr);

                        // A null or empty result from Start counts as a failed collection.
                        if (!string.IsNullOrEmpty(checkResultStr))
                        {
                            SystemLogCtrl.Info("【离线 " + curSelectItem.Key + "】 成功保存了 SN.json 文件");

                            LogHelper.RecordInfo_JSON(checkResultStr, SN + ".json", savePath, true);
                        }
                        else
                        {
                            SystemLogCtrl.Info("【离线 " + curSelectItem.Key + "】 保存 SN.json 文件失败，获取的 checkResultStr 为空");

                            OfflineExpostFaile(PingBossErrorCode.PingBossError_GetAsyncReportInfo_Failed);

                            return;
                        }
                    }

                    
                    // Runs only after the data file is written; on failure the zip is never built.
                    if (!OfflineSsaveOscfgFile())
                    {
                        OfflineExpostFaile(PingBossErrorCode.PingBossError_Save_OscfgFile_Failed);
                        return;
                    }

                    // 压缩到指定文件夹
                    if (!CreateZip(savePath, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{SN}-{DateTime.Now.ToString("yyyyMMddHHmmss")}.zip")))
                    {
                        // Reached when no file named "<SN>-<yyyyMMddHHmmss>.zip" exists on the
                        // desktop after compression; an exception inside CreateZip goes to the
                        // outer catch instead.
                        SystemLogCtrl.Info("[导出诊断数据] CreateZip : 失败");
                        OfflineExpostFaile(PingBossErrorCode.PingBossError_Zip_Failed);
                        return;
                    }

                    OfflineExpostSuccess();
                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Info(ex.ToString());
                    // Any exception on the task is logged and reported with the generic exception
                    // code, so the progress form is still closed.
                    OfflineExpostFaile(PingBossErrorCode.PingBossError_Exception);
                }

            });

            // The task starts before the progress form is shown; its completion handlers close
            // that form later through BeginInvoke.
            task.Start();

            OnLineCheckUIHelper.ShowProcessForm(this, PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("ExportCheckDataLoading", "正在保存硬件信息，请稍后..."), false);
        }

        #region 离线诊断获取监控数据 -- 操作
        /// <summary>
        /// 主线程 >>>> 离线导出数据成功
        /// </summary>
        private void OfflineExpostSuccess()
        {
            // BeginInvoke posts the work to the UI thread and returns at once, because this is
            // called from the export task.
            this.BeginInvoke(new Action(() =>
            {
                // The progress form is closed and messages are pumped before the message box, so
                // the box does not appear over the progress form.
                OnLineCheckUIHelper.CloseProcessForm(this);

                Application.DoEvents();

                OnLineCheckUIHelper.ShowCustomMessage(this, PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("ExportCheckDataSuccess", "导出诊断数据成功！"), PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("FrmOnLineCheck_Step1_FaultSelect", "故障诊断"), MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Information);
            }));
        }

        /// <summary>
        /// 主线程 >>>> 离线导出数据失败
        /// </summary>
        private void OfflineExpostFaile(PingBossErrorCode ErrorCode)
        {
            this.BeginInvoke(new Action(() =>
            {
                OnLineCheckUIHelper.CloseProcessForm(this);

                Application.DoEvents();

                // The numeric error code is part of the fallback text only; a localized resource
                // string replaces the whole text.
                OnLineCheckUIHelper.ShowCustomMessage(this, PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("ExportCheckDataFailed", $"导出诊断数据失败，请重试！[{(int)ErrorCode}]"), PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step1("FrmOnLineCheck_Step1_FaultSelect", "故障诊断"), MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Error);
            }));
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        /// <summary>
        /// 保存OSCFG 文件，方便下载出来
        /// </summary>
        public bool OfflineSsaveOscfgFile()
        {
            // Reset on each call so every export gets the full retry budget.
            TestMoreCount = 3;

            while (true)
            {
                // 触发事件
                Form_LEDScreenConfig.OnLineCheckSaveFileEvent.Set();

                // Gives the config form 10 seconds after the signal before polling starts.
                Thread.Sleep(10000);

                // WaitTime appears only in the log text.
                int WaitTime = 120;
                int MaxTime = 120;
                // Polls the static finished flag once per second, up to 120 times, and leaves
                // early once it is true.
                while ((MaxTime--) > 0)
                {
                    if (Form_LEDScreenConfig.OnLineCheckSaveFileFinished == true)
                    {
                        SystemLogCtrl.Info($"【{TestMoreCount}】[导出Oscfg文件] 保存文件结束 ");
                        break;
                    }
                    Thread.Sleep(1000);
                }


                // Success is decided only by the success flag, whether or not the finished flag
                // was seen during polling.
                if (Form_LEDScreenConfig.OnLineCheckSaveFileSuccess == true)
                {
                    // 保存成功
                    SystemLogCtrl.Info($"【{TestMoreCount}】[导出Oscfg文件] 保存文件成功 ");
                    return true;
                }

                // The log says whether polling timed out or the save ended.
                SystemLogCtrl.Info($"【{TestMoreCount}】[导出Oscfg文件] ，文件保存失败（{(!Form_LEDScreenConfig.OnLineCheckSaveFileFinished ? "诊断超时结束" : "OSCFG保存结束")}，已等待 {WaitTime} 秒） ");

                // Post-decrement: the check sees 3, 2, 1 and continues, then sees 0 and stops.
                // That gives four save attempts in all, up to about 520 seconds in the worst case;
                // a disconnected device stops them at once.
                if ((TestMoreCount--) <= 0)
                {
                    break;
                }
                else
                {
                    // 判断设备是否已经断开连接
                    if (!CheckEquipConnected(SelectCom))
                    {
                        // A device that is gone ends the retries, and the method returns false.
                        SystemLogCtrl.Info($"【{TestMoreCount}】[导出Oscfg文件]【{SelectCom}】设备已断开");
                        break;
                    }
                }
            }
            // Reached after the retries run out or the device disconnects.
            return false;
        }

        /// <summary>
        /// 创建压缩文件
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="destinationZipFilePath"></param>
        public static bool CreateZip(string sourceFilePath, string destinationZipFilePath)
        {
            // Creates the desktop or other target folder if it is missing, so File.Create does not
            // fail.
            if (Directory.Exists(Path.GetDirectoryName(destinationZipFilePath)) == false)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(destinationZipFilePath));
            }

            // File.Create overwrites any existing zip of the same name; the using block closes the
            // stream if compression throws.
            using (ZipOutputStream zipOutStream = new ZipOutputStream(File.Create(destinationZipFilePath)))
            {
                // Level 0 stores entries without compression.
                zipOutStream.SetLevel(0);
                // Passing the source folder as the third argument makes entry names relative to
                // it.
                Compress(sourceFilePath, zipOutStream, sourceFilePath);
                zipOutStream.Finish();
                zipOutStream.Close();
            }

            // The result only confirms that the file exists, not that every entry was written.
            return File.Exists(destinationZipFilePath);
        }
        #region 压缩文件夹 -- 递归
        /// <summary>  
        /// 递归压缩文件夹的内部文件  
        /// </summary>  
        /// <param name="source">需要压缩被文件夹名</param>  
        /// <param name="s">压缩输出流对象</param>  
        /// <param name="staticfile">需要压缩的文件夹名</param>  
        public static void Compress(string source, ZipOutputStream s, string staticfile)
        {
            // Returns both files and subdirectories; subdirectories recurse, and empty ones
            // produce no zip entry.
            var items = Directory.GetFileSystemEntries(source);

            foreach (string item in items)
            {
                if (Directory.Exists(item))
                {
                    Compress(item, s, staticfile);
                }
                else
                {
                    using (FileStream fs = File.OpenRead(item))
                    {
                        byte[] buffer = new byte[4096];

                        // The root prefix is removed and backslashes become slashes, e.g. root
                        // "C:\t\off" and item "C:\t\off\A.json" give "\A.json" and then "/A.json".
                        ZipEntry entry = new ZipEntry(item.Replace(staticfile, string.Empty).Replace("\\", "/"))
                        {
                            DateTime = DateTime.Now,
                        };

                        // The entry header must be written before that entry's bytes.
                        s.PutNextEntry(entry);

                        int sourceBytes;

                        do
                        {
                            // Copies in 4096-byte chunks; the last read returns 0 and writes
                            // nothing, which ends the loop.
                            sourceBytes = fs.Read(buffer, 0, buffer.Length);
                            s.Write(buffer, 0, sourceBytes);
                        } while (sourceBytes > 0);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 检测当前设备是否被连接
        /// </summary>
        /// <param name="curSelectCom"></param>
        /// <returns></returns>
        public static bool CheckEquipConnected(string curSelectCom)
        {
            // A missing proxy, a missing table or an empty table all count as disconnected.
            if (ServerProxy == null || ServerProxy.EquipmentTable == null || ServerProxy.EquipmentTable.Count == 0)
            {
                return false;
            }
            // string.Equals compares ordinally and is case-sensitive, so "COM3" does not match
            // "com3"; a null key yields false.
            var rslt = ServerProxy.EquipmentTable.Where(m => m.Key.Equals(curSelectCom)).ToList();

            if (rslt == null || rslt.Count < 1)
            {
                return false;
            }

            return true;
        }

        #region FrmOnLineCheck_Step1UI

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Visibility of these controls is switched in the Load handler depending on CurNetIsOK and
        /// the language.
        /// </summary>
        private System.Windows.Forms.Label lblInfoOnLine;
        private System.Windows.Forms.ComboBox cboFaultSelect;
        private System.Windows.Forms.Label lblOtherFault;
        private System.Windows.Forms.LinkLabel lblHelperLink;
        private Nova.Control.CrystalButton btnClose;
        private Nova.Control.CrystalButton btnCheckOnline;
        private System.Windows.Forms.Label lblInfoOffLine;
        private System.Windows.Forms.Label lblSelectFault;
        /// <summary>
        /// Sits at the same row as btnCheckOnline and overlaps it; Load keeps only one of the two
        /// visible.
        /// </summary>
        private Nova.Control.CrystalButton btnExportCheckData;
        /// <summary>
        /// The flow panel places the help link right after lblOtherFault, so the link follows that
        /// label's text width.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel pnlHelperOnLine;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfoOnLine = new System.Windows.Forms.Label();
            this.cboFaultSelect = new System.Windows.Forms.ComboBox();
            this.lblOtherFault = new System.Windows.Forms.Label();
            this.lblHelperLink = new System.Windows.Forms.LinkLabel();
            this.btnClose = new Nova.Control.CrystalButton();
            this.btnCheckOnline = new Nova.Control.CrystalButton();
            this.lblInfoOffLine = new System.Windows.Forms.Label();
            this.lblSelectFault = new System.Windows.Forms.Label();
            this.btnExportCheckData = new Nova.Control.CrystalButton();
            this.pnlHelperOnLine = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlHelperOnLine.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfoOnLine
            // 
            this.lblInfoOnLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfoOnLine.Font = new System.Drawing.Font("宋体", 11F);
            this.lblInfoOnLine.Location = new System.Drawing.Point(32, 22);
            this.lblInfoOnLine.Name = "lblInfoOnLine";
            this.lblInfoOnLine.Size = new System.Drawing.Size(548, 91);
            this.lblInfoOnLine.TabIndex = 0;
            this.lblInfoOnLine.Text = "当前LCT在线，请根据显示屏状态选择故障现象，诊断结果还可登录屏老板/屏博士网页端" +
    "查看。";
            // 
            // cboFaultSelect
            // 
            this.cboFaultSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboFaultSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFaultSelect.FormattingEnabled = true;
            this.cboFaultSelect.Location = new System.Drawing.Point(235, 129);
            this.cboFaultSelect.Name = "cboFaultSelect";
            this.cboFaultSelect.Size = new System.Drawing.Size(292, 20);
            this.cboFaultSelect.TabIndex = 1;
            // 
            // lblOtherFault
            // 
            this.lblOtherFault.AutoSize = true;
            this.lblOtherFault.Font = new System.Drawing.Font("宋体", 11F);
            this.lblOtherFault.Location = new System.Drawing.Point(3, 0);
            this.lblOtherFault.Name = "lblOtherFault";
            this.lblOtherFault.Size = new System.Drawing.Size(97, 15);
            this.lblOtherFault.TabIndex = 2;
            this.lblOtherFault.Text = "其它故障现象";
            // 
            // lblHelperLink
            // 
            this.lblHelperLink.AutoSize = true;
            this.lblHelperLink.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHelperLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblHelperLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblHelperLink.Location = new System.Drawing.Point(106, 0);
            this.lblHelperLink.Name = "lblHelperLink";
            this.lblHelperLink.Size = new System.Drawing.Size(135, 15);
            this.lblHelperLink.TabIndex = 3;
            this.lblHelperLink.TabStop = true;
            this.lblHelperLink.Text = "点击此处获取帮助";
            this.lblHelperLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblHelperLink_LinkClicked);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoEllipsis = true;
            this.btnClose.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnClose.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.btnClose.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.btnClose.ButtonClickColor = System.Drawing.Color.Green;
            this.btnClose.ButtonCornorRadius = 3;
            this.btnClose.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.btnClose.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.IsButtonFoucs = false;
            this.btnClose.Location = new System.Drawing.Point(463, 234);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(125, 33);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "关闭";
            this.btnClose.Transparency = 50;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnCheckOnline
            // 
            this.btnCheckOnline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckOnline.AutoEllipsis = true;
            this.btnCheckOnline.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnCheckOnline.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.btnCheckOnline.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.btnCheckOnline.ButtonClickColor = System.Drawing.Color.Green;
            this.btnCheckOnline.ButtonCornorRadius = 3;
            this.btnCheckOnline.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.btnCheckOnline.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.btnCheckOnline.ForeColor = System.Drawing.Color.Black;
            this.btnCheckOnline.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckOnline.IsButtonFoucs = false;
            this.btnCheckOnline.Location = new System.Drawing.Point(309, 234);
            this.btnCheckOnline.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.btnCheckOnline.Name = "btnCheckOnline";
            this.btnCheckOnline.Size = new System.Drawing.Size(140, 33);
            this.btnCheckOnline.TabIndex = 10;
            this.btnCheckOnline.Text = "执行诊断";
            this.btnCheckOnline.Transparency = 50;
            this.btnCheckOnline.UseVisualStyleBackColor = false;
            this.btnCheckOnline.Click += new System.EventHandler(this.btnCheckOnline_Click);
            // 
            // lblInfoOffLine
            // 
            this.lblInfoOffLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfoOffLine.Font = new System.Drawing.Font("宋体", 11F);
            this.lblInfoOffLine.Location = new System.Drawing.Point(32, 35);
            this.lblInfoOffLine.Name = "lblInfoOffLine";
            this.lblInfoOffLine.Size = new System.Drawing.Size(548, 91);
            this.lblInfoOffLine.TabIndex = 11;
            this.lblInfoOffLine.Text = "当前LCT离线，请根据显示屏状态选择故障现象，诊断结果将以离线文件的形式下载到本地。";
            // 
            // lblSelectFault
            // 
            this.lblSelectFault.Font = new System.Drawing.Font("宋体", 11F);
            this.lblSelectFault.Location = new System.Drawing.Point(12, 129);
            this.lblSelectFault.Name = "lblSelectFault";
            this.lblSelectFault.Size = new System.Drawing.Size(217, 45);
            this.lblSelectFault.TabIndex = 12;
            this.lblSelectFault.Text = "请选择故障现象：";
            this.lblSelectFault.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnExportCheckData
            // 
            this.btnExportCheckData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportCheckData.AutoEllipsis = true;
            this.btnExportCheckData.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnExportCheckData.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.btnExportCheckData.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.btnExportCheckData.ButtonClickColor = System.Drawing.Color.Green;
            this.btnExportCheckData.ButtonCornorRadius = 3;
            this.btnExportCheckData.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.btnExportCheckData.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.btnExportCheckData.ForeColor = System.Drawing.Color.Black;
            this.btnExportCheckData.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExportCheckData.IsButtonFoucs = false;
            this.btnExportCheckData.Location = new System.Drawing.Point(268, 234);
            this.btnExportCheckData.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.btnExportCheckData.Name = "btnExportCheckData";
            this.btnExportCheckData.Size = new System.Drawing.Size(181, 33);
            this.btnExportCheckData.TabIndex = 13;
            this.btnExportCheckData.Text = "导出诊断数据";
            this.btnExportCheckData.Transparency = 50;
            this.btnExportCheckData.UseVisualStyleBackColor = false;
            this.btnExportCheckData.Click += new System.EventHandler(this.btnExportCheckData_Click);
            // 
            // pnlHelperOnLine
            // 
            this.pnlHelperOnLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHelperOnLine.Controls.Add(this.lblOtherFault);
            this.pnlHelperOnLine.Controls.Add(this.lblHelperLink);
            this.pnlHelperOnLine.Location = new System.Drawing.Point(35, 179);
            this.pnlHelperOnLine.Name = "pnlHelperOnLine";
            this.pnlHelperOnLine.Size = new System.Drawing.Size(545, 44);
            this.pnlHelperOnLine.TabIndex = 14;
            // 
            // FrmOnLineCheck_Step1_FaultSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(606, 279);
            this.Controls.Add(this.pnlHelperOnLine);
            this.Controls.Add(this.btnCheckOnline);
            this.Controls.Add(this.btnExportCheckData);
            this.Controls.Add(this.cboFaultSelect);
            this.Controls.Add(this.lblSelectFault);
            this.Controls.Add(this.lblInfoOffLine);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblInfoOnLine);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmOnLineCheck_Step1_FaultSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "故障诊断";
            this.Load += new System.EventHandler(this.FrmOnLineCheck_Step1_FaultSelect_Load);
            this.pnlHelperOnLine.ResumeLayout(false);
            this.pnlHelperOnLine.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
