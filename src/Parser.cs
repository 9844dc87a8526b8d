/*
 * Decodes frames handed over through msgQueue and prints them through parent.RfOut. DoWork polls
 * every 100 ms and takes at most one frame per pass. ParseMessage prints the header, copies the
 * payload into DatBuf without the two CRC bytes that follow each block, and prefixes it with a
 * two-byte length. ParseValue then walks the DIF/VIF records, with ParseVif choosing a data length
 * and a scaling routine by DevType. Message, DatBuf and DevType are overwritten for each frame, so
 * all record parsing reads the most recently dequeued frame.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SollaNor
{
    public partial class Parser
    {
        Garvevia parent;
        byte[] Message;
        public Queue<byte[]> msgQueue = new Queue<byte[]>();
        /// <summary>
        /// DatBuf holds the rebuilt frame: bytes 0-1 its length, bytes 2-9 the address fields, then
        /// the payload. Its 256 bytes cap every parse loop.
        /// </summary>
        byte[] DatBuf = new byte[256];

        TempDev TDevice = new TempDev();
        bool bAnsver = false;
        bool bRequest = false;
        bool bSlave = false;
        bool bPM = false;
        bool bIC = false;

        /// <summary>
        /// Set from the frame's type byte, DevType selects the scaling in ParseVif. The values 2,
        /// 3, 4, 6/7/22 and 25 are the codes ConvertTypeToString shows as EM, GM, HM, WWM/WM/CWM
        /// and PM.
        /// </summary>
        byte DevType = 0;

        /// <summary>
        /// volatile, so a stop requested from another thread is seen by the loop in DoWork.
        /// </summary>
        volatile bool _shouldStop = false;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Record
        {
            public uint GermID;
            public ushort Man;
            public uint DevID;
            public byte Vers;
            public byte Type;
            public TimeRss trs;
        }

        /// <summary>
        /// TimeRss packs to 8 bytes, which makes Record 20 bytes: 4 + 2 + 4 + 1 + 1, then the time
        /// and a signed RSSI.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TimeRss
        {
            public ushort year;
            public byte month;
            public byte day;
            public byte hour;
            public byte min;
            public byte sec;
            public sbyte rssi;
        }

        [DllImport("msvcrt.dll", EntryPoint = "MemCpy")]
        public static extern IntPtr MemCpy(IntPtr dest,
                                            IntPtr src,
                                            int count);
        public Parser(Garvevia p)
        {
            this.parent = p;
        }

        /// <summary>
        /// Each pass sleeps 100 ms and dequeues at most one frame, so a backlog of five frames
        /// takes about half a second to clear. The loop ends at the next check of _shouldStop after
        /// RequestStop.
        /// </summary>
        public void DoWork()
        {
            while (!_shouldStop)
            {
                System.Threading.Thread.Sleep(100);
                if (Type.GetType("Mono.Runtime") == null) System.Windows.Forms.Application.DoEvents();
                else parent.PollPort();     // Mono: окна не потокобезопасны, а DataReceived не вызывается
                if (msgQueue.Count != 0)
                {
                    Message = msgQueue.Dequeue();
                    ParseMessage();
                }
            }
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }

        /// <summary>
        /// Writes tcnt tab characters; zero or a negative count writes none.
        /// </summary>
        public void AddTab(int tcnt)
        {
            for (int i = 0; i < tcnt; i++)
            {
                parent.RfOut("\t");
            }
        }

        /*************************************************************/
        public unsafe string GetIDString(byte* p)
        {
            // Reads four bytes least significant first and prints them most significant first, so
            // 78 56 34 12 becomes 12345678.
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", *(p + 3), *(p + 2), *(p + 1), *(p));
        }
        //---------------------------------------------------------- 
        public string GetDimString(byte type)
        {
            // Maps a VIF code to a unit suffix; unlisted codes give an empty string.
            string s = "";
            switch (type)
            {
                case 0x03:
                    s = " Вт.час";
                    break;
                case 0x04:
                    s = "*10 Вт.час";
                    break;
                case 0x0D:
                    s = "*100 кдж";
                    break;
                case 0x12:
                    s = "*0,1 литров";
                    break;
                case 0x13:
                    s = " литров";
                    break;
                case 0x14:
                    s = "*10 литров";
                    break;
                case 0x6E:
                    s = " импульсов";
                    break;
            }
            return s;
        }
        //---------------------------------------------------------- 
        public unsafe string GetValueString(byte* p)
        {
            uint Val;
            // Little-endian 32-bit value: bytes 10 27 00 00 give 10000.
            Val = (uint)(*p + *(p + 1) * 256U + *(p + 2) * 65536U + *(p + 3) * 16777216U);
            return string.Format("{0}", Val);
        }
        //---------------------------------------------------------- 
        public static string ConvertTypeToString(byte type)
        {
            // Unlisted type codes show as ???.
            string s = "???";
            switch (type)
            {
                case 0x02:
                    s = "EM";
                    break;
                case 0x03:
                    s = "GM";
                    break;
                case 0x04:
                    s = "HM";
                    break;
                case 0x06:
                    s = "WWM";
                    break;
                case 0x07:
                    s = "WM";
                    break;
                case 0x16:
                    s = "CWM";
                    break;
                case 0x19:
                    s = "PM";
                    break;
                case 0x31:
                    s = "MUC";
                    break;
                case 0x36:
                    s = "MDM";
                    break;
                case 0x37:
                    s = "IC";
                    break;
            }
            return s;
        }
        //---------------------------------------------------------- 
        public static String ManToString(ushort man)
        {
            // Unpacks three 5-bit letters, each offset by 0x40 so that 1 is A. The middle letter
            // joins bits 8-9 (moved to positions 3-4) with bits 5-7. Example: 0x0443 =
            // (1<<10)|(2<<5)|3 gives ABC.
            return new string(new char[]{
                (char)(((man & 0x7C00) >> 10) + 0x40),
                (char)(((man & 0x0300) >> 5) + ((man & 0x00E0) >> 5) + 0x40),
                (char)((man & 0x1F) + 0x40)});
        }
        //---------------------------------------------------------- 
        public static unsafe ushort WMB_CRC(byte* p, int len)
        {
            // CRC-16 computed bit by bit, most significant bit first, with polynomial 0x3D65 and
            // start value 0. The result is inverted and its two bytes swapped, so on a
            // little-endian machine the high CRC byte lands first in memory.
            ushort crc = 0;
            ushort res;
            for (int i = 0; i < len; ++i)
            {
                crc ^= (ushort)(p[i] << 8);
                for (int j = 0; j < 8; ++j)
                {
                    res = (ushort)(crc & 0x8000);
                    crc <<= 1;
                    if (res != 0)
                    {
                        crc ^= 0x3D65;
                    }
                }
            }
            crc ^= 0xFFFF;
            crc = (ushort)(((crc & 0xFF00) >> 8) + ((crc & 0x00FF) << 8));
            return crc;
        }
        //---------------------------------------------------------- 
        public unsafe void MemCpy(byte* destptr, byte* srcptr, int num)
        {
            // Copies forward one byte at a time; a num of 0 or less copies nothing.
            for (int i = 0; i < num; i++)
            {
                destptr[i] = srcptr[i];
            }
        }

        //---------------------------------------------------------- 
        private void ParseListen()
        {
            DateTime dt = DateTime.Now;
            string str = "";
            // Reads the Record from DatBuf offset 0. Out-of-range time fields are replaced below,
            // so DateTime accepts most bad input.
            Record devInfo = parent.Deserialize<Record>(DatBuf);

            if (devInfo.trs.year > 2050) { devInfo.trs.year = 1970; };
            if (devInfo.trs.month > 12) { devInfo.trs.month = 01; };
            if (devInfo.trs.day > 31) { devInfo.trs.day = 01; };
            // An hour of 24 passes this check, but DateTime rejects it. That case, a year or month
            // of 0, or a day past the month's end (31 in a 30-day month) all throw, and the entry
            // is dropped without output.
            if (devInfo.trs.hour > 24) { devInfo.trs.hour = 00; };
            if (devInfo.trs.min > 59) { devInfo.trs.min = 00; };
            if (devInfo.trs.sec > 59) { devInfo.trs.sec = 00; };

            ushort temp1 = devInfo.trs.month;

            try
            {
                dt = new DateTime((int)devInfo.trs.year, temp1, (int)devInfo.trs.day, (int)devInfo.trs.hour, (int)devInfo.trs.min, (int)devInfo.trs.sec);
            }
            catch (Exception)
            {
                return;
            }
            str = String.Format("ID = {0:X8}: {1} {2:X8} {3} {4} {5} RSSI = {6}\r\n", devInfo.GermID, ManToString(devInfo.Man), devInfo.DevID, devInfo.Vers.ToString(), ConvertTypeToString(devInfo.Type), String.Format("{0:dd/MM/yyy  HH:mm:ss}", dt), devInfo.trs.rssi.ToString());
            parent.RfOut(str);
        }
        //---------------------------------------------------------- 
        private void ParseValue(int index)
        {
            byte dif;
            ushort fullvif;
            // num is the little-endian length in DatBuf[0..1], clamped to the 256-byte buffer.
            int num = (ushort)((uint)DatBuf[0] + ((uint)DatBuf[1] << 8));
            if (num > DatBuf.Length) num = DatBuf.Length;

            // Each record is a DIF byte, a VIF byte and, if VIF bit 7 is set, one more byte joined
            // as VIF << 8 | next; FD then 17 gives 0xFD17. ParseVif returns the data length to
            // skip. Its 1000 means stop, which ends the loop because num is at most 256.
            while (index < num)
            {
                if (!DatBufHas(index, 2)) break;
                dif = DatBuf[index++];

                ushort vif = (ushort)DatBuf[index++];
                if ((vif & 0x80) != 0)
                {
                    if (!DatBufHas(index, 1)) break;
                    fullvif = (ushort)((vif << 8) | DatBuf[index++]);
                }
                else
                {
                    fullvif = vif;
                }
                index += ParseVif(index, dif, fullvif, DevType);
            }
        }
        //---------------------------------------------------------- 
        private void ParseWater()
        {
            byte dif;
            // Starts at 10, the first byte after the copied address fields, rather than at the 23
            // that ParseMessage passes to ParseValue.
            int index = 10; // после адреса устройства
            ushort fullvif;
            int num = (ushort)((uint)DatBuf[0] + ((uint)DatBuf[1] << 8));
            if (num > DatBuf.Length) num = DatBuf.Length;

            while (index < num)
            {
                if (!DatBufHas(index, 2)) break;
                dif = DatBuf[index++];

                ushort vif = (ushort)DatBuf[index++];
                if ((vif & 0x80) != 0)
                {
                    if (!DatBufHas(index, 1)) break;
                    fullvif = (ushort)((vif << 8) | DatBuf[index++]);
                }
                else
                {
                    fullvif = vif;
                }
                index += ParseVif(index, dif, fullvif, DevType);
            }
        }
        //---------------------------------------------------------- 
        private int ParseVif(int index, byte DIF, ushort VIF, byte DevType)
        {
            int ret = 0;
            short temp16;
            long val;

            // temp16 is the next two bytes as a signed little-endian value, or 0 when fewer than
            // two remain. Only the DIF 0x02 branch uses it.
            temp16 = DatBufHas(index, 2) ? (short)((uint)DatBuf[index] + ((uint)DatBuf[index + 1] << 8)) : (short)0;

            parent.RfOut(string.Format("DIF = {0:X2} VIF = {1:X4}\t", DIF, VIF));

            // Any VIF with a high byte came from an extension byte and is handled separately.
            if ((VIF & 0xff00) != 0)
                return ParseExtendedVif(index, DIF, VIF);

            // The DIF sets the data length returned to the caller: 1, 2, 3, 4, 4 and 6 bytes for
            // 0x01-0x06, 1-4 bytes for 0x09-0x0C, and 6 for 0x0E. 0x0D and unlisted codes return
            // 1000 to stop the walk, as do missing data bytes. Only DIF 0x02, 0x04 and 0x06 print
            // anything.
            switch (DIF)
            {
                case 0x01:
                    return 1;
                case 0x02:
                    if (!DatBufHas(index, 2)) return 1000;
                    // VIF 0x26 prints the value as hours. Other 2-byte values are printed only
                    // when DevType is 4.
                    if (VIF == 0x26)
                    {
                        parent.RfOut(string.Format("Период нормальной работы: {0} час\r\n", temp16));
                        return 2;
                    }
                    else
                    {
                        switch (DevType)
                        {
                            case 4:
                                {
                                    HeatResult2((short)temp16, VIF);
                                    break;
                                }
                        }
                        return 2;
                    }
                case 0x03:
                    return 3;
                case 0x04: // 4-х байтное значение
                    {
                        if (!DatBufHas(index, 4)) return 1000;
                        if (VIF == 0x6D)
                        {
                            // index - 2 points back at the DIF, since the DIF and a one-byte VIF
                            // were just consumed. ParseDatTime reads the DIF to choose the format.
                            ParseDatTime(index - 2);
                            return 4;
                        }


                        // The value is assembled as an int, so a top byte of 0x80 or more makes
                        // val negative; bytes 00 00 00 80 give -2147483648.
                        ret = DatBuf[index] + (DatBuf[index + 1] << 8) + (DatBuf[index + 2] << 16) + (DatBuf[index + 3] << 24);
                        val = ret;

                        switch (DevType)
                        {
                            case 2:
                                {
                                    ElectrResult(val, VIF);
                                    break;
                                }
                            case 3:
                                {
                                    GasResult(val, VIF);
                                    break;
                                }
                            case 4:
                                {
                                    HeatResult(val, VIF);
                                    break;
                                }
                            case 6:
                            case 7:
                            case 22:
                                {
                                    WaterResult(val, VIF);
                                    break;
                                }
                            case 25:  // Импульсные выходы
                                {
                                    ImpResult(val, VIF);
                                    break;
                                }
                        }
                        return 4;
                    }
                case 0x05:  // 4-х байтное значение
                    return 4;
                case 0x06:  // 6-и байтное значение
                    if (!DatBufHas(index, 6)) return 1000;
                    if (VIF == 0x6D)
                    {
                        ParseDatTime(index - 2);
                        return 6;
                    }
                    else return 6;
                case 0x09:
                    return 1;
                case 0x0A:
                    return 2;
                case 0x0B:
                    return 3;
                case 0x0C:
                    return 4;
                case 0x0D:  // Конец массива сообщения
                    return 1000;
                case 0x0E:
                    return 6;
                default:
                    return 1000;
            }
        }
        //---------------------------------------------------------- 
        private bool DatBufHas(int index, int count)
        {
            return index >= 0 && index + count <= DatBuf.Length;
        }
        //---------------------------------------------------------- 
        private float WaterResult(long val, ushort VIF)
        {
            // res is in litres and is printed divided by 1000. VIF 0x13 with 12345 gives 12345
            // litres, shown as 12.345 cubic metres; 0x12 scales by 0.1 and 0x14 by 10. An unlisted
            // VIF returns -1.
            float res = -1;
            switch (VIF)
            {
                case 0x12:
                    res = val * 0.1f; // литр
                    break;
                case 0x13:
                    res = (float)val; // литр
                    break;
                case 0x14:
                    res = val * 10f; // литр
                    break;
                default:
                    parent.RfOut("Ошибочное значение VIF" + "\r\n");
                    return (res);
            }
            parent.RfOut(string.Format("Объем воды: {0} м.куб" + "\r\n", res / 1000));
            return (res);
        }
        //---------------------------------------------------------- 
        private void GasResult(long val, ushort VIF)
        {
            float res = -1;
            switch (VIF)
            {
                // 19 and 20 are the decimal forms of 0x13 and 0x14: litres and tens of litres.
                case 19:
                    res = (float)val; // литр
                    break;
                case 20:
                    res = val * 10f; // литр
                    break;
                default:
                    parent.RfOut("Ошибочное значение VIF" + "\r\n");
                    return;
            }
            parent.RfOut(string.Format("Показания: {0} литр." + "\r\n", res));
        }
        //---------------------------------------------------------- 
        private void ElectrResult(long val, ushort VIF)
        {
            float res = -1;
            switch (VIF)
            {
                // Both cases convert to kWh. VIF 3 values are divided by 1000 and VIF 4 values by
                // 100, so 123456 with VIF 4 prints 1234.56.
                case 3:
                    res = val / 1000f;
                    break;
                case 4:
                    res = val / 100f;
                    break;
                default:
                    parent.RfOut("Ошибочное значение VIF" + "\r\n");
                    return;
            }
            parent.RfOut(string.Format("Показания: {0} квт/час" + "\r\n", res));
        }
        //---------------------------------------------------------- 
        private void ImpResult(long val, ushort VIF)
        {
            switch (VIF)
            {
                case 110:
                    break;
                default:
                    parent.RfOut("Ошибочное значение VIF" + "\r\n");
                    return;
            }
            parent.RfOut(string.Format("Показания: {0} имп." + "\r\n", val));
        }
        //---------------------------------------------------------- 
        private void HeatResult(long val, ushort VIF)
        {
            float res = -1;
            switch (VIF)
            {
                // Both VIFs divide by 10000, so 12345 prints 1.2345.
                case 0x0D:
                    res = val / 10000f;
                    parent.RfOut(string.Format("Тепловая энергия: {0} Гкал" + "\r\n", res));
                    break;
                case 0x12:
                    res = val / 10000f;
                    parent.RfOut(string.Format("Объем теплоносителя: {0} м.куб" + "\r\n", res));
                    break;
                default:
                    parent.RfOut("Ошибочное значение VIF" + "\r\n");
                    return;
            }
        }
        //---------------------------------------------------------- 
        private void HeatResult2(short val, ushort VIF)
        {
            float res = -1;
            // The value is scaled by 0.01 before the VIF is checked, so 6550 prints 65.5 and a
            // negative short gives a negative temperature.
            res = val * 0.01f;
            switch (VIF)
            {
                case 0x59:
                    parent.RfOut(string.Format("Температура на подающем трубопроводе:  {0}  °С" + "\r\n", res));
                    break;
                case 0x5D:
                    parent.RfOut(string.Format("Температура на обратном трубопроводе:  {0}  °С" + "\r\n", res));
                    break;
                default:
                    parent.RfOut("Ошибочное значение VIF" + "\r\n");
                    return;
            }
        }

        //---------------------------------------------------------- 
        private int ParseExtendedVif(int index, byte DIF, ushort VIF)
        {
            String DatStr = string.Empty;
            // For 0xFD17 the DIF doubles as the length returned. Only DIF 1 and 2 print a value;
            // any other DIF prints an empty string.
            if (VIF == 0xFD17)
            {
                parent.RfOut("Flags: ");
                switch (DIF)
                {
                    case 1:
                        if (!DatBufHas(index, 1)) return 1000;
                        DatStr = String.Format("{0:X2}\r\n", DatBuf[index]);
                        break;
                    case 2:
                        if (!DatBufHas(index, 2)) return 1000;
                        DatStr = String.Format("{0:X4}\r\n", DatBuf[index] + (DatBuf[index + 1] << 8));
                        break;
                }
                parent.RfOut(DatStr);
                return DIF;
            }
            else
            if ((DIF == 0x0A) && (VIF == 0xFD0E))
            {
                // Prints the high byte first as two hex digits, so bytes 05 02 give 02.05.
                if (!DatBufHas(index, 2)) return 1000;
                parent.RfOut(String.Format("Firmware Ver: {0:X2}.{1:X2}\r\n", DatBuf[index + 1], DatBuf[index]));
                return 2;
            }
            else
            if ((DIF == 0x02) && (VIF == 0xFF12))    // Firmware Id
            {
                if (!DatBufHas(index, 2)) return 1000;
                parent.RfOut(String.Format("Firmware Id: {0:X2}{1:X2}\r\n", DatBuf[index + 1], DatBuf[index]));
                return 2;
            }
            // RSSI is printed as a signed byte. Like any unmatched VIF, it falls through to return
            // DIF + 3, which is 4 for DIF 1.
            if (VIF == 0xFF17)      // RSSI
            {
                if (!DatBufHas(index, 1)) return 1000;
                parent.RfOut(String.Format("RSSI = {0}\r\n", (sbyte)DatBuf[index]));
            }
            return (DIF + 3);
        }

        //---------------------------------------------------------- 
        // разбор кадра из очереди: блок адреса, затем записи DIF/VIF
        //---------------------------------------------------------- 
        private unsafe void ParseMessage()
        {
            // Frames shorter than the first block plus its two CRC bytes are ignored.
            int num = Message.Length;
            if (num < 12) return;

            fixed (byte* p = Message)
            {
                // Header bytes: 1 is C, 2-3 the manufacturer, 4-7 the ID, 8 the version, 9 the
                // type.
                DevType = p[9];
                parent.RfOut(String.Format("\r\nC = {0:X2}  {1}  ID = {2}  Вер. = {3}  Тип = {4}\r\n",
                    p[1], ManToString((ushort)(p[2] + (p[3] << 8))), GetIDString(p + 4), p[8], ConvertTypeToString(p[9])));
            }

            // DatBuf: [длина(2)][Man, ID, версия, тип][записи DIF/VIF], CRC блоков убираем
            Array.Copy(Message, 2, DatBuf, 2, 8);
            int len = 10;
            // rest is the payload count: Message[0] counts the bytes after itself without CRCs,
            // and nine of them (C through type) sit in the first block. Each later block gives up
            // to 16 bytes and is followed by two CRC bytes, hence pos += 18. Example L 46: rest
            // 37, copied as 16, 16 and 5 bytes from offsets 12, 30 and 48, so len ends at 47.
            int rest = Message[0] - 9;
            for (int pos = 12; rest > 0 && pos < num; pos += 18, rest -= 16)
            {
                int cnt = Math.Min(Math.Min(rest, 16), num - pos);
                Array.Copy(Message, pos, DatBuf, len, cnt);
                len += cnt;
            }
            // The length overwrites the L and C bytes in DatBuf[0..1], which ParseValue reads as
            // its record limit.
            DatBuf[0] = (byte)(len & 0xFF);
            DatBuf[1] = (byte)(len >> 8);

            ParseValue(23);     // записи после CI поля и длинного заголовка (13 байт)
            parent.RfOut("\r\n");
        }

        //---------------------------------------------------------- 
        // дата и время записи, DIF в DatBuf[index]: 4 байта - тип F, 6 байт - тип I
        //---------------------------------------------------------- 
        private void ParseDatTime(int index)
        {
            // p skips the DIF and VIF. A 6-byte field starts with seconds; a 4-byte field has none
            // and shows 00.
            int p = index + 2;
            int sec = 0;
            if (DatBuf[index] == 0x06) sec = DatBuf[p++] & 0x3F;
            int min = DatBuf[p] & 0x3F;
            int hour = DatBuf[p + 1] & 0x1F;
            int day = DatBuf[p + 2] & 0x1F;
            int month = DatBuf[p + 3] & 0x0F;
            // The year takes its low bits from bits 5-7 of the day byte and its high bits from
            // bits 4-7 of the month byte. Example: day byte 0x8F gives day 15 and low bits 4, and
            // month byte 0x23 gives month 3 and high bits 16, so the field is 20. A field of 80 or
            // less is added to 2000, otherwise to 1900.
            int year = ((DatBuf[p + 2] & 0xE0) >> 5) + ((DatBuf[p + 3] & 0xF0) >> 1);
            year += (year <= 80) ? 2000 : 1900;
            parent.RfOut(String.Format("Дата и время: {0:D2}.{1:D2}.{2:D4}  {3:D2}:{4:D2}:{5:D2}\r\n", day, month, year, hour, min, sec));
        }
    }
}
