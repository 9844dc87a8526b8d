/*
 * Opens the Tuning tab with Alt+N sent through xdotool and checks its radio, hardware-test,
 * new-device and protection commands against devices 77700001 and 77700002. Expected values are
 * the answers these two addresses give. ShowTuning also asserts that the shortcut really selected
 * the tab. The address test writes the old address back at the end.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // Настройка (Alt+N): радиоканал, аппаратные тесты, новый Гермес, защита
    public class TuningTests
    {
        const string CmdOK = "Операция завершена успешно";
        const string Passed = "Тест прошел успешно";

        static void ShowTuning(Window ui)
        {
            ui.Keys("alt+n");
            // Comparing SelectedTab with the page fails the test when the key press never reached
            // the window.
            Assert.Equal(ui.Get<TabPage>("tabTuning"), ui.Get<TabControl>("tabControl1").SelectedTab);
        }

        [Fact]
        public void RadioParametersAreReadAndMeasurementAndFrequencyAcknowledged()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ShowTuning(ui);
                ui.Click("btnRFRead");
                Assert.Equal(CmdOK, ui.Status);
                // The expected text is the float quotient formatted in the ru-RU culture that
                // Window sets for the thread, so it uses a comma as decimal separator.
                Assert.Equal(((float)1093493 / 2.5206146f).ToString(), ui.Get<TextBox>("RfFreqBox").Text);
                // 0x10AF75 is 1093493, the same raw value divided above: 1048576 + 40960 + 3840 +
                // 112 + 5.
                Assert.Equal(new[] { "10AF75", "0", "192", "-2" },
                    new[] { "RfBox", "ChannalBox", "PATBox", "ThresBox" }.Select(b => ui.Get<TextBox>(b).Text));
                Assert.Equal(new[] { 0, 1, 3, 0 },
                    new[] { "RxAttenBox", "DVGABox", "TAmpBox", "LNABox" }.Select(b => ui.Get<ComboBox>(b).SelectedIndex));

                ui.Click("btnMeter");
                Assert.Equal(Passed, ui.Status);
                // The comma is the ru-RU decimal separator.
                ui.Get<TextBox>("TuneBox").Text = "433,82";
                ui.Click("btnSetFreq");
                Assert.Equal(CmdOK, ui.Status);
            }
        }

        [Fact]
        public void HardwareTestsShowTheDevicesAnswer()
        {
            string[] tests = { "btnMem", "btnGsm", "btnEth", "btnCan", "btn232", "btn485" };
            using (var ui = new Window())
            {
                ui.Connect("77700001");                     // PM: интерфейсы есть
                ShowTuning(ui);
                // Assert.All clicks every button in turn and reports each one whose status is not
                // the pass text.
                Assert.All(tests, b => { ui.Click(b); Assert.Equal(Passed, ui.Status); });
                // On the second address only the memory test is expected to pass, and GSM must
                // report failure.
                ui.Connect("77700002");                     // IC: без интерфейсов
                ui.Tab("tabTuning");
                ui.Click("btnMem");
                Assert.Equal(Passed, ui.Status);
                ui.Click("btnGsm");
                Assert.Equal("Тест не прошел", ui.Status);
            }
        }

        [Fact]
        public void NewHermesTakesTheNewAddressAndAnswersThere()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ShowTuning(ui);
                // btnNew fills the three boxes from the connected device. The edition 4101 must
                // show up on the main tab as 41.01 after reading.
                ui.Click("btnNew");
                Assert.Equal(new[] { "77700001", "4101", "77700001" },
                    new[] { "IdBox", "tbEdition", "ConfBox" }.Select(b => ui.Get<TextBox>(b).Text));
                ui.Get<TextBox>("IdBox").Text = "77700009";
                ui.Click("btnSetID");
                Assert.Equal("77700009", ui.Get<TextBox>("ConfBox").Text);
                // The status label text has two spaces before the address.
                Assert.Equal("Гермес  Адрес: 77700009", ui.Get<ToolStripStatusLabel>("TslGarvevia").Text);
                ui.Tab("tabMain");
                ui.Click("btnMainRead");
                Assert.Equal("41.01", ui.Get<TextBox>("EditBox").Text);

                ui.Tab("tabTuning");                        // вернуть прежний адрес и исполнение
                ui.Get<TextBox>("IdBox").Text = "77700001";
                ui.Get<TextBox>("tbEdition").Text = "4105";
                ui.Click("btnSetID");
                Assert.Equal("77700001", ui.Get<TextBox>("ConfBox").Text);
            }
        }

        [Fact]
        public void ProtectionIsSetAndItsResetIsRefusedWithoutThePassword()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
                ShowTuning(ui);
                GroupBox protect = ui.Get<GroupBox>("GroupProtect");
                // Ctrl+Shift+F1 reveals GroupProtect. After three wrong passwords the group hides
                // and stays hidden even when the keys are pressed again.
                ui.Keys("ctrl+shift+F1");
                Assert.True(protect.Visible);
                ui.Click("btnSetProtect");
                Assert.Equal(CmdOK, ui.Status);

                for (int i = 0; i < 3; i++)
                {
                    // Each click needs its own queued answer, because every entry serves one
                    // window: 12345 is typed as the password and OK is pressed.
                    ui.Answer(f => { f.Controls["txtPass"].Text = "12345"; Window.Press(f, DialogResult.OK); });
                    ui.Click("btnResetProtect");
                }
                Assert.False(protect.Visible);
                // passcount is a private ushort field, read through Get, that counts the three
                // refused attempts.
                Assert.Equal(3, ui.Get<ushort>("passcount"));
                ui.Keys("ctrl+shift+F1");
                Assert.False(protect.Visible);
            }
        }
    }
}
