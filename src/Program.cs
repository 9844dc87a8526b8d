/*
 * Sets up the UI thread with visual styles and Russian culture, registers MessageBoxManager with
 * Russian Yes/No strings, and runs Garvevia until it closes. After that it unregisters
 * MessageBoxManager.
 */
using System;
using System.Windows.Forms;

namespace SollaNor
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, so it precedes the form construction
            // below.
            Application.SetCompatibleTextRenderingDefault(false);
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ru-RU");
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            MessageBoxManager.Register();
            MessageBoxManager.Yes = "Да";
            MessageBoxManager.No = "Нет";
            Application.Run(new Garvevia());
            MessageBoxManager.Unregister();
        }
    }
}
