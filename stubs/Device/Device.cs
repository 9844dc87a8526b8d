// Заглушка (stand-in) концентраторов "Гермес" за радиомодемом ExRF - для запуска и тестов
// конфигуратора без оборудования. Работает на втором конце пары псевдотерминалов (socat),
// первый конец которой программа видит как COM порт.
// Модем отвечает OK на каждую команду RM+...\r и помнит канал. Каждый концентратор принимает
// кадры со своим адресом (и широковещательные) с верными CRC и отвечает той структурой,
// которую читает ParsePacket, из своего состояния: что записано, то и читается.
// Структуры кадров и CRC - из SollaNor.exe.
//
// Запуск: Device.exe <порт> <папка> <файл приборов> <адрес>:<код устройства> ...
// Файл приборов - строки "тип;номер;версия;производитель;показание", как в .grm.
// Принятая прошивка пишется в <папка>/fw<адрес>.bin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace SollaNor.Stubs
{
    class Device
    {
        static FileStream port;
        static readonly List<Hermes> hermes = new List<Hermes>();
        static int channel;                 // канал модема
        static byte[] held;                 // ответ, ждущий переключения модема на канал 5

        static void Main(string[] args)
        {
            port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            List<DevDefin> meters = new List<DevDefin>();
            List<uint> values = new List<uint>();
            foreach (string line in File.ReadAllLines(args[2]))
            {
                string[] s = line.Split(';');
                if (s.Length < 5 || line.StartsWith("//")) continue;
                string m = s[3].ToUpper();
                meters.Add(new DevDefin { Type = Garvevia.ConvertStringToType(s[0]), Id = Convert.ToUInt32(s[1], 16),
                    Version = Convert.ToByte(s[2]), Man = (ushort)(((m[0] - 0x40) << 10) + ((m[1] - 0x40) << 5) + (m[2] - 0x40)) });
                values.Add(Convert.ToUInt32(s[4]));
            }
            for (int i = 3; i < args.Length; i++)
            {
                string[] s = args[i].Split(':');
                hermes.Add(new Hermes(Convert.ToUInt32(s[0], 16), Convert.ToUInt16(s[1], 16), args[1], meters, values));
            }

            byte[] buf = new byte[4096];
            int n = 0, k, used;
            while ((k = port.Read(buf, n, buf.Length - n)) > 0)
            {
                for (n += k; n > 0 && (used = Take(buf, n)) > 0; n -= used)
                    Array.Copy(buf, used, buf, 0, n - used);
            }
        }

        // разбор начала буфера: команда модема или кадр; возвращает число взятых байт, 0 - ждать ещё
        static int Take(byte[] buf, int n)
        {
            if (buf[0] == 'R')
            {
                if (n < 3) return 0;
                if (buf[1] == 'M' && buf[2] == '+')
                {
                    int end = Array.IndexOf(buf, (byte)'\r', 0, n);
                    if (end < 0) return 0;
                    Modem(Encoding.ASCII.GetString(buf, 3, end - 3));
                    return end + 1;
                }
            }
            int len = Wire(buf[0]);
            if (buf[0] < 9) return 1;               // не кадр (хвост прошлой передачи)
            if (n < len) return 0;
            byte[] f = new byte[len];
            Array.Copy(buf, f, len);
            Frame(f);
            return len;
        }

        static void Modem(string cmd)
        {
            if (cmd.StartsWith("CH=")) channel = Convert.ToInt32(cmd.Substring(3));
            Write(Encoding.ASCII.GetBytes("OK\r\n"));
            if (held != null && channel == 5)
            {
                Thread.Sleep(400);
                Write(held);
                held = null;
            }
        }

        static void Frame(byte[] f)
        {
            if (Garvevia.FrameCRC(f, false)) return;        // кадр с ошибкой CRC не принимается
            CmdHead head = Read<CmdHead>(f);
            foreach (Hermes h in hermes.ToArray())
            {
                if (head.IdNum != h.Addr && head.IdNum != uint.MaxValue) continue;
                if (head.IdNum == uint.MaxValue) Thread.Sleep(400);     // ответы на поиск по очереди
                byte[] ack = h.Command(f);
                if (ack == null) continue;
                if (h.Journal && channel != 5) held = ack;                // выгрузка идет на канале 5
                else Write(ack);
            }
        }

        public static void Reset()
        {
            channel = 0;
            held = null;
        }

        static void Write(byte[] b)
        {
            port.Write(b, 0, b.Length);
            port.Flush();
        }

        // длина кадра формата A на линии по L-полю
        public static int Wire(int L)
        {
            return L + 3 + 2 * ((L + 6) / 16);
        }

        public static T Read<T>(byte[] b) where T : struct
        {
            byte[] tmp = new byte[Math.Max(b.Length, Marshal.SizeOf(typeof(T)))];
            Array.Copy(b, tmp, b.Length);
            GCHandle h = GCHandle.Alloc(tmp, GCHandleType.Pinned);
            T s = (T)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(T));
            h.Free();
            return s;
        }

        public static byte[] Bytes<T>(T s) where T : struct
        {
            byte[] b = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle h = GCHandle.Alloc(b, GCHandleType.Pinned);
            Marshal.StructureToPtr(s, h.AddrOfPinnedObject(), false);
            h.Free();
            return b;
        }
    }
}
