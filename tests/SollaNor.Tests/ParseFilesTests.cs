/*
 * Builds binary .dat and .rss files by hand, opens each one with its parse button on the radio tab
 * and checks the text in RfView. A .dat record holds a ushort length, an eight-byte header, the
 * data records and a closing zero ushort that the length does not count. The header carries
 * manufacturer, ID, version and type. An .rss record carries the same header followed by the date,
 * the time and a signed level.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SollaNor.Tests
{
    // Эфир: разбор выгруженных файлов данных (.dat) и RSSI (.rss)
    public class ParseFilesTests
    {
        [Fact]
        public void DataAndRssiFilesAreWrittenOutInTheView()
        {
            string dir = Window.TempDir();
            string dat = Path.Combine(dir, "G77700001.dat");
            using (var w = new BinaryWriter(File.Create(dat)))
            {
                // 50 counts 8 header bytes plus 42 bytes of data records: 6 + 6 + 3 + 6 + 8 + 7 +
                // 6.
                w.Write((ushort)50);                                            // длина записи
                w.Write((ushort)0x0443); w.Write(0x12345678u); w.Write((byte)1); w.Write((byte)7);  // ABC, ID, версия, вода
                w.Write(new byte[] { 0x04, 0x6D, 0x1E, 0x2A, 0x0F, 0x3C });     // 15.12.2024 10:30, тип F
                w.Write(new byte[] { 0x04, 0x13, 0x39, 0x30, 0x00, 0x00 });     // 12345 л
                w.Write(new byte[] { 0x01, 0x13, 0x2A });                       // 42 л, 8 бит
                w.Write(new byte[] { 0x0C, 0x13, 0x78, 0x56, 0x34, 0x12 });     // 12345678 л, BCD
                w.Write(new byte[] { 0x06, 0x13, 0x40, 0x42, 0x0F, 0, 0, 0 });  // 1000000 л, 48 бит
                w.Write(new byte[] { 0x84, 0x40, 0x13, 0x57, 0x04, 0, 0 });     // 1111 л, тариф 1
                w.Write(new byte[] { 0x05, 0x13 }); w.Write(12.5f);             // 12,5 л, float
                w.Write((ushort)0);
            }
            string rss = Path.Combine(dir, "G77700001.rss");
            using (var w = new BinaryWriter(File.Create(rss)))
            {
                // 16 counts 8 header bytes, 2 for the year, 5 for month, day, hour, minute and
                // second, and 1 for the level.
                w.Write(16u); w.Write((ushort)0x0443); w.Write(0x87654321u); w.Write((byte)2); w.Write((byte)22);
                w.Write((ushort)2024); w.Write(new byte[] { 12, 15, 10, 30, 5 }); w.Write((sbyte)-70);
            }

            using (var ui = new Window())
            {
                ui.Tab("tabRadio");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), dat);
                ui.Click("btnParseData");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), rss);
                ui.Click("btnParseRSSI");

                string view = ui.Form.RfView.Text;
                Assert.Contains("Тип: 07 (Вода (счетчик)), Производитель: ABC,  Версия: = 01, ID: 12345678", view);
                Assert.Contains("Date and Time: 15.12.2024  10:30:00", view);
                // Volumes written in litres are shown in cubic metres with three decimals, so
                // 12345 becomes 12.345. The float 12.5 is shown as 0.0125.
                Assert.Contains("Объем воды: 12.345 м.куб", view);
                Assert.Contains("Объем воды: 0.042 м.куб", view);
                Assert.Contains("Объем воды: 12345.678 м.куб", view);
                Assert.Contains("Объем воды: 1000.000 м.куб", view);
                Assert.Contains("Объем воды( 1 ): 1.111 м.куб", view);
                Assert.Contains("Объем воды: 0.0125 м.куб", view);
                Assert.Contains("15.12.2024  10:30:05", view);
                // The header is printed the same way as in the .dat file: type and version as two
                // hex digits, ID as eight.
                Assert.Contains("Тип: 16 (Холодная вода (счетчик)), Производитель: ABC,  Версия: = 02, ID: 87654321", view);
                Assert.Contains("Уровень: -70", view);
            }
        }

        // запись журнала одного водомера с данными data
        static void Record(BinaryWriter w, params byte[] data)
        {
            // The length counts the 8 header bytes plus the data, not the closing zero written
            // after it.
            w.Write((ushort)(8 + data.Length));
            w.Write((ushort)0x0443); w.Write(0x12345678u); w.Write((byte)1); w.Write((byte)7);
            w.Write(data);
            w.Write((ushort)0);
        }

        [Fact]
        public void UnusualRecordsKeepTheirTextAndBadDatesAreReported()
        {
            string dat = Path.Combine(Window.TempDir(), "G77700001.dat");
            using (var w = new BinaryWriter(File.Create(dat)))
            {
                Record(w, 0x04, 0x13, 0x39, 0x30, 0, 0, 0x08, 0x13);            // без данных после записи с данными
                Record(w, 0x01, 0xFD, 0x0E, 0x07);                              // номер сборки, не BCD
                Record(w, 0x02, 0x6E, 0x07, 0x00);                              // VIF 0x6E
                Record(w, 0x06, 0x13, 0, 0, 0, 0, 1, 0);                        // 48 бит больше 32
                Record(w, 0x04, 0x6D, 0x1E, 0x0A, 0x00, 0x01);                  // день 0
            }
            using (var ui = new Window())
            {
                ui.Tab("tabRadio");
                ui.Choose(ui.Get<OpenFileDialog>("openFileDialog1"), dat);
                ui.Click("btnParseData");

                string view = ui.Form.RfView.Text;
                // A DIB and VIF with no value after them, at the end of a record, must not be
                // printed.
                Assert.DoesNotContain("DIB: 0x08", view);
                // Records that do not become a volume are printed raw as DIB, VIB and VAL, and the
                // second one is also given as a plain value.
                Assert.Contains("DIB: 0x01  VIB: 0xFD0E  VAL: 7", view);
                Assert.Contains("VIB: 0x6E  VAL: 0007\r\n   Value: 7", view);
                Assert.Contains("VAL: 0x000100000000", view);
                // An impossible date is reported with its day and month, and today's date must not
                // be printed in its place.
                Assert.Contains("Ошибка параметра времени\r\nДень: 0, Месяц: 1", view);
                Assert.DoesNotContain(System.String.Format("Date and Time: {0:dd/MM/yyy}", System.DateTime.Now), view);
            }
        }
    }
}
