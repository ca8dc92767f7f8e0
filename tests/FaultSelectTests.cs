/*
 * Checks the first step of the online check form: which faults its combo box offers for the sample
 * devices, which buttons and labels show with and without the cloud, the refusal when no fault is
 * chosen, and language-file overrides. Each test makes its own Temp folder and device file, opens
 * the form through Ui and reads controls back on the UI thread. Dispose closes every window, so
 * the next test starts with only the host open.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using PingBossMain.OnLineCheck;
using Xunit;

namespace Tests
{
    public class FaultSelectTests : IDisposable
    {
        public void Dispose()
        {
            Ui.CloseAll();
        }

        /// <summary>
        /// The items are FaultModel objects; their Value text is what the tests compare.
        /// </summary>
        private static string[] Faults(Form form)
        {
            ComboBox combo = Ui.Find<ComboBox>(form, "cboFaultSelect");
            return Ui.Get(() => combo.Items.Cast<FaultModel>().Select(f => f.Value).ToArray());
        }

        /// <summary>
        /// Visible is false when any parent is hidden, so this reads whether the control really
        /// shows on the open form.
        /// </summary>
        private static bool Visible(Form form, string name)
        {
            Control control = Ui.Find<Control>(form, name);
            return Ui.Get(() => control.Visible);
        }

        [Fact]
        public void SyncCardOffersItsFaultsOnlineAndAsksForMonitoringData()
        {
            Env.NewTemp(true);
            FrmOnLineCheck_Step1_FaultSelect form = Ui.Step1(Env.Devices());

            Assert.Equal(new[] { "全屏黑屏", "局部黑屏", "闪屏", "花屏" }, Faults(form));
            Assert.True(Visible(form, "btnCheckOnline"));
            Assert.False(Visible(form, "btnExportCheckData"));
            // The default sample, without the asyncCard edit, is the case that sends command 58;
            // the async test checks that it is absent.
            Assert.Contains("[monitor] command 58", Env.Log);
        }

        [Fact]
        public void AsyncCardOffersItsFaults()
        {
            Env.NewTemp(true);
            // Setting logined on the asyncCard section switches the form to the async fault list.
            FrmOnLineCheck_Step1_FaultSelect form = Ui.Step1(Env.Devices(j => j["asyncCard"]["logined"] = true));

            Assert.Equal(new[] { "全屏黑屏", "局部黑屏", "亮度", "4G问题", "有线网络" }, Faults(form));
            Assert.DoesNotContain("[monitor] command 58", Env.Log);
        }

        [Fact]
        public void UnreachableCloudGivesTheOfflineLayout()
        {
            Env.NewTemp(false);
            FrmOnLineCheck_Step1_FaultSelect form = Ui.Step1(Env.Devices());

            // With no server files copied into Temp, the form takes the offline layout: export in
            // place of the online check.
            Assert.True(Visible(form, "lblInfoOffLine"));
            Assert.False(Visible(form, "lblInfoOnLine"));
            Assert.True(Visible(form, "btnExportCheckData"));
            Assert.False(Visible(form, "btnCheckOnline"));
            Assert.Equal("请在电脑联网后再次点击以获取帮助", Ui.Find<Label>(form, "lblOtherFault").Text);
        }

        [Fact]
        public void NoSelectedFaultIsRefusedByBothActions()
        {
            Env.NewTemp(false);
            FrmOnLineCheck_Step1_FaultSelect offline = Ui.Step1(Env.Devices());
            // Nothing is selected in the combo, so each button must refuse with the same message.
            Ui.Click(offline, "btnExportCheckData");
            Assert.Equal("请选择故障现象", Ui.Message());

            // A second Temp folder and form in one test; the first form is still open, but Message
            // has closed its box.
            Env.NewTemp(true);
            FrmOnLineCheck_Step1_FaultSelect online = Ui.Step1(Env.Devices());
            Ui.Click(online, "btnCheckOnline");
            Assert.Equal("请选择故障现象", Ui.Message());
            // Online, the refusal keeps step one shown and opens no step two form.
            Assert.True(Ui.Get(() => online.Visible));
            Assert.Null(Ui.Get(() => Application.OpenForms.OfType<FrmOnLineCheck_Step2_StartLoading>().FirstOrDefault()));
        }

        [Fact]
        public void LanguageFileReplacesOnlyItsOwnFormsEntries()
        {
            // The file is written under the test binaries' Lang/zh-CN folder and deleted in
            // finally, so later tests see the built-in texts.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", "zh-CN");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "AllPingBoss2022.zh-CN.resources");
            using (ResourceWriter writer = new ResourceWriter(file))
            {
                // Keys are prefixed with a form name; the entry under
                // FrmOnLineCheck_Step2_StartLoading must not touch this form, so the second fault
                // keeps its built-in text.
                writer.AddResource("FrmOnLineCheck_Step1_FaultSelect.RULE-20001", "Full black");
                writer.AddResource("FrmOnLineCheck_Step1_FaultSelect.btnClose", "Close");
                writer.AddResource("FrmOnLineCheck_Step2_StartLoading.RULE-20002", "Part black");
            }
            try
            {
                Env.NewTemp(false);
                FrmOnLineCheck_Step1_FaultSelect form = Ui.Step1(Env.Devices());

                Assert.Equal(new[] { "Full black", "局部黑屏", "闪屏", "花屏" }, Faults(form));
                Assert.Equal("Close", Ui.Find<Button>(form, "btnClose").Text);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
