/*
 * Windows Forms front end that collects a serial port, a target module and up to three firmware
 * banks, then runs an ISPUpdate on a background thread. Each Load... button parses an Intel HEX
 * file into a per-bank image and length kept in public fields. Start copies the port name and bank
 * check boxes into fields as well, and hands the form to the worker through its p field. Every
 * Set... method routes its control change through OnUiThread, and Stop only raises AbortFlag.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace RalroNor
{
    public partial class ISP_GUI : Form
    {
        public ComPort m_Port = new ComPort();
        /// <summary>
        /// 1-based number of the checked button in m_radios order: IN1..IN4 are 1–4, OUT1..OUT4 are
        /// 5–8, All IN is 9 and All OUT is 10.
        /// </summary>
        public int m_radio_index = 1;
        public byte[] m_cmd = new byte[6];
        public bool[] BankSelect = new bool[3];
        /// <summary>
        /// Set by Stop on the UI thread while the worker runs; volatile makes each read see the
        /// latest write from another thread.
        /// </summary>
        public volatile bool AbortFlag;

        /// <summary>
        /// Each bank starts as an empty image with length 0 until a HEX file is loaded for it.
        /// </summary>
        public byte[] m_pBuf_Analysis = new byte[0];
        public byte[] m_pBuf_Analysis1 = new byte[0];
        public byte[] m_pBuf_Analysis2 = new byte[0];
        public long m_Len;
        public long m_Len1;
        public long m_Len2;

        internal Thread m_Thread;
        private RadioButton[] m_radios;

        public ISP_GUI()
        {
            InitializeComponent();

            // The order here fixes m_radio_index, so inserting or moving a button renumbers every
            // button after it.
            m_radios = new RadioButton[] { m_radioIN1, m_radioIN2, m_radioIN3, m_radioIN4,
                m_radioOUT1, m_radioOUT2, m_radioOUT3, m_radioOUT4, m_radioAllIN, m_radioAllOUT };
            // Setting Checked fires Radio_CheckedChanged, so m_radios must already exist here or
            // Array.IndexOf throws.
            m_radioIN1.Checked = true;
            m_comboPort.Items.AddRange(SerialPort.GetPortNames());
        }

        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = (RadioButton)sender;
            // CheckedChanged also fires for the button losing its check; only the newly checked
            // one sets the index.
            if (radio.Checked)
            {
                m_radio_index = Array.IndexOf(m_radios, radio) + 1;
            }
        }

        private void m_btnStart_Click(object sender, EventArgs e)
        {
            // Text rather than the selected item, so a name typed into the box is used as well.
            m_Port.PortName = m_comboPort.Text;
            BankSelect[0] = m_chkBank0.Checked;
            BankSelect[1] = m_chkBank1.Checked;
            BankSelect[2] = m_chkBank2.Checked;
            AbortFlag = false;
            // Stays off until something calls SetStartBn(true).
            m_btnStart.Enabled = false;

            ISPUpdate update = new ISPUpdate();
            update.p = this;
            m_Thread = new Thread(update.Excute);
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        private void m_btnStop_Click(object sender, EventArgs e)
        {
            AbortFlag = true;
        }

        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Intel HEX (*.hex)|*.hex|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // All three Load... buttons share this handler; any sender other than the
                    // first two maps to bank 2.
                    int bank = sender == m_btnLoad0 ? 0 : sender == m_btnLoad1 ? 1 : 2;
                    LoadHexFile(bank, dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Reads an Intel HEX file into a 64 KB image of erased flash (0xFF) and makes it the
        /// firmware of the bank. The length runs to the highest address written, rounded up to
        /// whole 512-byte blocks.
        /// </summary>
        public void LoadHexFile(int bank, string fileName)
        {
            byte[] image = new byte[0x10000];
            long length = 0;

            for (int i = 0; i < image.Length; i++)
            {
                image[i] = 0xFF;
            }

            foreach (string text in File.ReadAllLines(fileName))
            {
                string line = text.Trim();
                // Lines shorter than the minimum of 11 characters (colon, count, address, type,
                // checksum) or not starting with ':' are skipped.
                if (line.Length < 11 || line[0] != ':')
                {
                    continue;
                }

                int count = Convert.ToInt32(line.Substring(1, 2), 16);
                int addr = Convert.ToInt32(line.Substring(3, 4), 16);
                int type = Convert.ToInt32(line.Substring(7, 2), 16);
                // An end-of-file record stops parsing, so any record after it is ignored.
                if (type == 0x01)
                {
                    break;
                }
                // Other record types, such as 04, are skipped without changing any address, and a
                // data record too short for its count is skipped whole.
                if (type != 0x00 || line.Length < 11 + count * 2)
                {
                    continue;
                }

                for (int k = 0; k < count; k++)
                {
                    // Addresses past 0xFFFF wrap to the start of the image instead of running off
                    // the array.
                    int at = (addr + k) & 0xFFFF;
                    // A non-hex character makes Convert throw FormatException out of this method
                    // before any bank field changes.
                    image[at] = Convert.ToByte(line.Substring(9 + k * 2, 2), 16);
                    // Tracks one past the highest byte written, so gaps and out-of-order records
                    // still reach the top address.
                    length = Math.Max(length, at + 1);
                }
            }

            // Example: data ending at 0x812F gives 0x8130, rounded up to 0x8200; a file with no
            // data records gives 0.
            length = (length + 511) / 512 * 512;

            if (bank == 0)
            {
                m_pBuf_Analysis = image;
                m_Len = length;
            }
            else if (bank == 1)
            {
                m_pBuf_Analysis1 = image;
                m_Len1 = length;
            }
            else
            {
                m_pBuf_Analysis2 = image;
                m_Len2 = length;
            }

            SetStatusInfo("Bank " + bank + ": " + Path.GetFileName(fileName) + ", 0x" + length.ToString("X4") + " bytes");
        }

        // ISPUpdate reports from its worker thread; the controls change on the UI thread.
        private void OnUiThread(MethodInvoker action)
        {
            // Invoke blocks the calling thread until the UI thread has run the action, so the
            // worker stalls while the UI thread is not pumping messages.
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        public void SetStatusInfo(string s)
        {
            OnUiThread(delegate { m_lblStatus.Text = s; });
        }

        public void SetINOUTInfo(string s)
        {
            OnUiThread(delegate { m_lblINOUT.Text = s; });
        }

        public void SetVersionInfo(string s)
        {
            OnUiThread(delegate { m_lblVersion.Text = s; });
        }

        public void SetProgressBarMaxNum(int max)
        {
            OnUiThread(delegate { m_progressBar.Maximum = max; });
        }

        public void SetBarValue(int value)
        {
            OnUiThread(delegate { m_progressBar.Value = value; });
        }

        public void SetStartBn(bool enable)
        {
            OnUiThread(delegate { m_btnStart.Enabled = enable; });
        }
    }
}
