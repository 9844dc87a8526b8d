namespace SollaNor
{
    partial class AddDeviceDlg
    {
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.txbNum = new System.Windows.Forms.TextBox();
            this.txbVers = new System.Windows.Forms.TextBox();
            this.txbMan = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 20);
            this.label1.Name = "label1";
            this.label1.Text = "Тип:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 53);
            this.label2.Name = "label2";
            this.label2.Text = "Номер:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 86);
            this.label3.Name = "label3";
            this.label3.Text = "Версия:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 119);
            this.label4.Name = "label4";
            this.label4.Text = "Производитель:";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.Items.AddRange(new object[] {
            "EM - Электричество",
            "GM - Газ",
            "HM - Тепло",
            "WWM - Горячая вода",
            "WM - Вода",
            "CWM - Холодная вода",
            "PM - Счетчик импульсов"});
            this.cmbType.Location = new System.Drawing.Point(120, 17);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(160, 21);
            // 
            // txbNum
            // 
            this.txbNum.Location = new System.Drawing.Point(120, 50);
            this.txbNum.MaxLength = 8;
            this.txbNum.Name = "txbNum";
            this.txbNum.Size = new System.Drawing.Size(160, 20);
            // 
            // txbVers
            // 
            this.txbVers.Location = new System.Drawing.Point(120, 83);
            this.txbVers.Name = "txbVers";
            this.txbVers.Size = new System.Drawing.Size(160, 20);
            // 
            // txbMan
            // 
            this.txbMan.Location = new System.Drawing.Point(120, 116);
            this.txbMan.MaxLength = 3;
            this.txbMan.Name = "txbMan";
            this.txbMan.Size = new System.Drawing.Size(160, 20);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(60, 155);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(160, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.Text = "Отмена";
            // 
            // AddDeviceDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 195);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.txbNum);
            this.Controls.Add(this.txbVers);
            this.Controls.Add(this.txbMan);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddDeviceDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Добавить прибор";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox cmbType;
        public System.Windows.Forms.TextBox txbNum;
        public System.Windows.Forms.TextBox txbVers;
        public System.Windows.Forms.TextBox txbMan;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
