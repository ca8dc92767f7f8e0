// Stand-in for the host's cloud client: a real HTTP client for each call PingBossMain makes,
// against the host it is given. Failures give null, "", 0 or false with an error code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.SystemConfig;
using RestSharp;

namespace Nova.Monitoring.Common
{
    public static class RestFulStateVerify
    {
        public static bool IsOffLineState(IRestResponse response)
        {
            return response == null || response.ResponseStatus != ResponseStatus.Completed || response.StatusCode == 0 || (int)response.StatusCode >= 500;
        }
    }
}

namespace Nova.LCT.GigabitSystem.CloudServerManager
{
    public class ServerInfo
    {
        public string node { get; set; }
        public string label { get; set; }
        public string vnnox { get; set; }
    }

    public class BackUpFileCheckExistInfo
    {
        public string sn { get; set; }
        public string mac { get; set; }
    }

    public class VnnoxUser
    {
        public string oid { get; set; }
        public string uid { get; set; }
    }

    public class LoginResult
    {
        public string Token { get; set; }
        public VnnoxUser vnnox_user { get; set; }
    }

    public class BackupRestoreHttpClient
    {
        public LoginResult Login(string account, string password, string host, out string token, out PingBossErrorCode errCode)
        {
            LoginResult result = Call(host + "/api/login", null, new { account, password }, out string errMsg)?.ToObject<LoginResult>();
            token = result?.Token ?? "";
            errCode = result == null ? PingBossErrorCode.C5002 : PingBossErrorCode.Success;
            return result;
        }

        /// <summary>The registered screens among snList (a JSON array of SNs), with their MACs.</summary>
        public List<BackUpFileCheckExistInfo> GetHasRegistedScrrenInfoBySN(string host, string snList, out string errMsg, out PingBossErrorCode errCode, string logName)
        {
            string reply = Send(host + "/api/screen/registered", null, () => Encoding.UTF8.GetBytes(snList), out errMsg);
            errCode = reply == null ? PingBossErrorCode.C5001 : PingBossErrorCode.Success;
            return reply == null ? null : JsonConvert.DeserializeObject<List<BackUpFileCheckExistInfo>>(reply);
        }

        /// <summary>The first node of the server list the host keeps in TEMP_FOLDER.</summary>
        public ServerInfo ReturnNodeIndex()
        {
            return JSONHelper.JsonToEntity<List<ServerInfo>>(LogHelper.ReadFileContext("ServerList_PingBoss.txt", ConstValue.TEMP_FOLDER))?.FirstOrDefault();
        }

        public bool UpLoadFile(string host, string key, string filePath, out string downLoadPath, out string errMsg, out PingBossErrorCode errCode)
        {
            string reply = Send(host + "/api/file/upload?key=" + Uri.EscapeDataString(key), null, () => File.ReadAllBytes(filePath), out errMsg);
            downLoadPath = reply == null ? "" : (string)JObject.Parse(reply)["path"];
            errCode = reply == null ? PingBossErrorCode.C5001 : PingBossErrorCode.Success;
            return reply != null;
        }

        /// <summary>Registers the screen of an uploaded .oscfg under this machine's MAC.</summary>
        public bool UploadOfflineConfigFileAuto(string fileName, string downLoadPath, long fileSize, string host, out string errMsg, out PingBossErrorCode errCode)
        {
            JToken reply = Call(host + "/api/screen/offlineconfig", null, new { fileName, path = downLoadPath, size = fileSize, mac = ShenceDataConfig.Instance().getMac() }, out errMsg);
            errCode = reply == null ? PingBossErrorCode.C5001 : PingBossErrorCode.Success;
            return reply != null;
        }

        public string SyncOnline_Execute(string applicationType, string code, string triggerType, string mac, string sn, string token, string oid, string uid, string host)
        {
            return (string)Call(host + "/api/check/execute", token, new { applicationType, code, triggerType, mac, sn, oid, uid }, out string errMsg)?["sequenceNo"] ?? "";
        }

        public int ASyncOnline_Execute(string applicationType, string code, string triggerType, string token, string oid, string uid, string data, string host)
        {
            return (int?)Call(host + "/api/check/async/execute", token, new { applicationType, code, triggerType, oid, uid, data }, out string errMsg)?["sequenceNo"] ?? 0;
        }

        /// <summary>The check's result as the cloud's JSON text, "" on failure.</summary>
        public string SyncOnline_Single(string token, string oid, string uid, string sequenceNo, string host, bool isSyncCard, bool isChinese)
        {
            return Send(host + "/api/check/result", token, () => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { oid, uid, sequenceNo, sync = isSyncCard, lang = isChinese ? "zh" : "en" })), out string errMsg) ?? "";
        }

        private static JToken Call(string url, string token, object body, out string errMsg)
        {
            string reply = Send(url, token, () => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)), out errMsg);
            return reply == null ? null : JToken.Parse(reply);
        }

        /// <summary>POSTs the body; the reply's text, or null with errMsg set.</summary>
        private static string Send(string url, string token, Func<byte[]> body, out string errMsg)
        {
            errMsg = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Timeout = 30000;
                request.ContentType = "application/json";
                if (token != null)
                {
                    request.Headers["token"] = token;
                }
                byte[] bytes = body();
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                SystemLogCtrl.Error($"[cloud] {url}: {ex.Message}");
                return null;
            }
        }
    }
}
