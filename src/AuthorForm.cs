/*
 * Shows a fixed-size contact dialog with a logo, centred text lines and clickable links. T picks
 * Polish or English for the translatable captions. Every control is placed by absolute
 * coordinates, and the label and link factories span the full 320-pixel width at a given vertical
 * offset, so a new line needs a free y value. Each link click goes through OtworzUrl, which hands
 * the target to the shell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace MonitorTemperatur
{
    public class AuthorForm : Form
    {
        /// <summary>
        /// Same rule as T below: only the exact string "PL" gives Polish, and anything else gives
        /// English.
        /// </summary>
        private string lang;

        public AuthorForm(string currentLang)
        {
            this.lang = currentLang;
            InicjalizujOkno();
        }

        private string T(string pl, string en)
        {
            return lang == "PL" ? pl : en;
        }

        private void InicjalizujOkno()
        {
            this.Text = T("Autor i Wsparcie", "Author & Support");
            this.ClientSize = new Size(320, 500);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.FromArgb(240, 240, 240);

            PictureBox pb = new PictureBox { 
                Size = new Size(240, 240), 
                Location = new Point(40, 20), 
                SizeMode = PictureBoxSizeMode.Zoom,
                BackColor = Color.Transparent 
            };

            // If the embedded logo resource cannot be loaded, the picture box turns dark grey
            // instead of staying transparent and empty.
            try { 
                pb.Image = Properties.Resources.accesslogo; 
            } 
            catch { 
                pb.BackColor = Color.DarkGray; 
            }

            // The picture box ends at y 260, so the text lines start at 280 and go down in steps
            // of roughly 20–25 pixels, within the 500-pixel-high client area.
            Label lNazwa = StworzLabel("Example Service Co.", 10, FontStyle.Bold, 280);
            Label lOpis = StworzLabel(T("Pogotowie Komputerowe", "Computer Service"), 9, FontStyle.Regular, 305);
            Label lAdres = StworzLabel("00-000 Example City, ul. Przykładowa 1", 9, FontStyle.Regular, 325);
            
            LinkLabel lMail = StworzLink("help@service.example", 350);
            // Handing a mailto target to the shell opens the default mail client.
            lMail.LinkClicked += (s, e) => OtworzUrl("mailto:help@service.example");

            LinkLabel lWeb = StworzLink("http://service.example", 375);
            lWeb.LinkClicked += (s, e) => OtworzUrl("http://service.example");

            LinkLabel lMapa = StworzLink(T("(mapa)", "(map)"), 395);
            lMapa.LinkClicked += (s, e) => OtworzUrl("https://www.google.com/maps/search/?api=1&query=Example+Service+Co.+Example+City");

            // x = 120 centres the 80-pixel button in the 320-pixel width: (320 − 80) / 2 = 120.
            Button btnOk = new Button { Text = "OK", Size = new Size(80, 30), Location = new Point(120, 440), BackColor = Color.White, FlatStyle = FlatStyle.System };
            btnOk.Click += (s, e) => Close();

            this.Controls.Add(pb);
            this.Controls.Add(lNazwa);
            this.Controls.Add(lOpis);
            this.Controls.Add(lAdres);
            this.Controls.Add(lMail);
            this.Controls.Add(lWeb);
            this.Controls.Add(lMapa);
            this.Controls.Add(btnOk);
        }

        private void OtworzUrl(string url)
        {
            // UseShellExecute set to true lets the shell open a URL with its default handler. Any
            // failure is shown in a message box instead of crashing the dialog.
            try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
            catch (Exception ex) { MessageBox.Show("Error: " + ex.Message); }
        }

        /// <summary>
        /// Labels start at x 0 and span the whole client width with centred text, so each line is
        /// centred whatever its length.
        /// </summary>
        private Label StworzLabel(string text, float size, FontStyle style, int y)
        { return new Label { Text = text, Font = new Font("Segoe UI", size, style), TextAlign = ContentAlignment.MiddleCenter, Size = new Size(320, 20), Location = new Point(0, y), BackColor = Color.Transparent }; }

        private LinkLabel StworzLink(string text, int y)
        { return new LinkLabel { Text = text, Font = new Font("Segoe UI", 9), TextAlign = ContentAlignment.MiddleCenter, Size = new Size(320, 20), Location = new Point(0, y), LinkColor = Color.Blue, BackColor = Color.Transparent }; }
    }
}
