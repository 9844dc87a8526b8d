using System;

namespace SollaNor
{
    public partial class Parser
    {
        //---------------------------------------------------------- 
        // разбор кадра из очереди: блок адреса, затем записи DIF/VIF
        //---------------------------------------------------------- 
        private unsafe void ParseMessage()
        {
            int num = Message.Length;
            if (num < 12) return;

            fixed (byte* p = Message)
            {
                DevType = p[9];
                parent.RfOut(String.Format("\r\nC = {0:X2}  {1}  ID = {2}  Вер. = {3}  Тип = {4}\r\n",
                    p[1], ManToString((ushort)(p[2] + (p[3] << 8))), GetIDString(p + 4), p[8], ConvertTypeToString(p[9])));
            }

            // DatBuf: [длина(2)][Man, ID, версия, тип][записи DIF/VIF], CRC блоков убираем
            Array.Copy(Message, 2, DatBuf, 2, 8);
            int len = 10;
            int rest = Message[0] - 9;
            for (int pos = 12; rest > 0 && pos < num; pos += 18, rest -= 16)
            {
                int cnt = Math.Min(Math.Min(rest, 16), num - pos);
                Array.Copy(Message, pos, DatBuf, len, cnt);
                len += cnt;
            }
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
            int p = index + 2;
            int sec = 0;
            if (DatBuf[index] == 0x06) sec = DatBuf[p++] & 0x3F;
            int min = DatBuf[p] & 0x3F;
            int hour = DatBuf[p + 1] & 0x1F;
            int day = DatBuf[p + 2] & 0x1F;
            int month = DatBuf[p + 3] & 0x0F;
            int year = ((DatBuf[p + 2] & 0xE0) >> 5) + ((DatBuf[p + 3] & 0xF0) >> 1);
            year += (year <= 80) ? 2000 : 1900;
            parent.RfOut(String.Format("Дата и время: {0:D2}.{1:D2}.{2:D4}  {3:D2}:{4:D2}:{5:D2}\r\n", day, month, year, hour, min, sec));
        }
    }
}
