// Stand-in for the host program's services (settings, log, files, analytics, monitoring,
// language, screen-config save, async-card login state). Only the members PingBossMain calls.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.SystemConfig;
using Stubs;

namespace Nova.LCT.GigabitSystem.Common
{
    public class ConstValue
    {
        public static string TEMP_FOLDER = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
        public static string CONFIG_FOLDER = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config") + Path.DirectorySeparatorChar;
        public static string LangType = "zh-CN";
    }

    public enum PingBossErrorCode
    {
        Success = 0,
        C5000 = 5000,
        C5001 = 5001,
        C5002 = 5002,
        C5011 = 5011,
        C5012 = 5012,
        C5013 = 5013,
        C5014 = 5014,
        C5021 = 5021,
        C5022 = 5022,
        C5024 = 5024,
        C5099 = 5099,
        PingBossError_GetReportInfo_Failed_TimeOut = 5101,
        PingBossError_GetAsyncReportInfo_Failed = 5102,
        PingBossError_Save_OscfgFile_Failed = 5103,
        PingBossError_Zip_Failed = 5104,
        PingBossError_Exception = 5105,
    }

    public static class JSONHelper
    {
        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T JsonToEntity<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }
    }

    public static class LogHelper
    {
        public static string ReadFileContext(string fileName, string folder)
        {
            string path = Path.Combine(folder, fileName);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public static void RecordInfo_JSON(string text, string fileName, string folder, bool overwrite)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, fileName);
            if (overwrite)
            {
                File.WriteAllText(path, text);
            }
            else
            {
                File.AppendAllText(path, text);
            }
        }
    }

    public static class FileHelper2
    {
        /// <summary>Deletes the folder's files; with create, a missing folder is made.</summary>
        public static void DirectoryFilesClear(string path, bool create)
        {
            if (!Directory.Exists(path))
            {
                if (create)
                {
                    Directory.CreateDirectory(path);
                }
                return;
            }
            foreach (string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }
        }
    }

    public static class CustomTransform
    {
        /// <summary>Waits ms in slices of step ms; a UI thread keeps its message loop running.</summary>
        public static void Delay(int ms, int step)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                if (Application.MessageLoop)
                {
                    Application.DoEvents();
                }
                Thread.Sleep(step);
            }
        }
    }
}

namespace Nova.LCT.GigabitSystem.Log
{
    public static class SystemLogCtrl
    {
        private static readonly object locker = new object();

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, string message)
        {
            lock (locker)
            {
                Directory.CreateDirectory(ConstValue.TEMP_FOLDER);
                File.AppendAllText(Path.Combine(ConstValue.TEMP_FOLDER, "SystemLog.log"),
                    $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}");
            }
        }
    }
}

namespace Nova.LCT.GigabitSystem.SystemConfig
{
    public static class AsyncDeviceDetail
    {
        public static bool IsLogined;
    }

    public class AsyncDeviceVersion
    {
        private static readonly AsyncDeviceVersion instance = new AsyncDeviceVersion();

        public static AsyncDeviceVersion Instance()
        {
            return instance;
        }

        public string RealSN => Card.RealSN;

        internal AsyncCardSettings Card { get; set; } = new AsyncCardSettings();

        public string getSn()
        {
            return Card.Sn;
        }

        public string getIpAdress()
        {
            return Card.Ip;
        }

        public int getFtpPort()
        {
            return Card.FtpPort;
        }
    }

    public class ShenceDataConfig
    {
        private static readonly ShenceDataConfig instance = new ShenceDataConfig();

        public static ShenceDataConfig Instance()
        {
            return instance;
        }

        public string getMac()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault(mac => mac.Length > 0) ?? "";
        }

        public string getLCTVersion()
        {
            return typeof(ShenceDataConfig).Assembly.GetName().Version.ToString();
        }
    }
}

namespace Nova.LCT.GigabitSystem.CloudServerManager
{
    /// <summary>The analytics service: each event is logged.</summary>
    public static class ShenceDataTransfer
    {
        public static void TransferData(string eventName, Hashtable properties)
        {
            SystemLogCtrl.Info($"[analytics] {eventName} {JSONHelper.ToJson(properties)}");
        }
    }

    public class BackUpFileSaver
    {
        public void DirectoryFilesClear(string path, bool create)
        {
            FileHelper2.DirectoryFilesClear(path, create);
        }
    }
}

namespace Nova.LCT.GigabitSystem.MonitorClientManager
{
    /// <summary>The monitoring service: each command is logged.</summary>
    public class MonitorClient
    {
        private static readonly MonitorClient instance = new MonitorClient();

        public static MonitorClient Instance()
        {
            return instance;
        }

        public void ExecuteCommand(int command, string json, bool async)
        {
            SystemLogCtrl.Info($"[monitor] command {command} {json}");
        }
    }
}

namespace Nova.Resource.Language
{
    public static class MultiLanguageUtils
    {
        /// <summary>Sets the form's and its controls' Text from the entries "form.control".</summary>
        public static void UpdateLanguage(string file, System.Windows.Forms.Control form)
        {
            if (!File.Exists(file))
            {
                return;
            }
            using (ResourceSet set = new ResourceSet(file))
            {
                Apply(set, form.Name, form);
            }
        }

        private static void Apply(ResourceSet set, string section, System.Windows.Forms.Control control)
        {
            string text = set.GetString(section + "." + control.Name);
            if (text != null)
            {
                control.Text = text;
            }
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                Apply(set, section, child);
            }
        }
    }
}

namespace Nova.LCT.GigabitSystem.UI
{
    /// <summary>
    /// The screen-config window's save: on each signal it writes the device settings as
    /// offlinedata/&lt;first sender SN&gt;.oscfg (&lt;RealSN&gt;-00 for a logged-in async card).
    /// </summary>
    public class Form_LEDScreenConfig
    {
        public static readonly AutoResetEvent OnLineCheckSaveFileEvent = new AutoResetEvent(false);
        public static bool OnLineCheckSaveFileFinished;
        public static bool OnLineCheckSaveFileSuccess;

        static Form_LEDScreenConfig()
        {
            ThreadPool.RegisterWaitForSingleObject(OnLineCheckSaveFileEvent, (state, timedOut) => Save(), null, Timeout.Infinite, false);
        }

        private static void Save()
        {
            OnLineCheckSaveFileFinished = false;
            OnLineCheckSaveFileSuccess = false;
            try
            {
                string name = AsyncDeviceDetail.IsLogined ? AsyncDeviceVersion.Instance().RealSN + "-00" : DeviceSettings.Current.FirstSenderSN;
                LogHelper.RecordInfo_JSON(JSONHelper.ToJson(DeviceSettings.Current), name + ".oscfg",
                    Path.Combine(ConstValue.TEMP_FOLDER, "OnLineCheck", "offlinedata"), true);
                OnLineCheckSaveFileSuccess = true;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("[screen config] save failed: " + ex);
            }
            OnLineCheckSaveFileFinished = true;
        }
    }
}
