// Stand-in for the async card's player-access layer and the card itself: each request is
// answered once, on another thread, from the card's table (settings file) keyed
// "what-type-action", or with an ErrorResult for a command the card does not hold.
// Also the settings file that builds the device stand-ins (see stubs/sample/device.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nova.LCT.GigabitSystem.SystemConfig;
using Novc.Platform.DAL.Player.Access;
using Novc.Platform.DAL.Player.Access.Model;
using Novc.Platform.DAL.Player.Access.Session;
using Novc.Public.Net.Tcp;

namespace Novc.Platform.DAL.Player.Access.Session
{
    public class ErrorResult
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}

namespace Novc.Platform.DAL.Player.Access.Model
{
    public enum LoginType
    {
        SCREENCONFIG
    }
}

namespace Novc.Public.Net.Tcp
{
    public class ObjectRequest<TRequest, TResponse>
    {
        public ObjectRequest(short what, byte action, byte type, int tag, TRequest data, Action<TResponse, int> callback, Action<ErrorResult, int> errorAction)
        {
            What = what;
            Action = action;
            Type = type;
            Tag = tag;
            Data = data;
            Callback = callback;
            ErrorAction = errorAction;
        }

        public short What { get; }
        public byte Action { get; }
        public byte Type { get; }
        public int Tag { get; }
        public TRequest Data { get; }
        public Action<TResponse, int> Callback { get; }
        public Action<ErrorResult, int> ErrorAction { get; }
    }

    /// <summary>The queue to one logged-in async card; the card answers from its table.</summary>
    public class RequestQueue
    {
        private readonly Dictionary<string, JObject> answers;

        public RequestQueue(Dictionary<string, JObject> answers)
        {
            this.answers = answers ?? new Dictionary<string, JObject>();
        }

        /// <summary>The requests the card got, as "what-type-action" and data, in order.</summary>
        public List<KeyValuePair<string, JObject>> Received { get; } = new List<KeyValuePair<string, JObject>>();

        public void Add(ObjectRequest<JObject, JObject> request)
        {
            string key = $"{request.What}-{request.Type}-{request.Action}";
            lock (Received)
            {
                Received.Add(new KeyValuePair<string, JObject>(key, request.Data));
            }
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (answers.TryGetValue(key, out JObject answer))
                {
                    request.Callback((JObject)answer.DeepClone(), request.Tag);
                }
                else
                {
                    request.ErrorAction(new ErrorResult { ErrorCode = 404, ErrorMessage = "unsupported command " + key }, request.Tag);
                }
            });
        }
    }
}

namespace Novc.Platform.DAL.Player.Access
{
    public static class CommonUtils
    {
        internal static readonly Dictionary<string, RequestQueue> Sessions = new Dictionary<string, RequestQueue>();

        /// <summary>The queue of the card logged in under sn, or null.</summary>
        public static RequestQueue FetchRequestQueueBy(string sn, LoginType loginType)
        {
            Sessions.TryGetValue(sn, out RequestQueue queue);
            return queue;
        }
    }
}

namespace Stubs
{
    public class AsyncCardSettings
    {
        public bool Logined { get; set; }
        public string RealSN { get; set; }
        public string Sn { get; set; }
        public string Ip { get; set; }
        public int FtpPort { get; set; }
        public Dictionary<string, JObject> Answers { get; set; }
    }

    /// <summary>The devices' settings: the sync card's equipment and registers, the async card.</summary>
    public class DeviceSettings
    {
        public string Com { get; set; }
        public string FirstSenderSN { get; set; }
        public Dictionary<string, string> Registers { get; set; }
        public AsyncCardSettings AsyncCard { get; set; }

        public static DeviceSettings Current { get; private set; }

        /// <summary>Reads the file, logs the async card in when it says so and returns the settings.</summary>
        public static DeviceSettings Load(string path)
        {
            Current = JsonConvert.DeserializeObject<DeviceSettings>(File.ReadAllText(path));
            AsyncCardSettings card = Current.AsyncCard ?? new AsyncCardSettings();
            AsyncDeviceVersion.Instance().Card = card;
            AsyncDeviceDetail.IsLogined = card.Logined;
            CommonUtils.Sessions.Clear();
            if (card.Logined)
            {
                CommonUtils.Sessions[card.Sn] = new RequestQueue(card.Answers);
            }
            return Current;
        }
    }
}
