namespace SollaNor
{
    partial class ProgDlg
    {
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBoxSize = new System.Windows.Forms.TextBox();
            this.txtBoxSend = new System.Windows.Forms.TextBox();
            this.btnBreak = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(25, 103);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(213, 20);
            this.progressBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Размер:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Передано:";
            // 
            // txtBoxSize
            // 
            this.txtBoxSize.Enabled = false;
            this.txtBoxSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.txtBoxSize.Location = new System.Drawing.Point(98, 18);
            this.txtBoxSize.Name = "txtBoxSize";
            this.txtBoxSize.Size = new System.Drawing.Size(93, 20);
            this.txtBoxSize.TabIndex = 3;
            this.txtBoxSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBoxSend
            // 
            this.txtBoxSend.Enabled = false;
            this.txtBoxSend.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.txtBoxSend.Location = new System.Drawing.Point(98, 55);
            this.txtBoxSend.Name = "txtBoxSend";
            this.txtBoxSend.Size = new System.Drawing.Size(93, 20);
            this.txtBoxSend.TabIndex = 4;
            this.txtBoxSend.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnBreak
            // 
            this.btnBreak.Location = new System.Drawing.Point(88, 144);
            this.btnBreak.Name = "btnBreak";
            this.btnBreak.Size = new System.Drawing.Size(94, 25);
            this.btnBreak.TabIndex = 5;
            this.btnBreak.Text = "Прервать";
            this.btnBreak.UseVisualStyleBackColor = true;
            this.btnBreak.Click += new System.EventHandler(this.btnBreak_Click);
            // 
            // ProgDlg
            // 
            this.ClientSize = new System.Drawing.Size(264, 193);
            this.Controls.Add(this.btnBreak);
            this.Controls.Add(this.txtBoxSend);
            this.Controls.Add(this.txtBoxSize);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Name = "ProgDlg";
            this.Load += new System.EventHandler(this.ProgDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox txtBoxSize;
        public System.Windows.Forms.TextBox txtBoxSend;
        private System.Windows.Forms.Button btnBreak;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
