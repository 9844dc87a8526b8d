/*
 * Drives the Technology tab through Window against devices with eight-digit addresses, reached
 * over the port named in GARVEVIA_PORT. Each test connects, works through buttons and queued
 * dialog answers, and then asserts on the status line, captured message boxes, downloaded files or
 * files written under StubDir. Download is the shared journal helper: it sets the target folder,
 * switches tab and clicks download, and returns the path where the file is expected. Several tests
 * finish by writing back a setting they changed, so the device ends in a known mode or size.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // Технология и Настройка: режим, размер данных, журнал, запрос и сброс, прошивка, радио, тесты, адрес, защита
    public class TechnoTests
    {
        const string CmdOK = "Операция завершена успешно";

        /// <summary>
        /// The returned path is only built from dir and name; whether the file exists is left to
        /// the caller's assertions.
        /// </summary>
        static string Download(Window ui, string dir, string name)
        {
            ui.Get<TextBox>("PathBox").Text = dir;
            ui.Tab("tabTechno");
            ui.Click("btnDownLoad");
            return Path.Combine(dir, name);
        }

        [Fact]
        public void OperatingModeIsWrittenAndReadBack()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabTechno");
                ui.Get<RadioButton>("rbtListen").Checked = true;
                ui.Click("btnWriteMode");
                // Selecting the other radio button before reading proves that the checked state
                // came back from the device and did not simply stay in the UI.
                ui.Get<RadioButton>("rbtReceive").Checked = true;
                ui.Click("btnReadMode");
                Assert.True(ui.Get<RadioButton>("rbtListen").Checked);
                // The second round reverses the check and leaves the device in receive mode.
                ui.Get<RadioButton>("rbtReceive").Checked = true;
                ui.Click("btnWriteMode");
                ui.Click("btnReadMode");
                Assert.True(ui.Get<RadioButton>("rbtReceive").Checked);
            }
        }

        [Fact]
        public void DataSizeIsWrittenAndReadBackAndUnder40IsRefused()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700002");
                ui.Tab("tabTechno");
                TextBox size = ui.Get<TextBox>("RfLenBox");
                size.Text = "100";
                ui.Click("btnWriteDeviceLen");
                // Both 39 and the empty text are refused. Messages must equal exactly these two
                // refusals, so writing 100 is expected to show no box at all.
                size.Text = "39";
                ui.Click("btnWriteDeviceLen");
                size.Text = "";
                ui.Click("btnWriteDeviceLen");
                string refused = "Ошибка размера: Размер данных не может быть меньше 40 байт";
                Assert.Equal(new[] { refused, refused }, ui.Messages);
                // Reading back 100 shows that neither refused write reached the device.
                ui.Click("btnReadDeviceLen");
                Assert.Equal("100", size.Text);
                // Leaves the device with a data size of 64 after the test.
                size.Text = "64";
                ui.Click("btnWriteDeviceLen");
            }
        }

        [Fact]
        public void JournalIsDownloadedAbortedAndItsFilesParsed()
        {
            string dir = Window.TempDir();
            using (var ui = new Window())
            {
                ui.Connect("77700002");
                string dat = Download(ui, dir, "G77700002.dat");
                Assert.Equal("Выгрузка закончена", ui.Status);
                // This device is expected to hold three journal records of 24 bytes each, so a
                // full download is 3 × 24 = 72 bytes.
                Assert.Equal(3 * 24, new FileInfo(dat).Length);

                ui.Tab("tabRadio");
                // Choose only queues the file name for the next dialog that opens, so it has to
                // come before the click that shows the dialog.
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), dat);
                ui.Click("btnParseData");
                string view = ui.Form.RfView.Text;
                // The first record is expected to carry today's date at midnight in exactly this
                // format string, with two spaces between date and time.
                Assert.Contains(String.Format("Date and Time: {0:dd/MM/yyy  HH:mm:ss}", DateTime.Today), view);
                Assert.Contains("Объем воды: 12.345 м.куб", view);
                Assert.Contains("Электроэнергия: 987.654 кВт.час", view);
                Assert.Contains("Тепловая энергия: 4321 кВт.час", view);

                ToolStripStatusLabel status = ui.Get<ToolStripStatusLabel>("TslResult");
                // With three records, aborting when the second one is requested leaves two
                // complete records, 2 × 24 = 48 bytes.
                EventHandler abort = (s, e) => { if (status.Text == "00000000") ui.Click("btnAbortDownLoad"); };
                status.TextChanged += abort;                            // Прервать, когда запрошена вторая запись
                // A second download into the same folder is expected under the suffixed name _0.
                string part = Download(ui, dir, "G77700002_0.dat");
                // The handler is detached at once so that the later RSSI download is not aborted
                // too.
                status.TextChanged -= abort;
                Assert.Equal("Выгрузка прервана", ui.Status);
                Assert.Equal(2 * 24, new FileInfo(part).Length);

                // In listen mode the same button yields an .rss file of 20-byte entries, three
                // here. Receive mode is written back before any assertion, so a failed check does
                // not leave the device listening.
                ui.Get<RadioButton>("rbtListen").Checked = true;
                ui.Click("btnWriteMode");
                string rss = Download(ui, dir, "G77700002.rss");
                ui.Get<RadioButton>("rbtReceive").Checked = true;
                ui.Click("btnWriteMode");
                Assert.Equal(3 * 20, new FileInfo(rss).Length);
                ui.Tab("tabRadio");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), rss);
                ui.Click("btnParseRSSI");
                // RfView separates the ID and level lines with CRLF, so the expected text includes
                // it.
                Assert.Contains("ID: 12345678\r\nУровень: -50", ui.Form.RfView.Text);
                Assert.Contains("ID: 31415926\r\nУровень: -56", ui.Form.RfView.Text);
            }
        }

        [Fact]
        public void JournalIsClearedOnlyOnYes()
        {
            string dir = Window.TempDir();
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabTechno");
                // Press queues the answer for the confirmation box that the clear button shows.
                // With No the journal still downloads at its full 72 bytes; with Yes it downloads
                // empty.
                ui.Press(DialogResult.No);
                ui.Click("btnClearJournal");
                Assert.Equal(3 * 24, new FileInfo(Download(ui, dir, "G77700001.dat")).Length);
                ui.Press(DialogResult.Yes);
                ui.Click("btnClearJournal");
                Assert.Equal(0, new FileInfo(Download(ui, dir, "G77700001_0.dat")).Length);
            }
        }

        [Fact]
        public void RequestIsAcknowledgedAndResetRestartsTheDevice()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabTechno");
                ui.Click("btnRequest");
                Assert.Equal(CmdOK, ui.Status);
                ui.Click("btnReset");
                // Only the no-answer status is ruled out after the reset; the next request must be
                // acknowledged again.
                Assert.NotEqual("Операция не завершена - Гермес не отвечает", ui.Status);
                ui.Click("btnRequest");
                Assert.Equal(CmdOK, ui.Status);
            }
        }

        [Fact]
        public void FirmwareIsLoadedByteForByteAndTheLoadCancels()
        {
            string dir = Window.TempDir();
            string hex = Path.Combine(dir, "fw.hex");
            // Twelve Intel HEX lines of 16 data bytes at addresses 0, 16, … 176, each ending in
            // its index i (for i = 1: ":1000100000…0F01"), followed by a 133-character line.
            File.WriteAllText(hex, String.Concat(Enumerable.Range(0, 12).Select(i => String.Format(":10{0:X4}000102030405060708090A0B0C0D0E0F{1:X2}\r\n", i * 16, i)))
                + new string('A', 133) + "\r\n");                             // строка во все блоки команды
            string longHex = Path.Combine(dir, "long.hex");
            File.WriteAllText(longHex, new string('A', 134) + "\r\n");          // не помещается в команду
            string bin = Path.Combine(dir, "fw.bin");
            // 280 bytes in all, so the binary load must send two 135-byte parts before the short
            // one.
            byte[] data = new byte[2 * 135 + 10];                     // последняя часть - 10 байт
            // A fixed seed makes the same bytes on every run.
            new Random(7).NextBytes(data);
            File.WriteAllBytes(bin, data);
            using (var ui = new Window())
            {
                ui.Connect("77700002");                                 // IC: текстовая загрузка
                ui.Tab("tabTechno");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), hex);
                ui.Click("btnOldLoad");
                Assert.Contains("Программирование: Программирование эакончено", ui.Messages);
                // The text load is expected to arrive byte for byte, line breaks included, in
                // fw77700002.bin under StubDir.
                Assert.Equal(File.ReadAllBytes(hex), File.ReadAllBytes(Path.Combine(Window.StubDir, "fw77700002.bin")));

                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), hex);
                // This answer goes to the progress window that opens during the load; clicking its
                // btnBreak aborts the transfer.
                ui.Answer(f => ((Button)f.Controls["btnBreak"]).PerformClick());
                ui.Click("btnOldLoad");
                Assert.Contains("Программирование: Программирование прервано пользователем", ui.Messages);

                // The 134-character line is expected to end the load with the transfer error
                // message.
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), longHex);
                ui.Click("btnOldLoad");
                Assert.Contains("Программирование: Ошибка передачи программы", ui.Messages);

                // Connect repeats the whole open-and-read sequence, which switches to the other
                // address and its binary load button.
                ui.Connect("77700001");                                 // PM: двоичная загрузка
                ui.Tab("tabTechno");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), bin);
                ui.Click("btnLoadProg");
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(Window.StubDir, "fw77700001.bin")));
            }
        }

        [Fact]
        public void DownloadedFileIsSentToTheDataServer()
        {
            string file = Path.Combine(Window.TempDir(), "G77700001.dat");
            byte[] data = new byte[3000];
            new Random(5).NextBytes(data);
            File.WriteAllBytes(file, data);
            string received = Path.Combine(Window.StubDir, "server", "0.dat");
            using (var ui = new Window())
            {
                ui.Tab("tabTechno");
                // The first click has empty server fields and the second has no file chosen. Each
                // message is "caption: text", so cutting at the first colon compares only the two
                // captions, in order.
                ui.Click("btnSendToServer");
                ui.Get<TextBox>("DomainBox").Text = "127.0.0.1";        // сервер данных заглушки на этой машине
                ui.Get<TextBox>("PortBox").Text = Environment.GetEnvironmentVariable("GARVEVIA_SERVER_PORT");
                ui.Get<TextBox>("ScriptBox").Text = "/cgi-bin/hermes";
                ui.Click("btnSendToServer");
                Assert.Equal(new[] { "Не полные данные", "Файл не выбран" }, ui.Messages.Select(m => m.Substring(0, m.IndexOf(':'))));

                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), file);
                ui.Click("btnFileToSave");
                // With the port set to 1 the error box must contain the request line built from
                // DomainBox and ScriptBox, and the last message must report the failed exchange.
                ui.Get<TextBox>("PortBox").Text = "1";                      // сервер не отвечает
                ui.Click("btnSendToServer");
                Assert.Contains("Ошибка: POST http://127.0.0.1/cgi-bin/hermes HTTP/1.1", ui.Messages.Last(m => m.StartsWith("Ошибка:")));
                Assert.StartsWith("Ошибка обмена с сервером:", ui.Messages.Last());
                ui.Get<TextBox>("PortBox").Text = Environment.GetEnvironmentVariable("GARVEVIA_SERVER_PORT");
                ui.Click("btnSendToServer");
                // The upload is checked through 0.dat in the server folder under StubDir. WaitFor
                // polls until it holds all 3000 bytes, because the file may still be written after
                // the click returns.
                Assert.True(Window.WaitFor(() => File.Exists(received) && new FileInfo(received).Length == data.Length));
                Assert.Equal(data, File.ReadAllBytes(received));
            }
        }
    }
}
