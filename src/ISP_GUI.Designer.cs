namespace RalroNor
{
    partial class ISP_GUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_lblPort = new System.Windows.Forms.Label();
            this.m_comboPort = new System.Windows.Forms.ComboBox();
            this.m_radioIN1 = new System.Windows.Forms.RadioButton();
            this.m_radioIN2 = new System.Windows.Forms.RadioButton();
            this.m_radioIN3 = new System.Windows.Forms.RadioButton();
            this.m_radioIN4 = new System.Windows.Forms.RadioButton();
            this.m_radioOUT1 = new System.Windows.Forms.RadioButton();
            this.m_radioOUT2 = new System.Windows.Forms.RadioButton();
            this.m_radioOUT3 = new System.Windows.Forms.RadioButton();
            this.m_radioOUT4 = new System.Windows.Forms.RadioButton();
            this.m_radioAllIN = new System.Windows.Forms.RadioButton();
            this.m_radioAllOUT = new System.Windows.Forms.RadioButton();
            this.m_chkBank0 = new System.Windows.Forms.CheckBox();
            this.m_btnLoad0 = new System.Windows.Forms.Button();
            this.m_chkBank1 = new System.Windows.Forms.CheckBox();
            this.m_btnLoad1 = new System.Windows.Forms.Button();
            this.m_chkBank2 = new System.Windows.Forms.CheckBox();
            this.m_btnLoad2 = new System.Windows.Forms.Button();
            this.m_btnStart = new System.Windows.Forms.Button();
            this.m_btnStop = new System.Windows.Forms.Button();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_lblINOUT = new System.Windows.Forms.Label();
            this.m_lblVersion = new System.Windows.Forms.Label();
            this.m_lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblPort
            // 
            this.m_lblPort.AutoSize = true;
            this.m_lblPort.Location = new System.Drawing.Point(12, 15);
            this.m_lblPort.Name = "m_lblPort";
            this.m_lblPort.Text = "Port";
            // 
            // m_comboPort
            // 
            this.m_comboPort.Location = new System.Drawing.Point(60, 12);
            this.m_comboPort.Name = "m_comboPort";
            this.m_comboPort.Size = new System.Drawing.Size(220, 21);
            // 
            // m_radioIN1
            // 
            this.m_radioIN1.Location = new System.Drawing.Point(12, 45);
            this.m_radioIN1.Name = "m_radioIN1";
            this.m_radioIN1.Size = new System.Drawing.Size(72, 20);
            this.m_radioIN1.Text = "IN1";
            this.m_radioIN1.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioIN2
            // 
            this.m_radioIN2.Location = new System.Drawing.Point(87, 45);
            this.m_radioIN2.Name = "m_radioIN2";
            this.m_radioIN2.Size = new System.Drawing.Size(72, 20);
            this.m_radioIN2.Text = "IN2";
            this.m_radioIN2.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioIN3
            // 
            this.m_radioIN3.Location = new System.Drawing.Point(162, 45);
            this.m_radioIN3.Name = "m_radioIN3";
            this.m_radioIN3.Size = new System.Drawing.Size(72, 20);
            this.m_radioIN3.Text = "IN3";
            this.m_radioIN3.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioIN4
            // 
            this.m_radioIN4.Location = new System.Drawing.Point(237, 45);
            this.m_radioIN4.Name = "m_radioIN4";
            this.m_radioIN4.Size = new System.Drawing.Size(72, 20);
            this.m_radioIN4.Text = "IN4";
            this.m_radioIN4.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioOUT1
            // 
            this.m_radioOUT1.Location = new System.Drawing.Point(12, 70);
            this.m_radioOUT1.Name = "m_radioOUT1";
            this.m_radioOUT1.Size = new System.Drawing.Size(72, 20);
            this.m_radioOUT1.Text = "OUT1";
            this.m_radioOUT1.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioOUT2
            // 
            this.m_radioOUT2.Location = new System.Drawing.Point(87, 70);
            this.m_radioOUT2.Name = "m_radioOUT2";
            this.m_radioOUT2.Size = new System.Drawing.Size(72, 20);
            this.m_radioOUT2.Text = "OUT2";
            this.m_radioOUT2.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioOUT3
            // 
            this.m_radioOUT3.Location = new System.Drawing.Point(162, 70);
            this.m_radioOUT3.Name = "m_radioOUT3";
            this.m_radioOUT3.Size = new System.Drawing.Size(72, 20);
            this.m_radioOUT3.Text = "OUT3";
            this.m_radioOUT3.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioOUT4
            // 
            this.m_radioOUT4.Location = new System.Drawing.Point(237, 70);
            this.m_radioOUT4.Name = "m_radioOUT4";
            this.m_radioOUT4.Size = new System.Drawing.Size(72, 20);
            this.m_radioOUT4.Text = "OUT4";
            this.m_radioOUT4.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioAllIN
            // 
            this.m_radioAllIN.Location = new System.Drawing.Point(312, 45);
            this.m_radioAllIN.Name = "m_radioAllIN";
            this.m_radioAllIN.Size = new System.Drawing.Size(72, 20);
            this.m_radioAllIN.Text = "All IN";
            this.m_radioAllIN.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_radioAllOUT
            // 
            this.m_radioAllOUT.Location = new System.Drawing.Point(312, 70);
            this.m_radioAllOUT.Name = "m_radioAllOUT";
            this.m_radioAllOUT.Size = new System.Drawing.Size(72, 20);
            this.m_radioAllOUT.Text = "All OUT";
            this.m_radioAllOUT.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // m_chkBank0
            // 
            this.m_chkBank0.AutoSize = true;
            this.m_chkBank0.Location = new System.Drawing.Point(12, 105);
            this.m_chkBank0.Name = "m_chkBank0";
            this.m_chkBank0.Text = "Bank 0";
            // 
            // m_btnLoad0
            // 
            this.m_btnLoad0.Location = new System.Drawing.Point(90, 101);
            this.m_btnLoad0.Name = "m_btnLoad0";
            this.m_btnLoad0.Size = new System.Drawing.Size(75, 23);
            this.m_btnLoad0.Text = "Load...";
            this.m_btnLoad0.Click += new System.EventHandler(this.m_btnLoad_Click);
            // 
            // m_chkBank1
            // 
            this.m_chkBank1.AutoSize = true;
            this.m_chkBank1.Location = new System.Drawing.Point(12, 135);
            this.m_chkBank1.Name = "m_chkBank1";
            this.m_chkBank1.Text = "Bank 1";
            // 
            // m_btnLoad1
            // 
            this.m_btnLoad1.Location = new System.Drawing.Point(90, 131);
            this.m_btnLoad1.Name = "m_btnLoad1";
            this.m_btnLoad1.Size = new System.Drawing.Size(75, 23);
            this.m_btnLoad1.Text = "Load...";
            this.m_btnLoad1.Click += new System.EventHandler(this.m_btnLoad_Click);
            // 
            // m_chkBank2
            // 
            this.m_chkBank2.AutoSize = true;
            this.m_chkBank2.Location = new System.Drawing.Point(12, 165);
            this.m_chkBank2.Name = "m_chkBank2";
            this.m_chkBank2.Text = "Bank 2";
            // 
            // m_btnLoad2
            // 
            this.m_btnLoad2.Location = new System.Drawing.Point(90, 161);
            this.m_btnLoad2.Name = "m_btnLoad2";
            this.m_btnLoad2.Size = new System.Drawing.Size(75, 23);
            this.m_btnLoad2.Text = "Load...";
            this.m_btnLoad2.Click += new System.EventHandler(this.m_btnLoad_Click);
            // 
            // m_btnStart
            // 
            this.m_btnStart.Location = new System.Drawing.Point(12, 200);
            this.m_btnStart.Name = "m_btnStart";
            this.m_btnStart.Size = new System.Drawing.Size(75, 23);
            this.m_btnStart.Text = "Start";
            this.m_btnStart.Click += new System.EventHandler(this.m_btnStart_Click);
            // 
            // m_btnStop
            // 
            this.m_btnStop.Location = new System.Drawing.Point(100, 200);
            this.m_btnStop.Name = "m_btnStop";
            this.m_btnStop.Size = new System.Drawing.Size(75, 23);
            this.m_btnStop.Text = "Stop";
            this.m_btnStop.Click += new System.EventHandler(this.m_btnStop_Click);
            // 
            // m_progressBar
            // 
            this.m_progressBar.Location = new System.Drawing.Point(12, 235);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(366, 20);
            // 
            // m_lblINOUT
            // 
            this.m_lblINOUT.AutoSize = true;
            this.m_lblINOUT.Location = new System.Drawing.Point(12, 265);
            this.m_lblINOUT.Name = "m_lblINOUT";
            this.m_lblINOUT.Text = "";
            // 
            // m_lblVersion
            // 
            this.m_lblVersion.AutoSize = true;
            this.m_lblVersion.Location = new System.Drawing.Point(100, 265);
            this.m_lblVersion.Name = "m_lblVersion";
            this.m_lblVersion.Text = "";
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.AutoSize = true;
            this.m_lblStatus.Location = new System.Drawing.Point(12, 290);
            this.m_lblStatus.Name = "m_lblStatus";
            this.m_lblStatus.Text = "";
            // 
            // ISP_GUI
            // 
            this.ClientSize = new System.Drawing.Size(390, 320);
            this.Controls.Add(this.m_lblPort);
            this.Controls.Add(this.m_comboPort);
            this.Controls.Add(this.m_radioIN1);
            this.Controls.Add(this.m_radioIN2);
            this.Controls.Add(this.m_radioIN3);
            this.Controls.Add(this.m_radioIN4);
            this.Controls.Add(this.m_radioOUT1);
            this.Controls.Add(this.m_radioOUT2);
            this.Controls.Add(this.m_radioOUT3);
            this.Controls.Add(this.m_radioOUT4);
            this.Controls.Add(this.m_radioAllIN);
            this.Controls.Add(this.m_radioAllOUT);
            this.Controls.Add(this.m_chkBank0);
            this.Controls.Add(this.m_btnLoad0);
            this.Controls.Add(this.m_chkBank1);
            this.Controls.Add(this.m_btnLoad1);
            this.Controls.Add(this.m_chkBank2);
            this.Controls.Add(this.m_btnLoad2);
            this.Controls.Add(this.m_btnStart);
            this.Controls.Add(this.m_btnStop);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_lblINOUT);
            this.Controls.Add(this.m_lblVersion);
            this.Controls.Add(this.m_lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ISP_GUI";
            this.Text = "ISP Update";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal System.Windows.Forms.Label m_lblPort;
        internal System.Windows.Forms.ComboBox m_comboPort;
        internal System.Windows.Forms.RadioButton m_radioIN1;
        internal System.Windows.Forms.RadioButton m_radioIN2;
        internal System.Windows.Forms.RadioButton m_radioIN3;
        internal System.Windows.Forms.RadioButton m_radioIN4;
        internal System.Windows.Forms.RadioButton m_radioOUT1;
        internal System.Windows.Forms.RadioButton m_radioOUT2;
        internal System.Windows.Forms.RadioButton m_radioOUT3;
        internal System.Windows.Forms.RadioButton m_radioOUT4;
        internal System.Windows.Forms.RadioButton m_radioAllIN;
        internal System.Windows.Forms.RadioButton m_radioAllOUT;
        internal System.Windows.Forms.CheckBox m_chkBank0;
        internal System.Windows.Forms.Button m_btnLoad0;
        internal System.Windows.Forms.CheckBox m_chkBank1;
        internal System.Windows.Forms.Button m_btnLoad1;
        internal System.Windows.Forms.CheckBox m_chkBank2;
        internal System.Windows.Forms.Button m_btnLoad2;
        internal System.Windows.Forms.Button m_btnStart;
        internal System.Windows.Forms.Button m_btnStop;
        internal System.Windows.Forms.ProgressBar m_progressBar;
        internal System.Windows.Forms.Label m_lblINOUT;
        internal System.Windows.Forms.Label m_lblVersion;
        internal System.Windows.Forms.Label m_lblStatus;
    }
}
