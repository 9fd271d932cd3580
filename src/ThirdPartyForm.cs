/*
 * Shows a resizable dialog with third-party license text. The language code passed to the
 * constructor picks both the Polish or English captions and the resource text. The constructor
 * stores the code, and InicjalizujOkno builds every control in code in one pass. If the resource
 * lookup throws or returns nothing, the window shows an error message in place of the text, and
 * links in the text open through the shell.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MonitorTemperatur
{
    public class ThirdPartyForm : Form
    {
        private string lang;

        public ThirdPartyForm(string currentLang)
        {
            this.lang = currentLang;
            InicjalizujOkno();
        }

        private void InicjalizujOkno()
        {
            // Only the exact string "PL" selects Polish; any other value, including null or "pl",
            // falls back to English.
            bool isPl = (this.lang == "PL");

            // Konfiguracja okna: rozmiar, wycentrowane, czysty wygląd
            this.Text = isPl ? "Licencje Stron Trzecich" : "Third-Party Licenses";
            this.ClientSize = new Size(600, 500);
            this.MinimumSize = new Size(400, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.BackColor = Color.White;
            this.ShowIcon = false;

            // Główny kontener tekstu
            RichTextBox rtb = new RichTextBox
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                Font = new Font("Segoe UI", 9F),
                Padding = new Padding(15),
                BackColor = Color.White,
                DetectUrls = true, // Włączenie klikalności (RichTextBox robi to natywnie dla http/https)
                ScrollBars = RichTextBoxScrollBars.Vertical
            };

            // Kliknięcie w link - otwarcie w domyślnej przeglądarce
            rtb.LinkClicked += (s, e) =>
            {
                try
                {
                    // UseShellExecute makes the operating system open the URL with its default
                    // handler rather than trying to run the link text as an executable; a failure
                    // is reported in a message box instead of escaping the event handler.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.LinkText) { UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    MessageBox.Show((isPl ? "Nie można otworzyć linku: " : "Cannot open link: ") + e.LinkText + "\n" + ex.Message);
                }
            };

            // Ładowanie osadzonych zasobów z bezpiecznym trybem awaryjnym
            string textToLoad = null;
            try
            {
                if (isPl) {
                    textToLoad = MonitorTemperatur.Properties.Resources.ThirdPartyNotices_pl;
                } else {
                    textToLoad = MonitorTemperatur.Properties.Resources.ThirdPartyNotices_en;
                }
            }
            catch (Exception ex)
            {
                // Awaryjne przechwycenie w przypadku jakiegokolwiek problemu z odwołaniem do zasobu
                textToLoad = (isPl ? "Błąd krytyczny podczas odczytu zasobów: " : "Critical error reading resources: ") + ex.Message;
            }

            // A null or empty resource value drops to the formatted diagnostic below, while a
            // caught exception message is non-empty and is shown as plain text.
            if (!string.IsNullOrEmpty(textToLoad))
            {
                rtb.Text = textToLoad;
            }
            else
            {
                // Dokładna diagnostyka, gdyby pole pozostało puste
                rtb.SelectionColor = Color.Red;
                // The selection color and font are set before each AppendText so the appended run
                // takes that formatting: a red bold heading, then regular black body text.
                rtb.SelectionFont = new Font("Segoe UI", 10F, FontStyle.Bold);
                rtb.AppendText(isPl ? "Błąd zasobów.\n" : "Resource error.\n");
                
                rtb.SelectionColor = Color.Black;
                rtb.SelectionFont = new Font("Segoe UI", 9F, FontStyle.Regular);
                rtb.AppendText(isPl ? 
                    "Nie odnaleziono treści licencji wewnątrz skompilowanych zasobów programu." : 
                    "License content could not be found within the compiled program resources.");
                rtb.AppendText("\n\n" + (isPl ? "Sprawdź plik Resources.resx." : "Check Resources.resx file."));
            }

            // The fill text box is added before the bottom-docked button because WinForms docks
            // controls in reverse z-order, so the button claims its 35-pixel strip first and the
            // text box fills the rest instead of lying under it.
            this.Controls.Add(rtb);

            // Przycisk "Zamknij" na dole (zawsze widoczny z przodu)
            Button btnClose = new Button
            {
                Text = isPl ? "Zamknij" : "Close",
                Dock = DockStyle.Bottom,
                Height = 35,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(245, 245, 245),
                Cursor = Cursors.Hand
            };
            btnClose.FlatAppearance.BorderColor = Color.LightGray;
            btnClose.Click += (s, e) => this.Close();

            this.Controls.Add(btnClose);
        }



        protected override void Dispose(bool disposing)
        {
            // components is only created in InitializeComponent, so the null check keeps Dispose
            // working when it stays unset.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "Form2";
        }

        private System.ComponentModel.IContainer components;
    }
}
