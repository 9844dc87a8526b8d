/*
 * Sends commands to a device over the serial port and waits for each reply. Every command method
 * fills a fixed-layout command struct, stamps its header through SetCommonField, records the code
 * in sendCmd and checksums the struct's own memory with WMB_CRC. It then resets WaitNKE, writes
 * the bytes to ComPort and mirrors them into RfBuf for the optional log. bWaitAnswer stays true
 * while the caller blocks on WaitNKE, which is 2000 ms except in Test. The methods differ only in
 * command code, payload and what they do with the reply.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SollaNor
{
    partial class Garvevia
    {
        private unsafe bool SendStartLoad()
        {
            // Returns false when no reply arrives within 2000 ms or when ParsePacket rejects the
            // reply, and the parse result otherwise. The request's val is the selected PeriodBox
            // index, so no selection (-1) goes out as 65535.
            CmdOne cmd = default(CmdOne);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort)UdCmd.UD_PLSTART;
            sendCmd = UdCmd.UD_PLSTART;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.val = (ushort)PeriodBox.SelectedIndex;
            // The checksum covers the 6 bytes starting at Cmd, read from the struct's memory, so
            // every field in that span must be set before this line.
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 6);
            // The event is reset before the write so a signal left over from an earlier exchange
            // cannot end the wait below at once.
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdOne>(cmd);
            // Unsent bytes from a previous command are dropped so this frame goes out alone.
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdOne));
            fixed (byte* buf = RfBuf)
            {
                // The same struct is marshalled a second time into RfBuf, only so RfOut can log
                // it; the port itself gets the Serialize copy.
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool result = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            if (result)
            {
                result = ParsePacket();
            }
            else
            {
                TslResult.Text = WaitErr;
            }
            return result;
        }

        /// <summary>
        /// Asks the device for its network settings; any reply is handed to ParsePacket and its
        /// result is ignored.
        /// </summary>
        private unsafe void ReadEth()
        {
            CmdOne cmd = default(CmdOne);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort)UdCmd.UD_RETH;
            sendCmd = UdCmd.UD_RETH;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.val = (ushort)PeriodBox.SelectedIndex;
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 6);
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdOne>(cmd);
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdOne));
            fixed (byte* buf = RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool received = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            if (received)
            {
                ParsePacket();
            }
            else
            {
                TslResult.Text = WaitErr;
            }
        }

        /// <summary>
        /// Each of the three groups (address/gateway/mask, server, DNS) is either zeroed or parsed
        /// from its box. The first box that fails to convert aborts the method before anything is
        /// sent. Since the fields are out targets, the groups already converted keep their new
        /// values.
        /// </summary>
        private unsafe void WriteEth()
        {
            if (rbtIPAuto.Checked)
            {
                my_ip = 0u;
                ip_gateway = 0u;
                ip_subnet = 0u;
            }
            else if (!ConvertIpAddress(IpAddressBox.Text, out my_ip)
                || !ConvertIpAddress(IpGatewayBox.Text, out ip_gateway)
                || !ConvertIpAddress(IpMaskBox.Text, out ip_subnet))
            {
                return;
            }

            if (!rbtHandIP.Checked)
            {
                ip_server = 0u;
            }
            else if (!ConvertIpAddress(ipTextBox1.Text, out ip_server))
            {
                return;
            }

            if (rbtAutoDNS.Checked)
            {
                ip_dns = 0u;
            }
            else if (!ConvertIpAddress(PreferredBox.Text, out ip_dns))
            {
                return;
            }

            CmdEth cmd = default(CmdEth);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdEth) - 9);
            cmd.Cmd = (ushort)UdCmd.UD_WETH;
            sendCmd = UdCmd.UD_WETH;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.my_ip = my_ip;
            cmd.ip_gateway = ip_gateway;
            cmd.ip_subnet = ip_subnet;
            // The first checksum spans 16 bytes from Cmd. The second spans 8 bytes from the
            // address of ip_dns and is computed only after ip_server and ip_dns are assigned.
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 16);
            cmd.ip_server = ip_server;
            cmd.ip_dns = ip_dns;
            cmd.CRC_B3 = WMB_CRC((byte*)(&cmd.ip_dns), 8);
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdEth>(cmd);
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdEth));
            fixed (byte* buf = RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool received = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            if (received)
            {
                ParsePacket();
            }
            else
            {
                TslResult.Text = WaitErr;
            }
        }

        /// <summary>
        /// On a parsed reply, Flags 0 selects rbtReceive and 1 selects rbtListen. Any other value,
        /// e.g. 2, sets both Checked properties to false.
        /// </summary>
        private unsafe void ReadMode()
        {
            CmdOne cmd = default(CmdOne);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort)UdCmd.UD_ROMODE;
            sendCmd = UdCmd.UD_ROMODE;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.val = (ushort)PeriodBox.SelectedIndex;
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 6);
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdOne>(cmd);
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdOne));
            fixed (byte* buf = RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool received = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            if (received)
            {
                if (ParsePacket())
                {
                    rbtReceive.Checked = Flags == 0u;
                    rbtListen.Checked = Flags == 1u;
                }
            }
            else
            {
                TslResult.Text = WaitErr;
            }
        }

        /// <summary>
        /// The mode is encoded as in ReadMode: 0 for receive, 1 otherwise. A reply only ends the
        /// wait and is never parsed.
        /// </summary>
        private unsafe void WriteMode()
        {
            CmdOne cmd = default(CmdOne);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort)UdCmd.UD_WOMODE;
            sendCmd = UdCmd.UD_WOMODE;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.val = (ushort)(rbtReceive.Checked ? 0 : 1);
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 6);
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdOne>(cmd);
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdOne));
            fixed (byte* buf = RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool received = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            if (!received)
            {
                TslResult.Text = WaitErr;
            }
        }

        /// <summary>
        /// delay is the reply timeout in milliseconds. The wait cursor stays up for the whole
        /// blocking wait. The status shows success only when the parsed reply leaves Flags at 1; a
        /// rejected reply shows CrcErr and no reply shows WaitErr.
        /// </summary>
        private unsafe void Test(UdCmd tcmd, int delay)
        {
            Cursor.Current = Cursors.WaitCursor;
            CmdOne cmd = default(CmdOne);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort)tcmd;
            sendCmd = tcmd;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.val = (ushort)(rbtReceive.Checked ? 0 : 1);
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 6);
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdOne>(cmd);
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdOne));
            fixed (byte* buf = RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool received = WaitNKE.WaitOne(delay);
            bWaitAnswer = false;
            if (received)
            {
                if (ParsePacket())
                {
                    TslResult.Text = Flags == 1u ? "Тест прошел успешно" : "Тест не прошел";
                }
                else
                {
                    TslResult.Text = CrcErr;
                }
            }
            else
            {
                TslResult.Text = WaitErr;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Logging is skipped entirely while chkLog is unchecked.
        /// </summary>
        private void RfOut()
        {
            if (!chkLog.Checked)
            {
                return;
            }
            // Each queued entry is a fresh 64-byte copy, so later sends that reuse RfBuf cannot
            // alter entries still waiting in the queue. Bytes past the end of the struct are
            // whatever RfBuf held before. RfBuf shorter than 64 bytes makes Array.Copy throw.
            byte[] packet = new byte[64];
            Array.Copy(RfBuf, packet, 64);
            workerObject.msgQueue.Enqueue(packet);
        }

        public void RfOut(string str)
        {
            if (chkLog.Checked)
            {
                RfView.BeginInvoke((Action)(() => RfView.AppendText(str)));    // из потока Parser: в Mono окна не потокобезопасны
            }
        }

        /// <summary>
        /// coef is cast to uint, so a negative value wraps, e.g. -1 goes out as 4294967295.
        /// </summary>
        private unsafe void SetFrCoeff(int coef)
        {
            CmdVal cmd = default(CmdVal);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdVal) - 7);
            cmd.Cmd = (ushort)UdCmd.UD_WRCFR;
            sendCmd = UdCmd.UD_WRCFR;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.RecInfo = (uint)coef;
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 16);
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdVal>(cmd);
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdVal));
            fixed (byte* buf = RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool received = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            // Any signal within 2000 ms is reported as CmdOK; the reply is not parsed.
            TslResult.Text = received ? CmdOK : WaitErr;
        }

        /// <summary>
        /// bSet picks the set or reset command. val is left at 0 from default, and the parse result
        /// of the reply is ignored.
        /// </summary>
        private unsafe void SetProtect(bool bSet)
        {
            CmdOne cmd = default(CmdOne);
            cmd.Head = SetCommonField(default(CmdHead), sizeof(CmdOne) - 7);
            cmd.Cmd = (ushort)(bSet ? UdCmd.UD_SPROT : UdCmd.UD_RPROT);
            sendCmd = bSet ? UdCmd.UD_SPROT : UdCmd.UD_RPROT;
            cmd.DIFS = DIF_VAR;
            cmd.VIFS = 124;
            cmd.CRC_B2 = WMB_CRC((byte*)(&cmd.Cmd), 6);
            WaitNKE.Reset();
            byte[] data = this.Serialize<CmdOne>(cmd);
            ComPort.DiscardOutBuffer();
            ComPort.Write(data, 0, sizeof(CmdOne));
            fixed (byte* buf = RfBuf)
            {
                Marshal.StructureToPtr(cmd, (IntPtr)buf, true);
                RfOut();
            }
            bWaitAnswer = true;
            bool received = WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            if (received)
            {
                ParsePacket();
            }
            else
            {
                TslResult.Text = WaitErr;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
