// Stand-in for the diagnosis cloud: an HttpListener on port 80 of this machine that signs in,
// keeps registered screens, files and check sequences in memory, and computes the diagnosis
// of each sequence from the data reported (sync) or collected (async).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class CloudServer
    {
        private class Sequence
        {
            public string Code;
            public string Sn;
            public bool Async;
            public JToken Data;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly Dictionary<string, string> screens = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly List<Sequence> sequences = new List<Sequence>();

        public void Start()
        {
            listener.Prefixes.Add("http://127.0.0.1:80/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            JToken reply;
            try
            {
                MemoryStream body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                lock (sequences)
                {
                    reply = Route(context.Request, body.ToArray(), ref status);
                }
            }
            catch (Exception ex)
            {
                status = 400;
                reply = new JObject { ["message"] = ex.Message };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JToken Route(HttpListenerRequest request, byte[] body, ref int status)
        {
            string path = request.Url.AbsolutePath;
            if (path == "/api/file/upload")
            {
                string key = request.QueryString["key"];
                files[key] = body;
                return new JObject { ["path"] = "/files/" + key };
            }
            JToken json = JToken.Parse(Encoding.UTF8.GetString(body));
            switch (path)
            {
                case "/api/login":
                    if (string.IsNullOrEmpty((string)json["account"]) || string.IsNullOrEmpty((string)json["password"]))
                    {
                        status = 401;
                        return new JObject { ["message"] = "account or password is empty" };
                    }
                    string token = Guid.NewGuid().ToString("N");
                    tokens.Add(token);
                    return new JObject { ["Token"] = token, ["vnnox_user"] = new JObject { ["oid"] = "1", ["uid"] = "1" } };
                case "/api/screen/registered":
                    HashSet<string> asked = new HashSet<string>(json.Values<string>());
                    return new JArray(screens.Where(s => asked.Contains(s.Key)).Select(s => new JObject { ["sn"] = s.Key, ["mac"] = s.Value }));
                case "/api/screen/offlineconfig":
                    string fileName = (string)json["fileName"];
                    screens[fileName.Substring(0, fileName.Length - ".oscfg".Length)] = (string)json["mac"];
                    return new JObject { ["ok"] = true };
                case "/api/index/reportdata":
                    sequences[(int)json["sequenceNo"] - 1].Data = json["checkItems"];
                    return new JObject { ["ok"] = true };
            }
            if (!tokens.Contains(request.Headers["token"] ?? ""))
            {
                status = 401;
                return new JObject { ["message"] = "not signed in" };
            }
            switch (path)
            {
                case "/api/check/execute":
                    sequences.Add(new Sequence { Code = (string)json["code"], Sn = (string)json["sn"] });
                    return new JObject { ["sequenceNo"] = sequences.Count.ToString() };
                case "/api/check/async/execute":
                    JObject data = JObject.Parse((string)json["data"]);
                    sequences.Add(new Sequence { Code = (string)json["code"], Sn = (string)data["sn"], Async = true, Data = data });
                    return new JObject { ["sequenceNo"] = sequences.Count };
                case "/api/check/result":
                    int id = (int)json["sequenceNo"];
                    return Result(id, sequences[id - 1], (string)json["lang"] == "zh");
            }
            status = 404;
            return new JObject { ["message"] = "no such api" };
        }

        /// <summary>Status "1" while the sequence has no data, then "2" with its items.</summary>
        private static JObject Result(int id, Sequence sequence, bool zh)
        {
            JObject result = new JObject { ["code"] = sequence.Code, ["sn"] = sequence.Sn, ["id"] = id.ToString(), ["sequenceNo"] = id.ToString(), ["status"] = "1" };
            if (sequence.Data != null)
            {
                result["status"] = "2";
                result["sid"] = sequence.Sn;
                result["deviceTroubleshootingItems"] = sequence.Async ? AsyncItems(sequence.Data, zh) : SyncItems(sequence.Code, sequence.Data, zh);
            }
            return result;
        }

        private static JArray SyncItems(string code, JToken screenList, bool zh)
        {
            string rule = code.Replace("RULE-", "");
            bool allBlack = rule == "20001";
            List<JToken> screenData = screenList.Children().ToList();
            int badSenders = screenData.SelectMany(s => s["sendCardMonitorInfo"]).Count(c => (int)c["deviceWorkState"] != 0);
            int badScanners = screenData.SelectMany(s => s["screenMonitorData"]).Count(c => (int)c["receiveCardMonitorInfo"]["deviceWorkState"] != 0);
            JArray items = new JArray
            {
                Item(allBlack ? "20001-003000" : rule + "-000010", badSenders == 0, zh ? "发送卡工作正常" : "The sending cards work normally",
                    zh ? "{xxx}张发送卡通讯异常" : "{xxx} sending card(s) failed to communicate", zh ? "请检查发送卡的电源和网线" : "Check the sending cards' power and cables", badSenders),
                Item(allBlack ? "20001-004000" : rule + "-000020", badScanners == 0, zh ? "接收卡工作正常" : "The receiving cards work normally",
                    zh ? "{xxx}张接收卡工作异常" : "{xxx} receiving card(s) are abnormal", zh ? "请检查接收卡的电源和网线" : "Check the receiving cards' power and cables", badScanners)
            };
            if (allBlack)
            {
                float ratio = screenData.Min(s => (float)s["config_info"]["ratio"]);
                items.Add(Item("20001-005000", ratio != 0, zh ? "屏体亮度：{xxx}" : "Screen brightness: {xxx}", zh ? "屏体亮度为{xxx}" : "The screen brightness is {xxx}",
                    zh ? "请调高屏体亮度" : "Raise the screen brightness", ratio, "NORMAL-20001-005000-0000"));
                bool shown = screenData.All(s => (string)s["config_info"]["state"] != "CLOSE" && !(bool)s["config_info"]["authorization"]);
                items.Add(Item("20001-002000", shown, zh ? "显示屏已打开，授权有效" : "The screen is on and its licence is valid",
                    zh ? "显示屏已关闭或授权已过期" : "The screen is off or its licence has expired", zh ? "请打开显示屏并确认授权" : "Turn the screen on and check its licence", null));
            }
            else
            {
                bool hdr = screenData.SelectMany(s => s["sendCardMonitorInfo"]).Any(c => (bool)c["senderSwitch"]);
                items.Add(Item(rule + "-000040", true, "HDR：{xxx}", "", "", hdr ? "1" : "0"));
            }
            return items;
        }

        private static JArray AsyncItems(JToken collected, bool zh)
        {
            JArray items = new JArray();
            foreach (JToken entry in collected["appTroubleshootingExecuteData"]["data"])
            {
                string itemCode = (string)entry["itemCode"];
                JToken itemData = entry["itemData"];
                items.Add(Item(itemCode, itemData["ErrorCode"] == null, itemCode + (zh ? "：{xxx}" : ": {xxx}"), itemCode + (zh ? "：读取失败" : ": read failed"),
                    zh ? "请检查设备连接后重试" : "Check the device's connection and try again", itemData["value"] ?? itemData));
            }
            return items;
        }

        /// <summary>A normal item carries normalCode/normalText, an abnormal one the error and suggestion.</summary>
        private static JObject Item(string code, bool normal, string normalText, string errorText, string suggestText, JToken value, string valueName = null)
        {
            return new JObject
            {
                ["normalCode"] = normal ? "NORMAL-" + code : "",
                ["normalText"] = normal ? normalText : "",
                ["abnormalCode"] = normal ? "" : "ERROR-" + code,
                ["errorText"] = normal ? "" : errorText,
                ["suggestCode"] = normal ? "" : "SUGGEST-" + code,
                ["suggestText"] = normal ? "" : suggestText,
                ["value"] = new JArray(new JObject { ["name"] = valueName ?? "NORMAL-" + code + "-0001", ["text"] = code, ["value"] = value })
            };
        }
    }
}
