/*
 * Checks what one tick shows against fixed sensor lines: the header, the row texts, the Fahrenheit
 * colour, and how rows that are off or sensors that are missing appear.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static MonitorTemperatur.Tests.Srodowisko;

namespace MonitorTemperatur.Tests
{
    /// <summary>What a tick of Form1 shows in the widget.</summary>
    public class OdczytyTests
    {
        [Fact]
        public void RowsShowTheReadings_CpuTempAveragingTheCores()
        {
            Form1 f = Start();
            Tick();
            Assert.True(f.widget.Visible);
            // The header fills from the second tick on: at the first the widget is not yet shown.
            Tick();
            Assert.Equal("CPU: Test CPU\nGPU: Test GPU", Etykiety(f)[0].Text);
            // Cores of 50 and 54 average to 52, and a load of 23.4 rounds to 23. VRAM is 819 /
            // 1024 = 0.8 and 2048 / 1024 = 2.0.
            Assert.Equal(new[] { "CPU Temp: 52°C", "GPU Temp: 48°C", "CPU Load: 23%", "RAM Load: 41%", "VRAM: 0.8 / 2.0 GB" }, Wiersze(f));
            Zamknij(f);
        }

        [Fact]
        public void FahrenheitTurnsTheCpuRowRedAboveItsLimit()
        {
            // Cores at 91 give 195.8 °F, shown as 196; the GPU at 89 gives 192.2, shown as 192.
            Form1 f = Start(Odczyty.Replace("Core #1;50", "Core #1;91").Replace("Core #2;54", "Core #2;91").Replace("GPU Core;48", "GPU Core;89"));
            f.settings.Celsjusz = false;
            Tick();
            Label[] l = Etykiety(f);
            Assert.Equal("CPU Temp: 196°F", l[1].Text);
            // Only the CPU row turns red; the GPU row at 192 °F stays green.
            Assert.Equal(Color.Red, l[1].ForeColor);
            Assert.Equal("GPU Temp: 192°F", l[2].Text);
            Assert.Equal(Color.SpringGreen, l[2].ForeColor);
            Zamknij(f);
        }

        [Fact]
        public void RowTurnedOffIsHidden_AndARemovedSensorShowsDashes()
        {
            Form1 f = Start();
            f.settings.ShowGpuT = false;
            f.settings.ShowHeader = false;
            // The rewritten file is read at the next Update. The CPU Total line is gone and the
            // VRAM total no longer parses, so both give null.
            System.IO.File.WriteAllText(PlikCzujnikow, Odczyty.Replace("Cpu;Test CPU;Load;CPU Total;23.4\n", "").Replace("GPU Memory Total;2048", "GPU Memory Total;x"));
            Tick();
            Assert.False(Etykiety(f)[0].Visible);
            // The GPU Temp row is off, so it is left out rather than shown empty.
            Assert.Equal(new[] { "CPU Temp: 52°C", "CPU Load: --", "RAM Load: 41%", "VRAM: --" }, Wiersze(f));
            Zamknij(f);
        }
    }
}
