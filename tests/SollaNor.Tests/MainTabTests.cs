using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // Главная: COM порт, основные параметры, часы, адрес
    public class MainTabTests
    {
        const string WaitErr = "Операция не завершена - Гермес не отвечает";

        [Fact]
        public void PortIsListedOpensWithModemDefaultsAndCloses()
        {
            using (var ui = new Window())
            {
                ui.Open();
                Assert.Equal(Color.ForestGreen, ui.Get<ToolStripStatusLabel>("strOpen").BackColor);
                Assert.Equal(Window.Port + " открыт", ui.Get<ToolStripStatusLabel>("Tsl1").Text);
                Assert.True(ui.Get<bool>("bCmdOK"));            // модем ответил OK на RM+LEN, RM+BDR, RM+CH
                Assert.Equal("Закрыть", ui.Get<Button>("btnOpen").Text);

                ui.Click("btnOpen");
                Assert.Equal(Color.Red, ui.Get<ToolStripStatusLabel>("strOpen").BackColor);
                Assert.Equal("Откройте COM-порт", ui.Get<ToolStripStatusLabel>("Tsl1").Text);
            }
        }

        [Fact]
        public void MainInfoOfPmDeviceShowsInterfacesTab()
        {
            using (var ui = new Window())
            {
                ui.Connect("77700001");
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
    }
}
