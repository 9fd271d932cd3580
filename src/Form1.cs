/*
 * Runs a tray-only monitor. The constructor loads the XML settings and builds one context menu
 * that the tray icon and the widget share. It then opens the sensors and starts a one-second
 * timer. Each tick updates all hardware and takes the first CPU, memory and GPU found. It turns
 * their sensors into row strings and hands them to the widget. Menu items write straight into the
 * shared settings object and save the whole file on every change. Exit saves, stops the timer
 * before closing the sensors, removes the icon and ends the message loop.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using LibreHardwareMonitor.Hardware;
using Microsoft.Win32;

namespace MonitorTemperatur
{
    /// <summary>
    /// Hidden main form: holds the settings, the tray icon with its menu, the sensors and the widget,
    /// which a timer feeds with readings once a second.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Menu handlers change this one object in place, and tests read it directly, so no reload
        /// is needed after a click.
        /// </summary>
        public AppSettings settings;
        public NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private Timer timer1;
        private System.ComponentModel.IContainer components;

        internal WidgetForm widget;
        private Computer computer;
        /// <summary>
        /// Set only by double-clicking the tray icon; while true, each tick skips all reading so
        /// the widget stays hidden.
        /// </summary>
        private bool widgetUkryty;

        /// <summary>%LocalAppData%\CompanyName\ProductName, e.g. ...\Local\Access\Monitor Temperatur.</summary>
        public static string FolderUstawien => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.CompanyName, Application.ProductName);
        private static string PlikUstawien => Path.Combine(FolderUstawien, "settings.xml");

        public Form1()
        {
            InitializeComponent();
            // Loaded before the menu is built, because T, and so every menu text, reads
            // settings.Jezyk.
            settings = WczytajUstawienia();

            notifyIcon1.Text = Application.ProductName;
            // As in AboutForm: without an associated icon the default one stays.
            try { notifyIcon1.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath); }
            catch { }
            // The menu handlers use widget, which is still null here; they run only on later
            // clicks, after widget is assigned below.
            ZbudujMenu();
            notifyIcon1.Visible = true;

            // The widget reads the settings and takes the menu in its constructor.
            widget = new WidgetForm(this);
            // Opened before the timer starts, since every tick walks computer.Hardware.
            computer = new Computer { IsCpuEnabled = true, IsGpuEnabled = true, IsMemoryEnabled = true };
            computer.Open();
            timer1.Start();
        }

        /// <summary>
        /// Any language value other than "PL" gives the English text.
        /// </summary>
        private string T(string pl, string en)
        {
            return settings.Jezyk == "PL" ? pl : en;
        }

        private static AppSettings WczytajUstawienia()
        {
            // A missing or unreadable file gives the defaults of AppSettings' initialisers.
            try
            {
                // Any failure, including a truncated XML document, lands in the catch, so a partly
                // read file is never mixed with defaults.
                using (FileStream plik = File.OpenRead(PlikUstawien))
                    return (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(plik);
            }
            catch { return new AppSettings(); }
        }

        public void ZapiszUstawienia()
        {
            // The folder may not exist at the first save. File.Create then creates or truncates
            // the file. Errors here are not caught and reach the caller.
            Directory.CreateDirectory(FolderUstawien);
            using (FileStream plik = File.Create(PlikUstawien))
                new XmlSerializer(typeof(AppSettings)).Serialize(plik, settings);
        }

        /// <summary>
        /// Fills the menu in the saved language. The widget holds the same ContextMenuStrip, so the
        /// items are replaced, not the strip.
        /// </summary>
        private void ZbudujMenu()
        {
            ToolStripItemCollection m = contextMenuStrip1.Items;
            // Clearing drops the old items together with their handlers, so rebuilding for a new
            // language leaves no doubled saves.
            m.Clear();
            m.Add(Przelacznik(T("Stopnie Celsjusza (°C)", "Celsius (°C)"), settings.Celsjusz, v => settings.Celsjusz = v));
            m.Add(new ToolStripSeparator());
            m.Add(Przelacznik("CPU Temp", settings.ShowCpuT, v => settings.ShowCpuT = v));
            m.Add(Przelacznik("GPU Temp", settings.ShowGpuT, v => settings.ShowGpuT = v));
            m.Add(Przelacznik("CPU Load", settings.ShowCpuU, v => settings.ShowCpuU = v));
            m.Add(Przelacznik("RAM Load", settings.ShowRamU, v => settings.ShowRamU = v));
            m.Add(Przelacznik("VRAM", settings.ShowVram, v => settings.ShowVram = v));
            m.Add(Przelacznik(T("Nagłówek", "Header"), settings.ShowHeader, v => settings.ShowHeader = v));
            m.Add(new ToolStripSeparator());

            m.Add(new ToolStripLabel(T("Przezroczystość:", "Opacity:")));
            ToolStripSlider suwak = new ToolStripSlider();
            // An opacity of 0.45 becomes 45. The value is set before the handler is attached, so
            // filling the menu does not save.
            suwak.TrackBar.Value = (int)Math.Round(settings.Opacity * 100);
            // Each slider step writes the setting, applies it to the widget and saves the file, so
            // 45 gives 0.45 everywhere.
            suwak.TrackBar.ValueChanged += (s, e) => { settings.Opacity = suwak.TrackBar.Value / 100.0; widget.Opacity = settings.Opacity; ZapiszUstawienia(); };
            m.Add(suwak);
            m.Add(Przelacznik(T("Zawsze na wierzchu", "Always on top"), settings.AlwaysOnTop, v => { settings.AlwaysOnTop = v; widget.TopMost = v; }));
            m.Add(Przelacznik(T("Uruchamiaj z systemem", "Start with the system"), settings.Autostart, v => { settings.Autostart = v; UstawAutostart(v); }));

            ToolStripMenuItem jezyk = new ToolStripMenuItem(T("Język", "Language"));
            // Exactly one of the two entries is checked, since anything other than "PL" counts as
            // English.
            jezyk.DropDownItems.Add(new ToolStripMenuItem("Polski", null, (s, e) => ZmienJezyk("PL")) { Checked = settings.Jezyk == "PL" });
            jezyk.DropDownItems.Add(new ToolStripMenuItem("English", null, (s, e) => ZmienJezyk("EN")) { Checked = settings.Jezyk != "PL" });
            m.Add(jezyk);
            m.Add(new ToolStripSeparator());

            m.Add(T("O programie", "About"), null, (s, e) => { using (AboutForm okno = new AboutForm(settings.Jezyk)) okno.ShowDialog(); });
            // The doubled ampersand shows as a single "&" in a menu text instead of marking a
            // shortcut key.
            m.Add(T("Autor i Wsparcie", "Author && Support"), null, (s, e) => { using (AuthorForm okno = new AuthorForm(settings.Jezyk)) okno.ShowDialog(); });
            m.Add(T("Zakończ", "Exit"), null, (s, e) => Zakoncz());
        }

        /// <summary>A checked item whose every change is set through ustaw and saved at once.</summary>
        private ToolStripMenuItem Przelacznik(string tekst, bool zaznaczony, Action<bool> ustaw)
        {
            // Checked is set before CheckedChanged is hooked, so building the item fires no save;
            // CheckOnClick then flips it on each click.
            ToolStripMenuItem item = new ToolStripMenuItem(tekst) { Checked = zaznaczony, CheckOnClick = true };
            item.CheckedChanged += (s, e) => { ustaw(item.Checked); ZapiszUstawienia(); };
            return item;
        }

        private void ZmienJezyk(string jezyk)
        {
            settings.Jezyk = jezyk;
            ZapiszUstawienia();
            // Refills the items of the same strip, so the widget's menu changes language too.
            ZbudujMenu();
        }

        /// <summary>Writes or deletes the product's value under the current user's Run key.</summary>
        private void UstawAutostart(bool wlacz)
        {
            // CreateSubKey opens the Run key, or creates it when it is missing.
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                // The path is quoted so that a path with spaces stays one command. Deleting passes
                // false, so a value that is already absent raises no error.
                if (wlacz) run.SetValue(Application.ProductName, "\"" + Application.ExecutablePath + "\"");
                else run.DeleteValue(Application.ProductName, false);
            }
        }

        private void Zakoncz()
        {
            // Saves first. The timer is stopped before the sensors are closed, so no tick can walk
            // a closed computer.
            ZapiszUstawienia();
            timer1.Stop();
            computer.Close();
            notifyIcon1.Visible = false;
            Application.Exit();
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // The flag, not widget.Visible, holds the state, because Aktualizuj would otherwise
            // show the widget again at the next tick.
            widgetUkryty = !widgetUkryty;
            widget.Visible = !widgetUkryty;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Aktualizuj shows the widget on every call, so a hidden widget gets none.
            if (widgetUkryty) return;

            // Every item is updated, but each kind keeps only the first one found, because ??
            // leaves an existing match in place.
            IHardware cpu = null, gpu = null, ram = null;
            foreach (IHardware h in computer.Hardware)
            {
                h.Update();
                if (h.HardwareType == HardwareType.Cpu) cpu = cpu ?? h;
                else if (h.HardwareType == HardwareType.Memory) ram = ram ?? h;
                else if (h.HardwareType == HardwareType.GpuNvidia || h.HardwareType == HardwareType.GpuAmd || h.HardwareType == HardwareType.GpuIntel) gpu = gpu ?? h;
            }

            // CPU Temp is the average of the cores' temperatures.
            float[] rdzenie = cpu == null ? new float[0] : cpu.Sensors
                .Where(s => s.SensorType == SensorType.Temperature && s.Name.StartsWith("Core #") && s.Value.HasValue)
                .Select(s => s.Value.Value).ToArray();
            // Cores of 50 and 54 average to 52. A "CPU Package" sensor of 99 is ignored because
            // its name lacks the "Core #" prefix. No cores gives null.
            float? cpuT = rdzenie.Length > 0 ? rdzenie.Average() : (float?)null;
            float? gpuT = Odczyt(gpu, SensorType.Temperature, "GPU Core");
            // The nullable arithmetic keeps null as null. A value of 91 becomes 91 * 9 / 5 + 32 =
            // 195.8, shown as 196.
            if (!settings.Celsjusz) { cpuT = cpuT * 9 / 5 + 32; gpuT = gpuT * 9 / 5 + 32; }
            string stopnie = settings.Celsjusz ? "°C" : "°F";
            float? cpuU = Odczyt(cpu, SensorType.Load, "CPU Total");
            float? ramU = Odczyt(ram, SensorType.Load, "Memory");
            // The VRAM row needs both used and total; if either is missing, the row shows "--".
            float? vramU = Odczyt(gpu, SensorType.SmallData, "GPU Memory Used");
            float? vramT = Odczyt(gpu, SensorType.SmallData, "GPU Memory Total");

            string info = "";
            // Null lines for missing hardware are filtered out, so with only a CPU the header is
            // one line; with the header off it stays empty.
            if (settings.ShowHeader)
                info = string.Join("\n", new[] { cpu == null ? null : "CPU: " + cpu.Name, gpu == null ? null : "GPU: " + gpu.Name }.Where(l => l != null));
            widget.AktualizujNaglowek(info);
            // The value strings are built even for hidden rows, and Wiersz discards them. The raw
            // temperatures, already in the chosen unit, are passed along as well.
            widget.Aktualizuj(
                Wiersz(settings.ShowCpuT, "CPU Temp", cpuT.HasValue, cpuT?.ToString("0") + stopnie),
                Wiersz(settings.ShowGpuT, "GPU Temp", gpuT.HasValue, gpuT?.ToString("0") + stopnie),
                Wiersz(settings.ShowCpuU, "CPU Load", cpuU.HasValue, cpuU?.ToString("0") + "%"),
                Wiersz(settings.ShowRamU, "RAM Load", ramU.HasValue, ramU?.ToString("0") + "%"),
                // The sensors give MB; shown as GB with one decimal.
                Wiersz(settings.ShowVram, "VRAM", vramU.HasValue && vramT.HasValue, string.Format(CultureInfo.InvariantCulture, "{0:0.0} / {1:0.0} GB", vramU / 1024, vramT / 1024)),
                cpuT, gpuT);
        }

        private static float? Odczyt(IHardware h, SensorType typ, string nazwa)
        {
            // Returns null when the hardware is absent, when no sensor matches both type and exact
            // name, or when the sensor has no value.
            return h?.Sensors.FirstOrDefault(s => s.SensorType == typ && s.Name == nazwa)?.Value;
        }

        /// <summary>"" hides the row; a missing reading shows "--" after the label.</summary>
        private static string Wiersz(bool pokaz, string etykieta, bool odczytano, string wartosc)
        {
            if (!pokaz) return "";
            // Example: "CPU Load" with no reading gives "CPU Load: --".
            return etykieta + ": " + (odczytano ? wartosc : "--");
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Hidden after it is shown, not kept hidden by SetVisibleCore: under Mono that stops
            // the timer's ticks.
            Hide();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the menu, the tray icon and the timer, so disposing it releases all
            // three.
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Opacity 0 and no taskbar button keep the form unseen in the moment between being shown
        /// and being hidden. The 1000 ms interval gives one tick a second.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.ClientSize = new System.Drawing.Size(120, 40);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form1";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "Monitor Temperatur";
            this.ResumeLayout(false);

        }
    }
}
