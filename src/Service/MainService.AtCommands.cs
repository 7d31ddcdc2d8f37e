/*
 * Sends AT commands to a device over the serial port and shows the results in the main window.
 * Btn_SendSelectATOrder_m and changeChannel both check that the port is open and that
 * CheckIfInAtMode succeeds, wait packageIntervalPeriod, and then call writeAT. writeAT writes the
 * command line and polls the shared UtilParam.ringBufferRev until it finds a terminator, runs out
 * of time, is stopped or loses the connection. It resends up to send_resend times.
 * UtilParam.is_uart_rev_show is cleared for the whole exchange and set again on every exit after
 * that point. setBtnEnable(false) clears is_stop_work, so a stop request raised later can cut a
 * wait short.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Media;
using MiniDtu_Pro;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Tool;
using MiniDtu_Pro.Models;

namespace MiniDtu_Pro.Service
{
    partial class MainService
    {

        /// <summary>
        /// 更改通道
        /// </summary>
        /// <param name="channel_index">通道值</param>
        public static void change_channel_noswitch(int channel_index)
        {
            try
            {
                // Returns without touching the UI if the device, the channel entry, its tcpEntity
                // or its serverIp is null. An index outside channelEntityArr throws, and the catch
                // below only prints to the console.
                if (UtilParam.devEntity == null || UtilParam.devEntity.channelEntityArr[channel_index] == null || UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity == null || UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.serverIp == null) return;
                // SelectedIndex is set directly rather than through the Dispatcher, so this method
                // must run on the UI thread. Otherwise WPF throws and the catch swallows the
                // error. A disabled channel always selects index 0.
                if (UtilParam.devEntity.channelEntityArr[channel_index].enable.Equals("ON"))
                {
                    // An enabled channel whose con_type is "NONE" leaves the current selection
                    // unchanged.
                    if (!UtilParam.devEntity.channelEntityArr[channel_index].con_type.Equals("NONE"))
                    {
                        // Maps the connection type to a combo index: TCP is 1, HTTP 2, MQTT 3 and
                        // WEBSOCKET 4. Any other string falls back to 0, the same index used for a
                        // disabled channel.
                        switch (UtilParam.devEntity.channelEntityArr[channel_index].con_type)
                        {
                            case "TCP":
                                mainWindow_.channel_mode_sel.SelectedIndex = 1;
                                break;
                            case "HTTP":
                                mainWindow_.channel_mode_sel.SelectedIndex = 2;
                                break;
                            case "MQTT":
                                mainWindow_.channel_mode_sel.SelectedIndex = 3;
                                break;
                            case "WEBSOCKET":
                                mainWindow_.channel_mode_sel.SelectedIndex = 4;
                                break;
                            default:
                                mainWindow_.channel_mode_sel.SelectedIndex = 0;
                                break;
                        }
                    }
                }
                else
                {
                    mainWindow_.channel_mode_sel.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                Console.WriteLine("exception");
            }
        }

        /// <summary>
        /// Turns the get, set and custom-send buttons on or off together. Passing false marks the
        /// start of an operation, and true is passed on every exit path of Btn_SendSelectATOrder_m.
        /// </summary>
        public static void setBtnEnable(MainWindow mainWindow, bool isEnable)
        {
            // 开始新的操作时清除上一次的取消标志
            if (!isEnable) UtilParam.is_stop_work = false;
            // Dispatcher.Invoke is synchronous, so the buttons have changed before this returns.
            // That makes the method callable from a worker thread.
            mainWindow.Dispatcher.Invoke(
              new Action(delegate
              {
                  try
                  {
                      mainWindow.btn_getParam.IsEnabled = isEnable;
                      mainWindow.btn_setParam.IsEnabled = isEnable;
                      mainWindow.btn_cust_send.IsEnabled = isEnable;
                  }
                  catch (Exception)
                  {

                  }
              })
            );
        }

        /// <summary>
        /// Runs the read command that sits at position index_ in ReadATOrderList. Every path ends
        /// with the buttons re-enabled and workStatus reset to 0, including the exception path.
        /// </summary>
        public static void Btn_SendSelectATOrder_m(object index_)
        {
            try
            {
                if (mainWindow_ == null) return;
                // index_ must be a boxed int. Any other type throws here, and the outer catch then
                // only re-enables the buttons.
                int index = (int)index_;
                string AT_ORDER = UtilParam.ReadATOrderList[index].order_str;
                // A closed port sets the red status through the Dispatcher and gives up before any
                // command is sent.
                if (!UtilParam.serialOperateService.Serial.IsOpen)
                {
                    mainWindow_.Dispatcher.Invoke(
                      new Action(delegate
                      {
                          try
                          {
                              mainWindow_.viewModel.StatusText = "设备连接异常，请重新连接.";
                              mainWindow_.viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                          }
                          catch (Exception)
                          {

                          }
                      })
                    );
                    setBtnEnable(mainWindow_, true);
                    UtilParam.workStatus = 0;
                    return;
                }

                mainWindow_.write_lb_status("检测设备是否进入配置...", System.Windows.Media.Colors.Gray);

                // The command is sent only after the device has confirmed configuration mode. The
                // status line reports this failure separately from a failed command.
                if (!CheckIfInAtMode())
                {
                    setBtnEnable(mainWindow_, true);
                    UtilParam.workStatus = 0;
                    mainWindow_.write_lb_status("设备未进入配置中，请先进入配置后操作.", System.Windows.Media.Colors.Red);
                    return;
                }

                // Waits one package interval after the mode check before sending, so the two
                // exchanges do not run together.
                Util.delayMs(UtilParam.packageIntervalPeriod);
                string rev_s = "";
                // rev_s starts empty because writeAT appends to the string it is given rather than
                // replacing it.
                if (writeAT(AT_ORDER, ref rev_s, "", 0))
                {
                    switch (index)
                    {
                        case (int)ATSelectCmdIndex.GetIMEI:
                            mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index].info_str + "完成.", System.Windows.Media.Colors.Blue);
                            // The reply is cut at each CRLF and the third segment is taken as the
                            // value line. For example, "A\r\n\r\n+IMEI:123\r\n\r\nOK\r\n" splits
                            // into [A, "", "+IMEI:123", "", OK, ""], which gives IMEI "123". A
                            // reply with fewer than three segments throws and ends in the catch.
                            string[] imeiLines = rev_s.Replace("\r\n", "∷").Split('∷');
                            mainWindow_.viewModel.IMEI = imeiLines[2].Replace("+IMEI:", "");
                            break;
                        case (int)ATSelectCmdIndex.GetCSQ:
                            mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index].info_str + "完成.", System.Windows.Media.Colors.Blue);
                            string[] csqLines = rev_s.Replace("\r\n", "∷").Split('∷');
                            // Same third-segment rule as above, keeping only the part before the
                            // first comma. For example, "+CSQ:20,99" yields CSQ "20".
                            mainWindow_.viewModel.CSQ = csqLines[2].Replace("+CSQ:", "").Split(',')[0];
                            break;
                    }

                    // Every successful index gets this generic completion message. For IMEI and
                    // CSQ it follows the specific message written in the switch.
                    mainWindow_.write_lb_status("获取设备" + UtilParam.ReadATOrderList[index].info_str + "完成.", System.Windows.Media.Colors.Blue);
                    setBtnEnable(mainWindow_, true);
                    UtilParam.workStatus = 0;
                }
                else
                {
                    mainWindow_.write_lb_status("获取设备" + UtilParam.ReadATOrderList[index].info_str + "失败.", System.Windows.Media.Colors.Red);
                    setBtnEnable(mainWindow_, true);
                    UtilParam.workStatus = 0;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a bad index or a short reply, resets the UI state without
                // writing a status message.
                setBtnEnable(mainWindow_, true);
                UtilParam.workStatus = 0;
            }
        }

        /// <summary>
        /// 设置通道通用
        /// </summary>
        /// <param name="orderCode"></param>
        /// <param name="back_str"></param>
        /// <returns></returns>
        public static bool changeChannel(string orderCode, ref string back_str)
        {
            try
            {
                if (mainWindow_ == null) return false;
                if (!UtilParam.serialOperateService.Serial.IsOpen)
                {
                    return false;
                }
                if (!CheckIfInAtMode())
                {
                    return false;
                }
                Util.delayMs(UtilParam.packageIntervalPeriod);
                string str = "";
                // Returns true only when writeAT sees the default "\r\nOK\r\n" terminator. It
                // returns false when there is no window, the port is closed, the device is not in
                // configuration mode, or an exception occurs.
                bool flag = writeAT(orderCode, ref str, "", 0);
                // back_str receives whatever was collected even when flag is false, so a caller
                // can inspect a partial or error reply.
                back_str = str;
                return flag;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 指定 当出现"\r\nOK\r\n"退出
        /// </summary>
        /// <param name="send_str">发送的字符串</param>
        /// <returns></returns>
        public static bool writeAT(string send_str)
        {
            try
            {
                if (!UtilParam.serialOperateService.Serial.IsOpen)
                {

                    return false;
                }
                // Cleared for the whole exchange; every exit from here on sets it back to true.
                UtilParam.is_uart_rev_show = false;
                string revStr = "";
                int revCount = 0;
                int _revTimeout = UtilParam.revTimeOut;
                int _revTimeoutOriginal = _revTimeout;
                bool isReplyOk = false;
                List<byte> list_rev_all = new List<byte>();
                // Attempts run until the first success. If send_resend is 0 or negative, nothing
                // is sent and false is returned. revStr is not reset between attempts, so an
                // attempt can succeed on text received during an earlier one.
                for (int i = 0; i < UtilParam.send_resend; i++)
                {
                    if (i > 0)
                    {
                        UIUtil.AddDebugText("重发：" + i.ToString(), System.Windows.Media.Brushes.Red);
                    }

                    // The idle budget is restored for each resend, so each attempt gets the full
                    // revTimeOut idle polls.
                    _revTimeout = _revTimeoutOriginal;
                    if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                        UIUtil.AddDebugText(">[Tx->][" + Util.getCurTimeNoDate() + "][asc]", System.Windows.Media.Brushes.Blue);
                    UIUtil.AddDebugText(send_str, System.Windows.Media.Brushes.Blue);

                    // The line terminator is added to the line sent, not to send_str, so each resend
                    // carries one; the sent-byte counter includes these two characters.
                    string send_line = send_str + "\r\n";
                    UtilParam.serialOperateService.SerialWriteStr(send_line);
                    mainWindow_.viewModel.SendCustViewE.ShowSendCnt = mainWindow_.viewModel.SendCustViewE.ShowSendCnt + send_line.Length;

                    // The hard limit max_timeout is measured from this attempt's send, in the
                    // units GetCurrentTimestamp returns. Hitting it returns false at once with no
                    // further resend.
                    long _timestampStart = Util.GetCurrentTimestamp();
                    while (true)
                    {
                        if (Util.GetCurrentTimestamp() - _timestampStart > UtilParam.max_timeout)
                        {
                            UtilParam.is_uart_rev_show = true;
                            return false;
                        }

                        // Polls the shared receive buffer roughly once per millisecond.
                        revCount = UtilParam.ringBufferRev.Count;
                        if (revCount > 0)
                        {
                            // Waits until the buffer count stops changing between two 1 ms checks,
                            // or until revTimeOut checks pass, so that a burst of bytes is taken
                            // in one chunk. Exactly revCount bytes are dequeued, and anything
                            // arriving later stays for the next pass.
                            int _settleTimeout = UtilParam.revTimeOut;
                            while (true)
                            {
                                if (Util.GetCurrentTimestamp() - _timestampStart > UtilParam.max_timeout)
                                {
                                    UtilParam.is_uart_rev_show = true;
                                    return false;
                                }
                                Util.delayMs(1);
                                if (revCount == UtilParam.ringBufferRev.Count)
                                {
                                    _settleTimeout = UtilParam.revTimeOut;
                                    break;
                                }
                                revCount = UtilParam.ringBufferRev.Count;
                                _settleTimeout--;
                                if (_settleTimeout < 0) break;
                            }
                            // Fresh data restarts the idle budget, so _revTimeout counts idle
                            // polls since the last chunk rather than since the send.
                            _revTimeout = UtilParam.revTimeOut;
                            List<byte> list_rev = new List<byte>();
                            for (int j = 0; j < revCount; j++)
                            {
                                Byte byte1 = UtilParam.ringBufferRev.Dequeue();
                                list_rev_all.Add(byte1);
                                list_rev.Add(byte1);
                            }
                            string str = System.Text.Encoding.UTF8.GetString(list_rev.ToArray());
                            revStr = revStr + str;
                        }
                        // The exit checks run in a fixed order: lost connection, stop request,
                        // terminator, idle timeout, then size limit. Because the terminator is
                        // tested before the size limit, an over-long reply that contains OK still
                        // succeeds. Breaking out on a stop or disconnect still lets the outer loop
                        // resend.
                        if (UtilParam.conStatus == 0)
                        {
                            isReplyOk = false;
                            break;
                        }
                        if (UtilParam.is_stop_work)
                        {
                            isReplyOk = false;
                            break;
                        }
                        // Searches the text accumulated so far, so an "\r\nOK\r\n" split across
                        // two chunks is still found.
                        if (revStr.IndexOf("\r\nOK\r\n") != -1)
                        {
                            isReplyOk = true;
                            break;
                        }
                        // For example, with revTimeOut 100 this triggers after about 100
                        // consecutive 1 ms polls that found no bytes.
                        if (_revTimeout < 0)
                        {
                            Console.WriteLine("超时退");
                            isReplyOk = false;
                            break;
                        }
                        if (list_rev_all.Count > UtilParam.MAX_REV_LEG)
                        {
                            isReplyOk = false;
                            break;
                        }
                        // The idle budget is only spent on passes where nothing arrived.
                        if (revCount == 0)
                        {
                            _revTimeout--;
                        }
                        if (UtilParam.conStatus == 0)
                        {
                            isReplyOk = false;
                            break;
                        }
                        Util.delayMs(1);
                    }
                    // Logs all bytes received in this attempt, as hex or as UTF-8 text depending
                    // on ShowRevHex, while the flag is still cleared.
                    if (!UtilParam.is_uart_rev_show)
                    {
                        if (list_rev_all.Count > 0)
                        {
                            if (mainWindow_.viewModel.SendCustViewE.ShowRevHex)
                            {

                                string hex_string = FormatConvert.ByteToHexStrTrim(list_rev_all.ToArray(), list_rev_all.Count);
                                if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                                    UIUtil.AddDebugText(">[Rx<-][" + Util.getCurTimeNoDate() + "][hex]", System.Windows.Media.Brushes.Green);
                                UIUtil.AddDebugText(hex_string, System.Windows.Media.Brushes.Green);
                            }
                            else
                            {
                                string str = System.Text.Encoding.UTF8.GetString(list_rev_all.ToArray());
                                if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                                    UIUtil.AddDebugText(">[Rx<-][" + Util.getCurTimeNoDate() + "][asc]", System.Windows.Media.Brushes.Green);
                                UIUtil.AddDebugText(str, System.Windows.Media.Brushes.Green);
                            }
                        }
                    }
                    // The per-attempt byte log is reset, but revStr keeps growing across attempts.
                    list_rev_all = new List<byte>();
                    if (isReplyOk)
                    {
                        break;
                    }
                }
                // Reached after the last attempt or the first success. The flag is restored before
                // the result is returned.
                UtilParam.is_uart_rev_show = true;
                return isReplyOk;
            }
            catch (Exception)
            {
                UtilParam.is_uart_rev_show = true;
                return false;
            }
        }


        /// <summary>
        /// 指定字符退出
        /// </summary>
        /// <param name="send_str">发送的字符串</param>
        /// <param name="back_char">接收指定字符串</param>
        /// <param name="timeout">超时时间</param>
        /// <returns></returns>
        public static bool writeAT(string send_str, ref string rev_str, string back_char = "", int timeout = 0)
        {
            try
            {
                if (!UtilParam.serialOperateService.Serial.IsOpen)
                {

                    return false;
                }
                // An empty back_char means the standard "\r\nOK\r\n" terminator.
                if (back_char.Equals(""))
                {
                    back_char = "\r\nOK\r\n";
                }
                // A timeout of 0 means the default idle budget of revTimeOut polls. It only
                // governs the wait before the first chunk, because new data resets the budget to
                // revTimeOut rather than to this value.
                if (timeout == 0)
                {
                    timeout = UtilParam.revTimeOut;
                }
                int _revTimeoutOriginal = timeout;
                bool isSelectATOrder = false;
                bool isSelectInputOrder = false;
                // By this point back_char is never empty, so sending exactly "AT" always sets
                // isSelectInputOrder. That ends the wait once more than 6 bytes have arrived
                // without the terminator.
                if (send_str.Equals("AT"))
                {
                    if (back_char.Equals(""))
                    {
                        isSelectATOrder = true;
                    }
                    if (!back_char.Equals(""))
                    {
                        isSelectInputOrder = true;
                    }
                }
                bool is_escapeOrder = false;
                // For the escape sequence "+++", the reply is judged by its first byte instead of
                // a terminator. The sequence is still sent with CRLF appended.
                if (send_str.Equals("+++"))
                {
                    is_escapeOrder = true;
                }


                UtilParam.is_uart_rev_show = false;
                int revCount = 0;
                bool isReplyOk = false;
                List<byte> list_rev_all = new List<byte>();
                for (int i = 0; i < UtilParam.send_resend; i++)
                {
                    if (i > 0)
                    {
                        UIUtil.AddDebugText("重发：" + i.ToString(), System.Windows.Media.Brushes.Red);
                    }

                    // Each resend restores the caller's timeout, not revTimeOut.
                    timeout = _revTimeoutOriginal;
                    if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                        UIUtil.AddDebugText(">[Tx->][" + Util.getCurTimeNoDate() + "][asc]", System.Windows.Media.Brushes.Blue);
                    UIUtil.AddDebugText(send_str, System.Windows.Media.Brushes.Blue);

                    string send_line = send_str + "\r\n";
                    UtilParam.serialOperateService.SerialWriteStr(send_line);
                    mainWindow_.viewModel.SendCustViewE.ShowSendCnt = mainWindow_.viewModel.SendCustViewE.ShowSendCnt + send_line.Length;
                    long _timestampStart = Util.GetCurrentTimestamp();
                    while (true)
                    {
                        if (Util.GetCurrentTimestamp() - _timestampStart > UtilParam.max_timeout)
                        {
                            UtilParam.is_uart_rev_show = true;
                            return false;
                        }
                        revCount = UtilParam.ringBufferRev.Count;
                        if (revCount > 0)
                        {
                            int _settleTimeout = UtilParam.revTimeOut;
                            while (true)
                            {
                                if (Util.GetCurrentTimestamp() - _timestampStart > UtilParam.max_timeout)
                                {
                                    UtilParam.is_uart_rev_show = true;
                                    return false;
                                }
                                Util.delayMs(1);
                                if (revCount == UtilParam.ringBufferRev.Count)
                                {
                                    _settleTimeout = UtilParam.revTimeOut;
                                    break;
                                }
                                revCount = UtilParam.ringBufferRev.Count;
                                _settleTimeout--;
                                if (_settleTimeout < 0) break;
                            }
                            // For example, with timeout 500 and revTimeOut 100, an attempt waits
                            // up to about 500 idle polls for the first byte, then about 100 after
                            // each chunk.
                            timeout = UtilParam.revTimeOut;
                            List<byte> list_rev = new List<byte>();
                            for (int j = 0; j < revCount; j++)
                            {
                                Byte byte1 = UtilParam.ringBufferRev.Dequeue();
                                list_rev_all.Add(byte1);
                                list_rev.Add(byte1);
                            }
                            string str = System.Text.Encoding.UTF8.GetString(list_rev.ToArray());
                            // Appends to the caller's string and is not reset between attempts, so
                            // rev_str holds everything received across all resends plus whatever
                            // the caller passed in.
                            rev_str = rev_str + str;
                        }
                        if (UtilParam.conStatus == 0)
                        {
                            isReplyOk = false;
                            break;
                        }
                        if (UtilParam.is_stop_work)
                        {
                            isReplyOk = false;
                            break;
                        }
                        // A custom back_char lets callers wait for a reply other than OK. Success
                        // depends only on finding it anywhere in the accumulated text.
                        if (rev_str.IndexOf(back_char) != -1)
                        {
                            isReplyOk = true;
                            break;
                        }
                        if (timeout < 0)
                        {
                            Console.WriteLine("超时退");
                            isReplyOk = false;
                            break;
                        }
                        if (isSelectATOrder)
                        {
                            if (list_rev_all.Count > 6)
                            {
                                isReplyOk = false;
                                break;
                            }
                        }
                        // For "AT" this fails the attempt once more than 6 bytes have been
                        // received without back_char appearing.
                        if (isSelectInputOrder)
                        {
                            if (list_rev_all.Count > 6)
                            {
                                isReplyOk = false;
                                break;
                            }
                        }
                        // Once at least two bytes have arrived for "+++", the attempt succeeds
                        // only if the first byte is 0x4f (ASCII 'O'). Otherwise it fails.
                        if (is_escapeOrder)
                        {
                            if (list_rev_all.Count > 1)
                            {
                                isReplyOk = (list_rev_all[0] == 0x4f);
                                break;
                            }
                        }
                        if (list_rev_all.Count > UtilParam.MAX_REV_LEG)
                        {
                            isReplyOk = false;
                            break;
                        }
                        if (revCount == 0)
                        {
                            timeout--;
                        }
                        if (UtilParam.conStatus == 0)
                        {
                            isReplyOk = false;
                            break;
                        }
                        Util.delayMs(1);
                    }
                    if (!UtilParam.is_uart_rev_show)
                    {
                        if (list_rev_all.Count > 0)
                        {
                            if (mainWindow_.viewModel.SendCustViewE.ShowRevHex)
                            {
                                string hex_string = FormatConvert.ByteToHexStrTrim(list_rev_all.ToArray(), list_rev_all.Count);
                                if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                                    UIUtil.AddDebugText(">[Rx<-][" + Util.getCurTimeNoDate() + "][hex]", System.Windows.Media.Brushes.Green);
                                UIUtil.AddDebugText(hex_string, System.Windows.Media.Brushes.Green);
                            }
                            else
                            {
                                string str = System.Text.Encoding.UTF8.GetString(list_rev_all.ToArray());
                                if (mainWindow_.viewModel.SendCustViewE.ShowRevTimestamp)
                                    UIUtil.AddDebugText(">[Rx<-][" + Util.getCurTimeNoDate() + "][asc]", System.Windows.Media.Brushes.Green);
                                UIUtil.AddDebugText(str, System.Windows.Media.Brushes.Green);
                            }
                        }
                    }
                    // The per-attempt byte list is reset, which also restarts the 6-byte and "+++"
                    // byte counts for the next resend.
                    list_rev_all = new List<byte>();
                    if (isReplyOk)
                    {
                        break;
                    }
                }
                // Reached after the last attempt or the first success. The receive display flag is
                // restored before the result is returned.
                UtilParam.is_uart_rev_show = true;
                return isReplyOk;
            }
            catch (Exception)
            {
                UtilParam.is_uart_rev_show = true;
                return false;
            }
        }
    }
}
