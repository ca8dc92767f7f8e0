/*
 * JSON shape of TCardOnlineCheck.json. Each scene code owns an ordered list of commands. A
 * command's what, action and type values go straight into the device request, and its data becomes
 * the request body unless AsyncDataCollector replaces it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PingBossMain.AsyncCard
{
    public class SceneData
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("commands")]
        public List<ItemData> Commands { get; set; }
    }

    public class ItemData
    {
        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }

        [JsonProperty("itemCommand")]
        public ItemCommandData ItemCommand { get; set; }

        [JsonProperty("data")]
        public JObject Data { get; set; }
    }

    public class ItemCommandData
    {
        [JsonProperty("what")]
        public short What { get; set; }

        [JsonProperty("type")]
        public byte Type { get; set; }

        [JsonProperty("action")]
        public byte Action { get; set; }
    }
}
