/*
 * Plain data classes for T-card brightness tasks. Object-typed members accept any JSON shape. The
 * string columns hold display text for a result row. The mapping pairs an environment brightness
 * with a screen brightness.
 */
using System;

namespace PingBossMain.OnLineCheck
{
    /// <summary>
    /// T卡亮度任务表数据结构
    /// </summary>
    public class TCardBrightTaskTable
    {
        public object cron { get; set; }
        public int orderId { get; set; }
        public object opticalFailureInfo { get; set; }
        public bool enable { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public int type { get; set; }
        public object args { get; set; }
    }

    public class TCardBrightTaskTable_Result
    {
        public string ColA { get; set; }

        public string ColB { get; set; }

        public string ColC { get; set; }

        public string ColD { get; set; }

        public string ColE { get; set; }
    }


    /// <summary>
    /// T卡亮度关系映射表数据结构
    /// </summary>
    public class TCardBrightMappingTable
    {
        public double environmentBrightness { get; set; }
        public double screenBrightness { get; set; }
    }
}
