/*
 * Exercises the main tab: opening and closing the COM port, reading a concentrator's main
 * parameters, the clock, the air log, the technology tab, the address box and the search for
 * concentrators. Each test builds its own Window. Open only opens the port, while Connect also
 * fills the main fields from the concentrator. Whether the interfaces tab is shown depends on the
 * device that answered.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // Главная: COM порт, основные параметры, часы, адрес
    public class MainTabTests
    {
        /// <summary>
        /// Status text expected when an operation gets no reply.
        /// </summary>
        const string WaitErr = "Операция не завершена - Гермес не отвечает";

        [Fact]
        public void PortIsListedOpensWithModemDefaultsAndCloses()
        {
            using (var ui = new Window())
            {
                // Once the port opens, the indicator turns green, the status names the port and
                // the open button turns into a close button.
                ui.Open();
                Assert.Equal(Color.ForestGreen, ui.Get<ToolStripStatusLabel>("strOpen").BackColor);
                Assert.Equal(Window.Port + " открыт", ui.Get<ToolStripStatusLabel>("Tsl1").Text);
                Assert.True(ui.Get<bool>("bCmdOK"));            // модем ответил OK на RM+LEN, RM+BDR, RM+CH
                Assert.Equal("Закрыть", ui.Get<Button>("btnOpen").Text);

                // A second click on the same button closes the port and turns the indicator red
                // again.
                ui.Click("btnOpen");
                Assert.Equal(Color.Red, ui.Get<ToolStripStatusLabel>("strOpen").BackColor);
                Assert.Equal("Откройте COM-порт", ui.Get<ToolStripStatusLabel>("Tsl1").Text);

                // With no port left in the list, opening fails with a message and the indicator
                // stays red.
                ui.Get<ComboBox>("SerialBox").Items.Clear();               // ни одного доступного порта
                ui.Click("btnOpen");
                Assert.Contains(ui.Messages, m => m.StartsWith("COM порт недоступен"));
                Assert.Equal(Color.Red, ui.Get<ToolStripStatusLabel>("strOpen").BackColor);
            }
        }

        [Fact]
        public void MainInfoOfPmDeviceShowsInterfacesTab()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                // These values come from the main parameters read on connect; the software version
                // is shown as 0x followed by four hex digits.
                Assert.Equal("41.05", ui.Get<TextBox>("EditBox").Text);
                Assert.Equal("15.03.2024", ui.Get<TextBox>("VersBox").Text);
                Assert.Equal("1234", ui.Get<TextBox>("HourBox").Text);
                Assert.Equal("0x0105", ui.Get<TextBox>("SoftBox").Text);
                Assert.StartsWith("Гермес  Зав. № 77700001", ui.Get<ToolStripStatusLabel>("TslGarvevia").Text);
                Assert.Contains(ui.Get<TabPage>("tabItf"), System.Linq.Enumerable.Cast<TabPage>(ui.Get<TabControl>("tabControl1").TabPages));
                Assert.True(ui.Get<CheckBox>("ChkBoxCan").Checked && ui.Get<CheckBox>("ChkBoxEth").Checked);
                Assert.True(ui.Get<RadioButton>("rbtReceive").Checked);      // режим работы прочитан
            }
        }

        [Fact]
        public void MainInfoOfIcDeviceHidesInterfacesTabAndAWrongAddressIsNotAnswered()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700002");
                Assert.Equal("37.00", ui.Get<TextBox>("EditBox").Text);
                Assert.DoesNotContain(ui.Get<TabPage>("tabItf"), System.Linq.Enumerable.Cast<TabPage>(ui.Get<TabControl>("tabControl1").TabPages));

                // 77700099 gets no answer, so the read ends with the WaitErr status.
                ui.Type("77700099");
                ui.Click("btnMainRead");
                Assert.Equal(WaitErr, ui.Status);
            }
        }

        [Fact]
        public void ClockIsReadWrittenAndSynchronizedWithTheZone()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                DateTimePicker pick = ui.Get<DateTimePicker>("DatTimePick");
                ui.Click("btnReadRTC");
                // The device clock must be within five seconds of the PC clock, either way.
                Assert.InRange((pick.Value - DateTime.Now).TotalSeconds, -5, 5);

                DateTime set = new DateTime(2021, 2, 3, 4, 5, 6);
                pick.Value = set;
                ui.Click("btnWriteRTC");
                ui.Click("btnReadRTC");
                // The read-back may be up to five seconds later than the written time, but never
                // earlier.
                Assert.InRange((pick.Value - set).TotalSeconds, 0, 5);

                // With sync on, the picker value is not kept. For zone index 9 the read-back lands
                // near the PC time minus three hours, not near the 2021 date set above.
                ui.Get<CheckBox>("SynkCheck").Checked = true;
                ui.Get<ComboBox>("UTCBox").SelectedIndex = 9;              // (UTC+03:00) Москва
                ui.Click("btnWriteRTC");
                ui.Click("btnReadRTC");
                Assert.InRange((pick.Value - DateTime.Now.AddHours(-3)).TotalSeconds, -5, 5);
            }
        }

        [Fact]
        public void AirLogShowsFramesSentAndReceivedAndIsSaved()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                TextBox view = ui.Form.RfView;
                ui.Get<CheckBox>("chkLog").Checked = true;
                ui.Click("btnReadRTC");
                // The frames arrive after the click, so the log text is polled with WaitFor before
                // the second frame is checked.
                Assert.True(Window.WaitFor(() => view.Text.Contains("C = 00  SET  ID = 77700001  Вер. = 1  Тип = MUC")));
                Assert.Contains("C = 53  LAD  ID = 99A90302  Вер. = 0  Тип = MDM", view.Text);

                ui.Tab("tabRadio");
                CheckBox show = ui.Get<CheckBox>("chkVisibleBox");
                // Toggling the checkbox hides the log and changes its caption; toggling it back
                // shows the log again.
                show.Checked = !show.Checked;
                Assert.False(view.Visible);
                Assert.Equal("Показать", show.Text);
                show.Checked = !show.Checked;
                Assert.True(view.Visible);

                string dir = Window.TempDir();
                ui.Get<TextBox>("PathBox").Text = dir;
                // The save is started through OnMouseClick with a left-button event. G77700001.txt
                // in PathBox must then equal the log text.
                Window.Invoke(ui.Get<Button>("btnSaveView"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(view.Text, File.ReadAllText(Path.Combine(dir, "G77700001.txt")));

                ui.Click("btnClearView");
                Assert.Equal("", view.Text);
                ui.Get<CheckBox>("chkLog").Checked = false;
                ui.Click("btnReadRTC");
                // The condition never holds, so this only waits out the 500 limit before checking
                // that nothing was logged with chkLog off.
                Window.WaitFor(() => false, 500);
                Assert.Equal("", view.Text);
            }
        }

        [Fact]
        public void TechnologyTabShowsAndHides()
        {
            using (var ui = new Window())
            {
                TabControl.TabPageCollection pages = ui.Get<TabControl>("tabControl1").TabPages;
                TabPage techno = ui.Get<TabPage>("tabTechno");
                // A double click on the main tab removes the technology tab, and a click on TslTeh
                // adds it back.
                Window.Invoke(ui.Get<TabPage>("tabMain"), "OnDoubleClick", EventArgs.Empty);
                Assert.False(pages.Contains(techno));
                ui.Get<ToolStripStatusLabel>("TslTeh").PerformClick();
                Assert.True(pages.Contains(techno));
            }
        }

        [Fact]
        public void AddressTakesDigitsAndAnEmptyOneDisablesReading()
        {
            using (var ui = new Window())
            {
                ui.Open();
                TextBox box = ui.Get<TextBox>("ConfBox");
                // The letter in 77a7 is dropped, which leaves 777 and keeps reading enabled.
                ui.Type("77a7");
                Assert.Equal("777", box.Text);
                Assert.True(ui.Get<Button>("btnMainRead").Enabled);

                // Emptying the box sets an error on it and disables the read button.
                ui.Keys("BackSpace BackSpace BackSpace");
                Assert.Equal("", box.Text);
                Assert.Equal("Введите номер конфигурируемого Гермеса", ui.Get<ErrorProvider>("errorProvider").GetError(box));
                Assert.False(ui.Get<Button>("btnMainRead").Enabled);
            }
        }

        [Fact]
        public void SearchListsEveryConcentratorOnceAndADoubleClickReadsIt()
        {
            using (var ui = new Window())
            {
                ui.Open();
                ListView found = ui.Get<ListView>("GarveviaView");
                ui.Click("btnBroad");
                // Search answers come in over time, so the test waits for two rows and then checks
                // that each address appears exactly once.
                Window.WaitFor(() => found.Items.Count == 2);
                Assert.Equal(new[] { "77700001", "77700002" }, Window.Column(found, 0));

                Window.Select(found, "77700002");
                // Activating the row copies its address into ConfBox and reads that concentrator;
                // 37.00 is what 77700002 reports in the test above.
                Window.Invoke(found, "OnItemActivate", EventArgs.Empty);
                Assert.Equal("77700002", ui.Get<TextBox>("ConfBox").Text);
                Assert.Equal("37.00", ui.Get<TextBox>("EditBox").Text);
            }
        }
    }
}
