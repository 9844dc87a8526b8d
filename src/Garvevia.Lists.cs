/*
 * Talks to one device over ComPort with list-maintenance, settings and download commands. Most
 * methods build a fixed-layout command struct and checksum it with WMB_CRC. They write it to the
 * serial port, copy it into RfBuf for RfOut, and block on WaitNKE for up to 2000 ms. The answer is
 * then read through ParsePacket, whose results come back in shared fields such as Flags, bEOF,
 * TDevice and IDevice. The list readers page through entries by DevIndex until bEOF, and the
 * delete methods use ListView selection to decide which rows are removed locally. Download repeats
 * a request keyed by RecInfo until it returns to uint.MaxValue or bEndDownload is set.
 */
namespace SollaNor
{
    using iptb;
    using System;
    using System.Globalization;
    using System.IO.Ports;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Garvevia : Form
    {
        /// <summary>
        /// Rebuilds TemDevList and TempView by asking for one entry per request, at most 0x40 (64)
        /// entries. It stops early when an answer sets bEOF, or when a single entry runs out of
        /// retries.
        /// </summary>
        private unsafe void ReadTempList()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            CmdHead pHead = new CmdHead();
            this.TemDevList.Clear();
            this.TempView.Items.Clear();
            this.TempView.Refresh();
            this.bEOF = false;
            this.DevIndex = -1;
            // The loop bound caps the number of entries; the real end of the list is signalled by
            // bEOF.
            for (int i = 0; i < 0x40; i++)
            {
                int retry = 0;
                while (true)
                {
                    this.TslResult.Text = "";
                    // SetCommonField gets the packet length minus 7, so the head length counts
                    // only the bytes after those 7.
                    cmd.Head = this.SetCommonField(pHead, sizeof(CmdOne) - 7);
                    cmd.Cmd = (ushort) UdCmd.UD_RTLIST;
                    this.sendCmd = UdCmd.UD_RTLIST;
                    cmd.DIFS = DIF_VAR;
                    cmd.VIFS = 0x7c;
                    // DevIndex starts at -1, so the first request asks for entry 0. Nothing in
                    // this method changes DevIndex. Later requests move to the next entry only if
                    // DevIndex is updated while the answer is handled.
                    cmd.val = (ushort) (this.DevIndex + 1);
                    // The checksum covers 6 bytes starting at Cmd, so it must be computed after
                    // Cmd, DIFS, VIFS and val are set.
                    cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
                    // Resetting before the write means only a signal raised after this request can
                    // end the wait below.
                    this.WaitNKE.Reset();
                    byte[] array = this.Serialize<CmdOne>(cmd);
                    // Dropping unsent bytes keeps a leftover earlier command from going out ahead
                    // of this one.
                    this.ComPort.DiscardOutBuffer();
                    this.ComPort.Write(array, 0, sizeof(CmdOne));
                    // The same command is also marshalled into the pinned RfBuf and handed to
                    // RfOut, so both outputs carry identical bytes.
                    fixed (byte* pBuf = this.RfBuf)
                    {
                        IntPtr ptr = (IntPtr) pBuf;
                        Marshal.StructureToPtr(cmd, ptr, true);
                        this.RfOut();
                    }
                    // bWaitAnswer stays true only for the span of the 2000 ms wait, and is cleared
                    // whether or not WaitNKE was signalled.
                    this.bWaitAnswer = true;
                    bool flag = this.WaitNKE.WaitOne(2000);
                    this.bWaitAnswer = false;
                    if (flag)
                    {
                        // An entry is added only when parsing succeeds and the answer is not the
                        // end marker. The break then moves on to the next index with a fresh retry
                        // count.
                        if (this.ParsePacket() && !this.bEOF)
                        {
                            this.AddToTempList(this.TDevice);
                            this.TempView.Refresh();
                            break;
                        }
                        // bEOF ends the read normally, with no message, even if the packet was
                        // otherwise not accepted.
                        if (this.bEOF)
                        {
                            return;
                        }
                        // Bad answers and timeouts share one retry counter. For example, two
                        // rejected answers followed by one timeout reach 3 and end the read with
                        // WaitErr. Five rejected answers in a row end it silently.
                        retry++;
                        if (retry >= 5)
                        {
                            return;
                        }
                    }
                    else
                    {
                        retry++;
                        if (retry >= 3)
                        {
                            this.TslResult.Text = this.WaitErr;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends one delete request per selected TempView row, using the Index stored in the row's
        /// TempDev tag. Afterwards it removes from the view only the rows still selected, which are
        /// the ones the device accepted.
        /// </summary>
        private unsafe void DeleteFromTempList()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            TempDev tag;
            CmdHead pHead = new CmdHead();
            ListView.SelectedIndexCollection selectedIndices = this.TempView.SelectedIndices;
            // The loop walks the selected indices while their Selected state is being changed.
            // Rows are removed only after the loop, so the indices stay valid throughout.
            foreach (int selectedIndex in selectedIndices)
            {
                this.TslResult.Text = "";
                cmd.Head = this.SetCommonField(pHead, sizeof(CmdOne) - 7);
                cmd.Cmd = (ushort) UdCmd.UD_DTLIST;
                this.sendCmd = UdCmd.UD_DTLIST;
                cmd.DIFS = DIF_VAR;
                cmd.VIFS = 0x7c;
                // The Tag must be a TempDev; any other object makes this cast throw before
                // anything is sent.
                tag = (TempDev) this.TempView.Items[selectedIndex].Tag;
                cmd.val = tag.Index;
                cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
                this.WaitNKE.Reset();
                byte[] array = this.Serialize<CmdOne>(cmd);
                this.ComPort.DiscardOutBuffer();
                this.ComPort.Write(array, 0, sizeof(CmdOne));
                fixed (byte* pBuf = this.RfBuf)
                {
                    IntPtr ptr = (IntPtr) pBuf;
                    Marshal.StructureToPtr(cmd, ptr, true);
                    this.RfOut();
                }
                this.bWaitAnswer = true;
                bool flag = this.WaitNKE.WaitOne(2000);
                this.bWaitAnswer = false;
                if (flag)
                {
                    // Deselecting a rejected row keeps it out of the removal pass at the end.
                    if (!this.ParsePacket()) this.TempView.Items[selectedIndex].Selected = false;   // не удаленный остается
                }
                else
                {
                    for (int i = selectedIndex; i < this.TempView.Items.Count; i++) this.TempView.Items[i].Selected = false;   // не отправленные остаются
                    this.TslResult.Text = this.WaitErr;
                    break;
                }
            }
            // At this point the only rows still selected are those whose delete was answered and
            // parsed successfully.
            foreach (ListViewItem item in this.TempView.SelectedItems)
            {
                this.TempView.Items.Remove(item);
            }
        }

        /// <summary>
        /// A false result from SendCommand is reported as WaitErr. The local list and view are
        /// emptied only when the answer parses and Flags is 0.
        /// </summary>
        private void ClearTempList()
        {
            if (this.SendCommand(UdCmd.UD_CTLIST))
            {
                // A non-zero Flags leaves TemDevList and TempView untouched, even though the
                // answer was parsed.
                if (this.ParsePacket() && (this.Flags == 0))
                {
                    this.TemDevList.Clear();
                    this.TempView.Items.Clear();
                    this.TempView.Refresh();
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Reads up to 0x80 (128) main-list entries into DevView, one request per entry, in the
        /// same paging scheme as ReadTempList. Unlike ReadTempList, it tolerates 5 timeouts rather
        /// than 3.
        /// </summary>
        private unsafe void ReadMainList()
        {
            this.TslResult.Text = "";
            this.TslResult.Invalidate();
            CmdOne cmd;
            cmd = new CmdOne();
            CmdHead pHead = new CmdHead();
            this.DevView.Items.Clear();
            this.DevView.Refresh();
            this.bEOF = false;
            this.DevIndex = -1;
            // The bound caps the number of entries; bEOF is the normal stop.
            for (int i = 0; i < 0x80; i++)
            {
                int retry = 0;
                while (true)
                {
                    this.TslResult.Text = "";
                    cmd.Head = this.SetCommonField(pHead, sizeof(CmdOne) - 7);
                    cmd.Cmd = (ushort) UdCmd.UD_RMLIST;
                    this.sendCmd = UdCmd.UD_RMLIST;
                    cmd.DIFS = DIF_VAR;
                    cmd.VIFS = 0x7c;
                    cmd.val = (ushort) (this.DevIndex + 1);
                    cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
                    this.WaitNKE.Reset();
                    byte[] array = this.Serialize<CmdOne>(cmd);
                    this.ComPort.DiscardOutBuffer();
                    this.ComPort.Write(array, 0, sizeof(CmdOne));
                    fixed (byte* pBuf = this.RfBuf)
                    {
                        IntPtr ptr = (IntPtr) pBuf;
                        Marshal.StructureToPtr(cmd, ptr, true);
                        this.RfOut();
                    }
                    this.bWaitAnswer = true;
                    bool flag = this.WaitNKE.WaitOne(2000);
                    this.bWaitAnswer = false;
                    if (flag)
                    {
                        if (this.ParsePacket() && !this.bEOF)
                        {
                            this.AddToDevView(this.TDevice);
                            this.DevView.Refresh();
                            break;
                        }
                        if (this.bEOF)
                        {
                            return;
                        }
                        retry++;
                        if (retry >= 5)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Timeouts and rejected answers add to the same counter, so any mix of
                        // five ends the read. Only the timeout path shows WaitErr.
                        retry++;
                        if (retry >= 5)
                        {
                            this.TslResult.Text = this.WaitErr;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes every entry of MoveToMainList into the main list, one request per device, with
        /// DevFlag 0x80. A timeout stops the whole run, while a rejected answer just moves on to
        /// the next entry.
        /// </summary>
        private unsafe void MoveToMain()
        {
            CmdDevice cmd;
            cmd = new CmdDevice();
            CmdHead pHead = new CmdHead();
            foreach (DevDefin item in this.MoveToMainList)
            {
                // Entries whose Type equals Dev_Convertor are skipped entirely, and nothing is
                // sent for them.
                if (item.Type != Dev_Convertor)
                {
                    cmd.Head = this.SetCommonField(pHead, sizeof(CmdDevice) - 7);
                    // DevFlag is a fixed 0x80 here, whereas AddToMainList takes it from its
                    // caller.
                    cmd.DevFlag = 0x80;
                    cmd.Cmd = (ushort) UdCmd.UD_WMLIST;
                    this.sendCmd = UdCmd.UD_WMLIST;
                    cmd.DIFS = DIF_VAR;
                    cmd.VIFS = 0x7c;
                    cmd.Defin = item;
                    // CmdDevice carries the whole DevDefin, so its checksum spans 13 bytes from
                    // Cmd, against 6 for CmdOne.
                    cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 13);
                    this.WaitNKE.Reset();
                    byte[] array = this.Serialize<CmdDevice>(cmd);
                    this.ComPort.DiscardOutBuffer();
                    this.ComPort.Write(array, 0, sizeof(CmdDevice));
                    fixed (byte* pBuf = this.RfBuf)
                    {
                        IntPtr ptr = (IntPtr) pBuf;
                        Marshal.StructureToPtr(cmd, ptr, true);
                        this.RfOut();
                    }
                    this.bWaitAnswer = true;
                    bool flag = this.WaitNKE.WaitOne(2000);
                    this.bWaitAnswer = false;
                    // After a timeout the remaining entries are not sent, and the status line
                    // shows WaitErr.
                    if (!flag)
                    {
                        this.TslResult.Text = this.WaitErr;
                        break;
                    }
                    // When ParsePacket fails, nothing is shown and the loop simply continues with
                    // the next item.
                    if (this.ParsePacket())
                    {
                        // Flags equal to 0xc0000000 is shown as the device already being in the
                        // list, with its Id as eight lowercase hex digits, such as 0012ab34. Any
                        // other parsed result reports CmdOK.
                        if (this.Flags == 0xc0000000)
                        {
                            this.TslResult.Text = string.Format("Прибор с адресом \"{0:x8}\" есть в списке", cmd.Defin.Id);
                        }
                        else
                        {
                            this.TslResult.Text = CmdOK;
                        }
                        this.TslResult.Invalidate();
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one device to the main list with a caller-chosen DevFlag. It returns false on a
        /// 2000 ms timeout, and otherwise returns ParsePacket's result.
        /// </summary>
        private unsafe bool AddToMainList(DevDefin dev, byte flag)
        {
            // MovedList is emptied before anything is sent, so it is empty even when this call
            // times out.
            this.MovedList.Clear();
            CmdDevice cmd;
            cmd = new CmdDevice();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdDevice) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_WMLIST;
            this.sendCmd = UdCmd.UD_WMLIST;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            cmd.Defin = dev;
            cmd.DevFlag = flag;
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 13);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdDevice>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdDevice));
            fixed (byte* pBuf = this.RfBuf)
            {
                IntPtr ptr = (IntPtr) pBuf;
                Marshal.StructureToPtr(cmd, ptr, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            // Both exits clear bWaitAnswer, so the flag is never left set after this method
            // returns.
            if (!this.WaitNKE.WaitOne(2000))
            {
                this.bWaitAnswer = false;
                this.TslResult.Text = this.WaitErr;
                return false;
            }
            this.bWaitAnswer = false;
            return this.ParsePacket();
        }

        /// <summary>
        /// Deletes the selected DevView rows one request at a time and reports progress per device
        /// in TslResult. The final pass removes only the rows whose delete was parsed successfully.
        /// </summary>
        private unsafe void DeleteFromMainList()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            TempDev tag;
            CmdHead pHead = new CmdHead();
            ListView.SelectedIndexCollection selectedIndices = this.DevView.SelectedIndices;
            foreach (int selectedIndex in selectedIndices)
            {
                this.TslResult.Text = "";
                cmd.Head = this.SetCommonField(pHead, sizeof(CmdOne) - 7);
                cmd.Cmd = (ushort) UdCmd.UD_DMLIST;
                this.sendCmd = UdCmd.UD_DMLIST;
                cmd.DIFS = DIF_VAR;
                cmd.VIFS = 0x7c;
                tag = (TempDev) this.DevView.Items[selectedIndex].Tag;
                cmd.val = tag.Index;
                // The Id is formatted as eight uppercase hex digits; for example, 0x12AB34 becomes
                // 0012AB34. The same string is reused in the progress and error messages.
                string str = string.Format("{0:X8}", tag.Device.Id);
                this.TslResult.Text = string.Format("Удаление прибора № {0}", str);
                cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
                this.WaitNKE.Reset();
                byte[] array = this.Serialize<CmdOne>(cmd);
                this.ComPort.DiscardOutBuffer();
                this.ComPort.Write(array, 0, sizeof(CmdOne));
                fixed (byte* pBuf = this.RfBuf)
                {
                    IntPtr ptr = (IntPtr) pBuf;
                    Marshal.StructureToPtr(cmd, ptr, true);
                    this.RfOut();
                }
                this.bWaitAnswer = true;
                bool flag = this.WaitNKE.WaitOne(2000);
                this.bWaitAnswer = false;
                if (flag)
                {
                    // A rejected delete is deselected so the device stays in DevView, and its
                    // number is named in the error text.
                    if (!this.ParsePacket())
                    {
                        this.TslResult.Text = string.Format("Ошибка удаления прибора № {0}", str);
                        this.DevView.Items[selectedIndex].Selected = false;
                    }
                    else
                    {
                        this.TslResult.Text = CmdOK;
                    }
                    this.TslResult.Invalidate();
                }
                else
                {
                    for (int i = selectedIndex; i < this.DevView.Items.Count; i++) this.DevView.Items[i].Selected = false;   // не отправленные остаются
                    this.TslResult.Text = this.WaitErr;
                    break;
                }
            }
            // After a timeout, the rows from the failed one onward were deselected, so only
            // deletes confirmed earlier are removed here.
            foreach (ListViewItem item in this.DevView.SelectedItems)
            {
                this.DevView.Items.Remove(item);
            }
        }

        /// <summary>
        /// Asks the device to clear its main list, and empties DevView only when the answer parses.
        /// </summary>
        private void ClearMainList()
        {
            if (this.SendCommand(UdCmd.UD_CMLIST))
            {
                if (!this.ParsePacket())
                {
                    // A parse failure shows Flags as four hex digits, such as 00ff, inside the
                    // error message.
                    this.TslResult.Text = string.Format("Ошибка записи сектора по адресу {0:x4}", this.Flags);
                }
                else
                {
                    this.DevView.Items.Clear();
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Sends the read-config request and leaves any handling of the answer to ParsePacket. A
        /// false result from SendCommand shows WaitErr.
        /// </summary>
        private void ReadRfConfig()
        {
            if (this.SendCommand(UdCmd.UD_RRFP))
            {
                this.ParsePacket();
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        private void WriteRfConfig()
        {
            uint result;
            result = (uint) int.Parse(this.RfBox.Text, NumberStyles.HexNumber);
            result |= 0xff000000;
        }

        /// <summary>
        /// Same send-then-parse pattern as ReadRfConfig, using the UD_TRANS command.
        /// </summary>
        private void Transmit()
        {
            if (this.SendCommand(UdCmd.UD_TRANS))
            {
                this.ParsePacket();
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Same send-then-parse pattern, using UD_REQ; only a missing answer is reported here.
        /// </summary>
        private void RequestCmd()
        {
            if (this.SendCommand(UdCmd.UD_REQ))
            {
                this.ParsePacket();
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Writes a new Id and Man to the device as a DevDefin of type Dev_MUC, version 1. When the
        /// answer leaves Flags at 0, the on-screen configuration and title label are updated to the
        /// new address.
        /// </summary>
        private unsafe void SetID()
        {
            CmdDevice cmd;
            cmd = new CmdDevice();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdDevice) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_WID;
            this.sendCmd = UdCmd.UD_WID;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            // Both values come from TextToBCD, so they hold the BCD form of the typed text rather
            // than its binary value. Man keeps only the low 16 bits of the result.
            cmd.Defin.Id = this.TextToBCD(this.IdBox.Text);
            cmd.Defin.Man = (ushort) this.TextToBCD(this.tbEdition.Text);
            cmd.Defin.Type = Dev_MUC;
            cmd.Defin.Version = 1;
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 13);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdDevice>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdDevice));
            fixed (byte* pBuf = this.RfBuf)
            {
                IntPtr ptr = (IntPtr) pBuf;
                Marshal.StructureToPtr(cmd, ptr, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                this.ParsePacket();
                // Only Flags decides success here; ParsePacket's return value is not checked.
                if (this.Flags == 0)
                {
                    this.ConfBox.Text = this.IdBox.Text;
                    this.TslGarvevia.Text = string.Format("Гермес  Адрес: {0}", this.IdBox.Text);
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Sends the selected period index, with bit 0x80 added when chbEvenHour is checked.
        /// ReadPeriod decodes the same layout.
        /// </summary>
        private unsafe void WritePeriod()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_WPERIOD;
            this.sendCmd = UdCmd.UD_WPERIOD;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            // A SelectedIndex of -1, meaning nothing is selected, becomes 0xFFFF after the cast to
            // ushort.
            cmd.val = (ushort) this.PeriodBox.SelectedIndex;
            if (this.chbEvenHour.Checked)
            {
                // Example: index 3 with the box checked gives 3 | 0x80 = 0x83.
                cmd.val = (ushort) (cmd.val | 0x80);
            }
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
            this.WaitNKE.Reset();
            // This method keeps the serialized bytes in RF_Buff and applies SetPacketCRC to them
            // before writing. The other commands write a local array without that step.
            this.RF_Buff = this.Serialize<CmdOne>(cmd);
            this.SetPacketCRC();
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(this.RF_Buff, 0, sizeof(CmdOne));
            fixed (byte* pBuf = this.RfBuf)
            {
                IntPtr ptr = (IntPtr) pBuf;
                Marshal.StructureToPtr(cmd, ptr, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                this.ParsePacket();
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Asks for the stored period and, if the answer parses, sets PeriodBox and chbEvenHour
        /// from Flags. The current PeriodBox index is sent as val.
        /// </summary>
        private unsafe void ReadPeriod()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_RPERIOD;
            this.sendCmd = UdCmd.UD_RPERIOD;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            cmd.val = (ushort) this.PeriodBox.SelectedIndex;
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdOne>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdOne));
            fixed (byte* pBuf = this.RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr) pBuf, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                if (this.ParsePacket())
                {
                    // The low four bits give the index and bit 0x80 gives the checkbox. For
                    // example, Flags 0x83 selects index 3 and checks chbEvenHour. An index beyond
                    // the PeriodBox items would make the assignment throw.
                    this.PeriodBox.SelectedIndex = ((int) this.Flags) & 0x0F;
                    this.chbEvenHour.Checked = (this.Flags & 0x80) != 0;
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Sends the selected link mode as 0, 1 or 2, depending on whether radioButton1, rbtGSM or
        /// rbtEth is checked.
        /// </summary>
        private unsafe void WriteGSM()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_WGSM;
            this.sendCmd = UdCmd.UD_WGSM;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            // If no radio button is checked, the value stays 0, the same as radioButton1.
            cmd.val = 0;
            if (this.radioButton1.Checked)
            {
                cmd.val = 0;
            }
            else if (this.rbtGSM.Checked)
            {
                cmd.val = 1;
            }
            else if (this.rbtEth.Checked)
            {
                cmd.val = 2;
            }
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdOne>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdOne));
            fixed (byte* pBuf = this.RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr) pBuf, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                this.ParsePacket();
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Reads the link mode and checks the matching radio button. Only Flags values 0, 1 and 2
        /// change the selection, and any other value leaves the buttons as they were.
        /// </summary>
        private unsafe void ReadGSM()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_RGSM;
            this.sendCmd = UdCmd.UD_RGSM;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            cmd.val = (ushort) this.PeriodBox.SelectedIndex;
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdOne>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdOne));
            fixed (byte* pBuf = this.RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr) pBuf, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                if (this.ParsePacket())
                {
                    if (this.Flags == 0)
                    {
                        this.radioButton1.Checked = true;
                    }
                    else if (this.Flags == 1)
                    {
                        this.rbtGSM.Checked = true;
                    }
                    else if (this.Flags == 2)
                    {
                        this.rbtEth.Checked = true;
                    }
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Sends the journal-clear command with val left at its default of 0, and reports only a
        /// timeout here.
        /// </summary>
        private unsafe void ClearJournal()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_CJOURNAL;
            this.sendCmd = UdCmd.UD_CJOURNAL;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            // val was never assigned, so the 6 checksummed bytes include the zero that new
            // CmdOne() gives it.
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdOne>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdOne));
            fixed (byte* pBuf = this.RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr) pBuf, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                this.ParsePacket();
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Copies num bytes forward from srcptr to destptr, one at a time. num is a ushort, so at
        /// most 65535 bytes can be copied in one call.
        /// </summary>
        public unsafe void MemCpy(byte* destptr, byte* srcptr, ushort num)
        {
            int index = 0;
            // When num is 0 the guard skips the do-while, so nothing is copied.
            if (0 < num)
            {
                do
                {
                    destptr[index] = srcptr[index];
                    index++;
                    num = (ushort) (num - 1);
                }
                while (num > 0);
            }
        }

        /// <summary>
        /// Pulls records from the device one request at a time, stamping each request with the PC's
        /// current date and time. The first request uses RecInfo uint.MaxValue and switches the
        /// port settings around it. The loop ends when RecInfo comes back as uint.MaxValue, when
        /// bEndDownload is set, or when a record runs out of retries.
        /// </summary>
        private unsafe void Download()
        {
            DateTime now = DateTime.Now;
            RtcDataTime time = new RtcDataTime();
            time.year = (ushort) now.Year;
            time.month = (byte) now.Month;
            time.day_of_month = (byte) now.Day;
            time.day_of_week = (byte) now.DayOfWeek;
            time.hour = (byte) now.Hour;
            time.min = (byte) now.Minute;
            time.sec = (byte) now.Second;
            // uint.MaxValue marks the first request, and the loop also treats it as the end of the
            // records when the answer handling sets it again.
            this.RecInfo = uint.MaxValue;
            CmdVal cmd;
            cmd = new CmdVal();
            CmdHead pHead = new CmdHead();
            do
            {
                cmd.Head = this.SetCommonField(pHead, sizeof(CmdVal) - 7);
                cmd.Cmd = (ushort) UdCmd.UD_TVAL;
                this.sendCmd = UdCmd.UD_TVAL;
                cmd.DIFS = DIF_VAR;
                cmd.VIFS = 0x7c;
                cmd.RecInfo = this.RecInfo;
                // The raw bytes of the RtcDataTime struct are copied into reserv, so reserv must
                // be at least sizeof(RtcDataTime) long. day_of_week takes the DayOfWeek value,
                // which is 0 for Sunday.
                byte* srcptr = (byte*) &(time);
                for (int i = 0; i < sizeof(RtcDataTime); i += 1)
                {
                    cmd.reserv[i] = srcptr[i];
                }
                // The checksum spans 16 bytes from Cmd, which takes in RecInfo and the copied
                // time.
                cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 16);
                // The counter is reset for each record and shared by timeouts and rejected
                // answers, so five failures of either kind, in any mix, end the download.
                int retry = 5;
                while (true)
                {
                    // Only the first request is sent with SetComDefault settings. After it goes
                    // out, the code waits 300 ms and switches to SetComEx1 for the rest of the
                    // transfer.
                    if (this.RecInfo == uint.MaxValue)
                    {
                        this.SetComDefault();
                    }
                    try
                    {
                        // Letting queued UI messages run here keeps the form responsive, and is
                        // presumably how an interrupt request can reach bEndDownload; any
                        // exception raised from that processing is swallowed.
                        Application.DoEvents();
                    }
                    catch (Exception)
                    {
                    }
                    byte[] array = this.Serialize<CmdVal>(cmd);
                    this.ComPort.DiscardOutBuffer();
                    this.bWaitAnswer = true;
                    this.ComPort.Write(array, 0, sizeof(CmdVal));
                    fixed (byte* pBuf = this.RfBuf)
                    {
                        IntPtr ptr = (IntPtr) pBuf;
                        Marshal.StructureToPtr(cmd, ptr, true);
                        this.RfOut();
                    }
                    // The 300 ms pause comes after the write, so the first request is sent before
                    // the port is switched to SetComEx1.
                    if (this.RecInfo == uint.MaxValue)
                    {
                        Thread.Sleep(300);
                        this.SetComEx1();
                    }
                    this.TslResult.Text = string.Format("{0:X8}", this.RecInfo);
                    this.TslResult.Invalidate();
                    bool flag = this.WaitNKE.WaitOne(2000);
                    this.bWaitAnswer = false;
                    if (!flag)
                    {
                        // A timeout that uses up the last try shows WaitErr and restores the
                        // default port settings before returning.
                        retry--;
                        if (retry != 0)
                        {
                            continue;
                        }
                        this.TslResult.Text = this.WaitErr;
                        this.SetComDefault();
                        return;
                    }
                    if (this.ParsePacket())
                    {
                        break;
                    }
                    // A rejected answer that uses up the last try also restores the default
                    // settings, but returns without a message.
                    retry--;
                    if (retry == 0)
                    {
                        this.SetComDefault();
                        return;
                    }
                }
            }
            while ((this.RecInfo != uint.MaxValue) && !this.bEndDownload);
            // The message depends on why the loop ended: bEndDownload already set means
            // interrupted, and otherwise RecInfo returned to uint.MaxValue. bEndDownload is then
            // set so that both cases leave the same state.
            this.TslResult.Text = this.bEndDownload ? "Выгрузка прервана" : "Выгрузка закончена";
            this.bEndDownload = true;
            this.SetComDefault();
        }

        /// <summary>
        /// Builds one interface-list entry from the form fields and sends it in a CmdSerial packet.
        /// It reports whether the device already had that serial number.
        /// </summary>
        private unsafe void AddToItfList()
        {
            CmdSerial cmd;
            cmd = new CmdSerial();
            // This layout subtracts 9 rather than 7 from the struct size for the head length,
            // because CmdSerial ends with two checksums instead of one.
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdSerial) - 9);
            cmd.Cmd = (ushort) UdCmd.UD_WILIST;
            this.sendCmd = UdCmd.UD_WILIST;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            cmd.dev_type = (byte) this.DevTypeBox.SelectedIndex;
            cmd.itf_type = (byte) this.DevItfBox.SelectedIndex;
            // Convert.ToUInt32 and ToUInt16 throw on empty or non-numeric text. That happens
            // before anything is sent, so a bad field aborts the whole command.
            cmd.uart_bdr = Convert.ToUInt32(this.DevBaudBox.Text);
            cmd.serial = this.TextToBCD(this.DevSerialBox.Text);
            cmd.net_adr = Convert.ToUInt32(this.DevAddrBox.Text);
            cmd.Man = this.StringToMan(this.ItfManBox.Text);
            cmd.Version = Convert.ToUInt16(this.ItfVersBox.Text);
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 16);
            // A second checksum covers the 6 bytes starting at dev_type, in addition to CRC_B2
            // over 16 bytes from Cmd.
            cmd.CRC_B3 = this.WMB_CRC((byte*) &(cmd.dev_type), 6);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdSerial>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdSerial));
            fixed (byte* pBuf = this.RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr) pBuf, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                if (this.ParsePacket())
                {
                    // Flags 0xc0000000 means the serial was already listed. It is shown as eight
                    // lowercase hex digits of the BCD value, so serial text 12345678 reads back as
                    // 12345678.
                    if (this.Flags == 0xc0000000)
                    {
                        this.TslResult.Text = string.Format("Прибор с номером \"{0:x8}\" есть в списке", cmd.serial);
                    }
                    else
                    {
                        this.TslResult.Text = CmdOK;
                    }
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Reads up to 0x100 (256) interface-list entries into ItfView, using the same paging, bEOF
        /// stop and retry rules as ReadTempList. Each accepted entry comes from IDevice.
        /// </summary>
        private unsafe void ReadItfList()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            CmdHead pHead = new CmdHead();
            this.ItfView.Items.Clear();
            this.ItfView.Refresh();
            this.bEOF = false;
            this.DevIndex = -1;
            for (int i = 0; i < 0x100; i++)
            {
                int retry = 0;
                while (true)
                {
                    this.TslResult.Text = "";
                    cmd.Head = this.SetCommonField(pHead, sizeof(CmdOne) - 7);
                    cmd.Cmd = (ushort) UdCmd.UD_RILIST;
                    this.sendCmd = UdCmd.UD_RILIST;
                    cmd.DIFS = DIF_VAR;
                    cmd.VIFS = 0x7c;
                    cmd.val = (ushort) (this.DevIndex + 1);
                    cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
                    this.WaitNKE.Reset();
                    byte[] array = this.Serialize<CmdOne>(cmd);
                    this.ComPort.DiscardOutBuffer();
                    this.ComPort.Write(array, 0, sizeof(CmdOne));
                    fixed (byte* pBuf = this.RfBuf)
                    {
                        Marshal.StructureToPtr(cmd, (IntPtr) pBuf, true);
                        this.RfOut();
                    }
                    this.bWaitAnswer = true;
                    bool flag = this.WaitNKE.WaitOne(2000);
                    this.bWaitAnswer = false;
                    if (flag)
                    {
                        if (this.ParsePacket() && !this.bEOF)
                        {
                            // IDevice is the field the answer handling fills for this list, where
                            // the other lists use TDevice.
                            this.AddToItfList(this.IDevice);
                            this.ItfView.Refresh();
                            break;
                        }
                        if (this.bEOF)
                        {
                            return;
                        }
                        retry++;
                        if (retry >= 5)
                        {
                            return;
                        }
                    }
                    else
                    {
                        retry++;
                        if (retry >= 3)
                        {
                            this.TslResult.Text = this.WaitErr;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected ItfView rows, one request each. Rejected rows and, after a timeout,
        /// all rows from the failed one onward stay selected-off, and so stay in the view.
        /// </summary>
        private unsafe void DeleteFromItfList()
        {
            CmdOne cmd;
            cmd = new CmdOne();
            CmdHead pHead = new CmdHead();
            ListView.SelectedIndexCollection selectedIndices = this.ItfView.SelectedIndices;
            foreach (int selectedIndex in selectedIndices)
            {
                this.TslResult.Text = "";
                cmd.Head = this.SetCommonField(pHead, sizeof(CmdOne) - 7);
                cmd.Cmd = (ushort) UdCmd.UD_DILIST;
                this.sendCmd = UdCmd.UD_DILIST;
                cmd.DIFS = DIF_VAR;
                cmd.VIFS = 0x7c;
                // The number sent is the row's own text, not a tag. Text that is not a number from
                // 0 to 65535 makes Convert.ToUInt16 throw in the middle of the loop.
                cmd.val = Convert.ToUInt16(this.ItfView.Items[selectedIndex].Text);
                cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
                this.WaitNKE.Reset();
                byte[] array = this.Serialize<CmdOne>(cmd);
                this.ComPort.DiscardOutBuffer();
                this.ComPort.Write(array, 0, sizeof(CmdOne));
                fixed (byte* pBuf = this.RfBuf)
                {
                    IntPtr ptr = (IntPtr) pBuf;
                    Marshal.StructureToPtr(cmd, ptr, true);
                    this.RfOut();
                }
                this.bWaitAnswer = true;
                bool flag = this.WaitNKE.WaitOne(2000);
                this.bWaitAnswer = false;
                if (flag)
                {
                    // On a rejected delete, Flags is shown as four hex digits and the row is
                    // deselected so it survives the removal pass.
                    if (!this.ParsePacket())
                    {
                        this.TslResult.Text = string.Format("Ошибка стирания сектора по адресу {0:x4}", this.Flags);
                        this.ItfView.Items[selectedIndex].Selected = false;
                    }
                }
                else
                {
                    for (int i = selectedIndex; i < this.ItfView.Items.Count; i++) this.ItfView.Items[i].Selected = false;   // не отправленные остаются
                    this.TslResult.Text = this.WaitErr;
                    break;
                }
            }
            // Only the rows still selected, meaning confirmed deletes, are removed before the view
            // is redrawn.
            foreach (ListViewItem item in this.ItfView.SelectedItems)
            {
                this.ItfView.Items.Remove(item);
            }
            this.ItfView.Refresh();
        }

        /// <summary>
        /// Clears the interface list on the device, and empties ItfView only when the answer parses
        /// with Flags 0.
        /// </summary>
        private void ClearItfList()
        {
            if (this.SendCommand(UdCmd.UD_CILIST))
            {
                if (this.ParsePacket() && (this.Flags == 0))
                {
                    this.ItfView.Items.Clear();
                    this.ItfView.Refresh();
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Reads the stored length and shows Flags in decimal in RfLenBox when the answer parses.
        /// </summary>
        private void ReadRfLenght()
        {
            if (this.SendCommand(UdCmd.UD_RRFLEN))
            {
                if (this.ParsePacket())
                {
                    this.RfLenBox.Text = this.Flags.ToString();
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Sends the length typed in RfLenBox and then puts the device's reply, Flags in decimal,
        /// back into the box. The box therefore shows the value the device reports, not just the
        /// one typed.
        /// </summary>
        private unsafe void WriteRfLenght()
        {
            // Text outside 0 to 65535, or text that is not a number, throws here before any packet
            // is built.
            ushort length = Convert.ToUInt16(this.RfLenBox.Text);
            CmdOne cmd;
            cmd = new CmdOne();
            cmd.Head = this.SetCommonField(new CmdHead(), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort) UdCmd.UD_WRFLEN;
            this.sendCmd = UdCmd.UD_WRFLEN;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 0x7c;
            cmd.val = length;
            cmd.CRC_B2 = this.WMB_CRC((byte*) &(cmd.Cmd), 6);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdOne>(cmd);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdOne));
            fixed (byte* pBuf = this.RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr) pBuf, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            bool flag = this.WaitNKE.WaitOne(2000);
            this.bWaitAnswer = false;
            if (flag)
            {
                if (this.ParsePacket())
                {
                    this.RfLenBox.Text = this.Flags.ToString();
                }
            }
            else
            {
                this.TslResult.Text = this.WaitErr;
            }
        }

        /// <summary>
        /// Sends UD_BROAD with IdNum set to uint.MaxValue, then listens for about 5 seconds. It
        /// parses every answer that arrives in that time instead of waiting for one reply.
        /// </summary>
        private unsafe void SendBroad()
        {
            CmdMsg msg;
            msg = new CmdMsg();
            msg.Head = this.SetCommonField(new CmdHead(), sizeof(CmdMsg) - 7);
            // IdNum is overwritten after SetCommonField has already checksummed the head, so CRC1
            // has to be computed again.
            msg.Head.IdNum = uint.MaxValue;
            // The head checksum covers 16 bytes starting at CI_field, and must follow the IdNum
            // change to match it.
            msg.Head.CRC1 = this.WMB_CRC((byte*) &(msg.Head.CI_field), 16);
            msg.Cmd = (ushort) UdCmd.UD_BROAD;
            this.sendCmd = UdCmd.UD_BROAD;
            // CmdMsg carries only the command word after the head, so its checksum spans just 2
            // bytes.
            msg.CRC_B2 = this.WMB_CRC((byte*) &(msg.Cmd), 2);
            this.WaitNKE.Reset();
            byte[] array = this.Serialize<CmdMsg>(msg);
            this.ComPort.DiscardOutBuffer();
            this.ComPort.Write(array, 0, sizeof(CmdMsg));
            fixed (byte* pBuf = this.RfBuf)
            {
                IntPtr ptr = (IntPtr) pBuf;
                Marshal.StructureToPtr(msg, ptr, true);
                this.RfOut();
            }
            this.bWaitAnswer = true;
            this.WaitNKE.Reset();
            // The start time is taken after the send, so the 5-second window counts from
            // transmission.
            TimeSpan span = TimeSpan.Zero;
            DateTime now = DateTime.Now;
            // Each pass waits at most 300 ms and parses a packet if one was signalled. It stops
            // once the elapsed Seconds component reaches 5, so the loop runs about 5 seconds plus
            // at most one more 300 ms wait.
            while (span.Seconds < 5)
            {
                if (this.WaitNKE.WaitOne(300))
                {
                    this.ParsePacket();
                }
                DateTime current = DateTime.Now;
                span = current - now;
            }
            this.bWaitAnswer = false;
        }
    }
}
