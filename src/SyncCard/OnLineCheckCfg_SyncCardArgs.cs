/*
 * Builds per-screen online-check data for sync-card screens from the monitor snapshot
 * DataAcquisition_MonitorData.json in the temp OnLineCheck folder. GetCurScreenIDList reads only
 * the screen IDs from that snapshot, with its own retry loop. GetSyncModel_BalckScreen drives
 * MakeOnLineCheckModel, which walks each screen's sender and scanner mappings and reads further
 * hardware registers through the static ServerProxy. It fills an OnLineCheckCfg item list and a
 * parallel SyncCardOnlineModel list, and it rebuilds the two static mapping dictionaries on every
 * call. A failed build is retried after sending the monitor client command 58 and waiting 20 s;
 * the remaining classes are the plain models these lists carry.
 */
using Newtonsoft.Json;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.MonitorClientManager;
using Nova.LCT.GigabitSystem.SystemConfig;
using Nova.LCT.GigabitSystem.UI;
using Nova.LCT.Message.Client;
using Nova.Monitoring.HardwareMonitorInterface;
using PingBossMain.OnLineCheck;
using PingBossMain.SyncCard;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace PingBossMain.SyncCard
{
    /// <summary>
    /// 同步卡_检测能力相关
    /// </summary>
    public class OnLineCheckCfg_SyncCardArgs
    {
        #region 参数

        /// <summary>
        /// Static retry budget for GetCurScreenIDList, shared by all callers and reset to 10 at
        /// each call, so one call makes at most 11 read attempts.
        /// </summary>
        private static int TestToGetMoreSnList = 10;
        /// <summary>
        /// 获取当前读取到的屏的 SN 列表
        /// </summary>      
        public static List<string> GetCurScreenIDList(string firstSN)
        {
            TestToGetMoreSnList = 10;
            List<string> screenIdList;
            while (true)
            {
                // Recreated at the top of each attempt, so a retry starts from an empty list; if
                // the retries run out part-way through the loop, the entries added before the
                // exception are what gets returned.
                screenIdList = new List<string>();
                try
                {
                    string monitorDataStr = LogHelper.ReadFileContext("DataAcquisition_MonitorData.json"
                                     , Path.Combine(ConstValue.TEMP_FOLDER, "OnLineCheck"));
                    List<ScreenModnitorData> screenMonitorData = JSONHelper.JsonToEntity<List<ScreenModnitorData>>(monitorDataStr);
                    if (screenMonitorData != null && screenMonitorData.Count > 0)
                    {
                        foreach (ScreenModnitorData monitorData in screenMonitorData)
                        {
                            string sn = monitorData.ScreenUDID;
                            // An empty or null firstSN keeps every screen; otherwise the match is
                            // by substring, so firstSN "AB" keeps both "AB1" and "XAB".
                            if (string.IsNullOrEmpty(firstSN))//设置条件获取首个sn
                            {
                                screenIdList.Add(sn);
                            }
                            else
                            {
                                // A null ScreenUDID throws here, and the exception is handled like
                                // a failed read, with a wait and a retry.
                                if (sn.Contains(firstSN))
                                {
                                    screenIdList.Add(sn);
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty or null parse result is only logged; the break that follows
                        // returns an empty list without any retry.
                        SystemLogCtrl.Info("[获取当前读取到的屏的 SN 列表]->GetCurScreenIDList:同步卡:Error: 解析数据为空：monitorDataStr = " + monitorDataStr);

                    }
                    break;
                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Error("[获取当前读取到的屏的 SN 列表]->GetCurScreenIDList:Error:" + ex.ToString());
                    // Post-decrement: starting at 10, the test passes for 10, 9, …, 1, giving 10
                    // retries 5 s apart, about 50 s of waiting before the loop gives up.
                    if (TestToGetMoreSnList-- > 0)
                    {
                        Thread.Sleep(5 * 1000);
                        continue;
                    }
                    break;
                }
            }

            SystemLogCtrl.Info("[获取当前读取到的屏的 SN 列表]->GetCurScreenIDList:screenIdList=" + JSONHelper.ToJson(screenIdList));
            return screenIdList;
        }
               

        /// <summary>
        /// Retry budget for GetSyncModel_BalckScreen; the field starts at 10, but every call resets
        /// it to 5 before the first attempt.
        /// </summary>
        private static int TestToGetMore = 10;
        /// <summary>
        /// 获取全屏黑屏时的在线检测数据
        /// </summary>
        /// <returns></returns>
        public static OnLineCheckCfg GetSyncModel_BalckScreen(string faultCode, string faultName, out List<SyncCardOnlineModel> onlineModel, string firstSN, bool fromAuto = false)
        {
            TestToGetMore = 5;

            while (true)
            {
                // onlineModel is an out parameter, so it is assigned at the top of each attempt;
                // any list from a failed attempt is dropped.
                onlineModel = new List<SyncCardOnlineModel>();

                try
                {
                    OnLineCheckCfg onLineCheckCfg = new OnLineCheckCfg();
                    onLineCheckCfg.code = faultCode;
                    onLineCheckCfg.data = new List<OnLineCheckCfg_Screen>();

                    // Only the exact code RULE-20001 selects the all-black item set. Any other
                    // code builds the scanner and HDR item set in MakeOnLineCheckModel.
                    bool isAllBlack = faultCode.Equals("RULE-20001");
                    // MakeOnLineCheckModel logs and rethrows its exceptions, so a failed read or
                    // parse reaches the catch below, which refreshes the data and retries.
                    MakeOnLineCheckModel(isAllBlack, faultCode, faultName, onLineCheckCfg.data, out onlineModel, firstSN);

                    // A successful result can still hold no screens, when the snapshot is empty or
                    // no screen ID contains firstSN.
                    return onLineCheckCfg;

                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Error("GetSyncModel_BalckScreen:" + faultCode + "-" + faultName + " :Error:" + ex.ToString());
                    // With the counter at 5, a call with fromAuto false gets 5 retries, six
                    // attempts in all, each retry preceded by a refresh request and a 20 s wait. A
                    // call with fromAuto true returns null after the first failure.
                    if (TestToGetMore-- > 0 && fromAuto == false) {
                        try
                        {
                            // Payload for command 58: the offlineData/monitor path under the temp
                            // folder, a fresh GUID as requestId, the MAC, firstSN and the login
                            // state, serialized together as one anonymous JSON object.
                            string path = Path.Combine(Path.Combine(ConstValue.TEMP_FOLDER, "offlineData"), "monitor");
                            string requestId = Guid.NewGuid().ToString();
                            string mac = ShenceDataConfig.Instance().getMac();
                            string colorSettingJson = JsonConvert.SerializeObject(new { path, requestId, mac, firstSN, loginState = AsyncDeviceDetail.IsLogined });
                            MonitorClient.Instance().ExecuteCommand(58, colorSettingJson,true);
                        }
                        catch (Exception e)
                        {
                            // A failure to send the request is only logged; the wait and the retry
                            // still follow.
                            SystemLogCtrl.Info("[通知获取监控数据] GetSyncModel_BalckScreen:Error：" + e.ToString());
                        }
                        //等待20秒获取最新的监控数据
                        Thread.Sleep(2000*10);
                        // The 2000*10 ms wait above is 20 s; continue rebuilds everything from the
                        // snapshot file as it stands then.
                        continue;
                    }

                    // Null, with no screens, is returned only after the retries are used up or
                    // when fromAuto is true; callers must handle it.
                    onlineModel = new List<SyncCardOnlineModel>();
                    return null;
                }
            }
        }

        /// <summary>
        /// Keyed by ScreenUDID; each value holds every mapping entry of all of that screen's
        /// senders. The dictionary is replaced with an empty one at the start of each build.
        /// </summary>
        public static Dictionary<string, List<DeviceMappingModel>> SenderMappingListAll { get; set; }
        /// <summary>
        /// Keyed by the "sender-port-scanner" string of each scanner across all screens of one
        /// build; the HDR step reads each scanner's mapping list back from here.
        /// </summary>
        public static Dictionary<string, List<DeviceMappingModel>> ScannerMappingListAll { get; set; }
        /// <summary>
        /// 监控数据转换同步卡的在线检测所需要的数据
        /// </summary>
        /// <returns></returns>
        private static void MakeOnLineCheckModel(bool isAllBlack, string faultCode, string faultName, List<OnLineCheckCfg_Screen> screenInfoList,
            out List<SyncCardOnlineModel> newModelList, string firstSN)
        {
            newModelList = new List<SyncCardOnlineModel>();

            try
            {
                // Both static maps are replaced before the file is read, so after a failed build
                // they hold only the entries added before the exception.
                SenderMappingListAll = new Dictionary<string, List<DeviceMappingModel>>();
                ScannerMappingListAll = new Dictionary<string, List<DeviceMappingModel>>();
                string monitorDataStr = LogHelper.ReadFileContext("DataAcquisition_MonitorData.json"
                                 , Path.Combine(ConstValue.TEMP_FOLDER, "OnLineCheck"));
                List<ScreenModnitorData> screenMonitorData = JSONHelper.JsonToEntity<List<ScreenModnitorData>>(monitorDataStr);
                if (screenMonitorData != null && screenMonitorData.Count > 0)
                {
                    //屏体对应的是否支持HDR10
                    Dictionary<string, bool> senderHDR10 = new Dictionary<string, bool>();
                    //接收卡是否支持HDR10
                    Dictionary<string, bool> scanerHDR10 = new Dictionary<string, bool>();
                    foreach (ScreenModnitorData monitorData in screenMonitorData)
                    {
                        //异常检测时获取所有的监控数据
                        string sn = monitorData.ScreenUDID;
                        // Same filter as GetCurScreenIDList: an empty firstSN takes every screen,
                        // otherwise the ID must contain firstSN.
                        if (string.IsNullOrEmpty(firstSN) || sn.Contains(firstSN))//设置条件获取首个sn
                        {
                            OnLineCheckCfg_Screen screenInfo = new OnLineCheckCfg_Screen();
                            screenInfo.sn = sn;
                            screenInfo.data = new List<OnLineCheckCfg_Base>();

                            SyncCardOnlineModel screenModel = new SyncCardOnlineModel();
                            screenModel.sn = monitorData.ScreenUDID;
                            screenModel.config_info = new SyncCardOnlineModel_ConfigInfo();
                            screenModel.sendCardMonitorInfo = new List<SyncCardOnlineModel_SendCardMonitorInfo>();
                            screenModel.screenMonitorData = new List<SyncCardOnlineModel_ScreenMonitorData>();

                            // IndexOf gives the screen's position in the whole snapshot, not its
                            // position among the matched screens.
                            SystemLogCtrl.Info($"[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡:【{screenMonitorData.IndexOf(monitorData)}】sn={monitorData.ScreenUDID}");

                            //发送卡状态信息
                            List<SenderStatusModel> senderStatus = new List<SenderStatusModel>();
                            //所有的映射关系信息
                            List<DeviceMappingModel> allSenderMappingList = new List<DeviceMappingModel>();
                            //发送卡监控信息
                            List<SyncCardOnlineModel_SendCardMonitorInfo> sendCardMonitorInfo = new List<SyncCardOnlineModel_SendCardMonitorInfo>();
                            foreach (SenderMonitorInfo senderMonitorInfo in monitorData.SenderMonitorCollection)
                            {
                                // Stays -1 when the mapping has no Device entry; the HDR flag is
                                // then stored under key "-1", and the HDR register reads are sent
                                // with index -1.
                                int senderIndex = -1;//发送卡别名索引
                                //每个发送卡的映射关系数据
                                SyncCardOnlineModel_SendCardMonitorInfo senderModel = new SyncCardOnlineModel_SendCardMonitorInfo();
                                senderModel.senderSwitch = false;
                                senderModel.deviceMapList = new List<DeviceMappingModel>();
                                // An entry of type Sender is always recorded with index 0, and
                                // every other type keeps its own DeviceIndex; the Device entry's
                                // index also becomes senderIndex.
                                for (int i = 0; i < senderMonitorInfo.MappingList.Count; i++)
                                {
                                    //获取所有的映射数据
                                    DeviceMappingModel deviceMapInfo = new DeviceMappingModel();
                                    deviceMapInfo.deviceType = senderMonitorInfo.MappingList[i].Device;
                                    if (senderMonitorInfo.MappingList[i].Device == HWDeviceType.Sender)
                                    {
                                        deviceMapInfo.deviceIndex = 0;
                                    }
                                    else
                                    {
                                        if (senderMonitorInfo.MappingList[i].Device == HWDeviceType.Device)
                                        {
                                            senderIndex = senderMonitorInfo.MappingList[i].DeviceIndex;
                                        }
                                        deviceMapInfo.deviceIndex = senderMonitorInfo.MappingList[i].DeviceIndex;
                                    }
                                    allSenderMappingList.Add(deviceMapInfo);
                                    //获取单个发送卡的映射数据
                                    senderModel.deviceMapList.Add(deviceMapInfo);

                                }

                                //判断当前发送卡是否支持HDR10
                                if (senderMonitorInfo.IsCommunicationOK)
                                {
                                    // Only senders that communicate get an HDR entry, starting at
                                    // false. Senders sharing an index share one key, and once any
                                    // of them passes, the key stays true.
                                    if (!senderHDR10.ContainsKey(senderIndex.ToString()))
                                    {
                                        senderHDR10.Add(senderIndex.ToString(), false);
                                    }

                                    // Both reads must return text containing "58": the first is
                                    // the HDR switch, the second the HDR10 flag. The && skips the
                                    // second read when the first fails. Each read uses the
                                    // CommPort of the screen's first sender.
                                    if (MarsDataReaderHelper.ReadSenderPara(ServerProxy, ((DeviceMonitorBaseInfo)monitorData.SenderMonitorCollection[0]).DeviceRegInfo.CommPort
                        , "020001EA", "1", senderIndex, "HDR开关").Contains("58") //判断HDR开关（020001EA）=HDR开启
                                   && MarsDataReaderHelper.ReadSenderPara(ServerProxy, ((DeviceMonitorBaseInfo)monitorData.SenderMonitorCollection[0]).DeviceRegInfo.CommPort
                       , "02200117", "1", senderIndex, "开启HDR10").Contains("58")) //HDR10有效标志 0X58有效才支持HDR
                                    {
                                        senderModel.senderSwitch = true;
                                        senderHDR10[senderIndex.ToString()] = true;
                                    }

                                }

                                //发送卡状态
                                SenderStatusModel senderStatusModel = new SenderStatusModel();
                                senderStatusModel.index = senderIndex;
                                senderStatusModel.status = senderMonitorInfo.IsCommunicationOK ? true : false;
                                senderStatus.Add(senderStatusModel);

                                //发送卡低温检测（若发送卡离线时，也是得考虑硬件诊断，不需要筛选是否是离线，直接将此值赋值，只要离线时count!=0）
                                senderModel.deviceWorkState = senderMonitorInfo.IsCommunicationOK ? 0 : 1;
                                sendCardMonitorInfo.Add(senderModel);
                            }

                            //屏体触发故障
                            if (isAllBlack)
                            {
                                // In the all-black set, the sender list fills item 20001-0001; for
                                // other codes, the -0001 slot goes to the HDR list built at the
                                // end.
                                screenInfo.data.Add(new OnLineCheckCfg_Base()
                                {
                                    itemCode = "20001-0001",
                                    itemData = sendCardMonitorInfo
                                });
                            }

                            screenModel.sendCardMonitorInfo = sendCardMonitorInfo;
                            // Add throws if two monitor entries share the same ScreenUDID. That
                            // aborts the build, and the caller retries it.
                            SenderMappingListAll.Add(monitorData.ScreenUDID, allSenderMappingList);

                            //接收卡监控数据
                            List<ScanerStatusModel> scanerStatus = new List<ScanerStatusModel>();
                            foreach (ScannerMonitorInfo scannerMonitorInfo in monitorData.ScannerMonitorCollection)
                            {
                                List<DeviceMappingModel> scannerMapList = new List<DeviceMappingModel>();
                                SyncCardOnlineModel_ScreenMonitorData scanerModel = new SyncCardOnlineModel_ScreenMonitorData();
                                // Unlike the sender loop, these start at 0, so a mapping with no
                                // Port or Scanner entry is keyed with 0 in that position.
                                int senderIndex = 0; int portIndex = 0; int scannerIndex = 0;
                                //接收卡监控数据
                                SyncCardOnlineModel_ReceiveCardMonitorInfo receiveCardMonitorInfo = new SyncCardOnlineModel_ReceiveCardMonitorInfo();
                                receiveCardMonitorInfo.scanerSupport = false;
                                receiveCardMonitorInfo.deviceMapList = new List<DeviceMappingModel>();
                                for (int i = 0; i < scannerMonitorInfo.MappingList.Count; i++)
                                {
                                    //获取所有的映射数据
                                    DeviceMappingModel deviceMapInfo = new DeviceMappingModel();
                                    deviceMapInfo.deviceType = scannerMonitorInfo.MappingList[i].Device;
                                    if (scannerMonitorInfo.MappingList[i].Device == HWDeviceType.Sender)
                                    {
                                        deviceMapInfo.deviceIndex = 0;
                                    }
                                    else
                                    {
                                        if (scannerMonitorInfo.MappingList[i].Device == HWDeviceType.Device)
                                        {
                                            senderIndex = scannerMonitorInfo.MappingList[i].DeviceIndex;
                                        }
                                        else if (scannerMonitorInfo.MappingList[i].Device == HWDeviceType.Port)
                                        {
                                            portIndex = scannerMonitorInfo.MappingList[i].DeviceIndex;
                                        }
                                        else if (scannerMonitorInfo.MappingList[i].Device == HWDeviceType.Scanner)
                                        {
                                            scannerIndex = scannerMonitorInfo.MappingList[i].DeviceIndex;
                                        }
                                        deviceMapInfo.deviceIndex = scannerMonitorInfo.MappingList[i].DeviceIndex;
                                    }
                                    scannerMapList.Add(deviceMapInfo);
                                    receiveCardMonitorInfo.deviceMapList.Add(deviceMapInfo);
                                }

                                // Example: sender 1, port 2, scanner 3 gives "1-2-3". The same key
                                // names the scanner in ScannerMappingListAll, scanerHDR10 and
                                // ScanerStatusModel.index. A second scanner with the same triple
                                // in this build makes Add throw and fails the whole build.
                                string index = $"{senderIndex}-{portIndex}-{scannerIndex}";
                                ScannerMappingListAll.Add(index, scannerMapList);
                                //判断接收卡是否支持HDR10
                                if (scannerMonitorInfo.DeviceStatus == DeviceWorkStatus.Normal)
                                {
                                    // Only scanners with Normal status get an HDR entry and a
                                    // register read; the entry starts false.
                                    if (!scanerHDR10.ContainsKey(index))
                                    {
                                        scanerHDR10.Add(index, false);
                                    }

                                    string dmdSpecialCode = MarsDataReaderHelper.ReadScanerPara(ServerProxy, ((DeviceMonitorBaseInfo)monitorData.SenderMonitorCollection[0]).DeviceRegInfo.CommPort
                        , "02000224", "1", senderIndex, portIndex, scannerIndex, "接收卡HDR");
                                    // Hex replies are parsed and bit 0x10 of byte 0 from
                                    // BitConverter.GetBytes is tested; on a little-endian machine
                                    // that is the low byte, so "1F" (31) passes and "0F" (15) does
                                    // not. Replies containing "Error" are skipped; other non-hex
                                    // text makes Convert throw and fails the build.
                                    if (!dmdSpecialCode.Contains("Error") && (BitConverter.GetBytes(Convert.ToInt32(dmdSpecialCode, 16))[0] & 0x10) == 0x10)
                                    {
                                        receiveCardMonitorInfo.scanerSupport = true;
                                        scanerHDR10[index] = true;
                                    }
                                }

                                //接收卡状态-单接收卡屏计接收卡 多接收卡屏计链路
                                ScanerStatusModel scanerStatusModel = new ScanerStatusModel();
                                scanerStatusModel.index = $"{senderIndex}-{portIndex}-{scannerIndex}";
                                scanerStatusModel.status = (scannerMonitorInfo.DeviceStatus == DeviceWorkStatus.Normal ? true : false);
                                scanerStatusModel.temperature = scannerMonitorInfo.Temperature;
                                scanerStatusModel.voltage = scannerMonitorInfo.Voltage;
                                scanerStatus.Add(scanerStatusModel);

                                //接收卡低温检测
                                receiveCardMonitorInfo.deviceWorkState = scannerMonitorInfo.DeviceStatus == DeviceWorkStatus.Normal ? 0 : 1;

                                //接收卡温度
                                receiveCardMonitorInfo.temperature = scannerMonitorInfo.Temperature;

                                //接收卡电源电压
                                receiveCardMonitorInfo.voltage = scannerMonitorInfo.Voltage;

                                // Temperature, voltage and work state are copied even for
                                // non-Normal scanners; only the HDR read depends on the status.
                                scanerModel.receiveCardMonitorInfo = receiveCardMonitorInfo;
                               
                                screenModel.screenMonitorData.Add(scanerModel);
                            }

                            // Scanner data is added for every fault code: as 20001-0002 for the
                            // all-black code, otherwise the code minus "RULE-" plus "-0002", so
                            // RULE-12345 gives 12345-0002.
                            screenInfo.data.Add(new OnLineCheckCfg_Base()
                            {
                                itemCode = isAllBlack ? "20001-0002" : faultCode.Replace("RULE-", "") + "-0002",
                                itemData = screenModel.screenMonitorData
                            });

                            //屏体亮度值
                            string[] firstScanerIndex = scanerStatus[0].index.Split('-');
                            // Brightness, display state and authorization are all read through the
                            // first scanner's "sender-port-scanner" triple. A screen with no
                            // scanners makes scanerStatus[0] throw, and one with no senders makes
                            // SenderMonitorCollection[0] throw; either fails the build.
                            string brightValue = MarsDataReaderHelper.ReadScanerPara(ServerProxy, ((DeviceMonitorBaseInfo)monitorData.SenderMonitorCollection[0]).DeviceRegInfo.CommPort
                                , "02000001", "1", Convert.ToInt32(firstScanerIndex[0]), Convert.ToInt32(firstScanerIndex[1]), Convert.ToInt32(firstScanerIndex[2]), "显示屏亮度");
                            SystemLogCtrl.Info($"[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡-显示屏亮度： 亮度值={brightValue}");
                            // -1 marks a failed brightness read; otherwise the hex reply is
                            // converted, so "FF" gives 255.
                            int value = -1;
                            if (!brightValue.Contains("Error"))
                            {
                                value = Convert.ToInt32(brightValue, 16);
                            }

                            BrightStatusModel brightStatus = new BrightStatusModel();
                            brightStatus.index = screenMonitorData.IndexOf(monitorData);
                            brightStatus.brightValue = value;
                            SystemLogCtrl.Info($"[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡-显示屏亮度：接收卡={scanerStatus[0].index}，亮度值={brightValue}，value={value}");
                            if (isAllBlack)
                            {
                                screenInfo.data.Add(new OnLineCheckCfg_Base()
                                {
                                    itemCode = "20001-0003",
                                    itemData = value
                                });
                            }
                            // Brightness reaches config_info for every fault code, not only for
                            // the all-black one.
                            screenModel.config_info.ratio = value;

                            //屏体显示状态
                            brightValue = MarsDataReaderHelper.ReadScanerPara(ServerProxy, ((DeviceMonitorBaseInfo)monitorData.SenderMonitorCollection[0]).DeviceRegInfo.CommPort
                                , "02000100", "1", Convert.ToInt32(firstScanerIndex[0]), Convert.ToInt32(firstScanerIndex[1]), Convert.ToInt32(firstScanerIndex[2]), "显示屏开关状态");
                            // A reply of "00" counts as OPEN, and so does any reply starting with
                            // "error" in any case; every other reply, including other hex values,
                            // is CLOSE.
                            string screenOpenStatus = brightValue.ToLower().Equals("00") ? "OPEN" : (brightValue.ToLower().StartsWith("error") ? "OPEN" : "CLOSE");
                            LedOpenModel screenOpen = new LedOpenModel();
                            screenOpen.index = screenMonitorData.IndexOf(monitorData);
                            screenOpen.status = screenOpenStatus;
                            SystemLogCtrl.Info($"[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡-显示屏开关状态：接收卡={scanerStatus[0].index}，开关状态={brightValue}，value={screenOpenStatus}");
                            if (isAllBlack)
                            {
                                screenInfo.data.Add(new OnLineCheckCfg_Base()
                                {
                                    itemCode = "20001-0004",
                                    itemData = screenOpenStatus
                                });
                            }
                            screenModel.config_info.state = screenOpenStatus;

                            //授权是否过期
                            brightValue = MarsDataReaderHelper.ReadSenderPara(ServerProxy, ((DeviceMonitorBaseInfo)monitorData.SenderMonitorCollection[0]).DeviceRegInfo.CommPort
                                , "09000000", "4", Convert.ToInt32(firstScanerIndex[0]), "是否存在授权");

                            // bValue ends true only when the reply gives an end time that has
                            // already passed; a reply containing "ff", or an end time still ahead,
                            // sets it false.
                            bool bValue = true;
                            if (brightValue.ToLower().Contains("ff"))//存在授权
                            {
                                bValue = false;
                            }
                            else
                            {
                                // The reply is split on spaces into at least four decimal fields:
                                // the first, prefixed with "20", is the year, then month, day and
                                // hour. Fewer fields or out-of-range values throw and fail the
                                // build.
                                string[] dataStr = brightValue.Split(' ');
                                DateTime authEndTime = new DateTime(Convert.ToInt32($"20{Convert.ToInt32(dataStr[0])}")
                                    , Convert.ToInt32(dataStr[1]), Convert.ToInt32(dataStr[2]), Convert.ToInt32(dataStr[3]), 0, 0);
                                // Zero or negative minutes means the current time has not passed
                                // the end time.
                                double totalMinutes = (DateTime.Now - authEndTime).TotalMinutes;
                                if (totalMinutes <= 0)
                                {
                                    bValue = false;
                                }
                            }
                            SystemLogCtrl.Info($"[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡-是否存在授权：接收卡={scanerStatus[0].index}，授权={brightValue}，value={bValue}");

                            AuthStatusModel authStatus = new AuthStatusModel();
                            authStatus.index = 0;
                            authStatus.status = bValue;
                            if (isAllBlack)
                            {
                                screenInfo.data.Add(new OnLineCheckCfg_Base()
                                {
                                    itemCode = "20001-0005",
                                    itemData = bValue
                                });
                            }
                            // The authorization flag is stored in config_info for every fault
                            // code.
                            screenModel.config_info.authorization = bValue;
                            //异常检测

                            if (isAllBlack == false) {
                                List<SupportHdrModel> supportHdrList = new List<SupportHdrModel>();
                                // Non-all-black codes get one HDR entry per scanner, in the same
                                // order as the scanner loop.
                                foreach (ScanerStatusModel scanerStatusModel in scanerStatus)
                                {
                                    string[] scanerStatusModelStrings = scanerStatusModel.index.Split('-');
                                    bool senderHDR10_Value = false;
                                    // The sender flag is looked up by the first part of the
                                    // scanner key, the Device index from the scanner's mapping. A
                                    // missing key, for example one for a sender that did not
                                    // communicate, leaves the value false.
                                    senderHDR10.TryGetValue(scanerStatusModelStrings[0].ToString(), out senderHDR10_Value);
                                    bool scanerHDR10_Value = false;
                                    scanerHDR10.TryGetValue(scanerStatusModel.index, out scanerHDR10_Value);
                                    //异常检测
                                    SupportHdrModel supportHdrModel = new SupportHdrModel();
                                    //获取当前接收卡的映射关系
                                    supportHdrModel.deviceMapList = ScannerMappingListAll[scanerStatusModel.index];
                                    // The mapping list above comes from the key added earlier in
                                    // this build, so that lookup finds it. status is true only
                                    // when the sender switch and the scanner support bit are both
                                    // true.
                                    supportHdrModel.status = senderHDR10_Value && scanerHDR10_Value;
                                    supportHdrModel.senderSwitch = senderHDR10_Value;
                                    supportHdrModel.ScanerSupport = scanerHDR10_Value;
                                    supportHdrList.Add(supportHdrModel);
                                }

                                screenInfo.data.Add(new OnLineCheckCfg_Base()
                                {
                                    itemCode = faultCode.Replace("RULE-", "") + "-0001",
                                    itemData = supportHdrList
                                });
                            }

                            // A screen is added to both output lists only after all of its reads
                            // succeed. An exception goes to the caller, which retries the whole build.
                            screenInfoList.Add(screenInfo);
                            newModelList.Add(screenModel);

                            // Both logs serialize whole objects, so large screens produce long log
                            // lines on every build.
                            SystemLogCtrl.Info($"[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡 : screenModel=" + JSONHelper.ToJson(screenInfo));
                            SystemLogCtrl.Info($"[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡 : screenNewModel=" + JSONHelper.ToJson(screenModel));
                        }
                    }
                }
                else
                {
                    SystemLogCtrl.Info("[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡:Error: 解析数据为空：monitorDataStr = " + monitorDataStr);
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("[组装在线检测的数据]->MakeMonitorDataToOnLineCheck:同步卡:Error:" + ex.ToString());
                // The plain throw keeps the original stack trace; GetSyncModel_BalckScreen's catch
                // then decides whether to retry.
                throw;
            }
        }




        #endregion
        /// <summary>
        /// Every register read in MakeOnLineCheckModel passes this proxy; it is null until
        /// assigned.
        /// </summary>
        public static ILCTServerBaseProxy ServerProxy = null;
    }


    /// <summary>
    /// 发送卡状态
    /// </summary>
    public class SenderStatusModel
    {
        /// <summary>
        /// -1 when the sender's mapping had no Device entry.
        /// </summary>
        public int index { get; set; }
        public bool status { get; set; }
    }

    /// <summary>
    /// 接收卡状态
    /// </summary>
    public class ScanerStatusModel
    {
        /// <summary>
        /// A "sender-port-scanner" string, split on '-' to find the first scanner for the
        /// screen-level reads and the sender for the HDR flag.
        /// </summary>
        public string index { get; set; }
        public bool status { get; set; }
        public float voltage { get; set; }
        public float temperature { get; set; }
    }

    /// <summary>
    /// 屏体亮度值
    /// </summary>
    public class BrightStatusModel
    {
        public int index { get; set; }
        /// <summary>
        /// Declared float, but it receives the int from the hex brightness read, or -1 when that
        /// read failed.
        /// </summary>
        public float brightValue { get; set; }
    }

    /// <summary>
    /// 屏体开关状态
    /// </summary>
    public class LedOpenModel
    {
        public int index { get; set; }
        public string status { get; set; }
    }

    /// <summary>
    /// 授权是否过期
    /// </summary>
    public class AuthStatusModel
    {
        public int index { get; set; }
        public bool status { get; set; }
    }

    /// <summary>
    /// HDR是否开启
    /// </summary>
    public class SupportHdrModel
    {
        public bool status { get; set; }
        /// <summary>
        /// 发送卡HDR开关
        /// </summary>
        public bool senderSwitch { get; set; }
        /// <summary>
        /// 接收卡是否支持HDR
        /// </summary>
        public bool ScanerSupport { get; set; }

        /// <summary>
        /// Starts as an empty list, but MakeOnLineCheckModel assigns the list held in
        /// ScannerMappingListAll, so both refer to the same list object.
        /// </summary>
        public List<DeviceMappingModel> deviceMapList { get; set; } = new List<DeviceMappingModel>();
    }

    public class DeviceMappingModel
    {
        /// <summary>
        /// 0 for Sender entries whatever the source index; every other type keeps the source
        /// DeviceIndex.
        /// </summary>
        public int deviceIndex { get; set; }
        public HWDeviceType deviceType { get; set; }
    }

    /// <summary>
    /// One per matched screen, built together with the OnLineCheckCfg_Screen that has the same sn
    /// and added to its list at the same point.
    /// </summary>
    public class SyncCardOnlineModel
    {
        public string sn { get; set; }

        /// <summary>
        /// ratio is -1 after a failed brightness read; state is OPEN or CLOSE as decided from the
        /// display-state reply.
        /// </summary>
        public SyncCardOnlineModel_ConfigInfo config_info { get; set; } = new SyncCardOnlineModel_ConfigInfo();

        public List<SyncCardOnlineModel_SendCardMonitorInfo> sendCardMonitorInfo { get; set; } = new List<SyncCardOnlineModel_SendCardMonitorInfo>();

        public List<SyncCardOnlineModel_ScreenMonitorData> screenMonitorData { get; set; } = new List<SyncCardOnlineModel_ScreenMonitorData>();
    }

    public class SyncCardOnlineModel_ConfigInfo
    {
        /// <summary>
        /// 已授权
        /// </summary>
        public bool authorization { get; set; }

        /// <summary>
        /// open 代表点亮，close 代表关闭
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// 显示屏亮度，用于模拟量配置亮度值
        /// </summary>
        public float ratio { get; set; }
    }

    /// <summary>
    /// deviceWorkState is 0 when the sender communicates and 1 otherwise; senderSwitch is true only
    /// when both HDR reads returned text containing "58".
    /// </summary>
    public class SyncCardOnlineModel_SendCardMonitorInfo
    {
        /// <summary>
        /// 发送卡HDR是否打开
        /// </summary>
        public bool senderSwitch { get; set; }
        /// <summary>
        /// 发送卡状态
        /// </summary>
        public int deviceWorkState { get; set; }

        public List<DeviceMappingModel> deviceMapList { get; set; } = new List<DeviceMappingModel>();
    }

    public class SyncCardOnlineModel_ScreenMonitorData
    {
        public SyncCardOnlineModel_ReceiveCardMonitorInfo receiveCardMonitorInfo { get; set; } = new SyncCardOnlineModel_ReceiveCardMonitorInfo();
    }

    /// <summary>
    /// deviceWorkState is 0 when the scanner status is Normal and 1 otherwise; scanerSupport can be
    /// true only for Normal scanners, since only they are read.
    /// </summary>
    public class SyncCardOnlineModel_ReceiveCardMonitorInfo
    {
        /// <summary>
        /// 接收卡温度
        /// </summary>
        public float temperature { get; set; }
        /// <summary>
        /// 接收卡电压
        /// </summary>
        public float voltage { get; set; }
        /// <summary>
        /// 接收卡HDR是否支持
        /// </summary>
        public bool scanerSupport { get; set; }
        /// <summary>
        /// 接收卡低温检测，0正常，1低温
        /// </summary>
        public int deviceWorkState { get; set; }

        /// <summary>
        /// Holds the same DeviceMappingModel instances that are added to the scanner's list in
        /// ScannerMappingListAll.
        /// </summary>
        public List<DeviceMappingModel> deviceMapList { get; set; } = new List<DeviceMappingModel>();
    }
}
