/*
 * Holds the state and UI logic that the form shares with its serial exchange and its
 * interface-list tab. WaitNKE and the status texts are what command methods report through
 * TslResult. A column comparer sorts ListView rows. The click handlers clear the status and run a
 * list command; when adding, they append a row only if the status reads CmdOK. SetChkBoxItf turns
 * a device word into checkbox states, tab visibility and the interface choices offered in
 * DevItfBox. Packed structs describe byte layouts.
 */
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
        /// <summary>
        /// AutoResetEvent releases one WaitOne per Set and then clears itself. SendRFBuf resets it
        /// before each write.
        /// </summary>
        private System.Threading.EventWaitHandle WaitNKE = new AutoResetEvent(false);
        private static Byte[] _message = new byte[300];
        /// <summary>
        /// SendRFBuf writes WaitErr to TslResult when no reply arrives within two seconds.
        /// </summary>
        private String WaitErr = "Операция не завершена - Гермес не отвечает";
        private static String CrcErr = "Ошибка контрольной суммы в ответе";
        /// <summary>
        /// Success is detected by text: btnDevAdd_Click adds a row only when TslResult.Text equals
        /// CmdOK exactly.
        /// </summary>
        private static String CmdOK = "Операция завершена успешно";
        private static String CmdUnknown = "Ответ с неопознанной командой";

        #region ItfListView funcs

        /// <summary>
        /// Sorts ListView rows by one column, either as text or as Int32. With the default
        /// SortOrder (None) the result is ascending; only Descending negates it.
        /// </summary>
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
            /// <summary>
            /// Numeric mode parses the cell text with Convert.ToInt32, so 9 sorts before 10,
            /// whereas text mode puts 10 first. A cell that is empty or not a number throws
            /// FormatException.
            /// </summary>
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

        /// <summary>
        /// The row is added only if AddToItfList leaves CmdOK in TslResult. Only then are IDevice
        /// fields parsed from the boxes, and the columns run flags, type, serial, version,
        /// manufacturer, interface, address, baud. Non-numeric address, baud or version text throws
        /// from the Convert calls.
        /// </summary>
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

        /// <summary>
        /// Each list button clears and repaints the status first, so a result left by an earlier
        /// command cannot be read as this one's.
        /// </summary>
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

        /// <summary>
        /// Device carries the device kind in its high byte and an interface code in its low byte;
        /// for example 0x4105 gives GDev 0x41 and GIfs 5, which checks RS485, CAN, GSM and
        /// Ethernet. For Dev_Convertor the method swaps the load buttons, removes the interface tab
        /// and returns before any checkbox is touched.
        /// </summary>
        private void SetChkBoxItf(ushort Device)
        {
            byte GDev = (byte)((Device & 0xFF00) >> 8);
            byte GIfs = (byte)(Device & 0x00FF);
            if (GDev == Dev_Convertor)   // IC
            {
                btnOldLoad.Visible = true;
                btnLoadProg.Visible = false;
                groupBox29.Visible = false;
                tabControl1.TabPages.Remove(tabItf);
                return;
            }

            // Both radio buttons start disabled and are re-enabled below only by a checked GSM or
            // Ethernet box. For device kinds other than 0x41 the five boxes keep their previous
            // states.
            rbtGSM.Enabled = false;
            rbtEth.Enabled = false;

            if (GDev == 0x41)   //PM
            {
                btnOldLoad.Visible = false;
                btnLoadProg.Visible = true;
                groupBox29.Visible = true;
                grBoxSendToServer.Enabled = false;
                groupEth.Enabled = false;

                // The codes pair up as 0/7, 1/8, 2/9, 3/16, 4/17, 5/18 and 6/19, with 20 to 23
                // standing alone. The checks follow the code as written: the RS485 case also
                // checks CAN, and the CAN case checks only GSM. A code not listed leaves all five
                // boxes unchanged.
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

            // These steps only ever enable. The send-to-server group and groupEth are disabled
            // above only for kind 0x41, so for other kinds they keep whatever state they had.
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
                // The tab is inserted at position 3 only when it is absent, and DevItfBox is
                // rebuilt only then. If the tab is already shown, its interface list is left as it
                // was.
                int k = tabControl1.TabPages.IndexOf(tabItf);
                if (k == -1)
                {
                    tabControl1.TabPages.Insert(3, tabItf);
                    InitItfBox();
                }
            }
        }

        /// <summary>
        /// Lists the checked interfaces in the fixed order RS485, RS232, CAN and selects the first.
        /// With none checked, the box is left empty with no selection.
        /// </summary>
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

        /// <summary>
        /// Maps the item text at index i back to a code: RS485 0, RS232 1, CAN 2, anything else
        /// 0xFF. These codes differ from GarveviaItf, where RS485 is 1. i must be a valid item
        /// index, so a SelectedIndex of -1 throws.
        /// </summary>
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
        /// <summary>
        /// Pack = 1 removes padding, so each size is the sum of its fields; DeviceID is 8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DeviceID
        {
            public ushort Man;
            public uint Serial;
            public byte Vers;
            public byte Type;

        };

        /// <summary>
        /// 10 bytes: a 2-byte flag word and two 4-byte numbers.
        /// </summary>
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

        /// <summary>
        /// Same 20-byte layout as Parser.Record: 12 bytes of ID fields followed by the 8-byte
        /// Parser.TimeRss.
        /// </summary>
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

        /// <summary>
        /// 8 bytes: a 2-byte year followed by six single-byte fields.
        /// </summary>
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

        /// <summary>
        /// 14 bytes. serial is an inline 4-byte array, so indexing it needs unsafe code.
        /// </summary>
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
}
