/*
 * Handles the serial side of the main window. On close it saves the serial settings, upgrade
 * values and per-channel MQTT SSL and packet flags to a key:value text file, saves a hex-encoded
 * settings object to a second file, and then exits the process. The refresh handler rebuilds the
 * port list, and setConBtn_Enable locks or unlocks the serial parameter controls from any thread.
 * The two baud probes step through UtilParam.comParam.baudRates starting at
 * UtilParam.AutoBaudIndex. For each rate they open the port, send a probe and drain the shared
 * UtilParam.ringBufferRev queue until a recognised reply arrives, the wait runs out, or
 * UtilParam.AutoBaudStatus is cleared. While probing, UtilParam.is_uart_rev_show is false, and
 * every exit path sets it back to true.
 */
using MiniDtu_Pro.Frm;
using MiniDtu_Pro.Tool;
using MiniDtu_Pro.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity;
using System.Security.AccessControl;
using System.Windows.Controls;
using MiniDtu_Pro.Service;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace MiniDtu_Pro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Persists the current settings when the window closes. All strings are built before any
        /// file is opened, so an exception while reading the five channel entries (indexes 0 to 4)
        /// skips both file writes and only shows the red failure status.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
            
                // Each channel's packet flags are stored as "registerHex|jumpHex", for example
                // "True|False", with the register pack first.
                string channela_fix_str = UtilParam.devEntity.channelEntityArr[0].registerPackEntity.isHex + "|"
                           + UtilParam.devEntity.channelEntityArr[0].jumpPackEntity.isHex;

                string channelb_fix_str = UtilParam.devEntity.channelEntityArr[1].registerPackEntity.isHex + "|"
                           + UtilParam.devEntity.channelEntityArr[1].jumpPackEntity.isHex;

                string channelc_fix_str = UtilParam.devEntity.channelEntityArr[2].registerPackEntity.isHex + "|"
                           + UtilParam.devEntity.channelEntityArr[2].jumpPackEntity.isHex;

                string channeld_fix_str = UtilParam.devEntity.channelEntityArr[3].registerPackEntity.isHex + "|"
                           + UtilParam.devEntity.channelEntityArr[3].jumpPackEntity.isHex;

                string channele_fix_str = UtilParam.devEntity.channelEntityArr[4].registerPackEntity.isHex + "|"
                           + UtilParam.devEntity.channelEntityArr[4].jumpPackEntity.isHex;


                // Each channel's MQTT SSL settings are joined with "|" in a fixed order:
                // verification mode, CA cert, client cert, secret key, password. Reading them back
                // depends on this order, so any field containing "|" would shift the fields that
                // follow it.
                string channela_mqttssl_set = UtilParam.devEntity.channelEntityArr[0].mqttEntity.MQTTSSLCRTVerificationMode + "|"
                + UtilParam.devEntity.channelEntityArr[0].mqttEntity.MQTTSSLCRTCACert + "|"
                + UtilParam.devEntity.channelEntityArr[0].mqttEntity.MQTTSSLCRTClientCert + "|"
                + UtilParam.devEntity.channelEntityArr[0].mqttEntity.MQTTSSLCRTSecretKey + "|"
                + UtilParam.devEntity.channelEntityArr[0].mqttEntity.MQTTSSLCRTPassword;

                string channelb_mqttssl_set = UtilParam.devEntity.channelEntityArr[1].mqttEntity.MQTTSSLCRTVerificationMode + "|"
                + UtilParam.devEntity.channelEntityArr[1].mqttEntity.MQTTSSLCRTCACert + "|"
                + UtilParam.devEntity.channelEntityArr[1].mqttEntity.MQTTSSLCRTClientCert + "|"
                + UtilParam.devEntity.channelEntityArr[1].mqttEntity.MQTTSSLCRTSecretKey + "|"
                + UtilParam.devEntity.channelEntityArr[1].mqttEntity.MQTTSSLCRTPassword;

                string channelc_mqttssl_set = UtilParam.devEntity.channelEntityArr[2].mqttEntity.MQTTSSLCRTVerificationMode + "|"
                + UtilParam.devEntity.channelEntityArr[2].mqttEntity.MQTTSSLCRTCACert + "|"
                + UtilParam.devEntity.channelEntityArr[2].mqttEntity.MQTTSSLCRTClientCert + "|"
                + UtilParam.devEntity.channelEntityArr[2].mqttEntity.MQTTSSLCRTSecretKey + "|"
                + UtilParam.devEntity.channelEntityArr[2].mqttEntity.MQTTSSLCRTPassword;


                string channeld_mqttssl_set = UtilParam.devEntity.channelEntityArr[3].mqttEntity.MQTTSSLCRTVerificationMode + "|"
                + UtilParam.devEntity.channelEntityArr[3].mqttEntity.MQTTSSLCRTCACert + "|"
                + UtilParam.devEntity.channelEntityArr[3].mqttEntity.MQTTSSLCRTClientCert + "|"
                + UtilParam.devEntity.channelEntityArr[3].mqttEntity.MQTTSSLCRTSecretKey + "|"
                + UtilParam.devEntity.channelEntityArr[3].mqttEntity.MQTTSSLCRTPassword;


                string channele_mqttssl_set = UtilParam.devEntity.channelEntityArr[4].mqttEntity.MQTTSSLCRTVerificationMode + "|"
                + UtilParam.devEntity.channelEntityArr[4].mqttEntity.MQTTSSLCRTCACert + "|"
                + UtilParam.devEntity.channelEntityArr[4].mqttEntity.MQTTSSLCRTClientCert + "|"
                + UtilParam.devEntity.channelEntityArr[4].mqttEntity.MQTTSSLCRTSecretKey + "|"
                + UtilParam.devEntity.channelEntityArr[4].mqttEntity.MQTTSSLCRTPassword;

                // One "key:value" pair per line. Values come from the port combo text, the serial
                // view-model selections, UtilParam fields and the per-channel strings above; the
                // last line has no trailing newline.
                string All_Item_Str = "com_Serialport:" + ComPort.Text + "\n"
                + "com_baudrate:" + viewModel.ConSerialViewE.SelectedConComBaudRate + "\n"
                + "com_DataBits:" + viewModel.ConSerialViewE.SelectedConComDataBit.ToString() + "\n"
                + "com_ParityBits:" + viewModel.ConSerialViewE.SelectedConComPrity.ToString() + "\n"
                + "com_StopBits:" + viewModel.ConSerialViewE.SelectedConStopBit.ToString() + "\n"
                + "upg_UpgFileUrl:" + UtilParam.UpgFileUrl + "\n"
                + "upg_UpgFileUrlEackPagSize:" + UtilParam.UpgFileUrlEackPagSize.ToString() + "\n"
                + "ProductionKey:" + UtilParam.ProductionKey + "\n"
                + "channela_mqttssl_set:" + channela_mqttssl_set + "\n"
                + "channelb_mqttssl_set:" + channelb_mqttssl_set + "\n"
                + "channelc_mqttssl_set:" + channelc_mqttssl_set + "\n"
                + "channeld_mqttssl_set:" + channeld_mqttssl_set + "\n"
                + "channele_mqttssl_set:" + channele_mqttssl_set + "\n"
                + "channela_fix_str:" + channela_fix_str + "\n"
                + "channelb_fix_str:" + channelb_fix_str + "\n"
                + "channelc_fix_str:" + channelc_fix_str + "\n"
                + "channeld_fix_str:" + channeld_fix_str + "\n"
                + "channele_fix_str:" + channele_fix_str + "\n"
                + "IsSendNewLine:" + IsSendNewLine.IsChecked.ToString() + "\n"
                + "upg_isUseATCode:" + UtilParam.isUseATCode.ToString();


                // The path is joined with a literal backslash, so it assumes Windows path syntax.
                string localConInfoPath = UtilParam.Local_Connection_Information_Folder + "\\" + UtilParam.Local_Connection_Information_Folder_URL;
                // Creates the settings folder on first run so that the FileStream below can create
                // the file.
                if (!Directory.Exists(UtilParam.Local_Connection_Information_Folder))
                {
                    Directory.CreateDirectory(UtilParam.Local_Connection_Information_Folder);
                }
                // Both branches open with FileMode.Create, which truncates any existing file. The
                // only difference is that a new file gets the text without a trailing newline,
                // while an existing file is rewritten with WriteLine and ends with one.
                if (!File.Exists(localConInfoPath))
                {
                    FileStream file = new FileStream(localConInfoPath, FileMode.Create, FileAccess.Write);
                    StreamWriter wr = new StreamWriter(file);
                    wr.Write(All_Item_Str);
                    wr.Flush();
                    wr.Close();
                    file.Close();
                }
                else
                {

                    FileStream file = new FileStream(localConInfoPath, FileMode.Create, FileAccess.Write);
                    StreamWriter wr = new StreamWriter(file);
                    wr.WriteLine(All_Item_Str);
                    wr.Close();
                    file.Close();
                }

                // Copies runtime values into the saveSet object as strings before it is
                // serialised; the resv_ slots are reused to hold these unrelated settings.
                UtilParam.saveSet.isFullUpdateOnSave = (UtilParam.isFullUpdateOnSave.ToString()??"");
                UtilParam.saveSet.resv_1 = (UtilParam.isUpgDefaultSet.ToString() ?? "");
                UtilParam.saveSet.resv_2 = (UtilParam.JoinATDefaultBaud.ToString() ?? "");
                UtilParam.saveSet.resv_3 = (HttpServer.baseUrl ?? "");
                // IsChecked is a nullable bool, and concatenating it with "" gives "True", "False"
                // or "" when it is null.
                UtilParam.saveSet.resv_4 = zaldetecCloudUseCtrEnable.IsChecked+"";
                UtilParam.saveSet.resv_5 = (UtilParam.ProductTestEnable.ToString() ?? "");

                string localSetInfoPath = UtilParam.Local_Connection_Information_Folder + "\\" + UtilParam.Local_Connection_Information_OB_Folder_URL;
                // The settings object is serialised to bytes and written as a hex string, so the
                // second file holds text rather than raw binary.
                byte[] arrayBefor = Util.ObjectToBytes(UtilParam.saveSet);
                string hexset = Util.ByteToHexStr(arrayBefor, arrayBefor.Length);
                if (!File.Exists(localSetInfoPath))
                {
                    FileStream file = new FileStream(localSetInfoPath, FileMode.Create, FileAccess.Write);
                    StreamWriter wr = new StreamWriter(file);
                    wr.Write(hexset);
                    wr.Flush();
                    wr.Close();
                    file.Close();
                }
                else
                {
                    FileStream file = new FileStream(localSetInfoPath, FileMode.Create, FileAccess.Write);
                    StreamWriter wr = new StreamWriter(file);
                    wr.WriteLine(hexset);
                    wr.Close();
                    file.Close();
                }
            }
            catch (Exception)
            {
                // Any failure in building or writing either file ends up here; it only updates the
                // red status text, and the process still exits below.
                viewModel.StatusText = "写入信息配置失败.";
                viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
            }
            // However the window is closed, the program ends: the endless loop in
            // debugRecordShowM and the hidden dialogs would otherwise keep it running.
            Environment.Exit(0);
        }

        private void btn_reflash(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Assigns a fresh collection instead of clearing the old one, so the bound port
                // list is replaced as a whole.
                viewModel.ConSerialViewE.ComPort = new System.Collections.ObjectModel.ObservableCollection<string>();
                string[] comAllPort = Util.getComPort();
                // When Util.getComPort returns null, the new collection stays empty and the status
                // still reports success.
                if (comAllPort == null)
                {
                    viewModel.ConSerialViewE.ComPort.Clear();
                }
                else
                {
                    for (int i = 0; i < comAllPort.Length; i++)
                    {
                        viewModel.ConSerialViewE.ComPort.Add(comAllPort[i]);
                    }
                    // The new collection clears the selection, so the first port is selected again
                    // whenever there is one.
                    if (comAllPort.Length > 0)
                    {
                        viewModel.ConSerialViewE.SelectedComPort = 0;
                    }
                }

                viewModel.StatusText = "刷新串口完成.";
                viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 255));
            }
            catch (Exception ex)
            {
                // Any exception during enumeration shows this red status message; the port
                // collection keeps whatever entries were added before the failure.
                viewModel.StatusText = "刷新串口列表失败，请重试.";
                viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
            }


        }

        /// <summary>
        /// Hides both child forms, collapses the SubShow panel and resets the mouse-down drag flag;
        /// any exception, such as a form not yet created, is swallowed.
        /// </summary>
        public void setChildFrmHide()
        {
            try
            {
                this.otherSetFrm.Hide();
                this.pollCustomFrm.Hide();
                SubShow.Visibility = Visibility.Collapsed;
                this._isMouseDown = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Enables or disables the port, baud, data bit, stop bit and parity controls and the
        /// refresh button together.
        /// </summary>
        public void setConBtn_Enable(bool isEnable)
        {
            // Dispatcher.Invoke runs the change synchronously on the UI thread, so callers on
            // worker threads, such as the baud probes, can use this method.
            Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    ComPort.IsEnabled = isEnable;
                    ComBaudRate.IsEnabled = isEnable;
                    ComDatabit.IsEnabled = isEnable;
                    ComStopBit.IsEnabled = isEnable;
                    ComPriay.IsEnabled = isEnable;
                    btn_reflash_com.IsEnabled = isEnable;
                }
                catch (Exception)
                {
                }
            }));
        }

        /// <summary>
        /// Probes baud rates by sending the literal text "+++" and checking the reply bytes. The
        /// baud argument is overwritten from the rate table on every pass. On success the port
        /// stays open and UtilParam.AutoBaudIndex still points at the matching rate.
        /// </summary>
        public bool testConBaudOld(string com, int baud, Parity parity, int dataBits, StopBits stopBits)
        {
            try
            {
                 // Cycles through rates until one matches or UtilParam.AutoBaudStatus becomes
                 // false; if it stays true and nothing ever answers, the loop never ends.
                 do
                 {
                    baud = UtilParam.comParam.baudRates[UtilParam.AutoBaudIndex];
                    Tool.UIUtil.AddDebugText("尝试串口波特率" + baud.ToString() + "...", Brushes.Orange);
                    this.write_lb_status("尝试串口波特率" + baud.ToString() + "...", Colors.Orange);
                    // Set false while probing so that probe replies are treated separately from
                    // normal received data; each return path sets it back to true.
                    UtilParam.is_uart_rev_show = false;

                     UtilParam.serialOperateService.OpenSerial(com, baud, parity, dataBits, stopBits);
                     // Makes two send-and-wait attempts at each rate before moving on.
                     for (int i = 0; i < 2; i++)
                     {
                     
                         UtilParam.serialOperateService.Serial.Write("+++");
                         int bufLen = 0;
                         int timeOut = 100;
                         List<byte> received = new List<byte>();
                         while (true)
                         {
                             // Takes a snapshot of the queue count and dequeues exactly that many
                             // bytes, so bytes that arrive meanwhile are picked up on the next
                             // pass.
                             bufLen = UtilParam.ringBufferRev.Count;
                             if (bufLen > 0)
                             {
                                    for (int num = 0; num < bufLen; num++)
                                    {
                                        received.Add(UtilParam.ringBufferRev.Dequeue());
                                     }
                             }
                             // timeOut only drops on passes where nothing arrived, and each pass
                             // waits about 1 ms. That allows roughly 100 idle passes here (300 in
                             // testConBaud) before giving up, and bytes arriving slowly keep
                             // extending the wait.
                             if (timeOut < 0)
                             {
                                    Console.WriteLine("超时退");
                                    break;
                             }
                             // Stops waiting once two or more bytes have arrived; a single byte is
                             // checked only after the timeout.
                             if (received.Count > 1)
                             {
                                 break;
                             }
                             if (bufLen == 0)
                             {
                                timeOut--;
                             }

                                // Checked on every pass so that clearing UtilParam.AutoBaudStatus
                                // from elsewhere aborts the probe within about 1 ms.
                                if (UtilParam.AutoBaudStatus == false)
                                {
                                    UtilParam.is_uart_rev_show = true;
                                    return false;
                                }
                                Util.delayMs(1);
                         }


                         // Accepts a lone byte 0x61; with two or more bytes, the reply is matched
                         // at its start or its end, so leading or trailing extra bytes are
                         // tolerated.
                         if (received.Count == 1)
                         {
                             if (received[0] == 0x61)
                             {
                                UtilParam.is_uart_rev_show = true;
                                Tool.UIUtil.AddDebugText("串口波特率匹配成功.", Brushes.Green);
                                return true;
                             }
                         }
                         else if (received.Count >= 2)
                         {
                             if (received[0] == 0x4F && received[1] == 0x4B)
                            {
                                UtilParam.is_uart_rev_show = true;
                                Tool.UIUtil.AddDebugText("串口波特率匹配成功.", Brushes.Green);
                                return true;
                            }
                            else if (received[0] == 0x61 || received[received.Count - 1] == 0x61)
                            {
                                UtilParam.is_uart_rev_show = true;
                                Tool.UIUtil.AddDebugText("串口波特率匹配成功.", Brushes.Green);
                                return true;
                            }
                            else if (received[received.Count-2] == 0x4F && received[received.Count - 1] == 0x4B)
                            {
                                UtilParam.is_uart_rev_show = true;
                                Tool.UIUtil.AddDebugText("串口波特率匹配成功.", Brushes.Green);
                                return true;
                            }
                        }
                         Thread.Sleep(1);

                     }
                     // No match at this rate: the port is force-closed before the next rate is
                     // opened.
                     UtilParam.serialOperateService.CloseSerialForce();
                     UtilParam.AutoBaudIndex++;
                     // The index wraps to 0 once it reaches 16, so the search restarts at the
                     // start of the table.
                     if (UtilParam.AutoBaudIndex == 16)
                     {
                        UtilParam.AutoBaudIndex = 0;
                     }
                }
                while (UtilParam.AutoBaudStatus);

                UtilParam.is_uart_rev_show = true;
                return false;
            }
            catch (Exception ex)
            {
                UtilParam.serialOperateService.CloseSerialForce();
                UtilParam.is_uart_rev_show = true;
                Tool.UIUtil.AddDebugText("尝试波特率失败,串口通信异常,请检查.", Brushes.Red);
                return false;
            }

        }
        /// <summary>
        /// Probes baud rates by sending a fixed hex frame and accepting the rate when the reply
        /// starts with the same first three bytes as the frame. As in testConBaudOld, the port
        /// stays open on success and UtilParam.AutoBaudIndex keeps the matching rate.
        /// </summary>
        public bool testConBaud(string com, int baud, Parity parity, int dataBits, StopBits stopBits)
        {
            try
            {
                // The frame is converted once, outside the loop, and the same bytes are sent at
                // every rate.
                var send_temp = Tool.FormatConvert.StrToHexByte("68 4A 52 00 00 45 2E");
                do
                {
                    baud = UtilParam.comParam.baudRates[UtilParam.AutoBaudIndex];
                    Tool.UIUtil.AddDebugText("尝试串口波特率" + baud.ToString() + "...", Brushes.Orange);
                    this.write_lb_status("尝试串口波特率" + baud.ToString() + "...", Colors.Orange);
                    UtilParam.is_uart_rev_show = false;

                    UtilParam.serialOperateService.OpenSerial(com, baud, parity, dataBits, stopBits);
                    // Sets how long to wait after a match before discarding the rest of the reply.
                    // At 9600 baud or above the wait is 100 ms.
                    int charTime = 100;
                    if (baud >= 9600)
                    {
                        charTime = 100;
                    }
                    else
                    {
                        // Below 9600 baud the wait grows as the rate drops, using integer
                        // arithmetic: 4800 gives 1500 - 750 = 750 ms, and 1200 gives 1500 - 187 =
                        // 1313 ms.
                        charTime = 1500 - 1500 * baud / 9600;
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        UtilParam.serialOperateService.Serial.Write(send_temp, 0, send_temp.Length);
                        int bufLen = 0;
                        // Allows a longer idle wait than testConBaudOld's 100 passes.
                        int timeOut = 300;
                        List<byte> received = new List<byte>();
                        while (true)
                        {
                            bufLen = UtilParam.ringBufferRev.Count;
                            if (bufLen > 0)
                            {
                                for (int num = 0; num < bufLen; num++)
                                {
                                    received.Add(UtilParam.ringBufferRev.Dequeue());
                                }
                            }
                            if (timeOut < 0)
                            {
                                Console.WriteLine("超时退");
                                break;
                            }
                            // Breaks early only when more than three bytes have arrived; exactly
                            // three bytes are checked after the timeout.
                            if (received.Count > 3)
                            {
                                break;
                            }
                            if (bufLen == 0)
                            {
                                timeOut--;
                            }

                            if (UtilParam.AutoBaudStatus == false)
                            {
                                UtilParam.is_uart_rev_show = true;
                                return false;
                            }
                            Util.delayMs(1);
                        }

                        // Compares only the first three received bytes with the first three sent
                        // bytes; the bytes after them are not checked.
                        if (received.Count >= 3 && received[0] == send_temp[0] && received[1] == send_temp[1] && received[2] == send_temp[2])
                        {
                            // Waits for the rest of the reply to arrive and then clears the queue,
                            // so those leftover bytes are not treated as normal received data once
                            // is_uart_rev_show is true again.
                            Util.delayMs(charTime);
                            UtilParam.ringBufferRev.Clear();
                            UtilParam.is_uart_rev_show = true;
                            Tool.UIUtil.AddDebugText("串口波特率匹配成功.", Brushes.Green);
                            return true;
                        }
                        Thread.Sleep(1);

                    }
                    // Closes the port and moves to the next rate after two failed attempts,
                    // wrapping the index to 0 once it reaches 16.
                    UtilParam.serialOperateService.CloseSerialForce();
                    UtilParam.AutoBaudIndex++;
                    if (UtilParam.AutoBaudIndex == 16)
                    {
                        UtilParam.AutoBaudIndex = 0;
                    }
                }
                while (UtilParam.AutoBaudStatus);

                UtilParam.is_uart_rev_show = true;
                return false;
            }
            catch (Exception ex)
            {
                // On any serial exception the port is force-closed, display is restored and false
                // is returned; AutoBaudIndex stays at the rate that failed.
                UtilParam.serialOperateService.CloseSerialForce();
                UtilParam.is_uart_rev_show = true;
                Tool.UIUtil.AddDebugText("尝试波特率失败,串口通信异常,请检查.", Brushes.Red);
                return false;
            }

        }
    }
}
