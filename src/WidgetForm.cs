/*
 * Runs a borderless overlay that lists temperature and usage readings and can be dragged anywhere
 * on screen. It takes its settings and context menu from the owning Form1, and after each drag it
 * writes the new position back and asks Form1 to save. Aktualizuj may be called from any thread:
 * it marshals to the UI thread, stacks only the rows that have text, resizes the form to fit and
 * shows it on the first call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MonitorTemperatur
{
    public class WidgetForm : Form
    {
        private bool mouseDown;
        private Point lastLocation;
        private Form1 parent;

        private Label lblHeader;
        private Label lblCpuTemp, lblGpuTemp, lblCpuUsage, lblRamUsage, lblVramUsage;
        private Panel lineSeparator;
        private System.ComponentModel.IContainer components;

        public WidgetForm(Form1 mainForm)
        {
            parent = mainForm;
            InitializeComponent();

            this.BackColor = Color.FromArgb(15, 15, 15);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.TopMost = parent.settings.AlwaysOnTop;
            this.Opacity = parent.settings.Opacity;
            this.Width = 250;
            this.StartPosition = FormStartPosition.Manual;

            // Header Monitora
            lblHeader = new Label { ForeColor = Color.DarkGray, Font = new Font("Segoe UI", 8F), Location = new Point(15, 10), Size = new Size(220, 90), Visible = false };
            lineSeparator = new Panel { BackColor = Color.FromArgb(50, 50, 50), Height = 1, Width = 220, Location = new Point(15, 105), Visible = false };
            this.Controls.AddRange(new Control[] { lblHeader, lineSeparator });

            // Sensory
            lblCpuTemp = StworzLabel(); lblGpuTemp = StworzLabel();
            lblCpuUsage = StworzLabel(); lblRamUsage = StworzLabel();
            lblVramUsage = StworzLabel();
            this.Controls.AddRange(new Control[] { lblCpuTemp, lblGpuTemp, lblCpuUsage, lblRamUsage, lblVramUsage });

            // Zdarzenia myszy
            this.MouseDown += Widget_MouseDown; this.MouseMove += Widget_MouseMove; this.MouseUp += Widget_MouseUp;
            // Handlers go on every child as well, so pressing on a label drags the window just
            // like pressing on the background; only controls already added at this point are
            // covered.
            foreach (Control c in this.Controls) { c.MouseDown += Widget_MouseDown; c.MouseMove += Widget_MouseMove; c.MouseUp += Widget_MouseUp; }
            this.ContextMenuStrip = parent.notifyIcon1.ContextMenuStrip;

            UstawPozycje();
        }

        private Label StworzLabel()
        {
            return new Label { ForeColor = Color.White, Font = new Font("Segoe UI", 9F, FontStyle.Bold), AutoSize = true, Visible = false };
        }

        private void UstawPozycje()
        {
            // A PosX of -1 means no saved position, so the widget goes 10 pixels from the right
            // edge of the primary work area and 300 pixels above its bottom; a 1920x1040 area
            // gives (1660, 740).
            if (parent.settings.PosX == -1)
            {
                var r = Screen.PrimaryScreen.WorkingArea;
                this.Location = new Point(r.Right - this.Width - 10, r.Bottom - 300);
            }
            else this.Location = new Point(parent.settings.PosX, parent.settings.PosY);
        }

        public void AktualizujNaglowek(string info)
        {
            lblHeader.Visible = !string.IsNullOrEmpty(info);
            lineSeparator.Visible = lblHeader.Visible;
            if (lblHeader.Visible) lblHeader.Text = info;
        }

        public void Aktualizuj(string cT, string gT, string cU, string rU, string vU, float? rawCT, float? rawGT)
        {
            if (this.InvokeRequired) { this.Invoke(new Action(() => Aktualizuj(cT, gT, cU, rU, vU, rawCT, rawGT))); return; }

            int y = lblHeader.Visible ? lineSeparator.Bottom + 10 : 15;
            // 194 is 90 degrees Celsius expressed in Fahrenheit, so the red threshold matches in
            // both units; a null raw reading compares as false and keeps the normal color.
            float limit = parent.settings.Celsjusz ? 90f : 194f;

            RysujWiersz(lblCpuTemp, cT, ref y, (rawCT > limit) ? Color.Red : Color.DeepSkyBlue);
            RysujWiersz(lblGpuTemp, gT, ref y, (rawGT > limit) ? Color.Red : Color.SpringGreen);
            RysujWiersz(lblCpuUsage, cU, ref y, Color.White);
            RysujWiersz(lblRamUsage, rU, ref y, Color.Gold);
            RysujWiersz(lblVramUsage, vU, ref y, Color.Orange);

            // Each visible row adds 22 pixels, so three rows without a header end at y = 81 and
            // give a height of 96.
            this.Height = y + 15;
            if (!this.Visible && !this.IsDisposed) this.Visible = true;
        }

        private void RysujWiersz(Label l, string t, ref int y, Color c)
        {
            // Empty text hides the row and does not advance y, so later rows move up to close the
            // gap.
            if (!string.IsNullOrEmpty(t)) { l.Text = t; l.ForeColor = c; l.Location = new Point(15, y); l.Visible = true; y += 22; }
            else l.Visible = false;
        }

        /// <summary>
        /// Child controls report mouse positions relative to themselves, so adding the child's Left
        /// and Top converts them to form client coordinates: a click at (5, 3) on a label at (15,
        /// 116) becomes (20, 119).
        /// </summary>
        private void Widget_MouseDown(object s, MouseEventArgs e) { if (e.Button == MouseButtons.Left) { mouseDown = true; lastLocation = (s == this) ? e.Location : new Point(e.X + ((Control)s).Left, e.Y + ((Control)s).Top); } }
        /// <summary>
        /// The form moves by the cursor's offset from the grab point, and lastLocation stays fixed
        /// because after the move the cursor sits at that client point again; grabbing at (20, 119)
        /// with the cursor now at (25, 117) shifts the form 5 right and 2 up.
        /// </summary>
        private void Widget_MouseMove(object s, MouseEventArgs e) { if (mouseDown) { Point p = (s == this) ? e.Location : new Point(e.X + ((Control)s).Left, e.Y + ((Control)s).Top); this.Location = new Point(this.Location.X - lastLocation.X + p.X, this.Location.Y - lastLocation.Y + p.Y); } }
        /// <summary>
        /// The position is stored and saved only after a left-button drag, so right-clicks for the
        /// context menu trigger no save.
        /// </summary>
        private void Widget_MouseUp(object s, MouseEventArgs e) { if (mouseDown) { mouseDown = false; parent.settings.PosX = this.Location.X; parent.settings.PosY = this.Location.Y; parent.ZapiszUstawienia(); } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(200, 100);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WidgetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Widget";
            this.ResumeLayout(false);

        }
    }
}
