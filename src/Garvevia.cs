/*
 * Main window of a serial-port configuration tool. On load it fills its controls with defaults,
 * and it opens and closes one COM port. Its buttons call the device read and write routines. Every
 * received chunk goes through port_DataReceived. When logging is on, that method copies chunks
 * longer than 28 bytes to the Parser worker's queue. It then routes the chunk by the shared flags
 * bCommand, sendCmd and bWaitAnswer, and signals WaitNKE for the side waiting on a reply. The
 * Parser thread starts in Garvevia_Load, and Garvevia_FormClosing stops and joins it before the
 * port is closed. EnableButtons enables operation buttons only while the port is open and a main
 * read has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Net.NetworkInformation;

namespace SollaNor
{
    public partial class Garvevia : Form
    {
        #region ================= Инициализация макета =========

        List<byte> ListDif = new List<byte>();
        List<byte> ListVif = new List<byte>();

        
        private List<ValueStruct> ListValue = new List<ValueStruct>();
        private List<ValueStruct> TechValue = new List<ValueStruct>();


        public TempDev TDevice = new TempDev();  // структура конфигурации темпового счетчика
        public ItfDevice IDevice = new ItfDevice();  // структура конфигурации  счетчика с импульсным выходом

        List<object> DevList = new List<object>();  // текущий список устройств
        List<object> TemDevList = new List<object>();
        List<object> SlaveList = new List<object>(); // список ведомых
        List<object> MoveToMainList = new List<object>(); // список устройств для переноса в основной список
        List<int> MovedList = new List<int>(); // список позиций в списке устройств которые были помещены в основной список

        /// <summary>
        /// Closing boundary line for the multipart body. It matches the Config999 boundary that
        /// str2 and pattern open.
        /// </summary>
        public String tail = "\r\n--Config999--";
        public string SendingFilePath = String.Empty; // полный путь к фыйлу отправки

        
        byte[] body = new byte[2048]; //содержимое тела передачи
        byte[] RF_Buff = new byte[300];
      
        /// <summary>
        /// Multipart/form-data body start with boundary Config999. It has a text part named CMD
        /// holding DevVal, then the header of an octet-stream part named DATA, whose bytes follow
        /// this text.
        /// </summary>
        public String str2 = "--Config999\r\nContent-Disposition: form-data; name=\"CMD\"\r\nContent-Type: text/plain\r\n\r\nDevVal\r\n--Config999\r\nContent-Disposition: form-data; name=\"DATA\"\r\nContent-Type: application/octet-stream\r\n\r\n";
        /// <summary>
        /// Same body start as str2, preceded by the multipart Content-Type and Content-Length
        /// header lines. The Content-Length value here is the literal text ZYX padded with spaces.
        /// </summary>
        public String pattern = "\"\r\nContent-Type: multipart/form-data; boundary=Config999\r\nContent-Length: ZYX       \r\n\r\n--Config999\r\nContent-Disposition: form-data; name=\"CMD\"\r\nContent-Type: text/plain\r\n\r\nDevVal\r\n--Config999\r\nContent-Disposition: form-data; name=\"DATA\"\r\nContent-Type: application/octet-stream\r\n\r\n";
        public String head = String.Empty;
        public String header = String.Empty;

        byte[] datbuf = new byte[4096];
        byte[] prog = new byte[140];

        // смещения часового пояска относительно UTC
        public sbyte[] Timezone = { -12, -11, -10, -9, -8, -7, -6, -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

        /// <summary>
        /// Shared receive buffer. Each port_DataReceived call overwrites it from index 0, so a
        /// chunk that must outlive the next event has to be copied out, as is done for the Parser
        /// queue.
        /// </summary>
        public byte[] ComBuf = new byte[BufferSize]; // буфер ком порта
        public byte[] RfBuf = new byte[256];   // буфер передачи радиосообщения

        String path = String.Empty;                 // рабочая директория
        string GrmFilter = "Фйлы Гермеса (*.grm)|*.grm|All files (*.*)|*.*";
        string DatFilter = "Фйлы данных (*.dat)|All files (*.*)|*.*";
        string TextFilter = "Текстовые фйлы (*.txt)|All files (*.*)|*.*";

        // версия программы 
        public ushort Version = 1;

        // ==========================================
        // общий антураж для сетевых приложений
        // =============================================
        
        public byte[] DeviceData = new byte[300]; // согласованные параметры из сообщения конфигурации
        
        #endregion
        
        // -------------------------------------
        // конструктор класса правильный
        // -------------------------------------
        public Garvevia()
        {
             InitializeComponent();
             // Turns off the WinForms check that throws when a control is touched from a thread
             // other than the one that created it. Code running on the serial port's event thread
             // or on the Parser thread can then reach this form's controls without that exception.
             Control.CheckForIllegalCrossThreadCalls = false;
             
             RfView.MouseWheel += new MouseEventHandler(RfView_MouseWheel);
        }
        // --------------------------------------
        // запасной вариант конструктора
        // --------------------------------------
        public Garvevia(String scom)
        {
            // Same setup as the parameterless constructor. The scom argument is not read.
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
            RfView.MouseWheel += new MouseEventHandler(RfView_MouseWheel);
        }

        private void RfView_MouseWheel(object sender, MouseEventArgs e)
        {
            if (ModifierKeys == Keys.Control)
            {
                // Delta is an int, so the division truncates. One wheel notch of +120 gives +1
                // point, -120 gives -1, and a fine-scroll delta below 100 in magnitude gives 0.
                // The result is clamped to the 5..24 range below.
                float newsize = RfView.Font.Size + (e.Delta / 100);
                if (newsize < 5) newsize = 5;
                if (newsize > 24) newsize = 24;

                Font fnt = new Font(RfView.Font.FontFamily, newsize, FontStyle.Bold);
                RfView.Font = fnt;
            }
        }
        private void TslTeh_Click(object sender, EventArgs e) // показать ком порт
        {
             ShowTechnolTab();
        }

        private void tabMain_DoubleClick(object sender, EventArgs e)
        {
            ShowTechnolTab();
         }
        // ---------------------------
        // показать технологическую страницу
        // вызывается двойным кликом
        //-----------------------------
        private void ShowTechnolTab()
        {
            // Toggle: if the technical page is not in the tab strip, add and select it, otherwise
            // remove it. A second double-click or status-bar click therefore hides it again.
            if(tabControl1.TabPages.IndexOf(tabTechno) == -1)
            {
                tabControl1.TabPages.Add(tabTechno);
                tabControl1.SelectTab(tabTechno);
             }
            else
            {
              tabControl1.TabPages.Remove(tabTechno);
            }
        }
        // ==================================================
        // проверка хот ки для вывода технологической страницы
        // =================================================
        private void Garvevia_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+N toggles the tuning page.
            if (e.KeyCode == Keys.N && e.Alt)
            {
               ShowTuningTab();
               return;
            }
            // Ctrl+Shift+F1 is tested before plain F1 and returns early, so this combination never
            // also opens the help file.
            if (e.KeyCode == Keys.F1 && e.Shift && e.Control)
            {
                ShowProtect();
                return;
            }
            // Any other F1 press, with or without other modifiers, starts the help file by
            // relative name, so it is looked up from the process working directory.
            if (e.KeyCode == Keys.F1)
            {
                System.Diagnostics.Process.Start("SollaNor.chm");
            }
        }
        private void ShowTuningTab()
        {
            if (tabControl1.TabPages.IndexOf(tabTuning) == -1)
            {
                tabControl1.TabPages.Add(tabTuning);
                tabControl1.SelectTab(tabTuning);
            }
            else
            {
                tabControl1.TabPages.Remove(tabTuning);
            }
        }
        // ==================================================
        // проверка хот ки для вывода закладки пароля
        // =================================================
        private void ShowProtect()
        {
            // The password panel can only be toggled while the tuning page is the selected tab.
            if (tabControl1.SelectedTab.Name != "tabTuning") return;
            // Once passcount reaches 3, the panel is forced hidden and can no longer be shown by
            // the hot key.
            if (passcount >= 3) { GroupProtect.Visible = false; return; }
            if (GroupProtect.Visible)
            {
                GroupProtect.Visible = false;
            }
            else GroupProtect.Visible = true;
            
        }

       
        private void Garvevia_Load(object sender, EventArgs e)
        {
            // The status items are added to the strip here in this order. TslTeh.Spring then makes
            // the last item take up the remaining width.
            statusStrip1.Items.AddRange(new ToolStripItem[]{strOpen,Tsl1,TslGarvevia,TslResult,TslTeh});
       	    
            strOpen.BackColor = Color.Red;         // статус
            Tsl1.Text = "Откройте COM-порт";         // статус
            TslResult.Text = "Для справки нажмите F1";
            TslTeh.Spring = true;
          

            LoadSerialCombo();                 // список COM портов

            DatTimePick.CustomFormat = "dd.MM.yyyy    HH:mm:ss";

            rbtIPAuto.Checked = true;
            DomainBox.Text = String.Empty;
            ScriptBox.Text = String.Empty;
            PortBox.Text = String.Empty;
            PinBox.Text = String.Empty;
            
            // удаление странички регулировки
            tabControl1.TabPages.Remove(tabTuning); // убираем закладку тюнинга

            FreqBox.SelectedIndex = 0;
            POSTBox.Text = "7";
            EnableButtons();
           
            UTCBox.SelectedIndex = 6;       // всемирное время

            // всплаывающие подсказки
            LinkOffset.SetToolTip(POSTBox, "Смещение времени передачи\nотносительно начала часа");
            LinkOffset.SetToolTip(grbBroadcast,"Нажмите \"Запрос\" для обнаружения Гермесов");
            LinkOffset.SetToolTip(btnBroad, "Нажмите для обнаружения Гермесов");
            LinkOffset.SetToolTip(GarveviaView, "для выбора Гермеса дважды кликните левой клавишей на строке с нужным номером");
            LinkOffset.SetToolTip(FreqBox,"Периодичность передачи на сервер");
            LinkOffset.SetToolTip(TuneBox, "Занесите измеренную частоту и нажмите кнопку \"Запись\"");
            LinkOffset.SetToolTip(groupBox26, "Подключите частотомер, нажмите кнопку \"Измерение\"\nЗанесите измеренную частоту и нажмите кнопку \"Запись\"");
            LinkOffset.SetToolTip(btnNew,"При подключении нового Гермеса нажмите эту кнопку");
          
            DevTypeBox.SelectedIndex = 0;
            
            DevItfBox.SelectedIndex = 0;
            DevBaudBox.SelectedIndex = 5;

            openFileDialog1.Filter = "Фйлы Гермеса (*.grm)|*.grm|Все файлы (*.*)|*.*";
            openFileDialog1.FileName = String.Empty;

            // Runs after tabTuning has already been removed, so index 3 refers to the page order
            // left after that removal.
            tabControl1.TabPages.RemoveAt(3);
            tabControl1.TabPages[2].Visible = false;

                     
            // Both list views sort through ListViewItemComparer with column 0 and ascending order.
            // Sorting is set to match.
            ItfView.ListViewItemSorter = new ListViewItemComparer(0, SortOrder.Ascending, false);
            ItfView.Sorting = SortOrder.Ascending;

            DevView.ListViewItemSorter = new ListViewItemComparer(0, SortOrder.Ascending, false)
                ;
            DevView.Sorting = SortOrder.Ascending;

            path = Directory.GetCurrentDirectory();

            rbtAutoDNS.Checked = true;

            RxAttenBox.SelectedIndex = 0;
            DVGABox.SelectedIndex = 1;
            LNABox.SelectedIndex = 0;
            TAmpBox.SelectedIndex = 3;

            PeriodBox.SelectedIndex = 1;
           
            LoadChannelBox.SelectedIndex = 0;


            bExRf = true;

               // работаем с логом

            workerObject = new Parser(this); // конструируем объект
            // The Parser gets this form as its argument. Its DoWork loop runs on a separate thread
            // until RequestStop is called in Garvevia_FormClosing.
            workerThread = new Thread(workerObject.DoWork);
            // Создаем рабочий поток с ссылкой на стартовый метод 
            workerThread.Start();            // стартуем рабочий поток
         
        }
              
        //--------------------------------------------
        // обработичк закрытия окна программы
        // сбрасывает выбранный ССИМ порт в режим по умолчанию
        // выводит приемоипередатчик из режима отладчика
        // закрывает ком порт
        //---------------------------------------------
        private void Garvevia_FormClosing(object sender, FormClosingEventArgs e)
        {
            SetComDefault();    // до остановки потока: под Mono он же читает порт

            // останавливаем поток работы с логом
            workerObject.RequestStop();
            // Join blocks until DoWork returns, so the worker no longer touches the port or the
            // message queue when the port is closed next.
            workerThread.Join();
            
            // Reached only after the worker has finished. Close is called whether or not the port
            // is open at this point.
            if (ComPort != null) ComPort.Close();
        }
        //----------------------------------
        // перечень СОМ портов
        // если нет доступных открыть по коду
        // ошибки из-за возможности работы с ИК протом
        // ( что совершенно грамотно)
        //-------------------------------------
        private void LoadSerialCombo()
        {
            SerialBox.Items.Clear();
            String[] names = null;

            // Each reported name is opened and closed once as a probe. A port that fails to open,
            // for example because another program holds it, is skipped and not offered in
            // SerialBox.
            names = SerialPort.GetPortNames(); // список всех доступных портов
            foreach (string name in names)
            {
                ComPort.PortName = name;
                try
                {
                    ComPort.Open();
                }
                catch (Exception ) { continue; } // не обеспечен достуа
                ComPort.Close();
                SerialBox.Items.Add(name);   // выбор ком порта
               
            }

            // With no openable port the combo stays without a selection, and OpenPort then fails
            // on the null name.
            if (SerialBox.Items.Count != 0) SerialBox.SelectedIndex = 0;
        }

        private bool CheckComOpen()
        {
            // Guard used by every button handler before any exchange. It shows an error box and
            // returns false when the port is closed.
            if (!ComPort.IsOpen) // COM port is OK
            {
                MessageBox.Show("Для совершения операций откройте СОМ порт", "СОМ порт закрыт", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

       
        //-----------------------------------------
        // поыткка открыть ком порт 
        // если с последней попытки порт остался открыт - закрыть
        // для подключения порта отладчика установит винмание кпункту
        // RTC interrupt active high иначе получим  очень много 
        // ненужной инфы в подключенном устройстве
        //-------------------------------------------
        private void OpenPort()
        {
            TslGarvevia.Text = "";
            TslResult.Text = "";
            bInfRead = false;
            // OpenPort works as a toggle. When the port is already open it closes it, marks the
            // status red and recomputes button states; the settings below are not applied.
            if (ComPort.IsOpen)  // COM порт уже был открыт - закрыть
            {
                ComPort.Close();
                portopen = false;
                strOpen.BackColor = Color.Red;
                Tsl1.Text = "Откройте COM-порт";
                btnOpen.Text = "Открыть";
                btnOpen.ForeColor = Color.Black;
                EnableButtons();
              
                return;
            }

            
            // 57600 baud, 8 data bits, no parity, one stop bit. WriteTimeout is assigned twice,
            // and the later value of 500 ms is the one in force.
            ComPort.BaudRate = 57600;
            ComPort.DataBits = 8;
            ComPort.StopBits = StopBits.One;

            ComPort.Parity = Parity.None;
            ComPort.ReadTimeout = 10;
            ComPort.WriteTimeout = 5000;
            ComPort.WriteBufferSize = BufferSize;
            ComPort.ReadBufferSize = BufferSize;
            ComPort.WriteTimeout = 500;
            
            
            // ReceivedBytesThreshold is set only when the Mono runtime type is absent, that is, on
            // the .NET Framework. With a threshold of 1, DataReceived fires as soon as any byte
            // arrives.
            if (System.Type.GetType("Mono.Runtime") == null) ComPort.ReceivedBytesThreshold = 1;  // в Mono не реализовано
            bool er = false;
            try
            {
                // A null SelectedItem gives ArgumentNullException. That type derives from
                // ArgumentException, so the ArgumentException catch below handles it.
                ComPort.PortName = (string)SerialBox.SelectedItem;  // нет портов в списке - ArgumentNullException
                ComPort.Open();
            }
            catch (UnauthorizedAccessException) { er = true; }
            catch (System.IO.IOException) { er = true; }
            catch (ArgumentException) { er = true; }

            // Each open failure takes this path: red status, an error box, portopen false, and
            // buttons recomputed.
            if (er)
            {
                strOpen.BackColor = Color.Red;      // статус
                Tsl1.Text = "Невозможно открыть " + ComPort.PortName;  // статус
 
                MessageBox.Show(this, "Невозможно открыть COM порт.\r\n  Возможно он открыт другим приложением или был извлечен.", "COM порт недоступен", MessageBoxButtons.OK, MessageBoxIcon.Error);
                portopen = false;
                EnableButtons();
            }
            else
            {
                strOpen.BackColor = Color.ForestGreen;                      // статус
                Tsl1.Text = ComPort.PortName + " открыт";                  // статус
                // After a successful open, ReadTimeout is raised from 10 to 20 ms. This timeout
                // ends the byte-by-byte read loop in port_DataReceived once the line goes quiet.
                ComPort.ReadTimeout = 20;
                SetComDefault();

                portopen = true;
                EnableButtons();
                
                btnOpen.ForeColor = Color.Red;
                btnOpen.Text = "Закрыть";
            }
        }

        
        //#########################################
        //#############   обработчик порта    ######
        //#########################################

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int bytes;
            int j;
            byte[] cbuf;

            // The event may still arrive after the port has been closed. Nothing is read then.
            if (!ComPort.IsOpen)
            {
                return;
            }

            bytes = ComPort.BytesToRead;
            // A burst larger than ComBuf, or an event with nothing pending, is dropped whole
            // rather than partly read.
            if (bytes > BufferSize || bytes == 0)
            {
                ComPort.DiscardInBuffer();
                return;
            }
            bytes = 0;
            // Reads one byte at a time until BufferSize bytes are read or a read times out after
            // ReadTimeout ms of silence. j ends as the count of bytes placed in ComBuf. For
            // example, a 40-byte frame followed by silence gives j = 40.
            for (j = 0; j < BufferSize; j++)
            {
                try
                {
                    ComBuf[j] = (byte)ComPort.ReadByte();
                }
                catch (System.TimeoutException )
                {
                    break;
                }
            }

            // Only chunks longer than 28 bytes are logged, and only when the log checkbox is
            // ticked. The copy has exactly j bytes, so the Parser thread keeps its own data while
            // ComBuf is overwritten by the next event.
            if (j > 28 && chkLog.Checked) // посылка на разбор
            {
                cbuf = new byte[j];
                Array.Copy(ComBuf,cbuf, j);    // копируем
                workerObject.msgQueue.Enqueue(cbuf);
            }
           
            // Command mode: the flag is cleared on the first chunk whatever it holds. Only a reply
            // starting with the letters O and K sets bCmdOK and releases the waiter. Any other
            // reply returns without signalling WaitNKE.
            if (bCommand)
            {
                bCommand = false;
                if (ComBuf[0]== 'O' && ComBuf[1] == 'K')
                {
                    bCmdOK = true;
                    WaitNKE.Set();
                }
                return;
            }
            
            if (sendCmd == UdCmd.UD_BROAD) // это для режимо чтения без завершения передачи
            {                               // т.е. устройство от нас не ждет подтверждения 
                ParsePacket();              // а просто крутится в эфире
                return;                  
            }

            // bWaitAnswer is copied before WaitNKE is set. The check below then uses its value
            // from when the chunk arrived, whatever the released side changes afterwards.
            bool tmp = bWaitAnswer;
            WaitNKE.Set();

            // When no sender was waiting for an answer, the chunk is checked with CheckPaketCRC.
            // When one was waiting, the signal above is the only action.
            if (tmp == false)
            {
                CheckPaketCRC();
                return;
            }
            
          
             
        }                  

        // Mono не вызывает DataReceived: поток Parser опрашивает порт сам
        public void PollPort()
        {
            // Calls the same handler as the DataReceived event with a null event argument, which
            // the handler does not read. Nothing happens unless bytes are pending on an open port.
            if (ComPort.IsOpen && ComPort.BytesToRead > 0) port_DataReceived(ComPort, null);
        }

        private void AllowConfBox(object sender, KeyEventArgs e)
        {
            Keys ks = e.KeyCode;

            switch (ks)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Delete:
                    e.SuppressKeyPress = false;     // разрешим работу курсора
                    return;
            }
            // Unlike AllowDigit, the configuration box also accepts space, the period key and the
            // numpad decimal point.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal)
            {
                e.SuppressKeyPress = false;
                return;
            }
            // The key code is cast to a character. Letter keys map to their uppercase letters and
            // top-row digit keys to '0'..'9', so digits pass the classification and letters are
            // caught by IsLetter.
            char ch = (char)e.KeyCode;
            bool mod = e.Control || e.Alt || e.Shift;
            bool spec = (Char.IsLetter(ch) || Char.IsSymbol(ch) || Char.IsWhiteSpace(ch) || Char.IsPunctuation(ch));

            // Letters, symbols, spaces and punctuation are blocked only when no modifier is held.
            // Ctrl+V therefore still reaches the paste check below.
            if (e.Modifiers == 0)                   // если не комбинированная клавиша
            {
                if (spec) e.SuppressKeyPress = true; // добро не получено
            }

            // The clipboard text is filtered down to its digits only. A pasted space or period is
            // removed here even though typing them is allowed above.
            if (e.Control && e.KeyCode == Keys.V)              // пытаются вставить из буфера
            {                                           // проверим и вырежем ненужные
                String text = Clipboard.GetText();      // прочитать из буфера
                String txt = "";
                for (int i = 0; i < text.Length; i++)   // отфильтровать
                {
                    if(Char.IsDigit(text[i]))      // если цифра
                    txt += text[i].ToString();      // добавить
                }
                // When filtering changed the text, the normal paste is suppressed and the digits
                // replace the selection by hand. Example: text 5000, selection start 1 and length
                // 2, clipboard 7x gives 570 with the caret at 2. Clean or empty clipboard text
                // leaves the normal paste in place.
                if (txt != text)                    // если операция не допустима
                {
                    e.SuppressKeyPress = true;      // запретить обычное поведение 
                    TextBox tb = (TextBox)sender;
                    int pos = tb.SelectionStart;    // запомнить позицию 
                    String str = tb.Text;           // текущий текст

                    str = str.Remove(tb.SelectionStart, tb.SelectionLength); // вырезать выделенное
                    str = str.Insert(tb.SelectionStart,txt);    // разрешенный остаток
                    tb.Text = str;
                    tb.SelectionStart = pos + txt.Length;       // коректировать смещение
                    return;
                }
                e.SuppressKeyPress = false;     // разрешим вставку введенного
            }
        }
        //-------------------------------------------
        // ограничение ввода цифрами
        // ------------------------------------------
        private void AllowDigit(object sender, KeyEventArgs e)
        {
            Keys ks = e.KeyCode;

            switch (ks)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Delete:
                    e.SuppressKeyPress = false;     // разрешим работу курсора
                    return;
            }

            // Same classification as in AllowConfBox. Here space, period and decimal point get no
            // exception, so only digits and navigation keys get through without modifiers.
            char ch = (char)e.KeyCode;
            bool mod = e.Control || e.Alt ||  e.Shift;
            bool spec = (Char.IsLetter(ch) || Char.IsSymbol(ch) || Char.IsWhiteSpace(ch) || Char.IsPunctuation(ch));

            // Any of Ctrl, Alt or Shift held skips the block. The test uses these flags rather
            // than e.Modifiers.
            if (!mod) // если не комбинированная клавиша
            {
                if (spec) e.SuppressKeyPress = true; // добро не получено
            }

            if (e.Control && e.KeyCode == Keys.V)              // пытаются вставить из буфера
            {                                           // проверим и вырежем ненужные
                String text = Clipboard.GetText();      // прочитать из буфера
                String txt = "";
                for (int i = 0; i < text.Length; i++)   // отфильтровать
                {
                    if (Char.IsDigit(text[i]))      // если цифра
                        txt += text[i].ToString();      // добавить
                }
                if (txt != text)                    // если операция не допустима
                {
                    e.SuppressKeyPress = true;      // запретить обычное поведение 
                    TextBox tb = (TextBox)sender;
                    int pos = tb.SelectionStart;    // запомнить позицию 
                    String str = tb.Text;           // текущий текст

                    str = str.Remove(tb.SelectionStart, tb.SelectionLength); // вырезать выделенное
                    str = str.Insert(tb.SelectionStart, txt);    // разрешенный остаток
                    tb.Text = str;
                    tb.SelectionStart = pos + txt.Length;       // коректировать смещение
                    return;
                }
                e.SuppressKeyPress = false;     // разрешим вставку введенного
            }
        }

       
        //--------------------------------------------
        // обработчик контроля ввода в поле конфигурации
        // UD|RIS||FF|| вводится в одну строчку
        // проверка всех символов кроме цифр
        //--------------------------------------------

        private void ConfBox_KeyDown(object sender, KeyEventArgs e)
        {
            AllowConfBox(sender, e);
        }
        
        //----------------------------------------
        // обработчик нажатий на любом цифровом контроле
        // фильтует по буквам
        // фильтрует комбинации клавиш на попадание 
        // цифры в контроль
        //----------------------------------------

        private void ReportBox_KeyDown(object sender, KeyEventArgs e)
        {
            AllowDigit(sender, e);
        }
        
        // ------------------------------------------
        // обработчик кнопки Очистить все в закладках     
        //--------------------------------------
        
        private void ClearAllView()
        {
            DevView.Items.Clear();
            DevView.Refresh();
           
            TempView.Items.Clear();
            TempView.Refresh();
            
            txtDevCount.Text = ""; 
        }
        

        // разрешение операций по статусу
        private void EnableButtons()
        {
            // opat is true only when the port is open and the last main read succeeded. Almost
            // every operation button follows it.
            bool opat = (portopen&bInfRead) ? true : false;

            // если порт открыт и прочитаны основные параметры       

            if (opat && ConfBox.Text.Length != 0)
            {
                // The main read additionally needs a device number in ConfBox.
                btnMainRead.Enabled = true;
            }
            else
            {
                btnMainRead.Enabled = false;
            }
            
            // Broadcast discovery needs only an open port, since it runs before any device has
            // been read.
            btnBroad.Enabled = portopen;

            btnReadRTC.Enabled    = opat;
            btnWriteRTC.Enabled   = opat;

            btnTempRead.Enabled   = opat;
            

            btnTempDelete.Enabled = opat;
            btnTempClear.Enabled  = opat;

            btnAddToMain.Enabled  = opat;

            btnAddDevice.Enabled  = opat;
            btnFromFile.Enabled   = opat;
            btnReadDevice.Enabled = opat;

            btnMainDelete.Enabled = opat;
            btnClearMain.Enabled  = opat;

            btnGSMRead.Enabled    = opat;
            btnGSMWrite.Enabled   = opat;

            btnPostRead.Enabled   = opat;
            btnPostWrite.Enabled  = opat;

            btnPeriodRead.Enabled = opat;
            btnPeriodWrite.Enabled = opat;
            

            btnSlaveWrite.Enabled = opat;
            btnSlaweRead.Enabled=opat;
            btnSlaveDelete.Enabled=opat;

            btnReadGSM.Enabled=opat;
            btnWriteGSM.Enabled=opat;

            btnTransmit.Enabled=opat;

            btnReadEth.Enabled=opat;

            btnWriteEth.Enabled=opat;
            

            
            btnDevAdd.Enabled = opat;
            btnItfListRead.Enabled = opat;
            btnItfListDelete.Enabled = opat;
            btnItfListClear.Enabled = opat;

            btnAddItfFromFile.Enabled = opat;

            btnReadMode.Enabled = opat;
            btnWriteMode.Enabled = opat;
            btnClearJournal.Enabled = opat;

            btnDownLoad.Enabled = opat;
            btnReadDeviceLen.Enabled = opat;
            btnWriteDeviceLen.Enabled = opat;
            btnLoadProg.Enabled = opat;
            btnOldLoad.Enabled = opat;
            btnReset.Enabled = opat;
            btnRFRead.Enabled = opat;
        }

       

        private void btnOpen_Click(object sender, EventArgs e)  //открыть/закрыть ком порт
        {
            // OpenPort clears bInfRead, so after opening, every button controlled by opat stays
            // disabled. That lasts until the automatic main read below succeeds or the user starts
            // one.
            OpenPort();

            // если порт открыт и прочитаны эти параметры       
            if (portopen && ConfBox.Text.Length != 0)
            {
                // The 300 ms pause comes between opening the port and the first exchange. When
                // OpenPort has just closed the port, portopen is false and no read is started.
                Thread.Sleep(300);
                btnMainRead_Click(sender, e);
            }
            
            
        }

        private void strOpen_Click(object sender, EventArgs e)
        {
            // Status-bar click does the same as btnOpen_Click: toggle the port, then start a main
            // read when it opened and ConfBox holds a number.
            OpenPort();

            // если порт открыт и прочитаны эти параметры       
            if (portopen && ConfBox.Text.Length != 0)
            {
                Thread.Sleep(300);
                btnMainRead_Click(sender, e);
            }
        }
        
       //-------------------------------------------    
        // все обратноые обработчики событий
       //------------------------------------------- 

        //--------------------------------
        // выполнить основное чтение - структура
        //--------------------------------
        private void btnMainRead_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;           // если COM port is not OK
            
            TslResult.Text = ""; TslResult.Invalidate();

            if (ConfBox.Text == "")     // организация считывания структуры
            {
                MessageBox.Show("Не введен номер конфигурируемого устройства", "Ошибка параметра", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ConfBox.Focus();
                return;
            }
            // bInfRead keeps the result of this read. It gates EnableButtons, so a failed read
            // disables the operation buttons again.
            bInfRead = ReadMainInfo(); // прочитать параметры - заодно приведет оборудование в рабочее состояние
            if (bInfRead)
            {
                // Only after a successful read are the device views cleared, and GSM settings and
                // then the mode read for the selected device.
                ClearAllView();
               
                // если основной параметр прочитан включим регистратор
                TslResult.Text = "";
                TslResult.Invalidate();

                ReadGSM();
                
                // прочтем режим работы
                // и в соответствии с ним посватим результат
               
                ReadMode(); // прочитать режим - с ним разберется 

                
            }
            
            // Runs on both success and failure, so button states always match the current
            // bInfRead.
            EnableButtons();
        }
       
        private void btnReadRTC_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;           // если COM port is not OK
            TslResult.Text = ""; TslResult.Invalidate();
            // The result text is cleared first, so any status shown afterwards comes from this
            // read.
            ReadRTC();
        }

        private void btnWriteRTC_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;           // если COM port is not OK
            TslResult.Text = ""; TslResult.Invalidate();
            WriteRTC();      // запись времени в Гермес 
        }

        #region ============ список ведомых

        private void btnSlaweRead_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;           // если COM port is not OK
            TslResult.Text = ""; TslResult.Invalidate();

            ReadSlaveList();
        }

        private void btnSlaveWrite_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;           // если COM port is not OK

            TslResult.Text = ""; TslResult.Invalidate();


            // The slave list is read back right after the write, so the view shows the list the
            // device now holds.
            WriteSlave();
            ReadSlaveList();
        }

        private void btnSlaveDelete_Click(object sender, EventArgs e)
        {
            if (!CheckComOpen()) return;           // если COM port is not OK

            TslResult.Text = ""; TslResult.Invalidate();


            // As with the write, the list is read back after the deletion to refresh the view from
            // the device.
            DeleteFromSlave();
            ReadSlaveList();
        }

        #endregion

    }
}
