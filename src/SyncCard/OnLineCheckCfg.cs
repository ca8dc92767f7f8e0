using System.Collections.Generic;

namespace PingBossMain.SyncCard
{
    /// <summary>
    /// 参数在线检查 
    /// </summary>
    public class OnLineCheckCfg
    {
        /// <summary>
        /// 返回代码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string sn { get; set; }
        /// <summary>
        /// 屏幕列表
        /// </summary>
        public List<OnLineCheckCfg_Screen> data { get; set; } = new List<OnLineCheckCfg_Screen>();
    }

    /// <summary>
    /// 屏幕 数据
    /// </summary>
    public class OnLineCheckCfg_Screen
    {
        /// <summary>
        /// 屏幕 ID
        /// </summary>
        public string sn { get; set; }
        /// <summary>
        /// 数据集合
        /// </summary>
        public List<OnLineCheckCfg_Base> data { get; set; } = new List<OnLineCheckCfg_Base>();
    }

    /// <summary>
    /// 在线检查，参数项数据
    /// </summary>
    public class OnLineCheckCfg_Base
    {
        /// <summary>
        /// 参数项 报文编码
        /// </summary>
        public string itemCode { get; set; }
        /// <summary>
        /// 参数检查值 
        /// </summary>
        public object itemData { get; set; }
    }
}
