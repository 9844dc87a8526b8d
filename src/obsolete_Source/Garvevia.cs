using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Media;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;

namespace SollaNor
{
    public partial class Garvevia : Form
    {
        private System.Threading.EventWaitHandle WaitNKE = new AutoResetEvent(false);
        private static Byte[] _message = new byte[300];
        private String WaitErr = "Операция не завершена - Гермес не отвечает";
        private static String CrcErr = "Ошибка контрольной суммы в ответе";
        private static String CmdOK = "Операция завершена успешно";
        private static String CmdUnknown = "Ответ с неопознанной командой";

        #region ItfListView funcs

        private class ListViewItemComparer : IComparer
        {
            private int col;
            private SortOrder so;
            private bool bText;

            public ListViewItemComparer()
            {
                col = 0;
            }
            public ListViewItemComparer(int column)
            {
                col = column;
            }
            public ListViewItemComparer(int column, SortOrder order)
            {
                col = column;
                so = order;
            }
            public ListViewItemComparer(int column, SortOrder order, bool btext)
            {
                col = column;
                so = order;
                bText = btext;
            }
            public int Compare(object x, object y)
            {
                int i;
                if (bText)
                    i = String.Compare(((ListViewItem)x).SubItems[col].Text,
                                              ((ListViewItem)y).SubItems[col].Text);
                else
                    i = Convert.ToInt32(((ListViewItem)x).SubItems[col].Text)
                        .CompareTo(Convert.ToInt32(((ListViewItem)y).SubItems[col].Text));
                if (so == SortOrder.Descending)
                    return -i;
                else
                    return i;
            }
        }

        private void btnDevAdd_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            AddToItfList();
            if (TslResult.Text == CmdOK)
            {
                IDevice.dev_type = (byte)DevTypeBox.SelectedIndex;
                IDevice.itf_type = GetItfType(DevItfBox.SelectedIndex);
                IDevice.net_adr = Convert.ToUInt32(DevAddrBox.Text);
                IDevice.uart_bdr = Convert.ToUInt32(DevBaudBox.Text);
                IDevice.serial = TextToBCD(DevSerialBox.Text);
                IDevice.Man = StringToMan(ItfManBox.Text);
                IDevice.Version = Convert.ToUInt16(ItfVersBox.Text);
                ListViewItem item = new ListViewItem(new string[] {
                Flags.ToString(),
                DevTypeBox.Items[DevTypeBox.SelectedIndex].ToString(),
                DevSerialBox.Text,
                ItfVersBox.Text,
                ItfManBox.Text,
                DevItfBox.Items[DevItfBox.SelectedIndex].ToString(),
                DevAddrBox.Text,
                DevBaudBox.Text
                });
                item.Tag = Flags;
                ItfView.Items.Add(item);
            }
        }

