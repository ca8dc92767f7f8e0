/*
 * Static extension helpers that show and close one shared progress form and show custom message
 * boxes. Every form operation is posted through the parent's BeginInvoke, so it runs later on the
 * parent's UI thread and the caller returns at once. The calls share _processForm, so a close
 * affects whichever form the last show created. The three public static form fields are not used
 * by the methods here.
 */
using Nova.LCT.GigabitSystem.UI;
using System;
using System.Windows.Forms;
using Nova.Windows.Forms;
using Nova.LCT.GigabitSystem.Common;
using System.Security.Cryptography;

namespace PingBossMain.OnLineCheck
{
    public static class OnLineCheckUIHelper
    {
        public static FrmOnLineCheck_Step2_StartLoading frmOnLineCheck_Step2_StartLoading;
        public static FrmOnLineCheck_Step3_ResultShow frmOnLineCheck_Step3_ResultShow;
        public static Form parentFrom;

        /// <summary>
        /// Only one progress form is tracked at a time. Each show replaces it and each close
        /// disposes it.
        /// </summary>
        private static Form_ProcessingEx _processForm;

        public static void ShowProcessForm(this UserControl parent, string msg, bool isShowCancelButton)
        {
            parent.BeginInvoke(new Action(() =>
            {
                // A live form is disposed here. In every case a new form is created on the next
                // line, so a shown form is never reused.
                if (_processForm == null || _processForm.IsDisposed)
                {
                    _processForm = new Form_ProcessingEx();
                }
                else
                {
                    _processForm.Dispose();
                }
                _processForm = new Form_ProcessingEx();
                _processForm.StartPosition = FormStartPosition.CenterParent;
                _processForm.IsShowCancelButton = isShowCancelButton;
                _processForm.ProcessText = msg;
                // ShowDialog runs a modal loop inside the posted callback. A close posted later is
                // processed by that loop's message pump.
                _processForm.ShowDialog();
            }));
        }

        public static void ShowProcessForm(this Form parent, string msg, bool isShowCancelButton)
        {
            parent.BeginInvoke(new Action(() =>
            {
                if ((_processForm == null) || _processForm.IsDisposed)
                {
                    _processForm = new Form_ProcessingEx();
                }
                else
                {
                    _processForm.Dispose();
                }
                _processForm = new Form_ProcessingEx();
                _processForm.StartPosition = FormStartPosition.CenterParent;
                _processForm.IsShowCancelButton = isShowCancelButton;
                _processForm.ProcessText = msg;
                _processForm.ShowDialog();
            }));
        }

        /// <summary>
        /// Same replacement as ShowProcessForm, but shown modeless and kept above other windows.
        /// </summary>
        public static void ShowProcessForm_ShowAndTopMost(this Form parent, string msg, bool isShowCancelButton)
        {
            parent.BeginInvoke(new Action(() =>
            {
                if ((_processForm == null) || _processForm.IsDisposed)
                {
                    _processForm = new Form_ProcessingEx();
                }
                else
                {
                    _processForm.Dispose();
                }
                _processForm = new Form_ProcessingEx();
                _processForm.StartPosition = FormStartPosition.CenterParent;
                _processForm.IsShowCancelButton = isShowCancelButton;
                _processForm.ProcessText = msg;
                // TopMost with a modeless Show keeps the form visible without blocking input to
                // other windows.
                _processForm.TopMost = true;
                _processForm.Show();
            }));
        }

        public static void CloseProcessForm(this UserControl parent)
        {
            parent.BeginInvoke(new Action(() =>
            {
                // The disposed check lets a close that finds no live form do nothing.
                if (_processForm != null && !_processForm.IsDisposed)
                {
                    _processForm.Close();
                    _processForm.Dispose();
                }
            }));
        }

        public static void CloseProcessForm(this Form parent)
        {
            parent.BeginInvoke(new Action(() =>
            {
                if (_processForm != null && !_processForm.IsDisposed)
                {
                    _processForm.Close();
                    _processForm.Dispose();
                }
            }));
        }

        public static void ShowCustomMessage(this Form parent, string sMsg, string sTitle, MessageBoxButtons Button, MessageBoxIconType messageType)
        {
            // Passes the parent on so the message box is tied to that window.
            CustomMessageBox.ShowCustomMessageBox(parent, sMsg, sTitle, Button, messageType);
            return;
        }
    }
}
