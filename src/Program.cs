using System;
using System.IO;
using System.Windows.Forms;

namespace MonitorTemperatur
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            // Multiple-instance lock: held for the whole run, released when the process ends.
            using (FileStream blokada = ZablokujInstancje(Form1.FolderUstawien))
            {
                if (blokada == null)
                {
                    MessageBox.Show("Monitor Temperatur jest już uruchomiony.\nMonitor Temperatur is already running.",
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
        }

        /// <summary>
        /// Locks the first byte of a file in the given folder. Returns null when another process
        /// holds that lock. A named Mutex is not shared between processes under Mono; this lock is.
        /// </summary>
        internal static FileStream ZablokujInstancje(string folder)
        {
            Directory.CreateDirectory(folder);
            FileStream plik = new FileStream(Path.Combine(folder, "instance.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try { plik.Lock(0, 1); return plik; }
            catch (IOException) { plik.Dispose(); return null; }
        }
    }
}