        private void btnItfListRead_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            ReadItfList();
        }

        private void btnItfListDelete_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            DeleteFromItfList();
        }

        private void btnItfListClear_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            ClearItfList();
        }
        #endregion

        #region ChkBox UI funcs

        private void SetChkBoxItf(ushort Device)
        {
            byte GDev = (byte)((Device & 0xFF00) >> 8);
            byte GIfs = (byte)(Device & 0x00FF);
            if (GDev == 0x37)   // IC
            {
                btnOldLoad.Visible = true;
                btnLoadProg.Visible = false;
                groupBox29.Visible = false;
                tabControl1.TabPages.Remove(tabItf);
                return;
            }

            rbtGSM.Enabled = false;
            rbtEth.Enabled = false;

            if (GDev == 0x41)   //PM
            {
                btnOldLoad.Visible = false;
                btnLoadProg.Visible = true;
                groupBox29.Visible = true;
                grBoxSendToServer.Enabled = false;
                groupEth.Enabled = false;

                switch (GIfs)
                {
                    case (byte)GarveviaItf.NOITF:
                    case 7:
                        ChkBox485.Checked = false;
                        ChkBox232.Checked = false;
                        ChkBoxCan.Checked = false;
                        ChkBoxGSM.Checked = false;
                        ChkBoxEth.Checked = false;
                        break;
                    case (byte)GarveviaItf.RS485:
                    case 8:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = false;
                        ChkBoxCan.Checked = true;
                        ChkBoxGSM.Checked = false;
                        ChkBoxEth.Checked = false;
                        break;
                    case (byte)GarveviaItf.RS232:
                    case 9:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = true;
                        ChkBoxCan.Checked = false;
                        ChkBoxGSM.Checked = false;
                        ChkBoxEth.Checked = false;
                        break;
                    case (byte)GarveviaItf.CAN:
                    case 16:
                        ChkBox485.Checked = false;
                        ChkBox232.Checked = false;
                        ChkBoxCan.Checked = false;
                        ChkBoxGSM.Checked = true;
                        ChkBoxEth.Checked = false;
                        break;
                    case 4:
                    case 17:
                        ChkBox485.Checked = false;
                        ChkBox232.Checked = false;
                        ChkBoxCan.Checked = false;
                        ChkBoxGSM.Checked = false;
                        ChkBoxEth.Checked = true;
                        break;
                    case 5:
                    case 18:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = false;
                        ChkBoxCan.Checked = true;
                        ChkBoxGSM.Checked = true;
                        ChkBoxEth.Checked = true;
                        break;
                    case 6:
                    case 19:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = true;
                        ChkBoxCan.Checked = false;
                        ChkBoxGSM.Checked = true;
                        ChkBoxEth.Checked = true;
                        break;
                    case 20:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = false;
                        ChkBoxCan.Checked = true;
                        ChkBoxGSM.Checked = true;
                        ChkBoxEth.Checked = false;
                        break;
                    case 21:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = true;
                        ChkBoxCan.Checked = false;
                        ChkBoxGSM.Checked = true;
                        ChkBoxEth.Checked = false;
                        break;
                    case 22:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = false;
                        ChkBoxCan.Checked = true;
                        ChkBoxGSM.Checked = false;
                        ChkBoxEth.Checked = true;
                        break;
                    case 23:
                        ChkBox485.Checked = true;
                        ChkBox232.Checked = true;
                        ChkBoxCan.Checked = false;
                        ChkBoxGSM.Checked = false;
                        ChkBoxEth.Checked = true;
                        break;
                }
            }

            if ((ChkBoxGSM.Checked == true) || (ChkBoxEth.Checked == true))
            {
                grBoxSendToServer.Enabled = true;
            }
            if (ChkBoxGSM.Checked == true)
            {
                rbtGSM.Enabled = true;
            }
            if (ChkBoxEth.Checked == true)
            {
                rbtEth.Enabled = true;
                groupEth.Enabled = true;
            }

            if ((ChkBox485.Checked == true) || (ChkBox232.Checked == true) || (ChkBoxCan.Checked == true))
            {
                int k = tabControl1.TabPages.IndexOf(tabItf);
                if (k == -1)
                {
                    tabControl1.TabPages.Insert(3, tabItf);
                    InitItfBox();
                }
            }
        }

        private void InitItfBox()
        {
            DevItfBox.Items.Clear();
            if (ChkBox485.Checked == true) { DevItfBox.Items.Add("RS485"); }
            if (ChkBox232.Checked == true) { DevItfBox.Items.Add("RS232"); }
            if (ChkBoxCan.Checked == true) { DevItfBox.Items.Add("CAN"); }
            if (DevItfBox.Items.Count > 0)
            {
                DevItfBox.SelectedIndex = 0;
            }
        }

        private byte GetItfType(int i)
        {
            string Itf = DevItfBox.Items[i].ToString();
            switch (Itf)
            {
                case "RS485":
                    return 0;
                case "RS232":
                    return 1;
                case "CAN":
                    return 2;
                default:
                    return 0xFF;
            }
        }

        #endregion
    }

    /*********************************************************/
    public partial class Garvevia : Form
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DeviceID
        {
            public ushort Man;
            public uint Serial;
            public byte Vers;
            public byte Type;

        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FlagStruct
        {
            public ushort flag;
            public int prefixNum;
            public int postfixNum;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ValueStruct
        {
            public ushort edId;
            public ushort titleId;
            public string val;
            public string ValStr;
            public int prefixNum;
            public int postfixNum;
            public ulong result;
            public byte dif;
            public byte size;
            public List<List<byte>> ListDif;
            public List<List<byte>> ListVif;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Parametr
        {
            public List<byte> ListDif;
            public List<byte> ListVif;
            public ulong Result;
            public float coeff;
            public ushort edId;
            public ushort titleId;
            public int prefixNum;
            public int postfixNum;
        };

        enum GarveviaItf
        {
            NOITF = 0x0,
            RS485 = 0x1,
            RS232 = 0x2,
            CAN = 0x3
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Record
        {
            public uint GermID;
            public ushort Man;
            public uint DevID;
            public byte Vers;
            public byte Type;
            public Parser.TimeRss trs;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RtcDataTime
        {
            public ushort year;
            public byte month;
            public byte day_of_month;
            public byte day_of_week;
            public byte hour;
            public byte min;
            public byte sec;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SerialDev
        {
            public byte dev_type;
            public byte Itface;
            public uint net_adr;
            public uint uart_bdr;
            public unsafe fixed byte serial[4];
        };
    }

    public partial class Parser
    {
        Garvevia parent;
        byte[] Message;
        public Queue<byte[]> msgQueue = new Queue<byte[]>();
        byte[] DatBuf = new byte[256];

        TempDev TDevice = new TempDev();
        bool bAnsver = false;
        bool bRequest = false;
        bool bSlave = false;
        bool bPM = false;
        bool bIC = false;

        byte DevType = 0;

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

        public void DoWork()
        {
            while (!_shouldStop)
            {
                System.Threading.Thread.Sleep(100);
                if (Type.GetType("Mono.Runtime") == null) System.Windows.Forms.Application.DoEvents();
                else parent.PollPort();     // Mono: окна не потокобезопасны, а DataReceived не вызывается
                if (msgQueue.Count != 0)
                {
                    Message = (Byte[])msgQueue.Dequeue();
                    ParseMessage();
                }
            }
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }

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
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", *(p + 3), *(p + 2), *(p + 1), *(p));
        }
        //---------------------------------------------------------- 
        public string GetDimString(byte type)
        {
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
            Val = (uint)(*p + *(p + 1) * 256U + *(p + 2) * 65536U + *(p + 3) * 16777216U);
            return string.Format("{0}", Val);
        }
        //---------------------------------------------------------- 
        public static string ConvertTypeToString(byte type)
        {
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
            return new string(new char[]{
                (char)(((man & 0x7C00) >> 10) + 0x40),
                (char)(((man & 0x0300) >> 5) + ((man & 0x00E0) >> 5) + 0x40),
                (char)((man & 0x1F) + 0x40)});
        }
        //---------------------------------------------------------- 
        public static unsafe ushort WMB_CRC(byte* p, int len)
        {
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
            Record devInfo = parent.Deserialize<Record>(DatBuf);

            if (devInfo.trs.year > 2050) { devInfo.trs.year = 1970; };
            if (devInfo.trs.month > 12) { devInfo.trs.month = 01; };
            if (devInfo.trs.day > 31) { devInfo.trs.day = 01; };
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
        private void ParseWater()
        {
            byte dif;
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

            temp16 = DatBufHas(index, 2) ? (short)((uint)DatBuf[index] + ((uint)DatBuf[index + 1] << 8)) : (short)0;

            parent.RfOut(string.Format("DIF = {0:X2} VIF = {1:X4}\t", DIF, VIF));

            if ((VIF & 0xff00) != 0)
                return ParseExtendedVif(index, DIF, VIF);

            switch (DIF)
            {
                case 0x01:
                    return 1;
                case 0x02:
                    if (!DatBufHas(index, 2)) return 1000;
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
                            ParseDatTime(index - 2);
                            return 4;
                        }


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
            if (VIF == 0xFF17)      // RSSI
            {
                if (!DatBufHas(index, 1)) return 1000;
                parent.RfOut(String.Format("RSSI = {0}\r\n", (sbyte)DatBuf[index]));
            }
            return (DIF + 3);
        }
    }
}
