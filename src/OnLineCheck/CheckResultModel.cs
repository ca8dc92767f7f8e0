/*
 * Plain data classes with public get/set properties and no logic. CheckResultModel carries string
 * fields and a list of DeviceTroubleshootingItems. Each of those items carries three code/text
 * pairs and a list of ValudeModel name/text/value entries. CheckResultHelper has only an empty
 * constructor.
 */
using Nova.Monitoring.HardwareMonitorInterface;
using System.Collections.Generic;

namespace PingBossMain.OnLineCheck
{
    /// <summary>
    /// Has no fields and no methods other than the empty constructor, so creating one does nothing.
    /// </summary>
    public class CheckResultHelper
    {
        public CheckResultHelper()
        {
        }
    }

    /// <summary>
    /// Every field is a string, createAt and updateAt included; nothing here parses or checks them,
    /// so any format they carry is kept exactly as assigned.
    /// </summary>
    public class CheckResultModel
    {
        public string applicationType
        {
            get; set;
        }
        /// <summary>
        /// 屏体 SN
        /// </summary>
        public string sn
        {
            get; set;
        }
        /// <summary>
        /// 故障代码
        /// </summary>
        public string code
        {
            get; set;
        }
        /// <summary>
        /// END
        /// </summary>
        public string status
        {
            get; set;
        }
        public string id
        {
            get; set;
        }
        /// <summary>
        /// 基站唯一标识符
        /// </summary>
        public string muid
        {
            get; set;
        }
        /// <summary>
        /// 序列
        /// </summary>
        public string sequenceNo
        {
            get; set;
        }
        /// <summary>
        /// 设备唯一标识符
        /// </summary>
        public string sid
        {
            get; set;
        }
        public string createAt
        {
            get; set;
        }
        public string updateAt
        {
            get; set;
        }
        /// <summary>
        /// 地区码
        /// </summary>
        public string uid
        {
            get; set;
        }



        /// <summary>
        /// No initializer creates this list, so it stays null until assigned; readers must check
        /// for null before iterating.
        /// </summary>
        public List<DeviceTroubleshootingItems> deviceTroubleshootingItems
        {
            get; set;
        }
    }

    /// <summary>
    /// Holds three parallel code/text pairs, one each for the abnormal, normal and suggestion
    /// categories, plus the list of reported fields; the list also starts null.
    /// </summary>
    public class DeviceTroubleshootingItems
    {
        /// <summary>
        /// 异常设备上报类别编码
        /// </summary>
        public string abnormalCode
        {
            get; set;
        }
        /// <summary>
        /// 异常设备上报类别对应的上报文字内容
        /// </summary>
        public string errorText
        {
            get; set;
        }
        /// <summary>
        /// 正常设备上报类别编码
        /// </summary>
        public string normalCode
        {
            get; set;
        }
        /// <summary>
        /// 正常设备上报类别对应的上报文字内容
        /// </summary>
        public string normalText
        {
            get; set;
        }
        /// <summary>
        /// 建议设备上报类别编码
        /// </summary>
        public string suggestCode
        {
            get; set;
        }
        /// <summary>
        /// 建议设备上报类别对应的上报文字内容
        /// </summary>
        public string suggestText
        {
            get; set;
        }

        public List<ValudeModel> value { get; set; }

    }

    /// <summary>
    /// value is typed object, so it may hold a number, a string or any other instance; users must
    /// check its run-time type before casting.
    /// </summary>
    public class ValudeModel
    {
        /// <summary>
        /// 上报字段类对应的代码
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 上报字段类对应的文本
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 上报字段类对应的值
        /// </summary>
        public object value { get; set; }
    }
}
