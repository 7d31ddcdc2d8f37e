/*
 * These are two MainService worker routines that drive the serial device for the main window.
 * Btn_begin_set_m puts the device into AT configuration mode. Btn_SendCust_m sends the user's
 * custom text, as hex bytes or as a string, then gathers and prints the reply. Both routines
 * report progress through mainWindow_. On success, failure or exception, each path past the null
 * check calls setBtnEnable and sets workStatus to 0, so another operation can start.
 * Btn_SendCust_m clears is_uart_rev_show before sending, which makes Serial_Received only queue
 * bytes into ringBufferRev. This routine then drains that queue itself and sets the flag back to
 * true when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MiniDtu_Pro.Service
{
    partial class MainService
    {
        public static void Btn_begin_set_m(Object order_o)
        {//主线程

            try
            {
                if (mainWindow_ == null)
                    return;
                string order = (string)order_o;

                // A closed port ends the routine with a red status and released buttons, before
                // any mode switch is tried.
                if (!Common.UtilParam.serialOperateService.Serial.IsOpen)
                {
                    mainWindow_.write_lb_status("设备连接异常，请重新连接.", System.Windows.Media.Color.FromRgb(255, 0, 0));
                    setBtnEnable(mainWindow_, true);
                    Common.UtilParam.workStatus = 0;
                    return;
                }

                mainWindow_.write_lb_status("检测设备是否进入配置...", System.Windows.Media.Colors.Gray);
                {
                    mainWindow_.write_lb_status("进入配置模式中.", System.Windows.Media.Colors.Gray);

                    // InAtMode does the actual switch. A false result gets its own red status, and
                    // the same reset follows.
                    if (!InAtMode())
                    {
                        mainWindow_.write_lb_status("进入配置模式异常，请重试.", System.Windows.Media.Colors.Red);
                        setBtnEnable(mainWindow_, true);
                        Common.UtilParam.workStatus = 0;
                        return;
                    }

                    mainWindow_.write_lb_status("进入配置模式完成.", System.Windows.Media.Colors.Blue);

                    // Success also releases the buttons and workStatus, so the UI is free again
                    // after the mode change.
                    setBtnEnable(mainWindow_, true);
                    Common.UtilParam.workStatus = 0;
                }
            }
            catch (Exception er)
            {
                // Any exception resets the same state so the window is not left with disabled
                // buttons.
                setBtnEnable(mainWindow_, true);
                Common.UtilParam.workStatus = 0;
                return;
            }
        }

        public static void Btn_SendCust_m()
        {//发送线程

            try
            {
                if (mainWindow_ == null)
                    return;
                if (!Common.UtilParam.serialOperateService.Serial.IsOpen)
                {
                    // The view model is updated through Dispatcher.Invoke so the change runs on
                    // the window's thread.
                    mainWindow_.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            mainWindow_.viewModel.StatusText = ("设备连接异常，请重新连接.");
                            mainWindow_.viewModel.StatusTextForeground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));

                        }
                        catch (Exception er)
                        {
                            return;
                        }
                    }));
                    setBtnEnable(mainWindow_, true);
                    Common.UtilParam.workStatus = 0;
                    return;
                }

                // With the flag false, Serial_Received skips its settle wait and its display and
                // only queues bytes. Clearing the queue first leaves just the reply to this send.
                Common.UtilParam.is_uart_rev_show = false;
                Common.UtilParam.ringBufferRev.Clear();

                if (mainWindow_.viewModel.SendCustViewE.ShowSendHex)
                {
                    string send_str = mainWindow_.viewModel.SendCustViewE.SendText;
                    send_str = send_str.Replace(" ", "");
                    // Pads an odd-length hex string by putting '0' before its last digit. For
                    // example, "ABC" becomes "AB0C", which converts to bytes AB 0C.
                    if (send_str.Length % 2 != 0)
                    {
                        //如果长度是奇数，最后一位加零
                        send_str = send_str.Substring(0, send_str.Length - 1) + "0" + send_str.Substring(send_str.Length - 1, 1);
                    }
                    byte[] sendBytes = Tool.FormatConvert.StrToHexByte(send_str);

                    Common.UtilParam.serialOperateService.Serial.Write(sendBytes, 0, sendBytes.Length);
                    string str_ = "";
                    for (int i = 0; i < sendBytes.Length; i++)
                    {
                        str_ += sendBytes[i].ToString("X2") + " ";
                    }


                    if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                    {
                        Tool.UIUtil.AddDebugText(">[Tx->][" + Tool.Util.getCurTimeNoDate() + "][hex]", System.Windows.Media.Brushes.Blue);
                    }
                    Tool.UIUtil.AddDebugText(send_str, System.Windows.Media.Brushes.Blue);
                    // The send counter grows by the number of raw bytes written.
                    mainWindow_.viewModel.SendCustViewE.ShowSendCnt += sendBytes.Length;
                }
                else
                {

                    string send_str = "";
                    bool IsSendNewLine_ = false;
                    // SendText and the IsSendNewLine checkbox are read on the UI thread; when the
                    // box is checked, CRLF is appended.
                    mainWindow_.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            send_str = mainWindow_.viewModel.SendCustViewE.SendText;
                            if (mainWindow_.IsSendNewLine.IsChecked == true)
                            {
                                IsSendNewLine_ = true;
                            }

                            if (IsSendNewLine_)
                            {
                                send_str = mainWindow_.viewModel.SendCustViewE.SendText + "\r\n";
                            }


                        }
                        catch (Exception er)
                        {
                            setBtnEnable(mainWindow_, true);
                            Common.UtilParam.workStatus = 0;
                            Common.UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        return;
                    }));

                    if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                    {
                        Tool.UIUtil.AddDebugText(">[Tx->][" + Tool.Util.getCurTimeNoDate() + "][asc]", System.Windows.Media.Brushes.Blue);
                    }
                    Tool.UIUtil.AddDebugText(send_str, System.Windows.Media.Brushes.Blue);

                    Common.UtilParam.serialOperateService.SerialWriteStr(send_str);
                    // This adds the character count of send_str. For non-ASCII text, that differs
                    // from the number of UTF-8 bytes SerialWriteStr writes.
                    mainWindow_.viewModel.SendCustViewE.ShowSendCnt += send_str.Length;
                }


                int rev_len_new = 0;
                // Counts empty passes and resets whenever data arrives, so the wait ends after
                // about revTimeOutT+1 quiet passes in a row, each paced by delayMs(1).
                int timeout = Common.UtilParam.revTimeOutT;

                System.Collections.Generic.List<byte> rev_data_all = new System.Collections.Generic.List<byte>();

                while (true)
                {
                    // Takes a snapshot of the count and dequeues exactly that many bytes. Bytes
                    // that arrive meanwhile are picked up on the next pass.
                    rev_len_new = Common.UtilParam.ringBufferRev.Count;
                    if (rev_len_new > 0)
                    {
                        for (int i = 0; i < rev_len_new; i++)
                        {
                            byte rev_one = Common.UtilParam.ringBufferRev.Dequeue();
                            rev_data_all.Add(rev_one);
                        }
                        timeout = Common.UtilParam.revTimeOutT;
                    }

                    // The check runs before the decrement. With revTimeOutT 3, quiet passes take
                    // the counter 3, 2, 1, 0, -1, and the loop breaks at the start of the fifth
                    // quiet pass.
                    if (timeout < 0)
                    {
                        Console.WriteLine("超时退");
                        break;
                    }
                    // The size limit is checked after a whole batch is added, so the collected
                    // data can exceed MAX_REV_LEG by up to one batch.
                    if (rev_data_all.Count > Common.UtilParam.MAX_REV_LEG)
                    {
                        break;
                    }
                    if (rev_len_new == 0)
                    {
                        timeout--;
                    }
                    // A connection status of 0 ends the wait at once and keeps whatever has
                    // arrived.
                    if(Common.UtilParam.conStatus == 0)
                    {
                        break;
                    }
                    Tool.Util.delayMs(1);
                }

                // The reply is printed as one block: hex via ByteToHexStrTrim, or otherwise
                // decoded as UTF-8.
                if (!Common.UtilParam.is_uart_rev_show)
                {
                    if (rev_data_all.Count > 0 )
                    {
                        if (mainWindow_.viewModel.SendCustViewE.ShowRevHex)
                        {
                            string str = Tool.FormatConvert.ByteToHexStrTrim(rev_data_all.ToArray(), rev_data_all.Count);
                            if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                            {
                                Tool.UIUtil.AddDebugText(">[Rx<-][" + Tool.Util.getCurTimeNoDate() + "][hex]", System.Windows.Media.Brushes.Green);
                            }
                            Tool.UIUtil.AddDebugText(str, System.Windows.Media.Brushes.Green);
                        }
                        else
                        {
                            string str = Encoding.UTF8.GetString(rev_data_all.ToArray());

                            if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                            {
                                Tool.UIUtil.AddDebugText(">[Rx<-][" + Tool.Util.getCurTimeNoDate() + "][asc]", System.Windows.Media.Brushes.Green);
                            }
                            Tool.UIUtil.AddDebugText(str, System.Windows.Media.Brushes.Green);
                        }
                    }
                }

                // Hands display of unsolicited incoming data back to Serial_Received.
                Common.UtilParam.is_uart_rev_show = true;

                setBtnEnable(mainWindow_, true);
                Common.UtilParam.workStatus = 0;

            }
            catch (Exception er)
            {
                // The flag is restored here too; otherwise later received data would only be
                // queued and never shown.
                Common.UtilParam.is_uart_rev_show = true;
                setBtnEnable(mainWindow_, true);
                Common.UtilParam.workStatus = 0;
                return;
            }


        }

    }
}
