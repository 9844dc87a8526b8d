/*
 * Handles the form's buttons and input controls for configuring a device over the serial port.
 * Most click handlers clear the TslResult status text and then call a matching read, write or test
 * routine, and some first return early unless CheckComOpen succeeds. Devices reach the main list
 * from the add-device dialog or from a semicolon-separated text file: CheckLine validates each
 * line into the shared split field, and the import then reads split and retries AddToMainList.
 * Recorded RSSI files are read in 20-byte records, unpacked with Deserialize and appended as text
 * to RfView. Helpers at the end pack and unpack three-letter manufacturer codes, BCD numbers, IPv4
 * addresses and a 16-bit CRC. SendCommand sends a CRC-stamped command and blocks until WaitNKE is
 * signalled or two seconds pass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;


namespace SollaNor
{
    public partial class Garvevia : Form
    {

        private void btnGSMRead_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;
            // Clearing the status and every GSM field first means a failed read leaves them blank
            // instead of showing values from an earlier read.
            TslResult.Text = "";
            TslResult.Invalidate();
            DomainBox.Text = "";
            PortBox.Text = "";
            ScriptBox.Text = "";
            PinBox.Text = "";
            GSMRead();
        }

        private void btnGSMWrite_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;
            TslResult.Text = "";
            TslResult.Invalidate();
            // The transmission data size is widened to 130 around the GSM write and restored
            // afterwards. The current value is taken from Flags right after ReadRfLenght, so no
            // other device call may come between these two lines.
            ReadRfLenght();                            // прочитать размер данных при трансляции
            if (!bParseTrue) return;
            uint uCnt = Flags;                                       // Запомнить значение
            RfLenBox.Text = "130";                                   // установить в максимально возможный размер данных
            WriteRfLenght();
            // If the widened size cannot be written, the textbox gets the old value back and
            // GSMWrite is skipped. Once the widening succeeded, the old size is written back
            // whatever GSMWrite does.
            if (!bParseTrue)
            {
                RfLenBox.Text = uCnt.ToString();
                return;
            }
            GSMWrite();
            RfLenBox.Text = uCnt.ToString();
            WriteRfLenght();                                         // вернуть предыдущее значение
        }

        private void btnPostRead_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;
            TslResult.Text = "";
            TslResult.Invalidate();
            PostRead();
        }

        private void btnPostWrite_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;
            TslResult.Text = "";
            TslResult.Invalidate();
            PostWrite();
        }

        private void btnTempRead_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;
            TslResult.Text = "";
            TslResult.Invalidate();
            ReadTempList();
        }

        private void btnTempDelete_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;
            TslResult.Text = "";
            TslResult.Invalidate();
            // The temporary list is read again right after the delete so the view shows what the
            // device now holds.
            DeleteFromTempList();
            ReadTempList();
        }

        private void btnTempClear_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            // Unlike the other handlers, the status is cleared even when the port is closed.
            if (!CheckComOpen()) return;
            ClearTempList();
        }

        private void btnReadDevice_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            ReadMainList();
        }

        private void btnMainDelete_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            DeleteFromMainList();
        }

        private void btnAddToMain_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            // The list is cleared first so devices selected on an earlier click are not moved
            // twice. Each selected row's Tag must hold a TempDev; its Device is collected.
            MoveToMainList.Clear();
            foreach (int ind in TempView.SelectedIndices)
            {
                TempDev dev = (TempDev)TempView.Items[ind].Tag;
                MoveToMainList.Add(dev.Device);
            }
            // The move runs before the delete, so the selected devices are copied into the main
            // list before they leave the temporary list.
            MoveToMain();
            DeleteFromTempList();
        }

        private void btnClearMain_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            ClearMainList();
        }

        private void btnRFRead_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            ReadRfConfig();
        }

        private void btnRFWrite_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            WriteRfConfig();
        }

        private void btnTransmit_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            Transmit();
        }

        private void btnRequest_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            RequestCmd();
        }

        private void btnSetID_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            SetID();
        }

        /// <summary>
        /// Shows the line number, the error text and an OK/Cancel choice. OK means skip this line
        /// and go on loading; Cancel means stop the whole load.
        /// </summary>
        DialogResult LineErrorMsg(int i, string msg)
        {
            string sMsg;
            sMsg = "\r\nНажмите 'OK' для игнорирования ошибочной строки и продолжения загрузки\r\nили 'Отмена' для прерывания загрузки";

            DialogResult result = MessageBox.Show("Ошибка в строке " + String.Format("{0}\r\n", i) + msg + sMsg,
                "Ошибка",
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning);
            return result;
        }

        /// <summary>
        /// Splits a file line on ';' into the shared split field, which btnFromFile_Click reads
        /// right after this call. It returns Cancel at once if the user aborts, Ignore if any check
        /// failed but the user chose to go on, and OK if every check passed. Example: "EM;
        /// 12345678; 1; abc" passes all four checks and leaves split[3] as "ABC".
        /// </summary>
        DialogResult CheckLine(int linecount, string line)
        {
            DialogResult result = DialogResult.OK;
            split = line.Split(new char[] { ';' });
            int ind_max = split.Length;
            // With fewer than four fields no further check can index split, so the line is
            // rejected before any per-field test.
            if (ind_max < 4)
            {
                result = LineErrorMsg(linecount, line + "\r\nНедостаточно параметров");
                if (result == DialogResult.Cancel) return result;
                return DialogResult.Ignore;
            }
            // Fields past the fourth are trimmed but never checked or used.
            for (int i = 0; i < ind_max; i++) split[i] = split[i].Trim();
            byte bType = ConvertStringToType(split[0]);
            if ((bType != Dev_Electro) &&
                (bType != Dev_Gas) &&
                (bType != Dev_Teplo) &&
                (bType != Dev_GorVoda) &&
                (bType != Dev_Voda) &&
                (bType != Dev_HolVoda) &&
                (bType != Dev_Impulse_Counter)
                )
            {
                result = LineErrorMsg(linecount, line + "\r\nПараметр 'Тип' [ " + split[0] + " ]\r\nДолжен содержать:"
                    + "\r\nEM - Электричество"
                    + "\r\nGM - Газ"
                    + "\r\nHM - Тепло"
                    + "\r\nWWM - Горячая вода"
                    + "\r\nWM - Вода"
                    + "\r\nCWM - Холодная вода");
                if (result == DialogResult.Cancel) return result;
                result = DialogResult.Ignore;
            }
            // The number pattern uses '*', so an empty number passes here, and TextToBCD then
            // turns it into 0.
            bool bMatch = Regex.IsMatch(split[1], @"^[0-9]*$");
            if (!bMatch)
            {
                result = LineErrorMsg(linecount, line + "\r\nПараметр 'Номер' [ " + split[1] + " ]\r\nДолжен содержать только цифры");
                if (result == DialogResult.Cancel) return result;
                result = DialogResult.Ignore;
            }
            // The version, unlike the number, needs at least one digit.
            bMatch = Regex.IsMatch(split[2], @"^[0-9]+$");
            if (!bMatch)
            {
                result = LineErrorMsg(linecount, line + "\r\nПараметр 'Версия' [ " + split[2] + " ]\r\nДолжен содержать только цифры");
                if (result == DialogResult.Cancel) return result;
                result = DialogResult.Ignore;
            }
            // The manufacturer is uppercased in the shared array itself, so StringToMan later gets
            // capital letters whose offsets from 0x40 fit in five bits.
            split[3] = split[3].ToUpper();
            bMatch = Regex.IsMatch(split[3], @"^[a-zA-Z]{3,}$");
            if (!bMatch)
            {
               result = LineErrorMsg(linecount, line + "\r\nПараметр 'Производитель' [ " + split[3] + " ]\r\nДолжен содержать только латинские буквы");
                if (result == DialogResult.Cancel) return result;
                result = DialogResult.Ignore;
            }
            return result;
        }

        private void btnFromFile_Click(object sender, EventArgs e)
        {
            // Each non-empty line that does not start with "//" must read
            // Type;Number;Version;Manufacturer, for example "WM;00012345;2;ABC".
            openFileDialog1.Filter = "Фйлы Гермеса (*.grm)|*.grm|All files (*.*)|*.*";
            DialogResult result = openFileDialog1.ShowDialog();
            if (result != DialogResult.OK) return;
            string fileName = openFileDialog1.FileName;
            // читаем файл 
            FileInfo file = new FileInfo(fileName);
            StreamReader Reader = file.OpenText();
            string line;
            UInt16 man;
            byte bType;
            byte bVers;
            byte repeat;
            int repeatCnt;
            UInt32 id;

            // linecount counts every line, including blank and comment lines, so error messages
            // point to the real line in the file.
            int linecount = 0;
            // The using block closes the reader on every exit, including the early return on
            // Cancel.
            using (Reader)                      // файл закрывается при любом выходе из цикла
            while ((line = Reader.ReadLine()) != null)
            {
                linecount++;
                if (line.Length == 0) continue;
                if (line.StartsWith("//")) continue;
                result = CheckLine(linecount, line);
                if (result == DialogResult.Cancel) return;
                if (result == DialogResult.Ignore) continue;
                bType = ConvertStringToType(split[0]);
                id = TextToBCD(split[1]);
                // The version passes through Int16 and then keeps only its low byte, so "300" is
                // stored as 44.
                bVers = (byte)Convert.ToInt16(split[2]);
                man = StringToMan(split[3]);
                DevDefin dev;
                dev.Man = man;
                dev.Id = id;
                dev.Version = bVers;
                dev.Type = bType;
                repeat = 0;
                repeatCnt = 0;
                bool bAdded;
                // Up to five attempts are made with repeat left at 0: repeatCnt reaches 5 after
                // the fifth failure and the loop ends with bAdded false.
                while (!(bAdded = AddToMainList(dev, repeat))) // добавить в основной список [ AddToMainList() ]
                {
                    ++repeatCnt;
                    if (repeatCnt >= 5) break;
                }
                // A row is shown only if the add succeeded and the top two bits of Flags are
                // clear. The low 16 bits of Flags become the row's Index.
                if(bAdded && ((Flags & 0xC0000000) == 0))
                {
                   TempDev info = new TempDev();
                   info.Device = dev;
                   info.Index = (UInt16)Flags;
                   AddToDevView(info);               // добавить в список устройств
                   DevView.Refresh();
                }
            }
            Reader.Close();
        }

        private void btnPeriodWrite_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            WritePeriod();
        }

        private void btnPeriodRead_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            ReadPeriod();
        }

        private void btnReadGSM_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            ReadGSM();
        }

        private void btnWriteGSM_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            WriteGSM();
        }

        private void btnReadDeviceLen_Click(object sender, EventArgs e)
        {
            ReadRfLenght();
        }

        private void btnWriteDeviceLen_Click(object sender, EventArgs e)
        {
            UInt16 len;
            // Sizes that do not parse as UInt16, or are below 40, are refused before anything is
            // sent; the write itself reads RfLenBox again.
            if(!UInt16.TryParse(RfLenBox.Text, out len) || len<40)
            {
                MessageBox.Show("Размер данных не может быть меньше 40 байт", "Ошибка размера",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            } 
            WriteRfLenght();
        }

        private void btnReadMode_Click(object sender, EventArgs e)
        {
            ReadMode();
        }

        private void btnWriteMode_Click(object sender, EventArgs e)
        {
            WriteMode();
        }

        private void DevView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Columns past index 2 ignore clicks. The comparer gets the column, the order in force
            // before this click, and true only for column 1.
            if (e.Column > 2) return;          // Разрешаем сортировку только для [ Тип, Номер, Версия ]
            SortOrder oldOrder = DevView.Sorting;
            DevView.ListViewItemSorter = new ListViewItemComparer(e.Column, oldOrder, (e.Column==1)?true:false);
            // The order flips on each click: Ascending becomes Descending, and Descending or None
            // becomes Ascending.
            DevView.Sorting = (oldOrder == SortOrder.Ascending) ?  SortOrder.Descending : SortOrder.Ascending;
            DevView.Sort();
        }

        private void TempView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Only columns 0, 1 and 4 sort; the comparer's flag is true only for column 0.
            if ((e.Column != 0) && (e.Column != 1) && (e.Column != 4)) return;
            SortOrder oldOrder = TempView.Sorting;
            TempView.ListViewItemSorter = new ListViewItemComparer(e.Column, oldOrder, (e.Column == 0) ? true : false);
            TempView.Sorting = (oldOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            TempView.Sort();
        }

        /// <summary>
        /// btnMainRead is enabled only when ConfBox holds non-blank text and the port is open. The
        /// method never reads sender or e, so ConfBox_KeyUp can call it with nulls to update the
        /// button on every keystroke.
        /// </summary>
        private void ConfBox_Validating(object sender, CancelEventArgs e)
        {
            if (ConfBox.Text.Trim().Length == 0)
            {
                errorProvider.SetError(ConfBox, "Введите номер конфигурируемого Гермеса");
                btnMainRead.Enabled = false;
                 return;
            }
            errorProvider.SetError(ConfBox, "");
            if(portopen) btnMainRead.Enabled = true;
        }

        private void ConfBox_KeyUp(object sender, KeyEventArgs e)
        {
            ConfBox_Validating(null, null);
        }

        private void ThresBox_Validating(object sender, CancelEventArgs e)
        {
            int thres;
            // Text that does not parse, or lies outside -8 to +7, only shows an error mark;
            // e.Cancel is never set, so focus can still leave the box.
            if (!Int32.TryParse(ThresBox.Text, out thres) || (thres < -8) || (thres > 7))
            {
                errorProvider.SetError(ThresBox, "Число длжно быть в пределах -8 ... +7");
                return;
            }
            errorProvider.SetError(ThresBox, "");
        }

        private void maskedTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void toolStripSplitButton1_Click(object sender, EventArgs e)
        {

        }

        private void btnBroad_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            GarveviaView.Items.Clear();
            GarveviaView.Refresh();
            // SendBroad runs on the UI thread, so the wait cursor stays until it returns.
            Cursor.Current = Cursors.WaitCursor;
            SendBroad();
            Cursor.Current = Cursors.Default;
        }

        private void GarveviaView_ItemActivate(object sender, EventArgs e)
        {
            // The first selected row's text becomes the configured number, and then the main read
            // runs as if its button had been clicked.
            ListView.SelectedIndexCollection ssc = GarveviaView.SelectedIndices;
            ConfBox.Text = GarveviaView.Items[ssc[0]].Text;
            EnableButtons();
            btnMainRead_Click(sender,e);
        }

        private void rbtIPAuto_CheckedChanged(object sender, EventArgs e)
        {   // Определяется только автоматической выдачей адреса
            // groupBox19 is enabled only when automatic addressing and chbIPAdress are both
            // checked; chbIPAdress itself can be used only under automatic addressing.
            groupBox19.Enabled = rbtIPAuto.Checked && chbIPAdress.Checked;
            chbIPAdress.Enabled = rbtIPAuto.Checked;
        }

        void IpEnable(bool en)
        {
            IpAddressBox.Enabled = en;
            IpMaskBox.Enabled = en;
            IpGatewayBox.Enabled = en;
            lblIpAddress.Enabled = en;
            lblIpMask.Enabled = en;
            lblIpGateway.Enabled = en;
        }

        private void rbtAutoDNS_CheckedChanged(object sender, EventArgs e)
        {
            rbtHandDNS.Enabled = rbtAutoDNS.Checked;
        }

        private void rbtHandIP_CheckedChanged(object sender, EventArgs e)
        {   // Определяется только ручным вводом адреса
            // DNS choices exist only for manual addressing. ipTextBox1 and groupBox28 are
            // exclusive: chbDNS decides which one is enabled.
            chbDNS.Enabled = rbtHandIP.Checked;
            ipTextBox1.Enabled = rbtHandIP.Checked && !chbDNS.Checked;
            groupBox28.Enabled = rbtHandIP.Checked && chbDNS.Checked;
        }

        private void chbIPAdress_CheckedChanged(object sender, EventArgs e)
        {
            IpEnable(chbIPAdress.Checked);
            groupBox19.Enabled = chbIPAdress.Checked;
        }

        private void chbDNS_CheckedChanged(object sender, EventArgs e)
        {
            ipTextBox1.Enabled = !chbDNS.Checked;
            groupBox28.Enabled = chbDNS.Checked;
        }

        private void rbtHandDNS_CheckedChanged(object sender, EventArgs e)
        {
            PreferredBox.Enabled = rbtHandDNS.Checked;
        }

        private void btnReadEth_Click(object sender, EventArgs e)
        {
            ReadEth();
        }

        private void btnWriteEth_Click(object sender, EventArgs e)
        {
            WriteEth();
        }

        /// <summary>
        /// Returns false, with res left at 0, on unparsable text after showing the error, or
        /// silently on addresses that are not 4 bytes, such as IPv6. Otherwise res holds the
        /// address with its first octet in the top byte.
        /// </summary>
        private bool ConvertIpAddress(string addr, out UInt32 res)
        {
            res = 0;
            IPAddress ip;
            try {
                ip = IPAddress.Parse(addr);
            } catch (ArgumentNullException ex) {
                MessageBox.Show(ex.Message + ": " + addr, "Ошибка адреса", 
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
                return false;
            } catch (FormatException ex) {
                MessageBox.Show(ex.Message + ": " + addr, "Ошибка адреса", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message + ": " + addr, "Ошибка адреса", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            byte[] b = ip.GetAddressBytes();
            if (b.Length != 4) return false;
            res = (UInt32)(IPAddress.NetworkToHostOrder(BitConverter.ToUInt32(b, 0))>>32);
            return true;
        }

        public static string LongToIP(long longIP)
        {
            string ip = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                int num = (int)(longIP / Math.Pow(256, (3 - i)));
                longIP = longIP - (long)(num * Math.Pow(256, (3 - i)));
                if (i == 0)
                    ip = num.ToString();
                else
                    ip = ip + "." + num.ToString();
            }
            return ip;
        }

        private void btnAddDevice_Click(object sender, EventArgs e)
        {
            AddDeviceDlg addDev = new AddDeviceDlg();

            DialogResult res = addDev.ShowDialog();
            if (res == DialogResult.Cancel) return;

            UInt16 man;
            UInt32 id;
            byte type;
            byte bVers;
            byte repeat;
            string[] s;
            int i = addDev.cmbType.SelectedIndex;
            // The type code is the combo item's text up to its first space.
            s = addDev.cmbType.Items[i].ToString().Split(new char[] { ' ' });
            s[0] = s[0].Trim();
            type = ConvertStringToType(s[0]);

            id = TextToBCD(addDev.txbNum.Text);
            bVers = (byte)Convert.ToInt16(addDev.txbVers.Text);
            man = StringToMan(addDev.txbMan.Text.ToUpper());
            DevDefin dev;
            dev.Man = man;
            dev.Id = id;
            dev.Version = bVers;
            dev.Type = type;
            repeat = 0;
            // One attempt only, unlike the file import's five; Flags is checked and used the same
            // way as there.
            if(AddToMainList(dev, repeat)&& ((Flags & 0xC0000000) == 0))
            {
                TempDev info = new TempDev();
                info.Device = dev;
                info.Index = (UInt16)Flags;
                AddToDevView(info);
                DevView.Refresh();
            }
        }

        private void btnMeter_Click(object sender, EventArgs e)
        {
            TslResult.Text = String.Empty ;
            // The status strip is repainted at once so the cleared text shows before Test runs.
            // Each test button passes its own second argument, 300000 for GSM and 500 to 2000 for
            // the others.
            statusStrip1.Refresh();
            Test(UdCmd.UD_MEAS, 500);
        }

        private void btnSetFreq_Click(object sender, EventArgs e)
        {
            // The entry is scaled and truncated, then mirrored about 1093493, which gives
            // 2*1093493 - fr. Example: if the scaled value truncates to 1093500, fv is 7 and
            // 1093486 is sent. Text that does not parse throws here, before the port check.
            float ff = Convert.ToSingle(TuneBox.Text);
            float temp = ff * 2.5206146f;
            int fr = (int)temp;
            int fv = fr - 1093493;
            fr = 1093493 - fv;
            if (!CheckComOpen()) return;
           SetFrCoeff(fr);
        }

        private void btnMem_Click(object sender, EventArgs e)
        {
            TslResult.Text = String.Empty;
            statusStrip1.Refresh();
            Test(UdCmd.UD_TMEM, 1000);
        }

        private void btnGsm_Click(object sender, EventArgs e)
        {
            TslResult.Text = String.Empty;
            statusStrip1.Refresh();
            Test(UdCmd.UD_TGSM, 300000);
        }

        private void btnEth_Click(object sender, EventArgs e)
        {
            TslResult.Text = String.Empty;
            statusStrip1.Refresh();
            Test(UdCmd.UD_TETH, 2000);
        }

        private void btnCan_Click(object sender, EventArgs e)
        {
            TslResult.Text = String.Empty;
            statusStrip1.Refresh();
            Test(UdCmd.UD_TCAN, 1000);
        }

        private void btn232_Click(object sender, EventArgs e)
        {
            TslResult.Text = String.Empty;
            statusStrip1.Refresh();
            Test(UdCmd.UD_T232, 1000);
        }

        private void btn485_Click(object sender, EventArgs e)
        {
            TslResult.Text = String.Empty;
            statusStrip1.Refresh();
            Test(UdCmd.UD_T485, 1000);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            IdBox.Text = "77700001";
            tbEdition.Text = "4101";
            ConfBox.Text = "77700001";
        }

        private void btnSetProtect_Click(object sender, EventArgs e)
        {
            SetProtect(true);
        }

        private void btnResetProtect_Click(object sender, EventArgs e)
        {
            // The password dialog is placed at the form's location offset by GroupProtect's
            // position, so it opens over the protection group.
            pass pwd = new pass();         
            pwd.StartPosition = FormStartPosition.Manual;
            pwd.Owner = this;
            Point loc = this.Location;
            loc.X = loc.X + GroupProtect.Location.X;
            loc.Y = loc.Y + GroupProtect.Location.Y;
            pwd.Location = loc; 
            pwd.ShowDialog();
            if (!pwd.passOK)
            {
                // passcount is never reset here, so the third wrong password in total, not in a
                // row, hides the protection group for the rest of the session.
                passcount++;
                if (passcount >= 3) GroupProtect.Visible = false;
            }
            else SetProtect(false);
        }

        private void rbtExRf_CheckedChanged(object sender, EventArgs e)
        {
            bExRf = rbtExRf.Checked;
        }

        private void chkLog_CheckedChanged(object sender, EventArgs e)
        {
            // Checking opens path\Radio.log for appending and lets other readers open it.
            // Unchecking closes the stream and sets logstream to null.
            if (chkLog.Checked) logstream = File.Open(path + "\\Radio.log", FileMode.Append, FileAccess.Write, FileShare.Read);
            else
            {
                logstream.Close();
                logstream.Dispose();
                logstream = null;
            }
        }


        private void btnScanPort_Click(object sender, EventArgs e)
        {
            // An open port is closed, and the indicator, status text and Open button are set to
            // the closed state before the port list is rebuilt.
            if (ComPort.IsOpen)
            {
                ComPort.Close();
                portopen = false;
                strOpen.BackColor = System.Drawing.Color.Red;
                Tsl1.Text = "Откройте COM-порт";
                btnOpen.Text = "Открыть";
                btnOpen.ForeColor = Color.Black;
            }
            SerialBox.Items.Clear();
            LoadSerialCombo();
        }

        private void PeriodBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The even-hour option is shown only for the third period choice and later ones.
            chbEvenHour.Visible = (PeriodBox.SelectedIndex > 1);
        }

        private void chkVisibleBox_CheckedChanged(object sender, EventArgs e)
        {
            // Visibility is toggled whatever the checkbox state; the caption names the action that
            // the next click will perform.
            RfView.Visible = RfView.Visible?false:true;
            chkVisibleBox.Text = RfView.Visible ? "Скрыть" : "Показать";
        }

        private void btnParseData_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "Все файлы (*.*)|*.*";
            DialogResult Result = openFileDialog1.ShowDialog();
            if (Result != DialogResult.OK) return;
            newFileName = openFileDialog1.FileName;
            ParseData();
        }

        private void btnParseRSSI_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "Все файлы (*.*)|*.*";
            DialogResult Result = openFileDialog1.ShowDialog();
            if (Result != DialogResult.OK) return;
            newFileName = openFileDialog1.FileName;
            ParseRSSI();
        }

        private void ParseRSSI()
        {
            // The file is read as fixed 20-byte records into the shared _message buffer, which
            // ParseRssiRecord then decodes. A trailing piece shorter than 20 bytes ends the loop
            // and is not shown.
            FileStream fs = new FileStream(newFileName, FileMode.Open);
            long msgcount = fs.Length/20L;
            int k;
            while (true)
            {
                k = fs.Read(_message, 0, 20);
                if (k != 20) break;
                ParseRssiRecord();
                // DoEvents lets the form repaint while a large file is parsed on the UI thread.
                Application.DoEvents();
            }
            fs.Close();
        }


        private void ParseRssiRecord()
        {
            DateTime dt = DateTime.Now;
            Record rec = Deserialize<Record>(_message);       // прочитать запись RSSI из файла
            if (rec.GermID == UInt32.MaxValue) return;     // Так раньше обозначался пустой конец файла, теперь записи имеют фиксированный размер.
            // Out-of-range time fields are replaced with defaults so the DateTime can usually be
            // built. Values the clamps let through, such as hour 24 or 31 February, make the
            // constructor throw, and that record is dropped without output.
            if (rec.trs.year > 2050) rec.trs.year = 1970;
            if (rec.trs.month > 12) rec.trs.month = 1;
            if (rec.trs.day > 31) rec.trs.day = 1;
            if (rec.trs.hour > 24) rec.trs.hour = 0;
            if (rec.trs.min > 59) rec.trs.min = 0;
            if (rec.trs.sec > 59) rec.trs.sec = 0;
            try{
                dt = new DateTime((int)rec.trs.year, (int)rec.trs.month, (int)rec.trs.day, (int)rec.trs.hour, (int)rec.trs.min, (int)rec.trs.sec);
            }catch(Exception){return;}             
            
            logStr = "";
            logStr += String.Format("\r\n\r\n{0:dd/MM/yyy  HH:mm:ss}", dt);
            logStr += String.Format("\r\nТип: {0:X2} ({1}), Производитель: {2},  Версия: = {3:X2}, ID: {4:X8}",
                rec.Type, getDevTypeNameText(rec.Type), ManToString(rec.Man), rec.Vers, rec.DevID);
            logStr += String.Format("\r\nУровень: {0}\r\n", rec.trs.rssi.ToString());
            RfView.AppendText(logStr);
        }

        private void btnClearView_Click(object sender, EventArgs e)
        {
                RfView.Clear();
        }

        private void btnSaveView_MouseClick(object sender, MouseEventArgs e)
        {
            if (PathBox.Text.Length == 0)
            {
                MessageBox.Show("Укажите путь для записи файла", "Путь не указан",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The file is G<configured number>.txt in the chosen folder; an existing file is
            // deleted first, and if that fails nothing is written.
            string FileName = Path.Combine(PathBox.Text, String.Format("G{0}.txt", ConfBox.Text));
            string[] outNames = CommentBox.Lines;
            if (File.Exists(FileName))
            {
                try
                {
                    File.Delete(FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, String.Format("Ошибка удаления файла: {0}", FileName),
                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            using (StreamWriter wrt = new StreamWriter(FileName))
            {
                wrt.Write(RfView.Text);
            }
        }

        /// <summary>
        /// Copies the struct through a temporary unmanaged block of Marshal.SizeOf(T) bytes, so the
        /// result follows the struct's marshalling layout and not its managed layout.
        /// </summary>
        public byte[] Serialize<T>(T s) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] m_buffer = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(s, ptr, true);
            Marshal.Copy(ptr, m_buffer, 0, size);
            Marshal.FreeHGlobal(ptr);
            return m_buffer;
        }

        /// <summary>
        /// array must hold at least Marshal.SizeOf(T) bytes from index 0, or Marshal.Copy throws;
        /// any bytes past that size are ignored.
        /// </summary>
        public T Deserialize<T>(Byte[] array) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.Copy(array, 0, ptr, size);
            T obj = (T)Marshal.PtrToStructure(ptr, typeof(T));
            Marshal.FreeHGlobal(ptr);
            return obj;
        }

         /// <summary>
         /// Bitwise 16-bit CRC, most significant bit first: each byte is XORed into the high byte,
         /// then eight shift steps apply polynomial 0x3D65 whenever bit 15 was set. The start value
         /// is 0; the result is inverted and its two bytes swapped. With len 0 the result is
         /// 0xFFFF.
         /// </summary>
         public unsafe UInt16 WMB_CRC(byte* p, int len)
         {
             UInt16 d, i;
             int j;

             d = 0;

             for (j = 0; j < len; j++)
             {
                 d ^= (UInt16)(*p++ << 8);
                 for (i = 0; i < 8; i++)
                 {
                     if ((d & 0x8000) != 0)
                         d = (UInt16)((d << 1) ^ 0x3d65);
                     else
                         d <<= 1;
                 }
             }
             d ^= 0xffff;
             d = (UInt16)(((d & 0xff00) >> 8) + ((d & 0xFF) << 8));
             return d;
         }

         /// <summary>
         /// Packs three letters into five bits each, as letter minus 0x40, with the first letter in
         /// the highest bits. Example: "ABC" gives 1&lt;&lt;10 + 2&lt;&lt;5 + 3 = 0x0443. The
         /// string needs at least three characters; lowercase letters give offsets above 31 and
         /// spill into the neighbouring field.
         /// </summary>
         public UInt16 ManToInt(string man)
          {
              UInt16 wmanuf;
              wmanuf = (UInt16)((man[0] - 0x40) << 10);
              wmanuf += (UInt16)((man[1] - 0x40) << 5);
              wmanuf += (UInt16)(man[2] - 0x40);
              return wmanuf;
         }

         /// <summary>
         /// Takes the lowest eight decimal digits of val, one per nibble, with the least
         /// significant digit in the low nibble. Example: 1234 gives 0x00001234; digits above the
         /// eighth are dropped.
         /// </summary>
         public static uint IntToBCD(uint val)
          {
              uint cl;
              int nn = 0;
              uint kk = 1;
              uint bcd = 0;

              for (int jj = 0; jj < 8; jj++)
              {
                  cl = (val / kk) % 10;             // десятичная цифра
                  bcd |= cl << nn;
                  nn += 4; kk *= 10;
              }
              return bcd;
          }

         private uint TextToHex(string txt)
         {
             uint val = 0;
             val = (uint)Int32.Parse(txt, System.Globalization.NumberStyles.HexNumber);
             return val;
         }

         /// <summary>
         /// Packs the characters from the right, one nibble each, as character minus '0'. Example:
         /// "12345678" gives 0x12345678, and "" gives 0. Callers are expected to pass digits only;
         /// CheckLine enforces this for file imports.
         /// </summary>
         public uint TextToBCD(string txt)
         {
             uint val = 0;
             UInt32 cnv;
             int k = 0;
             int ii = txt.Length;

             for (int j = ii - 1; j >= 0; j--)
             {
                 char c = txt[j];
                 cnv = Convert.ToUInt32(c - 0x30);
                 val |= cnv << k * 4; k++;
             }
             return val;
         }

         public UInt16 StringToMan(string man)
         {
             UInt16 wmanuf;
             wmanuf = (UInt16)((man[0] - 0x40) << 10);
             wmanuf += (UInt16)((man[1] - 0x40) << 5);
             wmanuf += (UInt16)(man[2] - 0x40);
             return wmanuf;
         }

         /// <summary>
         /// Reverses StringToMan: bits 14-10, 9-5 and 4-0 each give a letter as value plus 0x40.
         /// The middle field is read in two masked parts that add up to bits 9-5. Example: 0x0443
         /// gives "ABC".
         /// </summary>
         public static string ManToString(UInt16 man)
         {
             char[] man3 = new char[3];

             man3[0] = (char)(((man & 0x7C00) >> 10) + 0x40);
             man3[1] = (char)(((man & 0x0300) >> 5) + ((man & 0x00E0) >> 5) + 0x40);
             man3[2] = (char)(((man & 0x001F)) + 0x40);
             return new String(man3);
         }

        public void AddTab(int tcnt)
        {
            for(int i=0;i<tcnt;i++)WriteLog("\t");
        }

        /// <summary>
        /// The four bytes are printed from the highest address down, so an ID stored low byte first
        /// reads in its natural order. Example: bytes 78 56 34 12 give "12345678".
        /// </summary>
        public unsafe string GetIDString(byte* p)
         {
            return String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", *(p+3), *(p+2), *(p+1), *(p));
         }

         /// <summary>
         /// Type codes not listed here get an empty unit string.
         /// </summary>
         public string GetDimString(byte type)
         {
             string s="";
             switch (type)
             {
                 case 3: s=" Вт.час"; break;
                 case 4: s="*10 Вт.час"; break;
                 case 13: s = "*100 кдж"; break;
                 case 18: s = "*0,1 литров"; break;
                 case 19: s = " литров"; break;
                 case 20: s = "*10 литров"; break;
                 case 110:s=" импульсов";break;
             }
             return s;
         }

         public unsafe string GetValueString(byte* p)
         {
             uint val;
             // Reads four bytes low byte first as an unsigned value. Example: 10 27 00 00 gives
             // "10000".
             val = (uint)(*(p) + (*(p + 1) << 8) + (*(p + 2) << 16) + (*(p + 3) << 24));
             return String.Format("{0}", val);
         }

        private unsafe void OutCmdMsg(CmdMsg msg)
        {
            byte* p = (byte*)(&msg);
            p += 12; 
            for (int i = 0; i < 16; i++)
            {}
        }

        private unsafe bool SendCommand(UdCmd command)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            CmdMsg msg = new CmdMsg();            // определим командное сообщение
            // The length field is set to the message size minus 7, and the CRC covers only the two
            // bytes of Cmd.
            msg.Head = SetCommonField(msg.Head, sizeof(CmdMsg) - 7);  // установим размер пакета
            msg.Cmd = (ushort)command;
            // The command is stored in sendCmd before anything is written.
            sendCmd = command;
            msg.CRC_B2 = WMB_CRC((byte*)&msg.Cmd, 2);                // вычислим и запишем CRC
            // WaitNKE is reset before the bytes go out, so a signal left from an earlier exchange
            // cannot satisfy this wait, while an answer that comes back fast is still caught.
            WaitNKE.Reset();
            byte[] cmdBuf = Serialize<CmdMsg>(msg);
            ComPort.DiscardOutBuffer();
            ComPort.Write(cmdBuf, 0, sizeof(CmdMsg));
            // RfBuf is pinned so the same message can be marshalled into it at a fixed address for
            // RfOut.
            fixed (byte* buf = RfBuf)
            {
                IntPtr RfPtr = (IntPtr)buf;
                Marshal.StructureToPtr(msg, RfPtr, true);
                RfOut();
            }
            // bWaitAnswer is true only during the wait. The method returns true if WaitNKE is
            // signalled within 2000 ms, and false on timeout.
            bWaitAnswer = true;
            bool result = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            return result;
        }

    }
}
