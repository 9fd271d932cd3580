// Stand-in for the NuGet package LibreHardwareMonitorLib, which is not served here. It has only the
// members that Form1 calls. The sensor chips are a device, so their readings come from a text file,
// one sensor a line: HardwareType;hardware name;SensorType;sensor name;value (invariant culture),
// at the path in the environment variable SENSORS_FILE, else sensors.txt beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LibreHardwareMonitor.Hardware
{
    public enum HardwareType { Cpu, GpuNvidia, GpuAmd, GpuIntel, Memory }

    public enum SensorType { Temperature, Load, SmallData }

    public interface ISensor
    {
        string Name { get; }
        SensorType SensorType { get; }
        float? Value { get; }
    }

    public interface IHardware
    {
        string Name { get; }
        HardwareType HardwareType { get; }
        ISensor[] Sensors { get; }
        void Update();
    }

    public class Computer
    {
        public bool IsCpuEnabled { get; set; }
        public bool IsGpuEnabled { get; set; }
        public bool IsMemoryEnabled { get; set; }
        public IList<IHardware> Hardware { get; } = new List<IHardware>();

        /// <summary>Builds the hardware of the enabled kinds from the file's lines.</summary>
        public void Open()
        {
            Hardware.Clear();
            foreach (var line in SensorLine.ReadAll())
            {
                bool enabled = line.HardwareType == HardwareType.Cpu ? IsCpuEnabled
                    : line.HardwareType == HardwareType.Memory ? IsMemoryEnabled : IsGpuEnabled;
                if (!enabled) continue;
                var hardware = Hardware.Cast<FileHardware>().FirstOrDefault(h => h.HardwareType == line.HardwareType && h.Name == line.HardwareName);
                if (hardware == null) Hardware.Add(hardware = new FileHardware(line.HardwareType, line.HardwareName));
                if (!hardware.SensorList.Any(s => s.SensorType == line.SensorType && s.Name == line.SensorName))
                    hardware.SensorList.Add(new FileSensor(line.SensorType, line.SensorName));
            }
            foreach (var hardware in Hardware) hardware.Update();
        }

        public void Close()
        {
            Hardware.Clear();
        }
    }

    internal class FileHardware : IHardware
    {
        internal readonly List<FileSensor> SensorList = new List<FileSensor>();

        public FileHardware(HardwareType type, string name) { HardwareType = type; Name = name; }

        public string Name { get; }
        public HardwareType HardwareType { get; }
        public ISensor[] Sensors => SensorList.ToArray<ISensor>();

        /// <summary>Reads the file again; a sensor whose line is gone, or does not parse, gets null.</summary>
        public void Update()
        {
            var lines = SensorLine.ReadAll();
            foreach (var sensor in SensorList)
            {
                var line = lines.FirstOrDefault(l => l.HardwareType == HardwareType && l.HardwareName == Name
                    && l.SensorType == sensor.SensorType && l.SensorName == sensor.Name);
                sensor.Value = line?.Value;
            }
        }
    }

    internal class FileSensor : ISensor
    {
        public FileSensor(SensorType type, string name) { SensorType = type; Name = name; }

        public string Name { get; }
        public SensorType SensorType { get; }
        public float? Value { get; internal set; }
    }

    internal class SensorLine
    {
        public HardwareType HardwareType;
        public string HardwareName;
        public SensorType SensorType;
        public string SensorName;
        public float? Value;

        public static string Path =>
            Environment.GetEnvironmentVariable("SENSORS_FILE") is string path && path != ""
                ? path : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sensors.txt");

        /// <summary>The file's well-formed lines; none when the file is missing.</summary>
        public static List<SensorLine> ReadAll()
        {
            var result = new List<SensorLine>();
            if (!File.Exists(Path)) return result;
            foreach (var text in File.ReadAllLines(Path))
            {
                var f = text.Split(';');
                if (f.Length != 5
                    || !Enum.TryParse(f[0].Trim(), out HardwareType hardwareType)
                    || !Enum.TryParse(f[2].Trim(), out SensorType sensorType)) continue;
                bool parsed = float.TryParse(f[4].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
                result.Add(new SensorLine
                {
                    HardwareType = hardwareType, HardwareName = f[1].Trim(),
                    SensorType = sensorType, SensorName = f[3].Trim(),
                    Value = parsed ? value : (float?)null
                });
            }
            return result;
        }
    }
}
