/*
 * Writes server settings to concentrator 77700001 and reads them back, with the screen values
 * changed or cleared first so each assertion shows the value came from the device. The settings
 * are the domain, port, script and PIN, the send time and frequency, and the data period with its
 * even-hour option. They also include the GSM or Ethernet channel, a forced transfer, and Ethernet
 * addresses in manual and automatic modes.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // Сервер: параметры GSM/IP, время передачи, период данных, принудительная передача, Ethernet
    public class ServerTests
    {
        /// <summary>
        /// Status text of a completed operation.
        /// </summary>
        const string CmdOK = "Операция завершена успешно";

        [Fact]
        public void DomainPortScriptAndPinAreWrittenAndReadBackAndTheDataSizeIsRestored()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabTechno");
                // The data size is read first so the test can show that writing GSM settings
                // leaves it unchanged.
                ui.Click("btnReadDeviceLen");
                string size = ui.Get<TextBox>("RfLenBox").Text;
                ui.Tab("tabServer");
                ui.Get<TextBox>("DomainBox").Text = "data.hermes-net.example.ru";    // несколько блоков
                ui.Get<TextBox>("PortBox").Text = "8080";
                ui.Get<TextBox>("ScriptBox").Text = "/g";                           // один блок
                ui.Get<TextBox>("PinBox").Text = "1234";
                ui.Click("btnGSMWrite");
                Assert.Contains(CmdOK, ui.Statuses);
                Assert.Equal(size, ui.Get<TextBox>("RfLenBox").Text);

                ui.Click("btnGSMRead");
                Assert.Equal(CmdOK, ui.Status);
                Assert.Equal(new[] { "data.hermes-net.example.ru", "8080", "/g", "1234" },
                    new[] { "DomainBox", "PortBox", "ScriptBox", "PinBox" }.Select(b => ui.Get<TextBox>(b).Text));

                // The box is emptied so the value checked below can only come from a fresh read.
                ui.Get<TextBox>("RfLenBox").Text = "";
                ui.Tab("tabTechno");
                ui.Click("btnReadDeviceLen");
                Assert.Equal(size, ui.Get<TextBox>("RfLenBox").Text);              // размер данных - как был
            }
        }

        [Fact]
        public void SendingTimePeriodAndForcedTransferAreWrittenAndReadBack()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabServer");
                TextBox offset = ui.Get<TextBox>("POSTBox");
                ComboBox freq = ui.Get<ComboBox>("FreqBox");
                offset.Text = "15";
                freq.SelectedIndex = 2;
                ui.Click("btnPostWrite");
                // The screen values are reset before reading, so the read must bring back 15 and
                // index 2.
                offset.Text = "0";
                freq.SelectedIndex = 0;
                ui.Click("btnPostRead");
                Assert.Equal("15", offset.Text);
                Assert.Equal(2, freq.SelectedIndex);
                // An empty offset must yield exactly one message, the one naming the offset error.
                offset.Text = "";
                ui.Click("btnPostWrite");
                Assert.Equal(new[] { "Ошибка смещения: Смещение в минутах должно быть числом" }, ui.Messages);

                ComboBox period = ui.Get<ComboBox>("PeriodBox");
                CheckBox even = ui.Get<CheckBox>("chbEvenHour");
                // The even-hour checkbox is visible for period index 3 and hidden at index 0, yet
                // its checked state still comes back from the device.
                period.SelectedIndex = 3;
                Assert.True(even.Visible);
                even.Checked = true;
                ui.Click("btnPeriodWrite");
                period.SelectedIndex = 0;
                Assert.False(even.Visible);
                even.Checked = false;
                ui.Click("btnPeriodRead");
                Assert.Equal(3, period.SelectedIndex);
                Assert.True(even.Checked);

                ui.Get<RadioButton>("rbtEth").Checked = true;
                ui.Click("btnWriteGSM");
                // radioButton1 is selected only to clear the channel choice on screen before each
                // read.
                ui.Get<RadioButton>("radioButton1").Checked = true;
                ui.Click("btnReadGSM");
                Assert.True(ui.Get<RadioButton>("rbtEth").Checked);
                ui.Get<RadioButton>("rbtGSM").Checked = true;
                ui.Click("btnWriteGSM");
                ui.Click("btnReadGSM");
                Assert.True(ui.Get<RadioButton>("rbtGSM").Checked);

                ui.Click("btnTransmit");
                Assert.Equal(CmdOK, ui.Status);
            }
        }

        [Fact]
        public void EthernetAddressesAreWrittenAndReadBackAutomaticModesSendZeros()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ui.Tab("tabServer");
                string[] boxes = { "IpAddressBox", "IpMaskBox", "IpGatewayBox", "ipTextBox1", "PreferredBox" };
                // Checking chbIPAdress enables the address box, and rbtHandIP then disables it
                // while enabling ipTextBox1 and chbDNS. rbtHandDNS in turn moves input from
                // ipTextBox1 to PreferredBox.
                ui.Get<CheckBox>("chbIPAdress").Checked = true;
                Assert.True(ui.Get<Control>("IpAddressBox").Enabled);
                ui.Get<RadioButton>("rbtHandIP").Checked = true;
                Assert.False(ui.Get<Control>("IpAddressBox").Enabled);
                Assert.True(ui.Get<Control>("ipTextBox1").Enabled && ui.Get<CheckBox>("chbDNS").Enabled);
                ui.Get<CheckBox>("chbDNS").Checked = true;
                ui.Get<RadioButton>("rbtHandDNS").Checked = true;
                Assert.False(ui.Get<Control>("ipTextBox1").Enabled);
                Assert.True(ui.Get<Control>("PreferredBox").Enabled);
                string[] set = { "192.168.1.20", "255.255.255.0", "192.168.1.1", "10.0.0.5", "8.8.8.8" };
                for (int i = 0; i < boxes.Length; i++) ui.Get<Control>(boxes[i]).Text = set[i];
                ui.Click("btnWriteEth");
                // All five boxes are emptied, so the read must fill each of them from the device.
                foreach (string b in boxes) ui.Get<Control>(b).Text = "";
                ui.Click("btnReadEth");
                Assert.Equal(set, boxes.Select(b => ui.Get<Control>(b).Text));

                // 300 is above 255 for one octet, so the write is refused with a message and the
                // device keeps 192.168.1.20.
                ui.Get<Control>("IpAddressBox").Text = "300.1.1.1";                 // неверный адрес не отправляется
                ui.Click("btnWriteEth");
                Assert.Contains(ui.Messages, m => m.StartsWith("Ошибка адреса"));
                ui.Click("btnReadEth");
                Assert.Equal("192.168.1.20", ui.Get<Control>("IpAddressBox").Text);

                // In the automatic modes all five boxes read back as bare dots. Both automatic
                // choices come back selected, and chbDNS comes back checked though it was
                // unchecked before the read.
                ui.Get<RadioButton>("rbtIPAuto").Checked = true;
                ui.Get<RadioButton>("rbtAutoDNS").Checked = true;
                ui.Click("btnWriteEth");
                ui.Get<CheckBox>("chbDNS").Checked = false;
                ui.Click("btnReadEth");
                Assert.Equal(new[] { "...", "...", "...", "...", "..." }, boxes.Select(b => ui.Get<Control>(b).Text));
                Assert.True(ui.Get<RadioButton>("rbtIPAuto").Checked && ui.Get<RadioButton>("rbtAutoDNS").Checked && ui.Get<CheckBox>("chbDNS").Checked);
            }
        }
    }
}
