/*
 * Decodes a file of length-prefixed meter records. ParseData reads each record into Readbuf,
 * copies its payload into MsgBuf and calls ParseRecord. ParseRecord turns the first 8 payload
 * bytes into a DeviceID and passes the rest to readValuesFromMessage. That method walks M-Bus
 * style data blocks (a DIF with its DIFE chain, a VIF with its VIFE chain, then the value bytes),
 * scales each value into a display string and stores it as a ValueStruct in ListValue, with some
 * technical entries also placed in TechValue. The tariff helpers and ParseDateTime fill in titles,
 * channel and tariff numbers and timestamps. MsgBuf, logStr, ResValue, ListDif and ListVif are
 * shared fields, so records must be processed one at a time in this order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;

namespace SollaNor
{
    public partial class Garvevia : System.Windows.Forms.Form
    {
        /// <summary>
        /// Payload of the current record with the length prefix stripped: bytes 0..7 are the device
        /// identifier and the data blocks start at offset 8. ParseData caps a record at 512 bytes
        /// including its 4 framing bytes, so a payload of at most 508 bytes always fits here.
        /// </summary>
        byte [] MsgBuf = new byte[512];
        /// <summary>
        /// Raw bytes of one record as read from the file, including the 2-byte length prefix at
        /// offsets 0 and 1.
        /// </summary>
        byte [] Readbuf = new byte[512];

        /// <summary>
        /// Appends to the RfView text box without adding a line break, so callers put their own
        /// "\r\n" at the ends of lines.
        /// </summary>
        void OutLogStr( string str )
        {
            RfView.AppendText(str);
        }

        /// <summary>
        /// Reads newFileName from the start as a sequence of records. Each record starts with a
        /// 2-byte little-endian payload length and is followed by 2 more bytes after the payload.
        /// Every record is decoded immediately through ParseRecord before the next one is read.
        /// </summary>
        void ParseData()
        {
            long RecordCount = 0;
            // FileMode.Open requires the file to exist already, and the stream reads from position
            // 0.
            FileStream fs = new FileStream(newFileName, FileMode.Open);
            long Length = fs.Length;
            byte [] len = new byte[2];
            int readSize;
            int recordLen;
            string s;
            int i;

            // The loop ends at the first of three cases: fewer than 2 bytes left for a length, a
            // record larger than Readbuf, or a record cut short by the end of the file. A partial
            // trailing record is silently dropped.
            for(;;)
            {
                readSize = fs.Read(len, 0, 2);
                if (readSize != 2)
                    break;

                // The stored length counts only the payload, so 4 is added for the 2 prefix bytes
                // and the 2 bytes after the payload. For example, prefix bytes 0x1E 0x00 give 30 +
                // 0 * 256 + 4 = 34 bytes to read.
                recordLen = len[0] + len[1] * 256 + 4;
                // A length over 512 would overflow Readbuf, so parsing stops instead of reading
                // it.
                if (recordLen > Readbuf.Length)
                    break;

                // Steps back over the prefix so the whole record, prefix included, lands in
                // Readbuf. This is why the payload is later copied from offset 2.
                fs.Seek( -2, SeekOrigin.Current); 
                readSize = fs.Read( Readbuf, 0, recordLen);
                if (readSize != recordLen)
                    break;

                // Counts bytes consumed, not records.
                RecordCount+= readSize;

                // Lets the form process pending window messages, so RfView keeps repainting while
                // a large file is parsed.
                Application.DoEvents();

                // Copies only the payload: it skips the 2 length bytes and leaves out the 2
                // trailing bytes. With recordLen 34, bytes 2..31 of Readbuf become MsgBuf[0..29].
                Buffer.BlockCopy( Readbuf, 2, MsgBuf, 0, recordLen - 4);
                s = "";
                for( i = 0; i < recordLen - 4; i++)
                {
                    s += String.Format( "{0:X2} ",MsgBuf[i] );
                }
                // Must follow the copy, because ParseRecord and everything it calls read MsgBuf
                // directly rather than taking a buffer argument.
                ParseRecord(recordLen - 4);

            }
            fs.Close();

        }

        /// <summary>
        /// Decodes one payload of len bytes already placed in MsgBuf. It logs a device header,
        /// collects the record's values into ListValue and then calls calcSummFromTarifs with them.
        /// </summary>
        void ParseRecord(int len)
        {
            byte [] devId = new byte[8];

            // The device identifier is the first 8 bytes of the payload and is deserialized from a
            // separate 8-byte copy.
            Buffer.BlockCopy( MsgBuf, 0, devId, 0, 8); 
            DeviceID dev = Deserialize<DeviceID>( devId);

            // Header line with device type code and name, manufacturer, version and serial number,
            // each set off by blank lines.
            logStr = String.Format("\r\nТип: {0:X2} ({1}), Производитель: {2},  Версия: = {3:X2}, ID: {4:X8}\r\n\r\n", dev.Type, getDevTypeNameText( dev.Type), ManToString( dev.Man ), dev.Vers, dev.Serial);
            OutLogStr(logStr);

            // Data blocks begin right after the 8-byte identifier.
            MsgIndex = 8;
            // The returned status code is not checked here. After a malformed block, ListValue
            // holds the entries decoded before the error and processing continues with
            // calcSummFromTarifs.
            readValuesFromMessage( MsgIndex, len, ref dev);

            this.logStr = "";
            // Runs on the ListValue just rebuilt for this record, so it has to come after
            // readValuesFromMessage.
            calcSummFromTarifs( ref dev, ref ListValue);

        }



        void ParseValue()
        {
        }




        /// <summary>
        /// Assembles a little-endian unsigned integer from array[index] up to array[end - 1]. Byte
        /// j is weighted by 256^j, so bytes 0x34 0x12 give 0x34 + 0x12 * 256 = 4660 (0x1234). If
        /// end is index + 1 or less, only array[index] is returned.
        /// </summary>
        ulong GetLongFromByte(ref byte[] array, int index, int end )
        {
            int j = 1;
            ulong rval = array[index];
            for (int i = index + 1; i < end; i++)
            {
                byte b = array[i];
                // The power is computed in double, but 256^j is a power of two and a byte times
                // 256^7 still fits exactly, so the result is exact for the at most 8 bytes that
                // callers pass.
                ulong val = (UInt64)(b * Math.Pow(256, j));
                rval = rval + val;
                j++;
            }
            return rval;
        }

        /// <summary>
        /// Walks the data blocks of MsgBuf from indx up to len and returns 0 once all blocks are
        /// consumed. It returns an error code as soon as a DIF/VIF chain or value runs past len, or
        /// a DIF gives no known data width. dev is read to choose device-specific scaling and
        /// units.
        /// </summary>
        ushort readValuesFromMessage(int indx, int len, ref DeviceID dev )
        {
            // Both lists are cleared, so after each record they hold only that record's values.
            ListValue.Clear();
            TechValue.Clear();

            int x = 0;
            // One pass per data block, and indx always points at the next unread byte of MsgBuf.
            while (indx < len)
            {
                // New lists are made for every block because Val keeps references to them. Reusing
                // one list would change entries already stored in ListValue.
                ListDif = new List<byte>();
                ListVif = new List<byte>();
                string str = "";
                logStr = "";
                // ResValue and x are reset so a block whose DIF matches no width case ends with x
                // 0 and is rejected below.
                ResValue = 0;
                x = 0;
                // A set bit 7 on a DIF or DIFE means another DIFE byte follows. The whole chain,
                // first byte included, is kept in ListDif.
                byte b = MsgBuf[indx++];           // считаем DIF
                ListDif.Add(b);
                while ((b & 0x80) != 0)               // есть расширения
                {
                    if (indx >= len)
                        return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                    
                    b = MsgBuf[indx++];               // считаем
                    ListDif.Add(b);
                }

                // Builds the hex text of the DIF chain, e.g. bytes 0x84 0x10 give "0x8410".
                string p = "0x";
                for (int i = 0; i < ListDif.Count; i++)
                {
                    p += String.Format("{0:X2}", ListDif[i]); 
                }
                logStr += "   DIB: " + p + "  VIB: 0x";

                // A DIF chain that ends exactly at len has no VIF, which counts as a format error.
                if (indx >= len)
                    return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                b = MsgBuf[indx++];             // считаем VIF
                ListVif.Add(b);
                // The VIF chain uses the same bit-7 continuation rule as the DIF chain. The number
                // of bytes collected in ListVif later decides which interpretation branch handles
                // the value.
                while ((b & 0x80) != 0)      // есть расширения
                {
                    if (indx >= len)
                        return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                    
                    b = MsgBuf[indx++];          // считаем
                    ListVif.Add(b);                  // сохраним
                }
                p = "";
                for (int i = 0; i < ListVif.Count; i++)
                {
                    p += String.Format("{0:X2}", ListVif[i]); 
                }
                logStr += p + "  VAL: ";

                // заполняем структуру
                ValueStruct Val = new ValueStruct();

                // Each ValueStruct carries this block's DIF and VIF chains as single-element lists
                // of lists.
                Val.ListDif = new System.Collections.Generic.List<List<byte>>();
                Val.ListVif = new System.Collections.Generic.List<List<byte>>();
                Val.ListDif.Add( ListDif);
                Val.ListVif.Add( ListVif);


                // The low nibble of the first DIF selects how many value bytes follow and how they
                // are encoded. x records the width in bits and is also the size passed to
                // ParseDateTime.
                int difType = ListDif[0] & 0x0F;
                switch (difType)
                {
                    // This case still consumes one byte as the value and reports it as 8 bits
                    // wide.
                    case (int)e_dif_val.VALUE_DIF_NONE:
                        if (indx >= len)
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        
                        x = 8;

                        Val.size = 8;
                        Val.result = b;
                        b = MsgBuf[indx++];
                        ResValue = b;
                        Val.result = ResValue;
                        str = b.ToString();
                        logStr += string.Format("{0:X2}\r\n", MsgBuf[indx - 1]);
                        break;

                    // Each width case first checks that its last value byte is below len: here
                    // indx + 1 >= len means fewer than the 2 needed bytes remain, and the function
                    // returns an error without consuming anything.
                    case (int)e_dif_val.VALUE_DIF_16:
                        if (indx + 1 >= len)
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;

                        x = 16;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 2);
                        str = ResValue.ToString();
                        logStr += string.Format("{0:X4}\r\n", (ushort)ResValue);
                        Val.size = 16;
                        Val.result = ResValue;
                        indx += 2;
                        break;

                    case (int)e_dif_val.VALUE_DIF_24:
                        // The unsigned casts give the same test as the other cases, because indx
                        // and len are never negative here.
                        if ((uint)(indx + 2) >= (uint)len)
                        {
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 24;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 3);
                        str = ResValue.ToString();
                        logStr += string.Format("{0:X6}\r\n", (uint)ResValue);
                        Val.size = 24;
                        Val.result = ResValue;
                        indx += 3;
                        break;

                    // Four-byte unsigned integer. When the VIF is 0x7C, the hex text is left out
                    // because the 0x7C branch below rewinds over these bytes and logs its own
                    // text.
                    case (int)e_dif_val.VALUE_DIF_32:
                        if (indx + 3 >= len)
                        {
                            logStr += "\r\n";
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 32;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 4);

                        if (ListVif[0] != 0x7C )
                            logStr += string.Format("0x{0:x8}\r\n", (uint)ResValue);
                        
                        str = ResValue.ToString();
                        Val.size = 32;
                        Val.result = ResValue;

                        // str ends up as the unsigned decimal of the 4 bytes, e.g. bytes 0x10 0x27
                        // 0x00 0x00 give "10000".
                        uint u = (uint)ResValue;
                        str = u.ToString();
                        indx += 4;
                        break;

                    // IEEE single-precision value. ResValue keeps the raw 32 bits, while the
                    // decoded number goes into FloatValue and str.
                    case (int)e_dif_val.VALUE_DIF_FLOAT:
                        if( (uint)(indx + 3) >= (uint)len)
                        {
                            logStr += "\r\n";
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 32;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 4);
                        // BitConverter reads in the machine's byte order, which on little-endian
                        // hardware matches the little-endian layout assumed by GetLongFromByte.
                        FloatValue = BitConverter.ToSingle(MsgBuf, indx);
                        // The invariant culture guarantees a "." decimal separator, which the
                        // scaling step searches for. A NaN value becomes "NaN" and is caught there
                        // by the "nan" comparison.
                        str = FloatValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // The bytes are printed in reverse order, so the log shows the float's
                        // bits most significant first.
                        logStr += string.Format("0x{0:X2}{1:X2}{2:X2}{3:X2}\r\n", MsgBuf[indx+3], MsgBuf[indx+2], MsgBuf[indx+1], MsgBuf[indx]);
                        Val.size = 32;
                        Val.result = ResValue;
                        indx += 4;
                        break;

                    // Six-byte little-endian integer, logged as 12 lowercase hex digits.
                    case (int)e_dif_val.VALUE_DIF_48:
                        if (indx + 5 >= len)
                        {
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 48;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 6);
                        str = ResValue.ToString();
                        Val.size = 48;
                        Val.result = ResValue;
                        logStr += string.Format("0x{0:x12}\r\n", ResValue);
                        indx += 6;
                        break;

                    // Eight-byte little-endian integer. Unlike the other cases, a line break is
                    // appended to str itself.
                    case (int)e_dif_val.VALUE_DIF_64:
                        if (indx + 7 >= len)
                        {
                            logStr += "\r\n";
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 64;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 8);
                        str = ResValue.ToString() + "\r\n";
                        Val.size = 64;
                        Val.result = ResValue;
                        indx += 8;
                        break;

                    // One unsigned byte. The value is stored in Val.result only, and ResValue
                    // keeps its reset value of 0.
                    case (int)e_dif_val.VALUE_DIF_8:
                        if (indx >= len)
                        {
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 8;
                        Val.size = 8;
                        Val.result = MsgBuf[indx];
                        str = Val.result.ToString();
                        indx++;
                        break;

                    // BCD is read as a little-endian integer and printed in hex, so each hex digit
                    // is one decimal digit. Bytes 0x56 0x34 give 0x3456 and str "3456".
                    case DIF_BCD_4:
                        if (indx + 1 >= len)
                        {
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 16;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 2);
                        str = String.Format("{0:X}", ResValue);     // BCD
                        Val.size = 16;
                        Val.result = ResValue;
                        indx += 2;
                        break;

                    case DIF_BCD_6:
                        if (indx + 2 >= len)
                        {
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 24;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 3);
                        str = String.Format("{0:X}", ResValue);     // BCD
                        Val.size = 24;
                        Val.result = ResValue;
                        indx += 3;
                        break;

                    case DIF_BCD_8:
                        if (indx + 3 >= len)
                        {
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 32;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 4);
                        str = String.Format("{0:X}", ResValue);     // BCD
                        Val.size = 32;
                        Val.result = ResValue;
                        indx += 4;
                        break;

                    case DIF_BCD_12:
                        if (indx + 5 >= len)
                        {
                            return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;
                        }
                        x = 48;
                        ResValue = GetLongFromByte(ref MsgBuf, indx, indx + 6);
                        str = String.Format("{0:X}", ResValue);     // BCD
                        Val.size = 48;
                        Val.result = ResValue;
                        indx += 6;
                        break;

                    // These two DIF types set no width, so x stays 0 and the block is rejected
                    // just below.
                    case (int)e_dif_val.VALUE_DIF_NONE2:
                        break;

                    case (int)e_dif_val.VALUE_DIF_VAR_LEN:
                        break;
                }

                // A DIF with no handled width stops the whole record. The blocks after it are not
                // read, and the log text for this block is not printed.
                if (x == 0)
                {
                    return ((ushort)eErrorReal.ERROR_REAL_INCORRECT_STRING);
                }

                // One VIF byte means a primary VIF handled by bit patterns. Two or three bytes
                // mean an extension code where the first byte is 0xFB, 0xFD or 0xFF and the last
                // byte picks the quantity.
                switch (ListVif.Count)
                {
                    case 1:
                        // VIF 0x6D is a date and time. If ParseDateTime fails, str keeps the plain
                        // number so something is still shown and stored.
                        if (ListVif[0] == 0x6D)
                        { // дата и время
                            // ParseDateTime decodes the bit fields of ResValue into TimeResult
                            // according to the width x.
                            if (ParseDateTime(x, ResValue) == 0)
                                str = String.Format("{0:dd/MM/yyy  HH:mm:ss}", TimeResult);
                            Val.val = str;
                            logStr += "   Date and Time: " + str + "\r\n";
                        }
                        else
                        if (ListVif[0] == 0x7C)
                        {
                            // спец байт
                            if (dev.Man != 0x4ED4 || dev.Vers != 0x80)
                                break;

                            // VIF 0x7C for the device with manufacturer 0x4ED4 and version 0x80
                            // carries a text label and a number. indx is moved back by 4 to the
                            // first value byte, which here holds the label length. For other
                            // devices, the break above leaves the block unstored and only its hex
                            // dump is logged.
                            indx -= 4;

                            // The byte at the rewound position gives the number of label
                            // characters.
                            byte size = MsgBuf[indx];
                            string nbrStr = "";
                            int bufIndx = indx + size;
                            int nbrIndx = indx + size;

                            // The 4-byte number read below must end within the payload, otherwise
                            // the record is rejected.
                            if (bufIndx + 4 > len)
                                return (ushort)eErrorHeader.ERROR_HDR_INVALID_MBUS_FORMAT;

                            // The label is read backwards, from indx + size down to indx + 1, so
                            // the characters are stored in reverse order in the message.
                            for (int i = 0; i < size; i++)
                            {
                                nbrStr += ((char)MsgBuf[nbrIndx]);
                                nbrIndx--;
                            }

                            // The number is read as 4 little-endian bytes starting at indx + size
                            // and shown as an unsigned decimal.
                            ResValue = GetLongFromByte( ref MsgBuf, bufIndx, bufIndx + 4);
                            
                            uint ValStr = (uint)ResValue;
                            str = ValStr.ToString();

                            logStr += "\r\n   Value: " + str + " " + nbrStr +"\r\n";

                            // Moves past the block using the DIF's low nibble as a byte count plus
                            // the label. With size 3 and DIF nibble 4, indx advances 3 + 4 + 1 = 8
                            // bytes from the rewound position.
                            indx += (ListDif[0] & 0x0F) + size;
                            indx++;
                            
                            OutLogStr(logStr);
                            // This block is logged but not added to ListValue. continue skips the
                            // common logging at the end of the loop, which is why OutLogStr is
                            // called just above.
                            continue;
                        }
                        else
                        {
                            // Clears the display fields so the tariff helpers start from zero.
                            // Those helpers change prefixNum and postfixNum only when the DIF
                            // chain has exactly one DIFE.
                            Val.val = "";
                            Val.postfixNum = 0;
                            Val.prefixNum = 0;
                            Val.titleId = 0;
                            Val.edId = 0;

                            // VIF 0x6E values are stored unscaled as the raw decimal text.
                            if (ListVif[0] == 0x6E)         // VODOMER_UPR
                            {
                                Val.val = str;
                                ListValue.Add(Val);
                                logStr += "   Value: " + Val.val + "\r\n";
                                OutLogStr(logStr);
                                continue;
                            }
                            else if (ListVif[0] == 0x79)     // VOLUME_FLOW
                            {
                                // VIF 0x79 is stored with an empty display value and only its raw
                                // result. Both this branch and the 0x6E branch log their own text
                                // and skip the common logging.
                                ListValue.Add(Val);
                                OutLogStr(logStr);
                                continue;
                            }

                            // s holds a stripped minus sign to put back after scaling.
                            string s = "";
                            // Clearing bit 7 leaves the VIF code. The low 3 or 2 bits are the
                            // decimal exponent and the rest selects the quantity.
                            byte vif = (byte)(ListVif[0] & (~0x80));

                            //хвост
                            int w = 0;
                            bool fg = false;
                            fg = false;
                            // w becomes the decimal exponent of the digit string. A value with a
                            // decimal point contributes minus the number of fractional digits,
                            // e.g. "12.345" gives x0 2, w = 3 - 6 = -3 and str "12345". A point at
                            // position 0 is not handled.
                            int x0 = str.IndexOf(".");
                            if( x0 > 0)
                            {
                                w = ( x0 + 1 ) - str.Length;
                                str = str.Remove( x0, 1);
                            }

                            // The minus sign is removed so the zero-padding below works on digits
                            // only.
                            if (str.Length > 0 && str[0] == '-')
                            {       //убрать минус
                                s = "-";
                                str = str.Remove(0, 1);
                            }

                            // The first table groups VIF codes in eights. For each group, the
                            // offset subtracted from the low 3 bits turns the code's base unit
                            // into the unit chosen for display, and the tariff helper sets the
                            // title and channel numbers.
                            switch (vif & ~7)
                            {     // по " 00:000.0000 Wh", стр 48
                                case 0x00:
                                    // Energy in Wh. Changing to kWh subtracts 3 more places: VIF
                                    // 0x03 (exponent 0) with value 12345 gives w = 0 + 3 - 6 = -3,
                                    // which is 12.345 kWh.
                                    w = (w + (vif & 7)) - 6;
                                    Val.edId = Ed_kWh;
                                    getTarifEnergyRec(dev.Type, ref ListDif, ref Val);
                                    fg = true;
                                    break;

                                case 0x08:
                                    // For heat meters from manufacturer "BTR" with version 0, the
                                    // value is shown in Ed_GKal with 9 places subtracted instead
                                    // of 3. Only the decimal point moves; no conversion factor is
                                    // applied.
                                    if ((dev.Type == Dev_Teplo) &&
                                            (dev.Man == StringToMan("BTR")) && 
                                            (dev.Vers == 0)) {
                                        w = (w + (vif & 7)) - 9;
                                        Val.edId = Ed_GKal;
                                    }
                                    else
                                    {
                                        // Energy in joules shown in kJ, so 3 places are
                                        // subtracted.
                                        w = (w + (vif & 7)) - 3;
                                        Val.edId = Ed_kJ;
                                    }
                                    getTarifEnergyRec( dev.Type, ref ListDif, ref Val);
                                    fg = true;
                                    break;

                                case 0x10:
                                    // Volume. Subtracting 6 shows m3, so VIF 0x13 with value 1500
                                    // gives w = -3 and 1.500 m3.
                                    w = (w + (vif & 7)) - 6;
                                    Val.edId = Ed_m3;
                                    getTarifVolumeRec(dev.Type, ref ListDif, ref Val);
                                    fg = true;
                                    break;

                                case 0x18:
                                    // Mass is shown in tonnes for heat meters (6 places) and in kg
                                    // for other devices (3 places).
                                    if (dev.Type == Dev_Teplo)
                                    {
                                        w = (w + (vif & 7)) - 6;
                                        Val.edId = Ed_t;
                                    }
                                    else
                                    {
                                        w = (w + (vif & 7)) - 3;
                                        Val.edId = Ed_kg;
                                    }
                                    getTarifMassRec(dev.Type, ref ListDif, ref Val);
                                    fg = true;
                                    break;

                                case 0x28:
                                    // Power shown in Ed_W with 3 places subtracted.
                                    w = (w + (vif & 7)) - 3;
                                    Val.edId = Ed_W;
                                    getTarifPowerRec(dev.Type, ref Val);
                                    fg = true;
                                    break;

                                case 0x30:
                                    // Power group shown in Ed_MKalh with 6 places subtracted.
                                    w = (w + (vif & 7)) - 6;
                                    Val.edId = Ed_MKalh;
                                    getTarifPowerRec(dev.Type, ref Val);
                                    fg = true;
                                    break;

                                case 0x38:
                                    // Volume flow. The offsets 6, 7 and 9 match the per-hour,
                                    // per-minute and per-second codes, which are shown in Ed_m3h,
                                    // Ed_m3m and Ed_m3s.
                                    w = (w + (vif & 7)) - 6;
                                    Val.edId = Ed_m3h;
                                    getTarifVolumeFlowRateRec(ref ListDif, ref Val);
                                    fg = true;
                                    break;

                                case 0x40:
                                    w = (w + (vif & 7)) - 7;
                                    Val.edId = Ed_m3m;
                                    getTarifVolumeFlowRateRec(ref ListDif, ref Val);
                                    fg = true;
                                    break;

                                case 0x48:
                                    w = (w + (vif & 7)) - 9;
                                    Val.edId = Ed_m3s;
                                    getTarifVolumeFlowRateRec(ref ListDif, ref Val);
                                    fg = true;
                                    break;

                                case 0x50:
                                    // Mass flow shown in Ed_kgh with 3 places subtracted.
                                    w = (w + (vif & 7)) - 3;
                                    Val.edId = Ed_kgh;
                                    getTarifMassFlowRateRec(ref Val);
                                    fg = true;
                                    break;

                                default:
                                    fg = false;
                                    break;
                            }

                            // Codes that miss the first table are tried in groups of four with a
                            // 2-bit exponent. The two tables' groups do not overlap, so a code can
                            // match at most one of them.
                            if (!fg)
                            {
                                switch (vif & ~3)
                                {

                                    // Duration codes: the low 2 bits select seconds, minutes,
                                    // hours or days, and w stays unchanged.
                                    case 0x20:      // 00:1_мин, стр 50
                                        switch (vif & 3)
                                        {
                                            case 0:
                                                Val.edId = (ushort)eUnitsIndex.SEC_UNIT_ID;
                                                break;
                                            case 1:
                                                Val.edId = (ushort)eUnitsIndex.MIN_UNIT_ID;
                                                break;
                                            case 2:
                                                Val.edId = (ushort)eUnitsIndex.HOUR_UNIT_ID;
                                                break;
                                            case 3:
                                            default:
                                                Val.edId = (ushort)eUnitsIndex.DAY_UNIT_ID;
                                                break;
                                        }
                                        Val.titleId = (ushort)eCaptionIndex.TIME_LIST_POINT;
                                        fg = true;
                                        break;

                                    // Same unit mapping as 0x20, with a different caption.
                                    case 0x24:      // 00:1_мин, стр 75
                                        switch (vif & 3)
                                        {
                                            case 0:
                                                Val.edId = (ushort)eUnitsIndex.SEC_UNIT_ID;
                                                break;
                                            case 1:
                                                Val.edId = (ushort)eUnitsIndex.MIN_UNIT_ID;
                                                break;
                                            case 2:
                                                Val.edId = (ushort)eUnitsIndex.HOUR_UNIT_ID;
                                                break;
                                            case 3:
                                            default:
                                                Val.edId = (ushort)eUnitsIndex.DAY_UNIT_ID;
                                                break;
                                        }
                                        Val.titleId = (ushort)eCaptionIndex.TIME_NOT_WORK;
                                        fg = true;
                                        break;

                                    // Temperatures: 3 places are subtracted from the 2-bit
                                    // exponent, so VIF 0x5A (exponent 2) with value 215 gives w =
                                    // -1 and 21.5 °C.
                                    case 0x58:      // 00:001_*C, стр 51
                                        w = (w + (vif & 3)) - 3;
                                        Val.edId = Ed_gradC;
                                        getTarifFlowTempRec(ref ListDif, ref Val);
                                        fg = true;
                                        break;

                                    // Return temperature sets its title directly and calls no
                                    // tariff helper, so prefixNum and postfixNum stay 0.
                                    case 0x5C:      // 00:001_*C, стр 76
                                        w = (w + (vif & 3)) - 3;
                                        Val.edId = Ed_gradC;
                                        Val.titleId = Title_TempReturn;
                                        fg = true;
                                        break;

                                    // Temperature difference is shown in kelvin with the same
                                    // scaling as temperatures.
                                    case 0x60:      // 00:001_*C, стр 52 
                                        w = (w + (vif & 3)) - 3;
                                        Val.edId = Ed_gradK;
                                        getTarifTempDiffRec(ref ListDif, ref Val);
                                        fg = true;
                                        break;

                                    // External temperature sensor, with forward or backward title
                                    // and channel chosen by getTarifTempExternalRec.
                                    case 0x64:      // Внешний датчик температуры - MBMeterTemperature, стр 52
                                        w = (w + (vif & 3)) - 3;
                                        Val.edId = Ed_gradC;
                                        getTarifTempExternalRec(ref ListDif, ref Val);
                                        fg = true;
                                        break;

                                    case 0x68:      // внешний датчик давления - MBMeterPressure
                                        // EliseBRU, стр 52
                                        w = (w + (vif & 3)) - 3;
                                        // Pressure: heat meters show kgf/cm2 and other devices
                                        // show bar. The same 3-place offset is used for both
                                        // units.
                                        if (dev.Type == Dev_Teplo)
                                            Val.edId = Ed_kgcm2;
                                        else
                                            Val.edId = Ed_bar;
                                        getTarifPressureRec(ref ListDif, ref Val);
                                        fg = true;
                                        break;

                                    // Duration codes with TIME_SENSOR caption. 0x74 below does the
                                    // same with Title_Duration.
                                    case 0x70:      // 00:1_мин - для Elise 2 версия, стр 52
                                        switch (vif & 3)
                                        {
                                            case 0:
                                                Val.edId = (ushort)eUnitsIndex.SEC_UNIT_ID;
                                                break;
                                            case 1:
                                                Val.edId = (ushort)eUnitsIndex.MIN_UNIT_ID;
                                                break;
                                            case 2:
                                                Val.edId = (ushort)eUnitsIndex.HOUR_UNIT_ID;
                                                break;
                                            case 3:
                                            default:
                                                Val.edId = (ushort)eUnitsIndex.DAY_UNIT_ID;
                                                break;
                                        }
                                        Val.titleId = (ushort)eCaptionIndex.TIME_SENSOR;
                                        fg = true;
                                        break;

                                    case 0x74:      // 00:1_мин - для Elise 2 версия, стр 74
                                        switch (vif & 3)
                                        {
                                            case 0:
                                                Val.edId = (ushort)eUnitsIndex.SEC_UNIT_ID;
                                                break;
                                            case 1:
                                                Val.edId = (ushort)eUnitsIndex.MIN_UNIT_ID;
                                                break;
                                            case 2:
                                                Val.edId = (ushort)eUnitsIndex.HOUR_UNIT_ID;
                                                break;
                                            case 3:
                                            default:
                                                Val.edId = (ushort)eUnitsIndex.DAY_UNIT_ID;
                                                break;
                                        }
                                        Val.titleId = Title_Duration;
                                        fg = true;
                                        break;

                                    default:
                                        fg = false;
                                        break;
                                }
                            }


                            if (fg)
                            {
                                // A float NaN cannot be scaled, so it is stored as the text
                                // itself.
                                if (str.ToLower() == "nan")
                                {
                                    Val.val = str;
                                }
                                else
                                {
                                    // A negative w inserts a decimal point |w| digits from the
                                    // right. A positive w appends w zeros.
                                    byte absw = (byte)Math.Abs(w);
                                    if (w < 0)
                                    {
                                        // Left-pads so there is at least one digit before the
                                        // point: str "5" with w = -3 becomes "0005" and then
                                        // "0.005".
                                        while (str.Length < (absw + 1))
                                            str = "0" + str;
                                        str = str.Insert((str.Length - absw), ".");
                                    }
                                    else
                                    {
                                        // E.g. str "12" with w = 2 becomes "1200".
                                        for (int i = 1; i <= w; i++)
                                        {
                                            str = str + "0";
                                        }
                                    }
                                    // The minus sign removed earlier is put back in front of the
                                    // scaled digits.
                                    Val.val = s + str;
                                }
                                // getValueStr builds the displayed line from the device type and
                                // the filled ValueStruct.
                                logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";

                            }
                            else
                                break;
                        }
                        // Reached by the date/time branch and by scaled values. VIF codes that
                        // matched neither table left the switch earlier and were not stored.
                        ListValue.Add(Val);
                        break;


                    // Two VIF bytes. The scaling tables are not used here, so str keeps the raw
                    // decimal or hex text from the width switch.
                    case 2:
                        // A second VIF byte of 0x76 is stored under unit 0x38 with the unscaled
                        // text, and no description line is logged for it.
                        if (ListVif[1] == 0x76)
                        {
                            Val.edId = 0x38;
                            Val.postfixNum = 0;
                            Val.prefixNum = 0;
                            Val.val = str;
                            ListValue.Add(Val);
                        }
                        else
                        {
                            // 0xFB extension codes. Only the last byte values 2, 4, 9 and 13
                            // produce an entry; any other code adds nothing and logs only its hex
                            // dump.
                            if (ListVif[0] == 0xFB)
                            { // точка рапседа отчетов
                                switch (ListVif[ListVif.Count - 1])
                                {
                                    case 2:
                                    case 4:     // реактивная энергия
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        // Last byte 2 is shown in Ed_kVARh and 4 in Ed_VARh.
                                        Val.edId = (ushort)(ListVif[ListVif.Count - 1] == 2 ? Ed_kVARh : Ed_VARh);
                                        getTarifReactiveEnergyRec(ref ListDif, ref Val);
                                        ListValue.Add(Val);
                                        logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";
                                        break;

                                    // Energy shown in Ed_GJ, with channels set by
                                    // getTarifEnergyRec.
                                    case 9:
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = Ed_GJ;
                                        getTarifEnergyRec(dev.Type, ref ListDif, ref Val);
                                        ListValue.Add(Val);
                                        logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";
                                        break;

                                    // Energy shown in Ed_MKal, with channels set by
                                    // getTarifEnergyRec.
                                    case 13:
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = Ed_MKal;
                                        getTarifEnergyRec(dev.Type, ref ListDif, ref Val);
                                        ListValue.Add(Val);
                                        logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";
                                        break;

                                }    // switch
                            }    // if
                            else if (ListVif[0] == 0xFD)
                            {     // доп. инфо
                                // 0xFD extension codes, which are chosen by the last VIF byte.
                                switch (ListVif[ListVif.Count - 1])
                                {
                                    case 0x0E:      // текущая версия прибора
                                        // A 4-digit BCD value is logged as a version taken from
                                        // its two bytes, high byte first. Bytes 0x02 0x01 print
                                        // "0102" and "Firmware Ver: 01.02". Other encodings are
                                        // stored as an assembly number.
                                        if ((ListDif[0] & 0x0F) == DIF_BCD_4)  
                                        {
                                            logStr += String.Format("{0:X4}\r\n   Firmware Ver: {1:X2}.{2:X2}\r\n",
                                                Val.result, MsgBuf[indx - 1], MsgBuf[indx - 2]);
                                            Val.titleId = Title_FirmwareVer;
                                        }
                                        else
                                        {
                                            logStr += Val.result.ToString() + "\r\n";
                                            Val.titleId = Title_AsseblyNum;
                                        }

                                        // For BCD input, Val.result is the raw integer, so 0x0102
                                        // is stored as "258".
                                        str = Val.result.ToString();
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        ListValue.Add(Val);
                                        break;

                                    case 0x0C:      // FirmwareVer
                                        // Builds the version from the last two value bytes, high
                                        // byte first: bytes 0x05 0x01 give "1.05". Entries with
                                        // this code also go into TechValue.
                                        str = String.Format(
                                           "{0:X}.{1:X2}", MsgBuf[indx - 1], MsgBuf[indx - 2]);
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        Val.titleId = Title_FirmwareVer;
                                        ListValue.Add(Val);
                                        TechValue.Add(Val);
                                        logStr += String.Format("0x{0:X2}{1:X2}\r\n", MsgBuf[indx - 1], MsgBuf[indx - 2]) + "   Версия ПО: " + str + "\r\n";
                                        break;

                                    // The stored text is the decimal of the last value byte. The
                                    // hex log line uses the full result sized by the DIF width.
                                    case 0x17:      // флаги
                                        Val.postfixNum = 0;
                                        str = String.Format("{0}", MsgBuf[indx - 1]);
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        Val.titleId = Title_Alarm;
                                        ListValue.Add(Val);
                                        TechValue.Add(Val);
                                        logStr += "   ";
                                        // Only 8, 16 and 32-bit flag values get a hex line. Other
                                        // widths leave just the indent in the log.
                                        if( Val.size == 8)
                                            logStr += String.Format( "Flags: 0x{0:X2}\r\n", Val.result);

                                        else if( Val.size == 16)
                                            logStr += String.Format( "Flags: 0x{0:X4}\r\n", Val.result);

                                        else if( Val.size == 32)
                                            logStr += String.Format( "Flags: 0x{0:X8}\r\n", Val.result);
                                        break;

                                    // Stored under the firmware version title as the decimal of
                                    // the raw result.
                                    case 0x1D:      // ID edition
                                        Val.postfixNum = 0;
                                        str = Val.result.ToString();
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        Val.titleId = Title_FirmwareVer;
                                        ListValue.Add(Val);
                                        break;

                                    // Stored under the assembly number title.
                                    case 0x0F:      // код прошивки
                                        Val.postfixNum = 0;
                                        str = Val.result.ToString();
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        Val.titleId = Title_AsseblyNum;
                                        ListValue.Add(Val);
                                        break;

                                    // Unrecognised codes are only logged, and nothing is added to
                                    // ListValue.
                                    default:
                                        logStr += "   - Неизвестное значение VIFE: " + String.Format("{0:X2}\n", ListVif[ListVif.Count - 1]);
                                        break;

                                }    // switch
                            }    // else if

                            else if (ListVif[0] == 0xFF)
                            {     //фирменное расширение
                                // 0xFF extension codes, chosen by the last VIF byte. Unlisted
                                // codes add nothing.
                                switch (ListVif[ListVif.Count - 1])
                                {
                                    case 0x12:           // прошивка ID
                                        Val.val = str;
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.edId = 0;
                                        Val.titleId = Title_FirmwareId;

                                        ListValue.Add(Val);
                                        TechValue.Add(Val);
                                        logStr += "   Firmware Id: " + str + "\r\n";
                                        break;

                                    case 0x17:
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        // The last value byte is read as signed dBm, so 0xB5
                                        // becomes -75.
                                        Val.val = String.Format("{0}", (sbyte)MsgBuf[indx - 1]);
                                        Val.edId = Ed_dBm;
                                        Val.titleId = (ushort)eCaptionIndex.RF_LEVEL;

                                        ListValue.Add(Val);
                                        sbyte levelVal = (sbyte)Val.result;
                                        logStr += "   Уровень сигнала: " + String.Format("{0}", levelVal) + " дБм\r\n";
                                        break;

                                    case 0x18:
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        // Stored in hours, with str as the unscaled decimal.
                                        Val.edId = Ed_hour;
                                        Val.titleId = (ushort)eCaptionIndex.BATTERY_USAGE_TIME_H;

                                        ListValue.Add(Val);
                                        logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";
                                        break;

                                    // Stored under the report-day title.
                                    case 0x1A:      // командный код
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        Val.titleId = Title_ReportDay;

                                        ListValue.Add(Val);
                                        logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";
                                        break;

                                    // Stored under the assembly number title.
                                    case 0x1D:      // ID edition
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        Val.titleId = Title_AsseblyNum;

                                        ListValue.Add(Val);
                                        logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";
                                        break;

                                    // Stored under the input-assignment title.
                                    case 0x1F:      // версия по ID прибора
                                        Val.postfixNum = 0;
                                        Val.prefixNum = 0;
                                        Val.val = str;
                                        Val.edId = 0;
                                        Val.titleId = Title_InpAssignment;

                                        ListValue.Add(Val);
                                        logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";
                                        break;

                                }    // switch VIF
                            }    // else if
                        }   // else <> 0x76
                        break;

                    // Three VIF bytes are handled only for a 0xFB first byte followed by a last
                    // byte of 0x76.
                    case 3:
                        if (ListVif[0] == 0xFB)
                        {
                            switch (ListVif[ListVif.Count - 1])
                            {
                                case 0x76:      // ответ на команду обмена
                                    Val.edId = 0;
                                    Val.titleId = Title_ImpWeight;
                                    Val.postfixNum = 0;
                                    Val.prefixNum = 0;
                                    Val.val = str;
                                    ListValue.Add(Val);
                                    logStr += "   " + getValueStr(dev.Type, ref Val) + "\r\n";

                                    break;

                                default:
                                    logStr += "   - Неизвестное значение VIF:";
                                    break;

                            }    // switch VIF
                        }    // if
                        break;

                    // Any other VIF chain length adds nothing, and only the hex dump is logged.
                    default:

                        break;

                }    // switch

                // Prints the collected text for this block. Branches that use continue print
                // earlier, and early returns print nothing for the failing block.
                OutLogStr(logStr);

            }    // while

            // Separator printed after the last block of a record. It is skipped when an error
            // return ends the record early.
            OutLogStr( "------------------------------------------------------------------\r\n");
            return 0;
        }

        /// <summary>
        /// Decodes a packed date/time of 16, 32 or 48 bits into TimeResult. It returns 0 on success
        /// and ERROR_HDR_INVALID_DATE_TIME for any other size or for fields that make an invalid
        /// DateTime.
        /// </summary>
        ushort ParseDateTime( int size, ulong val)
        {
            ushort year;
            byte month;
            byte day;
            byte hour = 0;
            byte min = 0;
            byte sec = 0;

            switch (size)
            {
                // 16-bit date: day in bits 0-4, month in bits 8-11, and a 7-bit year whose low 3
                // bits are in bits 5-7 and high 4 bits in bits 12-15. The mask 120 places bits
                // 12-15 as year bits 3-6.
                case 16:
                    day = (byte)( val & 31);
                    month = (byte)((val >> 8) & 0x0F);
                    year = (byte)(((val >> 5) & 7) + ((val >> 9) & 120));

                    // The 7-bit year is a two-digit year: 80 or less is taken as 20xx and 81 or
                    // more as 19xx.
                    if (year <= 80)
                        year += 2000;
                    else
                        year += 1900;
                    break;

                // 32-bit date/time: minute in bits 0-5, hour in bits 8-12, day in bits 16-20 and
                // month in bits 24-27. Seconds stay 0.
                case 32:
                    min = (byte)(val & 0x3F);
                    hour = (byte)((val >> 8) & 0x1F);
                    day = (byte)((val >> 16) & 0x1F);
                    month = (byte)((val >> 24) & 0x0F);
                    // Bits 13-14 add whole centuries to 1900 instead of the fixed 80 cut-off. The
                    // year's low 3 bits come from bits 21-23 and the high 4 bits from bits 28-31.
                    year = (ushort)(1900 + (100 * ((val >> 13) & 3)) + (((val >> 21) & 7) + ((val >> 25) & 120)));
                    break;

                // 48-bit date/time: second, minute, hour, day and month in successive bytes, with
                // the year split between bits 29-31 and bits 36-39.
                case 48:
                    sec = (byte)(val & 63);
                    min = (byte)((val >> 8) & 63);
                    hour = (byte)((val >> 16) & 31);
                    day = (byte)((val >> 24) & 31);
                    month = (byte)((val >> 32) & 15);
                    year = (ushort)(((val >> 29) & 7) + ((val >> 33) & 120));

                    if (year <= 80)
                        year += 2000;
                    else
                        year += 1900;
                    break;

                // Widths other than 16, 32 and 48 cannot hold a date.
                default:
                    return (ushort)eErrorHeader.ERROR_HDR_INVALID_DATE_TIME;
            }

            try
            {
                // DateTime rejects out-of-range fields such as month 0 or day 0 by throwing, which
                // leads to the fallback below.
                TimeResult = new DateTime(year, month, day, hour, min, sec);
            }
            catch (Exception ex)
            {
                string s = String.Format(
                    "Ошибка параметра времени\r\nДень: {0}, Месяц: {1}, Год: {2}, Час: {3}, Мин: {4}, Сек: {5}", day, month, year, hour, min, sec);
                logStr += "   " + s + "\r\n";
                // TimeResult is set to the current time so it is never left stale. The caller sees
                // the error code and shows the raw number instead.
                TimeResult = DateTime.Now;
                return (ushort)eErrorHeader.ERROR_HDR_INVALID_DATE_TIME;
            }
            return 0;
        }
        /// <summary>
        /// Sets the flow temperature title and, when the DIF chain has exactly one DIFE, the
        /// channel and tariff numbers. A DIFE of 0x00, 0x10 or 0x20 gives prefix 1 and postfix 1 +
        /// upper nibble: 0x10 gives postfix 2, with the title TEMPERATURE. A DIFE of 0x40, 0x50 or
        /// 0x60 (bit 6 set) gives prefix 2. Any other chain keeps the zero prefix and postfix set
        /// by the caller.
        /// </summary>
        bool getTarifFlowTempRec(ref List<byte> dif, ref ValueStruct value)
        {
            value.titleId = (ushort)eCaptionIndex.TEMPERATURE_FLOW;

            if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0) ||
                (dif[dif.Count - 1] == 0x10) ||
                (dif[dif.Count - 1] == 0x20)))
            { // 00:001_*C
                value.prefixNum = 1;
                value.postfixNum = 1 + ((dif[dif.Count - 1]) >> 4);
                value.titleId = (ushort)eCaptionIndex.TEMPERATURE;
            }
            else if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0x40) ||
                (dif[dif.Count - 1] == 0x50) ||
                (dif[dif.Count - 1] == 0x60)))
            { // 00:001_*C
                value.prefixNum = 2;
                value.postfixNum = ((dif[dif.Count - 1] & ~0x40) >> 4) - 3;
                value.titleId = (ushort)eCaptionIndex.TEMPERATURE;
            }
            return true;
        }

        /// <summary>
        /// A single DIFE of 0x20 selects prefix 1 and 0x40 selects prefix 2. Every other chain
        /// leaves only the TEMPERATURE_CHANGING title.
        /// </summary>
        bool getTarifTempDiffRec(ref List<byte> dif, ref ValueStruct value)
        {
            value.titleId = (ushort)eCaptionIndex.TEMPERATURE_CHANGING;
            if ((dif.Count == 2) && (dif[dif.Count - 1] == 0x20))
            { // 00:001_*C
                value.prefixNum = 1;
            }
            else if ((dif.Count == 2) && (dif[dif.Count - 1] == 0x40))
            { // 00:001_*C
                value.prefixNum = 2;
            }
            return true;
        }

        /// <summary>
        /// A single DIFE picks the channel from bit 6 (0x00 and 0x10 give prefix 1, 0x40 and 0x50
        /// give prefix 2). Bit 4 picks forward (clear) or backward (set) as the title. Other chains
        /// keep the TEMPERATURE_SENSOR title.
        /// </summary>
        bool getTarifTempExternalRec(ref List<byte> dif, ref ValueStruct value)
        {
            value.titleId = (ushort)eCaptionIndex.TEMPERATURE_SENSOR;
            if ((dif.Count == 2) && (dif[dif.Count - 1] == 0))
            { // 00:001_*C
                value.prefixNum = 1;
                value.titleId = (ushort)eCaptionIndex.TEMPERATURE_FORWARD;
            }
            else if ((dif.Count == 2) && (dif[dif.Count - 1] == 0x10))
            { // 00:001_*C
                value.prefixNum = 1;
                value.titleId = (ushort)eCaptionIndex.TEMPERATURE_BACKWARD;
            }
            else if ((dif.Count == 2) && (dif[dif.Count - 1] == 0x40))
            { // 00:001_*C
                value.prefixNum = 2;
                value.titleId = (ushort)eCaptionIndex.TEMPERATURE_FORWARD;
            }
            else if ((dif.Count == 2) && (dif[dif.Count - 1] == 0x50))
            { // 00:001_*C
                value.prefixNum = 2;
                value.titleId = (ushort)eCaptionIndex.TEMPERATURE_BACKWARD;
            }
            return true;
        }

        /// <summary>
        /// Same DIFE rules as getTarifFlowTempRec, but the PRESSURE title is kept in every branch.
        /// </summary>
        bool getTarifPressureRec(ref List<byte> dif, ref ValueStruct value)
        {
            value.titleId = (ushort)eCaptionIndex.PRESSURE;
            if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0) ||
                                      (dif[dif.Count - 1] == 0x10) ||
                                      (dif[dif.Count - 1] == 0x20)))
            {
                value.prefixNum = 1;
                value.postfixNum = 1 + ((dif[dif.Count - 1]) >> 4);
            }
            else if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0x40) ||
                                           (dif[dif.Count - 1] == 0x50) ||
                                           (dif[dif.Count - 1] == 0x60)))
            {
                value.prefixNum = 2;
                value.postfixNum = ((dif[dif.Count - 1] & ~0x40) >> 4) - 3;

            }
            return true;
        }

        /// <summary>
        /// Heat meters get the hot-water power caption and every other device type gets the general
        /// power caption.
        /// </summary>
        bool getTarifPowerRec(byte devType, ref ValueStruct value)
        {
            switch (devType)
            {
                case Dev_Teplo:
                    value.titleId = (ushort)eCaptionIndex.HOT_WATER_POWER_CALC;
                    break;

                default:
                    value.titleId = (ushort)eCaptionIndex.POWER_CALC;
                    break;
            }
            return true;
        }


        /// <summary>
        /// Same DIFE rules as getTarifFlowTempRec. When a single matching DIFE is present, the
        /// title switches to VOLUME_FLOW_RATE_10.
        /// </summary>
        bool getTarifVolumeFlowRateRec(ref List<byte> dif, ref ValueStruct value)
        {
            value.titleId = (ushort)eCaptionIndex.VOLUME_FLOW_RATE;
            if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0) ||
                (dif[dif.Count - 1] == 0x10) ||
                (dif[dif.Count - 1] == 0x20)))
            {
                value.prefixNum = 1;
                value.postfixNum = 1 + ((dif[dif.Count - 1]) >> 4);
                value.titleId = (ushort)eCaptionIndex.VOLUME_FLOW_RATE_10;
            }
            else if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0x40) ||
                  (dif[dif.Count - 1] == 0x50) ||
                  (dif[dif.Count - 1] == 0x60)))
            {
                value.prefixNum = 2;
                value.postfixNum = ((dif[dif.Count - 1] & ~0x40) >> 4) - 3;
                value.titleId = (ushort)eCaptionIndex.VOLUME_FLOW_RATE_10;
            }
            return true;
        }

        /// <summary>
        /// Mass flow has no channel handling and only sets its title.
        /// </summary>
        bool getTarifMassFlowRateRec(ref ValueStruct value)
        {
            value.titleId = (ushort)eCaptionIndex.MASS_FLOW_RATE;
            return true;
        }

        /// <summary>
        /// Heat and water meters label mass as ENERGY_VALUME and other devices as MASS. A single
        /// DIFE then sets channels as in getTarifFlowTempRec, while DIFE 0x30 or 0x70 selects
        /// prefix 1 or 2 with the VOLUME_ENERGY title and leaves postfix at 0.
        /// </summary>
        bool getTarifMassRec(byte devType, ref List<byte> dif, ref ValueStruct value)
        {
            switch (devType)
            {
                case Dev_Teplo:
                case Dev_GorVoda:
                case Dev_Voda:
                case Dev_HolVoda:
                    value.titleId = (ushort)eCaptionIndex.ENERGY_VALUME;
                    break;

                default:
                    value.titleId = (ushort)eCaptionIndex.MASS;
                    break;
            }

            if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0) ||
                                     (dif[dif.Count - 1] == 0x10) ||
                                     (dif[dif.Count - 1] == 0x20)))
            {
                value.prefixNum = 1;
                value.postfixNum = 1 + ((dif[dif.Count - 1]) >> 4);
            }
            else if ((dif.Count == 2) && ((dif[dif.Count - 1] == 0x40) ||
                                           (dif[dif.Count - 1] == 0x50) ||
                                           (dif[dif.Count - 1] == 0x60)))
            {
                value.prefixNum = 2;
                value.postfixNum = ((dif[dif.Count - 1] & ~0x40) >> 4) - 3;
            }
            else if ((dif.Count == 2) && (dif[dif.Count - 1] == 0x30))
            {
                value.prefixNum = 1;
                value.titleId = (ushort)eCaptionIndex.VOLUME_ENERGY;
            }
            else if ((dif.Count == 2) && (dif[dif.Count - 1] == 0x70))
            {
                value.prefixNum = 2;
                value.titleId = (ushort)eCaptionIndex.VOLUME_ENERGY;
            }
            return true;
        }

    }    // class
}    // namespace
