/*
 * Sets up what every test stands on. Env gives each test a new temporary folder that the host's
 * ConstValue.TEMP_FOLDER points at, writes the sample device and monitoring files into it, and
 * reads the host's log back. Ui runs every form on one background STA thread and lets the test
 * thread reach it. Env.NewTemp must run before Devices, MonitorData or Log, since they all build
 * paths from Temp. Ui calls go through Get, which uses Invoke, except clicks and closes, which are
 * posted so a modal window cannot block the test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;
using Nova.Windows.Forms;
using PingBossMain.OnLineCheck;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh Temp folder per test, the sample devices, the cloud stand-in.</summary>
    internal static class Env
    {
        /// <summary>
        /// Created on the first online NewTemp and kept running for every later test; nothing here
        /// stops it.
        /// </summary>
        private static CloudServer cloud;

        /// <summary>
        /// Set by NewTemp and null until its first call, so building a path from it before then
        /// throws from Path.Combine.
        /// </summary>
        public static string Temp { get; private set; }

        public static string Sample => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");

        /// <summary>
        /// Gives empty text rather than an exception when the host has not written a log yet, so
        /// Contains and Count checks work on no text.
        /// </summary>
        public static string Log => File.Exists(Path.Combine(Temp, "SystemLog.log")) ? File.ReadAllText(Path.Combine(Temp, "SystemLog.log")) : "";

        /// <summary>With online, the host's server lists that point at the cloud stand-in.</summary>
        public static void NewTemp(bool online)
        {
            // A GUID without dashes makes each folder unique, so no test sees files left by an
            // earlier one.
            Temp = Path.Combine(Path.GetTempPath(), "pingboss-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Temp, "OnLineCheck"));
            ConstValue.TEMP_FOLDER = Temp;
            ReportDataHelper.OnLineCheckHost = "https://www.checkhost.example";
            ReportDataHelper.OnLineCheckHost_ICare = "care.monitorhost.example";
            ReportDataHelper.StaticRegisterAccount = "YOUR_ACCOUNT";
            // Only the top-level files of sample/Temp are copied, not its OnLineCheck subfolder,
            // so monitoring data exists only after MonitorData writes it.
            if (online)
            {
                foreach (string file in Directory.GetFiles(Path.Combine(Sample, "Temp")))
                {
                    File.Copy(file, Path.Combine(Temp, Path.GetFileName(file)));
                }
                if (cloud == null)
                {
                    cloud = new CloudServer();
                    cloud.Start();
                }
            }
        }

        /// <summary>The sample devices, edited, loaded as the host loads them.</summary>
        public static LCTServerProxy Devices(Action<JObject> edit = null)
        {
            // Every call rereads the unedited sample and overwrites Temp/device.json, so edits
            // from one call never carry into the next.
            JObject json = JObject.Parse(File.ReadAllText(Path.Combine(Sample, "device.json")));
            edit?.Invoke(json);
            string path = Path.Combine(Temp, "device.json");
            File.WriteAllText(path, json.ToString());
            return new LCTServerProxy(DeviceSettings.Load(path));
        }

        /// <summary>The sample's monitoring data, its screen renamed to sn.</summary>
        public static void MonitorData(string sn)
        {
            JArray screens = JArray.Parse(File.ReadAllText(Path.Combine(Sample, "Temp", "OnLineCheck", "DataAcquisition_MonitorData.json")));
            // Only the first screen is renamed; the exported zip and the built model take this
            // name as their sn.
            screens[0]["ScreenUDID"] = sn;
            File.WriteAllText(Path.Combine(Temp, "OnLineCheck", "DataAcquisition_MonitorData.json"), screens.ToString());
        }

        public static int Count(string text, string part)
        {
            // Removing every occurrence shortens the text by the part's length each time: for
            // "a58b58" and "58" the length drops from 6 to 2, and 4 / 2 gives 2. Overlapping
            // matches count once.
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }
    }

    /// <summary>The forms run on one UI thread, owned by a plain host window.</summary>
    internal static class Ui
    {
        public static readonly Form Host;

        /// <summary>
        /// Starts the message loop and blocks until the host window has been shown, so its handle
        /// exists before any Invoke or BeginInvoke on Host.
        /// </summary>
        static Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Form host = null;
            Thread thread = new Thread(() =>
            {
                host = new Form { Text = "Host" };
                host.Shown += (s, e) => ready.Set();
                Application.Run(host);
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment; IsBackground lets the test process
            // end while the loop still runs.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            Host = host;
        }

        /// <summary>
        /// Invoke runs func on the UI thread and waits for it, so an exception thrown there reaches
        /// the test thread.
        /// </summary>
        public static T Get<T>(Func<T> func)
        {
            return (T)Host.Invoke(func);
        }

        /// <summary>
        /// Polls probe on the UI thread every 200 ms until it returns non-null; after the given
        /// seconds, 150 by default, it throws TimeoutException.
        /// </summary>
        public static T WaitFor<T>(Func<T> probe, int seconds = 150) where T : class
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < seconds)
            {
                T value = Get(probe);
                if (value != null)
                {
                    return value;
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException();
        }

        public static FrmOnLineCheck_Step1_FaultSelect Step1(LCTServerProxy proxy)
        {
            return Get(() =>
            {
                FrmOnLineCheck_Step1_FaultSelect form = new FrmOnLineCheck_Step1_FaultSelect(Host, proxy, "COM3");
                // Show with Host as owner returns at once, unlike ShowDialog, so the test thread
                // gets the form back.
                form.Show(Host);
                return form;
            });
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            // Searches all nested controls and takes the first match; a missing name throws from
            // the index.
            return Get(() => (T)form.Controls.Find(name, true)[0]);
        }

        /// <summary>Posted: the click may open a modal window.</summary>
        public static void Click(Control form, string name)
        {
            Button button = Find<Button>(form, name);
            // Only the button lookup waits; PerformClick is queued, so Click returns even when the
            // handler opens a modal box, which Message then finds.
            Host.BeginInvoke(new Action(button.PerformClick));
        }

        public static void Select(Control form, int index)
        {
            ComboBox combo = Find<ComboBox>(form, "cboFaultSelect");
            // Setting SelectedIndex on the UI thread raises the combo's selection events as a
            // user's choice would.
            Get(() => combo.SelectedIndex = index);
        }

        /// <summary>The text of the message box once it shows; the box is closed.</summary>
        public static string Message()
        {
            // Waits for a CustomMessageBox that is already visible, so a box still being built is
            // not taken.
            CustomMessageBox box = WaitFor(() => Application.OpenForms.OfType<CustomMessageBox>().FirstOrDefault(f => f.Visible));
            return Get(() =>
            {
                // The first Label among the box's direct controls is taken as the message text.
                string text = box.Controls.OfType<Label>().First().Text;
                box.Close();
                return text;
            });
        }

        public static List<string> Texts(Control control)
        {
            // Visible labels in depth-first order, each parent before its children.
            return Get(() => All(control).OfType<Label>().Where(l => l.Visible).Select(l => l.Text).ToList());
        }

        public static IEnumerable<Control> All(Control control)
        {
            // Recursive and not marshalled by itself; call it inside Get, as Texts does.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Closes every window but the host, the last opened first.</summary>
        public static void CloseAll()
        {
            Form form;
            // Takes the last entry of OpenForms other than Host, so a modal box closes before the
            // form that opened it; the loop ends when only Host is left.
            while ((form = Get(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Host))) != null)
            {
                Host.BeginInvoke(new Action(form.Close));
                // Gives the posted Close time to run before OpenForms is read again; otherwise the
                // same form would be found and its Close posted again.
                Thread.Sleep(300);
            }
        }
    }
}
