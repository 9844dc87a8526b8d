namespace SollaNor {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Windows.Forms;
    using iptb;
    using System.Drawing.Printing;

    public partial class Garvevia : Form {

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(Garvevia));
            chkVisibleBox = new System.Windows.Forms.CheckBox();
            ComPort = new System.IO.Ports.SerialPort(this.components);
            errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            tabServer = new System.Windows.Forms.TabPage();
            lblAlternative = new System.Windows.Forms.Label();
            groupEth = new System.Windows.Forms.GroupBox();
            chbIPAdress = new System.Windows.Forms.CheckBox();
            chbDNS = new System.Windows.Forms.CheckBox();
            groupBox28 = new System.Windows.Forms.GroupBox();
            panel2 = new System.Windows.Forms.Panel();
            rbtAutoDNS = new System.Windows.Forms.RadioButton();
            rbtHandDNS = new System.Windows.Forms.RadioButton();
            PreferredBox = new iptb.IPTextBox();
            ipTextBox1 = new iptb.IPTextBox();
            panel1 = new System.Windows.Forms.Panel();
            rbtIPAuto = new System.Windows.Forms.RadioButton();
            rbtHandIP = new System.Windows.Forms.RadioButton();
            btnWriteEth = new System.Windows.Forms.Button();
            btnReadEth = new System.Windows.Forms.Button();
            groupBox19 = new System.Windows.Forms.GroupBox();
            lblIpGateway = new System.Windows.Forms.Label();
            lblIpMask = new System.Windows.Forms.Label();
            lblIpAddress = new System.Windows.Forms.Label();
            IpGatewayBox = new iptb.IPTextBox();
            IpMaskBox = new iptb.IPTextBox();
            IpAddressBox = new iptb.IPTextBox();
            groupBox14 = new System.Windows.Forms.GroupBox();
            btnTransmit = new System.Windows.Forms.Button();
            grBoxSendToServer = new System.Windows.Forms.GroupBox();
            rbtEth = new System.Windows.Forms.RadioButton();
            rbtGSM = new System.Windows.Forms.RadioButton();
            radioButton1 = new System.Windows.Forms.RadioButton();
            btnWriteGSM = new System.Windows.Forms.Button();
            btnReadGSM = new System.Windows.Forms.Button();
            groupBox6 = new System.Windows.Forms.GroupBox();
            chbEvenHour = new System.Windows.Forms.CheckBox();
            btnPeriodWrite = new System.Windows.Forms.Button();
            btnPeriodRead = new System.Windows.Forms.Button();
            PeriodBox = new System.Windows.Forms.ComboBox();
            groupBox10 = new System.Windows.Forms.GroupBox();
            chb485 = new System.Windows.Forms.CheckBox();
            btnSlaveDelete = new System.Windows.Forms.Button();
            SlaveBox = new System.Windows.Forms.TextBox();
            SlaveView = new System.Windows.Forms.ListView();
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            btnSlaweRead = new System.Windows.Forms.Button();
            btnSlaveWrite = new System.Windows.Forms.Button();
            groupBox8 = new System.Windows.Forms.GroupBox();
            btnPostWrite = new System.Windows.Forms.Button();
            btnPostRead = new System.Windows.Forms.Button();
            FreqBox = new System.Windows.Forms.ComboBox();
            POSTBox = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            groupBox7 = new System.Windows.Forms.GroupBox();
            btnGSMWrite = new System.Windows.Forms.Button();
            btnGSMRead = new System.Windows.Forms.Button();
            PinBox = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            PortBox = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            ScriptBox = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            DomainBox = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            tabList = new System.Windows.Forms.TabPage();
            btnAddDevice = new System.Windows.Forms.Button();
            btnFromFile = new System.Windows.Forms.Button();
            txtDevCount = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            btnTempClear = new System.Windows.Forms.Button();
            btnClearMain = new System.Windows.Forms.Button();
            btnAddToMain = new System.Windows.Forms.Button();
            btnTempDelete = new System.Windows.Forms.Button();
            btnReadDevice = new System.Windows.Forms.Button();
            btnMainDelete = new System.Windows.Forms.Button();
            DevView = new System.Windows.Forms.ListView();
            Index = new System.Windows.Forms.ColumnHeader();
            Type = new System.Windows.Forms.ColumnHeader();
            Serial = new System.Windows.Forms.ColumnHeader();
            MVers = new System.Windows.Forms.ColumnHeader();
            Man = new System.Windows.Forms.ColumnHeader();
            TempView = new System.Windows.Forms.ListView();
            TType = new System.Windows.Forms.ColumnHeader();
            TSerial = new System.Windows.Forms.ColumnHeader();
            TVersion = new System.Windows.Forms.ColumnHeader();
            TMField = new System.Windows.Forms.ColumnHeader();
            TRSSI = new System.Windows.Forms.ColumnHeader();
            btnTempRead = new System.Windows.Forms.Button();
            tabTechno = new System.Windows.Forms.TabPage();
            btnRequest = new System.Windows.Forms.Button();
            groupBox18 = new System.Windows.Forms.GroupBox();
            btnReset = new System.Windows.Forms.Button();
            groupBox17 = new System.Windows.Forms.GroupBox();
            LoadChannelBox = new System.Windows.Forms.ComboBox();
            btnOldLoad = new System.Windows.Forms.Button();
            btnLoadProg = new System.Windows.Forms.Button();
            groupBox11 = new System.Windows.Forms.GroupBox();
            btnPath = new System.Windows.Forms.Button();
            PathBox = new System.Windows.Forms.TextBox();
            groupBox22 = new System.Windows.Forms.GroupBox();
            FileBox = new System.Windows.Forms.TextBox();
            btnFileToSave = new System.Windows.Forms.Button();
            btnSendToServer = new System.Windows.Forms.Button();
            label31 = new System.Windows.Forms.Label();
            groupBox21 = new System.Windows.Forms.GroupBox();
            groupBox20 = new System.Windows.Forms.GroupBox();
            btnSaveItf = new System.Windows.Forms.Button();
            groupBox24 = new System.Windows.Forms.GroupBox();
            btnSaveTemp = new System.Windows.Forms.Button();
            groupBox23 = new System.Windows.Forms.GroupBox();
            btnSaveList = new System.Windows.Forms.Button();
            label30 = new System.Windows.Forms.Label();
            CommentBox = new System.Windows.Forms.TextBox();
            groupBox16 = new System.Windows.Forms.GroupBox();
            btnWriteMode = new System.Windows.Forms.Button();
            btnReadMode = new System.Windows.Forms.Button();
            rbtReceive = new System.Windows.Forms.RadioButton();
            rbtListen = new System.Windows.Forms.RadioButton();
            btnReadDeviceLen = new System.Windows.Forms.Button();
            groupBox15 = new System.Windows.Forms.GroupBox();
            RfLenBox = new System.Windows.Forms.TextBox();
            btnWriteDeviceLen = new System.Windows.Forms.Button();
            groupBox12 = new System.Windows.Forms.GroupBox();
            btnAbortDownLoad = new System.Windows.Forms.Button();
            btnDownLoad = new System.Windows.Forms.Button();
            btnClearJournal = new System.Windows.Forms.Button();
            tabMain = new System.Windows.Forms.TabPage();
            grbBroadcast = new System.Windows.Forms.GroupBox();
            GarveviaView = new System.Windows.Forms.ListView();
            columnHeader8 = new System.Windows.Forms.ColumnHeader();
            btnBroad = new System.Windows.Forms.Button();
            groupBox2 = new System.Windows.Forms.GroupBox();
            btnScanPort = new System.Windows.Forms.Button();
            SerialBox = new System.Windows.Forms.ComboBox();
            rbtEx485 = new System.Windows.Forms.RadioButton();
            btnOpen = new System.Windows.Forms.Button();
            rbtExRf = new System.Windows.Forms.RadioButton();
            groupBox5 = new System.Windows.Forms.GroupBox();
            label34 = new System.Windows.Forms.Label();
            UTCBox = new System.Windows.Forms.ComboBox();
            SynkCheck = new System.Windows.Forms.CheckBox();
            btnWriteRTC = new System.Windows.Forms.Button();
            btnReadRTC = new System.Windows.Forms.Button();
            label6 = new System.Windows.Forms.Label();
            DatTimePick = new System.Windows.Forms.DateTimePicker();
            groupBox4 = new System.Windows.Forms.GroupBox();
            groupBox29 = new System.Windows.Forms.GroupBox();
            ChkBoxGSM = new System.Windows.Forms.CheckBox();
            ChkBoxEth = new System.Windows.Forms.CheckBox();
            ChkBoxCan = new System.Windows.Forms.CheckBox();
            ChkBox232 = new System.Windows.Forms.CheckBox();
            ChkBox485 = new System.Windows.Forms.CheckBox();
            groupBox3 = new System.Windows.Forms.GroupBox();
            btnMainRead = new System.Windows.Forms.Button();
            textBox6 = new System.Windows.Forms.TextBox();
            SoftBox = new System.Windows.Forms.TextBox();
            HourBox = new System.Windows.Forms.TextBox();
            VersBox = new System.Windows.Forms.TextBox();
            EditBox = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            ConfBox = new System.Windows.Forms.TextBox();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabItf = new System.Windows.Forms.TabPage();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            splitContainer2 = new System.Windows.Forms.SplitContainer();
            ItfView = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader6 = new System.Windows.Forms.ColumnHeader();
            columnHeader9 = new System.Windows.Forms.ColumnHeader();
            columnHeader10 = new System.Windows.Forms.ColumnHeader();
            columnHeader11 = new System.Windows.Forms.ColumnHeader();
            columnHeader12 = new System.Windows.Forms.ColumnHeader();
            columnHeader13 = new System.Windows.Forms.ColumnHeader();
            btnAddItfFromFile = new System.Windows.Forms.Button();
            btnItfListClear = new System.Windows.Forms.Button();
            btnItfListDelete = new System.Windows.Forms.Button();
            btnItfListRead = new System.Windows.Forms.Button();
            groupBox13 = new System.Windows.Forms.GroupBox();
            label33 = new System.Windows.Forms.Label();
            ItfManBox = new System.Windows.Forms.TextBox();
            label32 = new System.Windows.Forms.Label();
            ItfVersBox = new System.Windows.Forms.TextBox();
            label29 = new System.Windows.Forms.Label();
            label28 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            DevAddrBox = new System.Windows.Forms.TextBox();
            DevSerialBox = new System.Windows.Forms.TextBox();
            DevBaudBox = new System.Windows.Forms.ComboBox();
            DevItfBox = new System.Windows.Forms.ComboBox();
            DevTypeBox = new System.Windows.Forms.ComboBox();
            btnDevAdd = new System.Windows.Forms.Button();
            tabRadio = new System.Windows.Forms.TabPage();
            splitContainer3 = new System.Windows.Forms.SplitContainer();
            RfView = new System.Windows.Forms.TextBox();
            btnSaveView = new System.Windows.Forms.Button();
            btnClearView = new System.Windows.Forms.Button();
            btnParseRSSI = new System.Windows.Forms.Button();
            btnParseData = new System.Windows.Forms.Button();
            groupBox25 = new System.Windows.Forms.GroupBox();
            chkLog = new System.Windows.Forms.CheckBox();
            tabTuning = new System.Windows.Forms.TabPage();
            GroupProtect = new System.Windows.Forms.GroupBox();
            btnResetProtect = new System.Windows.Forms.Button();
            btnSetProtect = new System.Windows.Forms.Button();
            btnNew = new System.Windows.Forms.Button();
            groupBox27 = new System.Windows.Forms.GroupBox();
            btn485 = new System.Windows.Forms.Button();
            btn232 = new System.Windows.Forms.Button();
            btnCan = new System.Windows.Forms.Button();
            btnEth = new System.Windows.Forms.Button();
            btnGsm = new System.Windows.Forms.Button();
            btnMem = new System.Windows.Forms.Button();
            groupBox26 = new System.Windows.Forms.GroupBox();
            label35 = new System.Windows.Forms.Label();
            btnSetFreq = new System.Windows.Forms.Button();
            btnMeter = new System.Windows.Forms.Button();
            TuneBox = new System.Windows.Forms.TextBox();
            EetIdBox = new System.Windows.Forms.GroupBox();
            label37 = new System.Windows.Forms.Label();
            label36 = new System.Windows.Forms.Label();
            tbEdition = new System.Windows.Forms.TextBox();
            btnSetID = new System.Windows.Forms.Button();
            IdBox = new System.Windows.Forms.TextBox();
            groupBox9 = new System.Windows.Forms.GroupBox();
            RfBox = new System.Windows.Forms.TextBox();
            btnRFWrite = new System.Windows.Forms.Button();
            btnRFRead = new System.Windows.Forms.Button();
            label27 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            ThresBox = new System.Windows.Forms.TextBox();
            PATBox = new System.Windows.Forms.TextBox();
            TAmpBox = new System.Windows.Forms.ComboBox();
            LNABox = new System.Windows.Forms.ComboBox();
            DVGABox = new System.Windows.Forms.ComboBox();
            RxAttenBox = new System.Windows.Forms.ComboBox();
            ChannalBox = new System.Windows.Forms.TextBox();
            RfFreqBox = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            LinkPeriod = new System.Windows.Forms.ToolTip(this.components);
            LinkOffset = new System.Windows.Forms.ToolTip(this.components);
            openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            strOpen = new System.Windows.Forms.ToolStripStatusLabel();
            Tsl1 = new System.Windows.Forms.ToolStripStatusLabel();
            TslGarvevia = new System.Windows.Forms.ToolStripStatusLabel();
            TslResult = new System.Windows.Forms.ToolStripStatusLabel();
            TslTeh = new System.Windows.Forms.ToolStripStatusLabel();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            toolTipID = new System.Windows.Forms.ToolTip(this.components);
            toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            helpProvider1 = new System.Windows.Forms.HelpProvider();
            radioButton3 = new System.Windows.Forms.RadioButton();
            button1 = new System.Windows.Forms.Button();
            Chk232 = new System.Windows.Forms.CheckBox();
            ChkEth = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            tabServer.SuspendLayout();
            groupEth.SuspendLayout();
            groupBox28.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            groupBox19.SuspendLayout();
            groupBox14.SuspendLayout();
            grBoxSendToServer.SuspendLayout();
            groupBox6.SuspendLayout();
            groupBox10.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox7.SuspendLayout();
            tabList.SuspendLayout();
            tabTechno.SuspendLayout();
            groupBox18.SuspendLayout();
            groupBox17.SuspendLayout();
            groupBox11.SuspendLayout();
            groupBox22.SuspendLayout();
            groupBox21.SuspendLayout();
            groupBox20.SuspendLayout();
            groupBox24.SuspendLayout();
            groupBox23.SuspendLayout();
            groupBox16.SuspendLayout();
            groupBox15.SuspendLayout();
            groupBox12.SuspendLayout();
            tabMain.SuspendLayout();
            grbBroadcast.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox29.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabItf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            groupBox13.SuspendLayout();
            tabRadio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            groupBox25.SuspendLayout();
            tabTuning.SuspendLayout();
            GroupProtect.SuspendLayout();
            groupBox27.SuspendLayout();
            groupBox26.SuspendLayout();
            EetIdBox.SuspendLayout();
            groupBox9.SuspendLayout();
            SuspendLayout();

            chkVisibleBox.Appearance = System.Windows.Forms.Appearance.Button;
            chkVisibleBox.AutoSize = true;
            chkVisibleBox.Location = new System.Drawing.Point(958, 13);
            chkVisibleBox.Name = "chkVisibleBox";
            chkVisibleBox.Size = new System.Drawing.Size(55, 23);
            chkVisibleBox.TabIndex = 38;
            chkVisibleBox.Text = "Скрыть";
            chkVisibleBox.UseVisualStyleBackColor = true;
            chkVisibleBox.CheckedChanged += new System.EventHandler(this.chkVisibleBox_CheckedChanged);

            ComPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.port_DataReceived);

            errorProvider.ContainerControl = this;

            tabServer.Controls.Add(lblAlternative);
            tabServer.Controls.Add(groupEth);
            tabServer.Controls.Add(groupBox14);
            tabServer.Controls.Add(grBoxSendToServer);
            tabServer.Controls.Add(groupBox6);
            tabServer.Controls.Add(groupBox10);
            tabServer.Controls.Add(groupBox8);
            tabServer.Controls.Add(groupBox7);
            tabServer.Location = new System.Drawing.Point(4, 22);
            tabServer.Name = "tabServer";
            tabServer.Padding = new Padding(3);
            tabServer.Size = new System.Drawing.Size(1142, 672);
            tabServer.TabIndex = 3;
            tabServer.Text = "Сервер";
            tabServer.UseVisualStyleBackColor = true;

            lblAlternative.AutoSize = true;
            lblAlternative.Location = new System.Drawing.Point(820, 467);
            lblAlternative.Name = "lblAlternative";
            lblAlternative.Size = new System.Drawing.Size(95, 13);
            lblAlternative.TabIndex = 24;
            lblAlternative.Text = "IP-адрес сервера";

            groupEth.Controls.Add(chbIPAdress);
            groupEth.Controls.Add(chbDNS);
            groupEth.Controls.Add(groupBox28);
            groupEth.Controls.Add(ipTextBox1);
            groupEth.Controls.Add(panel1);
            groupEth.Controls.Add(btnWriteEth);
            groupEth.Controls.Add(btnReadEth);
            groupEth.Controls.Add(groupBox19);
            groupEth.Location = new System.Drawing.Point(4, 472);
            groupEth.Name = "groupEth";
            groupEth.Size = new System.Drawing.Size(916, 201);
            groupEth.TabIndex = 19;
            groupEth.TabStop = false;
            groupEth.Text = "Параметры Ethernet";

            chbIPAdress.AutoSize = true;
            chbIPAdress.Location = new System.Drawing.Point(19, 76);
            chbIPAdress.Name = "chbIPAdress";
            chbIPAdress.Size = new System.Drawing.Size(193, 17);
            chbIPAdress.TabIndex = 26;
            chbIPAdress.Text = "Использовать следующий адрес";
            chbIPAdress.UseVisualStyleBackColor = true;
            chbIPAdress.CheckedChanged += new System.EventHandler(this.chbIPAdress_CheckedChanged);

            chbDNS.AutoSize = true;
            chbDNS.Location = new System.Drawing.Point(428, 76);
            chbDNS.Name = "chbDNS";
            chbDNS.Size = new System.Drawing.Size(164, 17);
            chbDNS.TabIndex = 25;
            chbDNS.Text = "Использовать DNS-сервер";
            chbDNS.UseVisualStyleBackColor = true;
            chbDNS.CheckedChanged += new System.EventHandler(this.chbDNS_CheckedChanged);

            groupBox28.Controls.Add(panel2);
            groupBox28.Controls.Add(PreferredBox);
            groupBox28.Location = new System.Drawing.Point(419, 79);
            groupBox28.Name = "groupBox28";
            groupBox28.Size = new System.Drawing.Size(288, 115);
            groupBox28.TabIndex = 26;
            groupBox28.TabStop = false;

            panel2.Controls.Add(rbtAutoDNS);
            panel2.Controls.Add(rbtHandDNS);
            panel2.Location = new System.Drawing.Point(6, 20);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(274, 54);
            panel2.TabIndex = 24;

            rbtAutoDNS.AutoSize = true;
            rbtAutoDNS.Location = new System.Drawing.Point(3, 9);
            rbtAutoDNS.Name = "rbtAutoDNS";
            rbtAutoDNS.Size = new System.Drawing.Size(256, 17);
            rbtAutoDNS.TabIndex = 0;
            rbtAutoDNS.Text = "Получить адрес DNS-сервера автоматически";
            rbtAutoDNS.UseVisualStyleBackColor = true;
            rbtAutoDNS.CheckedChanged += new System.EventHandler(this.rbtAutoDNS_CheckedChanged);

            rbtHandDNS.AutoSize = true;
            rbtHandDNS.Location = new System.Drawing.Point(3, 29);
            rbtHandDNS.Name = "rbtHandDNS";
            rbtHandDNS.Size = new System.Drawing.Size(233, 17);
            rbtHandDNS.TabIndex = 1;
            rbtHandDNS.Text = "Установить адрес DNS-сервера вручную";
            rbtHandDNS.UseVisualStyleBackColor = true;
            rbtHandDNS.CheckedChanged += new System.EventHandler(this.rbtHandDNS_CheckedChanged);

            PreferredBox.Enabled = false;
            PreferredBox.Location = new System.Drawing.Point(36, 80);
            PreferredBox.Name = "PreferredBox";
            PreferredBox.Size = new System.Drawing.Size(130, 27);
            PreferredBox.TabIndex = 1;
            PreferredBox.ToolTipText = "";

            ipTextBox1.Enabled = false;
            ipTextBox1.Location = new System.Drawing.Point(456, 50);
            ipTextBox1.Name = "ipTextBox1";
            ipTextBox1.Size = new System.Drawing.Size(135, 24);
            ipTextBox1.TabIndex = 3;
            ipTextBox1.ToolTipText = "";

            panel1.Controls.Add(rbtIPAuto);
            panel1.Controls.Add(rbtHandIP);
            panel1.Location = new System.Drawing.Point(6, 19);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(650, 25);
            panel1.TabIndex = 23;

            rbtIPAuto.AutoSize = true;
            rbtIPAuto.Location = new System.Drawing.Point(9, 3);
            rbtIPAuto.Name = "rbtIPAuto";
            rbtIPAuto.Size = new System.Drawing.Size(198, 17);
            rbtIPAuto.TabIndex = 0;
            rbtIPAuto.Text = "Получить IP-адрес автоматически";
            rbtIPAuto.UseVisualStyleBackColor = true;
            rbtIPAuto.CheckedChanged += new System.EventHandler(this.rbtIPAuto_CheckedChanged);

            rbtHandIP.AutoSize = true;
            rbtHandIP.Checked = true;
            rbtHandIP.Location = new System.Drawing.Point(417, 3);
            rbtHandIP.Name = "rbtHandIP";
            rbtHandIP.Size = new System.Drawing.Size(220, 17);
            rbtHandIP.TabIndex = 0;
            rbtHandIP.TabStop = true;
            rbtHandIP.Text = "Установить IP-адрес сервера вручную";
            rbtHandIP.UseVisualStyleBackColor = true;
            rbtHandIP.CheckedChanged += new System.EventHandler(this.rbtHandIP_CheckedChanged);

            btnWriteEth.Location = new System.Drawing.Point(768, 103);
            btnWriteEth.Name = "btnWriteEth";
            btnWriteEth.Size = new System.Drawing.Size(72, 24);
            btnWriteEth.TabIndex = 22;
            btnWriteEth.Text = "Запись";
            btnWriteEth.UseVisualStyleBackColor = true;
            btnWriteEth.Click += new System.EventHandler(this.btnWriteEth_Click);

            btnReadEth.Location = new System.Drawing.Point(768, 61);
            btnReadEth.Name = "btnReadEth";
            btnReadEth.Size = new System.Drawing.Size(72, 24);
            btnReadEth.TabIndex = 21;
            btnReadEth.Text = "Чтение";
            btnReadEth.UseVisualStyleBackColor = true;
            btnReadEth.Click += new System.EventHandler(this.btnReadEth_Click);

            groupBox19.Controls.Add(lblIpGateway);
            groupBox19.Controls.Add(lblIpMask);
            groupBox19.Controls.Add(lblIpAddress);
            groupBox19.Controls.Add(IpGatewayBox);
            groupBox19.Controls.Add(IpMaskBox);
            groupBox19.Controls.Add(IpAddressBox);
            groupBox19.Enabled = false;
            groupBox19.Location = new System.Drawing.Point(6, 79);
            groupBox19.Name = "groupBox19";
            groupBox19.Size = new System.Drawing.Size(335, 113);
            groupBox19.TabIndex = 1;
            groupBox19.TabStop = false;

            lblIpGateway.AutoSize = true;
            lblIpGateway.Enabled = false;
            lblIpGateway.Location = new System.Drawing.Point(12, 81);
            lblIpGateway.Name = "lblIpGateway";
            lblIpGateway.Size = new System.Drawing.Size(91, 13);
            lblIpGateway.TabIndex = 6;
            lblIpGateway.Text = "Основной шлюз:";

            lblIpMask.AutoSize = true;
            lblIpMask.Enabled = false;
            lblIpMask.Location = new System.Drawing.Point(12, 55);
            lblIpMask.Name = "lblIpMask";
            lblIpMask.Size = new System.Drawing.Size(87, 13);
            lblIpMask.TabIndex = 5;
            lblIpMask.Text = "Маска подсети:";

            lblIpAddress.AutoSize = true;
            lblIpAddress.Enabled = false;
            lblIpAddress.Location = new System.Drawing.Point(12, 25);
            lblIpAddress.Name = "lblIpAddress";
            lblIpAddress.Size = new System.Drawing.Size(53, 13);
            lblIpAddress.TabIndex = 4;
            lblIpAddress.Text = "IP-адрес:";

            IpGatewayBox.Enabled = false;
            IpGatewayBox.Location = new System.Drawing.Point(136, 81);
            IpGatewayBox.Name = "IpGatewayBox";
            IpGatewayBox.Size = new System.Drawing.Size(130, 27);
            IpGatewayBox.TabIndex = 3;
            IpGatewayBox.ToolTipText = "";

            IpMaskBox.Enabled = false;
            IpMaskBox.Location = new System.Drawing.Point(136, 55);
            IpMaskBox.Name = "IpMaskBox";
            IpMaskBox.Size = new System.Drawing.Size(130, 27);
            IpMaskBox.TabIndex = 2;
            IpMaskBox.ToolTipText = "";

            IpAddressBox.Enabled = false;
            IpAddressBox.Location = new System.Drawing.Point(136, 25);
            IpAddressBox.Name = "IpAddressBox";
            IpAddressBox.Size = new System.Drawing.Size(130, 27);
            IpAddressBox.TabIndex = 1;
            IpAddressBox.ToolTipText = "";

            groupBox14.Controls.Add(btnTransmit);
            groupBox14.Location = new System.Drawing.Point(673, 334);
            groupBox14.Name = "groupBox14";
            groupBox14.Size = new System.Drawing.Size(251, 130);
            groupBox14.TabIndex = 18;
            groupBox14.TabStop = false;
            groupBox14.Text = "Принудительная передача данных";

            btnTransmit.Location = new System.Drawing.Point(103, 57);
            btnTransmit.Name = "btnTransmit";
            btnTransmit.Size = new System.Drawing.Size(72, 24);
            btnTransmit.TabIndex = 16;
            btnTransmit.Text = "Передача";
            btnTransmit.UseVisualStyleBackColor = true;
            btnTransmit.Click += new System.EventHandler(this.btnTransmit_Click);

            grBoxSendToServer.Controls.Add(rbtEth);
            grBoxSendToServer.Controls.Add(rbtGSM);
            grBoxSendToServer.Controls.Add(radioButton1);
            grBoxSendToServer.Controls.Add(btnWriteGSM);
            grBoxSendToServer.Controls.Add(btnReadGSM);
            grBoxSendToServer.Location = new System.Drawing.Point(379, 334);
            grBoxSendToServer.Name = "grBoxSendToServer";
            grBoxSendToServer.Size = new System.Drawing.Size(280, 130);
            grBoxSendToServer.TabIndex = 17;
            grBoxSendToServer.TabStop = false;
            grBoxSendToServer.Text = "Передача на сервер";

            rbtEth.AutoSize = true;
            rbtEth.Location = new System.Drawing.Point(18, 95);
            rbtEth.Name = "rbtEth";
            rbtEth.Size = new System.Drawing.Size(65, 17);
            rbtEth.TabIndex = 19;
            rbtEth.Text = "Ethernet";
            rbtEth.UseVisualStyleBackColor = true;

            rbtGSM.AutoSize = true;
            rbtGSM.Location = new System.Drawing.Point(18, 64);
            rbtGSM.Name = "rbtGSM";
            rbtGSM.Size = new System.Drawing.Size(49, 17);
            rbtGSM.TabIndex = 18;
            rbtGSM.Text = "GSM";
            rbtGSM.UseVisualStyleBackColor = true;

            radioButton1.Checked = true;
            radioButton1.Location = new System.Drawing.Point(18, 33);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new System.Drawing.Size(134, 17);
            radioButton1.TabIndex = 17;
            radioButton1.TabStop = true;
            radioButton1.Text = "Передача выключена";
            radioButton1.UseVisualStyleBackColor = true;

            btnWriteGSM.Location = new System.Drawing.Point(183, 75);
            btnWriteGSM.Name = "btnWriteGSM";
            btnWriteGSM.Size = new System.Drawing.Size(72, 24);
            btnWriteGSM.TabIndex = 16;
            btnWriteGSM.Text = "Запись";
            btnWriteGSM.UseVisualStyleBackColor = true;
            btnWriteGSM.Click += new System.EventHandler(this.btnWriteGSM_Click);

            btnReadGSM.Location = new System.Drawing.Point(183, 33);
            btnReadGSM.Name = "btnReadGSM";
            btnReadGSM.Size = new System.Drawing.Size(72, 24);
            btnReadGSM.TabIndex = 12;
            btnReadGSM.Text = "Чтение";
            btnReadGSM.UseVisualStyleBackColor = true;
            btnReadGSM.Click += new System.EventHandler(this.btnReadGSM_Click);

            groupBox6.Controls.Add(chbEvenHour);
            groupBox6.Controls.Add(btnPeriodWrite);
            groupBox6.Controls.Add(btnPeriodRead);
            groupBox6.Controls.Add(PeriodBox);
            groupBox6.Location = new System.Drawing.Point(8, 334);
            groupBox6.Name = "groupBox6";
            groupBox6.Size = new System.Drawing.Size(355, 130);
            groupBox6.TabIndex = 16;
            groupBox6.TabStop = false;
            groupBox6.Text = "Периодичность выдачи данных приборами";

            chbEvenHour.AutoSize = true;
            chbEvenHour.Location = new System.Drawing.Point(27, 75);
            chbEvenHour.Name = "chbEvenHour";
            chbEvenHour.Size = new System.Drawing.Size(93, 17);
            chbEvenHour.TabIndex = 17;
            chbEvenHour.Text = "Четные часы";
            chbEvenHour.UseVisualStyleBackColor = true;
            chbEvenHour.Visible = false;

            btnPeriodWrite.Location = new System.Drawing.Point(247, 75);
            btnPeriodWrite.Name = "btnPeriodWrite";
            btnPeriodWrite.Size = new System.Drawing.Size(72, 24);
            btnPeriodWrite.TabIndex = 16;
            btnPeriodWrite.Text = "Запись";
            btnPeriodWrite.UseVisualStyleBackColor = true;
            btnPeriodWrite.Click += new System.EventHandler(this.btnPeriodWrite_Click);

            btnPeriodRead.Location = new System.Drawing.Point(133, 75);
            btnPeriodRead.Name = "btnPeriodRead";
            btnPeriodRead.Size = new System.Drawing.Size(72, 24);
            btnPeriodRead.TabIndex = 12;
            btnPeriodRead.Text = "Чтение";
            btnPeriodRead.UseVisualStyleBackColor = true;
            btnPeriodRead.Click += new System.EventHandler(this.btnPeriodRead_Click);

            PeriodBox.FormattingEnabled = true;
            PeriodBox.Items.AddRange(new object[] {
            "Демо-весия (каждые 5 минут)",
            "Каждый час",
            "Каждые 2 часа",
            "Каждые 4 часа",
            "Каждые 12 часов"});
            PeriodBox.Location = new System.Drawing.Point(27, 33);
            PeriodBox.Name = "PeriodBox";
            PeriodBox.Size = new System.Drawing.Size(296, 21);
            PeriodBox.TabIndex = 0;
            PeriodBox.SelectedIndexChanged += new System.EventHandler(this.PeriodBox_SelectedIndexChanged);

            groupBox10.Controls.Add(chb485);
            groupBox10.Controls.Add(btnSlaveDelete);
            groupBox10.Controls.Add(SlaveBox);
            groupBox10.Controls.Add(SlaveView);
            groupBox10.Controls.Add(btnSlaweRead);
            groupBox10.Controls.Add(btnSlaveWrite);
            groupBox10.Location = new System.Drawing.Point(567, 25);
            groupBox10.Name = "groupBox10";
            groupBox10.Size = new System.Drawing.Size(357, 277);
            groupBox10.TabIndex = 12;
            groupBox10.TabStop = false;
            groupBox10.Text = "Обслуживаемые концентраторы";

            chb485.AutoSize = true;
            chb485.Location = new System.Drawing.Point(26, 109);
            chb485.Name = "chb485";
            chb485.Size = new System.Drawing.Size(114, 17);
            chb485.TabIndex = 30;
            chb485.Text = "Обмен по RS-485";
            chb485.UseVisualStyleBackColor = true;

            btnSlaveDelete.Location = new System.Drawing.Point(251, 226);
            btnSlaveDelete.Name = "btnSlaveDelete";
            btnSlaveDelete.Size = new System.Drawing.Size(72, 24);
            btnSlaveDelete.TabIndex = 29;
            btnSlaveDelete.Text = "Удаление";
            btnSlaveDelete.UseVisualStyleBackColor = true;
            btnSlaveDelete.Click += new System.EventHandler(this.btnSlaveDelete_Click);

            SlaveBox.Location = new System.Drawing.Point(22, 61);
            SlaveBox.Name = "SlaveBox";
            SlaveBox.Size = new System.Drawing.Size(118, 20);
            SlaveBox.TabIndex = 1;
            SlaveBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

            SlaveView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                columnHeader4,
                columnHeader3});
            SlaveView.FullRowSelect = true;
            SlaveView.GridLines = true;
            SlaveView.Location = new System.Drawing.Point(158, 54);
            SlaveView.Name = "SlaveView";
            SlaveView.Size = new System.Drawing.Size(165, 156);
            SlaveView.TabIndex = 0;
            SlaveView.UseCompatibleStateImageBehavior = false;
            SlaveView.View = System.Windows.Forms.View.Details;

            columnHeader4.Text = "Адрес";
            columnHeader4.Width = 100;
            columnHeader3.Text = "Обмен";

            btnSlaweRead.Location = new System.Drawing.Point(158, 226);
            btnSlaweRead.Name = "btnSlaweRead";
            btnSlaweRead.Size = new System.Drawing.Size(72, 24);
            btnSlaweRead.TabIndex = 8;
            btnSlaweRead.Text = "Чтение";
            btnSlaweRead.UseVisualStyleBackColor = true;
            btnSlaweRead.Click += new System.EventHandler(this.btnSlaweRead_Click);

            btnSlaveWrite.Location = new System.Drawing.Point(46, 157);
            btnSlaveWrite.Name = "btnSlaveWrite";
            btnSlaveWrite.Size = new System.Drawing.Size(72, 24);
            btnSlaveWrite.TabIndex = 9;
            btnSlaveWrite.Text = "Добавить";
            btnSlaveWrite.UseVisualStyleBackColor = true;
            btnSlaveWrite.Click += new System.EventHandler(this.btnSlaveWrite_Click);

            groupBox8.Controls.Add(btnPostWrite);
            groupBox8.Controls.Add(btnPostRead);
            groupBox8.Controls.Add(FreqBox);
            groupBox8.Controls.Add(POSTBox);
            groupBox8.Controls.Add(label10);
            groupBox8.Location = new System.Drawing.Point(8, 219);
            groupBox8.Name = "groupBox8";
            groupBox8.Size = new System.Drawing.Size(355, 101);
            groupBox8.TabIndex = 13;
            groupBox8.TabStop = false;
            groupBox8.Text = "Время передачи на сервер";

            btnPostWrite.Location = new System.Drawing.Point(247, 55);
            btnPostWrite.Name = "btnPostWrite";
            btnPostWrite.Size = new System.Drawing.Size(72, 24);
            btnPostWrite.TabIndex = 13;
            btnPostWrite.Text = "Запись";
            btnPostWrite.UseVisualStyleBackColor = true;
            btnPostWrite.Click += new System.EventHandler(this.btnPostWrite_Click);

            btnPostRead.Location = new System.Drawing.Point(133, 55);
            btnPostRead.Name = "btnPostRead";
            btnPostRead.Size = new System.Drawing.Size(72, 24);
            btnPostRead.TabIndex = 8;
            btnPostRead.Text = "Чтение";
            btnPostRead.UseVisualStyleBackColor = true;
            btnPostRead.Click += new System.EventHandler(this.btnPostRead_Click);

            FreqBox.FormattingEnabled = true;
            FreqBox.Items.AddRange(new object[] {
            "Каждый час",
            "Каждые 4 часа",
            "Каждые 12 часов",
            "Ежесуточно"});
            FreqBox.Location = new System.Drawing.Point(201, 20);
            FreqBox.Name = "FreqBox";
            FreqBox.Size = new System.Drawing.Size(122, 21);
            FreqBox.TabIndex = 6;

            POSTBox.Location = new System.Drawing.Point(125, 20);
            POSTBox.MaxLength = 2;
            POSTBox.Name = "POSTBox";
            POSTBox.Size = new System.Drawing.Size(48, 20);
            POSTBox.TabIndex = 4;

            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(6, 20);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(114, 13);
            label10.TabIndex = 9;
            label10.Text = "Смещение в минутах";

            groupBox7.Controls.Add(btnGSMWrite);
            groupBox7.Controls.Add(btnGSMRead);
            groupBox7.Controls.Add(PinBox);
            groupBox7.Controls.Add(label9);
            groupBox7.Controls.Add(PortBox);
            groupBox7.Controls.Add(label8);
            groupBox7.Controls.Add(ScriptBox);
            groupBox7.Controls.Add(label15);
            groupBox7.Controls.Add(DomainBox);
            groupBox7.Controls.Add(label16);
            groupBox7.Location = new System.Drawing.Point(8, 25);
            groupBox7.Name = "groupBox7";
            groupBox7.Size = new System.Drawing.Size(553, 181);
            groupBox7.TabIndex = 9;
            groupBox7.TabStop = false;
            groupBox7.Text = "Параметры GSM / IP";

            btnGSMWrite.Location = new System.Drawing.Point(443, 130);
            btnGSMWrite.Name = "btnGSMWrite";
            btnGSMWrite.Size = new System.Drawing.Size(72, 24);
            btnGSMWrite.TabIndex = 8;
            btnGSMWrite.Text = "Запись";
            btnGSMWrite.UseVisualStyleBackColor = true;
            btnGSMWrite.Click += new System.EventHandler(this.btnGSMWrite_Click);

            btnGSMRead.Location = new System.Drawing.Point(348, 130);
            btnGSMRead.Name = "btnGSMRead";
            btnGSMRead.Size = new System.Drawing.Size(72, 24);
            btnGSMRead.TabIndex = 8;
            btnGSMRead.Text = "Чтение";
            btnGSMRead.UseVisualStyleBackColor = true;
            btnGSMRead.Click += new System.EventHandler(this.btnGSMRead_Click);

            PinBox.Location = new System.Drawing.Point(88, 130);
            PinBox.Name = "PinBox";
            PinBox.Size = new System.Drawing.Size(86, 20);
            PinBox.TabIndex = 7;

            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(12, 133);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(25, 13);
            label9.TabIndex = 6;
            label9.Text = "PIN";

            PortBox.Location = new System.Drawing.Point(88, 95);
            PortBox.Name = "PortBox";
            PortBox.Size = new System.Drawing.Size(88, 20);
            PortBox.TabIndex = 5;

            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(12, 99);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(65, 13);
            label8.TabIndex = 4;
            label8.Text = "Remout port";

            ScriptBox.Location = new System.Drawing.Point(88, 61);
            ScriptBox.Name = "ScriptBox";
            ScriptBox.Size = new System.Drawing.Size(433, 20);
            ScriptBox.TabIndex = 3;

            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(12, 67);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(34, 13);
            label15.TabIndex = 2;
            label15.Text = "Script";

            DomainBox.Location = new System.Drawing.Point(88, 33);
            DomainBox.Name = "DomainBox";
            DomainBox.Size = new System.Drawing.Size(433, 20);
            DomainBox.TabIndex = 1;

            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(12, 36);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(43, 13);
            label16.TabIndex = 0;
            label16.Text = "Domain";

            //
            // tabList
            //
            tabList.AutoScroll = true;
            tabList.BackColor = System.Drawing.SystemColors.Control;
            tabList.Controls.Add(btnAddDevice);
            tabList.Controls.Add(btnFromFile);
            tabList.Controls.Add(txtDevCount);
            tabList.Controls.Add(label11);
            tabList.Controls.Add(btnTempClear);
            tabList.Controls.Add(btnClearMain);
            tabList.Controls.Add(btnAddToMain);
            tabList.Controls.Add(btnTempDelete);
            tabList.Controls.Add(btnReadDevice);
            tabList.Controls.Add(btnMainDelete);
            tabList.Controls.Add(DevView);
            tabList.Controls.Add(TempView);
            tabList.Controls.Add(btnTempRead);
            tabList.Location = new System.Drawing.Point(4, 22);
            tabList.Name = "tabList";
            tabList.Padding = new Padding(3);
            tabList.Size = new System.Drawing.Size(1142, 672);
            tabList.TabIndex = 2;
            tabList.Text = "Списки устройств";
            // 
            // btnAddDevice
            // 
            btnAddDevice.Location = new System.Drawing.Point(491, 544);
            btnAddDevice.Name = "btnAddDevice";
            btnAddDevice.Size = new System.Drawing.Size(81, 25);
            btnAddDevice.TabIndex = 16;
            btnAddDevice.Text = "Добавить";
            btnAddDevice.UseVisualStyleBackColor = true;
            btnAddDevice.Click += new System.EventHandler(this.btnAddDevice_Click);
            // 
            // btnFromFile
            // 
            btnFromFile.Location = new System.Drawing.Point(578, 544);
            btnFromFile.Name = "btnFromFile";
            btnFromFile.Size = new System.Drawing.Size(81, 25);
            btnFromFile.TabIndex = 12;
            btnFromFile.Text = "+ из файла";
            btnFromFile.UseVisualStyleBackColor = true;
            btnFromFile.Click += new System.EventHandler(this.btnFromFile_Click);
            // 
            // txtDevCount
            // 
            txtDevCount.BackColor = System.Drawing.SystemColors.Control;
            txtDevCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtDevCount.Enabled = false;
            txtDevCount.Location = new System.Drawing.Point(840, 517);
            txtDevCount.Name = "txtDevCount";
            txtDevCount.Size = new System.Drawing.Size(48, 20);
            txtDevCount.TabIndex = 13;
            txtDevCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(740, 520);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(94, 13);
            label11.TabIndex = 8;
            label11.Text = "Всего счетчиков:";
            // 
            // btnTempClear
            // 
            btnTempClear.Location = new System.Drawing.Point(291, 544);
            btnTempClear.Name = "btnTempClear";
            btnTempClear.Size = new System.Drawing.Size(81, 25);
            btnTempClear.TabIndex = 6;
            btnTempClear.Text = "Очистить";
            btnTempClear.UseVisualStyleBackColor = true;
            btnTempClear.Click += new System.EventHandler(this.btnTempClear_Click);
            // 
            // btnClearMain
            // 
            btnClearMain.Location = new System.Drawing.Point(847, 544);
            btnClearMain.Name = "btnClearMain";
            btnClearMain.Size = new System.Drawing.Size(81, 25);
            btnClearMain.TabIndex = 8;
            btnClearMain.Text = "Очистить";
            btnClearMain.UseVisualStyleBackColor = true;
            btnClearMain.Click += new System.EventHandler(this.btnClearMain_Click);
            // 
            // btnAddToMain
            // 
            btnAddToMain.Location = new System.Drawing.Point(444, 466);
            btnAddToMain.Name = "btnAddToMain";
            btnAddToMain.Size = new System.Drawing.Size(40, 33);
            btnAddToMain.TabIndex = 7;
            btnAddToMain.Text = ">>";
            btnAddToMain.UseVisualStyleBackColor = true;
            btnAddToMain.Click += new System.EventHandler(this.btnAddToMain_Click);
            // 
            // btnTempDelete
            // 
            btnTempDelete.Location = new System.Drawing.Point(168, 544);
            btnTempDelete.Name = "btnTempDelete";
            btnTempDelete.Size = new System.Drawing.Size(81, 25);
            btnTempDelete.TabIndex = 6;
            btnTempDelete.Text = "Удалить";
            btnTempDelete.UseVisualStyleBackColor = true;
            btnTempDelete.Click += new System.EventHandler(this.btnTempDelete_Click);
            // 
            // btnReadDevice
            // 
            btnReadDevice.Location = new System.Drawing.Point(670, 544);
            btnReadDevice.Name = "btnReadDevice";
            btnReadDevice.Size = new System.Drawing.Size(81, 25);
            btnReadDevice.TabIndex = 4;
            btnReadDevice.Text = "Чтение";
            btnReadDevice.UseVisualStyleBackColor = true;
            btnReadDevice.Click += new System.EventHandler(this.btnReadDevice_Click);
            // 
            // btnMainDelete
            // 
            btnMainDelete.Location = new System.Drawing.Point(758, 544);
            btnMainDelete.Name = "btnMainDelete";
            btnMainDelete.Size = new System.Drawing.Size(81, 25);
            btnMainDelete.TabIndex = 5;
            btnMainDelete.Text = "Удалить";
            btnMainDelete.UseVisualStyleBackColor = true;
            btnMainDelete.Click += new System.EventHandler(this.btnMainDelete_Click);
            // 
            // DevView
            // 
            DevView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            Index,
            Type,
            Serial,
            MVers,
            Man});
            DevView.FullRowSelect = true;
            DevView.GridLines = true;
            DevView.Location = new System.Drawing.Point(487, 39);
            DevView.Name = "DevView";
            DevView.Size = new System.Drawing.Size(419, 466);
            DevView.TabIndex = 2;
            DevView.UseCompatibleStateImageBehavior = false;
            DevView.View = System.Windows.Forms.View.Details;
            DevView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.DevView_ColumnClick);
            // 
            // Index
            // 
            Index.Text = "Индекс";
            Index.Width = 51;
            // 
            // Type
            // 
            Type.Text = "Тип";
            Type.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Serial
            // 
            Serial.Text = "Номер";
            Serial.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            Serial.Width = 73;
            // 
            // MVers
            // 
            MVers.Text = "Версия";
            MVers.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Man
            // 
            Man.Text = "Производитель";
            Man.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            Man.Width = 92;
            // 
            // TempView
            // 
            TempView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            TType,
            TSerial,
            TVersion,
            TMField,
            TRSSI});
            TempView.FullRowSelect = true;
            TempView.GridLines = true;
            TempView.Location = new System.Drawing.Point(17, 39);
            TempView.Name = "TempView";
            TempView.Size = new System.Drawing.Size(423, 466);
            TempView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            TempView.TabIndex = 1;
            TempView.UseCompatibleStateImageBehavior = false;
            TempView.View = System.Windows.Forms.View.Details;
            TempView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.TempView_ColumnClick);
            // 
            // TType
            // 
            TType.Text = "Тип";
            TType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TSerial
            // 
            TSerial.Text = "Номер";
            TSerial.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            TSerial.Width = 73;
            // 
            // TVersion
            // 
            TVersion.Text = "Версия";
            TVersion.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TMField
            // 
            TMField.Text = "Производитель";
            TMField.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            TMField.Width = 93;
            // 
            // TRSSI
            // 
            TRSSI.Text = "RSSI";
            TRSSI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            TRSSI.Width = 54;
            // 
            // btnTempRead
            // 
            btnTempRead.Location = new System.Drawing.Point(58, 544);
            btnTempRead.Name = "btnTempRead";
            btnTempRead.Size = new System.Drawing.Size(81, 25);
            btnTempRead.TabIndex = 0;
            btnTempRead.Text = "Чтение";
            btnTempRead.UseVisualStyleBackColor = true;
            btnTempRead.Click += new System.EventHandler(this.btnTempRead_Click);
            // 
            // tabTechno
            // 
            tabTechno.AutoScroll = true;
            tabTechno.BackColor = System.Drawing.SystemColors.Control;
            tabTechno.Controls.Add(btnRequest);
            tabTechno.Controls.Add(groupBox18);
            tabTechno.Controls.Add(groupBox17);
            tabTechno.Controls.Add(groupBox11);
            tabTechno.Controls.Add(groupBox22);
            tabTechno.Controls.Add(groupBox21);
            tabTechno.Controls.Add(groupBox16);
            tabTechno.Controls.Add(btnReadDeviceLen);
            tabTechno.Controls.Add(groupBox15);
            tabTechno.Controls.Add(groupBox12);
            tabTechno.Location = new System.Drawing.Point(4, 22);
            tabTechno.Name = "tabTechno";
            tabTechno.Padding = new Padding(3);
            tabTechno.Size = new System.Drawing.Size(1142, 672);
            tabTechno.TabIndex = 1;
            tabTechno.Text = "Технология";
            // 
            // btnRequest
            // 
            btnRequest.Location = new System.Drawing.Point(704, 553);
            btnRequest.Name = "btnRequest";
            btnRequest.Size = new System.Drawing.Size(72, 24);
            btnRequest.TabIndex = 45;
            btnRequest.Text = "Запрос";
            btnRequest.UseVisualStyleBackColor = true;
            btnRequest.Click += new System.EventHandler(this.btnRequest_Click);
            // 
            // groupBox18
            // 
            groupBox18.Controls.Add(btnReset);
            groupBox18.Location = new System.Drawing.Point(287, 503);
            groupBox18.Name = "groupBox18";
            groupBox18.Size = new System.Drawing.Size(199, 130);
            groupBox18.TabIndex = 44;
            groupBox18.TabStop = false;
            groupBox18.Text = "Сброс устройства";
            // 
            // btnReset
            // 
            btnReset.Location = new System.Drawing.Point(66, 60);
            btnReset.Name = "btnReset";
            btnReset.Size = new System.Drawing.Size(72, 24);
            btnReset.TabIndex = 0;
            btnReset.Text = "Сброс";
            btnReset.UseVisualStyleBackColor = true;
            btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // groupBox17
            // 
            groupBox17.Controls.Add(LoadChannelBox);
            groupBox17.Controls.Add(btnOldLoad);
            groupBox17.Controls.Add(btnLoadProg);
            groupBox17.Location = new System.Drawing.Point(668, 365);
            groupBox17.Name = "groupBox17";
            groupBox17.Size = new System.Drawing.Size(187, 123);
            groupBox17.TabIndex = 43;
            groupBox17.TabStop = false;
            groupBox17.Text = "Загрузка программы";
            // 
            // LoadChannelBox
            // 
            LoadChannelBox.FormattingEnabled = true;
            LoadChannelBox.Items.AddRange(new object[] {
            "11 канал",
            "7  канал"});
            LoadChannelBox.Location = new System.Drawing.Point(47, 71);
            LoadChannelBox.Name = "LoadChannelBox";
            LoadChannelBox.Size = new System.Drawing.Size(91, 21);
            LoadChannelBox.TabIndex = 2;
            // 
            // btnOldLoad
            // 
            btnOldLoad.Location = new System.Drawing.Point(79, 27);
            btnOldLoad.Name = "btnOldLoad";
            btnOldLoad.Size = new System.Drawing.Size(72, 24);
            btnOldLoad.TabIndex = 1;
            btnOldLoad.Text = "Загрузить";
            btnOldLoad.UseVisualStyleBackColor = true;
            btnOldLoad.Visible = false;
            btnOldLoad.Click += new System.EventHandler(this.btnOldLoad_Click);
            // 
            // btnLoadProg
            // 
            btnLoadProg.Location = new System.Drawing.Point(47, 27);
            btnLoadProg.Name = "btnLoadProg";
            btnLoadProg.Size = new System.Drawing.Size(72, 24);
            btnLoadProg.TabIndex = 0;
            btnLoadProg.Text = "Загрузить!";
            btnLoadProg.UseVisualStyleBackColor = true;
            btnLoadProg.Visible = false;
            btnLoadProg.Click += new System.EventHandler(this.btnLoadProg_Click);
            // 
            // groupBox11
            // 
            groupBox11.Controls.Add(btnPath);
            groupBox11.Controls.Add(PathBox);
            groupBox11.Location = new System.Drawing.Point(307, 47);
            groupBox11.Name = "groupBox11";
            groupBox11.Size = new System.Drawing.Size(550, 62);
            groupBox11.TabIndex = 42;
            groupBox11.TabStop = false;
            groupBox11.Text = "Путь";
            // 
            // btnPath
            // 
            btnPath.Location = new System.Drawing.Point(452, 24);
            btnPath.Name = "btnPath";
            btnPath.Size = new System.Drawing.Size(72, 24);
            btnPath.TabIndex = 34;
            btnPath.Text = "Путь";
            btnPath.UseVisualStyleBackColor = true;
            btnPath.Click += new System.EventHandler(this.btnPath_Click);
            // 
            // PathBox
            // 
            PathBox.Location = new System.Drawing.Point(21, 25);
            PathBox.Name = "PathBox";
            PathBox.Size = new System.Drawing.Size(411, 20);
            PathBox.TabIndex = 32;
            // 
            // groupBox22
            // 
            groupBox22.Controls.Add(FileBox);
            groupBox22.Controls.Add(btnFileToSave);
            groupBox22.Controls.Add(btnSendToServer);
            groupBox22.Controls.Add(label31);
            groupBox22.Location = new System.Drawing.Point(41, 365);
            groupBox22.Name = "groupBox22";
            groupBox22.Size = new System.Drawing.Size(548, 123);
            groupBox22.TabIndex = 28;
            groupBox22.TabStop = false;
            groupBox22.Text = "Передача выгруженных данных на сервер";
            // 
            // FileBox
            // 
            FileBox.Location = new System.Drawing.Point(66, 31);
            FileBox.Name = "FileBox";
            FileBox.Size = new System.Drawing.Size(367, 20);
            FileBox.TabIndex = 37;
            // 
            // btnFileToSave
            // 
            btnFileToSave.Location = new System.Drawing.Point(455, 28);
            btnFileToSave.Name = "btnFileToSave";
            btnFileToSave.Size = new System.Drawing.Size(72, 24);
            btnFileToSave.TabIndex = 36;
            btnFileToSave.Text = "Выбор";
            btnFileToSave.UseVisualStyleBackColor = true;
            btnFileToSave.Click += new System.EventHandler(this.btnFileToSave_Click);
            // 
            // btnSendToServer
            // 
            btnSendToServer.Location = new System.Drawing.Point(227, 72);
            btnSendToServer.Name = "btnSendToServer";
            btnSendToServer.Size = new System.Drawing.Size(72, 24);
            btnSendToServer.TabIndex = 35;
            btnSendToServer.Text = "Передача";
            btnSendToServer.UseVisualStyleBackColor = true;
            btnSendToServer.Click += new System.EventHandler(this.btnSendToServer_Click);
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new System.Drawing.Point(8, 33);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(36, 13);
            label31.TabIndex = 33;
            label31.Text = "Файл";
            // 
            // groupBox21
            // 
            groupBox21.Controls.Add(groupBox20);
            groupBox21.Controls.Add(groupBox24);
            groupBox21.Controls.Add(groupBox23);
            groupBox21.Controls.Add(label30);
            groupBox21.Controls.Add(CommentBox);
            groupBox21.Location = new System.Drawing.Point(305, 127);
            groupBox21.Name = "groupBox21";
            groupBox21.Size = new System.Drawing.Size(550, 213);
            groupBox21.TabIndex = 27;
            groupBox21.TabStop = false;
            groupBox21.Text = "Сохранение списков приборов";
            // 
            // groupBox20
            // 
            groupBox20.Controls.Add(btnSaveItf);
            groupBox20.Location = new System.Drawing.Point(373, 134);
            groupBox20.Name = "groupBox20";
            groupBox20.Size = new System.Drawing.Size(164, 65);
            groupBox20.TabIndex = 33;
            groupBox20.TabStop = false;
            groupBox20.Text = "Список интерфейсов";
            // 
            // btnSaveItf
            // 
            btnSaveItf.Location = new System.Drawing.Point(37, 23);
            btnSaveItf.Name = "btnSaveItf";
            btnSaveItf.Size = new System.Drawing.Size(72, 24);
            btnSaveItf.TabIndex = 0;
            btnSaveItf.Text = "Сохранить";
            btnSaveItf.UseVisualStyleBackColor = true;
            btnSaveItf.Click += new System.EventHandler(this.btnSaveItf_Click);
            // 
            // groupBox24
            // 
            groupBox24.Controls.Add(btnSaveTemp);
            groupBox24.Location = new System.Drawing.Point(193, 134);
            groupBox24.Name = "groupBox24";
            groupBox24.Size = new System.Drawing.Size(164, 65);
            groupBox24.TabIndex = 32;
            groupBox24.TabStop = false;
            groupBox24.Text = "Временный список";
            // 
            // btnSaveTemp
            // 
            btnSaveTemp.Location = new System.Drawing.Point(37, 23);
            btnSaveTemp.Name = "btnSaveTemp";
            btnSaveTemp.Size = new System.Drawing.Size(72, 24);
            btnSaveTemp.TabIndex = 0;
            btnSaveTemp.Text = "Сохранить";
            btnSaveTemp.UseVisualStyleBackColor = true;
            btnSaveTemp.Click += new System.EventHandler(this.btnSaveTemp_Click);
            // 
            // groupBox23
            // 
            groupBox23.Controls.Add(btnSaveList);
            groupBox23.Location = new System.Drawing.Point(17, 134);
            groupBox23.Name = "groupBox23";
            groupBox23.Size = new System.Drawing.Size(164, 65);
            groupBox23.TabIndex = 31;
            groupBox23.TabStop = false;
            groupBox23.Text = "Основной список";
            // 
            // btnSaveList
            // 
            btnSaveList.Location = new System.Drawing.Point(37, 23);
            btnSaveList.Name = "btnSaveList";
            btnSaveList.Size = new System.Drawing.Size(72, 24);
            btnSaveList.TabIndex = 26;
            btnSaveList.Text = "Сохранить";
            btnSaveList.UseVisualStyleBackColor = true;
            btnSaveList.Click += new System.EventHandler(this.btnSaveList_Click);
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(7, 35);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(77, 13);
            label30.TabIndex = 30;
            label30.Text = "Комментарий";
            // 
            // CommentBox
            // 
            CommentBox.Location = new System.Drawing.Point(91, 33);
            CommentBox.Multiline = true;
            CommentBox.Name = "CommentBox";
            CommentBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            CommentBox.Size = new System.Drawing.Size(343, 84);
            CommentBox.TabIndex = 29;
            // 
            // groupBox16
            // 
            groupBox16.Controls.Add(btnWriteMode);
            groupBox16.Controls.Add(btnReadMode);
            groupBox16.Controls.Add(rbtReceive);
            groupBox16.Controls.Add(rbtListen);
            groupBox16.Location = new System.Drawing.Point(41, 47);
            groupBox16.Name = "groupBox16";
            groupBox16.Size = new System.Drawing.Size(219, 130);
            groupBox16.TabIndex = 24;
            groupBox16.TabStop = false;
            groupBox16.Text = "Режим работы";
            // 
            // btnWriteMode
            // 
            btnWriteMode.Location = new System.Drawing.Point(127, 70);
            btnWriteMode.Name = "btnWriteMode";
            btnWriteMode.Size = new System.Drawing.Size(72, 24);
            btnWriteMode.TabIndex = 17;
            btnWriteMode.Text = "Запись";
            btnWriteMode.UseVisualStyleBackColor = true;
            btnWriteMode.Click += new System.EventHandler(this.btnWriteMode_Click);
            // 
            // btnReadMode
            // 
            btnReadMode.Location = new System.Drawing.Point(127, 23);
            btnReadMode.Name = "btnReadMode";
            btnReadMode.Size = new System.Drawing.Size(72, 24);
            btnReadMode.TabIndex = 16;
            btnReadMode.Text = "Чтение";
            btnReadMode.UseVisualStyleBackColor = true;
            btnReadMode.Click += new System.EventHandler(this.btnReadMode_Click);
            // 
            // rbtReceive
            // 
            rbtReceive.AutoSize = true;
            rbtReceive.Location = new System.Drawing.Point(16, 30);
            rbtReceive.Name = "rbtReceive";
            rbtReceive.Size = new System.Drawing.Size(99, 17);
            rbtReceive.TabIndex = 2;
            rbtReceive.TabStop = true;
            rbtReceive.Text = "Прием данных";
            rbtReceive.UseVisualStyleBackColor = true;
            // 
            // rbtListen
            // 
            rbtListen.AutoSize = true;
            rbtListen.Location = new System.Drawing.Point(16, 77);
            rbtListen.Name = "rbtListen";
            rbtListen.Size = new System.Drawing.Size(82, 17);
            rbtListen.TabIndex = 1;
            rbtListen.TabStop = true;
            rbtListen.Text = "Прослушка";
            rbtListen.UseVisualStyleBackColor = true;
            // 
            // btnReadDeviceLen
            // 
            btnReadDeviceLen.Location = new System.Drawing.Point(61, 586);
            btnReadDeviceLen.Name = "btnReadDeviceLen";
            btnReadDeviceLen.Size = new System.Drawing.Size(72, 24);
            btnReadDeviceLen.TabIndex = 23;
            btnReadDeviceLen.Text = "Чтение";
            btnReadDeviceLen.UseVisualStyleBackColor = true;
            btnReadDeviceLen.Click += new System.EventHandler(this.btnReadDeviceLen_Click);
            // 
            // groupBox15
            // 
            groupBox15.Controls.Add(RfLenBox);
            groupBox15.Controls.Add(btnWriteDeviceLen);
            groupBox15.Location = new System.Drawing.Point(41, 503);
            groupBox15.Name = "groupBox15";
            groupBox15.Size = new System.Drawing.Size(219, 130);
            groupBox15.TabIndex = 8;
            groupBox15.TabStop = false;
            groupBox15.Text = "Размер данных от приборов";
            // 
            // RfLenBox
            // 
            RfLenBox.Location = new System.Drawing.Point(66, 36);
            RfLenBox.Name = "RfLenBox";
            RfLenBox.Size = new System.Drawing.Size(74, 20);
            RfLenBox.TabIndex = 23;
            RfLenBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnWriteDeviceLen
            // 
            btnWriteDeviceLen.BackColor = System.Drawing.SystemColors.Control;
            btnWriteDeviceLen.Location = new System.Drawing.Point(122, 85);
            btnWriteDeviceLen.Name = "btnWriteDeviceLen";
            btnWriteDeviceLen.Size = new System.Drawing.Size(72, 24);
            btnWriteDeviceLen.TabIndex = 22;
            btnWriteDeviceLen.Text = "Запись";
            btnWriteDeviceLen.UseVisualStyleBackColor = false;
            btnWriteDeviceLen.Click += new System.EventHandler(this.btnWriteDeviceLen_Click);
            // 
            // groupBox12
            // 
            groupBox12.Controls.Add(btnAbortDownLoad);
            groupBox12.Controls.Add(btnDownLoad);
            groupBox12.Controls.Add(btnClearJournal);
            groupBox12.Location = new System.Drawing.Point(41, 191);
            groupBox12.Name = "groupBox12";
            groupBox12.Size = new System.Drawing.Size(219, 155);
            groupBox12.TabIndex = 4;
            groupBox12.TabStop = false;
            groupBox12.Text = "Журнал данных";
            // 
            // btnAbortDownLoad
            // 
            btnAbortDownLoad.Enabled = false;
            btnAbortDownLoad.Location = new System.Drawing.Point(64, 111);
            btnAbortDownLoad.Name = "btnAbortDownLoad";
            btnAbortDownLoad.Size = new System.Drawing.Size(72, 24);
            btnAbortDownLoad.TabIndex = 2;
            btnAbortDownLoad.Text = "Прервать";
            btnAbortDownLoad.UseVisualStyleBackColor = true;
            btnAbortDownLoad.Click += new System.EventHandler(this.btnAbortDownLoad_Click);
            // 
            // btnDownLoad
            // 
            btnDownLoad.Location = new System.Drawing.Point(64, 69);
            btnDownLoad.Name = "btnDownLoad";
            btnDownLoad.Size = new System.Drawing.Size(72, 24);
            btnDownLoad.TabIndex = 1;
            btnDownLoad.Text = "Выгрузить";
            btnDownLoad.UseVisualStyleBackColor = true;
            btnDownLoad.Click += new System.EventHandler(this.btnDownLoad_Click);
            // 
            // btnClearJournal
            // 
            btnClearJournal.Location = new System.Drawing.Point(64, 27);
            btnClearJournal.Name = "btnClearJournal";
            btnClearJournal.Size = new System.Drawing.Size(72, 24);
            btnClearJournal.TabIndex = 0;
            btnClearJournal.Text = "Очистить";
            btnClearJournal.UseVisualStyleBackColor = true;
            btnClearJournal.Click += new System.EventHandler(this.btnClearJournal_Click);
            // 
            // tabMain
            // 
            tabMain.AutoScroll = true;
            tabMain.BackColor = System.Drawing.SystemColors.Control;
            tabMain.Controls.Add(grbBroadcast);
            tabMain.Controls.Add(groupBox2);
            tabMain.Controls.Add(groupBox5);
            tabMain.Controls.Add(groupBox4);
            tabMain.Location = new System.Drawing.Point(4, 22);
            tabMain.Name = "tabMain";
            tabMain.Padding = new Padding(3);
            tabMain.Size = new System.Drawing.Size(1142, 672);
            tabMain.TabIndex = 0;
            tabMain.Text = "Главная";
            tabMain.DoubleClick += new System.EventHandler(this.tabMain_DoubleClick);
            // 
            // grbBroadcast
            // 
            grbBroadcast.Controls.Add(GarveviaView);
            grbBroadcast.Controls.Add(btnBroad);
            grbBroadcast.Location = new System.Drawing.Point(29, 24);
            grbBroadcast.Name = "grbBroadcast";
            grbBroadcast.Size = new System.Drawing.Size(240, 397);
            grbBroadcast.TabIndex = 30;
            grbBroadcast.TabStop = false;
            grbBroadcast.Text = "Поиск концентраторов";
            // 
            // GarveviaView
            // 
            GarveviaView.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            GarveviaView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader8});
            GarveviaView.FullRowSelect = true;
            GarveviaView.GridLines = true;
            GarveviaView.Location = new System.Drawing.Point(33, 29);
            GarveviaView.MultiSelect = false;
            GarveviaView.Name = "GarveviaView";
            GarveviaView.Size = new System.Drawing.Size(165, 287);
            GarveviaView.TabIndex = 29;
            GarveviaView.UseCompatibleStateImageBehavior = false;
            GarveviaView.View = System.Windows.Forms.View.Details;
            GarveviaView.ItemActivate += new System.EventHandler(this.GarveviaView_ItemActivate);
            // 
            // columnHeader8
            // 
            columnHeader8.Text = "Адрес";
            columnHeader8.Width = 160;
            // 
            // btnBroad
            // 
            btnBroad.Location = new System.Drawing.Point(78, 339);
            btnBroad.Name = "btnBroad";
            btnBroad.Size = new System.Drawing.Size(72, 24);
            btnBroad.TabIndex = 28;
            btnBroad.Text = "Поиск";
            btnBroad.UseVisualStyleBackColor = true;
            btnBroad.Click += new System.EventHandler(this.btnBroad_Click);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnScanPort);
            groupBox2.Controls.Add(SerialBox);
            groupBox2.Controls.Add(rbtEx485);
            groupBox2.Controls.Add(btnOpen);
            groupBox2.Controls.Add(rbtExRf);
            groupBox2.Location = new System.Drawing.Point(33, 449);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(240, 131);
            groupBox2.TabIndex = 4;
            groupBox2.TabStop = false;
            groupBox2.Text = "COM порт для связи";
            // 
            // btnScanPort
            // 
            btnScanPort.Location = new System.Drawing.Point(139, 70);
            btnScanPort.Name = "btnScanPort";
            btnScanPort.Size = new System.Drawing.Size(72, 24);
            btnScanPort.TabIndex = 3;
            btnScanPort.Text = "Обновить";
            btnScanPort.UseVisualStyleBackColor = true;
            btnScanPort.Click += new System.EventHandler(this.btnScanPort_Click);
            // 
            // SerialBox
            // 
            SerialBox.FormattingEnabled = true;
            SerialBox.Items.AddRange(new object[] {
            "COM1:"});
            SerialBox.Location = new System.Drawing.Point(12, 29);
            SerialBox.Name = "SerialBox";
            SerialBox.Size = new System.Drawing.Size(105, 21);
            SerialBox.TabIndex = 2;
            // 
            // rbtEx485
            // 
            rbtEx485.AutoSize = true;
            rbtEx485.Location = new System.Drawing.Point(8, 94);
            rbtEx485.Name = "rbtEx485";
            rbtEx485.Size = new System.Drawing.Size(78, 17);
            rbtEx485.TabIndex = 1;
            rbtEx485.TabStop = true;
            rbtEx485.Text = "По RS-485";
            rbtEx485.UseVisualStyleBackColor = true;
            // 
            // btnOpen
            // 
            btnOpen.ForeColor = System.Drawing.Color.Black;
            btnOpen.Location = new System.Drawing.Point(139, 29);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new System.Drawing.Size(72, 24);
            btnOpen.TabIndex = 1;
            btnOpen.Text = "Открыть";
            btnOpen.UseVisualStyleBackColor = true;
            btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // rbtExRf
            // 
            rbtExRf.AutoSize = true;
            rbtExRf.Checked = true;
            rbtExRf.Location = new System.Drawing.Point(8, 70);
            rbtExRf.Name = "rbtExRf";
            rbtExRf.Size = new System.Drawing.Size(107, 17);
            rbtExRf.TabIndex = 0;
            rbtExRf.TabStop = true;
            rbtExRf.Text = "По радиоканалу";
            rbtExRf.UseVisualStyleBackColor = true;
            rbtExRf.CheckedChanged += new System.EventHandler(this.rbtExRf_CheckedChanged);
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(label34);
            groupBox5.Controls.Add(UTCBox);
            groupBox5.Controls.Add(SynkCheck);
            groupBox5.Controls.Add(btnWriteRTC);
            groupBox5.Controls.Add(btnReadRTC);
            groupBox5.Controls.Add(label6);
            groupBox5.Controls.Add(DatTimePick);
            groupBox5.Location = new System.Drawing.Point(342, 456);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(425, 124);
            groupBox5.TabIndex = 9;
            groupBox5.TabStop = false;
            groupBox5.Text = "Часы реального времени";
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Location = new System.Drawing.Point(205, 22);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(78, 13);
            label34.TabIndex = 4;
            label34.Text = "Часовой пояс";
            // 
            // UTCBox
            // 
            UTCBox.FormattingEnabled = true;
            UTCBox.Items.AddRange(new object[] {
            "(UTC+12:00) Петропавловск-Камчатский",
            "(UTC+11:00) Магадан",
            "(UTC+10:00) Хабаровск",
            "(UTC+09:00) Якутск",
            "(UTC+08:00) Улан-Удэ",
            "(UTC+07:00) Красноярск",
            "(UTC+06:00) Омск",
            "(UTC+05:00) Пермь",
            "(UTC+04:00) Ереван",
            "(UTC+03:00) Москва",
            "(UTC+02:00) Минск",
            "(UTC+01:00) Прага",
            "(UTC+00:00) Лондон",
            "(UTC-01:00)",
            "(UTC-02:00)",
            "(UTC-03:00)",
            "(UTC-04:00)",
            "(UTC-05:00)",
            "(UTC-06:00)",
            "(UTC-07:00)",
            "(UTC-08:00)",
            "(UTC-09:00)",
            "(UTC-10:00)",
            "(UTC-11:00)",
            "(UTC-12:00)"});
            UTCBox.Location = new System.Drawing.Point(205, 44);
            UTCBox.Name = "UTCBox";
            UTCBox.Size = new System.Drawing.Size(152, 21);
            UTCBox.TabIndex = 9;
            // 
            // SynkCheck
            // 
            SynkCheck.AutoSize = true;
            SynkCheck.Location = new System.Drawing.Point(264, 83);
            SynkCheck.Name = "SynkCheck";
            SynkCheck.Size = new System.Drawing.Size(131, 17);
            SynkCheck.TabIndex = 8;
            SynkCheck.Text = "Синхронизация с ПК";
            SynkCheck.UseVisualStyleBackColor = true;
            // 
            // btnWriteRTC
            // 
            btnWriteRTC.Location = new System.Drawing.Point(168, 80);
            btnWriteRTC.Name = "btnWriteRTC";
            btnWriteRTC.Size = new System.Drawing.Size(72, 24);
            btnWriteRTC.TabIndex = 7;
            btnWriteRTC.Text = "Запись";
            btnWriteRTC.UseVisualStyleBackColor = true;
            btnWriteRTC.Click += new System.EventHandler(this.btnWriteRTC_Click);
            // 
            // btnReadRTC
            // 
            btnReadRTC.Location = new System.Drawing.Point(33, 80);
            btnReadRTC.Name = "btnReadRTC";
            btnReadRTC.Size = new System.Drawing.Size(72, 24);
            btnReadRTC.TabIndex = 6;
            btnReadRTC.Text = "Чтение";
            btnReadRTC.UseVisualStyleBackColor = true;
            btnReadRTC.Click += new System.EventHandler(this.btnReadRTC_Click);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(8, 22);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(77, 13);
            label6.TabIndex = 3;
            label6.Text = "Дата и время";
            // 
            // DatTimePick
            // 
            DatTimePick.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            DatTimePick.Location = new System.Drawing.Point(8, 44);
            DatTimePick.Name = "DatTimePick";
            DatTimePick.Size = new System.Drawing.Size(156, 20);
            DatTimePick.TabIndex = 2;
            DatTimePick.Value = new System.DateTime(2016, 6, 20, 0, 0, 0, 0);
            // 
            // groupBox4
            // 
            groupBox4.BackColor = System.Drawing.SystemColors.Control;
            groupBox4.Controls.Add(groupBox29);
            groupBox4.Controls.Add(groupBox3);
            groupBox4.Controls.Add(groupBox1);
            groupBox4.Location = new System.Drawing.Point(342, 24);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(425, 397);
            groupBox4.TabIndex = 6;
            groupBox4.TabStop = false;
            // 
            // groupBox29
            // 
            groupBox29.Controls.Add(ChkBoxGSM);
            groupBox29.Controls.Add(ChkBoxEth);
            groupBox29.Controls.Add(ChkBoxCan);
            groupBox29.Controls.Add(ChkBox232);
            groupBox29.Controls.Add(ChkBox485);
            groupBox29.Location = new System.Drawing.Point(284, 19);
            groupBox29.Name = "groupBox29";
            groupBox29.Size = new System.Drawing.Size(121, 359);
            groupBox29.TabIndex = 6;
            groupBox29.TabStop = false;
            groupBox29.Text = "Интерфейсы";
            // 
            // ChkBoxGSM
            // 
            ChkBoxGSM.AutoSize = true;
            ChkBoxGSM.Enabled = false;
            ChkBoxGSM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            ChkBoxGSM.Location = new System.Drawing.Point(16, 163);
            ChkBoxGSM.Name = "ChkBoxGSM";
            ChkBoxGSM.Size = new System.Drawing.Size(53, 17);
            ChkBoxGSM.TabIndex = 4;
            ChkBoxGSM.Text = "GSM";
            ChkBoxGSM.UseVisualStyleBackColor = true;
            // 
            // ChkBoxEth
            // 
            ChkBoxEth.AutoSize = true;
            ChkBoxEth.Enabled = false;
            ChkBoxEth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            ChkBoxEth.Location = new System.Drawing.Point(16, 128);
            ChkBoxEth.Name = "ChkBoxEth";
            ChkBoxEth.Size = new System.Drawing.Size(74, 17);
            ChkBoxEth.TabIndex = 3;
            ChkBoxEth.Text = "Ethernet";
            ChkBoxEth.UseVisualStyleBackColor = true;
            // 
            // ChkBoxCan
            // 
            ChkBoxCan.AutoSize = true;
            ChkBoxCan.Enabled = false;
            ChkBoxCan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            ChkBoxCan.Location = new System.Drawing.Point(16, 95);
            ChkBoxCan.Name = "ChkBoxCan";
            ChkBoxCan.Size = new System.Drawing.Size(51, 17);
            ChkBoxCan.TabIndex = 2;
            ChkBoxCan.Text = "CAN";
            ChkBoxCan.UseVisualStyleBackColor = true;
            // 
            // ChkBox232
            // 
            ChkBox232.AutoSize = true;
            ChkBox232.Enabled = false;
            ChkBox232.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            ChkBox232.Location = new System.Drawing.Point(16, 61);
            ChkBox232.Name = "ChkBox232";
            ChkBox232.Size = new System.Drawing.Size(68, 17);
            ChkBox232.TabIndex = 1;
            ChkBox232.Text = "RS-232";
            ChkBox232.UseVisualStyleBackColor = true;
            // 
            // ChkBox485
            // 
            ChkBox485.AutoSize = true;
            ChkBox485.Enabled = false;
            ChkBox485.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            ChkBox485.Location = new System.Drawing.Point(16, 32);
            ChkBox485.Name = "ChkBox485";
            ChkBox485.Size = new System.Drawing.Size(68, 17);
            ChkBox485.TabIndex = 0;
            ChkBox485.Text = "RS-485";
            ChkBox485.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(btnMainRead);
            groupBox3.Controls.Add(textBox6);
            groupBox3.Controls.Add(SoftBox);
            groupBox3.Controls.Add(HourBox);
            groupBox3.Controls.Add(VersBox);
            groupBox3.Controls.Add(EditBox);
            groupBox3.Controls.Add(label5);
            groupBox3.Controls.Add(label4);
            groupBox3.Controls.Add(label3);
            groupBox3.Controls.Add(label2);
            groupBox3.Controls.Add(label1);
            groupBox3.Location = new System.Drawing.Point(25, 86);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(240, 292);
            groupBox3.TabIndex = 5;
            groupBox3.TabStop = false;
            // 
            // btnMainRead
            // 
            btnMainRead.Location = new System.Drawing.Point(82, 253);
            btnMainRead.Name = "btnMainRead";
            btnMainRead.Size = new System.Drawing.Size(72, 24);
            btnMainRead.TabIndex = 4;
            btnMainRead.Text = "Чтение";
            btnMainRead.UseVisualStyleBackColor = true;
            btnMainRead.Click += new System.EventHandler(this.btnMainRead_Click);
            // 
            // textBox6
            // 
            textBox6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            textBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBox6.Enabled = false;
            textBox6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            textBox6.Location = new System.Drawing.Point(123, 142);
            textBox6.Name = "textBox6";
            textBox6.ReadOnly = true;
            textBox6.Size = new System.Drawing.Size(73, 20);
            textBox6.TabIndex = 9;
            textBox6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // SoftBox
            // 
            SoftBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            SoftBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            SoftBox.Enabled = false;
            SoftBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            SoftBox.Location = new System.Drawing.Point(123, 101);
            SoftBox.Name = "SoftBox";
            SoftBox.ReadOnly = true;
            SoftBox.Size = new System.Drawing.Size(73, 20);
            SoftBox.TabIndex = 8;
            SoftBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // HourBox
            // 
            HourBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            HourBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            HourBox.Enabled = false;
            HourBox.Location = new System.Drawing.Point(123, 193);
            HourBox.Name = "HourBox";
            HourBox.ReadOnly = true;
            HourBox.Size = new System.Drawing.Size(73, 20);
            HourBox.TabIndex = 7;
            HourBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            HourBox.Visible = false;
            // 
            // VersBox
            // 
            VersBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            VersBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            VersBox.Enabled = false;
            VersBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            VersBox.Location = new System.Drawing.Point(123, 62);
            VersBox.Name = "VersBox";
            VersBox.ReadOnly = true;
            VersBox.Size = new System.Drawing.Size(73, 20);
            VersBox.TabIndex = 6;
            VersBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // EditBox
            // 
            EditBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            EditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            EditBox.Enabled = false;
            EditBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            EditBox.Location = new System.Drawing.Point(123, 27);
            EditBox.Name = "EditBox";
            EditBox.ReadOnly = true;
            EditBox.Size = new System.Drawing.Size(73, 20);
            EditBox.TabIndex = 5;
            EditBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(6, 149);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(106, 13);
            label5.TabIndex = 4;
            label5.Text = "Код производителя";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 108);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(106, 13);
            label4.TabIndex = 3;
            label4.Text = "Идентификатор ПО";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 200);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(96, 13);
            label3.TabIndex = 2;
            label3.Text = "Время наработки";
            label3.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 67);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(63, 13);
            label2.TabIndex = 1;
            label2.Text = "Версия ПО";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 34);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(69, 13);
            label1.TabIndex = 0;
            label1.Text = "Исполнение";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(ConfBox);
            groupBox1.Location = new System.Drawing.Point(25, 17);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(240, 60);
            groupBox1.TabIndex = 3;
            groupBox1.TabStop = false;
            groupBox1.Text = "Адрес";
            // 
            // ConfBox
            // 
            ConfBox.Location = new System.Drawing.Point(70, 19);
            ConfBox.MaxLength = 13;
            ConfBox.Name = "ConfBox";
            ConfBox.Size = new System.Drawing.Size(99, 20);
            ConfBox.TabIndex = 0;
            ConfBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            ConfBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfBox_KeyDown);
            ConfBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ConfBox_KeyUp);
            ConfBox.Validating += new System.ComponentModel.CancelEventHandler(this.ConfBox_Validating);
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabMain);
            tabControl1.Controls.Add(tabList);
            tabControl1.Controls.Add(tabServer);
            tabControl1.Controls.Add(tabItf);
            tabControl1.Controls.Add(tabRadio);
            tabControl1.Controls.Add(tabTechno);
            tabControl1.Controls.Add(tabTuning);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(0, 0);
            tabControl1.Multiline = true;
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(1150, 698);
            tabControl1.TabIndex = 2;
            // 
            // tabItf
            // 
            tabItf.Controls.Add(splitContainer1);
            tabItf.Location = new System.Drawing.Point(4, 22);
            tabItf.Name = "tabItf";
            tabItf.Size = new System.Drawing.Size(1142, 672);
            tabItf.TabIndex = 4;
            tabItf.Text = "Интерфейсы";
            tabItf.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(groupBox13);
            this.splitContainer1.Panel2.Controls.Add(btnDevAdd);
            this.splitContainer1.Size = new System.Drawing.Size(1142, 672);
            this.splitContainer1.SplitterDistance = 679;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(ItfView);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(btnAddItfFromFile);
            this.splitContainer2.Panel2.Controls.Add(btnItfListClear);
            this.splitContainer2.Panel2.Controls.Add(btnItfListDelete);
            this.splitContainer2.Panel2.Controls.Add(btnItfListRead);
            this.helpProvider1.SetHelpNavigator(this.splitContainer2.Panel2, System.Windows.Forms.HelpNavigator.Find);
            this.helpProvider1.SetShowHelp(this.splitContainer2.Panel2, true);
            this.splitContainer2.Size = new System.Drawing.Size(679, 672);
            this.splitContainer2.SplitterDistance = 589;
            this.splitContainer2.TabIndex = 0;
            // 
            // ItfView
            // 
            ItfView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2,
            columnHeader6,
            columnHeader9,
            columnHeader10,
            columnHeader11,
            columnHeader12,
            columnHeader13});
            ItfView.Dock = System.Windows.Forms.DockStyle.Fill;
            ItfView.FullRowSelect = true;
            ItfView.GridLines = true;
            ItfView.Location = new System.Drawing.Point(0, 0);
            ItfView.Name = "ItfView";
            ItfView.Size = new System.Drawing.Size(679, 589);
            ItfView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            ItfView.TabIndex = 2;
            ItfView.UseCompatibleStateImageBehavior = false;
            ItfView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Индекс";
            columnHeader1.Width = 52;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Прибор";
            columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            columnHeader2.Width = 137;
            // 
            // columnHeader6
            // 
            columnHeader6.Text = "Номер";
            columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            columnHeader6.Width = 73;
            // 
            // columnHeader9
            // 
            columnHeader9.Text = "Версия";
            columnHeader9.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            columnHeader9.Width = 53;
            // 
            // columnHeader10
            // 
            columnHeader10.Text = "Изготовитель";
            columnHeader10.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            columnHeader10.Width = 83;
            // 
            // columnHeader11
            // 
            columnHeader11.Text = "Интерфейс";
            columnHeader11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            columnHeader11.Width = 72;
            // 
            // columnHeader12
            // 
            columnHeader12.Text = "Адрес";
            columnHeader12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            columnHeader12.Width = 57;
            // 
            // columnHeader13
            // 
            columnHeader13.Text = "Скорость передачи";
            columnHeader13.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            columnHeader13.Width = 111;
            // 
            // btnAddItfFromFile
            // 
            btnAddItfFromFile.Location = new System.Drawing.Point(510, 25);
            btnAddItfFromFile.Name = "btnAddItfFromFile";
            btnAddItfFromFile.Size = new System.Drawing.Size(81, 25);
            btnAddItfFromFile.TabIndex = 16;
            btnAddItfFromFile.Text = "+Из файла";
            btnAddItfFromFile.UseVisualStyleBackColor = true;
            btnAddItfFromFile.Click += new System.EventHandler(this.btnAddItfFromFile_Click);
            // 
            // btnItfListClear
            // 
            btnItfListClear.Location = new System.Drawing.Point(306, 25);
            btnItfListClear.Name = "btnItfListClear";
            btnItfListClear.Size = new System.Drawing.Size(81, 25);
            btnItfListClear.TabIndex = 12;
            btnItfListClear.Text = "Очистить";
            btnItfListClear.UseVisualStyleBackColor = true;
            btnItfListClear.Click += new System.EventHandler(this.btnItfListClear_Click);
            // 
            // btnItfListDelete
            // 
            btnItfListDelete.Location = new System.Drawing.Point(188, 25);
            btnItfListDelete.Name = "btnItfListDelete";
            btnItfListDelete.Size = new System.Drawing.Size(81, 25);
            btnItfListDelete.TabIndex = 13;
            btnItfListDelete.Text = "Удалить";
            btnItfListDelete.UseVisualStyleBackColor = true;
            btnItfListDelete.Click += new System.EventHandler(this.btnItfListDelete_Click);
            // 
            // btnItfListRead
            // 
            btnItfListRead.Location = new System.Drawing.Point(71, 25);
            btnItfListRead.Name = "btnItfListRead";
            btnItfListRead.Size = new System.Drawing.Size(81, 25);
            btnItfListRead.TabIndex = 8;
            btnItfListRead.Text = "Чтение";
            btnItfListRead.UseVisualStyleBackColor = true;
            btnItfListRead.Click += new System.EventHandler(this.btnItfListRead_Click);
            // 
            // groupBox13
            // 
            groupBox13.Controls.Add(label33);
            groupBox13.Controls.Add(ItfManBox);
            groupBox13.Controls.Add(label32);
            groupBox13.Controls.Add(ItfVersBox);
            groupBox13.Controls.Add(label29);
            groupBox13.Controls.Add(label28);
            groupBox13.Controls.Add(label14);
            groupBox13.Controls.Add(label13);
            groupBox13.Controls.Add(label12);
            groupBox13.Controls.Add(DevAddrBox);
            groupBox13.Controls.Add(DevSerialBox);
            groupBox13.Controls.Add(DevBaudBox);
            groupBox13.Controls.Add(DevItfBox);
            groupBox13.Controls.Add(DevTypeBox);
            groupBox13.Location = new System.Drawing.Point(16, 94);
            groupBox13.Name = "groupBox13";
            groupBox13.Size = new System.Drawing.Size(354, 400);
            groupBox13.TabIndex = 6;
            groupBox13.TabStop = false;
            groupBox13.Text = "Прибор";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(32, 175);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(78, 13);
            label33.TabIndex = 13;
            label33.Text = "Изготовитель";
            // 
            // ItfManBox
            // 
            ItfManBox.Location = new System.Drawing.Point(145, 172);
            ItfManBox.Name = "ItfManBox";
            ItfManBox.Size = new System.Drawing.Size(115, 20);
            ItfManBox.TabIndex = 8;
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new System.Drawing.Point(32, 136);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(44, 13);
            label32.TabIndex = 6;
            label32.Text = "Версия";
            // 
            // ItfVersBox
            // 
            ItfVersBox.Location = new System.Drawing.Point(145, 135);
            ItfVersBox.Name = "ItfVersBox";
            ItfVersBox.Size = new System.Drawing.Size(115, 20);
            ItfVersBox.TabIndex = 4;
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(32, 245);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(38, 13);
            label29.TabIndex = 9;
            label29.Text = "Адрес";
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(32, 92);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(86, 13);
            label28.TabIndex = 8;
            label28.Text = "Номер прибора";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(32, 286);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(105, 13);
            label14.TabIndex = 7;
            label14.Text = "Скорость передачи";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(32, 203);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(64, 13);
            label13.TabIndex = 6;
            label13.Text = "Интерфейс";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(32, 56);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(45, 13);
            label12.TabIndex = 5;
            label12.Text = "Прибор";
            // 
            // DevAddrBox
            // 
            this.helpProvider1.SetHelpString(DevAddrBox, "Privet");
            DevAddrBox.Location = new System.Drawing.Point(145, 245);
            DevAddrBox.Name = "DevAddrBox";
            this.helpProvider1.SetShowHelp(DevAddrBox, true);
            DevAddrBox.Size = new System.Drawing.Size(115, 20);
            DevAddrBox.TabIndex = 4;
            // 
            // DevSerialBox
            // 
            DevSerialBox.Location = new System.Drawing.Point(145, 95);
            DevSerialBox.Name = "DevSerialBox";
            DevSerialBox.Size = new System.Drawing.Size(115, 20);
            DevSerialBox.TabIndex = 3;
            // 
            // DevBaudBox
            // 
            DevBaudBox.FormattingEnabled = true;
            DevBaudBox.Items.AddRange(new object[] {
            "300",
            "600",
            "1200",
            "2400",
            "4800",
            "9600",
            "14400",
            "19200",
            "28800",
            "38400",
            "56000",
            "57600",
            "115200"});
            DevBaudBox.Location = new System.Drawing.Point(145, 283);
            DevBaudBox.Name = "DevBaudBox";
            DevBaudBox.Size = new System.Drawing.Size(115, 21);
            DevBaudBox.TabIndex = 2;
            // 
            // DevItfBox
            // 
            DevItfBox.FormattingEnabled = true;
            DevItfBox.Items.AddRange(new object[] {
            "Нет интерфейсов",
            "RS485",
            "RS232",
            "CAN"});
            DevItfBox.Location = new System.Drawing.Point(145, 206);
            DevItfBox.Name = "DevItfBox";
            DevItfBox.Size = new System.Drawing.Size(115, 21);
            DevItfBox.TabIndex = 1;
            // 
            // DevTypeBox
            // 
            DevTypeBox.FormattingEnabled = true;
            DevTypeBox.Items.AddRange(new object[] {
            "EH ВКТ-7",
            "EM Меркурий 200",
            "EM Меркурий 230",
            "EM Энергомера ЦЭ 303",
            "EM Энергомера ЦЭ 6850M",
            "EM Энергомера ЦЭ 6850",
            "EM Нева 306",
            "EH ТВ7",
            "EH Пульс",
            "EM ЭСО",
            "PM СИПУ",
            "EH VHM-T",
            "EH Логика СПТ961",
            "EH Логика СПТ961М",
            "EH ТЭСС СТУ-1",
            "PM Взлёт ЭМ",
            "PM УРЖ2КМ",
            "EM Нева МТ3хх",
            "EM ПСЧ-3",
            "EM СЭТ-4ТМ",
            "EH Логика СПТ 943",
            "EM Энергомера ЦЭ 301",
            "EH Теплоконтроль ТТК-01-М",
            "EH Маяк ИМ2300",
            "EH Магика А2200",
            "EH ВКТ-9",
            "PM СИПУ mBus",
            "EM МЗЭП"});
            DevTypeBox.Location = new System.Drawing.Point(145, 54);
            DevTypeBox.Name = "DevTypeBox";
            DevTypeBox.Size = new System.Drawing.Size(185, 21);
            DevTypeBox.TabIndex = 0;
            // 
            // btnDevAdd
            // 
            btnDevAdd.Location = new System.Drawing.Point(159, 515);
            btnDevAdd.Name = "btnDevAdd";
            btnDevAdd.Size = new System.Drawing.Size(85, 26);
            btnDevAdd.TabIndex = 5;
            btnDevAdd.Text = "Добавить";
            btnDevAdd.UseVisualStyleBackColor = true;
            btnDevAdd.Click += new System.EventHandler(this.btnDevAdd_Click);
            // 
            // tabRadio
            // 
            tabRadio.Controls.Add(splitContainer3);
            tabRadio.Location = new System.Drawing.Point(4, 22);
            tabRadio.Name = "tabRadio";
            tabRadio.Size = new System.Drawing.Size(1142, 672);
            tabRadio.TabIndex = 5;
            tabRadio.Text = "Эфир";
            tabRadio.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(RfView);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(btnSaveView);
            this.splitContainer3.Panel2.Controls.Add(btnClearView);
            this.splitContainer3.Panel2.Controls.Add(btnParseRSSI);
            this.splitContainer3.Panel2.Controls.Add(btnParseData);
            this.splitContainer3.Panel2.Controls.Add(chkVisibleBox);
            this.splitContainer3.Panel2.Controls.Add(groupBox25);
            this.splitContainer3.Size = new System.Drawing.Size(1142, 672);
            this.splitContainer3.SplitterDistance = 621;
            this.splitContainer3.TabIndex = 1;
            // 
            // RfView
            // 
            this.RfView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RfView.Font = new System.Drawing.Font("Liberation Mono", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.RfView.Location = new System.Drawing.Point(0, 0);
            this.RfView.Multiline = true;
            this.RfView.Name = "RfView";
            this.RfView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.RfView.Size = new System.Drawing.Size(1142, 621);
            this.RfView.TabIndex = 0;
            // 
            // btnSaveView
            // 
            btnSaveView.Location = new System.Drawing.Point(35, 8);
            btnSaveView.Name = "btnSaveView";
            btnSaveView.Size = new System.Drawing.Size(72, 24);
            btnSaveView.TabIndex = 42;
            btnSaveView.Text = "Сохранить";
            btnSaveView.UseVisualStyleBackColor = true;
            btnSaveView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnSaveView_MouseClick);
            // 
            // btnClearView
            // 
            btnClearView.Location = new System.Drawing.Point(855, 8);
            btnClearView.Name = "btnClearView";
            btnClearView.Size = new System.Drawing.Size(72, 24);
            btnClearView.TabIndex = 41;
            btnClearView.Text = "Очистить";
            btnClearView.UseVisualStyleBackColor = true;
            btnClearView.Click += new System.EventHandler(this.btnClearView_Click);
            // 
            // btnParseRSSI
            // 
            btnParseRSSI.Location = new System.Drawing.Point(353, 8);
            btnParseRSSI.Name = "btnParseRSSI";
            btnParseRSSI.Size = new System.Drawing.Size(72, 24);
            btnParseRSSI.TabIndex = 40;
            btnParseRSSI.Text = "RSSI";
            btnParseRSSI.UseVisualStyleBackColor = true;
            btnParseRSSI.Click += new System.EventHandler(this.btnParseRSSI_Click);
            // 
            // btnParseData
            // 
            btnParseData.Location = new System.Drawing.Point(238, 8);
            btnParseData.Name = "btnParseData";
            btnParseData.Size = new System.Drawing.Size(72, 24);
            btnParseData.TabIndex = 39;
            btnParseData.Text = "Данные";
            btnParseData.UseVisualStyleBackColor = true;
            btnParseData.Click += new System.EventHandler(this.btnParseData_Click);
            // 
            // groupBox25
            // 
            groupBox25.Controls.Add(chkLog);
            groupBox25.Location = new System.Drawing.Point(BufferSize, 3);
            groupBox25.Name = "groupBox25";
            groupBox25.Size = new System.Drawing.Size(111, 40);
            groupBox25.TabIndex = 36;
            groupBox25.TabStop = false;
            // 
            // chkLog
            // 
            chkLog.AutoSize = true;
            chkLog.Location = new System.Drawing.Point(16, 13);
            chkLog.Name = "chkLog";
            chkLog.Size = new System.Drawing.Size(59, 17);
            chkLog.TabIndex = 0;
            chkLog.Text = "Вывод";
            chkLog.UseVisualStyleBackColor = true;
            // 
            // tabTuning
            // 
            tabTuning.Controls.Add(GroupProtect);
            tabTuning.Controls.Add(btnNew);
            tabTuning.Controls.Add(groupBox27);
            tabTuning.Controls.Add(groupBox26);
            tabTuning.Controls.Add(EetIdBox);
            tabTuning.Controls.Add(groupBox9);
            tabTuning.Location = new System.Drawing.Point(4, 22);
            tabTuning.Name = "tabTuning";
            tabTuning.Size = new System.Drawing.Size(1142, 672);
            tabTuning.TabIndex = 6;
            tabTuning.Text = "Настройка";
            tabTuning.UseVisualStyleBackColor = true;
            // 
            // GroupProtect
            // 
            GroupProtect.Controls.Add(btnResetProtect);
            GroupProtect.Controls.Add(btnSetProtect);
            GroupProtect.Location = new System.Drawing.Point(376, 403);
            GroupProtect.Name = "GroupProtect";
            GroupProtect.Size = new System.Drawing.Size(309, 109);
            GroupProtect.TabIndex = 43;
            GroupProtect.TabStop = false;
            GroupProtect.Text = "Установка защиты";
            GroupProtect.Visible = false;
            // 
            // btnResetProtect
            // 
            btnResetProtect.Location = new System.Drawing.Point(181, 42);
            btnResetProtect.Name = "btnResetProtect";
            btnResetProtect.Size = new System.Drawing.Size(95, 27);
            btnResetProtect.TabIndex = 1;
            btnResetProtect.Text = "Сбросить";
            btnResetProtect.UseVisualStyleBackColor = true;
            btnResetProtect.Click += new System.EventHandler(this.btnResetProtect_Click);
            // 
            // btnSetProtect
            // 
            btnSetProtect.Location = new System.Drawing.Point(34, 43);
            btnSetProtect.Name = "btnSetProtect";
            btnSetProtect.Size = new System.Drawing.Size(95, 27);
            btnSetProtect.TabIndex = 0;
            btnSetProtect.Text = "Установить";
            btnSetProtect.UseVisualStyleBackColor = true;
            btnSetProtect.Click += new System.EventHandler(this.btnSetProtect_Click);
            // 
            // btnNew
            // 
            btnNew.Location = new System.Drawing.Point(70, 558);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(195, 63);
            btnNew.TabIndex = 42;
            btnNew.Text = "Новый Гермес";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // groupBox27
            // 
            groupBox27.Controls.Add(btn485);
            groupBox27.Controls.Add(btn232);
            groupBox27.Controls.Add(btnCan);
            groupBox27.Controls.Add(btnEth);
            groupBox27.Controls.Add(btnGsm);
            groupBox27.Controls.Add(btnMem);
            groupBox27.Location = new System.Drawing.Point(376, 275);
            groupBox27.Name = "groupBox27";
            groupBox27.Size = new System.Drawing.Size(567, 75);
            groupBox27.TabIndex = 41;
            groupBox27.TabStop = false;
            groupBox27.Text = "Проверка";
            // 
            // btn485
            // 
            btn485.Location = new System.Drawing.Point(461, 32);
            btn485.Name = "btn485";
            btn485.Size = new System.Drawing.Size(63, 21);
            btn485.TabIndex = 5;
            btn485.Text = "RS485";
            btn485.UseVisualStyleBackColor = true;
            btn485.Click += new System.EventHandler(this.btn485_Click);
            // 
            // btn232
            // 
            btn232.Location = new System.Drawing.Point(379, 32);
            btn232.Name = "btn232";
            btn232.Size = new System.Drawing.Size(63, 21);
            btn232.TabIndex = 4;
            btn232.Text = "RS232";
            btn232.UseVisualStyleBackColor = true;
            btn232.Click += new System.EventHandler(this.btn232_Click);
            // 
            // btnCan
            // 
            btnCan.Location = new System.Drawing.Point(294, 32);
            btnCan.Name = "btnCan";
            btnCan.Size = new System.Drawing.Size(63, 21);
            btnCan.TabIndex = 3;
            btnCan.Text = "CAN";
            btnCan.UseVisualStyleBackColor = true;
            btnCan.Click += new System.EventHandler(this.btnCan_Click);
            // 
            // btnEth
            // 
            btnEth.Location = new System.Drawing.Point(208, 32);
            btnEth.Name = "btnEth";
            btnEth.Size = new System.Drawing.Size(63, 21);
            btnEth.TabIndex = 2;
            btnEth.Text = "Ethernet";
            btnEth.UseVisualStyleBackColor = true;
            btnEth.Click += new System.EventHandler(this.btnEth_Click);
            // 
            // btnGsm
            // 
            btnGsm.Location = new System.Drawing.Point(118, 31);
            btnGsm.Name = "btnGsm";
            btnGsm.Size = new System.Drawing.Size(63, 21);
            btnGsm.TabIndex = 1;
            btnGsm.Text = "GSM";
            btnGsm.UseVisualStyleBackColor = true;
            btnGsm.Click += new System.EventHandler(this.btnGsm_Click);
            // 
            // btnMem
            // 
            btnMem.Location = new System.Drawing.Point(22, 28);
            btnMem.Name = "btnMem";
            btnMem.Size = new System.Drawing.Size(73, 25);
            btnMem.TabIndex = 0;
            btnMem.Text = "Память";
            btnMem.UseVisualStyleBackColor = true;
            btnMem.Click += new System.EventHandler(this.btnMem_Click);
            // 
            // groupBox26
            // 
            groupBox26.Controls.Add(label35);
            groupBox26.Controls.Add(btnSetFreq);
            groupBox26.Controls.Add(btnMeter);
            groupBox26.Controls.Add(TuneBox);
            groupBox26.Location = new System.Drawing.Point(17, 403);
            groupBox26.Name = "groupBox26";
            groupBox26.Size = new System.Drawing.Size(307, 136);
            groupBox26.TabIndex = 40;
            groupBox26.TabStop = false;
            groupBox26.Text = "Корректировка частоты";
            // 
            // label35
            // 
            label35.AutoSize = true;
            label35.Location = new System.Drawing.Point(24, 35);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(113, 13);
            label35.TabIndex = 24;
            label35.Text = "Измеренная частота";
            // 
            // btnSetFreq
            // 
            btnSetFreq.BackColor = System.Drawing.SystemColors.Control;
            btnSetFreq.Location = new System.Drawing.Point(194, 71);
            btnSetFreq.Name = "btnSetFreq";
            btnSetFreq.Size = new System.Drawing.Size(73, 25);
            btnSetFreq.TabIndex = 22;
            btnSetFreq.Text = "Запись";
            btnSetFreq.UseVisualStyleBackColor = false;
            btnSetFreq.Click += new System.EventHandler(this.btnSetFreq_Click);
            // 
            // btnMeter
            // 
            btnMeter.Location = new System.Drawing.Point(39, 71);
            btnMeter.Name = "btnMeter";
            btnMeter.Size = new System.Drawing.Size(73, 25);
            btnMeter.TabIndex = 23;
            btnMeter.Text = "Измерение";
            btnMeter.UseVisualStyleBackColor = true;
            btnMeter.Click += new System.EventHandler(this.btnMeter_Click);
            // 
            // TuneBox
            // 
            TuneBox.Location = new System.Drawing.Point(150, 28);
            TuneBox.Name = "TuneBox";
            TuneBox.Size = new System.Drawing.Size(117, 20);
            TuneBox.TabIndex = 0;
            // 
            // EetIdBox
            // 
            EetIdBox.Controls.Add(label37);
            EetIdBox.Controls.Add(label36);
            EetIdBox.Controls.Add(tbEdition);
            EetIdBox.Controls.Add(btnSetID);
            EetIdBox.Controls.Add(IdBox);
            EetIdBox.Location = new System.Drawing.Point(371, 21);
            EetIdBox.Name = "EetIdBox";
            EetIdBox.Size = new System.Drawing.Size(187, 192);
            EetIdBox.TabIndex = 38;
            EetIdBox.TabStop = false;
            EetIdBox.Text = "Установка";
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new System.Drawing.Point(13, 90);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(69, 13);
            label37.TabIndex = 4;
            label37.Text = "Исполнение";
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Location = new System.Drawing.Point(9, 47);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(72, 13);
            label36.TabIndex = 3;
            label36.Text = "Серийный №";
            // 
            // tbEdition
            // 
            tbEdition.Location = new System.Drawing.Point(86, 86);
            tbEdition.Name = "tbEdition";
            tbEdition.Size = new System.Drawing.Size(88, 20);
            tbEdition.TabIndex = 2;
            tbEdition.Text = "4101";
            tbEdition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnSetID
            // 
            btnSetID.Location = new System.Drawing.Point(60, 133);
            btnSetID.Name = "btnSetID";
            btnSetID.Size = new System.Drawing.Size(83, 27);
            btnSetID.TabIndex = 1;
            btnSetID.Text = "Установить";
            btnSetID.UseVisualStyleBackColor = true;
            btnSetID.Click += new System.EventHandler(this.btnSetID_Click);
            // 
            // IdBox
            // 
            IdBox.Location = new System.Drawing.Point(86, 42);
            IdBox.Name = "IdBox";
            IdBox.Size = new System.Drawing.Size(88, 20);
            IdBox.TabIndex = 0;
            IdBox.Text = "77700001";
            IdBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox9
            // 
            groupBox9.Controls.Add(RfBox);
            groupBox9.Controls.Add(btnRFWrite);
            groupBox9.Controls.Add(btnRFRead);
            groupBox9.Controls.Add(label27);
            groupBox9.Controls.Add(label26);
            groupBox9.Controls.Add(label25);
            groupBox9.Controls.Add(ThresBox);
            groupBox9.Controls.Add(PATBox);
            groupBox9.Controls.Add(TAmpBox);
            groupBox9.Controls.Add(LNABox);
            groupBox9.Controls.Add(DVGABox);
            groupBox9.Controls.Add(RxAttenBox);
            groupBox9.Controls.Add(ChannalBox);
            groupBox9.Controls.Add(RfFreqBox);
            groupBox9.Controls.Add(label24);
            groupBox9.Controls.Add(label23);
            groupBox9.Controls.Add(label22);
            groupBox9.Controls.Add(label21);
            groupBox9.Controls.Add(label20);
            groupBox9.Controls.Add(label19);
            groupBox9.Controls.Add(label18);
            groupBox9.Controls.Add(label17);
            groupBox9.Location = new System.Drawing.Point(17, 21);
            groupBox9.Name = "groupBox9";
            groupBox9.Size = new System.Drawing.Size(307, 365);
            groupBox9.TabIndex = 37;
            groupBox9.TabStop = false;
            groupBox9.Text = "Параметры радиоканала";
            // 
            // RfBox
            // 
            RfBox.Location = new System.Drawing.Point(241, 31);
            RfBox.Name = "RfBox";
            RfBox.Size = new System.Drawing.Size(53, 20);
            RfBox.TabIndex = 22;
            // 
            // btnRFWrite
            // 
            btnRFWrite.BackColor = System.Drawing.SystemColors.Control;
            btnRFWrite.Location = new System.Drawing.Point(185, 319);
            btnRFWrite.Name = "btnRFWrite";
            btnRFWrite.Size = new System.Drawing.Size(73, 25);
            btnRFWrite.TabIndex = 1;
            btnRFWrite.Text = "Запись";
            btnRFWrite.UseVisualStyleBackColor = false;
            // 
            // btnRFRead
            // 
            btnRFRead.Location = new System.Drawing.Point(30, 319);
            btnRFRead.Name = "btnRFRead";
            btnRFRead.Size = new System.Drawing.Size(73, 25);
            btnRFRead.TabIndex = 21;
            btnRFRead.Text = "Чтение";
            btnRFRead.UseVisualStyleBackColor = true;
            btnRFRead.Click += new System.EventHandler(this.btnRFRead_Click);
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(212, 34);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(26, 13);
            label27.TabIndex = 20;
            label27.Text = "kHz";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(207, 260);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(59, 13);
            label26.TabIndex = 19;
            label26.Text = "(-8 ... 7) dB";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(216, 94);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(79, 13);
            label25.TabIndex = 18;
            label25.Text = "(-37 ... 10) dBm";
            // 
            // ThresBox
            // 
            ThresBox.Location = new System.Drawing.Point(113, 259);
            ThresBox.Name = "ThresBox";
            ThresBox.Size = new System.Drawing.Size(93, 20);
            ThresBox.TabIndex = 17;
            ThresBox.Text = "-8";
            ThresBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // PATBox
            // 
            PATBox.Location = new System.Drawing.Point(113, 90);
            PATBox.Name = "PATBox";
            PATBox.Size = new System.Drawing.Size(93, 20);
            PATBox.TabIndex = 16;
            PATBox.Text = "-10";
            PATBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TAmpBox
            // 
            TAmpBox.FormattingEnabled = true;
            TAmpBox.Items.AddRange(new object[] {
            "0 dB (max)",
            "-2,6 dB",
            "-6,1 dB",
            "-7.4 dB",
            "-9.2 dB",
            "-11.5 dB",
            "-14.6 dB",
            "-17,1 dB"});
            TAmpBox.Location = new System.Drawing.Point(113, 226);
            TAmpBox.Name = "TAmpBox";
            TAmpBox.Size = new System.Drawing.Size(93, 21);
            TAmpBox.TabIndex = 12;
            // 
            // LNABox
            // 
            LNABox.FormattingEnabled = true;
            LNABox.Items.AddRange(new object[] {
            "0 dB (max)",
            "-2,6 dB",
            "-6,1 dB",
            "-7.4 dB",
            "-9.2 dB",
            "-11.5 dB",
            "-14.6 dB",
            "-17,1 dB"});
            LNABox.Location = new System.Drawing.Point(113, 193);
            LNABox.Name = "LNABox";
            LNABox.Size = new System.Drawing.Size(93, 21);
            LNABox.TabIndex = 13;
            // 
            // DVGABox
            // 
            DVGABox.FormattingEnabled = true;
            DVGABox.Items.AddRange(new object[] {
            "all (4) gain",
            "3 lowest gain",
            "2 lowest gain",
            "1 lowest gain"});
            DVGABox.Location = new System.Drawing.Point(113, 160);
            DVGABox.Name = "DVGABox";
            DVGABox.Size = new System.Drawing.Size(93, 21);
            DVGABox.TabIndex = 8;
            // 
            // RxAttenBox
            // 
            RxAttenBox.FormattingEnabled = true;
            RxAttenBox.Items.AddRange(new object[] {
            "0 dB",
            "6 dB",
            "12 dB",
            "18 dB"});
            RxAttenBox.Location = new System.Drawing.Point(113, 127);
            RxAttenBox.Name = "RxAttenBox";
            RxAttenBox.Size = new System.Drawing.Size(93, 21);
            RxAttenBox.TabIndex = 6;
            // 
            // ChannalBox
            // 
            ChannalBox.BackColor = System.Drawing.Color.White;
            ChannalBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ChannalBox.Location = new System.Drawing.Point(113, 62);
            ChannalBox.Name = "ChannalBox";
            ChannalBox.ReadOnly = true;
            ChannalBox.Size = new System.Drawing.Size(93, 20);
            ChannalBox.TabIndex = 4;
            ChannalBox.Text = "0";
            ChannalBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // RfFreqBox
            // 
            RfFreqBox.BackColor = System.Drawing.Color.White;
            RfFreqBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            RfFreqBox.Location = new System.Drawing.Point(113, 30);
            RfFreqBox.Name = "RfFreqBox";
            RfFreqBox.ReadOnly = true;
            RfFreqBox.Size = new System.Drawing.Size(93, 20);
            RfFreqBox.TabIndex = 8;
            RfFreqBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(18, 262);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(68, 13);
            label24.TabIndex = 7;
            label24.Text = "Abs. thresold";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(18, 234);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(86, 13);
            label23.TabIndex = 6;
            label23.Text = "Target amplitude";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(18, 196);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(51, 13);
            label22.TabIndex = 5;
            label22.Text = "LNA gain";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(18, 163);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(60, 13);
            label21.TabIndex = 4;
            label21.Text = "DVGA gain";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(18, 130);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(78, 13);
            label20.TabIndex = 3;
            label20.Text = "RX attenuation";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(18, 97);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(47, 13);
            label19.TabIndex = 2;
            label19.Text = "PA table";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(18, 69);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(38, 13);
            label18.TabIndex = 1;
            label18.Text = "Канал";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(18, 37);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(49, 13);
            label17.TabIndex = 0;
            label17.Text = "Частота";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // strOpen
            // 
            strOpen.Name = "strOpen";
            strOpen.Size = new System.Drawing.Size(118, 17);
            strOpen.Text = "     ";
            strOpen.Click += new System.EventHandler(this.strOpen_Click);
            // 
            // Tsl1
            // 
            Tsl1.Name = "Tsl1";
            Tsl1.Size = new System.Drawing.Size(118, 17);
            // 
            // TslGarvevia
            // 
            TslGarvevia.Name = "TslGarvevia";
            TslGarvevia.Size = new System.Drawing.Size(118, 17);
            // 
            // TslResult
            // 
            TslResult.Name = "TslResult";
            TslResult.Size = new System.Drawing.Size(118, 17);
            // 
            // TslTeh
            // 
            TslTeh.Name = "TslTeh";
            TslTeh.Size = new System.Drawing.Size(118, 17);
            TslTeh.Click += new System.EventHandler(this.TslTeh_Click);
            // 
            // statusStrip1
            // 
            statusStrip1.Location = new System.Drawing.Point(0, 698);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(1150, 22);
            statusStrip1.TabIndex = 3;
            // 
            // toolStripSplitButton1
            // 
            toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripSplitButton1.Image = ((System.Drawing.Image)(manager.GetObject("toolStripSplitButton1.Image")));
            toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripSplitButton1.Name = "toolStripSplitButton1";
            toolStripSplitButton1.Size = new System.Drawing.Size(32, 20);
            toolStripSplitButton1.Text = "toolStripSplitButton1";
            toolStripSplitButton1.Click += new System.EventHandler(this.toolStripSplitButton1_Click);
            // 
            // toolStripStatusLabel2
            // 
            toolStripStatusLabel2.BackColor = System.Drawing.Color.Yellow;
            toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            toolStripStatusLabel2.Size = new System.Drawing.Size(118, 17);
            toolStripStatusLabel2.Text = "toolStripStatusLabel2";
            // 
            // radioButton3
            // 
            radioButton3.AutoSize = true;
            radioButton3.Location = new System.Drawing.Point(41, 32);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new System.Drawing.Size(99, 17);
            radioButton3.TabIndex = 0;
            radioButton3.TabStop = true;
            radioButton3.Text = "Прием данных";
            radioButton3.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(1123, 685);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(27, 4);
            button1.TabIndex = 4;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // Chk232
            // 
            Chk232.AutoSize = true;
            Chk232.Enabled = false;
            Chk232.Location = new System.Drawing.Point(16, 61);
            Chk232.Name = "Chk232";
            Chk232.Size = new System.Drawing.Size(62, 17);
            Chk232.TabIndex = 1;
            Chk232.Text = "RS-232";
            Chk232.UseVisualStyleBackColor = true;
            // 
            // ChkEth
            // 
            ChkEth.AutoSize = true;
            ChkEth.Enabled = false;
            ChkEth.Location = new System.Drawing.Point(16, 128);
            ChkEth.Name = "ChkEth";
            ChkEth.Size = new System.Drawing.Size(66, 17);
            ChkEth.TabIndex = 3;
            ChkEth.Text = "Ethernet";
            ChkEth.UseVisualStyleBackColor = true;
            // 
            // Garvevia
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(1150, 720);
            Controls.Add(tabControl1);
            Controls.Add(statusStrip1);
            Controls.Add(button1);
            ForeColor = System.Drawing.SystemColors.ControlText;
            KeyPreview = true;
            Name = "Garvevia";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            Text = "Конфигуратор сети сбора";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Garvevia_FormClosing);
            Load += new System.EventHandler(this.Garvevia_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(this.Garvevia_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            tabServer.ResumeLayout(false);
            tabServer.PerformLayout();
            groupEth.ResumeLayout(false);
            groupEth.PerformLayout();
            groupBox28.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            groupBox19.ResumeLayout(false);
            groupBox19.PerformLayout();
            groupBox14.ResumeLayout(false);
            grBoxSendToServer.ResumeLayout(false);
            grBoxSendToServer.PerformLayout();
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            groupBox10.ResumeLayout(false);
            groupBox10.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            tabList.ResumeLayout(false);
            tabList.PerformLayout();
            tabTechno.ResumeLayout(false);
            groupBox18.ResumeLayout(false);
            groupBox17.ResumeLayout(false);
            groupBox11.ResumeLayout(false);
            groupBox11.PerformLayout();
            groupBox22.ResumeLayout(false);
            groupBox22.PerformLayout();
            groupBox21.ResumeLayout(false);
            groupBox21.PerformLayout();
            groupBox20.ResumeLayout(false);
            groupBox24.ResumeLayout(false);
            groupBox23.ResumeLayout(false);
            groupBox16.ResumeLayout(false);
            groupBox16.PerformLayout();
            groupBox15.ResumeLayout(false);
            groupBox15.PerformLayout();
            groupBox12.ResumeLayout(false);
            tabMain.ResumeLayout(false);
            grbBroadcast.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox29.ResumeLayout(false);
            groupBox29.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabItf.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            groupBox13.ResumeLayout(false);
            groupBox13.PerformLayout();
            tabRadio.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            groupBox25.ResumeLayout(false);
            groupBox25.PerformLayout();
            tabTuning.ResumeLayout(false);
            GroupProtect.ResumeLayout(false);
            groupBox27.ResumeLayout(false);
            groupBox26.ResumeLayout(false);
            groupBox26.PerformLayout();
            EetIdBox.ResumeLayout(false);
            EetIdBox.PerformLayout();
            groupBox9.ResumeLayout(false);
            groupBox9.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
