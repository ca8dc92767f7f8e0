using System;

namespace PingBossMain.OnLineCheck
{
    /// <summary>
    /// 故障模块
    /// </summary>
    public class FaultModel
    {
        /// <summary>
        /// 故障ID
        /// </summary>
        public String Key { get; set; }
        /// <summary>
        /// 触发时间
        /// </summary>
        public String Value{get;set;}
    }
}
