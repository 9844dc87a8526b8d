/*
 * Describes wireless M-Bus format A frames as packed structs whose field order matches the bytes
 * on the wire, and sets or checks the CRC after each block. Every command and response embeds
 * CmdHead, whose block 2 holds exactly 16 data bytes, so each message's own fields begin block 3.
 * Command structs end with their last CRC field, while most response structs stop at their data.
 * FrameCRC walks any of these frames using only the L byte. SetPacketCRC stamps RF_Buff,
 * CheckPaketCRC verifies ComBuf, and GetStringFromStringAck strips block CRCs out of a text reply.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SollaNor
{
    // Кадры беспроводной M-Bus, формат A: блок 1 (L, C, M, ID, версия, тип) + CRC,
    // далее блоки по 16 байт, каждый со своим CRC; последний блок может быть короче.
    // L считает все байты после L без CRC.

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LinkHead          // блок 1
    {
        /// <summary>
        /// Size is the L byte, and FrameCRC derives every block boundary from it alone.
        /// </summary>
        public byte Size;
        public byte C_field;
        /// <summary>
        /// With Pack = 1 the ten data bytes lie without padding, so CRC sits at offset 10.
        /// Multi-byte fields use host byte order, which on little-endian machines matches M-Bus
        /// order.
        /// </summary>
        public ushort Man;
        public uint IdNum;
        public byte Version;
        public byte Type;
        public ushort CRC;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdHead           // заголовок команды: блок 1 и блок 2 с CI полем
    {
        /// <summary>
        /// The 12 bytes of block 1 plus 16 data bytes and CRC1 make this header 30 bytes long.
        /// </summary>
        public LinkHead link;
        public byte CI_field;
        /// <summary>
        /// Block 2 repeats the address in the order ID, manufacturer, version, type, whereas block
        /// 1 puts the manufacturer first.
        /// </summary>
        public uint IdNum;
        public ushort Man;
        public byte Version;
        public byte Type;
        public uint reserv;
        public byte DIFC;
        public ushort VIFC;
        public ushort CRC1;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AckHead           // блок 1 ответа
    {
        public LinkHead link;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevDefin          // адрес прибора M-Bus
    {
        /// <summary>
        /// Eight bytes: the address fields of LinkHead without L, C and CRC.
        /// </summary>
        public ushort Man;
        public uint Id;
        public byte Version;
        public byte Type;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TempDev           // строка списка устройств
    {
        /// <summary>
        /// Same fields in the same order as ListAck after its SndAck part, 12 bytes.
        /// </summary>
        public DevDefin Device;
        public byte RecFlags;
        public sbyte RSSI;
        public ushort Index;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ItfDevice         // прибор на интерфейсе RS485/RS232/CAN
    {
        /// <summary>
        /// Same fields and order as the tail of ItfListAck, but there a CRC sits between uart_bdr
        /// and serial, so those bytes can't be copied onto this struct as one run.
        /// </summary>
        public byte dev_type;
        public byte itf_type;
        public uint net_adr;
        public uint uart_bdr;
        public uint serial;
        public ushort Man;
        public ushort Version;
    }

    // ======================= команды =======================

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdMsg
    {
        public CmdHead Head;
        /// <summary>
        /// Block 3 holds only these 2 bytes, so for this message L has to be 9 + 16 + 2 = 27, which
        /// FrameCRC splits into blocks of 10, 16 and 2.
        /// </summary>
        public ushort Cmd;
        public ushort CRC_B2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdOne
    {
        public CmdHead Head;
        public ushort Cmd;
        /// <summary>
        /// Block 3 carries 6 data bytes: Cmd, DIFS, VIFS and a 16-bit value.
        /// </summary>
        public byte DIFS;
        public byte VIFS;
        public ushort val;
        public ushort CRC_B2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdTime
    {
        public CmdHead Head;
        public ushort Cmd;
        public byte DIFS;
        public byte VIFS;
        /// <summary>
        /// Cmd, DIFS, VIFS, the 2-byte year and seven single bytes make 13 data bytes in block 3.
        /// </summary>
        public ushort year;
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;
        public byte second;
        public byte dayofweek;
        public byte report;
        public ushort CRC_B2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdDevice
    {
        public CmdHead Head;
        public ushort Cmd;
        public byte DIFS;
        public byte VIFS;
        public DevDefin Defin;
        /// <summary>
        /// The command prefix, DevDefin and this flag give 13 data bytes.
        /// </summary>
        public byte DevFlag;
        public ushort CRC_B2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct CmdVal
    {
        public CmdHead Head;
        public ushort Cmd;
        public byte DIFS;
        public byte VIFS;
        public uint RecInfo;
        /// <summary>
        /// Pads block 3 to exactly 16 bytes: 4 prefix bytes, 4 of RecInfo and these 8.
        /// </summary>
        public fixed byte reserv[8];
        public ushort CRC_B2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdSerial
    {
        public CmdHead Head;
        public ushort Cmd;
        public byte DIFS;
        public byte VIFS;
        public uint net_adr;
        public uint uart_bdr;
        public uint serial;
        /// <summary>
        /// Block 3 ends here at 16 bytes; dev_type through Version form a 6-byte block 4 closed by
        /// CRC_B3.
        /// </summary>
        public ushort CRC_B2;
        public byte dev_type;
        public byte itf_type;
        public ushort Man;
        public ushort Version;
        public ushort CRC_B3;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdEth
    {
        public CmdHead Head;
        public ushort Cmd;
        public byte DIFS;
        public byte VIFS;
        public uint my_ip;
        public uint ip_gateway;
        public uint ip_subnet;
        /// <summary>
        /// The three addresses complete block 3; ip_dns and ip_server form an 8-byte block 4.
        /// </summary>
        public ushort CRC_B2;
        public uint ip_dns;
        public uint ip_server;
        public ushort CRC_B3;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct StringCmd
    {
        public CmdHead Head;
        public ushort Cmd;
        public byte DIFS;
        public byte VIFS;
        /// <summary>
        /// slen and the 11 bytes of str1 complete block 3, and str2 to str9 are full blocks,
        /// leaving room for 11 + 8 × 16 = 139 text bytes.
        /// </summary>
        public byte slen;
        public fixed byte str1[11];
        public ushort CRC_B2;
        public fixed byte str2[16];
        public ushort CRC_B3;
        public fixed byte str3[16];
        public ushort CRC_B4;
        public fixed byte str4[16];
        public ushort CRC_B5;
        public fixed byte str5[16];
        public ushort CRC_B6;
        public fixed byte str6[16];
        public ushort CRC_B7;
        public fixed byte str7[16];
        public ushort CRC_B8;
        public fixed byte str8[16];
        public ushort CRC_B9;
        public fixed byte str9[16];
        public ushort CRC_B10;
    }

    // ======================= ответы =======================
    // заголовок ответа устроен как заголовок команды; CRC последнего блока стоит сразу за данными структуры

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SndAck
    {
        public CmdHead Head;
        /// <summary>
        /// Flags alone make a 4-byte block 3; ListAck and ItfListAck extend it to a full 16.
        /// </summary>
        public uint Flags;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MainAck
    {
        public CmdHead Head;
        public ushort Device;
        public ushort Version;
        public ushort SoftID;
        public ushort BuildNum;
        public uint Time;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AckTime
    {
        public CmdHead Head;
        public ushort year;
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;
        public byte second;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PostAck
    {
        public CmdHead Head;
        public byte time;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ListAck
    {
        /// <summary>
        /// The 4 flag bytes, DevDefin (8), RecFlags, RSSI and index (4) fill block 3 exactly.
        /// </summary>
        public SndAck fack;
        public DevDefin Device;
        public byte RecFlags;
        public sbyte RSSI;
        public ushort index;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ItfListAck
    {
        public SndAck fl;
        public ushort index;
        public byte dev_type;
        public byte itf_type;
        public uint net_adr;
        public uint uart_bdr;
        /// <summary>
        /// Closes the 16-byte block 3 (flags, index, the two types, net_adr, uart_bdr); serial, Man
        /// and Version form an 8-byte block 4.
        /// </summary>
        public ushort CRC_B2;
        public uint serial;
        public ushort Man;
        public ushort Version;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AckRF
    {
        public CmdHead Head;
        public uint Carrier;
        public byte Channel;
        public byte PAValue;
        public byte RXAtten;
        public byte DVGA;
        public byte Amplitude;
        public sbyte Thresold;
        public byte LNA;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EthAck
    {
        public CmdHead Head;
        public uint my_ip;
        public uint ip_gateway;
        public uint ip_subnet;
        public uint ip_dns;
        /// <summary>
        /// my_ip through ip_dns fill block 3, so this CRC comes before ip_server.
        /// </summary>
        public ushort CRC_B2;
        public uint ip_server;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct StringAck
    {
        public CmdHead Head;
        public uint strsize;
        public fixed byte reserv[12];
        /// <summary>
        /// strsize and reserv fill block 3, so the string data starts at block 4.
        /// </summary>
        public ushort CRC_B2;
        public fixed byte str1[288];   // 16 блоков по 16 байт + CRC, первые два байта - длина
    }

    public partial class Garvevia
    {
        enum eErrorHeader : ushort
        {
            ERROR_HDR_INVALID_MBUS_FORMAT = Err_Data_End,
            ERROR_HDR_INVALID_DATE_TIME = Err_DateTime_Format,
        }

        enum eErrorReal : ushort
        {
            ERROR_REAL_INCORRECT_STRING = Err_Numeric_Data_Format,
        }

        enum eUnitsIndex : ushort
        {
            SEC_UNIT_ID = Ed_sec,
            MIN_UNIT_ID = Ed_min,
            HOUR_UNIT_ID = Ed_hour,
            DAY_UNIT_ID = Ed_day,
        }

        /// <summary>
        /// Values follow the M-Bus DIF data-field codes: 1 to 4 are 8- to 32-bit integers, 5 a
        /// 32-bit real, 6 and 7 are 48- and 64-bit, 13 is variable length.
        /// </summary>
        enum e_dif_val
        {
            VALUE_DIF_NONE = 0,
            VALUE_DIF_8 = 1,
            VALUE_DIF_16 = 2,
            VALUE_DIF_24 = 3,
            VALUE_DIF_32 = 4,
            VALUE_DIF_FLOAT = 5,
            VALUE_DIF_48 = 6,
            VALUE_DIF_64 = 7,
            VALUE_DIF_NONE2 = 8,
            VALUE_DIF_VAR_LEN = 13,
        }

        enum eCaptionIndex : ushort
        {
            MASS = Title_Mass,
            TIME_LIST_POINT = Title_TimeWorking,
            BATTERY_USAGE_TIME_H = Title_TimeCharging,
            POWER_CALC = Title_Power,
            VOLUME_FLOW_RATE = Title_VolumeFlowRate,
            MASS_FLOW_RATE = Title_MassFlowRate,
            TEMPERATURE_CHANGING = Title_TempDiff,
            TEMPERATURE_SENSOR = Title_TempExternal,
            PRESSURE = Title_Pressure,
            TIME_SENSOR = Title_DurationAver,
            TEMPERATURE = Title_Temp,
            RF_LEVEL = Title_SignalLevel,
            VOLUME_ENERGY = Title_CoolantVolume,
            HOT_WATER_POWER_CALC = Title_TermalPower,
            /// <summary>
            /// TEMPERATURE_FLOW and TEMPERATURE_FORWARD share one value, so converting that value
            /// back to a name yields only one of them.
            /// </summary>
            TEMPERATURE_FLOW = Title_TempFlow,
            TEMPERATURE_FORWARD = Title_TempFlow,
            TEMPERATURE_BACKWARD = Title_TempReturn,
            VOLUME_FLOW_RATE_10 = Title_CoolantFlowRate,
            TIME_NOT_WORK = Title_PeriodNotCalc,
            ENERGY_VALUME = Title_WaterMass,
        }

        // проверка (bSet = false) или расстановка (bSet = true) всех CRC кадра формата A по его L-полю
        // возвращает true при ошибке CRC
        public static unsafe bool FrameCRC(byte[] buf, bool bSet)
        {
            // The loop doesn't stop at a bad block; err only records that at least one block
            // failed.
            bool err = false;
            fixed (byte* p = buf)
            {
                // Adding 1 for the L byte itself gives the CRC-free length. With L = 30, rest = 31
                // is walked as blocks of 10, 16 and 5 bytes, each followed by 2 CRC bytes, so buf
                // must hold 37 bytes.
                int rest = p[0] + 1;                // байты кадра без CRC, первый блок - 10 байт
                byte* pb = p;
                // Each step skips the block's data and its 2 CRC bytes; the next length is 16, or
                // whatever remains when that is less.
                for (int len = 10; rest > 0; rest -= len, pb += len + 2, len = rest > 16 ? 16 : rest)
                {
                    ushort crc = Parser.WMB_CRC(pb, len);
                    if (bSet)
                    {
                        // The CRC is stored low byte first, and the check below reads it in the
                        // same order.
                        pb[len] = (byte)(crc & 0xFF);
                        pb[len + 1] = (byte)((crc & 0xFF00) >> 8);
                    }
                    else if (crc != (ushort)(pb[len] + (pb[len + 1] << 8)))
                        err = true;
                }
            }
            return err;
        }

        // пересчитать CRC кадра в RF_Buff после правки байтов
        private void SetPacketCRC()
        {
            // Must run after every byte, L included, is final, since L fixes the block boundaries
            // and each CRC covers its block. The result is ignored because setting reports no
            // error.
            FrameCRC(RF_Buff, true);
        }

        // проверить CRC принятого кадра, true - ошибка
        private bool CheckPaketCRC()
        {
            // A good frame returns false and leaves the status text unchanged.
            if (!FrameCRC(ComBuf, false))
                return false;
            // A failed check also shows CrcErr in TslResult.
            TslResult.Text = CrcErr;
            return true;
        }

        // строка ответа StringAck: блоки по 16 байт с CRC, первые два байта - длина
        public unsafe string GetStringFromStringAck()
        {
            // ack is a local copy, so its fixed buffer can be addressed without pinning.
            StringAck ack = this.Deserialize<StringAck>(ComBuf);
            byte* pack = ack.str1;
            // The first two string bytes are a little-endian length.
            int len = *(pack) + (*(pack + 1) << 8);
            byte[] str = new byte[len];
            for (int i = 0; i < len; ++i)
                str[i] = pack[(i + 2) / 16 * 18 + (i + 2) % 16];
            // The text is decoded with Windows code page 1251 (Cyrillic).
            return Encoding.GetEncoding(1251).GetString(str);
        }
    }
}
