// Stand-in for the host program's controls and dialogs: a button with the designer's extra
// properties, a separator panel, a progress spinner, the progress window and the message box.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Nova.Control
{
    public class CrystalButton : Button
    {
        public Color BottonActivatedColor { get; set; }
        public Color ButtonBusyBorderColor { get; set; }
        public Color ButtonClickColor { get; set; }
        public int ButtonCornorRadius { get; set; }
        public Color ButtonFreeBorderColor { get; set; }
        public Color ButtonSelectedColor { get; set; }
        public bool IsButtonFoucs { get; set; }
        public int Transparency { get; set; }
    }
}

namespace Nova.Control.Panel
{
    public class GradualColorPanel : System.Windows.Forms.Panel
    {
        public enum GradualType
        {
            Horizonal,
            GradualToBottom
        }

        public GradualType ColorGradualType { get; set; }
        public Color GradualStartColor { get; set; }
        public Color GradualStopColor { get; set; }
    }

    /// <summary>Paints a gradient line of SeperateLineHeight across its middle.</summary>
    public class SeperatePanel : GradualColorPanel
    {
        public int SeperateLineHeight { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Width == 0 || Height == 0)
            {
                return;
            }
            LinearGradientMode mode = ColorGradualType == GradualType.Horizonal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical;
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, GradualStartColor, GradualStopColor, mode))
            {
                e.Graphics.FillRectangle(brush, 0, (Height - SeperateLineHeight) / 2, Width, SeperateLineHeight);
            }
        }
    }
}

namespace ProgressControls
{
    /// <summary>A ring of dots, one of them in CircleColor, turning every AnimationSpeed ms.</summary>
    public class ProgressIndicator : System.Windows.Forms.Control
    {
        private const int Dots = 8;
        private readonly Timer timer = new Timer();
        private int active;

        public ProgressIndicator()
        {
            DoubleBuffered = true;
            timer.Tick += (s, e) => { active = (active + 1) % Dots; Invalidate(); };
        }

        public Color CircleColor { get; set; } = Color.Green;

        public int AnimationSpeed
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            float size = Math.Min(Width, Height) / 6f;
            float radius = Math.Min(Width, Height) / 2f - size;
            for (int i = 0; i < Dots; i++)
            {
                double angle = 2 * Math.PI * i / Dots;
                Color color = i == active ? CircleColor : Color.FromArgb(60, CircleColor);
                using (SolidBrush brush = new SolidBrush(color))
                {
                    e.Graphics.FillEllipse(brush, Width / 2f + radius * (float)Math.Cos(angle) - size / 2, Height / 2f + radius * (float)Math.Sin(angle) - size / 2, size, size);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace Nova.LCT.GigabitSystem.UI
{
    public class Form_ProcessingEx : Form
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button cancel = new Button { Text = "取消", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };

        public Form_ProcessingEx()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 100);
            Controls.Add(label);
            Controls.Add(cancel);
        }

        public string ProcessText
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public bool IsShowCancelButton
        {
            get { return cancel.Visible; }
            set { cancel.Visible = value; }
        }

        /// <summary>
        /// Closed and disposed from inside its own modal loop, Mono's ShowDialog would never
        /// return; while shown modally the window is only closed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Modal)
            {
                return;
            }
            base.Dispose(disposing);
        }
    }
}

namespace Nova.Windows.Forms
{
    public enum MessageBoxIconType
    {
        Information,
        Error
    }

    /// <summary>A modal box with the message, the icon and the buttons asked for.</summary>
    public class CustomMessageBox : Form
    {
        private static readonly Dictionary<MessageBoxButtons, DialogResult[]> Choices = new Dictionary<MessageBoxButtons, DialogResult[]>
        {
            { MessageBoxButtons.OK, new[] { DialogResult.OK } },
            { MessageBoxButtons.OKCancel, new[] { DialogResult.OK, DialogResult.Cancel } },
            { MessageBoxButtons.YesNo, new[] { DialogResult.Yes, DialogResult.No } },
            { MessageBoxButtons.YesNoCancel, new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel } },
            { MessageBoxButtons.RetryCancel, new[] { DialogResult.Retry, DialogResult.Cancel } },
            { MessageBoxButtons.AbortRetryIgnore, new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore } },
        };

        private CustomMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIconType icon)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 140);
            Icon image = icon == MessageBoxIconType.Error ? SystemIcons.Error : SystemIcons.Information;
            Controls.Add(new Label { Text = message, Location = new Point(64, 16), Size = new Size(320, 70) });
            Controls.Add(new PictureBox { Image = image.ToBitmap(), Location = new Point(16, 16), Size = new Size(32, 32) });
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            foreach (DialogResult choice in Choices[buttons])
            {
                panel.Controls.Add(new Button { Text = choice.ToString(), DialogResult = choice });
            }
            Controls.Add(panel);
        }

        public static DialogResult ShowCustomMessageBox(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIconType icon)
        {
            using (CustomMessageBox box = new CustomMessageBox(message, title, buttons, icon))
            {
                return box.ShowDialog(owner);
            }
        }
    }
}
