/*
 * Drives the shared menu as a user would. Each toggle starts on and flips off, and the change
 * reaches the settings object, the saved file and the widget. The slider sets the opacity, and
 * choosing English rebuilds the items of the same strip. Autostart writes and removes a Run value,
 * and double-clicking the tray icon hides and shows the widget.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static MonitorTemperatur.Tests.Srodowisko;

namespace MonitorTemperatur.Tests
{
    /// <summary>The menu that Form1 builds, as the tray icon and the widget hold it.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Single fails when no item, or more than one, has the text, so each lookup also checks
        /// the menu's labels.
        /// </summary>
        static ToolStripMenuItem Pozycja(Form1 f, string tekst) =>
            f.notifyIcon1.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == tekst);

        [Fact]
        public void EachSettingItemChangesTheSettingTheSavedFileAndTheWidget()
        {
            Form1 f = Start();
            // All eight start checked in the default settings, so one click must turn each one
            // off.
            var przelaczniki = new (string tekst, Func<AppSettings, bool> odczyt)[]
            {
                ("Stopnie Celsjusza (°C)", s => s.Celsjusz), ("CPU Temp", s => s.ShowCpuT), ("GPU Temp", s => s.ShowGpuT),
                ("CPU Load", s => s.ShowCpuU), ("RAM Load", s => s.ShowRamU), ("VRAM", s => s.ShowVram),
                ("Nagłówek", s => s.ShowHeader), ("Zawsze na wierzchu", s => s.AlwaysOnTop),
            };
            foreach (var (tekst, odczyt) in przelaczniki)
            {
                Assert.True(odczyt(f.settings));
                // PerformClick flips Checked through CheckOnClick, which fires the setter and the
                // save.
                Pozycja(f, tekst).PerformClick();
                Assert.False(odczyt(f.settings));
                // Read back from disk, so the save itself is checked, not just the object.
                Assert.False(odczyt(Zapisane()));
            }
            // Turning "Always on top" off also reached the widget.
            Assert.False(f.widget.TopMost);
            Tick();
            // With every row and the header switched off, a tick leaves no visible row.
            Assert.Empty(Wiersze(f));
            Assert.False(Etykiety(f)[0].Visible);

            // Setting the value fires ValueChanged: 45 / 100.0 gives 0.45.
            f.notifyIcon1.ContextMenuStrip.Items.OfType<ToolStripSlider>().Single().TrackBar.Value = 45;
            Assert.Equal(0.45, f.settings.Opacity, 3);
            Assert.Equal(0.45, Zapisane().Opacity, 3);
            Assert.Equal(0.45, f.widget.Opacity, 2);
            Zamknij(f);
        }

        [Fact]
        public void LanguageRebuildsTheItemsOfTheSameMenu()
        {
            Form1 f = Start();
            ContextMenuStrip menu = f.notifyIcon1.ContextMenuStrip;
            int ile = menu.Items.Count;
            // The menu is Polish at the start, so the item is found by its Polish label.
            Pozycja(f, "Język").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "English").PerformClick();
            Assert.Equal("EN", f.settings.Jezyk);
            Assert.Equal("EN", Zapisane().Jezyk);
            // The widget still holds the same strip; only its items were replaced.
            Assert.Same(menu, f.widget.ContextMenuStrip);
            // Same count: the rebuild swaps the texts, not the set of items.
            Assert.Equal(ile, menu.Items.Count);
            Assert.NotNull(Pozycja(f, "Exit"));
            Assert.True(Pozycja(f, "Language").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "English").Checked);
            Assert.DoesNotContain(menu.Items.OfType<ToolStripItem>(), i => i.Text == "Zakończ");
            Zamknij(f);
        }

        [Fact]
        public void AutostartWritesAndDeletesTheRunValue()
        {
            // Found by its data, the quoted path of this process: the product name that names the
            // value is the entry assembly's, which under a test host is not the program's.
            const string run = @"Software\Microsoft\Windows\CurrentVersion\Run";
            // The expected value data: the quoted path of this process.
            string sciezka = "\"" + Application.ExecutablePath + "\"";
            string[] Wpisy()
            {
                using (RegistryKey klucz = Registry.CurrentUser.CreateSubKey(run))
                    return klucz.GetValueNames().Where(n => sciezka.Equals(klucz.GetValue(n))).ToArray();
            }
            Form1 f = Start();
            try
            {
                // Autostart is off by default, so the first click turns it on and writes exactly
                // one value.
                Pozycja(f, "Uruchamiaj z systemem").PerformClick();
                Assert.True(Zapisane().Autostart);
                Assert.Single(Wpisy());

                Pozycja(f, "Uruchamiaj z systemem").PerformClick();
                Assert.False(Zapisane().Autostart);
                Assert.Empty(Wpisy());
            }
            finally
            {
                // Deletes any matching value left behind if an assertion failed.
                using (RegistryKey klucz = Registry.CurrentUser.CreateSubKey(run))
                    foreach (string n in Wpisy()) klucz.DeleteValue(n);
                Zamknij(f);
            }
        }

        [Fact]
        public void DoubleClickOnTheTrayIconHidesTheWidgetAcrossATickAndShowsItAgain()
        {
            Form1 f = Start();
            Tick();
            Assert.True(f.widget.Visible);
            // OnDoubleClick is protected; invoking it raises DoubleClick, which reaches the form's
            // handler.
            MethodInfo podwojne = typeof(NotifyIcon).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
            podwojne.Invoke(f.notifyIcon1, new object[] { EventArgs.Empty });
            // A tick while hidden returns early, so the widget is not shown again.
            Tick();
            Assert.False(f.widget.Visible);
            podwojne.Invoke(f.notifyIcon1, new object[] { EventArgs.Empty });
            // Showing needs no tick, because the handler sets Visible at once.
            Assert.True(f.widget.Visible);
            Zamknij(f);
        }
    }
}
