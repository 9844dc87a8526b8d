/*
 * Starts the built program as a separate mono process and uses xdotool to check that its titled
 * window appears on the X display and stays alive. It then reads the tab captions from an
 * in-process form. A second test checks that a compiled help file sits next to the executable.
 * Both tests locate the program through Exe.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // запуск программы и справка F1 рядом с ней
    public class StartTests
    {
        /// <summary>
        /// LocalPath turns the file URI from CodeBase into a plain path that Path.GetDirectoryName
        /// can use.
        /// </summary>
        static readonly string Exe = new System.Uri(typeof(Garvevia).Assembly.CodeBase).LocalPath;    // не теневая копия

        [Fact]
        public void ProgramOpensItsWindowWithItsTabs()
        {
            Process app = Process.Start(new ProcessStartInfo("mono", "SollaNor.exe")
                { WorkingDirectory = Path.GetDirectoryName(Exe), UseShellExecute = false });
            try
            {
                Assert.True(Window.WaitFor(Found, 20000));                 // окно открылось
                // A condition that is never true makes this a one-second pause that still pumps
                // messages, so HasExited catches a crash right after the window shows.
                Window.WaitFor(() => false, 1000);
                Assert.False(app.HasExited);                                // и работает
            }
            finally { app.Kill(); }

            using (var ui = new Window())
                Assert.Equal(new[] { "Главная", "Списки устройств", "Сервер", "Эфир", "Технология" },
                    ui.Get<TabControl>("tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text));
        }

        static bool Found()     // окно с заголовком программы среди окон X
        {
            Process p = Process.Start(new ProcessStartInfo("xdotool", "search --name . getwindowname %@")
                { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
            return p.StandardOutput.ReadToEnd().Contains("Конфигуратор сети сбора");
        }

        [Fact]
        public void HelpFileStandsBesideTheProgram()
        {
            string chm = Path.Combine(Path.GetDirectoryName(Exe), "SollaNor.chm");
            Assert.True(File.Exists(chm));
            // Compiled HTML Help files begin with the ASCII signature ITSF, so an empty or foreign
            // file under this name fails here.
            Assert.Equal("ITSF", Encoding.ASCII.GetString(File.ReadAllBytes(chm), 0, 4));
        }
    }
}
