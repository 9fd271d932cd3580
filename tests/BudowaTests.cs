/*
 * Checks that the licence and author dialogs get their text and image. It checks that settings
 * saved by one Form1 load in the next, and that a broken file falls back to defaults. It also
 * checks that the file lock refuses a second holder while the program runs and is free again after
 * the program ends.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static MonitorTemperatur.Tests.Srodowisko;

namespace MonitorTemperatur.Tests
{
    /// <summary>Resources, settings file and the instance lock.</summary>
    public class BudowaTests
    {
        [Fact]
        public void LicenceWindowShowsTheNoticeInEachLanguage()
        {
            // Each language must show its own licence heading, plus the linked licence text, in
            // the form's single rich text box.
            foreach (var (jezyk, naglowek) in new[] { ("PL", "Licencja: Mozilla Public License 2.0"), ("EN", "License: Mozilla Public License 2.0") })
                using (var okno = new ThirdPartyForm(jezyk))
                {
                    string tekst = okno.Controls.OfType<RichTextBox>().Single().Text;
                    Assert.Contains(naglowek, tekst);
                    Assert.Contains("https://www.apache.org/licenses/LICENSE-2.0", tekst);
                }
        }

        [Fact]
        public void AuthorDialogGetsTheLogo()
        {
            using (var okno = new AuthorForm("PL"))
                Assert.NotNull(okno.Controls.OfType<PictureBox>().Single().Image);
        }

        [Fact]
        public void SettingsSavedByOneForm1AreLoadedByTheNext_AndABrokenFileGivesDefaults()
        {
            // Start deletes any saved file, so this form begins from defaults.
            Form1 pierwszy = Start();
            pierwszy.settings.Jezyk = "EN";
            pierwszy.settings.ShowVram = false;
            pierwszy.settings.PosX = 123;
            pierwszy.settings.PosY = 45;
            pierwszy.ZapiszUstawienia();
            Zamknij(pierwszy);

            // Built directly, not through Start, so the file just saved is kept and loaded.
            Form1 drugi = new Form1();
            Assert.Equal("EN", drugi.settings.Jezyk);
            Assert.False(drugi.settings.ShowVram);
            // The widget's position comes from the saved PosX and PosY.
            Assert.Equal(new System.Drawing.Point(123, 45), drugi.widget.Location);
            Zamknij(drugi);

            // The truncated XML makes deserialisation throw, so the defaults apply: Polish, VRAM
            // shown and PosX -1.
            File.WriteAllText(PlikUstawien, "<AppSettings><PosX>12");
            Form1 trzeci = new Form1();
            Assert.Equal("PL", trzeci.settings.Jezyk);
            Assert.True(trzeci.settings.ShowVram);
            Assert.Equal(-1, trzeci.settings.PosX);
            Zamknij(trzeci);
        }

        [Fact]
        public void InstanceLockRefusesASecondHolderWhileTheProgramRuns()
        {
            // The lock is per process, so the first holder is the program itself (the copy beside the
            // tests, not the shadow copy), started under mono with this test's settings folder.
            string folder = Path.Combine(Katalog, "data", "Access", "Monitor Temperatur");
            string plik = Path.Combine(folder, "instance.lock");
            Directory.CreateDirectory(Katalog);
            File.WriteAllText(PlikCzujnikow, Odczyty);
            Process program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "MonitorTemperatur.exe") + "\"") { UseShellExecute = false });
            try
            {
                // Waits up to 300 × 100 ms = 30 s for the program to create the lock file.
                for (int i = 0; i < 300 && !File.Exists(plik); i++) Thread.Sleep(100);
                // The file is created before it is locked, so the extra second gives the program
                // time to take the lock.
                Thread.Sleep(1000);
                Assert.Null(Program.ZablokujInstancje(folder));
            }
            finally { program.Kill(); program.WaitForExit(); }

            // Killing the process releases its lock, so a fresh lock succeeds; disposing the
            // stream drops it again.
            using (FileStream blokada = Program.ZablokujInstancje(folder))
                Assert.NotNull(blokada);
        }
    }
}
