using System;
using System.IO.Ports;

namespace RalroNor
{
    /// <summary>
    /// The serial line that ISPUpdate talks over. A read waits at most m_ReadTimeout for the
    /// bytes asked for; the caller checks what came.
    /// </summary>
    public class ComPort
    {
        // A 512-byte block at 57600 baud takes about 90 ms to send, so its answer comes well
        // within this; the 60 restart polls of 300 ms each then last about 30 s at most.
        private const int m_ReadTimeout = 200;

        private SerialPort m_SerialPort;

        public string PortName;

        public bool IsOpen()
        {
            return m_SerialPort != null && m_SerialPort.IsOpen;
        }

        public bool OpenPort(int baudRate)
        {
            try
            {
                m_SerialPort = new SerialPort(PortName, baudRate);
                m_SerialPort.ReadTimeout = m_ReadTimeout;
                m_SerialPort.Open();
                return true;
            }
            catch (Exception)
            {
                m_SerialPort = null;
                return false;
            }
        }

        public void ClosePort()
        {
            if (IsOpen())
            {
                m_SerialPort.Close();
            }
        }

        public void SendData(byte[] buf, int offset, int count)
        {
            m_SerialPort.Write(buf, offset, count);
        }

        public void ReadData(byte[] buf, int offset, int count)
        {
            try
            {
                while (count > 0)
                {
                    int n = m_SerialPort.Read(buf, offset, count);
                    offset += n;
                    count -= n;
                }
            }
            catch (TimeoutException)
            {
            }
        }

        public void ClearReadBuf()
        {
            m_SerialPort.DiscardInBuffer();
        }
    }
}
