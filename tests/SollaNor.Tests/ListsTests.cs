/*
 * Drives the window's device lists: the heard devices, the main list, the slaves on the server tab
 * and the interface devices. Each test connects to a concentrator, clears the list it checks, and
 * changes it through buttons, dialogs or .grm files. It then reads the list back from the device,
 * so the change is shown to have reached the concentrator and not only the screen. NotAnswering
 * runs a step while the address box holds a silent number, and the list must stay as it was.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // Списки устройств: слышимые приборы, основной список, сохранение списков, ведомые, интерфейсы
    public class ListsTests
    {
        /// <summary>
        /// Fills the add dialog: the lambda given to Answer casts the form to AddDeviceDlg, sets
        /// the type index, number, version and manufacturer, and presses OK, and the btnAddDevice
        /// click follows it. Type index 4 later shows as WM in the main list.
        /// </summary>
        static void AddDevice(Window ui, int type, string num, string vers, string man)
        {
            ui.Answer(f =>
            {
                AddDeviceDlg d = (AddDeviceDlg)f;
                d.cmbType.SelectedIndex = type;
                d.txbNum.Text = num;
                d.txbVers.Text = vers;
                d.txbMan.Text = man;
                Window.Press(f, DialogResult.OK);
            });
            ui.Click("btnAddDevice");
        }

        // действие, пока Гермес не отвечает (адрес, которого нет)
        static void NotAnswering(Window ui, System.Action action)
        {
            // The current address is kept so that the steps after the action talk to the answering
            // concentrator again.
            TextBox address = ui.Get<TextBox>("ConfBox");
            string was = address.Text;
            address.Text = "77700009";
            action();
            address.Text = was;
        }

        [Fact]
        public void HeardDevicesAreReadDeletedMovedToMainAndCleared()
        {
            using (var ui = new Window())
            {
                // The heard list read from 77700002 is expected to hold three devices in this
                // order, with column 1 the number and column 4 the level.
                ui.Connect("77700002");
                ui.Tab("tabList");
                // Clearing the main list first keeps rows left by earlier tests out of the checks
                // on DevView.
                ui.Click("btnClearMain");
                ListView temp = ui.Get<ListView>("TempView");
                ListView main = ui.Get<ListView>("DevView");
                ui.Click("btnTempRead");
                Assert.Equal(new[] { "22334455", "31415926", "12345678" }, Window.Column(temp, 1));
                Assert.Equal(new[] { "-53", "-56", "-50" }, Window.Column(temp, 4));

                // Two rows are selected so the check shows that neither of them leaves the heard
                // list, not only the first.
                NotAnswering(ui, () => { Window.Select(temp, "22334455", "12345678"); ui.Click("btnAddToMain"); });
                Assert.Equal(3, temp.Items.Count);                        // Гермес не ответил - строки остаются

                Window.Select(temp, "12345678");
                ui.Click("btnTempDelete");
                Assert.Equal(new[] { "22334455", "31415926" }, Window.Column(temp, 1));

                Window.Select(temp, "22334455");
                // A move that is answered takes the row out of TempView, and reading the main list
                // back shows the device got it.
                ui.Click("btnAddToMain");
                Assert.Equal(new[] { "31415926" }, Window.Column(temp, 1));
                ui.Click("btnReadDevice");
                Assert.Equal(new[] { "22334455" }, Window.Column(main, 2));

                // 31415926 is put in the main list by hand first, so the later move of the same
                // number is refused with a status. The read-back still lists it once.
                AddDevice(ui, 2, "31415926", "1", "BTR");                 // HM уже в основном списке
                Window.Select(temp, "31415926");
                ui.Click("btnAddToMain");
                Assert.Contains("Прибор с адресом \"31415926\" есть в списке", ui.Statuses);
                ui.Click("btnReadDevice");
                Assert.Equal(new[] { "22334455", "31415926" }, Window.Column(main, 2));

                // Clearing is checked twice: on screen right away, and again after a fresh read
                // from the device.
                ui.Click("btnTempClear");
                Assert.Empty(temp.Items);
                ui.Click("btnTempRead");
                Assert.Empty(temp.Items);
            }
        }

        [Fact]
        public void MainListFollowsAddFileDeleteClearAndSorts()
        {
            string dir = Window.TempDir();
            string grm = Path.Combine(dir, "list.grm");
            // By the assertions below, rows 2, 4, 5, 6 and 8 are rejected: a lone slash, the type
            // XX, an empty version, the two-letter manufacturer AB and the number 1a. Row 1 is a
            // comment and raises nothing.
            File.WriteAllLines(grm, new[] { "// список", "/", "EM;55667788;2;SET", "XX;1;1;ABC", "HM;1;;ABC", "WM;2;1;AB", "GM;99887766;1;GAZ", "WM;1a;1;ABC", "HM;44444444;1;BTR" });
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabList");
                ListView main = ui.Get<ListView>("DevView");
                ui.Click("btnClearMain");
                // Cancelling the add dialog must leave the main list empty.
                ui.Answer(f => Window.Press(f, DialogResult.Cancel));
                ui.Click("btnAddDevice");
                Assert.Empty(main.Items);
                AddDevice(ui, 4, "11223344", "1", "abc");

                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), grm);
                for (int i = 0; i < 4; i++) ui.Press(DialogResult.OK);     // строки 2, 4, 5, 6: пропустить
                ui.Press(DialogResult.Cancel);                              // строка 8: прервать
                // Reading stops at row 8, so the HM row 44444444 on row 9 is never added, and only
                // three numbers are expected.
                ui.Click("btnFromFile");
                foreach (int line in new[] { 2, 4, 5, 6, 8 })
                    Assert.Contains(ui.Messages, m => m.Contains("Ошибка в строке " + line));
                string[] added = { "11223344", "55667788", "99887766" };
                Assert.Equal(added, Window.Column(main, 2));
                ui.Click("btnReadDevice");
                Assert.Equal(added, Window.Column(main, 2));
                Assert.Equal(new[] { "WM", "EM", "GM" }, Window.Column(main, 1));
                // The manufacturer typed as abc is shown upper-cased as ABC.
                Assert.Equal("ABC", main.Items[0].SubItems[4].Text);

                // OnColumnClick is invoked directly with column 1: the first call sorts the types
                // ascending and the second reverses that order.
                Window.Invoke(main, "OnColumnClick", new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "EM", "GM", "WM" }, Window.Column(main, 1));
                Window.Invoke(main, "OnColumnClick", new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "WM", "GM", "EM" }, Window.Column(main, 1));

                // Deleting also needs a reply, so both rows stay while the concentrator is silent.
                NotAnswering(ui, () => { Window.Select(main, "11223344", "55667788"); ui.Click("btnMainDelete"); });
                Assert.Equal(3, main.Items.Count);
                Window.Select(main, "55667788");
                ui.Click("btnMainDelete");
                ui.Click("btnReadDevice");
                Assert.Equal(new[] { "11223344", "99887766" }, Window.Column(main, 2));

                ui.Click("btnClearMain");
                ui.Click("btnReadDevice");
                Assert.Empty(main.Items);
            }
        }

        [Fact]
        public void ListsAreSavedWithTheCommentsFirstAndTheMainListReadsBack()
        {
            string dir = Window.TempDir();
            using (var ui = new Window())
            {
                // These three saves fail for three reasons, in this order: nothing is connected,
                // the main list is empty, and no path is set. The assertion compares only the text
                // before each message's colon.
                ui.Tab("tabTechno");
                ui.Click("btnSaveList");
                ui.Connect("77700001");
                ui.Tab("tabList");
                ui.Click("btnClearMain");
                ui.Tab("tabTechno");
                ui.Click("btnSaveList");
                ui.Tab("tabList");
                AddDevice(ui, 4, "11223344", "1", "ABC");
                // The heard list is read here so that btnSaveTemp below has rows to write.
                ui.Click("btnTempRead");
                ui.Tab("tabTechno");
                ui.Click("btnSaveList");
                Assert.Equal(new[] { "Отсутствие подключения", "Список пуст", "Путь не указан" },
                    ui.Messages.Select(m => m.Substring(0, m.IndexOf(':'))));

                ui.Choose(ui.Get<FolderBrowserDialog>("folderBrowserDialog1"), dir);
                ui.Click("btnPath");
                Assert.Equal(dir, ui.Get<TextBox>("PathBox").Text);
                // Each comment line is saved with a // prefix, and one blank line follows before
                // the rows, in both files.
                ui.Get<TextBox>("CommentBox").Lines = new[] { "Дом 5", "подъезд 2" };
                ui.Click("btnSaveList");
                ui.Click("btnSaveTemp");
                // Files are named G or T plus the concentrator number. Heard rows add the level as
                // a fifth field, as in EM;22334455;2;SET;-53.
                Assert.Equal(new[] { "// Дом 5", "// подъезд 2", "", "WM;11223344;1;ABC" }, File.ReadAllLines(Path.Combine(dir, "G77700001.grm")));
                Assert.Equal(new[] { "// Дом 5", "// подъезд 2", "", "EM;22334455;2;SET;-53", "HM;31415926;1;BTR;-56", "WM;12345678;1;ABC;-50" },
                    File.ReadAllLines(Path.Combine(dir, "T77700001.grm")));

                ui.Tab("tabList");
                // The main list is emptied and loaded from its own saved file, which shows
                // btnFromFile reads the format the save writes.
                ui.Click("btnClearMain");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), Path.Combine(dir, "G77700001.grm"));
                ui.Click("btnFromFile");
                ui.Click("btnReadDevice");
                Assert.Equal(new[] { "11223344" }, Window.Column(ui.Get<ListView>("DevView"), 2));
            }
        }

        [Fact]
        public void SlavesAreAddedOverRfOrRs485ReadAndDeleted()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabServer");
                ListView slaves = ui.Get<ListView>("SlaveView");
                // The first slave goes out with chb485 unchecked and shows as RF; checking it
                // makes the second one RS485.
                ui.Get<TextBox>("SlaveBox").Text = "77700005";
                ui.Click("btnSlaveWrite");
                ui.Get<CheckBox>("chb485").Checked = true;
                ui.Get<TextBox>("SlaveBox").Text = "77700006";
                ui.Click("btnSlaveWrite");
                Assert.Equal(new[] { "77700005", "77700006" }, Window.Column(slaves, 0));
                Assert.Equal(new[] { "RF", "RS485" }, Window.Column(slaves, 1));

                Window.Select(slaves, "77700005");
                ui.Click("btnSlaveDelete");
                // Only the screen list is cleared, so the read that follows shows what the device
                // kept after the delete.
                slaves.Items.Clear();
                ui.Click("btnSlaweRead");
                Assert.Equal(new[] { "77700006" }, Window.Column(slaves, 0));
            }
        }

        [Fact]
        public void InterfaceDevicesFollowAddReadDeleteClearFileAndSave()
        {
            string dir = Window.TempDir();
            string file = Path.Combine(dir, "itf.grm");
            // The file is written in code page 1251 because the type names are Cyrillic. Row 2 is
            // a lone slash, row 3 repeats number 123, and row 4 has an empty version.
            File.WriteAllLines(file, new[] { "// интерфейсы", "/", "EM Меркурий 200;123;1;ABC;CAN;5;9600", "EM Меркурий 200;789;;ABC;CAN;6;9600", "PM СИПУ;456;2;SIP;RS485;7;19200" },
                System.Text.Encoding.GetEncoding(1251));
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabItf");
                ListView itf = ui.Get<ListView>("ItfView");
                ui.Click("btnItfListClear");
                ui.Get<ComboBox>("DevTypeBox").SelectedIndex = 1;
                ui.Get<TextBox>("DevSerialBox").Text = "123";
                ui.Get<TextBox>("ItfVersBox").Text = "1";
                ui.Get<TextBox>("ItfManBox").Text = "ABC";
                ui.Get<ComboBox>("DevItfBox").SelectedItem = "CAN";
                ui.Get<TextBox>("DevAddrBox").Text = "5";
                // The new row shows index 0 in its first column and the serial 123 as typed. It
                // also shows a rate of 9600, though no rate box is filled here.
                ui.Click("btnDevAdd");
                Assert.Equal(new[] { "0", "EM Меркурий 200", "123", "1", "ABC", "CAN", "5", "9600" },
                    itf.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

                // PathBox is set directly instead of going through the folder dialog.
                ui.Get<TextBox>("PathBox").Text = dir;
                ui.Tab("tabTechno");
                ui.Click("btnSaveItf");
                string saved = Path.Combine(dir, "I77700001.grm");
                Assert.Equal("EM Меркурий 200;123;1;ABC;CAN;5;9600", File.ReadAllLines(saved, System.Text.Encoding.GetEncoding(1251)).Last());

                ui.Tab("tabItf");
                ui.Click("btnItfListClear");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), saved);
                ui.Click("btnAddItfFromFile");
                Assert.Empty(ui.Messages);
                // A row loaded from a file comes back with its serial padded to eight digits, 123
                // becoming 00000123. Skip(1) leaves out the index column.
                Assert.Equal(new[] { "EM Меркурий 200", "00000123", "1", "ABC", "CAN", "5", "9600" },
                    itf.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text));

                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), file);
                ui.Click("btnAddItfFromFile");
                // Row 3 repeats 00000123 and is refused with a status, rows 2 and 4 are reported
                // as errors, and only 456 is added, on RS485.
                Assert.Contains(ui.Statuses, s => s.Contains("Прибор с номером \"00000123\" есть в списке"));
                Assert.Contains(ui.Messages, m => m.Contains("Ошибка в строке 2"));
                Assert.Contains(ui.Messages, m => m.Contains("Ошибка в строке 4"));
                Assert.Equal(new[] { "00000123", "00000456" }, Window.Column(itf, 2));
                Assert.Equal(new[] { "CAN", "RS485" }, Window.Column(itf, 5));

                // As with the other lists, nothing is deleted while the concentrator does not
                // answer.
                NotAnswering(ui, () => { Window.Select(itf, "00000123", "00000456"); ui.Click("btnItfListDelete"); });
                Assert.Equal(2, itf.Items.Count);
                Window.Select(itf, "00000123");
                ui.Click("btnItfListDelete");
                ui.Click("btnItfListRead");
                Assert.Equal(new[] { "00000456" }, Window.Column(itf, 2));

                ui.Click("btnItfListClear");
                ui.Click("btnItfListRead");
                Assert.Empty(itf.Items);
            }
        }
    }
}
