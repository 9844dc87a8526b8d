// Заглушка (stand-in): один концентратор "Гермес" и его состояние, см. Device.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SollaNor.Stubs
{
    class Hermes
    {
        public uint Addr;                   // адрес (BCD)
        public ushort Code;                 // код устройства: 0x41xx - PM, 0x37xx - IC
        public bool Journal;                // последний ответ - начало выгрузки журнала
        readonly string dir;
        readonly List<DevDefin> meters;
        readonly List<uint> values;
        byte[] head;                        // заголовок ответа

        TimeSpan clock;
        readonly List<TempDev?> heard = new List<TempDev?>();
        readonly List<TempDev?> main = new List<TempDev?>();
        readonly List<TempDev?> slaves = new List<TempDev?>();
        readonly List<ItfDevice?> itf = new List<ItfDevice?>();
        string domain = ";", script = ";";
        byte post = 7;
        ushort period = 1, gsm, rflen = 64, omode;
        CmdEth eth;
        bool journalCleared;
        MemoryStream firmware;

        public Hermes(uint addr, ushort code, string dir, List<DevDefin> meters, List<uint> values)
        {
            Addr = addr;
            Code = code;
            this.dir = dir;
            this.meters = meters;
            this.values = values;
            for (int i = 0; i < meters.Count; i++)
                heard.Add(new TempDev { Device = meters[i], RSSI = (sbyte)(-50 - 3 * i), Index = (ushort)i });
        }

        public byte[] Command(byte[] f)
        {
            CmdHead ah = Device.Read<CmdHead>(f);       // ответ с заголовком команды и адресом концентратора
            ah.link.C_field = 0;
            ah.link.Man = ah.Man;
            ah.link.IdNum = ah.IdNum = Addr;
            ah.link.Version = ah.Version;
            ah.link.Type = ah.Type;
            head = Device.Bytes(ah);
            Journal = false;

            CmdOne one = Device.Read<CmdOne>(f);
            CmdDevice dev = Device.Read<CmdDevice>(f);
            switch ((UdCmd)one.Cmd)
            {
                case UdCmd.UD_RMAIN:
                    return Ack(new MainAck { Device = Code, Version = 0x0105, SoftID = 0x3A21, BuildNum = 15 << 10 | 3 << 5 | 24, Time = 1234 });
                case UdCmd.UD_WRTC:
                    CmdTime t = Device.Read<CmdTime>(f);
                    clock = new DateTime(t.year, t.month, t.day, t.hour, t.minute, t.second) - DateTime.Now;
                    goto case UdCmd.UD_RRTC;
                case UdCmd.UD_RRTC:
                    DateTime now = DateTime.Now + clock;
                    return Ack(new AckTime { year = (ushort)now.Year, month = (byte)now.Month, day = (byte)now.Day,
                        hour = (byte)now.Hour, minute = (byte)now.Minute, second = (byte)now.Second });
                case UdCmd.UD_RLINK: return List(slaves, one.val);
                case UdCmd.UD_WLINK: return Snd(Add(slaves, new TempDev { Device = dev.Defin, RSSI = (sbyte)dev.DevFlag }));
                case UdCmd.UD_DLINK: return Snd(Delete(slaves, one.val));
                case UdCmd.UD_RDOM: return Str(domain);
                case UdCmd.UD_RSQR: return Str(script);
                case UdCmd.UD_WDOM: domain = Text(f); return Snd(0);
                case UdCmd.UD_WSQR: script = Text(f); return Snd(0);
                case UdCmd.UD_RPOST: return Ack(new PostAck { time = post });
                case UdCmd.UD_WPOST: post = (byte)one.val; return Snd(0);
                case UdCmd.UD_RRFP:
                    return Ack(new AckRF { Carrier = 1093493, Channel = 0, PAValue = 0xC0, RXAtten = 0, DVGA = 1, Amplitude = 3, Thresold = -2, LNA = 0 });
                case UdCmd.UD_RMLIST: return List(main, one.val);
                case UdCmd.UD_WMLIST: return Snd(Add(main, new TempDev { Device = dev.Defin }));
                case UdCmd.UD_DMLIST: return Snd(Delete(main, one.val));
                case UdCmd.UD_CMLIST: main.Clear(); return Snd(0);
                case UdCmd.UD_RTLIST: return List(heard, one.val);
                case UdCmd.UD_DTLIST: return Snd(Delete(heard, one.val));
                case UdCmd.UD_CTLIST: heard.Clear(); return Snd(0);
                case UdCmd.UD_RPERIOD: return Snd(period);
                case UdCmd.UD_WPERIOD: period = one.val; return Snd(0);
                case UdCmd.UD_RGSM: return Snd(gsm);
                case UdCmd.UD_WGSM: gsm = one.val; return Snd(0);
                case UdCmd.UD_CJOURNAL: journalCleared = true; return Snd(0);
                case UdCmd.UD_RILIST: return ItfList(one.val);
                case UdCmd.UD_WILIST: return Snd(AddItf(Device.Read<CmdSerial>(f)));
                case UdCmd.UD_DILIST: return Snd(Delete(itf, one.val));
                case UdCmd.UD_CILIST: itf.Clear(); return Snd(0);
                case UdCmd.UD_RRFLEN: return Snd(rflen);
                case UdCmd.UD_WRFLEN: rflen = one.val; return Snd(rflen);
                case UdCmd.UD_ROMODE: return Snd(omode);
                case UdCmd.UD_WOMODE: omode = one.val; return Snd(0);
                case UdCmd.UD_PLSTART: firmware = new MemoryStream(); return Snd(0);
                case UdCmd.UD_PLLOAD: return Snd(Load(f));
                case UdCmd.UD_PLEND:
                    File.WriteAllBytes(Path.Combine(dir, String.Format("fw{0:X8}.bin", Addr)), firmware.ToArray());
                    return Snd(0);
                case UdCmd.UD_RETH:
                    return Ack(new EthAck { my_ip = eth.my_ip, ip_gateway = eth.ip_gateway, ip_subnet = eth.ip_subnet, ip_dns = eth.ip_dns, ip_server = eth.ip_server });
                case UdCmd.UD_WETH: eth = Device.Read<CmdEth>(f); return Snd(0);
                case UdCmd.UD_TVAL: return JournalRecord(Device.Read<CmdVal>(f).RecInfo);
                case UdCmd.UD_WRCFR:
                case UdCmd.UD_TRANS:
                case UdCmd.UD_REQ:
                case UdCmd.UD_BROAD:
                case UdCmd.UD_SPROT:
                case UdCmd.UD_RPROT:
                    return Snd(0);
                case UdCmd.UD_MEAS:
                case UdCmd.UD_TMEM: return Snd(1);
                case UdCmd.UD_TGSM:
                case UdCmd.UD_TETH:
                case UdCmd.UD_TCAN:
                case UdCmd.UD_T232:
                case UdCmd.UD_T485:
                    return Snd((Code >> 8) == 0x41 ? 1u : 0u);     // интерфейсы есть только у PM
                case UdCmd.UD_WID:
                    byte[] ack = Snd(0);                            // отвечает ещё со старым адресом
                    Addr = dev.Defin.Id;
                    Code = dev.Defin.Man;
                    return ack;
                case UdCmd.UD_RESET:
                    Device.Reset();                                 // модем и сеанс - в начальное состояние
                    return Snd(0);
            }
            return null;
        }

        // ---------- списки: позиция в списке - индекс записи, пустые позиции - удаленные ----------

        byte[] List(List<TempDev?> list, int from)
        {
            for (int i = from; i < list.Count; i++)
                if (list[i] != null)
                {
                    TempDev d = list[i].Value;
                    return Ack(new ListAck { Device = d.Device, RecFlags = d.RecFlags, RSSI = d.RSSI, index = (ushort)i });
                }
            return Ack(new ListAck { fack = new SndAck { Flags = 0x1A } });
        }

        static uint Add(List<TempDev?> list, TempDev d)
        {
            if (list.Exists(x => x != null && x.Value.Device.Equals(d.Device)))
                return 0xC0000000;                          // есть в списке
            return Put(list, d);
        }

        static uint Put<T>(List<T?> list, T item) where T : struct
        {
            int i = list.IndexOf(null);
            if (i < 0) { i = list.Count; list.Add(item); }
            else list[i] = item;
            return (uint)i;
        }

        static uint Delete<T>(List<T?> list, int i) where T : struct
        {
            if (i >= list.Count || list[i] == null) return 0x80000000;
            list[i] = null;
            return 0;
        }

        byte[] ItfList(int from)
        {
            for (int i = from; i < itf.Count; i++)
                if (itf[i] != null)
                {
                    ItfDevice d = itf[i].Value;
                    return Ack(new ItfListAck { index = (ushort)i, dev_type = d.dev_type, itf_type = d.itf_type, net_adr = d.net_adr,
                        uart_bdr = d.uart_bdr, serial = d.serial, Man = d.Man, Version = d.Version });
                }
            return Ack(new ItfListAck { fl = new SndAck { Flags = 0x1A } });
        }

        uint AddItf(CmdSerial c)
        {
            if (itf.Exists(x => x != null && x.Value.serial == c.serial))
                return 0xC0000000;
            return Put(itf, new ItfDevice { dev_type = c.dev_type, itf_type = c.itf_type, net_adr = c.net_adr,
                uart_bdr = c.uart_bdr, serial = c.serial, Man = c.Man, Version = c.Version });
        }

        // ---------- строки и прошивка: данные StringCmd в str1 (11 байт) и блоках по 16 байт ----------

        static byte[] Payload(byte[] f, int count)
        {
            int start = (int)Marshal.OffsetOf(typeof(StringCmd), "str1");
            byte[] p = new byte[count];
            f = Device.Bytes(Device.Read<StringCmd>(f));       // короткий кадр дополняется нулями
            for (int i = 0; i < count; i++)
                p[i] = f[i < 11 ? start + i : start + 13 + (i - 11) / 16 * 18 + (i - 11) % 16];
            return p;
        }

        static string Text(byte[] f)
        {
            return Encoding.GetEncoding(1251).GetString(Payload(f, Device.Read<StringCmd>(f).slen));
        }

        // часть прошивки: 4 байта позиции, затем данные; в текстовой строке slen включает позицию
        uint Load(byte[] f)
        {
            int slen = Device.Read<StringCmd>(f).slen;
            int count = (Code >> 8) == 0x41 ? slen : slen - 4;
            byte[] p = Payload(f, count + 4);
            firmware.Position = BitConverter.ToUInt32(p, 0);
            firmware.Write(p, 4, count);
            return 0;
        }

        // ---------- журнал ----------

        byte[] JournalRecord(uint recInfo)
        {
            uint id = recInfo == uint.MaxValue ? 0 : recInfo + 1;
            Journal = recInfo == uint.MaxValue;
            if (journalCleared || id >= meters.Count)
                return Rec(uint.MaxValue, new byte[0]);
            DevDefin m = meters[(int)id];
            DateTime t = DateTime.Today + clock;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            if (omode == 1)
            {   // режим прослушивания: запись Record, первые два байта - длина (16)
                w.Write(Device.Bytes(new Garvevia.Record { GermID = 16, Man = m.Man, DevID = m.Id, Vers = m.Version, Type = m.Type,
                    trs = new Parser.TimeRss { year = (ushort)t.Year, month = (byte)t.Month, day = (byte)t.Day, rssi = (sbyte)(-50 - 3 * id) } }));
            }
            else
            {   // [длина][адрес прибора][дата и время, тип F][показание][2 байта]
                w.Write((ushort)20);
                w.Write(Device.Bytes(new Garvevia.DeviceID { Man = m.Man, Serial = m.Id, Vers = m.Version, Type = m.Type }));
                w.Write(new byte[] { 0x04, 0x6D, (byte)t.Minute, (byte)(t.Hour | 0x20), (byte)(t.Day | (t.Year % 100 & 7) << 5), (byte)(t.Month | (t.Year % 100 >> 3) << 4) });
                w.Write(new byte[] { 0x04, (byte)(m.Type == 2 ? 0x03 : m.Type == 4 ? 0x06 : m.Type == 25 ? 0x6E : 0x13) });
                w.Write(values[(int)id]);
                w.Write((ushort)0);
            }
            return Rec(id, ms.ToArray());
        }

        // ---------- ответы ----------

        byte[] Snd(uint flags)
        {
            return Ack(new SndAck { Flags = flags });
        }

        byte[] Str(string s)
        {
            byte[] b = Encoding.GetEncoding(1251).GetBytes(s);
            byte[] data = new byte[b.Length + 2];
            data[0] = (byte)b.Length;
            b.CopyTo(data, 2);
            return Rec(0, data);
        }

        // StringAck: данные в str1 блоками по 16 байт, за каждым CRC
        byte[] Rec(uint size, byte[] data)
        {
            byte[] body = Device.Bytes(new StringAck { strsize = size });
            int start = (int)Marshal.OffsetOf(typeof(StringAck), "str1");
            for (int i = 0; i < data.Length; i++)
                body[start + i / 16 * 18 + i % 16] = data[i];
            return Frame(body, 9 + 16 + 16 + data.Length);
        }

        byte[] Ack<T>(T ack) where T : struct
        {
            byte[] body = Device.Bytes(ack);
            int L = 9;
            while (Device.Wire(L) - 2 < body.Length) L++;   // последний CRC - за структурой
            return Frame(body, L);
        }

        byte[] Frame(byte[] body, int L)
        {
            byte[] buf = new byte[Device.Wire(L)];
            Array.Copy(body, buf, Math.Min(body.Length, buf.Length));
            Array.Copy(head, buf, head.Length);
            buf[0] = (byte)L;
            Garvevia.FrameCRC(buf, true);
            return buf;
        }
    }
}
