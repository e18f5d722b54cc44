/*
 * Drives a serial firmware update for up to three banks, using the shared state on the ISP_GUI
 * object p: its port, command buffer, data buffers and lengths, bank flags and abort flag. Excute
 * sends a six-byte selector at 9600 baud, then reopens the port at 57600. For each selected bank
 * it runs BootConnect, then for each 512-byte block calls FlashAddr_Setting followed by the
 * matching BankN_Write. Each helper sends a command byte and requires the device to echo it before
 * going on; any mismatch ends the run with a status message and the port closed. After the banks
 * it waits at 9600 for a completion byte, and it repeats the whole sequence four times when the
 * radio choice is 9 or 10.
 */
namespace RalroNor
{
    public class ISPUpdate
    {
        /// <summary>
        /// Must be assigned before Excute runs. Every method reads and writes the port, the shared
        /// m_cmd buffer, the bank flags and the three data buffers through it, and reports progress
        /// back through its Set methods.
        /// </summary>
        public ISP_GUI p;

        /// <summary>
        /// Runs the whole update and reports the outcome only through p's status text and start
        /// button; it returns nothing. Each failure path re-enables the start button before
        /// returning, so the user can start again.
        /// </summary>
        public void Excute()
        {
            byte Bank_index = 0;
            int Number = 0;

            // Up to four passes. For radio choices below 9, the break at the end of the first pass
            // stops after one pass. For 9 and 10, the pass number j picks which of the four inputs
            // or outputs is targeted, so all four are updated in turn.
            for (byte j = 0; j < 4; j++)
            {
                // The port is closed first so it can be reopened at 9600 baud, the rate the
                // selector is sent at, whatever state an earlier pass or run left it in.
                if (p.m_Port.IsOpen())
                {
                    p.m_Port.ClosePort();
                }

                if (!p.m_Port.OpenPort(9600))
                {
                    p.SetStartBn(true);
                    p.SetStatusInfo("Fail to open COM port!");
                    p.m_Port.ClosePort();
                    return;
                }

                // Choices 1 to 8 each build a fixed six-byte selector in p.m_cmd and show the
                // target name. They differ only in the third byte (0x49 goes with the IN labels,
                // 0x4f with OUT) and the fifth. For any value outside 1 to 10, m_cmd is sent as it
                // already stands.
                if (p.m_radio_index == 1)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x49;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x31;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("IN1");
                }
                else if (p.m_radio_index == 2)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x49;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x32;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("IN2");
                }
                else if (p.m_radio_index == 3)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x49;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x33;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("IN3");
                }
                else if (p.m_radio_index == 4)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x49;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x34;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("IN4");
                }
                else if (p.m_radio_index == 5)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x4f;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x31;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("OUT1");
                }
                else if (p.m_radio_index == 6)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x4f;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x32;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("OUT2");
                }
                else if (p.m_radio_index == 7)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x4f;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x33;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("OUT3");
                }
                else if (p.m_radio_index == 8)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x4f;
                    p.m_cmd[3] = 0x4c;
                    p.m_cmd[4] = 0x34;
                    p.m_cmd[5] = 0x0d;
                    p.SetINOUTInfo("OUT4");
                }
                else if (p.m_radio_index == 9)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x49;
                    p.m_cmd[3] = 0x4c;
                    // The fifth byte follows the pass number: j = 0 gives 0x31, as in choice 1,
                    // and j = 3 gives 0x34, as in choice 4.
                    p.m_cmd[4] = (byte)(0x31 + j);
                    p.m_cmd[5] = 0x0d;

                    if (j == 0)
                    {
                        p.SetINOUTInfo("IN1");
                    }
                    else if(j == 1)
                    {
                        p.SetINOUTInfo("IN2");
                    }
                    else if (j == 2)
                    {
                        p.SetINOUTInfo("IN3");
                    }
                    else if (j == 3)
                    {
                        p.SetINOUTInfo("IN4");
                    } 
                }
                else if (p.m_radio_index == 10)
                {
                    p.m_cmd[0] = 0x46;
                    p.m_cmd[1] = 0x57;
                    p.m_cmd[2] = 0x4f;
                    p.m_cmd[3] = 0x4c;
                    // Same as choice 9 with the third byte 0x4f, so pass j targets the outputs in
                    // order; j = 2 gives 0x33 and the label OUT3.
                    p.m_cmd[4] = (byte)(0x31 + j);
                    p.m_cmd[5] = 0x0d;

                    if (j == 0)
                    {
                        p.SetINOUTInfo("OUT1");
                    }
                    else if(j == 1)
                    {
                        p.SetINOUTInfo("OUT2");
                    }
                    else if (j == 2)
                    {
                        p.SetINOUTInfo("OUT3");
                    }
                    else if (j == 3)
                    {
                        p.SetINOUTInfo("OUT4");
                    }
                }

                // The 100 ms pause gives the device time to answer before the five-byte reply is
                // read back into m_cmd, overwriting the selector. The port is then closed so it
                // can be reopened at 57600 baud for the block transfer.
                p.m_Port.SendData(p.m_cmd, 0, 6);
                System.Threading.Thread.Sleep(100);
                p.m_Port.ReadData(p.m_cmd, 0, 5);
                p.m_Port.ClosePort();

                p.m_Port.OpenPort(57600);

                // Banks are handled in the order 0, 1, 2, each only if its flag is set. Several
                // banks can run in one pass over the same open port.
                if (p.BankSelect[0])
                {
                    //合计找到的数据数 除以512
                    Number = (int)(p.m_Len / 512);

                    // Integer division drops a partial block: an m_Len of 1000 gives 1 block of
                    // 512, and the last 488 bytes are not written. The bar maximum is set to that
                    // block count.
                    p.SetProgressBarMaxNum(Number);
                    p.SetBarValue(0);
                    p.SetStatusInfo("Bank 0 programming...");

                    Bank_index = 0;

                    // Only the first selected bank performs the full handshake inside BootConnect;
                    // later banks in the same pass just send the bank-select command.
                    if (!BootConnect(Bank_index))
                    {
                        p.SetStartBn(true);
                        p.SetStatusInfo("Boot connect failed!");
                        p.m_Port.ClosePort();
                        return;
                    }

                    for (int i = 0; i < Number; i++)
                    {
                        // Checked once before each block, so a stop request takes effect between
                        // blocks, never in the middle of one.
                        if (p.AbortFlag)
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Stop update processing");
                            p.m_Port.ClosePort();
                            return;
                        }

                        // Block i goes to the address whose middle byte is i * 2, and its data
                        // comes from offset i * 512 in the buffer. For example, block 3 is
                        // addressed as 0x84, 6, 0x00 and read from offset 1536.
                        byte TempFlashAddr = (byte)(i * 2);

                        // Middle bytes 112 to 126 are skipped, which covers blocks 56 through 63.
                        // Those blocks are neither addressed nor written, and their progress
                        // update is skipped too.
                        if (TempFlashAddr >= 112 && TempFlashAddr < 128)
                        {
                            continue;
                        }

                        if (!FlashAddr_Setting(0x84, TempFlashAddr, 0x00))
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Set addr failed!");
                            p.m_Port.ClosePort();
                            return;
                        }

                        //ISP更新指令
                        if (!Bank0_Write(i))
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Write flash failed!");
                            p.m_Port.ClosePort();
                            return;
                        }

                        // Integer percent of blocks done so far; i = 64 with Number = 128 shows
                        // 50%. The final 100% is set after the loop, since i never reaches Number.
                        p.SetStatusInfo("Bank 0 programming " + (i * 100 / Number) + "%...");
                        p.SetBarValue(i);
                    }

                    p.SetStatusInfo("Bank 0 programming 100%...");
                    p.SetBarValue(Number);
                }

                if (p.BankSelect[1])
                {
                    //合计找到的数据数 除以512
                    Number = (int)(p.m_Len1 / 512);

                    p.SetProgressBarMaxNum(Number);
                    p.SetBarValue(0);
                    p.SetStatusInfo("Bank 1 programming...");

                    Bank_index = 1;

                    if (!BootConnect(Bank_index))
                    {
                        p.SetStartBn(true);
                        p.SetStatusInfo("Boot connect failed!");
                        p.m_Port.ClosePort();
                        return;
                    }

                    // Starts at block 64, so blocks 0 to 63 of this bank's buffer are not sent,
                    // and the progress bar starts at 64 rather than 0.
                    for (int i = 64; i < Number; i++)
                    {
                        if (p.AbortFlag)
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Stop update processing");
                            p.m_Port.ClosePort();
                            return;
                        }

                        byte TempFlashAddr = (byte)(i * 2);

                        if (!FlashAddr_Setting(0x84, TempFlashAddr, 0x00))
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Set addr failed!");
                            p.m_Port.ClosePort();
                            return;
                        }
      
                        //ISP更新指令
                        if (!Bank1_Write(i))
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Write flash failed!");
                            p.m_Port.ClosePort();
                            return;
                        }

                        p.SetStatusInfo("Bank 1 programming " + (i * 100 / Number) + "%...");
                        p.SetBarValue(i);
                    }

                    p.SetStatusInfo("Bank 1 programming 100%...");
                    p.SetBarValue(Number);
                }

                if (p.BankSelect[2])
                {
                    //合计找到的数据数 除以512
                    Number = (int)(p.m_Len2 / 512);

                    p.SetProgressBarMaxNum(Number);
                    p.SetBarValue(0);
                    p.SetStatusInfo("Bank 2 programming...");

                    Bank_index = 2;

                    if (!BootConnect(Bank_index))
                    {
                        p.SetStartBn(true);
                        p.SetStatusInfo("Boot connect failed!");
                        p.m_Port.ClosePort();
                        return;
                    }

                    // Same as bank 1: blocks start at 64, data comes from m_pBuf_Analysis2 with
                    // m_Len2, and no block range is skipped.
                    for (int i = 64; i < Number; i++)
                    {
                        if (p.AbortFlag)
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Stop update processing");
                            p.m_Port.ClosePort();
                            return;
                        }

                        byte TempFlashAddr = (byte)(i * 2);

                        if (!FlashAddr_Setting(0x84, TempFlashAddr, 0x00))
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Set addr failed!");
                            p.m_Port.ClosePort();
                            return;
                        }
      
                        //ISP更新指令
                        if (!Bank2_Write(i))
                        {
                            p.SetStartBn(true);
                            p.SetStatusInfo("Write flash failed!");
                            p.m_Port.ClosePort();
                            return;
                        }

                        p.SetStatusInfo("Bank 2 programming " + (i * 100 / Number) + "%...");
                        p.SetBarValue(i);
                    }

                    p.SetStatusInfo("Bank 2 programming 100%...");
                    p.SetBarValue(Number);
                }

                // The start button and the Finish message are set before the final wait, so the
                // user sees completion while the device is still being polled.
                p.SetStartBn(true);
                p.SetStatusInfo("Finish!");
                p.m_Port.ClosePort();

                p.SetStatusInfo("Please wait a second...");

                p.m_Port.ClosePort();

                // Back at 9600 baud to listen for the device's completion byte.
                p.m_Port.OpenPort(9600);

                // Polls up to 60 times, pausing 300 ms before each read. It stops early when 0x4f
                // arrives. If no reply comes, the loop simply runs out and carries on without an
                // error.
                for (int k = 0; k < 60; k++)
                {
                    System.Threading.Thread.Sleep(300);
                    p.m_Port.ReadData(p.m_cmd, 0, 1);
                    if (p.m_cmd[0] == 0x4f)
                    {
                        break;
                    }

                    // Clearing the byte means a value from an earlier read cannot match 0x4f again
                    // if the next read leaves the buffer unchanged.
                    p.m_cmd[0] = 0x00;
                }

                p.m_Port.ClosePort();
                
                // Choices 1 to 8 target a single port, so one pass is enough; choices 9 and 10
                // continue with the next j.
                if (p.m_radio_index < 9)
                {
                    break;
                }
            }

            // Also reached after the fourth pass for choices 9 and 10, repeating the per-pass
            // finish.
            p.SetStartBn(true);
            p.SetStatusInfo("Finish!");

        }

        //开始ISP
        private bool BootConnect(byte Bank_Index)
        {
            // Returns true when the device echoes the bank-select command for Bank_Index.
            // m_data_buf holds the replies, with room for the 12-byte version text. m_cmd is a
            // local command buffer, separate from p.m_cmd.
            byte[] m_data_buf = new byte[20];
            byte[] m_cmd = new byte[5];
            byte Bank_Addr = 0;

            // Bank_Addr is the lowest selected bank, which is the first one Excute programs. With
            // no flag set, it falls back to 2.
            if (p.BankSelect[0])
            {
                Bank_Addr = 0;
            }
            else if (p.BankSelect[1])
            {
                Bank_Addr = 1;
            }
            else
            {
                Bank_Addr = 2;
            }

            //地址相同才发指令, 不用处理Reset问题
            if (Bank_Index == Bank_Addr)
            {
                m_cmd[0] = 0x81;
                //ISP连接
                int i;
                // Up to 20 tries. The read buffer is cleared before each send, so only a reply to
                // that attempt is compared. If the last reply is still not 0x81, the connect
                // fails.
                for (i = 0; i < 20; i++)
                {
                    p.m_Port.ClearReadBuf();

                    p.m_Port.SendData(m_cmd, 0, 1);
                    p.m_Port.ReadData(m_data_buf, 0, 1);
                    if (m_data_buf[0] == 0x81)
                    {
                        break;
                    }
                }

                if (m_data_buf[0] != 0x81)
                {
                    return false;
                }

                // Drops anything left over from the retries, so the version reply is read from a
                // clean buffer.
                p.m_Port.ClearReadBuf();

                //读Version
                m_cmd[0] = 0x87;
                p.m_Port.SendData(m_cmd, 0, 1);
                System.Threading.Thread.Sleep(100);
                p.m_Port.ReadData(m_data_buf, 0, 1);
                // One retry: reconnect with 0x81 and ignore its reply, then ask for the version
                // again. A second mismatch fails the connect.
                if (m_data_buf[0] != 0x87)
                {
                    //重新连接
                    m_cmd[0] = 0x81;
                    p.m_Port.ClearReadBuf();
                    p.m_Port.SendData(m_cmd, 0, 1);
                    p.m_Port.ReadData(m_data_buf, 0, 1);
                    m_cmd[0] = 0x87;
                    p.m_Port.SendData(m_cmd, 0, 1);
                    System.Threading.Thread.Sleep(100);
                    p.m_Port.ReadData(m_data_buf, 0, 1);

                    if (m_data_buf[0] != 0x87)
                    {
                        return false;
                    }
                }

                // After the 0x87 echo, the next byte must be 11 or 12. Twelve more bytes of
                // version text are then read in both cases.
                p.m_Port.ReadData(m_data_buf, 0, 1);

                if ((m_data_buf[0] != 11) && (m_data_buf[0] != 12))
                {
                    return false;
                }

                p.m_Port.ReadData(m_data_buf, 0, 12);
                // A zero is placed after the 12 text bytes; the whole 20-byte buffer is then
                // decoded with the system default encoding and shown.
                m_data_buf[12] = 0;
                p.SetVersionInfo(System.Text.Encoding.Default.GetString(m_data_buf));
            }

            //Bank选择
            m_cmd[0] = 0x83;
            // Bank select is sent for every bank, whether or not the handshake ran. After a 50 ms
            // pause the device must echo 0x83 and the same bank number, such as 0x83, 1 for bank
            // 1.
            m_cmd[1] = Bank_Index;
            p.m_Port.SendData(m_cmd, 0, 2);
            System.Threading.Thread.Sleep(50);
            p.m_Port.ReadData(m_data_buf, 0, 2);

            if ((m_data_buf[0] != 0x83) || (m_data_buf[1] != Bank_Index))
            {
                return false;
            }

            return true;
        }

        //Addr设置
        private bool FlashAddr_Setting(byte H_Addr, byte M_Addr, byte L_Addr)
        {
            // Sends the three address bytes and waits 50 ms for a three-byte reply. The first
            // reply byte must be 0x84 whatever H_Addr was, and the other two must echo M_Addr and
            // L_Addr; any difference returns false.
            byte[] data = new byte[5];
            byte[] cmd = new byte[3];

            cmd[0] = H_Addr;
            cmd[1] = M_Addr;
            cmd[2] = L_Addr;

            p.m_Port.SendData(cmd, 0, 3);
            System.Threading.Thread.Sleep(50);
            p.m_Port.ReadData(data, 0, 3);

            if ((data[0] != 0x84) || (data[1] != cmd[1] || (data[2] != cmd[2])))
            {
                return false;
            }

            return true;
        }

        //Bank 0 ISP Start
        private bool Bank0_Write(int index)
        {
            // Writes one 512-byte block. It sends 0x86 and requires its echo, then sends the 512
            // bytes starting at index * 512 in p.m_pBuf_Analysis and requires 0x5a after 10 ms.
            // Index 2 sends bytes 1024 to 1535. The address must already have been set by
            // FlashAddr_Setting.
            byte[] m_data_buf = new byte[2];
            byte[] m_cmd = new byte[2];

            m_cmd[0] = 0x86;

            p.m_Port.SendData(m_cmd, 0, 1);
            p.m_Port.ReadData(m_data_buf, 0, 1);

            if (m_data_buf[0] != 0x86)
            {
                return false;
            }

            p.m_Port.SendData(p.m_pBuf_Analysis, index * 512, 512);
            System.Threading.Thread.Sleep(10);

            p.m_Port.ReadData(m_data_buf, 0, 1);

            if (m_data_buf[0] != 0x5a)
            {
                return false;
            }

            return true;
        }
        //Bank 1 ISP Start
        private bool Bank1_Write(int index)
        {
            // Same exchange as Bank0_Write, reading from p.m_pBuf_Analysis1.
            byte[] m_data_buf = new byte[2];
            byte[] m_cmd = new byte[2];

            m_cmd[0] = 0x86;

            p.m_Port.SendData(m_cmd, 0, 1);
            p.m_Port.ReadData(m_data_buf, 0, 1);

            if (m_data_buf[0] != 0x86)
            {
                return false;
            }

            p.m_Port.SendData(p.m_pBuf_Analysis1, index * 512, 512);
            System.Threading.Thread.Sleep(10);

            p.m_Port.ReadData(m_data_buf, 0, 1);

            if (m_data_buf[0] != 0x5a)
            {
                return false;
            }

            return true;
        }
        //Bank2 ISP Start
        private bool Bank2_Write(int index)
        {
            // Same exchange as Bank0_Write, reading from p.m_pBuf_Analysis2.
            byte[] m_data_buf = new byte[2];
            byte[] m_cmd = new byte[2];

            m_cmd[0] = 0x86;

            p.m_Port.SendData(m_cmd, 0, 1);
            p.m_Port.ReadData(m_data_buf, 0, 1);

            if (m_data_buf[0] != 0x86)
            {
                return false;
            }

            p.m_Port.SendData(p.m_pBuf_Analysis2, index * 512, 512);
            System.Threading.Thread.Sleep(10);

            p.m_Port.ReadData(m_data_buf, 0, 1);

            if (m_data_buf[0] != 0x5a)
            {
                return false;
            }

            return true;
        }
    }
}
