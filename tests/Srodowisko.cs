using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

// The forms share one display and one settings folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonitorTemperatur.Tests
{
    /// <summary>
    /// Points the settings folder (XDG_DATA_HOME, which Mono reads for LocalApplicationData) and the
    /// sensors file (SENSORS_FILE) at a temporary folder, so no test touches the user's own.
    /// </summary>
    static class Srodowisko
    {
        public static readonly string Katalog = Path.Combine(Path.GetTempPath(), "MonitorTemperaturTests-" + Guid.NewGuid().ToString("N"));
        public static readonly string PlikCzujnikow = Path.Combine(Katalog, "sensors.txt");

        public const string Odczyty =
            "Cpu;Test CPU;Temperature;Core #1;50\n" +
            "Cpu;Test CPU;Temperature;Core #2;54\n" +
            "Cpu;Test CPU;Temperature;CPU Package;99\n" +
            "Cpu;Test CPU;Load;CPU Total;23.4\n" +
            "GpuAmd;Test GPU;Temperature;GPU Core;48\n" +
            "GpuAmd;Test GPU;SmallData;GPU Memory Used;819\n" +
            "GpuAmd;Test GPU;SmallData;GPU Memory Total;2048\n" +
            "Memory;Test Memory;Load;Memory;41\n";

        static Srodowisko()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Katalog, "data"));
            Environment.SetEnvironmentVariable("SENSORS_FILE", PlikCzujnikow);
        }

        public static string PlikUstawien => Path.Combine(Form1.FolderUstawien, "settings.xml");

        /// <summary>A Form1 with no saved settings, reading the given sensor lines.</summary>
        public static Form1 Start(string czujniki = Odczyty)
        {
            Directory.CreateDirectory(Katalog);
            File.WriteAllText(PlikCzujnikow, czujniki);
            File.Delete(PlikUstawien);
            return new Form1();
        }

        public static void Zamknij(Form1 f)
        {
            f.widget.Dispose();
            f.Dispose();
        }

        /// <summary>Runs the message loop long enough for the 1000 ms timer to tick.</summary>
        public static void Tick()
        {
            DateTime koniec = DateTime.Now.AddMilliseconds(1300);
            while (DateTime.Now < koniec) { Application.DoEvents(); Thread.Sleep(20); }
        }

        /// <summary>The texts of the widget's shown rows, top-down; the header is not a row.</summary>
        public static string[] Wiersze(Form1 f)
        {
            return Etykiety(f).Skip(1).Where(l => l.Visible).Select(l => l.Text).ToArray();
        }

        /// <summary>The header label, then the five row labels.</summary>
        public static Label[] Etykiety(Form1 f) => f.widget.Controls.OfType<Label>().ToArray();

        public static AppSettings Zapisane()
        {
            using (FileStream plik = File.OpenRead(PlikUstawien))
                return (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(plik);
        }
    }
}
