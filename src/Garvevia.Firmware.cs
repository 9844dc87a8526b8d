/*
 * Sends a program text file to the device over ComPort line by line, and builds the string
 * commands that carry text or raw bytes. For each line CreateStringCmd serializes a StringCmd into
 * RF_Buff and returns the byte count. The click handler then writes the file offset into RF_Buff
 * and calls SetPacketCRC. SendRFBuf writes the buffer and waits up to two seconds on WaitNKE,
 * which the receive side signals. Every exchange overwrites RF_Buff, sendCmd, bWaitAnswer and
 * WaitNKE.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Net.NetworkInformation;


namespace SollaNor
{
    public partial class Garvevia : Form
    {
        /// <summary>
        /// Returns early, before touching the port, if the file dialog is cancelled or
        /// SendStartLoad fails. Past that point it always ends with SetComDefault and with logging
        /// switched back on.
        /// </summary>
        private void btnOldLoad_Click(object sender, EventArgs e)
        {
            DialogResult dr;

            dr = openFileDialog1.ShowDialog();
            if (dr != DialogResult.OK) return;
            if(!SendStartLoad()) return;
            chkLog.Checked = false;                          // больше не логгируем               
            // Both commands are written with DTR held high and 200 ms apart, and DTR is dropped
            // again before the file is sent.
            ComPort.DtrEnable = true;
            ComPort.Write("RM+REG=10,7\r");
            Thread.Sleep(200);
            ComPort.Write("RM+BDR=7\r");
            Thread.Sleep(200);
            ComPort.DtrEnable = false;
            
            FileInfo fi = new FileInfo(openFileDialog1.FileName);
            
            StreamReader sr = fi.OpenText();
   
            ProgDlg Pdlg = new ProgDlg();
           
            Pdlg.Fsize = fi.Length;
            

            Pdlg.txtBoxSize.Text = String.Format("{0}",fi.Length);
            Pdlg.txtBoxSend.Text = String.Format("{0}", 0);
            int  progress =0;
            int PlRepeat = 0;
            int packet = 0;
            uint PlPos = 0;
            Pdlg.Fposition = PlPos;
            Pdlg.Show();

            Pdlg.bCancel = false;
            Pdlg.AsyncWorker.RunWorkerAsync();

            
            String ln;
            int rsize;
           
            while ((ln = sr.ReadLine()) != null)
            {
                if (Pdlg.bCancel == true) break;
                // DoEvents lets the progress dialog repaint and set bCancel while this loop holds
                // the UI thread.
                Application.DoEvents();
                // ReadLine strips the line ending, so CRLF is added back. The four leading spaces
                // count in the command but not in PlPos, which grows by ln.Length - 4. Example: a
                // 30-character line becomes 36 characters and moves PlPos by 32.
                ln = "    " + ln + "\r\n";
                rsize = CreateStringCmd(ln, UdCmd.UD_PLLOAD);
                // Zero means the line is over 139 characters. PlRepeat 6 marks the failure, which
                // skips the end command and shows the error message.
                if (rsize == 0) { PlRepeat = 6; break; }     // строка длиннее команды
                
                // PlPos goes into RF_Buff[35..38] little-endian, so 0x00012345 is stored as 45 23
                // 01 00. SetPacketCRC is called only after this patch.
                RF_Buff[35] = (byte)(PlPos & 0x000000FF);
                RF_Buff[36] = (byte)((PlPos & 0x0000FF00) >> 8);
                RF_Buff[37] = (byte)((PlPos & 0x00FF0000) >> 16);
                RF_Buff[38] = (byte)((PlPos & 0xFF000000) >> 24);

                SetPacketCRC();
                // Each line gets up to six attempts, with PlRepeat running from 0 to 5. If all six
                // fail, the loop exits with PlRepeat at 6 and sent false, which ends the file
                // loop.
                PlRepeat = 0;
                bool sent = false;
                do
                {
                    if (PlRepeat > progress) progress = PlRepeat;
                    if (SendRFBuf(rsize)) { PlPos += (uint)(ln.Length-4); packet++; Pdlg.Fposition = PlPos; Pdlg.txtBoxSend.Text = String.Format("{0}", PlPos); sent = true; break; }

                }while (++PlRepeat <=5);
                if (!sent) break;
            }
            
            sr.Close();
            bool ok =false;
            Pdlg.Hide();
            // The end command goes out only if no line failed and no cancel was seen. PlRepeat is
            // reused as a countdown from 4, giving three attempts (3, 2, 1). An empty file reaches
            // this point with PlRepeat 0.
            if ((PlRepeat <= 5) && !Pdlg.bCancel) 
            {
                PlRepeat = 4;
                while((--PlRepeat) != 0)
                {
                    ok = SendCommand(UdCmd.UD_PLEND);
                    if (ok) break;
                }
            }

            // PlRepeat above 5 can only come from the line loop, because the end phase leaves it
            // at 3 or less. After a cancel, ok stays false, so only the cancel message is shown.
            if (PlRepeat > 5 || (!ok && !Pdlg.bCancel))  MessageBox.Show("Ошибка передачи программы", "Программирование", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            else
            {
                if (Pdlg.bCancel) MessageBox.Show("Программирование прервано пользователем", "Программирование", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (ok) MessageBox.Show("Программирование эакончено", "Программирование", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            SetComDefault();
            chkLog.Checked = true;                          // логгируем                
            Pdlg.Dispose();
        }
        /// <summary>
        /// The event is reset before the write, so an earlier signal cannot end this wait. On a
        /// two-second timeout WaitErr goes to TslResult and the method returns false; a signalled
        /// reply is judged by ParsePacket.
        /// </summary>
        private bool SendRFBuf(int lsize)
        {
            ComPort.DiscardOutBuffer();
            WaitNKE.Reset();
            ComPort.Write(RF_Buff, 0, lsize);                 // передать на устройство 
            bWaitAnswer = true;

            bool NKE = WaitNKE.WaitOne(2 * 1000); ///ждем ответ 
            bWaitAnswer = false;
            if (NKE)
            {
                return ParsePacket();
            }
            else TslResult.Text = WaitErr;
            return false;
        }

        /// <summary>
        /// Puts the first 11 characters in str1 and the rest in 16-byte chunks in str2..str9,
        /// serializes the struct into RF_Buff and returns the byte count. It returns 0 above 139
        /// characters. Code page 1251 gives one byte per character, so byte indexes match character
        /// indexes.
        /// </summary>
        private unsafe int CreateStringCmd(string msg, UdCmd cmd)
        {
            int mlen = msg.Length;
            if (mlen > 11 + 8 * 16) return 0;   // не помещается в str1..str9
            // count is how far msg runs past str1. Example mlen 40: count 29, Parts 3, last 13,
            // rsize 70, PacketSize 70 + 5 + 6 = 81. Example mlen 8: count -3, Parts 1, last 8,
            // rsize 38, PacketSize 45.
            int count = mlen - 11;
            int Parts = 0;
            int last = 0;
            if(count > 0)
            {
                Parts = (count / 16) + 2;
                last = count % 16;
            }
            else 
            {
                Parts = 1;
                last = 11 + count; 
            }
            int rsize;
            if(count > 0)
                rsize = 9+Parts*16 +last;
            else 
                rsize = 30 + last;
            

            int PacketSize = rsize+1+2+2+Parts*2;
            // Example mlen 43: count 32, Parts 4, last 0, rsize 73, PacketSize 86 - 2 = 84.
            if (count > 0 && last == 0) PacketSize -= 2;   // последний блок полный - лишнего CRC нет

            StringCmd st = new StringCmd();
       
            st.Head = SetCommonField(new CmdHead(), rsize);
            st.Cmd = (ushort)cmd;
            sendCmd = cmd;
            st.DIFS = DIF_VAR;
            st.VIFS = 124;
            st.slen = (byte)mlen;
            Encoding win1251 = Encoding.GetEncoding(1251);
            Encoding unicode = Encoding.Unicode;
            byte[] unicodeBytes = unicode.GetBytes(msg);
            byte[] win1251bytes = Encoding.Convert(unicode, win1251, unicodeBytes);
             
            if(count <= 0) 
            {
                for (int i = 0; i < mlen; i++)
                    st.str1[i] = win1251bytes[i];

                RF_Buff = Serialize(st); // в структуру
                return PacketSize;
            }

           
            int rslen = 0;
            byte* pstr = null;

            int cr;
            int part;

            for (rslen = 0; rslen < 11; rslen++)
                st.str1[rslen] = win1251bytes[rslen];
            
            
             unsafe
             {
                 // CRC_B2 is set only on this multi-block path, after str1 is filled, and covers
                 // the 16 bytes starting at Cmd.
                 st.CRC_B2 = WMB_CRC((byte*)&st.Cmd, 16);
             }

            // Chunks fill str2 onward, and the loop breaks as soon as all mlen bytes are copied.
            // For mlen 40 this fills str2 completely and 13 bytes of str3.
            for (part = 0; part < Parts + 1; part++)
            {

                switch (part)
                {
                    case 0:
                        pstr = st.str2;
                        break;
                    case 1:
                        pstr = st.str3;
                        break;
                    case 2:
                        pstr = st.str4;
                        break;
                    case 3:
                        pstr = st.str5;
                        break;
                    case 4:
                        pstr = st.str6;
                        break;
                    case 5:
                        pstr = st.str7;
                        break;
                    case 6:
                        pstr = st.str8;
                        break;
                    case 7:
                        pstr = st.str9;
                        break;
                }

              
                for (cr = 0; cr < 16 && rslen < mlen; cr++, rslen++) 
                    pstr[cr] = win1251bytes[rslen];

                if (rslen == mlen) break;
            }

            RF_Buff = Serialize(st); // в структуру
            return PacketSize;
        }

        /// <summary>
        /// Uses the same packing as CreateStringCmd, but takes len bytes of prog and places them
        /// from str1 offset 4, so str1 holds 7 of them. slen keeps only the low 8 bits of len.
        /// </summary>
        private unsafe uint CreateStringCmdFromBuf(uint len, UdCmd cmd)
        {

            uint pack;
            if (len > 7)    // в str1 после позиции помещается 7 байт
                pack = len - 7; // длина передачи данных в упаковках
            else pack = 0;

            uint Parts = 0;
            uint last = 0;
            if (pack > 0)
            {
                Parts = (pack / 16) + 2;
                last = pack % 16;
            }
            else
            {
                Parts = 1;
                last = 11 + pack;
            }

            uint rsize;
            if (pack > 0)
                rsize = 9 + (Parts * 16) + last;
            else
                rsize = 30 + last;

            // Example len 100: pack 93, Parts 7, last 13, rsize 134, PacketSize 151 plus 2 = 153.
            // Example len 5: pack 0, Parts 1, last 11, rsize 41, PacketSize 46 plus 2 = 48. On the
            // short path last is always 11, so the 2 is always added there.
            uint PacketSize = rsize + 1 + 2 + (Parts * 2);
            if (last != 0) PacketSize += 2; // если есть не последний полный блок

            StringCmd st = new StringCmd();

            st.Head = SetCommonField(new CmdHead(), (int)rsize);
            st.Cmd = (ushort)cmd;
            sendCmd = cmd;
            st.DIFS = DIF_VAR;
            st.VIFS = 124;
            st.slen = (byte)len;

            if (len <= 7)
            {
                for (int i = 0; i < len; i++)
                    st.str1[i + 4] = prog[i];

                RF_Buff = Serialize(st); // в структуру
                return PacketSize;
            }
            

            int rslen = 0;
            byte* pstr = null;
            int part;


            for (rslen = 0; rslen < 7; rslen++)
                st.str1[rslen + 4] = prog[rslen];

            unsafe
            {
                st.CRC_B2 = WMB_CRC((byte*)&st.Cmd, 16);
            }

            for (part = 0; part < Parts + 1; part++)
            {

                switch (part)
                {
                    case 0:
                        pstr = st.str2;
                        break;
                    case 1:
                        pstr = st.str3;
                        break;
                    case 2:
                        pstr = st.str4;
                        break;
                    case 3:
                        pstr = st.str5;
                        break;
                    case 4:
                        pstr = st.str6;
                        break;
                    case 5:
                        pstr = st.str7;
                        break;
                    case 6:
                        pstr = st.str8;
                        break;
                    case 7:
                        pstr = st.str9;
                        break;
                }

                int cr;
                for (cr = 0; cr < 16 && rslen < len; cr++, rslen++)
                    pstr[cr] = prog[rslen];

                if (rslen == len) break;
            }

            RF_Buff = Serialize(st); // в структуру
            return PacketSize;

        }
       
        private void WriteLog(String txt)
        {
            
        }
    }
}
