/*
 * Integration tests that open the real ISP_GUI, point it at a Python device stub on a
 * pseudo-terminal link in a per-test temporary directory, and press its buttons. Each test writes
 * HEX files, loads them through LoadHexFile, chooses a module and banks, then clicks Start and
 * pumps the message loop until the worker thread ends. Results are read back from files named
 * module.bankN.bin in that directory and compared byte by byte with a known data pattern.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RalroNor.Tests
{
    /// <summary>
    /// Drives the real form against stubs/device.py on a pseudo-terminal, the way a user does.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance keeps each test's files and link apart.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "isp-" + Guid.NewGuid().ToString("N"));
        private readonly ISP_GUI m_Form = new ISP_GUI();
        private Process m_Device;

        public UpdateTests()
        {
            Directory.CreateDirectory(m_Dir);
            m_Form.Show();
        }

        public void Dispose()
        {
            m_Form.Close();
            if (m_Device != null)
            {
                // Ends the stub so it does not outlive the test.
                m_Device.Kill();
            }
            Directory.Delete(m_Dir, true);
        }

        private void StartDevice(string modules)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder; if the stub is never found,
            // GetDirectoryName finally returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "stubs/device.py")))
            {
                root = Path.GetDirectoryName(root);
            }
            string link = Path.Combine(m_Dir, "link");
            m_Device = Process.Start(new ProcessStartInfo("python3",
                Path.Combine(root, "stubs/device.py") + " " + link + " " + m_Dir + " " + modules) { UseShellExecute = false });
            // Polls for the link for up to 100 × 50 ms = 5 s; if it never appears, the test goes
            // on and fails at the port.
            for (int i = 0; i < 100 && !File.Exists(link); i++)
            {
                Thread.Sleep(50);
            }
            m_Form.m_comboPort.Text = link;
        }

        private static byte Data(int addr, int bank)
        {
            // Depends on address and bank, e.g. address 0x10 in bank 1 gives 16*7+50+3 = 165
            // (0xA5), so bytes in the wrong place or bank show up.
            return (byte)(addr * 7 + bank * 50 + 3);
        }

        // Writes an Intel HEX file of the bank's data from 'from' up to 'to', and loads it as the
        // Load... button does.
        private void Load(int bank, int from, int to)
        {
            // The garbage line and the type 04 record take the loader's skip paths.
            StringBuilder hex = new StringBuilder("garbage line\n:020000040000FA\n");
            for (int a = from; a < to; a += 16)
            {
                int n = Math.Min(16, to - a);
                hex.AppendFormat(":{0:X2}{1:X4}00", n, a);
                for (int k = 0; k < n; k++)
                {
                    hex.Append(Data(a + k, bank).ToString("X2"));
                }
                // The trailing 00 fills the checksum field, which LoadHexFile does not read.
                hex.Append("00\n");
            }
            // The data record after the end-of-file record would put 0xAA at 0xFFF0 if the loader
            // did not stop at the end record.
            hex.Append(":00000001FF\n:01FFF000AA00\n");
            string file = Path.Combine(m_Dir, "bank" + bank + ".hex");
            File.WriteAllText(file, hex.ToString());
            m_Form.LoadHexFile(bank, file);
        }

        private void PressStart(Func<bool> whilePumping = null)
        {
            m_Form.m_btnStart.PerformClick();
            // Up to 6000 × 10 ms, about a minute; DoEvents lets the worker's blocking Invoke calls
            // run on this thread, which owns the form.
            for (int i = 0; i < 6000 && m_Form.m_Thread.IsAlive; i++)
            {
                Application.DoEvents();
                if (whilePumping != null && whilePumping())
                {
                    // Stop is clicked once, the first time the condition holds.
                    m_Form.m_btnStop.PerformClick();
                    whilePumping = null;
                }
                Thread.Sleep(10);
            }
            Application.DoEvents();
            // Start must be enabled again after every run, whether it succeeded or failed.
            Assert.True(m_Form.m_btnStart.Enabled);
        }

        private byte[] Image(string module, int bank)
        {
            return File.ReadAllBytes(Path.Combine(m_Dir, module + ".bank" + bank + ".bin"));
        }

        // Checks that the image holds the bank's data from 'from' up to 'to', but for the gap, and
        // 0xFF elsewhere.
        private void AssertImage(byte[] image, int bank, int from, int to, int gapFrom = 0, int gapTo = 0)
        {
            for (int a = 0; a < image.Length; a++)
            {
                // Data is expected inside [from, to) but outside [gapFrom, gapTo); the defaults of
                // 0 leave the gap empty.
                bool data = a >= from && a < to && (a < gapFrom || a >= gapTo);
                Assert.True(image[a] == (data ? Data(a, bank) : 0xFF), "address " + a.ToString("X4"));
            }
        }

        [Fact]
        public void PortThatCannotOpenFails()
        {
            // A path inside the fresh, empty temp directory, so opening it fails.
            m_Form.m_comboPort.Text = Path.Combine(m_Dir, "none");
            PressStart();
            Assert.Equal("Fail to open COM port!", m_Form.m_lblStatus.Text);
        }

        [Fact]
        public void OneModuleGetsBanks0And1()
        {
            StartDevice("");
            Load(0, 0x6F00, 0x8130);
            Load(1, 0x7F00, 0x8130);
            // 0x812F is the top address, so the length 0x8130 rounds up to 0x8200.
            Assert.Equal("Bank 1: bank1.hex, 0x8200 bytes", m_Form.m_lblStatus.Text);
            m_Form.m_radioIN3.Checked = true;
            m_Form.m_chkBank0.Checked = true;
            m_Form.m_chkBank1.Checked = true;
            PressStart();

            Assert.Equal("Finish!", m_Form.m_lblStatus.Text);
            Assert.Equal("IN3", m_Form.m_lblINOUT.Text);
            Assert.StartsWith("IN3", m_Form.m_lblVersion.Text);
            // Bank 0 is expected without 0x7000–0x7FFF and bank 1 only from 0x8000, though data
            // was loaded from 0x6F00 and 0x7F00.
            AssertImage(Image("IN3", 0), 0, 0x6F00, 0x8130, 0x7000, 0x8000);
            AssertImage(Image("IN3", 1), 1, 0x8000, 0x8130);
        }

        [Fact]
        public void AllOutWritesBank2IntoEachModuleInTurn()
        {
            StartDevice("");
            Load(2, 0x8000, 0x8010);
            m_Form.m_radioAllOUT.Checked = true;
            m_Form.m_chkBank2.Checked = true;
            PressStart();

            Assert.Equal("Finish!", m_Form.m_lblStatus.Text);
            DateTime previous = DateTime.MinValue;
            foreach (string module in new string[] { "OUT1", "OUT2", "OUT3", "OUT4" })
            {
                AssertImage(Image(module, 2), 2, 0x8000, 0x8010);
                // Strictly increasing write times show that OUT1 to OUT4 were written one after
                // another, in that order.
                DateTime written = File.GetLastWriteTimeUtc(Path.Combine(m_Dir, module + ".bank2.bin"));
                Assert.True(written > previous, module);
                previous = written;
            }
        }

        [Fact]
        public void StopEndsTheUpdate()
        {
            StartDevice("");
            Load(0, 0x0000, 0x10000);
            m_Form.m_chkBank0.Checked = true;
            // Stop is pressed once the status reports this programming stage.
            PressStart(() => m_Form.m_lblStatus.Text.StartsWith("Bank 0 programming 1"));

            Assert.Equal("Stop update processing", m_Form.m_lblStatus.Text);
            // Data(0xFFFF, 0) would be 0xFC, so 0xFF here shows the last address was never
            // written.
            Assert.Equal(0xFF, Image("IN1", 0)[0xFFFF]);
        }

        [Fact]
        public void ModuleNotServedFailsToConnect()
        {
            // The stub serves only IN1, while the form targets OUT2.
            StartDevice("IN1");
            Load(0, 0x0000, 0x0200);
            m_Form.m_radioOUT2.Checked = true;
            m_Form.m_chkBank0.Checked = true;
            PressStart();

            Assert.Equal("Boot connect failed!", m_Form.m_lblStatus.Text);
        }
    }
}
