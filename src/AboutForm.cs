/*
 * Builds a fixed-size, read-only dialog with three tabs of bilingual help text. Each caption
 * passes through T, which picks Polish or English from the language code given to the constructor.
 * Every tab holds a RichTextBox made by CreateRichText. Text is appended in order, and any colour
 * or bold change is set on the selection before an append, so it applies only to the text that
 * follows. The licence tab also has a button that opens a separate third-party licence dialog in
 * the same language.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MonitorTemperatur
{
    public class AboutForm : Form
    {
        /// <summary>
        /// Language code for the dialog. Only the exact string "PL" selects Polish; any other
        /// value, null included, falls back to English.
        /// </summary>
        private string lang;

        public AboutForm(string currentLang)
        {
            // This must be set before InicjalizujOkno runs, because every T call made while
            // building the window reads this field.
            this.lang = currentLang;
            InicjalizujOkno();
        }

        /// <summary>
        /// Uses case-sensitive string equality, so "pl" or "Pl" produce the English text.
        /// </summary>
        private string T(string pl, string en)
        {
            return lang == "PL" ? pl : en;
        }

        private void InicjalizujOkno()
        {
            this.Text = T("Monitor Temperatur - O programie", "Monitor Temperatur - About");
            this.ClientSize = new Size(460, 420);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            
            // Reading the icon from the running executable can throw. The empty catch lets the
            // dialog open with the default icon.
            try
            { this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath); }
            catch { }

            TabControl tabControl = new TabControl { Dock = DockStyle.Fill, Padding = new Point(5, 5) };

            // ZAKŁADKA 1: WSKAZANIA
            TabPage tabInfo = new TabPage(T("Wskazania", "Readings"));
            RichTextBox rtbInfo = CreateRichText();
            // AppendBold finishes by switching the selection back to regular, so the following
            // AppendText calls are not bold.
            AppendBold(rtbInfo, T("WERSJA UNIWERSALNA (x86 Legacy):\n", "UNIVERSAL VERSION (x86 Legacy):\n"));
            // SelectionColor stays in effect for every later append until it is changed. That is
            // why black is set again before the next heading.
            rtbInfo.SelectionColor = Color.Green;
            rtbInfo.AppendText(T("• Architektura: 32/64-bit (Universal).\n", "• Architecture: 32/64-bit (Universal).\n"));
            rtbInfo.AppendText(T("• Kompatybilność: Windows 7 SP1, 8.1, 10, 11.\n\n", "• Compatibility: Windows 7 SP1, 8.1, 10, 11.\n\n"));
            
            // Without this reset, the green from the compatibility lines would carry into the
            // monitoring section.
            rtbInfo.SelectionColor = Color.Black;
            AppendBold(rtbInfo, T("CO MONITORUJE PROGRAM?\n", "WHAT DOES THE PROGRAM MONITOR?\n"));
            rtbInfo.AppendText(T("Aplikacja dostarcza dane o kluczowych podzespołach komputera:\n", "The app provides data about key computer components:\n"));
            rtbInfo.AppendText(T("• CPU Temp: Średnia temperatura wszystkich rdzeni procesora.\n", "• CPU Temp: Average temperature of all CPU cores.\n"));
            rtbInfo.AppendText(T("• CPU Load: Procentowe wykorzystanie mocy obliczeniowej.\n", "• CPU Load: Percentage use of computing power.\n"));
            rtbInfo.AppendText(T("• GPU Temp: Temperatura procesora graficznego.\n", "• GPU Temp: Graphics processor temperature.\n"));
            rtbInfo.AppendText(T("• RAM Load: Aktualne zużycie pamięci operacyjnej.\n\n", "• RAM Load: Current use of operating memory.\n\n"));

            AppendBold(rtbInfo, T("KOLORYSTYKA ALERTÓW:\n", "ALERT COLORS:\n"));
            // Each alert entry colours only its label: the colour is set, the label is appended,
            // and then black is restored before the description.
            rtbInfo.SelectionColor = Color.FromArgb(0, 122, 204);
            rtbInfo.AppendText(T("• Niebieski/Zielony: ", "• Blue/Green: "));
            rtbInfo.SelectionColor = Color.Black;
            rtbInfo.AppendText(T("Wartości w normie.\n", "Normal values.\n"));
            
            rtbInfo.SelectionColor = Color.Orange;
            rtbInfo.AppendText(T("• Pomarańczowy: ", "• Orange: "));
            rtbInfo.SelectionColor = Color.Black;
            rtbInfo.AppendText(T("Obciążenie wysokie / Temperatura > 70°C.\n", "High load / Temperature > 70°C.\n"));

            rtbInfo.SelectionColor = Color.Red;
            rtbInfo.AppendText(T("• Czerwony (Alert): ", "• Red (Alert): "));
            rtbInfo.SelectionColor = Color.Black;
            rtbInfo.AppendText(T("Wartości krytyczne (> 85°C). Zalecana kontrola chłodzenia.\n\n", "Critical values (> 85°C). Cooling check recommended.\n\n"));
            
            AppendBold(rtbInfo, T("INSTANCJA:\n", "INSTANCE:\n"));
            rtbInfo.AppendText(T("Program posiada blokadę wielu uruchomień.", "The program has a multiple instance lock."));
            tabInfo.Controls.Add(rtbInfo);

            // ZAKŁADKA 2: INSTRUKCJA
            TabPage tabHelp = new TabPage(T("Instrukcja", "Manual"));
            RichTextBox rtbHelp = CreateRichText();
            AppendBold(rtbHelp, T("INTERAKCJA Z WIDŻETEM:\n", "WIDGET INTERACTION:\n"));
            rtbHelp.AppendText(T("• Przesuwanie: Chwyć widżet Lewym Przyciskiem Myszy.\n", "• Moving: Grab the widget with the Left Mouse Button.\n"));
            rtbHelp.AppendText(T("• Menu Główne: Kliknij Prawym Przyciskiem na ikonę Tray.\n", "• Main Menu: Right-Click the Tray icon.\n"));
            rtbHelp.AppendText(T("• Ukrywanie: Dwukrotne kliknięcie na ikonę Tray.\n\n", "• Hiding: Double-click the Tray icon.\n\n"));
            
            AppendBold(rtbHelp, T("PLIKI I KONFIGURACJA:\n", "FILES AND CONFIG:\n"));
            rtbHelp.AppendText(T("Twoje ustawienia znajdują się w:\n", "Your settings are located in:\n"));
            // Small grey monospace text for the settings path. It is the last text in this box, so
            // nothing is restored afterwards.
            rtbHelp.SelectionFont = new Font("Consolas", 8);
            rtbHelp.SelectionColor = Color.Gray;
            rtbHelp.AppendText("%AppData%\\Local\\Access\\Monitor Temperatur\\\n\n");
            tabHelp.Controls.Add(rtbHelp);

            // ZAKŁADKA 3: LICENCJE
            TabPage tabLic = new TabPage(T("Uprawnienia / Licencje", "Permissions / Licenses"));
            // The padded panel holds the text box (docked top) and the button (docked bottom), so
            // the button stays visible below the text.
            Panel pnlTop = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };

            RichTextBox rtbLic = CreateRichText();
            // Fill from CreateRichText is overridden with Top and a fixed 250-pixel height, which
            // leaves space for the 40-pixel button.
            rtbLic.Dock = DockStyle.Top;
            rtbLic.Height = 250;

            AppendBold(rtbLic, T("UPRAWNIENIA ADMINISTRATORA:\n", "ADMINISTRATIVE PRIVILEGES:\n"));
            rtbLic.AppendText(T("Aplikacja wymaga uprawnień administratora do niskopoziomowego odczytu czujników sprzętowych (MSR/ISA). Jest to niezbędne do wyświetlania temperatur procesora i karty graficznej.\n\n", 
                                "The application requires administrative privileges for low-level access to hardware sensors (MSR/ISA). This is necessary to display CPU and GPU temperatures.\n\n"));

            AppendBold(rtbLic, T("LICENCJONOWANIE:\n", "LICENSING:\n"));
            rtbLic.AppendText(T("Monitor Temperatur wykorzystuje komponenty Open Source (LibreHardwareMonitor, HidSharp). Pełne zestawienie licencji dostępne jest poniżej.\n\n", 
                                "Monitor Temperatur uses Open Source components (LibreHardwareMonitor, HidSharp). Full license list is available below.\n\n"));

            Button btnLic = new Button { 
                Text = T("Pokaż pełną treść licencji Third-Party", "Show full Third-Party licenses text"),
                Dock = DockStyle.Bottom, Height = 40, 
                BackColor = Color.FromArgb(240,240,240), FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9, FontStyle.Bold)
            };
            btnLic.FlatAppearance.BorderColor = Color.LightGray;
            // The using block disposes the licence dialog once ShowDialog returns. ShowDialog is
            // modal, so this dialog stays blocked while the licence dialog is open.
            btnLic.Click += (s, e) => { using (ThirdPartyForm okno = new ThirdPartyForm(lang)) okno.ShowDialog(); };

            pnlTop.Controls.Add(rtbLic);
            pnlTop.Controls.Add(btnLic);
            tabLic.Controls.Add(pnlTop);

            // Tabs appear in the order they are added here, and only after all their content has
            // been built.
            tabControl.TabPages.Add(tabInfo);
            tabControl.TabPages.Add(tabHelp);
            tabControl.TabPages.Add(tabLic);
            this.Controls.Add(tabControl);
        }

        /// <summary>
        /// Sets a bold 9-point Segoe UI selection font, appends the text, then sets the regular
        /// font, so callers continue in normal weight. A new Font object is created on each call.
        /// </summary>
        private void AppendBold(RichTextBox rtb, string text)
        {
            rtb.SelectionFont = new Font("Segoe UI", 9, FontStyle.Bold);
            rtb.AppendText(text);
            rtb.SelectionFont = new Font("Segoe UI", 9, FontStyle.Regular);
        }

        /// <summary>
        /// Shared factory, so all three tabs get the same look: borderless, white, read-only, with
        /// a vertical scroll bar for long text. Each call returns a new control, and callers may
        /// change its Dock, as the licence tab does.
        /// </summary>
        private RichTextBox CreateRichText()
        {
            return new RichTextBox { 
                Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None, 
                BackColor = Color.White, Font = new Font("Segoe UI", 9), Padding = new Padding(5), 
                ScrollBars = RichTextBoxScrollBars.Vertical 
            };
        }
    }
}
