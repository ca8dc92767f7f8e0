// Stand-in for the host program: loads the devices' settings, starts the cloud stand-in and
// shows the fault check's first step over a plain host window.
using System;
using System.IO;
using System.Windows.Forms;
using Nova.LCT.Message.Client;
using PingBossMain.OnLineCheck;
using Stubs;

namespace Host
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            DeviceSettings settings = DeviceSettings.Load(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device.json"));
            LCTServerProxy proxy = new LCTServerProxy(settings);
            new CloudServer().Start();

            Form parent = new Form { Text = "LED Host", Width = 900, Height = 600 };
            parent.Shown += (s, e) => new FrmOnLineCheck_Step1_FaultSelect(parent, proxy, settings.Com).Show(parent);
            Application.Run(parent);
        }
    }
}
