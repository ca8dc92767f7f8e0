/*
 * Works out which PingBoss and ICare server nodes this process should use, and sends requests to
 * them. GetRealHostByLocalRecord reads two server lists and the locally recorded hosts, falling
 * back to account backup files or an XML config. It then pairs the PingBoss node and the ICare
 * node that share a label and stores both in static fields. Post sends a JSON body asynchronously
 * to the ICare host, and CheckScreenHasRegister asks the PingBoss host which serial numbers are
 * registered. Both read those static hosts, so the resolved nodes are only used once
 * GetRealHostByLocalRecord has run; until then the field defaults apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Nova.LCT.GigabitSystem.CloudServerManager;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.SystemConfig;
using Nova.Monitoring.Common;
using RestSharp;
using System.IO;

namespace PingBossMain.OnLineCheck
{
    /// <summary>
    /// All members are static, so the host fields are shared by every caller in the process, and
    /// the last resolution wins.
    /// </summary>
    public class ReportDataHelper
    {
        /// <summary>
        /// Default PingBoss host, used until GetRealHostByLocalRecord replaces it;
        /// CheckScreenHasRegister passes it as is to the registration query.
        /// </summary>
        public static string OnLineCheckHost = "https://www.checkhost.example";
        public static string OnLineCheckHost_ICare = "care.monitorhost.example";

        public static string StaticRegisterAccount = "YOUR_ACCOUNT";
        public static string StaticRegisterAccountPwd = "YOUR_PASSWORD";
        /// <summary>
        /// 上次cehck mac地址，方便问题排查
        /// </summary>
        public static string CurCheckMacAddr = "";
        /// <summary>
        /// 获取服务器地址
        /// </summary>
        public static void GetRealHostByLocalRecord()
        {
            //每次沙盒启动判断一次：
            //由于使用一个端口，需要本地记录判断服务器节点：
            //1.判断版本是否包含pingboss，2.判断版本是否包含ICARE_Agent节点，3. 如果都包含，用注册时分配的，不能用心跳返回的
            string check_index = "";
            // check_index stays empty unless one of the two pairing branches runs; the finally
            // block logs it with the resulting hosts, whether or not an exception was caught.
            try
            {
                //小屏服务器推送的地址
                string ServerList_PingBoss_Str = LogHelper.ReadFileContext("ServerList_PingBoss.txt", ConstValue.TEMP_FOLDER);
                SystemLogCtrl.Info("本地判断服务节点 ：ServerList_PingBoss_Str:" + ServerList_PingBoss_Str);
                // Each list entry has a node (host) and a label, and the label is the key that
                // links a PingBoss node to its ICare counterpart.
                List<ServerInfo> ServerListPingBoss = JSONHelper.JsonToEntity<List<ServerInfo>>(ServerList_PingBoss_Str);

                string ServerList_ICARE_Str = LogHelper.ReadFileContext("ServerList_ICare.txt", ConstValue.TEMP_FOLDER);
                SystemLogCtrl.Info("本地判断服务节点 ：ServerList_ICare:" + ServerList_ICARE_Str);
                List<ServerInfo> ServerListICARE = JSONHelper.JsonToEntity<List<ServerInfo>>(ServerList_ICARE_Str);

                //1.查询备份文件
                string LocalHost_PingBoss_Str = LogHelper.ReadFileContext("account_backup_Host.txt", ConstValue.TEMP_FOLDER);
                // Line breaks are stripped so that a trailing newline in the file neither defeats
                // the empty check nor becomes part of the Contains match below.
                LocalHost_PingBoss_Str = LocalHost_PingBoss_Str.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                SystemLogCtrl.Info("本地判断服务节点 1：LocalHost_PingBoss_Str:" + LocalHost_PingBoss_Str);
                // An empty record falls back to the third line of an account backup file, which
                // may also be empty.
                if (string.IsNullOrEmpty(LocalHost_PingBoss_Str))
                {
                    //2.取pingboss备份文件
                    LocalHost_PingBoss_Str = GetPingBossServerAddr();
                    SystemLogCtrl.Info("本地判断服务节点 2：LocalHost_PingBoss_Str:" + LocalHost_PingBoss_Str);
                }
                string LocalHost_ICare_Str = LogHelper.ReadFileContext("account_screenregisted_Host.txt", ConstValue.TEMP_FOLDER);
                LocalHost_ICare_Str = LocalHost_ICare_Str.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                SystemLogCtrl.Info("本地判断服务节点 1：LocalHost_ICare_Str:" + LocalHost_ICare_Str);
                if (string.IsNullOrEmpty(LocalHost_ICare_Str))
                {
                    // The XML value gets the same line-break stripping as the file record.
                    LocalHost_ICare_Str = GetICareServerAddr().Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                    SystemLogCtrl.Info("本地判断服务节点 2：LocalHost_ICare_Str:" + LocalHost_ICare_Str);
                }
                // Pairing needs both lists to be non-empty; in the other three cases the hosts
                // keep their current values and only a log line is written.
                if (ServerListPingBoss != null && ServerListPingBoss.Count > 0 && ServerListICARE != null && ServerListICARE.Count > 0)
                {
                    // A recorded PingBoss host takes priority over a recorded ICare host.
                    if (!string.IsNullOrEmpty(LocalHost_PingBoss_Str))
                    {
                        check_index = "1-01";
                        OnLineCheckHost = LocalHost_PingBoss_Str;
                        // Example: the recorded host is contained in the node of a PingBoss entry
                        // with label "A", and the ICare entry labelled "A" then supplies the ICare
                        // host. If no entry matches, First throws and the catch logs it, with
                        // OnLineCheckHost already replaced and the ICare host unchanged.
                        var tmp = ServerListPingBoss.First(m =>
                        {
                            return m.node.Contains(LocalHost_PingBoss_Str);
                        });
                        var itemNode = ServerListICARE.First(m =>
                        {
                            return m.label.Equals(tmp.label);
                        });
                        if (itemNode != null)
                        {
                            OnLineCheckHost_ICare = itemNode.node;
                        }
                    }
                    else if (!string.IsNullOrEmpty(LocalHost_ICare_Str))
                    {
                        // The reverse direction: the recorded ICare host is matched by node, and
                        // the PingBoss host is taken from the entry with the same label.
                        check_index = "1-02";
                        OnLineCheckHost_ICare = LocalHost_ICare_Str;
                        var tmpICHostInfo = ServerListICARE.Where(m =>
                        {
                            return m.node.Contains(LocalHost_ICare_Str);
                        }).FirstOrDefault();
                        var pbNode = ServerListPingBoss.Where(m =>
                        {
                            return m.label.Equals(tmpICHostInfo.label);
                        }).FirstOrDefault();
                        if (pbNode != null)
                        {
                            OnLineCheckHost = pbNode.node;
                        }
                    }
                }
                else if (ServerListPingBoss != null && ServerListPingBoss.Count > 0)
                {
                    SystemLogCtrl.Info("本地判断服务节点 【2】：");
                }
                else if (ServerListICARE != null && ServerListICARE.Count > 0)
                {
                    SystemLogCtrl.Info("本地判断服务节点 【3】：");
                }
                else
                {
                    SystemLogCtrl.Info("本地判断服务节点 【4】：");
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("本地判断服务节点异常 ：Error:" + JSONHelper.ToJson(ex));
            }
            finally
            {
                SystemLogCtrl.Info("本地判断服务节点 ：最终结果【" + check_index + "】:OnLineCheckHost=" + OnLineCheckHost + "，OnLineCheckHost_ICare=" + OnLineCheckHost_ICare);
            }
        }
        /// <summary>
        /// Returns the third line of the first account backup file that qualifies, in this order:
        /// care_account, asynccare_account, then offline-data-backup/account_offline_binding.
        /// Returns an empty string if none qualifies.
        /// </summary>
        private static string GetPingBossServerAddr()
        {
            string pingbossHost = "";

            try
            {
                try
                {
                    string backup_pb_root = @"care_account";
                    //实时备份文件：
                    string realTimeBakFile = Path.Combine(ConstValue.TEMP_FOLDER, backup_pb_root);
                    if (File.Exists(realTimeBakFile))
                    {
                        string[] arrStr = File.ReadAllLines(realTimeBakFile);
                        // Length > 2 means at least three lines; the third line is read as the
                        // host.
                        if (arrStr != null && arrStr.Length > 2)
                        {
                            pingbossHost = arrStr[2];

                            return pingbossHost;
                        }
                    }
                    //异步备份文件
                    realTimeBakFile = Path.Combine(ConstValue.TEMP_FOLDER, "asynccare_account");
                    if (File.Exists(realTimeBakFile))
                    {
                        string[] arrStr = File.ReadAllLines(realTimeBakFile);
                        if (arrStr != null && arrStr.Length > 2)
                        {
                            pingbossHost = arrStr[2];

                            return pingbossHost;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This inner catch lets the offline backup below still be tried after a read
                    // failure here.
                    SystemLogCtrl.Error("本地判断服务节点异常【保存备份文件】 ：Error:" + JSONHelper.ToJson(ex));
                }

                try
                {
                    string dic_temp_offline_bak = Path.Combine(ConstValue.TEMP_FOLDER, "offline-data-backup");
                    string fileName = "account_offline_binding";
                    string delayBakFile = Path.Combine(dic_temp_offline_bak, fileName);
                    if (File.Exists(delayBakFile))
                    {
                        string[] arrStr = File.ReadAllLines(delayBakFile);
                        // Unlike the two earlier files, this one must have exactly three lines.
                        if (arrStr != null && arrStr.Length == 3)
                        {
                            pingbossHost = arrStr[2];

                            return pingbossHost;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Error("本地判断服务节点异常【延时备份】 ：Error:" + JSONHelper.ToJson(ex));
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("本地判断服务节点异常：Error:" + JSONHelper.ToJson(ex));
            }
            return pingbossHost;
        }
        /// <summary>
        /// There is no try here, so a missing or malformed config file throws into the caller's
        /// catch. An absent NovaCareServerAddr element yields an empty string.
        /// </summary>
        private static string GetICareServerAddr()
        {
            string icareHost = "";
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading the file does not fetch any external DTD or entity it
            // references.
            xmlDoc.XmlResolver = null;
            string fileName = ConstValue.CONFIG_FOLDER + @"Monitoring\ICareConfig.xml";
            xmlDoc.Load(fileName);
            // The XPath is relative to the document, so ICareConfig must be the root element.
            XmlElement nodeEls = (XmlElement)xmlDoc.SelectSingleNode("ICareConfig/NovaCareServerAddr");
            if (nodeEls != null)
            {
                icareHost = nodeEls.InnerText;
            }
            return icareHost;
        }

        /// <summary>
        /// HTTP Client
        /// </summary>
        private static RestClient client;

        /// <summary>
        /// 创建Http Client
        /// </summary>
        private static void CreateClient()
        {
            // The client is rebuilt from whatever ICare host is current at call time.
            client = new RestClient(string.Format("http://{0}",OnLineCheckHost_ICare));
            client.MaxRedirects = 153;
            // A 30 s default that Post overrides on each request.
            client.Timeout = 30000;
        }

        /// <summary>
        /// Returns true once the request is queued, not once it succeeds. The handler runs later on
        /// a callback thread with the response, or with null when the response counts as offline.
        /// timeOut is the request timeout in seconds; logFileName is not read.
        /// </summary>
        public static bool Post(string resource, object body, Action<IRestResponse> responseHandler, int timeOut = 60, string logFileName = "PingBossOnLineCheck")
        {
            try
            {
                // Building a new client on every call means a host resolved after startup takes
                // effect on the next Post.
                CreateClient();
                if (client == null)
                {
                    return false;
                }
                RestRequest request = new RestRequest(resource, Method.POST);
                // timeOut is in seconds; RestSharp takes milliseconds, and this per-request value
                // replaces the 30000 ms client timeout.
                request.Timeout = timeOut * 1000;
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("EnablingCompression", "1");
                request.AddBody(body);

                client.ExecuteAsync(request, response =>
                {
                    try
                    {
                        // If response is null, this line throws and the empty catch swallows it,
                        // so the logging step is skipped.
                        string resStr = string.Format("State:{0},Content:{1}", response.StatusCode, response.Content);
                        if (RestFulStateVerify.IsOffLineState(response))
                        {
                            // Only offline responses are logged, with the full request URL built
                            // from the base URL and the resource.
                            resStr = string.Format("{0},{1},{2}", "InnerPost-ErrorCode", GetAllUrl(resource, client.BaseUrl.ToString()), resStr);
                            SystemLogCtrl.Info("Error:IsOffLineState:resStr:" + resStr);
                        }
                    }
                    catch { }

                    // When response is null, neither branch calls the handler, so the caller gets
                    // no callback at all.
                    if (!RestFulStateVerify.IsOffLineState(response) && responseHandler != null && response != null)
                    {
                        responseHandler(response);
                    }
                    else if (responseHandler != null && response != null)
                    {
                        responseHandler(null);
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("Error:" + ex.ToString());
                return false;
            }
        }

        private static string GetAllUrl(string url, string baseurl)
        {
            return baseurl + "/" + url;
        }

        /// <summary>
        /// 根据sn查询已注册屏体信息
        /// </summary>
        /// <param name="snList"></param>
        /// <param name="macInfo"></param>
        /// <param name="errMsg"></param>
        /// <param name="errCode"></param>
        /// <returns></returns>
        public static bool CheckScreenHasRegister(List<string> snList, out string macInfo, out string errMsg, out PingBossErrorCode errCode)
        {
            macInfo = "";
            errMsg = "";
            errCode = PingBossErrorCode.Success;

            try
            {
                string screenStr = "";
                // Builds a JSON array by hand: for A and B the loop yields ,"A","B" and the next
                // line turns it into ["A","B"]. Quotes inside a serial number are not escaped.
                foreach (string sn in snList)
                {
                    screenStr = screenStr + ",\"" + sn + "\"";
                }
                // With an empty snList, Substring(1) throws, and the catch returns false with
                // errCode still Success.
                screenStr = "[" + screenStr.Substring(1) + "]";

                SystemLogCtrl.Info("屏体是否已注册：screenStr =" + JSONHelper.ToJson(screenStr));
                // The query goes to OnLineCheckHost, and errMsg and errCode come from this call.
                List<BackUpFileCheckExistInfo> hasRegistedDevice = new BackupRestoreHttpClient().GetHasRegistedScrrenInfoBySN(OnLineCheckHost, screenStr, out errMsg, out errCode, "PingBossOnLineCheck_CheckRegister").OrderBy(t => t.sn).ToList();

                SystemLogCtrl.Info("已注册屏体信息 ：hasRegistedDevice =" + JSONHelper.ToJson(hasRegistedDevice));
                if (hasRegistedDevice != null && hasRegistedDevice.Count > 0)
                {
                    // Every requested SN must be in the result, or the method returns false,
                    // possibly with macInfo already set by an earlier match. On success macInfo
                    // holds the mac of the last SN in snList.
                    foreach (var item in snList)
                    {
                        bool isFind = false;
                        foreach (BackUpFileCheckExistInfo hasinfo in hasRegistedDevice)
                        {
                            if (item.Equals(hasinfo.sn))
                            {
                                macInfo = hasinfo.mac;
                                isFind = true;
                                break;
                            }
                        }
                        if (!isFind)
                        {
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    // An empty result means none of the screens are registered.
                    return false;
                }
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("[屏体是否已注册] CheckScreenHasRegister:Error：" + ex.ToString());
            }
            return false;
        }
    }
}
