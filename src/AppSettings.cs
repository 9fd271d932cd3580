/*
 * Holds the widget's display, language and window preferences as a serializable set of properties
 * with defaults. A freshly constructed instance therefore represents first-run settings.
 */
using System;
using System.Windows.Forms;

namespace MonitorTemperatur
{
    [Serializable]
    public class AppSettings
    {
        public bool Celsjusz { get; set; } = true;
        public bool ShowCpuT { get; set; } = true;
        public bool ShowGpuT { get; set; } = true;
        public bool ShowCpuU { get; set; } = true;
        public bool ShowRamU { get; set; } = true;
        public bool ShowHeader { get; set; } = true;
        public bool ShowVram { get; set; } = true;
        public double Opacity { get; set; } = 0.8;
        public bool AlwaysOnTop { get; set; } = true;
        public bool Autostart { get; set; } = false;
        /// <summary>
        /// Both position coordinates default to -1 rather than a real screen coordinate.
        /// </summary>
        public int PosX { get; set; } = -1;
        public int PosY { get; set; } = -1;
        public string Jezyk { get; set; } = "PL";
        /// <summary>
        /// Defaults to the running application's product version, read when the instance is
        /// created.
        /// </summary>
        public string Wersja { get; set; } = Application.ProductVersion;
    }
}
