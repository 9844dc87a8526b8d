/*
 * Builds binary command frames for a device, sends them over ComPort, waits for the reply and
 * copies the decoded fields into the form's controls. Each command method fills a packed
 * structure: a header from SetCommonField, a command code and one or more CRC-protected blocks. It
 * records the command in sendCmd, resets WaitNKE, serializes and writes the frame, then waits on
 * WaitNKE with bWaitAnswer raised. When the wait succeeds, ParsePacket reads ComBuf and picks a
 * layout by sendCmd, so sendCmd must be set before the reply arrives. Parsed results go to the
 * form and to shared fields such as Flags, bEOF, DevIndex, TDevice, IDevice and RecInfo, which
 * list-reading loops and later calls read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace SollaNor
{
	public partial class Garvevia : Form
	{
		/// <summary>
		/// Fills the fixed link-layer and application header fields, storing size as the frame's
		/// length byte (truncated to 8 bits) and the BCD value of ConfBox as the target address.
		/// Both CRCs are computed last, after every field they cover is set: the link CRC over the
		/// 10 bytes starting at link, and CRC1 over the 16 bytes starting at CI_field. Changing any
		/// header field after this call leaves the CRCs stale. Callers store the returned value in
		/// their own packet's Head.
		/// </summary>
		public unsafe CmdHead SetCommonField(CmdHead msgHdr, int size)
		{
			msgHdr.link.Size = (byte)size;
			msgHdr.link.C_field = 0x53;
			msgHdr.link.IdNum = 0x99A90302;
			msgHdr.link.Man = StringToMan("LAD");
			msgHdr.link.Type = Dev_RadioModem;

			msgHdr.CI_field = 0x5B;
			msgHdr.IdNum = TextToBCD(ConfBox.Text);
			msgHdr.Man = StringToMan("SET");
			msgHdr.Version = 1;
			msgHdr.Type = Dev_MUC;
			msgHdr.DIFC = 0x02;
			msgHdr.VIFC = 0x10FF;
			msgHdr.link.CRC = WMB_CRC((byte*)&msgHdr.link, 10);
			msgHdr.CRC1 = WMB_CRC(&msgHdr.CI_field, 16);

			return msgHdr;
		}

		/// <summary>
		/// Отправка строки данных комплексному маркеру
		/// </summary>
		/// <param name="msg">Строка данных</param>
		/// <param name="cmd">Код команды</param>
		/// <returns>Удачно или нет</returns>
		private unsafe bool SendStringCmd(string msg, UdCmd cmd)
		{
			// size counts characters; Windows-1251 is a single-byte encoding, so it also equals
			// the byte count copied from winbyte below.
			int size = msg.Length;
			// The first data block holds 11 string bytes after Cmd, DIFS, VIFS and slen. rest is
			// how many bytes spill into the following 16-byte blocks.
			int rest = size - 11;
			int num = 0, rem = 0;

			if (rest > 0)
			{
				// Example: a 30-character string gives rest 19, num 3 and rem 3, so resize is
				// 3*16+3+9 = 60 and length is 60+5+3*2 = 71.
				num = rest / 16 + 2;
				rem = rest % 16;
			}
			else
			{
				num = 1;
				// On this branch rem equals size. For a 5-character string resize is 35 and length
				// is 35+5+2 = 42.
				rem = 11 + rest;
			}
			int resize;
			if (rest > 0)
				resize = num * 16 + rem + 9;
			else
				resize = 25 + 4 + 1 + rem;

			// The bytes written to the port are resize plus 5 extra bytes plus 2 CRC bytes for
			// each counted block.
			int length = resize + 1 + 2 + 2 + num * 2;

			StringCmd sc = new StringCmd();
			sc.Head = SetCommonField(new CmdHead(), resize);
			sc.Cmd = (ushort)cmd;
			sendCmd = cmd;
			sc.DIFS = DIF_VAR;
			sc.VIFS = 0x7C;
			sc.slen = (byte)size;

			byte* p = sc.str1;

			// кодировку
			Encoding win = Encoding.GetEncoding("Windows-1251");
			Encoding uni = Encoding.Unicode;

			byte[] unibyte = uni.GetBytes(msg);
			byte[] winbyte = Encoding.Convert(uni, win, unibyte);

			int j = 0;
			// Reset before writing, so a signal left over from an earlier reply cannot satisfy the
			// wait below.
			WaitNKE.Reset();
			// данные
			if (rest <= 0)
			{
				for (j = 0; j < size; ++j)
				{
					*(p + j) = winbyte[j];
				}

				// The CRC covers Cmd, DIFS, VIFS, slen (5 bytes) and the string. It is appended
				// directly after the string instead of in a fixed CRC field.
				ushort crc = WMB_CRC((byte*)&sc.Cmd, 5 + size);
				*(p + j++) = (byte)(crc & 0xFF);		// LSB first
				*(p + j) = (byte)((crc & 0xFF00) >> 8);		// MSB last

				byte[] b = this.Serialize<StringCmd>(sc);

				// Only this single-block path copies the serialized frame into RF_Buff and calls
				// SetPacketCRC.
				RF_Buff = this.Serialize<StringCmd>(sc);
				SetPacketCRC();

				ComPort.DiscardOutBuffer();
				ComPort.Write(b, 0, length);

				fixed (byte* pSc = RfBuf)
				{
					IntPtr ip = (IntPtr)pSc;
					Marshal.StructureToPtr(sc, ip, true);
				}
			}
			else
			{
				int i = 0;
				for (j = 0; j < 11; ++j)	// заполнили строку заголовка
				{
					*(p + j) = winbyte[j];
				}

				// The first block is always full here: 5 header bytes plus 11 string bytes make
				// 16.
				sc.CRC_B2 = WMB_CRC((byte*)&sc.Cmd, 16);	// в любом случае первый блок 16 байт
				i = 0;

				// Each pass fills the next string block (str2, str3 and so on) with up to 16
				// bytes, continuing from index j where the previous block stopped.
				for (i = 0; i < (num + 1); ++i)
				{
					byte* pb = null;
					ushort* pcrc = null;

					switch (i)
					{
						case 0:
							pb = sc.str2;
							pcrc = &(sc.CRC_B3);
							break;
						case 1:
							pb = sc.str3;
							pcrc = &(sc.CRC_B4);
							break;
						case 2:
							pb = sc.str4;
							pcrc = &(sc.CRC_B5);
							break;
						case 3:
							pb = sc.str5;
							pcrc = &(sc.CRC_B6);
							break;
						case 4:
							pb = sc.str6;
							pcrc = &(sc.CRC_B7);
							break;
						case 5:
							pb = sc.str7;
							pcrc = &(sc.CRC_B8);
							break;
						case 6:
							pb = sc.str8;
							pcrc = &(sc.CRC_B9);
							break;
						case 7:
							pb = sc.str9;
							pcrc = &(sc.CRC_B10);
							break;
					}

					int k = 0;
					for (k = 0; (k < 16) && (j < size); ++k, ++j)
					{
						*(pb + k) = winbyte[j];
					}

					// A full block keeps its CRC in the matching CRC_Bn field. A short final block
					// gets its CRC written inline, low byte first, right after its data.
					if (k == 16)
					{
						*pcrc = WMB_CRC(pb, 16);
					}
					else
					{
						ushort crc = WMB_CRC(pb, k);

						*(pb + k++) = (byte)(crc & 0x00FF);
						*(pb + k) = (byte)((crc & 0xFF00) >> 8);
					}

					// Stops once the whole string is copied. If the string ends exactly on a block
					// boundary, this happens after a full block with its CRC in the CRC field.
					if (j == size)
						break;
				}

				byte[] b = this.Serialize<StringCmd>(sc);

				ComPort.DiscardOutBuffer();
				ComPort.Write(b, 0, length);

				fixed (byte* pSc = RfBuf)
				{
					IntPtr ip = (IntPtr)pSc;
					Marshal.StructureToPtr(sc, ip, true);
				}
			}

			// Ждем ответа

			bWaitAnswer = true;
			// Multi-block frames are given 3000 ms to be answered instead of 2000.
			bool bRc = WaitNKE.WaitOne(rest <= 0 ? 2000 : 3000);
			bWaitAnswer = false;

			if (bRc)
				return ParsePacket();
			else
			{
				TslResult.Text = WaitErr;
				return false;
			}
		}

		/// <summary>
		/// Очистка прочитанной строки данных
		/// </summary>
		public unsafe void ClearData()
		{
			UInt16 usSize;

			// The reply is read as a StringAck. RecInfo keeps strsize, and ParsePacket checks it
			// on the next UD_TVAL reply.
			StringAck ack = this.Deserialize<StringAck>(ComBuf);
			RecInfo = ack.strsize;

			// 0xFFFFFFFF in strsize means there is no data, so nothing is copied or written.
			if (RecInfo == 0xFFFFFFFF)
				return;

			//		SDxR-4-LEN строка в слоте DIF(2 байта)+VIF(2 байта)
			byte* pack = ack.str1;

			// The length is read little-endian from the first two bytes. The 4 added bytes cover
			// the DIF and VIF of the slot, as the comment above states.
			usSize = (ushort)(*(pack) + (*(pack + 1) << 8) + 4);
			if (usSize > 255)
				return;
			byte* pas = pack;

			// Example: usSize 40 gives cnt 3 and rem 8, so blocks of 16, 16 and 8 bytes are
			// copied.
			int cnt = usSize / 16;
			int rem = usSize % 16;

			if (rem != 0)
				cnt++;

			int index;

			fixed (byte* buf = this.DeviceData)
			{
				byte* cbuf = buf;

				for (int j = 0; j < cnt; ++j)
				{
					if ((rem != 0) && (j == (cnt - 1)))
						index = rem;
					else
						index = 16;

					for (int i = 0; i < index; ++i)
					{
						cbuf[i] = pas[i];
					}
					cbuf += 16;
					// The source advances 18 bytes per block to skip each block's two CRC bytes,
					// while the destination advances 16, so DeviceData receives the data
					// contiguously.
					pas += 18;	// длина блока 16+два байта CRC
				}
			}

			// In listen mode exactly 20 bytes are written whatever usSize is.
			writer.Write(DeviceData, 0, rbtListen.Checked ? 20 : usSize);
		}

		/// <summary>
		/// Разбор принятого пакета
		/// </summary>
		/// <returns>OK?</returns>
		private bool ParsePacket()
		{
			// Cleared first so that every early return leaves it false. It is set only at the end
			// of a successful parse.
			bParseTrue = false;

			// A true result from CheckPaketCRC makes the packet be rejected.
			if (CheckPaketCRC())
				return false;

			AckHead hAck = this.Deserialize<AckHead>(ComBuf);
			// Broadcast search replies are accepted from any address. Each responder's IdNum is
			// added once, in hex, to GarveviaView through BeginInvoke, which posts the change to
			// the list's UI thread.
			if (sendCmd == UdCmd.UD_BROAD && hAck.link.C_field == 0x00)	// ответ на поиск: адрес Гермеса в список
			{
				string sAddr = String.Format("{0:X}", hAck.link.IdNum);
				GarveviaView.BeginInvoke((Action)(() => { if (!GarveviaView.Items.ContainsKey(sAddr)) GarveviaView.Items.Add(sAddr, sAddr, -1); }));
				return true;
			}
			// Every other reply must have C_field 0 and come from the address currently in
			// ConfBox.
			if (hAck.link.C_field != 0x00 || hAck.link.IdNum != TextToBCD(ConfBox.Text))
				return false;

			switch (sendCmd)
			{
				case UdCmd.UD_RMAIN:
					MainAck mack = this.Deserialize<MainAck>(ComBuf);
					Device = mack.Device;
					Version = mack.Version;
					SoftId = mack.SoftID;
					BuildNum = mack.BuildNum;

					ushort year, month, day;
					// BuildNum packs the build date: bits 0–4 are the year after 2000, bits 5–9
					// the month and bits 10–15 the day.
					year = (ushort)(2000 + (BuildNum & 0x1F));
					month = (ushort)((BuildNum & 0x3E0) >> 5);
					day = (ushort)((BuildNum & 0xFC00) >> 10);
					Hourtime = mack.Time;

					// Device is shown as two hex bytes, high byte first, separated by a dot.
					EditBox.Text = String.Format("{0:X2}.{1:X2}", (byte)((Device & 0xFF00) >> 8), (byte)(Device & 0xFF));
					VersBox.Text = String.Format("{0:D2}.{1:D2}.{2:D4}", day, month, year);
					HourBox.Text = String.Format("{0}", Hourtime);
					SoftBox.Text = String.Format("0x{0:X4}", Version);

					// Основная информация на основной вкладке
					TslGarvevia.Text = String.Format("Гермес  Зав. № {0:X}           ", mack.Head.link.IdNum);

					btnOldLoad.Visible = true;
					btnLoadProg.Visible = false;
					groupBox29.Visible = false;
					tabControl1.TabPages.Remove(tabItf);

					// SetChkBoxItf is called only when the device reports a nonzero Device value.
					if (Device != 0)
						SetChkBoxItf(Device);
					break;

				case UdCmd.UD_RRTC:
					AckTime ackTime = this.Deserialize<AckTime>(ComBuf);

					int YY = ackTime.year;
					int MM = ackTime.month;
					int DD = ackTime.day;
					int hh = ackTime.hour;
					int mm = ackTime.minute;
					int ss = ackTime.second;
					DateTime Rtc = new DateTime();
					try
					{
						// Fields the DateTime constructor rejects (for example month 0) fall back
						// to the PC's current time after an error box listing the raw values.
						Rtc = new DateTime(YY, MM, DD, hh, mm, ss);
					}
					catch (Exception)
					{
						string strMess = String.Format("Ошибка счетчика реального времени\r\nДень: {0}, Месяц: {1}, Год: {2}, Час: {3}, Мин: {4}, Сек: {5}", DD, MM, YY, hh, mm, ss);
						MessageBox.Show(strMess, "ОШИБКА RTC",MessageBoxButtons.OK, MessageBoxIcon.Error);
						Rtc = DateTime.Now;
					}
					DatTimePick.Value = Rtc;
					break;

				case UdCmd.UD_RDOM:
					string str = GetStringFromStringAck();

					// The reply is expected as "domain;port", the same form GSMWrite sends.
					string[] DomPort = str.Split(';');
					DomainBox.Text = DomPort[0];
					PortBox.Text = DomPort[1];
					break;

				case UdCmd.UD_RSQR:
					string str2 = GetStringFromStringAck();
					string[] SrcPin = str2.Split(';');
					ScriptBox.Text = SrcPin[0];
					PinBox.Text = SrcPin[1];
					break;

				case UdCmd.UD_TVAL:
					// RecInfo still holds the value from the previous UD_TVAL reply here, because
					// ClearData updates it only afterwards.
					if (RecInfo == 0xFFFFFFFF)
						SetComBaudRate(4);
					ClearData();
					break;

				case UdCmd.UD_REQ:
				case UdCmd.UD_WID:
				case UdCmd.UD_WETH:
				case UdCmd.UD_WGSM:
				case UdCmd.UD_WDOM:
				case UdCmd.UD_WILIST:
				case UdCmd.UD_WLINK:
				case UdCmd.UD_WMLIST:
				case UdCmd.UD_WOMODE:
				case UdCmd.UD_WPERIOD:
				case UdCmd.UD_WPOST:
				case UdCmd.UD_WRCFR:
				case UdCmd.UD_WRFLEN:
				case UdCmd.UD_WSQR:
				case UdCmd.UD_CJOURNAL:
				case UdCmd.UD_RRFLEN:
				case UdCmd.UD_ROMODE:
				case UdCmd.UD_DMLIST:
				case UdCmd.UD_DTLIST:
				case UdCmd.UD_DILIST:
				case UdCmd.UD_DLINK:
				case UdCmd.UD_CMLIST:
				case UdCmd.UD_CTLIST:
				case UdCmd.UD_CILIST:
					// Write and clear commands return only a flags word. 0x80004000 is the busy
					// code that triggers the message about a GSM transfer in progress.
					SndAck sndack = this.Deserialize<SndAck>(ComBuf);
					Flags = sndack.Flags;

					if (Flags == 0x80004000)
						MessageBox.Show("Команда не может быть выполнена, так как устройство находится в процессе передачи по каналу GSM.\r\n" +
							"Дождитесь окончания или прервите передачу", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					break;

				case UdCmd.UD_RPERIOD:
				case UdCmd.UD_RPROT:
				case UdCmd.UD_SPROT:
				case UdCmd.UD_TRANS:
				case UdCmd.UD_TETH:
				case UdCmd.UD_TGSM:
				case UdCmd.UD_TMEM:
				case UdCmd.UD_TCAN:
				case UdCmd.UD_T232:
				case UdCmd.UD_T485:
				case UdCmd.UD_RGSM:
				case UdCmd.UD_MEAS:
				case UdCmd.UD_PLSTART:
				case UdCmd.UD_PLLOAD:
					// Handled the same way as the group above, with its own local variable.
					SndAck sdack = this.Deserialize<SndAck>(ComBuf);
					Flags = sdack.Flags;

					if (Flags == 0x80004000)
						MessageBox.Show("Команда не может быть выполнена, так как устройство находится в процессе передачи по каналу GSM.\r\n" +
							"Дождитесь окончания или прервите передачу", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					break;

				case UdCmd.UD_RPOST:
					PostAck pack = this.Deserialize<PostAck>(ComBuf);

					// The low 6 bits are the minute offset and bits 6–7 the frequency index, the
					// same packing PostWrite uses. Example: 0x8F gives 15 minutes and index 2.
					int pt = pack.time & 0x3F;
					POSTBox.Text = pt.ToString();

					// Получим частоту данных
					int fq = (pack.time & 0xC0) >> 6;
					FreqBox.SelectedIndex = fq;
					break;

				case UdCmd.UD_RLINK:
				case UdCmd.UD_RMLIST:
				case UdCmd.UD_RTLIST:
					ListAck lack = this.Deserialize<ListAck>(ComBuf);
					// A flags value of 0x1A marks the end of the list for the calling loop.
					// TDevice and DevIndex are still overwritten from this reply.
					if (lack.fack.Flags == 0x1A)
						bEOF = true;

					TDevice.Device = lack.Device;
					TDevice.RecFlags = lack.RecFlags;
					TDevice.RSSI = lack.RSSI;
					TDevice.Index = lack.index;

					// The reading loop requests entry DevIndex + 1 next, so this value moves it
					// through the list.
					DevIndex = (short)(lack.index);
					break;

				case UdCmd.UD_RILIST:
					ItfListAck itfack = this.Deserialize<ItfListAck>(ComBuf);

					// End of list is also assumed after index 39, and in that case IDevice is left
					// unchanged.
					if (itfack.fl.Flags == 0x1A || itfack.index > 39)
						bEOF = true;
					else
					{

						DevIndex = (short)(itfack.index);
						IDevice.dev_type = itfack.dev_type;
						IDevice.itf_type = itfack.itf_type;
						IDevice.net_adr = itfack.net_adr;
						IDevice.uart_bdr = itfack.uart_bdr;
						IDevice.serial = itfack.serial;
						IDevice.Man = itfack.Man;
						IDevice.Version = itfack.Version;
					}
					break;

				case UdCmd.UD_RRFP:
					TslResult.Text = CmdOK;
					TslResult.Invalidate();
					AckRF rfpack = this.Deserialize<AckRF>(ComBuf);
					// The carrier is shown twice: divided by the fixed factor in RfFreqBox and as
					// raw hex in RfBox.
					RfFreqBox.Text = ((float)rfpack.Carrier / 2.5206146f).ToString();
					RfBox.Text = String.Format("{0:X}", rfpack.Carrier);
					ChannalBox.Text = rfpack.Channel.ToString();
					PATBox.Text = rfpack.PAValue.ToString();
					RxAttenBox.SelectedIndex = (int)rfpack.RXAtten;
					DVGABox.SelectedIndex = (int)rfpack.DVGA;
					TAmpBox.SelectedIndex = (int)rfpack.Amplitude;
					ThresBox.Text = rfpack.Thresold.ToString();
					LNABox.SelectedIndex = (int)rfpack.LNA;
					break;

				case UdCmd.UD_RETH:
					EthAck etAck = this.Deserialize<EthAck>(ComBuf);

					// An address of zero is shown as "..." and makes the matching automatic option
					// be ticked below.
					IpAddressBox.Text = (etAck.my_ip == 0) ? "..." : LongToIP(etAck.my_ip);
					IpMaskBox.Text = (etAck.ip_subnet == 0) ? "..." : LongToIP(etAck.ip_subnet);
					IpGatewayBox.Text = (etAck.ip_gateway == 0) ? "..." : LongToIP(etAck.ip_gateway);
					ipTextBox1.Text = (etAck.ip_server == 0) ? "..." : LongToIP(etAck.ip_server);
					PreferredBox.Text = (etAck.ip_dns == 0) ? "..." : LongToIP(etAck.ip_dns);

					if (etAck.my_ip == 0)
						rbtIPAuto.Checked = true;

					if (etAck.ip_dns == 0)
						rbtAutoDNS.Checked = true;

					if (etAck.ip_server == 0)
						chbDNS.Checked = true;
					break;

				// A reply to a command not listed here counts as a failure.
				default:
					TslResult.Text = CmdUnknown;
					return false;
			}

			// UD_TVAL replies leave the status text unchanged.
			if (sendCmd != UdCmd.UD_TVAL)
			{
				TslResult.Text = CmdOK;
				TslResult.Invalidate();
			}
			bParseTrue = true;
			return true;
		}

		/// <summary>
		/// Чтение основной информации об устройстве
		/// </summary>
		/// <returns>OK?</returns>
		private bool ReadMainInfo()
		{
			TslGarvevia.Text = "";
			TslGarvevia.Invalidate();
			// The reply is parsed only when SendCommand reports success; otherwise the timeout
			// text is shown.
			bool bRet = SendCommand(UdCmd.UD_RMAIN);
			if (bRet)
				bRet = ParsePacket();
			else
			{
				TslResult.Text = WaitErr;
			}
			return bRet;
		}

		/// <summary>
		/// Протокол. Команда 0x02. Чтение часов реального времени 
		/// </summary>
		private unsafe void ReadRTC()
		{
			TslResult.Text = "";
			CmdMsg cmd = new CmdMsg();
			// The header length byte is the structure size minus 7. The command CRC covers only
			// the 2 bytes of Cmd, since this request has no data.
			cmd.Head = SetCommonField(new CmdHead(), sizeof(CmdMsg) - 7);
			cmd.Cmd = (ushort)UdCmd.UD_RRTC;
			sendCmd = UdCmd.UD_RRTC;
			cmd.CRC_B2 = WMB_CRC((byte*)&cmd.Cmd, 2);

			WaitNKE.Reset();
			byte[] b = this.Serialize<CmdMsg>(cmd);

			ComPort.DiscardOutBuffer();
			ComPort.Write(b, 0, sizeof(CmdMsg));

			// The same structure is also marshalled into RfBuf and passed to RfOut in addition to
			// the COM port write.
			fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
			{
				IntPtr ip = (IntPtr)pcmd;
				Marshal.StructureToPtr(cmd, ip, true);
				RfOut();
			}

			// Ждем ответа
			bWaitAnswer = true;
			bool bResult = WaitNKE.WaitOne(2000);
			bWaitAnswer = false;

			if (bResult)
				ParsePacket();
			else
				TslResult.Text = WaitErr;
		}

		/// <summary>
		/// Протокол. Команда 0x82. Запись часов реального времени 
		/// </summary>
		private unsafe void WriteRTC()
		{
			TslResult.Text = "";
			CmdTime Ctime = new CmdTime();

			Ctime.Head = SetCommonField(new CmdHead(), sizeof(CmdTime) - 7);
			Ctime.Cmd = (ushort)UdCmd.UD_WRTC;
			sendCmd = UdCmd.UD_RRTC;

			Ctime.DIFS = DIF_VAR;
			Ctime.VIFS = 0x7C;
			DateTime dt;
			if (SynkCheck.Checked)
			{
				dt = DateTime.Now;
				// With synchronisation on, the PC clock is shifted by the whole hours stored for
				// the selected zone in Timezone.
				dt = dt.AddHours(Timezone[UTCBox.SelectedIndex]);
			}
			else
			{
				dt = DatTimePick.Value;
			}

			Ctime.year = (ushort)(dt.Year);
			Ctime.month = (byte)(dt.Month);
			Ctime.day = (byte)(dt.Day);
			Ctime.hour = (byte)(dt.Hour);
			Ctime.minute = (byte)(dt.Minute);
			Ctime.second = (byte)(dt.Second);
			// DayOfWeek gives Sunday as 0; it is sent as 7 so the week runs from Monday 1 to
			// Sunday 7.
			byte day = (byte)(dt.DayOfWeek);
			if (day == 0)
				day = 7;
			Ctime.dayofweek = day;
			Ctime.report = 0;
			// 13 bytes from Cmd up to the end of the time fields are protected by this CRC.
			Ctime.CRC_B2 = WMB_CRC((byte*)&Ctime.Cmd, 13);

			WaitNKE.Reset();
			byte[] b = this.Serialize<CmdTime>(Ctime);

			ComPort.DiscardOutBuffer();
			ComPort.Write(b, 0, sizeof(CmdTime));

			fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
			{
				IntPtr ip = (IntPtr)pcmd;
				Marshal.StructureToPtr(Ctime, ip, true);
				RfOut();
			}

			// Ждем ответа
			bWaitAnswer = true;
			bool bResult = WaitNKE.WaitOne(2000);
			bWaitAnswer = false;

			if (bResult)
				ParsePacket();
			else
				TslResult.Text = WaitErr;
		}

		/// <summary>
		/// Протокол. Команда 0x03. Чтение списка слейв-устройств
		/// </summary>
		private unsafe void ReadSlaveList()
		{
			TslResult.Text = "";
			TslResult.Invalidate();
			CmdOne Cbus = new CmdOne();
			CmdHead hd = new CmdHead();

			SlaveView.Items.Clear();
			SlaveView.Refresh();

			bEOF = false;

			// Starts at -1 so that the first request asks for index 0.
			DevIndex = -1;

			// At most four entries are read per call. The loop stops early on timeout, on a failed
			// parse or when ParsePacket sets bEOF.
			for (int j = 0; j < 4; ++j)
			{
				TslResult.Text = "";
				Cbus.Head = SetCommonField(hd, sizeof(CmdOne) - 7);
				Cbus.Cmd = (ushort)UdCmd.UD_RLINK;
				sendCmd = UdCmd.UD_RLINK;
				Cbus.DIFS = DIF_VAR;
				Cbus.VIFS = 0x7C;
				Cbus.val = (ushort)(DevIndex + 1);
				Cbus.CRC_B2 = WMB_CRC((byte*)&Cbus.Cmd, 6);

				WaitNKE.Reset();
				byte[] b = this.Serialize<CmdOne>(Cbus);

				ComPort.DiscardOutBuffer();
				ComPort.Write(b, 0, sizeof(CmdOne));

				fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
				{
					IntPtr ip = (IntPtr)pcmd;
					Marshal.StructureToPtr(Cbus, ip, true);
					RfOut();
				}

				// Ждем ответа
				bWaitAnswer = true;
				bool bResult = WaitNKE.WaitOne(2000);
				bWaitAnswer = false;

				if (bResult)
				{
					// The end-of-list reply is checked before AddToSlaveView, so its data is not
					// added as a device.
					if (!ParsePacket() || bEOF)
						break;
					AddToSlaveView(TDevice);
					SlaveView.Refresh();
				}
				else
				{
					TslResult.Text = WaitErr;
					break;
				}
			}
		}

		/// <summary>
		/// Протокол. Команда 0x83. Запись списка слейв-устройств
		/// </summary>
		private unsafe void WriteSlave()
		{
			TslResult.Text = "";
			CmdDevice CDev = new CmdDevice();

			CDev.Head = SetCommonField(new CmdHead(), sizeof(CmdDevice) - 7);
			CDev.Cmd = (ushort)UdCmd.UD_WLINK;
			sendCmd = UdCmd.UD_WLINK;

			CDev.DIFS = DIF_VAR;
			CDev.VIFS = 0x7C;
			// The slave address comes from SlaveBox in BCD form, and the RS-485 check box sets
			// DevFlag to 1 or 0.
			CDev.Defin.Id = TextToBCD(SlaveBox.Text);
			CDev.Defin.Man = StringToMan("SET");
			CDev.Defin.Type = Dev_MUC;
			CDev.Defin.Version = 1;
			CDev.DevFlag = (byte)((chb485.Checked) ? 1 : 0);
			CDev.CRC_B2 = WMB_CRC((byte*)&CDev.Cmd, 13);

			WaitNKE.Reset();
			byte[] b = this.Serialize<CmdDevice>(CDev);

			ComPort.DiscardOutBuffer();
			ComPort.Write(b, 0, sizeof(CmdDevice));

			fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
			{
				IntPtr ip = (IntPtr)pcmd;
				Marshal.StructureToPtr(CDev, ip, true);
				RfOut();
			}

			// Ждем ответа
			bWaitAnswer = true;
			bool bResult = WaitNKE.WaitOne(2000);
			bWaitAnswer = false;

			if (bResult)
				ParsePacket();
			else
				TslResult.Text = WaitErr;
		}
		/// <summary>
		/// Протокол. Команда 0xC3. Стирание слейв-устройств
		/// </summary>
		private unsafe void DeleteFromSlave()
		{
			CmdOne Cbus = new CmdOne();
			CmdHead hd = new CmdHead();

			ListView.SelectedIndexCollection collection = SlaveView.SelectedIndices;				

			foreach (int ix in collection)
			{
				TslResult.Text = "";

				Cbus.Head = SetCommonField(hd, sizeof(CmdOne) - 7);
				Cbus.Cmd = (ushort)UdCmd.UD_DLINK;
				sendCmd = UdCmd.UD_DLINK;
				Cbus.DIFS = DIF_VAR;
				Cbus.VIFS = 0x7C;

				// The device index is taken from the TempDev stored in the list item's Tag, not
				// from the row position.
				TempDev dtag = (TempDev)(SlaveView.Items[ix].Tag);
				Cbus.val = dtag.Index;
				Cbus.CRC_B2 = WMB_CRC((byte*)&Cbus.Cmd, 6);

				WaitNKE.Reset();
				byte[] b = this.Serialize<CmdOne>(Cbus);

				ComPort.DiscardOutBuffer();
				ComPort.Write(b, 0, sizeof(CmdOne));

				fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
				{
					IntPtr ip = (IntPtr)pcmd;
					Marshal.StructureToPtr(Cbus, ip, true);
					RfOut();
				}

				// Ждем ответа
				bWaitAnswer = true;
				bool bResult = WaitNKE.WaitOne(2000);
				bWaitAnswer = false;

				if (bResult)
				{
					// A failed parse reports the current Flags value. A timeout stops the
					// remaining deletions.
					if (!ParsePacket())
						TslResult.Text = String.Format("Ошибка стирания сектора по адресу {0:x4}", Flags);
				}
				else
				{
					TslResult.Text = WaitErr;
					break;
				}
			}
		}

		/// <summary>
		/// Протокол. Команды 0x05 0x04. Чтение GPRS
		/// </summary>
		private unsafe void GSMRead()
		{
			// Bit 0x01 marks a failed domain read and bit 0x02 a failed script read. Both bits
			// together are reported as a timeout.
			byte st = 0;
			CmdMsg cmd = new CmdMsg();

			cmd.Head = SetCommonField(new CmdHead(), sizeof(CmdMsg) - 7);
			cmd.Cmd = (ushort)UdCmd.UD_RDOM;
			sendCmd = UdCmd.UD_RDOM;
			cmd.CRC_B2 = WMB_CRC((byte*)&cmd.Cmd, 2);

			WaitNKE.Reset();
			byte[] b = this.Serialize<CmdMsg>(cmd);

			ComPort.DiscardOutBuffer();
			ComPort.Write(b, 0, sizeof(CmdMsg));

			fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
			{
				IntPtr ip = (IntPtr)pcmd;
				Marshal.StructureToPtr(cmd, ip, true);
				RfOut();
			}

			// Ждем ответа
			bWaitAnswer = true;
			bool bRc = WaitNKE.WaitOne(2000);
			bWaitAnswer = false;

			if (bRc)
				bRc = ParsePacket();
			if (!bRc)
				st |= 0x01;

			// Домен прочитан. Читаем SqrAndPin
			cmd.Cmd = (ushort)UdCmd.UD_RSQR;
			sendCmd = UdCmd.UD_RSQR;
			cmd.CRC_B2 = WMB_CRC((byte*)&cmd.Cmd, 2);

			WaitNKE.Reset();
			b = this.Serialize<CmdMsg>(cmd);

			ComPort.DiscardOutBuffer();
			ComPort.Write(b, 0, sizeof(CmdMsg));

			fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
			{
				IntPtr ip = (IntPtr)pcmd;
				Marshal.StructureToPtr(cmd, ip, true);
				RfOut();
			}

			// Ждем ответа
			bWaitAnswer = true;
			bRc = WaitNKE.WaitOne(2000);
			bWaitAnswer = false;

			if (bRc)
				bRc = ParsePacket();

			if (!bRc)
				st |= 0x02;

			switch (st)
			{
				case 0:
					TslResult.Text = CmdOK;
					break;
				case 0x03:
					TslResult.Text = WaitErr;
					break;
				case 0x01:
					TslResult.Text = "Ошибка чтения домена";
					break;
				case 0x02:
					TslResult.Text = "Ошибка чтения скрипта";
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Протокол. Запись домена и скрипта
		/// </summary>
		private void GSMWrite()
		{
			TslResult.Text = "";

			string str;
			// Uses the same bit mapping as GSMRead: 0x01 for the domain write and 0x02 for the
			// script write.
			byte st = 0;
			// Запишем домен
			str = DomainBox.Text + ";" + PortBox.Text;
			// Each string is sent through SendStringCmd, which waits for and parses its own reply.
			bool bRc = SendStringCmd(str, UdCmd.UD_WDOM);
			if (!bRc)
				st |= 0x01;

			str = ScriptBox.Text + ";" + PinBox.Text;
			bRc = SendStringCmd(str, UdCmd.UD_WSQR);
			if (!bRc)
				st |= 0x02;

			switch (st)
			{
				case 0:
					TslResult.Text = CmdOK;
					break;
				case 0x03:
					TslResult.Text = WaitErr;
					break;
				case 0x01:
					TslResult.Text = "Ошибка записи домена";
					break;
				case 0x02:
					TslResult.Text = "Ошибка записи скрипта";
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Протокол. Команда 0x06. Чтение интервала и частоты передачи данных на сервер
		/// </summary>
		private unsafe void PostRead()
		{
			TslResult.Text = "";
			CmdMsg cmd = new CmdMsg();
			cmd.Head = SetCommonField(new CmdHead(), sizeof(CmdMsg) - 7);
			cmd.Cmd = (ushort)UdCmd.UD_RPOST;
			sendCmd = UdCmd.UD_RPOST;
			cmd.CRC_B2 = WMB_CRC((byte*)&cmd.Cmd, 2);

			WaitNKE.Reset();
			byte[] b = this.Serialize<CmdMsg>(cmd);

			ComPort.DiscardOutBuffer();
			ComPort.Write(b, 0, sizeof(CmdMsg));

			fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
			{
				IntPtr ip = (IntPtr)pcmd;
				Marshal.StructureToPtr(cmd, ip, true);
				RfOut();
			}

			// Ждем ответа
			bWaitAnswer = true;
			bool bResult = WaitNKE.WaitOne(2000);
			bWaitAnswer = false;

			if (bResult)
				ParsePacket();
			else
				TslResult.Text = WaitErr;
		}

		/// <summary>
		/// Протокол. Команда 0x86. Запись интервала и частоты передачи данных на сервер
		/// </summary>
		private unsafe void PostWrite()
		{
			TslResult.Text = "";
			CmdOne cmd = new CmdOne();

			cmd.Head = SetCommonField(new CmdHead(), sizeof(CmdOne) - 7);
			cmd.Cmd = (UInt16)UdCmd.UD_WPOST;
			sendCmd = UdCmd.UD_WPOST;

			cmd.DIFS = DIF_VAR;
			cmd.VIFS = 0x7C;

			UInt16 post;
			// Text that is not a number from 0 to 65535 stops the command before anything is sent.
			if (!UInt16.TryParse(POSTBox.Text, out post))
			{
				MessageBox.Show("Смещение в минутах должно быть числом", "Ошибка смещения", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			byte vl = (byte)post;
			byte fq = (byte)FreqBox.SelectedIndex;

			// Only the low 6 bits of the offset are sent, so 75 goes out as 11. The frequency
			// index fills bits 6–7. Example: offset 15 with index 2 gives 0x8F, which UD_RPOST
			// decodes back to the same two values.
			cmd.val = (byte)((vl & 0x3F) | ((fq & 0x03) << 6));
			// The CRC covers the 6 bytes from Cmd through val.
			cmd.CRC_B2 = WMB_CRC((byte*)&cmd.Cmd, 6);

			WaitNKE.Reset();
			byte[] b = this.Serialize<CmdOne>(cmd);

			ComPort.DiscardOutBuffer();
			ComPort.Write(b, 0, sizeof(CmdOne));

			fixed (byte* pcmd = RfBuf)		// Структуру для отправки комплексному маркеру
			{
				IntPtr ip = (IntPtr)pcmd;
				Marshal.StructureToPtr(cmd, ip, true);
				RfOut();
			}

			// Ждем ответа
			bWaitAnswer = true;
			bool bResult = WaitNKE.WaitOne(2000);
			bWaitAnswer = false;

			if (bResult)
				ParsePacket();
			else
				TslResult.Text = WaitErr;
		}
	}
}
