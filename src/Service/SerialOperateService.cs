/*
 * Wraps one SerialPort. Opening applies the configured buffer sizes and attaches the DataReceived
 * handler; there are also UTF-8 string writes and two ways to close. Every received byte goes into
 * the shared Common.UtilParam.ringBufferRev. When is_uart_rev_show is true, the handler first
 * waits for a burst to stop growing and then prints it to the debug view. When the flag is false,
 * a foreground routine such as the custom send reads the queue itself. When mainWindow_ is set,
 * the receive counter is updated either way.
 */
using System;
using System.Linq;
using System.Text;

namespace MiniDtu_Pro.Service
{
    class SerialOperateService
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used. The receive handler then only
        /// queues bytes, with no counter update or display.
        /// </summary>
        private MainWindow mainWindow_;
        private System.IO.Ports.SerialPort serial;
        /// <summary>
        /// The buffer sizes are applied only when OpenSerial creates a port, so changing them later
        /// does not affect a port that is already open.
        /// </summary>
        int serialPortReadBufferSize = 10240;
        int serialPortWriteBufferSize = 10240;
        private int serialRevTimeout;//串口读数据超时时间
        public System.IO.Ports.SerialPort Serial { get => serial; set => serial = value; }
        public int SerialPortReadBufferSize { get => serialPortReadBufferSize; set => serialPortReadBufferSize = value; }
        public int SerialPortWriteBufferSize { get => serialPortWriteBufferSize; set => serialPortWriteBufferSize = value; }
        public int SerialRevTimeout { get => serialRevTimeout; set => serialRevTimeout = value; }

        public SerialOperateService(MainWindow mainWindow)
        {
            this.mainWindow_ = mainWindow;
        }

        public SerialOperateService()
        {

        }

        public void SerialWriteStr(string send_str)
        {
            // Discards unread input and the queue first, so bytes received afterwards belong to
            // this write.
            Common.UtilParam.serialOperateService.Serial.DiscardInBuffer();
            Common.UtilParam.ringBufferRev.Clear();

            byte[] sendBytes = Encoding.UTF8.GetBytes(send_str);
            Common.UtilParam.serialOperateService.Serial.Write(sendBytes, 0, sendBytes.Length);

        }

        public bool OpenSerial(string com, int baud, System.IO.Ports.Parity parity, int dataBits, System.IO.Ports.StopBits stopBits)
        {

            try
            {
                // serial is replaced before Open. If Open throws, for example on a busy or missing
                // port, serial refers to the new unopened port and false is returned.
                serial = new System.IO.Ports.SerialPort(com, baud, parity, dataBits, stopBits);
                serial.WriteBufferSize = serialPortWriteBufferSize;
                serial.ReadBufferSize = serialPortReadBufferSize;

                serial.DataReceived += Serial_Received;
             
                serial.Open();
                return true;
            }
            catch (Exception er)
            {
                return false;
            }
        }


        private void Serial_Received(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            System.IO.Ports.SerialPort serial = (System.IO.Ports.SerialPort)sender;
            try
            {
                Int32 n = serial.BytesToRead;
                if (n <= 0)
                    return;
                // Lets a burst settle before display. The handler sleeps revTimeOutT ms and
                // re-reads the count until it stops changing or exceeds 4096. For example, 10
                // bytes, then 30 after a sleep, then 30 again means two sleeps, then a read of 30.
                if (Common.UtilParam.is_uart_rev_show == true)
                {
                    while (true)
                    {
                        System.Threading.Thread.Sleep(Common.UtilParam.revTimeOutT);
                        Int32 newn = serial.BytesToRead;
                        if (n == newn || newn > 4096)
                            break;
                        n = newn;
                    }
                }
                // The count is read again because the settle loop may have seen more bytes arrive.
                n = serial.BytesToRead;
                byte[] buf = new byte[n];
                // Read may return fewer bytes than were reported; only those are kept.
                n = serial.Read(buf, 0, n);
                Array.Resize(ref buf, n);
                for (int i = 0; i < n; i++)
                {
                    Common.UtilParam.ringBufferRev.Enqueue(buf[i]);
                }
                if (this.mainWindow_ == null)
                    return;


                // Every byte read is counted, whether or not it is displayed.
                mainWindow_.viewModel.SendCustViewE.ShowRevCnt += n;
                // Pausing the scroll hides incoming data, but the bytes are still queued and
                // counted.
                if (Common.UtilParam.is_uart_rev_show == true && !Common.UtilParam.isScrollPaused)
                {
                    if (mainWindow_.viewModel.SendCustViewE.ShowRevHex)
                    {
                        string data = Tool.FormatConvert.ByteToHexStrTrim(buf, buf.Length);
                        if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                        {
                            Tool.UIUtil.AddDebugText(">[Rx<-][" + Tool.Util.getCurTimeNoDate() + "][hex]", System.Windows.Media.Brushes.Green);
                        }
                        Tool.UIUtil.AddDebugText(data, System.Windows.Media.Brushes.Green);
                    }
                    else
                    {
                        string str = System.Text.Encoding.UTF8.GetString(buf.ToArray());

                        if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                        {
                            Tool.UIUtil.AddDebugText(">[Rx<-][" + Tool.Util.getCurTimeNoDate() + "][asc]", System.Windows.Media.Brushes.Green);
                        }
                        Tool.UIUtil.AddDebugText(str, System.Windows.Media.Brushes.Green);
                    }
                }
            }
            catch (Exception er)
            {
            }
        }

        /// <summary>
        /// Unlike CloseSerialForce, this checks for null and an open port first, so calling it with
        /// nothing open returns true.
        /// </summary>
        public bool CloseSerial()
        {
            try
            {
                if (serial != null && serial.IsOpen)
                {
                    serial.Close();
                }
                return true;
            }
            catch (Exception er)
            {
                return false;
            }
        }

        public bool CloseSerialForce()
        {
            try
            {
                // If no port was ever opened, this throws, which is caught and reported as false.
                serial.Close();
                return true;
            }
            catch (Exception er)
            {
                return false;
            }
        }
    }
}
