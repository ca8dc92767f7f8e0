// Stand-in for the host's LCT server and a sync LED card behind it: the proxy answers read
// requests from the card's register map (settings file), on another thread, as a card would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Nova.IO.Port;
using Nova.Message.Common;
using Stubs;

namespace Nova.IO.Port
{
    public enum CommResults
    {
        TX_OK,
        RX_TIMEOUT
    }
}

namespace Nova.Message.Common
{
    public enum PackageResults
    {
        OK
    }

    public class PackageRequest
    {
        public PackageResults PackResult { get; set; }
        public CommResults CommResult { get; set; }
        public int AckCode { get; set; }
    }

    public class CompletePackageRequestEventArgs : EventArgs
    {
        public CompletePackageRequestEventArgs(PackageRequest request)
        {
            Request = request;
        }

        public PackageRequest Request { get; }
    }

    public class PackageRequestReadData : PackageRequest
    {
        private readonly EventHandler<CompletePackageRequestEventArgs> completed;

        /// <param name="deviceType">0 reads the sender card itself, 1 a receiving card behind it.</param>
        public PackageRequestReadData(string portName, byte destination, byte senderIndex, byte deviceType, byte portIndex, ushort scannerIndex,
            ushort addressHigh, ushort addressLow, byte broadcast, int timeout, string name, CommResults commResult, int length,
            object userState, EventHandler<CompletePackageRequestEventArgs> completed)
        {
            PortName = portName;
            SenderIndex = senderIndex;
            DeviceType = deviceType;
            PortIndex = portIndex;
            ScannerIndex = scannerIndex;
            Address = (uint)(addressHigh << 16 | addressLow);
            Length = length;
            CommResult = commResult;
            this.completed = completed;
        }

        public byte[] Data { get; set; }
        public int DataLength { get; set; }

        internal string PortName { get; }
        internal byte SenderIndex { get; }
        internal byte DeviceType { get; }
        internal byte PortIndex { get; }
        internal ushort ScannerIndex { get; }
        internal uint Address { get; }
        internal int Length { get; }

        internal void Complete(object sender)
        {
            completed?.Invoke(sender, new CompletePackageRequestEventArgs(this));
        }
    }
}

namespace Nova.LCT.Message.Client
{
    public class EquipmentInfo
    {
        public string FirstSenderSN { get; set; }
    }

    public interface ILCTServerBaseProxy
    {
        Dictionary<string, EquipmentInfo> EquipmentTable { get; }

        void SendRequestReadData(PackageRequestReadData request);
    }

    /// <summary>
    /// One equipment on the settings' COM name. Registers are keyed "sender-address" for a sender
    /// card and "sender-port-scanner-address" for a receiving card (address as 8 hex digits).
    /// </summary>
    public class LCTServerProxy : ILCTServerBaseProxy
    {
        private readonly Dictionary<string, string> registers;

        public LCTServerProxy(DeviceSettings settings)
        {
            EquipmentTable = new Dictionary<string, EquipmentInfo> { { settings.Com, new EquipmentInfo { FirstSenderSN = settings.FirstSenderSN } } };
            registers = settings.Registers ?? new Dictionary<string, string>();
        }

        public Dictionary<string, EquipmentInfo> EquipmentTable { get; }

        public void SendRequestReadData(PackageRequestReadData request)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string key = request.DeviceType == 0
                    ? $"{request.SenderIndex}-{request.Address:X8}"
                    : $"{request.SenderIndex}-{request.PortIndex}-{request.ScannerIndex}-{request.Address:X8}";
                if (EquipmentTable.ContainsKey(request.PortName) && registers.TryGetValue(key, out string hex))
                {
                    byte[] data = hex.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Convert.ToByte(b, 16)).Take(request.Length).ToArray();
                    request.Data = data;
                    request.DataLength = data.Length;
                    request.CommResult = CommResults.TX_OK;
                }
                else
                {
                    request.CommResult = CommResults.RX_TIMEOUT;
                }
                request.Complete(this);
            });
        }
    }
}

namespace Nova.Monitoring.HardwareMonitorInterface
{
    public enum HWDeviceType
    {
        Sender,
        Device,
        Port,
        Scanner
    }

    public enum DeviceWorkStatus
    {
        Normal,
        Error
    }

    public class DeviceMapping
    {
        public HWDeviceType Device { get; set; }
        public int DeviceIndex { get; set; }
    }

    public class DeviceRegInfo
    {
        public string CommPort { get; set; }
    }

    public class DeviceMonitorBaseInfo
    {
        public DeviceRegInfo DeviceRegInfo { get; set; }
        public List<DeviceMapping> MappingList { get; set; } = new List<DeviceMapping>();
    }

    public class SenderMonitorInfo : DeviceMonitorBaseInfo
    {
        public bool IsCommunicationOK { get; set; }
    }

    public class ScannerMonitorInfo : DeviceMonitorBaseInfo
    {
        public DeviceWorkStatus DeviceStatus { get; set; }
        public float Temperature { get; set; }
        public float Voltage { get; set; }
    }

    public class ScreenModnitorData
    {
        public string ScreenUDID { get; set; }
        public List<SenderMonitorInfo> SenderMonitorCollection { get; set; } = new List<SenderMonitorInfo>();
        public List<ScannerMonitorInfo> ScannerMonitorCollection { get; set; } = new List<ScannerMonitorInfo>();
    }
}
