/*
 * Writes the device configuration edited in the window to a device on a serial port as AT command
 * lines, or sends one query or command picked by index, and runs on a worker thread.
 * Btn_SendSetATOrder_m first checks the port and configuration mode. For the save entry it then
 * walks the setting groups in a fixed order: copy values from controls into UtilParam.devEntity,
 * validate them, compare with devEntitRecordConfig, send through MainService.writeAT, pause, and
 * advance the progress bar. CopyDevUartFromView turns the serial combo indices into text fields
 * for that walk. Every exit calls setBtnEnable(this, true) and sets workStatus back to 0.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Windows.Markup;

using MiniDtu_Pro.Common;
using MiniDtu_Pro.Tool;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Models;
using System.Windows.Forms;

using ZXing;


namespace MiniDtu_Pro
{
    public partial class MainWindow : Window
    {
        #region 设置按钮处理

        /// <summary>
        /// Copies the device serial settings shown in the window into devEntity.uart. Called by
        /// the save (on its worker thread) and by the export.
        /// </summary>
        public void CopyDevUartFromView()
        {
            // Baud is copied as the view holds it, with no parsing or range check here. The save
            // path rejects only an empty string right after this call. Any other text, numeric or
            // not, reaches the AT+UART line unchanged and is compared as text with the recorded
            // baud.
            UtilParam.devEntity.uart.baud = viewModel.DevConSerialView.SelectedConComBaudRate;
            // Data bits come from a combo index: 0 gives "7" and 1 gives "8". Any other index,
            // such as -1 when nothing is selected, matches neither branch. In that case databit
            // keeps whatever value it held before, so a missing selection leaves the earlier value
            // in place instead of clearing it.
            if (viewModel.DevConSerialView.SelectedConComDataBit == 0)
            {
                UtilParam.devEntity.uart.databit = "7";
            }
            else if (viewModel.DevConSerialView.SelectedConComDataBit == 1)
            {
                UtilParam.devEntity.uart.databit = "8";
            }

            // Stop bits are reset to "1" before the index is tested. Index 0 and any unknown index
            // both end as "1", index 1 gives "1.5" and index 2 gives "2". Example: choosing index
            // 1 stores "1.5", which becomes the third field of the UART line, as in
            // AT+UART=9600,8,1.5,NONE,NONE.
            UtilParam.devEntity.uart.stopbit = "1";
            if (viewModel.DevConSerialView.SelectedConStopBit == 1)
            {
                UtilParam.devEntity.uart.stopbit = "1.5";
            }
            else if (viewModel.DevConSerialView.SelectedConStopBit == 2)
            {
                UtilParam.devEntity.uart.stopbit = "2";
            }
            // Parity uses the same reset-then-override shape: NONE first, then index 1 maps to ODD
            // and index 2 to EVEN. Unlike the data-bit mapping, an unexpected index never leaves
            // an earlier parity in place; it always falls back to NONE.
            UtilParam.devEntity.uart.parity = "NONE";
            if (viewModel.DevConSerialView.SelectedConComPrity == 1)
            {
                UtilParam.devEntity.uart.parity = "ODD";
            }
            else if (viewModel.DevConSerialView.SelectedConComPrity == 2)
            {
                UtilParam.devEntity.uart.parity = "EVEN";
            }
        }

        /// <summary>
        /// 设置按钮处理 线程池使用
        /// </summary>
        public void Btn_SendSetATOrder_m(object index_)
        {
            // One try wraps the whole method. Any exception not handled locally ends in the outer
            // catch, which shows a generic red failure and restores the shared flags. This
            // includes a non-int index_, an index outside WriteATOrderList, a null string field on
            // which Equals is called, and an exception that Dispatcher.Invoke passes back.
            try
            {
                // The parameter is object so the method fits a single-argument thread-pool
                // callback, and the cast unboxes it. A boxed value of any type other than int
                // throws InvalidCastException before anything is checked or sent.
                int index = (int)index_;
                // The entry's command text is read first. For any index other than save it is the
                // only line sent. For the save entry it is sent as the closing command after every
                // configuration group, so it reaches the device only when all groups went through
                // without a failed write.
                string atOrder = UtilParam.WriteATOrderList[index].order_str;
                
                
                //判断串口是否已经打开
                if (UtilParam.serialOperateService.Serial == null || !UtilParam.serialOperateService.Serial.IsOpen)
                {
                    // viewModel status properties are set through Dispatcher.Invoke, which queues
                    // the lambda on the UI thread and blocks this worker until it has run. The
                    // empty catch drops any error raised while setting them, so the state reset
                    // after the Invoke is still reached.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            viewModel.StatusText = "设备连接异常，请重新连接.";
                            // Color.FromRgb(255, 0, 0) is pure red. A new brush is created for
                            // each failure message here and in every later failure block, rather
                            // than one shared brush being reused.
                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }
                        catch (Exception ex)
                        {
                        }
                    }));
                    // Without this pair the buttons would stay in whatever state the caller left
                    // them and workStatus would keep its non-zero value. Every exit from this
                    // method sets both. is_uart_rev_show has not been changed yet at this point,
                    // so it is not reset here.
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                    return;
                }

                // The probe message is written before CheckIfInAtMode is called, so it stays
                // visible while the check runs. write_lb_status is called directly from the worker
                // here, while viewModel updates elsewhere in the method go through the dispatcher.
                write_lb_status("检测设备是否进入配置...", Colors.Gray);
                //判断当前设备是否已经是配置模式
                if (!MainService.CheckIfInAtMode())
                {
                    // A false result from CheckIfInAtMode aborts before any setting is written.
                    // The device is left exactly as it was, and the red message tells the user to
                    // put the device into configuration mode first.
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                    write_lb_status("设备未进入配置中，请先进入配置后操作.", Colors.Red);
                    return;
                }

                // A pause of packageIntervalPeriod separates the mode probe from the first write.
                // The same pause follows every successful write below, so consecutive AT lines are
                // spaced by at least this interval. A failed write returns at once without
                // pausing.
                Util.delayMs(UtilParam.packageIntervalPeriod);

                write_lb_status("操作中...", Colors.Gray);
                // The empty lambda still makes a synchronous round trip: Dispatcher.Invoke queues
                // it on the UI thread and waits. The worker does not continue until the dispatcher
                // has reached this item, after the items queued ahead of it.
                this.Dispatcher.Invoke((Action)(() =>
                {
                }));
                /*解析 再计算出返回字符长度*/
                int backLen = 0;
                // orderExecParam receives the reply text of the closing command through ref. It is
                // cleared again just before that call, and backLen is recomputed there too, so the
                // values set here are never read.
                string orderExecParam = "";

                
                

                // Only the save entry writes the configuration groups; any other index skips this
                // block and sends just its own command. The groups go out in a fixed order: UART,
                // pack length, pack time, APN, SDP, network AT, serial AT, the five channels, work
                // mode, poll settings, poll items, location, SIM mode, cache, low power and
                // restart time.
                if (index == (int)ATSetCmdIndex.Save)
                {

                    // From here on, the status line also changes for each group when
                    // is_show_progressBar_text is true. When it is false, this message stays while
                    // the progress bar alone shows how far the save has got.
                    write_lb_status("设备设置中...", Colors.Gray);




                    // The receive display is switched off for the length of the save. Every return
                    // from here on sets it back to true before leaving. Any new exit added inside
                    // the save must do the same, or the display stays off after the save ends.
                    UtilParam.is_uart_rev_show = false;
                    //串口设置
                    CopyDevUartFromView();

                    // Only the empty string is rejected. A null baud would make Equals throw and
                    // send control to the outer catch with the generic message instead of this
                    // one. Nothing has been written yet, so this failure leaves the device
                    // unchanged.
                    if (UtilParam.devEntity.uart.baud.Equals(""))
                    {
                        // The message asks for a non-empty serial value. The flag reset that
                        // follows turns back on the receive display that was switched off just
                        // above.
                        write_lb_status("串口值不能设置为空.", Colors.Red);
                        MainService.setBtnEnable(this, true);
                        UtilParam.workStatus = 0;
                        UtilParam.is_uart_rev_show = true;
                        return;
                    }


                    // Each field is compared as text with the recorded configuration. All four
                    // share one command, so a change to any single field, for example parity NONE
                    // to EVEN, resends all four. isFullUpdateOnSave forces the send even when
                    // nothing differs, and the flag has the same effect in every group below.
                    if ((!UtilParam.devEntitRecordConfig.uart.baud.Equals(UtilParam.devEntity.uart.baud)) ||
                        (!UtilParam.devEntitRecordConfig.uart.databit.Equals(UtilParam.devEntity.uart.databit)) ||
                        (!UtilParam.devEntitRecordConfig.uart.stopbit.Equals(UtilParam.devEntity.uart.stopbit)) ||
                        (!UtilParam.devEntitRecordConfig.uart.parity.Equals(UtilParam.devEntity.uart.parity)) ||
                        UtilParam.isFullUpdateOnSave)
                    {
                        // Per-step status text is optional. With is_show_progressBar_text false,
                        // the status line keeps the earlier message and only the progress bar
                        // moves.
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置串口基本信息中...", Colors.Gray);
                        }
                        // Example: baud 115200, databit "8", stopbit "1" and parity "EVEN" give
                        // AT+UART=115200,8,1,EVEN,NONE; the fifth field is always the constant
                        // NONE. Only order_str is passed to writeAT. index, info_str and back_len
                        // are not read in this method, here or in any ATOrder built below.
                        ATOrder uartConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+UART=" + UtilParam.devEntity.uart.baud + "," + UtilParam.devEntity.uart.databit + "," +
                            UtilParam.devEntity.uart.stopbit + "," + UtilParam.devEntity.uart.parity + "," + "NONE",
                            info_str = "串口设置",
                            back_len = 0
                        };

                        // writeAT reports success as a bool, and a false result stops the save
                        // here. Nothing already written is rolled back. A failure in a later group
                        // therefore leaves the earlier groups' new values on the device, while
                        // groups after the failing one are not sent.
                        if (!MainService.writeAT(uartConfigParameters.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    // This failure text is set on viewModel.StatusText and
                                    // StatusTextForeground directly, while other steps use
                                    // write_lb_status. Both styles of status reporting appear in
                                    // this method.
                                    viewModel.StatusText = "保存串口设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        // The pause sits inside the change branch, so an unchanged group costs no
                        // delay. Only groups that are actually sent add packageIntervalPeriod to
                        // the total time of the save.
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // Progress is set from the count before it is incremented. With
                            // readCount 0 and setATQty 40 the bar shows 100 * 1 / 40 = 2.5, and
                            // the next step shows 5. The step is taken whether or not the group
                            // was sent, so unchanged groups still move the bar. setATQty is read
                            // as given, while the number of steps here depends on channel types,
                            // SSL modes and work mode.
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    // readCount is a shared counter that this method only increments. It is not
                    // reset here, so the bar starts from whatever value the counter holds when the
                    // save begins.
                    DebugParam.readCount++;


                    //串口打包长度
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // The pack-length text box is read on the UI thread into devEntity. A
                            // null Text becomes "", which Convert.ToInt32 rejects with
                            // FormatException. Without the ?? a null would convert to 0 and fail
                            // the range test with the other message.
                            UtilParam.devEntity.uart.uartfl = uart_ComPackLen.Text ?? "";
                        }
                        catch (Exception ex)
                        {
                        }
                    }));
                    try
                    {
                        // This check runs after AT+UART may already have been written, so a bad
                        // pack length stops the save with the new UART line already on the device.
                        // The accepted range is 5 to 4096 inclusive. "4" and "4097" give the range
                        // message, while "abc" or a value beyond int range throw and give the
                        // message from the catch.
                        int packLen = Convert.ToInt32(UtilParam.devEntity.uart.uartfl);
                        if (packLen < 5 || packLen > 4096)
                        {
                            // The range message shows the accepted bounds 5 to 4096. The same
                            // three resets follow as on every failure inside the save.
                            write_lb_status("串口打包长度不能设置范围错误(5~4096).", Colors.Red);
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // This catch handles FormatException and OverflowException alike. Both are
                        // reported with one message, so the user is not told whether the text was
                        // not a number or was too large.
                        write_lb_status("串口打包长度不能设置错误请检查.", Colors.Red);
                        MainService.setBtnEnable(this, true);
                        UtilParam.workStatus = 0;
                        UtilParam.is_uart_rev_show = true;
                        return;
                    }

                    // Only the stored text is compared. "0100" and "100" therefore count as
                    // different and trigger a resend, even though they parse to the same number.
                    if ((!UtilParam.devEntitRecordConfig.uart.uartfl.Equals(UtilParam.devEntity.uart.uartfl)) || UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置串口打包长度中...", Colors.Gray);
                        }
                        // Example: a box holding 1024 gives AT+UARTFL=1024. The validated text
                        // itself is sent, not the parsed int. Convert.ToInt32 accepts white space
                        // around the digits, so " 1024" passes the range test and goes out with
                        // its leading space.
                        ATOrder uartfl = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+UARTFL=" + UtilParam.devEntity.uart.uartfl,
                            info_str = "串口打包长度设置",
                            back_len = 0
                        };

                        // A refused pack-length write stops the save after AT+UART. The message
                        // names the pack-length setting, so the user can tell which step the
                        // device refused.
                        if (!MainService.writeAT(uartfl.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "保存打包长度设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //串口打包时间
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // Pack time comes from its own text box on the UI thread, with the
                            // same null-to-empty rule. An empty box reaches the parse as "" and is
                            // reported through the catch.
                            UtilParam.devEntity.uart.uartft = uart_ComPackTime.Text ?? "";
                        }
                        catch (Exception ex)
                        {
                        }
                    }));
                    try
                    {
                        // The range is 0 to 500 inclusive, so unlike pack length, zero is
                        // accepted. "0" and "500" pass, while "-1" and "501" give the range
                        // message. Example: "20" passes and is later sent as AT+UARTFT=20.
                        int packTime = Convert.ToInt32(UtilParam.devEntity.uart.uartft);
                        if (packTime < 0 || packTime > 500)
                        {
                            write_lb_status("串口打包时间不能设置范围错误(0~500).", Colors.Red);
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        write_lb_status("串口打包时间不能设置错误请检查.", Colors.Red);
                        MainService.setBtnEnable(this, true);
                        UtilParam.workStatus = 0;
                        UtilParam.is_uart_rev_show = true;
                        return;
                    }

                    // Pack time has its own command and comparison. Changing only this box sends
                    // just AT+UARTFT, and neither AT+UART nor AT+UARTFL.
                    if ((!UtilParam.devEntitRecordConfig.uart.uartft.Equals(UtilParam.devEntity.uart.uartft)) || UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置串口打包时间中...", Colors.Gray);
                        }
                        ATOrder uartft = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+UARTFT=" + UtilParam.devEntity.uart.uartft,
                            info_str = "串口打包时间设置",
                            back_len = 0
                        };

                        if (!MainService.writeAT(uartft.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "保存打包时间设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //APN配置
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // All APN fields are gathered in one UI-thread call. enable defaults
                            // to OFF and becomes ON only when IsChecked is exactly true, so a null
                            // three-state value counts as OFF. If reading a control throws, the
                            // empty catch leaves the remaining fields as they were before this
                            // call.
                            UtilParam.devEntity.aPN.enable = "OFF";
                            if (ApnEnable.IsChecked == true)
                            {
                                UtilParam.devEntity.aPN.enable = "ON";
                            }

                            // Null text boxes become empty strings. An empty access point, user or
                            // password then compares equal to an empty recorded value and is sent
                            // as nothing between its commas.
                            UtilParam.devEntity.aPN.accessPoint = ApnAccessPoint.Text ?? "";
                            UtilParam.devEntity.aPN.username = ApnUserName.Text ?? "";
                            UtilParam.devEntity.aPN.pwd = ApnPwd.Text ?? "";
                            // The type is the combo's selected index turned into text. No
                            // selection gives "-1", which is compared and sent as is; index 2, for
                            // example, is sent as "2".
                            UtilParam.devEntity.aPN.type = ApnType.SelectedIndex + "";
                            // The private-network flag is "1" only for index 1. Index 0, -1 or any
                            // other index leaves it at "0".
                            UtilParam.devEntity.aPN.IsPrivateNetwork = "0";
                            if (ApnIsPrivateNetwork.SelectedIndex == 1)
                            {
                                UtilParam.devEntity.aPN.IsPrivateNetwork = "1";
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                    }));
                    // Six APN fields share one command. A difference in any one of them, such as
                    // only the user name, resends all six.
                    if ((!UtilParam.devEntitRecordConfig.aPN.enable.Equals(UtilParam.devEntity.aPN.enable)) ||
                        (!UtilParam.devEntitRecordConfig.aPN.accessPoint.Equals(UtilParam.devEntity.aPN.accessPoint)) ||
                        (!UtilParam.devEntitRecordConfig.aPN.username.Equals(UtilParam.devEntity.aPN.username)) ||
                        (!UtilParam.devEntitRecordConfig.aPN.pwd.Equals(UtilParam.devEntity.aPN.pwd)) ||
                        (!UtilParam.devEntitRecordConfig.aPN.type.Equals(UtilParam.devEntity.aPN.type)) ||
                        (!UtilParam.devEntitRecordConfig.aPN.IsPrivateNetwork.Equals(UtilParam.devEntity.aPN.IsPrivateNetwork)) ||
                        (UtilParam.isFullUpdateOnSave))
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置APN中...", Colors.Gray);
                        }
                        // Example: enabled, access point internet, no user or password, type 0 and
                        // public network give AT+APN=ON,internet,,,0,0. The fields appear in the
                        // order enable, access point, user, password, type, private flag, which is
                        // the order they were read from the controls.
                        ATOrder aPN = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+APN=" + UtilParam.devEntity.aPN.enable + "," + UtilParam.devEntity.aPN.accessPoint + "," +
                            UtilParam.devEntity.aPN.username + "," + UtilParam.devEntity.aPN.pwd + "," + UtilParam.devEntity.aPN.type + "," +
                            UtilParam.devEntity.aPN.IsPrivateNetwork,
                            info_str = "APN信息设置",
                            back_len = 0
                        };

                        // A refused APN line stops the save after the serial groups. Those stay
                        // written, and nothing from SDP onward is sent.
                        if (!MainService.writeAT(aPN.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "保存APN信息设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //SDP配置
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // The SDP switch is reduced to ON or OFF inside the UI call. If
                            // reading the check box fails, the catch swallows the error and
                            // sdpEnable keeps its previous value, which is then compared and
                            // possibly sent.
                            UtilParam.devEntity.sdpEnable = "OFF";
                            if (SdpEnable.IsChecked == true)
                            {
                                UtilParam.devEntity.sdpEnable = "ON";
                            }


                        }
                        catch (Exception ex)
                        {

                        }

                    }));
                    // This is a single-field comparison: AT+SDPEN goes out only when the recorded
                    // ON/OFF differs or a full update is forced. Example: ticking the box for a
                    // device recorded as OFF sends AT+SDPEN=ON.
                    if ((!UtilParam.devEntitRecordConfig.sdpEnable.Equals(UtilParam.devEntity.sdpEnable)) || UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置套接字分发协议使能中...", Colors.Gray);
                        }
                        ATOrder sdp = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+SDPEN=" + UtilParam.devEntity.sdpEnable,
                            info_str = "套接字分发协议使能设置",
                            back_len = 0
                        };
                        // A refused SDP line leaves UART, pack settings and APN written. It stops
                        // before the network and serial AT switches are sent.
                        if (!MainService.writeAT(sdp.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "保存套接字分发协议使能设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //NATEN配置
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // Network AT enable is read the same way from NetATEnable, and only an
                            // exactly-true check state gives ON. It becomes AT+NATEN=ON or
                            // AT+NATEN=OFF.
                            UtilParam.devEntity.netATEnable = "OFF";
                            if (NetATEnable.IsChecked == true)
                            {
                                UtilParam.devEntity.netATEnable = "ON";
                            }


                        }
                        catch (Exception ex)
                        {

                        }

                    }));
                    // Network AT enable uses the same single-field comparison as SDP, against
                    // devEntitRecordConfig.netATEnable.
                    if ((!UtilParam.devEntitRecordConfig.netATEnable.Equals(UtilParam.devEntity.netATEnable)) || UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置网络AT使能中...", Colors.Gray);
                        }
                        ATOrder natenConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+NATEN=" + UtilParam.devEntity.netATEnable,
                            info_str = "网络AT使能设置",
                            back_len = 0
                        };

                        if (!MainService.writeAT(natenConfigParameters.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "网络AT使能设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //UATEN配置
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // Serial AT enable follows the same pattern from UartATEnable, giving
                            // AT+UATEN=ON or OFF. SDP, network AT and serial AT each take one
                            // progress step whether or not their line is sent.
                            UtilParam.devEntity.uartATEnable = "OFF";
                            if (UartATEnable.IsChecked == true)
                            {
                                UtilParam.devEntity.uartATEnable = "ON";
                            }


                        }
                        catch (Exception ex)
                        {

                        }

                    }));
                    if ((!UtilParam.devEntitRecordConfig.uartATEnable.Equals(UtilParam.devEntity.uartATEnable)) || UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置串口AT使能中...", Colors.Gray);
                        }
                        ATOrder uatenConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+UATEN=" + UtilParam.devEntity.uartATEnable,
                            info_str = "串口AT使能设置",
                            back_len = 0
                        };

                        if (!MainService.writeAT(uatenConfigParameters.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "串口AT使能设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;


                    //CHANNE配置
                    Console.WriteLine(UtilParam.devEntity.poll.pollChild);
                    // The five command prefixes and five display labels are parallel arrays.
                    // Position i pairs AT+CHANNELA to AT+CHANNELE with its label. It also indexes
                    // channelEntityArr in both devEntity and devEntitRecordConfig, which therefore
                    // need at least five entries each.
                    string[] aTOrders = new string[] { "AT+CHANNELA=", "AT+CHANNELB=", "AT+CHANNELC=", "AT+CHANNELD=", "AT+CHANNELE=" };

                    // The labels appear only in status and failure text. None of them is sent to
                    // the device.
                    string[] channel_str_arr = new string[] { "通道A", "通道B", "通道C", "通道D", "智嵌云" };
                    // The loop has no increment clause; i advances only at the statement at the
                    // bottom of the body, and every early exit inside the body returns from the
                    // method. The lambdas below capture i and read the current channel, because
                    // Dispatcher.Invoke runs them synchronously before i changes.
                    for (int i = 0; i < aTOrders.Length; )
                    {

                        // The per-channel status names the channel being switched. The same label
                        // is reused in every message of this pass, so a failure can be traced to
                        // its channel.
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备切换" + channel_str_arr[i] + "中...", Colors.Gray);
                        }
                        // The channel line is sent on every save without any comparison. Example:
                        // enable ON, type MQTT and info flag OFF on the second pass give
                        // AT+CHANNELB=ON,MQTT,OFF. The registration, heartbeat and SSL lines that
                        // follow carry no channel letter and are sent right after this line, so
                        // they must stay after it in the loop.
                        ATOrder channelInfo = new ATOrder()
                        {
                            index = 0,
                            order_str = aTOrders[i] + UtilParam.devEntity.channelEntityArr[i].enable + "," + UtilParam.devEntity.channelEntityArr[i].con_type + "," + UtilParam.devEntity.channelEntityArr[i].send_info_enable,
                            info_str = "切换" + channel_str_arr[i] + "设置",
                            back_len = 0
                        };




                        // A refused channel line stops the whole save. Later channels are neither
                        // selected nor configured, and the work mode, poll, location and power
                        // groups are not sent.
                        if (!MainService.writeAT(channelInfo.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    // The failure text is built inside the lambda from the
                                    // captured i, so it names the channel that was being written
                                    // when the write was refused.
                                    viewModel.StatusText = "切换" + channel_str_arr[i] + "设置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        // This pause is unconditional because the channel line always goes out. In
                        // the gated groups, the pause sits inside the change branch instead.
                        Util.delayMs(UtilParam.packageIntervalPeriod);

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                // Each channel pass takes eleven fixed steps: the channel line,
                                // four registration items, five heartbeat items and SSL enable.
                                // SSL ON adds two steps for PEER, five for ALL or one for any
                                // other mode. An enabled channel adds two for TCP, six for HTTP,
                                // one for WEBSOCKET or nine for MQTT. Example: an enabled MQTT
                                // channel with SSL off takes 20 steps.
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //注册包使能

                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].registerPackEntity.enable.Equals(UtilParam.devEntity.channelEntityArr[i].registerPackEntity.enable)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "注册包使能中...", Colors.Gray);
                            }
                            // Registration enable is compared per channel index. A change on
                            // channel C alone sends AT+REGEN on the third pass only, right after
                            // AT+CHANNELC.
                            ATOrder registerEnConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+REGEN=" + UtilParam.devEntity.channelEntityArr[i].registerPackEntity.enable,
                                info_str = channel_str_arr[i] + "注册包使能设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(registerEnConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "注册包使能设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //注册包内容类型
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].registerPackEntity.contentType.Equals(UtilParam.devEntity.channelEntityArr[i].registerPackEntity.contentType)) ||
                           UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "注册包内容类型中...", Colors.Gray);
                            }
                            // The content type is sent as stored after AT+REGTP=, with no local
                            // check. A value the device refuses shows up only as a false writeAT
                            // result and the matching red message.
                            ATOrder registerContentTypeConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+REGTP=" + UtilParam.devEntity.channelEntityArr[i].registerPackEntity.contentType,
                                info_str = channel_str_arr[i] + "注册包内容类型设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(registerContentTypeConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "注册包内容类型设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //注册包发送方式
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].registerPackEntity.sendType.Equals(UtilParam.devEntity.channelEntityArr[i].registerPackEntity.sendType)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "注册包发送方式中...", Colors.Gray);
                            }
                            // Send mode has its own command and comparison, like the other
                            // registration fields. Editing only the send mode sends only AT+REGSND
                            // for that channel.
                            ATOrder registerSendConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+REGSND=" + UtilParam.devEntity.channelEntityArr[i].registerPackEntity.sendType,
                                info_str = channel_str_arr[i] + "注册包发送方式设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(registerSendConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "注册包发送方式设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //自定义注册信息
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].registerPackEntity.custInfo.Equals(UtilParam.devEntity.channelEntityArr[i].registerPackEntity.custInfo)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            // Custom registration data is compared in its stored form, before any
                            // hex conversion. Changing only the isHex flag while keeping the same
                            // text therefore sends nothing, unless a full update is forced.
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "自定义注册信息中...", Colors.Gray);
                            }

                            //Ascii或者HEX
                            string custInfo =UtilParam.devEntity.channelEntityArr[i].registerPackEntity.custInfo;
                            
                            // isHex is compared with the exact text "True", so any other value,
                            // including lower-case "true", takes the plain-text path. In hex mode
                            // spaces are removed first, and the remaining digits must pair up.
                            if (UtilParam.devEntity.channelEntityArr[i].registerPackEntity.isHex.Equals("True"))
                            {
                                string strtmp = custInfo.Replace(" ", "");
                                // Example: "31 32 3" becomes "31323", five digits, and is rejected
                                // before this field is sent; "31 32 33" becomes "313233" and
                                // passes. Only spaces are removed, so tabs or other separators
                                // stay in the string handed to StrToHexByte.
                                if (strtmp.Length % 2 != 0)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                   {
                                       try
                                       {
                                           viewModel.StatusText = channel_str_arr[i] + "自定义注册信息设置值错误,请检查.";
                                           viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                       }
                                       catch (Exception ex)
                                       {
                                       }
                                   }));
                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                // StrToHexByte is only reached after the even-length test, so from
                                // here it is never given an odd number of digits.
                                byte[] cusReg = FormatConvert.StrToHexByte(strtmp);
                                string cusRegstr = "";
                                // Each returned byte is widened to one char with the same code, so
                                // 0x31 becomes '1' and 0x0D becomes a carriage return. The command
                                // therefore carries the raw bytes as characters, not the hex
                                // digits that were typed.
                                for (int j = 0; j < cusReg.Length; j++)
                                {
                                    cusRegstr += (char)cusReg[j];
                                }
                                // Only the local copy custInfo is replaced. devEntity keeps the
                                // typed hex text, so the next save compares that typed form with
                                // the record again.
                                custInfo = cusRegstr;
                                
                            }

                            // Plain or converted, the text is appended after AT+REGDT= without
                            // quoting. An empty custInfo sends just AT+REGDT=.
                            ATOrder registerPackCustomContentConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+REGDT=" + custInfo,
                                info_str = channel_str_arr[i] + "自定义注册信息设置",
                                back_len = 0
                            };

                            // A refused registration-data line aborts in the middle of the
                            // channel. This channel's line and its earlier registration fields are
                            // already on the device, and the heartbeat and SSL lines are not sent.
                            if (!MainService.writeAT(registerPackCustomContentConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "自定义注册信息设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;


                        //心跳包使能
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].jumpPackEntity.enable.Equals(UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.enable)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "心跳包使能中...", Colors.Gray);
                            }
                            // Heartbeat settings mirror the registration group. Enable, send type,
                            // interval, data type and data each have their own command and
                            // comparison, and each costs one progress step.
                            ATOrder heartPackEnableConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+HEARTEN=" + UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.enable,
                                info_str = channel_str_arr[i] + "心跳包使能设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(heartPackEnableConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "心跳包使能设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;


                        //心跳包发送方式
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].jumpPackEntity.sendType.Equals(UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.sendType)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "心跳包发送方式中...", Colors.Gray);
                            }
                            ATOrder heartPackTypeConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+HEARTTP=" + UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.sendType,
                                info_str = channel_str_arr[i] + "心跳包发送方式设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(heartPackTypeConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "心跳包发送方式设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;



                        //心跳包发送间隔
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].jumpPackEntity.interval.Equals(UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.interval)) ||
                           UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "心跳包发送间隔中...", Colors.Gray);
                            }
                            // The interval is passed through as stored text after AT+HEARTTM=,
                            // with no range check. Pack length, pack time and the low-power
                            // timers, by contrast, are parsed and bounded before sending.
                            ATOrder heartPackTimeConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+HEARTTM=" + UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.interval,
                                info_str = channel_str_arr[i] + "心跳包发送间隔设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(heartPackTimeConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "心跳包发送间隔设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);

                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //心跳包数据类型配置
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].jumpPackEntity.data_type.Equals(UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.data_type)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "心跳包数据类型中...", Colors.Gray);
                            }
                            // The data type goes out as AT+HEARTSORT. It is a separate field from
                            // jumpPackEntity.isHex, and only isHex decides how the heartbeat data
                            // below is converted.
                            ATOrder commandSortConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+HEARTSORT=" + UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.data_type,
                                info_str = channel_str_arr[i] + "心跳包数据类型设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(commandSortConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "心跳包数据类型设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;


                        //心跳包数据
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].jumpPackEntity.data.Equals(UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.data)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "心跳包数据中...", Colors.Gray);
                            }
                            // dt starts as the stored data, which is also what the comparison
                            // above used. A change in the hex flag alone therefore does not cause
                            // this line to be sent.
                            string dt = UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.data;
                            // Heartbeat data follows the same hex rule as the registration text:
                            // spaces removed, an even digit count required, then each byte widened
                            // to a char. Example: "AA 55" becomes "AA55". If StrToHexByte returns
                            // 0xAA and 0x55, the line is AT+HEARTDT= followed by the two chars
                            // with those codes.
                            if (UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.isHex.Equals("True"))
                            {
                                string strtmp = dt.Replace(" ", "");
                                if (strtmp.Length % 2 != 0)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + "心跳包数据设置值错误,请检查.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));
                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                // As with the registration text, conversion is reached only after
                                // the odd-length check, so an odd count never gets here.
                                byte[] heartDataBytes = FormatConvert.StrToHexByte(strtmp);
                                string heartDataStr = "";
                                for (int j = 0; j < heartDataBytes.Length; j++)
                                {
                                    heartDataStr += (char)heartDataBytes[j];
                                }
                                // Only the local dt is replaced; jumpPackEntity.data keeps the
                                // typed text for later comparisons and saves.
                                dt = heartDataStr;

                            }

                            // In hex mode dt now holds raw chars, otherwise the stored text.
                            // Either way it follows AT+HEARTDT= without quoting.
                            ATOrder heartPackDataConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+HEARTDT=" + dt,
                                info_str = channel_str_arr[i] + "心跳包数据设置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(heartPackDataConfigParameters.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + "心跳包数据设置失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }




                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;
                        //MQTT-SSL与CA证书
                        if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTSSLEN.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLEN)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            // SSL enable is compared and sent per channel like the other fields.
                            // The certificate and mode steps that follow test only the current
                            // value being ON, not whether it changed.
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "MQTT SSL使能中...", Colors.Gray);
                            }
                            ATOrder mqtt_ssl_en = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+SSLEN=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLEN,
                                info_str = channel_str_arr[i] + "配置 MQTT SSL使能",
                                back_len = 0
                            };

                            if (!MainService.writeAT(mqtt_ssl_en.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT SSL使能失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        // With SSL ON the verification mode decides which files are sent. PEER
                        // sends the CA file only. ALL sends the CA file, client certificate,
                        // client key and an optional password file. Any other mode sends no file.
                        // AT+SSLAUTH is then sent in every case. None of these writes is gated by
                        // comparison, so they repeat on every save with SSL on.
                        if (UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLEN.Equals("ON"))
                        {
                            //认证模式


                            if (UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTVerificationMode.Equals("PEER"))
                            {
                                // The one-byte buffer is a placeholder. On success it is replaced
                                // by the file bytes, and every failure path returns before the
                                // buffer is used.
                                byte[] fileContent = new byte[1];
                                try
                                {
                                    // An empty path gets its own message before any file access.
                                    // The user therefore sees that no CA path was given, rather
                                    // than a file-open error.
                                    if (UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTCACert.Equals(""))
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                 viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL CA证书 路径不能为空.";
                                                 viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    // FileMode.Open with read access throws when the file is
                                    // missing or cannot be opened for reading. That exception goes
                                    // to the catch below and is reported with the general CA
                                    // failure message for this channel.
                                    FileStream file = new FileStream(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTCACert, FileMode.Open, FileAccess.Read);
                                    BinaryReader reader = new BinaryReader(file, Encoding.UTF8);
                                    int fileLength = (int)file.Length;
                                    // Files larger than 4096 bytes are refused: a 4096-byte file
                                    // passes, a 4097-byte file does not. The reader is closed
                                    // before the message is shown, and closing it also closes the
                                    // underlying stream.
                                    if (fileLength > 4 * 1024)
                                    {
                                        reader.Close();
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL CA证书失败(超出最大长度).";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    // ReadBytes returns raw bytes up to the given count. The UTF-8
                                    // encoding given to the reader affects only character reads
                                    // and plays no part here.
                                    fileContent = reader.ReadBytes(fileLength);
                                    reader.Close();
                                    
                                }
                                catch (Exception ex)
                                {
                                    // This catch also covers errors raised while reading. It
                                    // reports the general CA message, naming the channel through
                                    // the same captured i.
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL CA证书失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex1)
                                        {
                                        }
                                    }));
                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                string contentcertCA = "";
                                // Bytes are widened one-to-one into chars. A 1200-byte file
                                // therefore yields a 1200-char string, and any line breaks in the
                                // file travel inside the single AT+SSLCRT command.
                                for (int j = 0; j < fileContent.Length; j++)
                                {
                                    contentcertCA += (char)fileContent[j];
                                }


                                // Slot 0 of AT+SSLCRT carries the CA. The ALL branch reuses slot 0
                                // and adds slots 1, 2 and 3 for the client certificate, key and
                                // password.
                                ATOrder certSSLPackConfigParameters_ca = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+SSLCRT=0," + contentcertCA,
                                    info_str = channel_str_arr[i] + "配置 MQTT SSL CA证书",
                                    back_len = 0
                                };

                                // A refused CA line stops the save before the verification mode is
                                // sent, so no AT+SSLAUTH line goes out for this channel.
                                if (!MainService.writeAT(certSSLPackConfigParameters_ca.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT SSL CA证书失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }));
                                // In the PEER branch this is the only step besides the mode line,
                                // so PEER adds two steps in all.
                                DebugParam.readCount++;

                            }
                            else if (UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTVerificationMode.Equals("ALL"))
                            {
                                //CA证书
                                byte[] fileContent = new byte[1];
                                // The ALL branch repeats the CA read of the PEER branch. It then
                                // reads two or three more files the same way: empty-path check,
                                // open, 4096-byte cap, byte-to-char copy, send, pause, step. A
                                // failure at any file stops the save, and the files already sent
                                // stay on the device.
                                try
                                {
                                    if (UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTCACert.Equals(""))
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] +"配置 MQTT SSL CA证书 路径不能为空.";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    FileStream file = new FileStream(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTCACert, FileMode.Open, FileAccess.Read);
                                    BinaryReader reader = new BinaryReader(file, Encoding.UTF8);
                                    int fileLength = (int)file.Length;
                                    if (fileLength > 4 * 1024)
                                    {
                                        reader.Close();
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL CA证书失败(超出最大长度).";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    fileContent = reader.ReadBytes(fileLength);
                                    reader.Close();

                                }
                                catch (Exception ex)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText =channel_str_arr[i] + "配置 MQTT SSL CA证书失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex1)
                                        {
                                        }
                                    }));
                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                string contentcertCA = "";
                                for (int j = 0; j < fileContent.Length; j++)
                                {
                                    contentcertCA += (char)fileContent[j];
                                }


                                ATOrder certSSLPackConfigParameters_ca = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+SSLCRT=0," + contentcertCA,
                                    info_str = channel_str_arr[i] + "配置 MQTT SSL CA证书",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(certSSLPackConfigParameters_ca.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT SSL CA证书.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }));
                                DebugParam.readCount++;
                                //客户端证书
                                byte[] CRTClientCert_fileContent = new byte[1];
                                try
                                {
                                    // The client certificate path is required in ALL mode. An
                                    // empty path stops the save after the CA has already been
                                    // sent.
                                    if (UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTClientCert.Equals(""))
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL CA证书 客户端证书不能为空.";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    // The client certificate is read through its own stream and
                                    // reader, under the same 4096-byte cap and with the same
                                    // open-failure handling as the CA.
                                    FileStream CRTClientCertfile = new FileStream(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTClientCert, FileMode.Open, FileAccess.Read);
                                    BinaryReader CRTClientCertreader = new BinaryReader(CRTClientCertfile, Encoding.UTF8);
                                    int fileLength = (int)CRTClientCertfile.Length;
                                    if (fileLength > 4 * 1024)
                                    {
                                        CRTClientCertreader.Close();
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL 客户端证书失败(超出最大长度).";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    CRTClientCert_fileContent = CRTClientCertreader.ReadBytes(fileLength);
                                    CRTClientCertreader.Close();

                                }
                                catch (Exception ex)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL 客户端证书失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex1)
                                        {
                                        }
                                    }));
                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                string contentCRTClientCert = "";
                                for (int j = 0; j < CRTClientCert_fileContent.Length; j++)
                                {
                                    contentCRTClientCert += (char)CRTClientCert_fileContent[j];
                                }


                                // Example: a 900-byte client certificate file produces a line that
                                // starts AT+SSLCRT=1, followed by those 900 bytes as chars.
                                ATOrder CRTClientCertPackConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+SSLCRT=1," + contentCRTClientCert,
                                    info_str = channel_str_arr[i] + "配置 MQTT SSL 客户端证书",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(CRTClientCertPackConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT SSL 客户端证书失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }));
                                DebugParam.readCount++;
                                //客户端秘钥
                                byte[] CRTSecretKey_fileContent = new byte[1];
                                try
                                {
                                    // The client key path is required as well. With the CA and
                                    // client certificate already sent, an empty key path stops the
                                    // save with two files on the device.
                                    if (UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTSecretKey.Equals(""))
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL CA证书 客户端秘钥不能为空.";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    FileStream CRTSecretKeyfile = new FileStream(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTSecretKey, FileMode.Open, FileAccess.Read);
                                    BinaryReader CRTSecretKeyreader = new BinaryReader(CRTSecretKeyfile, Encoding.UTF8);
                                    int fileLength = (int)CRTSecretKeyfile.Length;
                                    if (fileLength > 4 * 1024)
                                    {
                                        CRTSecretKeyreader.Close();
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL 客户端秘钥失败(超出最大长度).";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    CRTSecretKey_fileContent = CRTSecretKeyreader.ReadBytes(fileLength);
                                    CRTSecretKeyreader.Close();

                                }
                                catch (Exception ex)
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL 客户端秘钥失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex1)
                                        {
                                        }
                                    }));
                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                string contentSecretKey = "";
                                for (int j = 0; j < CRTSecretKey_fileContent.Length; j++)
                                {
                                    contentSecretKey += (char)CRTSecretKey_fileContent[j];
                                }


                                // Slot 2 takes the key content, built the same way as the
                                // certificates.
                                ATOrder CRTSecretKeyPackConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+SSLCRT=2," + contentSecretKey,
                                    info_str = channel_str_arr[i] + "配置 MQTT SSL 客户端秘钥",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(CRTSecretKeyPackConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT SSL 客户端秘钥失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }));
                                DebugParam.readCount++;

                                // The password is optional: an empty MQTTSSLCRTPassword skips slot
                                // 3 entirely. A non-empty value is used as a file path, and that
                                // file's contents are sent, not the text of the field.
                                if (!UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTPassword.Equals(""))
                                {
                                    byte[] CRTPassword_fileContent = new byte[1];
                                    try
                                    {
                                        // No empty-path check is needed here because the test
                                        // above has already required a non-empty path.
                                        FileStream CRTPasswordfile = new FileStream(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTPassword, FileMode.Open, FileAccess.Read);
                                        BinaryReader CRTPasswordreader = new BinaryReader(CRTPasswordfile, Encoding.UTF8);
                                        int fileLength = (int)CRTPasswordfile.Length;
                                        if (fileLength > 4 * 1024)
                                        {
                                            CRTPasswordreader.Close();
                                            this.Dispatcher.Invoke((Action)(() =>
                                            {
                                                try
                                                {
                                                    viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL 密码失败(超出最大长度).";
                                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }));
                                            MainService.setBtnEnable(this, true);
                                            UtilParam.workStatus = 0;
                                            UtilParam.is_uart_rev_show = true;
                                            return;
                                        }
                                        CRTPassword_fileContent = CRTPasswordreader.ReadBytes(fileLength);
                                        CRTPasswordreader.Close();

                                    }
                                    catch (Exception ex)
                                    {
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + "配置 MQTT SSL 密码失败.";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex1)
                                            {
                                            }
                                        }));
                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }

                                    string contentPassword = "";
                                    for (int j = 0; j < CRTPassword_fileContent.Length; j++)
                                    {
                                        contentPassword += (char)CRTPassword_fileContent[j];
                                    }


                                    // Slot 3 carries the password file's bytes as chars, after the
                                    // same 4096-byte cap.
                                    ATOrder CRTPasswordPackConfigParameters = new ATOrder()
                                    {
                                        index = 0,
                                        order_str = "AT+SSLCRT=3," + contentPassword,
                                        info_str = channel_str_arr[i] + "配置 MQTT SSL 密码",
                                        back_len = 0
                                    };

                                    if (!MainService.writeAT(CRTPasswordPackConfigParameters.order_str))
                                    {
                                        /*更新失败界面提示*/
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT SSL 密码失败.";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));

                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }
                                    Util.delayMs(UtilParam.packageIntervalPeriod);
                                }
                                // This step is taken whether or not the password was sent. The ALL
                                // branch therefore always adds four file steps: CA, client
                                // certificate, key and password.
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }));
                                DebugParam.readCount++;
                            }
                            // The verification mode is sent as stored, e.g. AT+SSLAUTH=PEER or
                            // AT+SSLAUTH=ALL, and it comes after any files. The certificate
                            // material therefore reaches the device before the mode line.
                            ATOrder mqtt_ssl_Verification = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+SSLAUTH=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTVerificationMode,
                                info_str = channel_str_arr[i] + "配置 MQTT SSL 认证方式",
                                back_len = 0
                            };

                            // A refused mode line stops the save after any files have been sent
                            // and before the channel's type-specific block.
                            if (!MainService.writeAT(mqtt_ssl_Verification.order_str))
                            {
                                /*更新失败界面提示*/
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT SSL 认证方式失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                        }
                        // Type-specific blocks run only when the channel is enabled with exactly
                        // "ON" and its type string matches exactly. The comparisons are
                        // case-sensitive, so "tcp" matches no block, and the channel gets only the
                        // common commands.
                        if (UtilParam.devEntity.channelEntityArr[i].enable.Equals("ON") &&
                            UtilParam.devEntity.channelEntityArr[i].con_type.Equals("TCP"))
                        {
                            //TCP参数的设置
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].tcpEntity.type.Equals(UtilParam.devEntity.channelEntityArr[i].tcpEntity.type)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].tcpEntity.serverIp.Equals(UtilParam.devEntity.channelEntityArr[i].tcpEntity.serverIp)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].tcpEntity.port.Equals(UtilParam.devEntity.channelEntityArr[i].tcpEntity.port)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "TCP参数中...", Colors.Gray);
                                }
                                // TCP type, server and port share AT+TCP. Example: type T, server
                                // S and port 5000 give AT+TCP=T,S,5000. A change in any one of the
                                // three resends all three.
                                ATOrder tcpPackConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+TCP=" + UtilParam.devEntity.channelEntityArr[i].tcpEntity.type + "," + UtilParam.devEntity.channelEntityArr[i].tcpEntity.serverIp + "," + UtilParam.devEntity.channelEntityArr[i].tcpEntity.port,
                                    info_str = channel_str_arr[i] + "TCP参数设置",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(tcpPackConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " TCP参数设置失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);

                            }
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            // The TCP block adds two progress steps whether or not either of its
                            // lines goes out.
                            DebugParam.readCount++;

                            //TCP备份参数的设置（是否启用，备份服务器）

                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].tcpEntity.backUpEnable.Equals(UtilParam.devEntity.channelEntityArr[i].tcpEntity.backUpEnable)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].tcpEntity.backUpserverIp.Equals(UtilParam.devEntity.channelEntityArr[i].tcpEntity.backUpserverIp)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].tcpEntity.backUpport.Equals(UtilParam.devEntity.channelEntityArr[i].tcpEntity.backUpport)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "TCP备份参数设置中...", Colors.Gray);
                                }
                                // The backup line joins enable, backup server and backup port,
                                // e.g. AT+TCPBK=ON,S,6000. Its comparison covers the same three
                                // fields.
                                ATOrder tcpBackupConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+TCPBK=" + UtilParam.devEntity.channelEntityArr[i].tcpEntity.backUpEnable + "," + UtilParam.devEntity.channelEntityArr[i].tcpEntity.backUpserverIp + "," + UtilParam.devEntity.channelEntityArr[i].tcpEntity.backUpport,
                                    info_str = channel_str_arr[i] + "TCP 备份参数设置",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(tcpBackupConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " TCP保活参数设置失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                        }



                        // The HTTP block writes six settings in order: method, head, server and
                        // port, header-return flag, timeout and backup server. Each has its own
                        // comparison and progress step.
                        if (UtilParam.devEntity.channelEntityArr[i].enable.Equals("ON") &&
                            UtilParam.devEntity.channelEntityArr[i].con_type.Equals("HTTP"))
                        {
                            //HTTP请求方式
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.method.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.method)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "HTTP 请求方式设置中...", Colors.Gray);
                                }
                                // The method is sent as stored after AT+HTPTP=, with no mapping
                                // from a display name.
                                ATOrder httpMethodConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+HTPTP=" + UtilParam.devEntity.channelEntityArr[i].httpEntity.method,
                                    info_str = channel_str_arr[i] + "HTTP 请求方式",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(httpMethodConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " HTTP 请求方式设置失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);

                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //HEAD
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.head.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.head)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "HTTP 设置 HTTP协议HEAD信息中...", Colors.Gray);
                                }
                                // An empty head is replaced by one space, so the line becomes
                                // "AT+HTPHD= " instead of ending at the equals sign. A non-empty
                                // head is sent unchanged with nothing appended. The comparison
                                // uses the stored head, so the padding has no effect on when the
                                // line is sent.
                                string head = "";
                                if (UtilParam.devEntity.channelEntityArr[i].httpEntity.head.Equals(""))
                                {
                                    head = " ";
                                }
                                ATOrder httpHeadConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+HTPHD=" + UtilParam.devEntity.channelEntityArr[i].httpEntity.head + head,
                                    info_str = channel_str_arr[i] + "HTTP  设置 HTTP 协议 HEAD 信息",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(httpHeadConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " HTTP 设置 HTTP 协议 HEAD 信息失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);

                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //HTTP设置服务器和端口
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.serverIp.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.serverIp)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.port.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.port)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "HTTP 设置目标服务器地址和端口中...", Colors.Gray);
                                }
                                // Server and port go out together, e.g. server S and port 80 give
                                // AT+HTPSV=S,80. A change in either one resends both.
                                ATOrder httpServerConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+HTPSV=" + UtilParam.devEntity.channelEntityArr[i].httpEntity.serverIp + "," + UtilParam.devEntity.channelEntityArr[i].httpEntity.port,
                                    info_str = channel_str_arr[i] + "HTTP  设置 目标服务器地址和端口",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(httpServerConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " HTTP 设置 目标服务器地址和端口 信息失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);

                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //HTTP是否使能返回包头
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.pk.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.pk)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "HTTP是否使能返回包头中...", Colors.Gray);
                                }
                                // The header-return flag pk is sent as stored after AT+HTPPK=.
                                ATOrder httpPackStyleConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+HTPPK=" + UtilParam.devEntity.channelEntityArr[i].httpEntity.pk,
                                    info_str = channel_str_arr[i] + "HTTP  设置 是否使能返回包头",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(httpPackStyleConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " HTTP 设置 是否使能返回包头失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //HTTP超时时间
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.tim.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.tim)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "HTTP 设置超时时间...", Colors.Gray);
                                }
                                // The timeout is sent as stored text after AT+HTPTIM=, with no
                                // local range check.
                                ATOrder httpTimeoutConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+HTPTIM=" + UtilParam.devEntity.channelEntityArr[i].httpEntity.tim,
                                    info_str = channel_str_arr[i] + "HTTP 设置超时时间",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(httpTimeoutConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " HTTP 设置超时时间失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);

                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //HTTP设置备份服务器
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.backUpEnable.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.backUpEnable)) ||
                                (!UtilParam.devEntitRecordConfig.channelEntityArr[i].httpEntity.backUpServerIp.Equals(UtilParam.devEntity.channelEntityArr[i].httpEntity.backUpServerIp)) ||
                                UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "HTTP 设置备份服务器...", Colors.Gray);
                                }
                                // The HTTP backup line carries only enable and server, e.g.
                                // AT+HTPBKSV=ON,S. Unlike the TCP and MQTT backup lines, it has no
                                // port field.
                                ATOrder httpBackupServersConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+HTPBKSV=" + UtilParam.devEntity.channelEntityArr[i].httpEntity.backUpEnable + "," + UtilParam.devEntity.channelEntityArr[i].httpEntity.backUpServerIp,
                                    info_str = channel_str_arr[i] + "HTTP 设置备份服务器",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(httpBackupServersConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " HTTP 设置备份服务器失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;
                        }
                        // WEBSOCKET is matched exactly in upper case, like the other type strings.
                        if (UtilParam.devEntity.channelEntityArr[i].enable.Equals("ON") &&
                        UtilParam.devEntity.channelEntityArr[i].con_type.Equals("WEBSOCKET"))
                        {
                            //websocket协议的设置/
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].webSocketEntity.pack_type.Equals(UtilParam.devEntity.channelEntityArr[i].webSocketEntity.pack_type)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].webSocketEntity.main_server_url.Equals(UtilParam.devEntity.channelEntityArr[i].webSocketEntity.main_server_url)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].webSocketEntity.backups_server_url.Equals(UtilParam.devEntity.channelEntityArr[i].webSocketEntity.backups_server_url)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].webSocketEntity.backups_server_enable.Equals(UtilParam.devEntity.channelEntityArr[i].webSocketEntity.backups_server_enable)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "配置websocket中...", Colors.Gray);
                                }
                                // When the backup server is enabled, its URL must be non-empty.
                                // This check sits inside the change branch, so it runs only when a
                                // websocket field changed or a full update is forced. An unchanged
                                // configuration is not checked again.
                                if (UtilParam.devEntity.channelEntityArr[i].webSocketEntity.backups_server_enable.Equals("ON") && UtilParam.devEntity.channelEntityArr[i].webSocketEntity.backups_server_url.Equals(""))
                                {
                                    this.Dispatcher.Invoke((Action)(() =>
                                   {
                                       try
                                       {
                                           viewModel.StatusText = channel_str_arr[i] + " 配置websocket设置失败(备份服务器不能为空).";
                                           viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                       }
                                       catch (Exception ex)
                                       {
                                       }
                                   }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                // All four websocket fields share one line in the order pack type,
                                // main URL, backup enable, backup URL. Example:
                                // AT+WEBSOCKET=P,U1,OFF, with an empty last field when no backup
                                // URL is set.
                                ATOrder webSocketConfigParameters = new ATOrder()
                                {

                                    index = 0,
                                    order_str = "AT+WEBSOCKET=" + UtilParam.devEntity.channelEntityArr[i].webSocketEntity.pack_type + "," + UtilParam.devEntity.channelEntityArr[i].webSocketEntity.main_server_url + "," + UtilParam.devEntity.channelEntityArr[i].webSocketEntity.backups_server_enable + "," + UtilParam.devEntity.channelEntityArr[i].webSocketEntity.backups_server_url,
                                    info_str = channel_str_arr[i] + "配置websocket",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(webSocketConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText =channel_str_arr[i] + " 配置websocket设置失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }



                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                        }

                        // The MQTT block writes server, user, password, client ID, keep-alive
                        // settings, will, four subscriptions, four publishes and backup, in that
                        // order. That makes nine progress steps, with the subscriptions and the
                        // publishes counting as one step each.
                        if (UtilParam.devEntity.channelEntityArr[i].enable.Equals("ON") &&
                            UtilParam.devEntity.channelEntityArr[i].con_type.Equals("MQTT"))
                        {
                            //MQTT的设置
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTSVRIP.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSVRIP)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTSVRPORT.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSVRPORT)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "MQTT 服务器地址和端口中...", Colors.Gray);
                                }
                                // MQTT server and port share AT+MQTTSVR, e.g. server S and port
                                // 1883 give AT+MQTTSVR=S,1883.
                                ATOrder mqttSeverConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTSVR=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSVRIP + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSVRPORT,
                                    info_str = channel_str_arr[i] + "配置 MQTT 服务器地址和端口",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(mqttSeverConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置MQTT 服务器地址和端口失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);

                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;


                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTUSER.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTUSER)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "MQTT 用户名中...", Colors.Gray);
                                }
                                // User name, password and client ID each have their own line and
                                // comparison. An empty user name sends just AT+MQTTUSER=.
                                ATOrder mqttUserConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTUSER=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTUSER,
                                    info_str = channel_str_arr[i] + "配置 MQTT 用户名",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(mqttUserConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT 用户名失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTPSW.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPSW)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "MQTT 密码中...", Colors.Gray);
                                }
                                // The password line goes out only when MQTTPSW differs from the
                                // record or a full update is forced.
                                ATOrder mqttPasswordConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTPSW=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPSW,
                                    info_str = channel_str_arr[i] + "配置 MQTT 密码",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(mqttPasswordConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i]+ " 配置 MQTT 密码失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTCID.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTCID)) ||
                               UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "MQTT 客户端ID中...", Colors.Gray);
                                }
                                // Client ID has its own command, so changing only the ID sends
                                // only AT+MQTTCID among the login lines.
                                ATOrder mqttIddConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTCID=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTCID,
                                    info_str = channel_str_arr[i] + "配置 MQTT 客户端 ID",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(mqttIddConfigParameters.order_str))
                                {

                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT 客户端 ID失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }



                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MqttKeepLive.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttKeepLive)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MqttClearSession.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttClearSession)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "MQTT KeepLive和ClearSession中...", Colors.Gray);
                                }
                                // Keep-alive and clear-session share one line, e.g. keep-alive 60
                                // and clear-session 1 give AT+MQTTCFG=60,1. A change in either one
                                // resends both.
                                ATOrder keepLiveConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTCFG=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttKeepLive + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttClearSession,
                                    info_str =channel_str_arr[i]+ "配置 MQTT KeepLive和ClearSession",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(keepLiveConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT KeepLive和ClearSession 失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }



                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //遗嘱信息
                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTWILL.enable.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.enable)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTWILL.theme.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.theme)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTWILL.qos.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.qos)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTWILL.isResv.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.isResv)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTWILL.content.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.content)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                if (UtilParam.is_show_progressBar_text)
                                {
                                    write_lb_status("设备设置" + channel_str_arr[i] + "MQTT 遗嘱中...", Colors.Gray);
                                }
                                // The will line joins enable, topic, QoS, isResv and content in
                                // that order, e.g. AT+MQTTWILL=ON,t,1,0,bye. A change in any of
                                // the five resends the whole line.
                                ATOrder mqttWillConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTWILL=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.enable + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.theme + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.qos + "," +
                                        UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.isResv + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTWILL.content,
                                    info_str = channel_str_arr[i]+ "配置 MQTT 遗嘱",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(mqttWillConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT 遗嘱失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }
                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //订阅
                            if (UtilParam.is_show_progressBar_text)
                            {
                                // The subscription status text is shown before the comparison, so
                                // it appears even when no subscription line is sent.
                                write_lb_status("设备设置" + channel_str_arr[i] + "MQTT 订阅中...", Colors.Gray);
                            }
                            // Four subscription slots are built on every save. The flag starts
                            // true and is cleared once any slot differs from the record or a full
                            // update is forced. All four lines are sent only when the flag has
                            // been cleared, so one changed slot resends all four, and no change
                            // sends none.
                            ATOrder[] mqttTopSubscription = new ATOrder[4];
                            bool mqttTopSubscriptionChange = true;
                            for (int q = 0; q < mqttTopSubscription.Length; q++)
                            {
                                if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].enable.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].enable)) ||
                                (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].theme.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].theme)) ||
                                (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].qos.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].qos)) ||
                                UtilParam.isFullUpdateOnSave)
                                {
                                    mqttTopSubscriptionChange = false;
                                }
                                // Slots are numbered from 1 in the command. Example: the second
                                // slot enabled on topic t with QoS 1 gives AT+MQTTSUBTP=2,ON,t,1.
                                // MQTTSUBTP_arr in both devEntity and the record therefore needs
                                // at least four entries.
                                mqttTopSubscription[q] = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTSUBTP=" + (q + 1) + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].enable + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].theme +
                                    "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSUBTP_arr[q].qos,
                                    info_str = channel_str_arr[i]+ "配置 MQTT 订阅 " + (q + 1),
                                    back_len = 0
                                };
                            }
                            if (!mqttTopSubscriptionChange)
                            {
                                // Each subscription line is written and followed by a pause in
                                // turn. The failure message names the slot as q + 1, read while q
                                // still holds the failing slot, because the Invoke runs at once.
                                for (int q = 0; q < mqttTopSubscription.Length; q++)
                                {
                                    if (!MainService.writeAT(mqttTopSubscription[q].order_str))
                                    {
                                        /*更新失败界面提示*/
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT 订阅" + (q + 1) + "失败.";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));

                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }

                                    Util.delayMs(UtilParam.packageIntervalPeriod);
                                }
                            }
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;

                            //发布
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备设置" + channel_str_arr[i] + "MQTT 发布中...", Colors.Gray);
                            }
                            // Publish slots follow the subscription pattern, with a fifth field,
                            // resv, in both the comparison and the line. The failure message here
                            // does not name the slot.
                            ATOrder[] mqttTopPublic = new ATOrder[4];
                            bool mqttTopPublicChange = true;
                            for (int q = 0; q < mqttTopPublic.Length; q++)
                            {
                                if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].enable.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].enable)) ||
                                (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].theme.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].theme)) ||
                                (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].qos.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].qos)) ||
                                (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].resv.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].resv)) ||
                                UtilParam.isFullUpdateOnSave)
                                {
                                    mqttTopPublicChange = false;
                                }
                                // Example: the first slot enabled on topic t with QoS 0 and resv 0
                                // gives AT+MQTTPUBTP=1,ON,t,0,0.
                                mqttTopPublic[q] = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTPUBTP=" + (q + 1) + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].enable + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].theme +
                                    "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].qos + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTPUBTP_arr[q].resv,
                                    info_str =channel_str_arr[i]+ "配置 MQTT 发布" + (q + 1),
                                    back_len = 0
                                };
                            }
                            if (!mqttTopPublicChange)
                            {
                                for (int q = 0; q < mqttTopPublic.Length; q++)
                                {
                                    // Each publish line is followed by a pause. The first refused
                                    // line stops the save, and the publish lines before it are
                                    // already sent.
                                    if (!MainService.writeAT(mqttTopPublic[q].order_str))
                                    {
                                        /*更新失败界面提示*/
                                        this.Dispatcher.Invoke((Action)(() =>
                                        {
                                            try
                                            {
                                                viewModel.StatusText = channel_str_arr[i] + " 配置 MQTT 发布失败.";
                                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }));

                                        MainService.setBtnEnable(this, true);
                                        UtilParam.workStatus = 0;
                                        UtilParam.is_uart_rev_show = true;
                                        return;
                                    }

                                    Util.delayMs(UtilParam.packageIntervalPeriod);
                                }
                            }
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;


                            //Backup


                            if ((!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MqttBackupEnable.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttBackupEnable)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MqttBackUpServerIp.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttBackUpServerIp)) ||
                            (!UtilParam.devEntitRecordConfig.channelEntityArr[i].mqttEntity.MqttBackUpPort.Equals(UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttBackUpPort)) ||
                            UtilParam.isFullUpdateOnSave)
                            {
                                // The MQTT backup line has no per-step status text. It joins
                                // enable, backup server and port, e.g. AT+MQTTBKSV=ON,S,1883.
                                ATOrder mqttBkConfigParameters = new ATOrder()
                                {
                                    index = 0,
                                    order_str = "AT+MQTTBKSV=" + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttBackupEnable + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttBackUpServerIp + "," + UtilParam.devEntity.channelEntityArr[i].mqttEntity.MqttBackUpPort,
                                    info_str = channel_str_arr[i] + "MQTT 设置备份服务器与端口",
                                    back_len = 0
                                };

                                if (!MainService.writeAT(mqttBkConfigParameters.order_str))
                                {
                                    /*更新失败界面提示*/
                                    this.Dispatcher.Invoke((Action)(() =>
                                    {
                                        try
                                        {
                                            viewModel.StatusText = channel_str_arr[i] + " MQTT 设置备份服务器与端口失败.";
                                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }));

                                    MainService.setBtnEnable(this, true);
                                    UtilParam.workStatus = 0;
                                    UtilParam.is_uart_rev_show = true;
                                    return;
                                }

                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                            DebugParam.readCount++;
                        }



                        // This is the only place i advances. After five passes, channels A to E
                        // have each been selected and written along with their type blocks.
                        i++;

                    }

                    //工作模式
                    if ((!UtilParam.devEntitRecordConfig.poll.WKMOD.Equals(UtilParam.devEntity.poll.WKMOD)) ||
                            UtilParam.isFullUpdateOnSave)
                    {
                        // Work mode is written after all channels. The poll block below tests the
                        // current WKMOD, not whether it changed, so a device already in POLL mode
                        // still has its poll settings checked on every save.
                        ATOrder modeConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+WKMOD=" + UtilParam.devEntity.poll.WKMOD,
                            info_str = "设置工作模式",
                            back_len = 0
                        };

                        // A refused work-mode line stops the save before any poll, location or
                        // power setting is sent.
                        if (!MainService.writeAT(modeConfigParameters.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "设置工作模式失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //POLL配置


                    if (UtilParam.devEntity.poll.WKMOD.Equals("POLL"))
                    {


                        // POLLSMART's three fields share one line, e.g. AT+POLLSMART=ON,10,60.
                        // This line is sent before the other poll fields are validated, so a bad
                        // interval found below leaves it already written.
                        if ((!UtilParam.devEntitRecordConfig.poll.pollSmart.AutoOptPollingEnabled.Equals(UtilParam.devEntity.poll.pollSmart.AutoOptPollingEnabled)) ||
                        (!UtilParam.devEntitRecordConfig.poll.pollSmart.MinInterval.Equals(UtilParam.devEntity.poll.pollSmart.MinInterval)) ||
                        (!UtilParam.devEntitRecordConfig.poll.pollSmart.MaxInterval.Equals(UtilParam.devEntity.poll.pollSmart.MaxInterval)) ||
                        UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备优化轮询配置中...", Colors.Gray);
                            }
                            ATOrder pollsmartConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLSMART=" + UtilParam.devEntity.poll.pollSmart.AutoOptPollingEnabled + "," + UtilParam.devEntity.poll.pollSmart.MinInterval + "," + UtilParam.devEntity.poll.pollSmart.MaxInterval,
                                info_str = "边缘查询 优化轮询配置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(pollsmartConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 优化轮询配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        try
                        {
                            // Four poll numbers are checked here. Message interval, full polling
                            // interval and timeout must be 1 to 65535; upload interval must be 0
                            // to 65535. Example: a message interval of "0" fails, an upload
                            // interval of "0" passes, and "70000" fails any of them.
                            int messageInterval = Convert.ToInt32(UtilParam.devEntity.poll.EachMessageInterval);
                            if (messageInterval > 65535 || messageInterval < 1)
                            {
                                // For the message interval, range failures and parse failures
                                // share one message, so the user is not told which kind of error
                                // it was.
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 每条信息间隔时间失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));
                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "边缘查询 每条信息间隔时间失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex1)
                                {
                                }
                            }));
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        try
                        {
                            // Full polling interval uses the same 1-to-65535 bound and the same
                            // shared message for range and parse failures.
                            int fullPollingInterval = Convert.ToInt32(UtilParam.devEntity.poll.FullPollingInterval);
                            if (fullPollingInterval > 65535 || fullPollingInterval < 1)
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 设置一次完整轮询间隔时间失败.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));
                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "边缘查询 设置一次完整轮询间隔时间失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex1)
                                {
                                }
                            }));
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        try
                        {
                            // Upload interval alone allows zero. Its range failure and parse
                            // failure use different messages.
                            int uploadInterval = Convert.ToInt32(UtilParam.devEntity.poll.UploadInterval);
                            if (uploadInterval > 65535 || uploadInterval < 0)
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 上传间隔值设置范围错误(0~65535).";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));
                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "边缘查询 上传间隔时间失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex1)
                                {
                                }
                            }));
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        try
                        {
                            // Timeout is bounded 1 to 65535. The combined poll line is built only
                            // after all four numbers pass.
                            int pollTimeout = Convert.ToInt32(UtilParam.devEntity.poll.Timeout);
                            if (pollTimeout > 65535 || pollTimeout < 1)
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 超时设置范围错误(1~65535).";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));
                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "边缘查询 超时时间错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex1)
                                {
                                }
                            }));
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        if ((!UtilParam.devEntitRecordConfig.poll.EachMessageInterval.Equals(UtilParam.devEntity.poll.EachMessageInterval)) ||
                            (!UtilParam.devEntitRecordConfig.poll.FullPollingInterval.Equals(UtilParam.devEntity.poll.FullPollingInterval)) ||
                            (!UtilParam.devEntitRecordConfig.poll.Timeout.Equals(UtilParam.devEntity.poll.Timeout)) ||
                            (!UtilParam.devEntitRecordConfig.poll.UploadInterval.Equals(UtilParam.devEntity.poll.UploadInterval)) ||
                            (!UtilParam.devEntitRecordConfig.poll.JsonFormat.Equals(UtilParam.devEntity.poll.JsonFormat)) ||
                            UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备边缘查询 整体配置中...", Colors.Gray);
                            }
                            // The line order is message interval, timeout, full polling interval,
                            // upload interval, JSON format, which differs from the comparison
                            // order above. Example: 100, 1000, 5000, 0 and 0 give
                            // AT+POLL=100,1000,5000,0,0.
                            ATOrder pollConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLL=" + UtilParam.devEntity.poll.EachMessageInterval + "," + UtilParam.devEntity.poll.Timeout + "," +
                                                        UtilParam.devEntity.poll.FullPollingInterval + "," + UtilParam.devEntity.poll.UploadInterval + "," +
                                                        UtilParam.devEntity.poll.JsonFormat,//0 modbus格式 1自定义json格式
                                info_str = "边缘查询 整体配置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(pollConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 整体配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //自定义JSON
                        if ((!UtilParam.devEntitRecordConfig.poll.pollCustomJson.UploadReferenceFormat.Equals(UtilParam.devEntity.poll.pollCustomJson.UploadReferenceFormat)) ||
                            UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备边缘查询 自定义JSON配置中...", Colors.Gray);
                            }
                            // The custom JSON format is sent as stored after AT+POLLCUSTOMJSON=,
                            // with its own comparison.
                            ATOrder pollCustomJsonConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLCUSTOMJSON=" + UtilParam.devEntity.poll.pollCustomJson.UploadReferenceFormat,
                                info_str = "边缘查询 自定义JSON配置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(pollCustomJsonConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 自定义JSON配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //边缘查询警报
                        if ((!UtilParam.devEntitRecordConfig.poll.POLLWARN.Equals(UtilParam.devEntity.poll.POLLWARN)) ||
                            UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备边缘查询 警报上传使能配置中...", Colors.Gray);
                            }
                            // Poll alarm upload enable has its own line and comparison, e.g.
                            // AT+POLLWARN=ON.
                            ATOrder PollWarnConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLWARN=" + UtilParam.devEntity.poll.POLLWARN,
                                info_str = "边缘查询 警报上传使能配置中",
                                back_len = 0
                            };

                            if (!MainService.writeAT(PollWarnConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 警报上传使能配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //精确小数位数
                        if ((!UtilParam.devEntitRecordConfig.poll.PRECISE_NUM.Equals(UtilParam.devEntity.poll.PRECISE_NUM)) ||
                            UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备边缘查询 精确小数点位数配置中...", Colors.Gray);
                            }
                            // The decimal-place count is sent as stored, e.g. AT+PRECISE_NUM=2,
                            // without a range check here.
                            ATOrder PrecisOnNumberConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+PRECISE_NUM=" + UtilParam.devEntity.poll.PRECISE_NUM,
                                info_str = "边缘查询 精确小数点位数配置中",
                                back_len = 0
                            };

                            if (!MainService.writeAT(PrecisOnNumberConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 精确小数点位数配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        DebugParam.readCount++;

                        //超时处理
                        if ((!UtilParam.devEntitRecordConfig.poll.POLLERRVALUE.Equals(UtilParam.devEntity.poll.POLLERRVALUE)) ||
                            UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("设备边缘查询 超时处理配置中...", Colors.Gray);
                            }
                            // The timeout-handling value is sent as stored after AT+POLLERRVALUE=.
                            // It is the last field compared inside the POLL block.
                            ATOrder POLLERRVALUEConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLERRVALUE=" + UtilParam.devEntity.poll.POLLERRVALUE,
                                info_str = "边缘查询 超时处理配置中",
                                back_len = 0
                            };

                            if (!MainService.writeAT(POLLERRVALUEConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 超时处理配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            try
                            {
                                progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                            }
                            catch (Exception ex)
                            {

                            }
                        }));
                        // The POLL block adds six progress steps in all, none of them outside POLL
                        // mode. setATQty is read as given, so the bar's final value differs
                        // between modes.
                        DebugParam.readCount++;
                    }


                    //边缘查询

                    // An empty list takes the else branch, whose second loop switches every slot OFF.
                    if (UtilParam.pollChildrenCur == null)
                    {
                        // With no current poll list, only slot 1 is switched OFF, with zeros in
                        // the numeric fields and NONE as the variable type; other slots are not
                        // written. Poll items are written whatever the work mode, because this
                        // block sits outside the POLL test.
                        ATOrder POLLITEMConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+POLLITEM=" + 1 + "," + "OFF," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + "NONE",
                            info_str = "边缘查询 配置每一条Poll.",
                            back_len = 0
                        };

                        // A refused OFF line for slot 1 stops the save before the location, SIM,
                        // cache and power groups.
                        if (!MainService.writeAT(POLLITEMConfigParameters.order_str))
                        {

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "边缘查询 配置每一条Poll错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                    }
                    else
                    {
                        // Each listed item gets five lines in a fixed order: definition, formula,
                        // warning bounds, replacement pair and key-value template, each followed
                        // by a pause. None of them is compared with the record, so every save
                        // rewrites them. Three items mean fifteen lines.
                        for (int i = 0; i < UtilParam.pollChildrenCur.Count; i++)
                        {
                            // Example: an item in slot 1 with key T, slave 1, function 3, register
                            // 0 and type FLOAT gives AT+POLLITEM=1,ON,T,1,3,0,FLOAT.
                            ATOrder POLLITEMConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLITEM=" + (i + 1) + "," + "ON," + UtilParam.pollChildrenCur[i].Key + "," + UtilParam.pollChildrenCur[i].SlaveAddr + "," + UtilParam.pollChildrenCur[i].Code + "," +
                                                                                UtilParam.pollChildrenCur[i].RegisterAddress + "," + UtilParam.pollChildrenCur[i].VariableType,
                                info_str = "边缘查询 配置 " + (i + 1) + " 条Poll .",
                                back_len = 0
                            };

                            // A refused item line stops the save part-way through the list. Slots
                            // before it hold the new items, and later slots are not written.
                            if (!MainService.writeAT(POLLITEMConfigParameters.order_str))
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 配置 " + (i + 1) + " 条Poll错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                            // Formula k and b are joined as text after the slot number, e.g.
                            // AT+POLLFORMULA=1,0.5,0 when k is 0.5 and b is 0.
                            ATOrder POLLFORMULAConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLFORMULA=" + (i + 1) + "," + UtilParam.pollChildrenCur[i].Formula_k + "," + UtilParam.pollChildrenCur[i].Formula_b,
                                info_str = "边缘查询 配置 " + (i + 1) + " 条Poll 计算公式 .",
                                back_len = 0
                            };

                            if (!MainService.writeAT(POLLFORMULAConfigParameters.order_str))
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 配置 " + (i + 1) + " 条Poll 计算公式错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);

                            // Warning bounds go out as min then max, e.g. AT+POLLITEMWARN=1,0,100.
                            ATOrder POLLITEMWARNConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLITEMWARN=" + (i + 1) + "," + UtilParam.pollChildrenCur[i].Warm_Min + "," + UtilParam.pollChildrenCur[i].Warm_Max,
                                info_str = "边缘查询 配置 " + (i + 1) + " 条Poll 阈值 .",
                                back_len = 0
                            };

                            if (!MainService.writeAT(POLLITEMWARNConfigParameters.order_str))
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 配置 " + (i + 1) + " 条Poll 阈值错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);

                            // The replacement key and value pair, then the key-value template, are
                            // the last two lines for each item.
                            ATOrder POLLREPLAYConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLREPLAY=" + (i + 1) + "," + UtilParam.pollChildrenCur[i].ReplacementKey + "," + UtilParam.pollChildrenCur[i].ReplacementVal,
                                info_str = "边缘查询 配置 " + (i + 1) + " 条Poll 替换字符 .",
                                back_len = 0
                            };

                            if (!MainService.writeAT(POLLREPLAYConfigParameters.order_str))
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 配置 " + (i + 1) + " 条Poll 替换字符错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);

                            ATOrder POLLITEMREPLAYConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLITEMREPLAY=" + (i + 1) + "," + UtilParam.pollChildrenCur[i].KeyValueTemplate,
                                info_str = "边缘查询 配置 " + (i + 1) + " 条Poll 替换字符 下发整体模版.",
                                back_len = 0
                            };

                            if (!MainService.writeAT(POLLITEMREPLAYConfigParameters.order_str))
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 配置 " + (i + 1) + " 条Poll 替换字符（下发整体模版）错误 .";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);

                        }

                        // Remaining slots up to devEntity.poll.pollChild.Length are switched OFF.
                        // With three items and ten slots, this writes slots 4 to 10. If the list
                        // is as long as pollChild or longer, the loop does not run.
                        for (int i = UtilParam.pollChildrenCur.Count; i < UtilParam.devEntity.poll.pollChild.Length; i++)
                        {
                            ATOrder POLLITEMConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+POLLITEM=" + (i + 1) + "," + "OFF," + 0 + "," + 0 + "," + 0 + "," + 0 + "," + "NONE",
                                info_str = "边缘查询 配置 " + (i + 1) + " 条Poll .",
                                back_len = 0
                            };
                            // The OFF lines use the same zero-and-NONE form as the null-list case,
                            // numbered from the first unused slot.
                            if (!MainService.writeAT(POLLITEMConfigParameters.order_str))
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "边缘查询 配置 " + (i + 1) + " 条Poll错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }

                    }

                    // The whole poll-item block counts as one progress step, however many lines it
                    // sent.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;


                    // An extra pause separates the poll items from the location group. It comes on
                    // top of any pause that followed the last item line.
                    Util.delayMs(UtilParam.packageIntervalPeriod);

                    //定位配置
                    if ((!UtilParam.devEntitRecordConfig.locate.Enable.Equals(UtilParam.devEntity.locate.Enable)) ||
                        (!UtilParam.devEntitRecordConfig.locate.UploadTarget.Equals(UtilParam.devEntity.locate.UploadTarget)) ||
                        (!UtilParam.devEntitRecordConfig.locate.UploadInterval.Equals(UtilParam.devEntity.locate.UploadInterval)) |
                        (!UtilParam.devEntitRecordConfig.locate.LocationInterval.Equals(UtilParam.devEntity.locate.LocationInterval)) ||
                        UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备定位配置中...", Colors.Gray);
                        }
                        // Location enable, upload target, upload interval and location interval
                        // share one line, e.g. AT+LOCATION=ON,1,60,30.
                        ATOrder locationConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+LOCATION=" + UtilParam.devEntity.locate.Enable + "," + UtilParam.devEntity.locate.UploadTarget + "," + UtilParam.devEntity.locate.UploadInterval + "," + UtilParam.devEntity.locate.LocationInterval,
                            info_str = "定位配置",
                            back_len = 0
                        };

                        if (!MainService.writeAT(locationConfigParameters.order_str))
                        {

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "定位配置错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //SIM卡使用模式
                    if ((!UtilParam.devEntitRecordConfig.simUseMode.Equals(UtilParam.devEntity.simUseMode)) ||
                        UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备SIM卡使用模式配置中...", Colors.Gray);
                        }
                        // SIM mode goes out as AT+SIMSWITCH with the stored value, with its own
                        // comparison.
                        ATOrder simUseModeConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+SIMSWITCH=" + UtilParam.devEntity.simUseMode,
                            info_str = "SIM卡使用模式",
                            back_len = 0
                        };

                        if (!MainService.writeAT(simUseModeConfigParameters.order_str))
                        {

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "SIM卡使用模式错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;

                    //串口数据缓存
                    if ((!UtilParam.devEntitRecordConfig.serialPortDataBuffer.serialPortDataBufferEnable.Equals(UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferEnable)) ||
                        (!UtilParam.devEntitRecordConfig.serialPortDataBuffer.serialPortDataBufferCount.Equals(UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferCount)) ||
                        (!UtilParam.devEntitRecordConfig.serialPortDataBuffer.serialPortDataBufferSendInterval.Equals(UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferSendInterval)) ||
                        UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("串口数据缓存配置中...", Colors.Gray);
                        }
                        // Cache enable, count and send interval share one line, e.g.
                        // AT+CACHE=ON,10,500. A change to any of them resends all three.
                        ATOrder serialPortDataBufferConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+CACHE=" + UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferEnable + "," + UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferCount + "," + UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferSendInterval,
                            info_str = "串口数据缓存配置",
                            back_len = 0
                        };

                        if (!MainService.writeAT(serialPortDataBufferConfigParameters.order_str))
                        {
                            /*更新失败界面提示*/
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "串口数据缓存配置失败.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;
                    //低功耗配置
                    if (UtilParam.devEntity.pMCONF.PMMODE.Equals("1"))
                    {
                        // Mode "1" needs a heartbeat of 120 to 65535, and an empty value gets its
                        // own message before parsing. Example: "60" fails the range test and "300"
                        // passes. These checks run on every save in mode 1, even when nothing in
                        // this group changed.
                        if (UtilParam.devEntity.pMCONF.PMHEARTBEAT.Equals(""))
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "低功耗心跳时间不能设置为空.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        try
                        {
                            // Convert.ToInt32 rejects text such as "2m" with FormatException and
                            // values beyond int range with OverflowException. Both land in the
                            // catch with the general heartbeat message.
                            int heartbeat = Convert.ToInt32(UtilParam.devEntity.pMCONF.PMHEARTBEAT);
                            if (heartbeat < 120 || heartbeat > 65535)
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "低功耗心跳时间设置范围错误(120~65535).";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "低功耗 心跳时间设置错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex1)
                                {
                                }
                            }));
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        //网络保持
                        if ((!UtilParam.devEntitRecordConfig.pMCONF.PINWAKEUP.Equals(UtilParam.devEntity.pMCONF.PINWAKEUP)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.UARTWAKEUP.Equals(UtilParam.devEntity.pMCONF.UARTWAKEUP)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.PMPOWEROUT.Equals(UtilParam.devEntity.pMCONF.PMPOWEROUT)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.PMHEARTBEAT.Equals(UtilParam.devEntity.pMCONF.PMHEARTBEAT)) ||
                            UtilParam.isFullUpdateOnSave)
                        {
                            if (UtilParam.is_show_progressBar_text)
                            {
                                write_lb_status("网络保持模式配置中...", Colors.Gray);
                            }
                            // The mode 1 line joins pin wake-up, serial wake-up, power output and
                            // heartbeat, e.g. AT+PMCONF1=ON,ON,OFF,300. Its comparison covers the
                            // same four fields.
                            ATOrder LowPowerConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+PMCONF1=" + UtilParam.devEntity.pMCONF.PINWAKEUP + "," + UtilParam.devEntity.pMCONF.UARTWAKEUP + "," +
                                UtilParam.devEntity.pMCONF.PMPOWEROUT + "," + UtilParam.devEntity.pMCONF.PMHEARTBEAT,
                                info_str = "网络保持模式配置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(LowPowerConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "网络保持模式配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }


                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }
                    }
                    if (UtilParam.devEntity.pMCONF.PMMODE.Equals("2"))
                    {
                        // Mode "2" applies the same 120-to-65535 rule to the sleep time, with
                        // separate messages for an empty value, an out-of-range value and text
                        // that does not parse.
                        if (UtilParam.devEntity.pMCONF.PMSLEEPTIM.Equals(""))
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "低功耗 睡眠时间不能设置为空.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        try
                        {
                            // Example: "100" fails with the range message, while "3600" passes and
                            // becomes the last field of AT+PMCONF2.
                            int sleepTime = Convert.ToInt32(UtilParam.devEntity.pMCONF.PMSLEEPTIM);
                            if (sleepTime < 120 || sleepTime > 65535)
                            {
                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "低功耗 睡眠时间设置范围错误(120~65535).";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "低功耗 睡眠时间设置错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex1)
                                {
                                }
                            }));
                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }
                        //定时唤醒
                        if ((!UtilParam.devEntitRecordConfig.pMCONF.PINWAKEUP.Equals(UtilParam.devEntity.pMCONF.PINWAKEUP)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.UARTWAKEUP.Equals(UtilParam.devEntity.pMCONF.UARTWAKEUP)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.PMPOWEROUT.Equals(UtilParam.devEntity.pMCONF.PMPOWEROUT)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.PMAUTOSLEEP.Equals(UtilParam.devEntity.pMCONF.PMAUTOSLEEP)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.PMWAKETIM.Equals(UtilParam.devEntity.pMCONF.PMWAKETIM)) ||
                            (!UtilParam.devEntitRecordConfig.pMCONF.PMSLEEPTIM.Equals(UtilParam.devEntity.pMCONF.PMSLEEPTIM)) ||
                            UtilParam.isFullUpdateOnSave)
                        {
                            // The mode 2 line has six fields: pin wake-up, serial wake-up, power
                            // output, auto sleep, wake time and sleep time. Only the sleep time is
                            // validated here; the wake time is sent as stored.
                            ATOrder LowPowerConfigParameters = new ATOrder()
                            {
                                index = 0,
                                order_str = "AT+PMCONF2=" + UtilParam.devEntity.pMCONF.PINWAKEUP + "," + UtilParam.devEntity.pMCONF.UARTWAKEUP + "," + UtilParam.devEntity.pMCONF.PMPOWEROUT + "," +
                                    UtilParam.devEntity.pMCONF.PMAUTOSLEEP + "," + UtilParam.devEntity.pMCONF.PMWAKETIM + "," + UtilParam.devEntity.pMCONF.PMSLEEPTIM,
                                info_str = "定时唤醒模式配置",
                                back_len = 0
                            };

                            if (!MainService.writeAT(LowPowerConfigParameters.order_str))
                            {

                                this.Dispatcher.Invoke((Action)(() =>
                                {
                                    try
                                    {
                                        viewModel.StatusText = "定时唤醒模式配置错误.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }));

                                MainService.setBtnEnable(this, true);
                                UtilParam.workStatus = 0;
                                UtilParam.is_uart_rev_show = true;
                                return;
                            }

                            Util.delayMs(UtilParam.packageIntervalPeriod);
                        }
                    }
                    //低功耗模式
                    if ((!UtilParam.devEntitRecordConfig.pMCONF.PMMODE.Equals(UtilParam.devEntity.pMCONF.PMMODE)) ||
                        UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置低功耗模式中...", Colors.Gray);
                        }
                        // The mode-specific configuration is written before AT+PMMODE. For modes
                        // other than "1" and "2", no configuration line is written and only this
                        // mode line may go out. The low-power group, including this line, adds no
                        // progress step of its own.
                        ATOrder pmmodeConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+PMMODE=" + UtilParam.devEntity.pMCONF.PMMODE,
                            info_str = "低功耗模式配置",
                            back_len = 0
                        };

                        if (!MainService.writeAT(pmmodeConfigParameters.order_str))
                        {

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "低功耗模式错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }

                    //无数据重启时间
                    if ((!UtilParam.devEntitRecordConfig.rstim.Equals(UtilParam.devEntity.rstim)) ||
                        UtilParam.isFullUpdateOnSave)
                    {
                        if (UtilParam.is_show_progressBar_text)
                        {
                            write_lb_status("设备设置无数据重启时间中...", Colors.Gray);
                        }
                        // The no-data restart time goes out as AT+RSTIM with the stored value. It
                        // is the last group of the save.
                        ATOrder rstimConfigParameters = new ATOrder()
                        {
                            index = 0,
                            order_str = "AT+RSTIM=" + UtilParam.devEntity.rstim,
                            info_str = "无数据重启时间配置",
                            back_len = 0
                        };

                        if (!MainService.writeAT(rstimConfigParameters.order_str))
                        {

                            this.Dispatcher.Invoke((Action)(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "设置无数据重启时间错误.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                }
                                catch (Exception ex)
                                {
                                }
                            }));

                            MainService.setBtnEnable(this, true);
                            UtilParam.workStatus = 0;
                            UtilParam.is_uart_rev_show = true;
                            return;
                        }

                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }



                    // PMMODE and RSTIM share this single step with the low-power configuration.
                    // After it, only the closing command and the final progress update remain.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));
                    DebugParam.readCount++;
                }

                //初始化执行参数
                orderExecParam = "";
                // backLen, passed as the last writeAT argument, is revTimeOut + 500 for every
                // entry. Example: with revTimeOut 1000 it is 1500. The save test just below sets
                // the same value again and changes nothing.
                backLen = UtilParam.revTimeOut + 500;
                if (index == (int)ATSetCmdIndex.Save)
                {
                    backLen = UtilParam.revTimeOut + 500;
                }
                // QueryPar alone gets a larger value, revTimeOut + 3500, which is 4500 when
                // revTimeOut is 1000.
                if (index == (int)ATSetCmdIndex.QueryPar)
                {
                    backLen = UtilParam.revTimeOut + 3500;
                }
                // The selected entry's command is sent for every index; for the save entry it goes
                // out after all groups. The reply text comes back through orderExecParam. The bool
                // result is tested only after the QueryLink parse below.
                bool isReplyOk = MainService.writeAT(atOrder, ref orderExecParam, "", backLen);

                // Only the QueryLink entry parses channel states from the reply. The parse runs
                // before isReplyOk is tested, so a failed query still reads whatever text arrived.
                if (index == (int)ATSetCmdIndex.QueryLink)
                {
                    //解析 CHANNEL 指令 设置界面内容
                    string[] channel_arr = orderExecParam.Replace("\r\n", "∷").Split('∷');
                    // Reply lines are split by first turning each CRLF into '∷' and then splitting
                    // on that char. Text separated only by a bare LF stays in one part.
                    int index_tmp = 0;
                    string channel_str = "";
                    // The first part containing "+CHANNEL:" is taken as the header. The five parts
                    // after it are read as the statuses of channels A to E, in order.
                    for (int i = 0; i < channel_arr.Length; i++)
                    {
                        if (channel_arr[i].IndexOf("+CHANNEL:") != -1)
                        {
                            channel_str = channel_arr[i];
                            index_tmp = i;
                            break;
                        }

                    }
                    // Two failures are told apart only by branch: no header found, or fewer than
                    // five parts after it. Example: a header at position 1 needs at least 7 parts.
                    // ["", "+CHANNEL:", "A", "B", "C", "D", "E", "OK"] has eight parts, so it
                    // passes, and "A" to "E" become the statuses.
                    if (channel_str.Equals(""))
                    {
                        // Parse failures go only to the debug text through UIUtil.AddDebugText.
                        // The method continues, and the reply result alone decides success or
                        // failure.
                        UIUtil.AddDebugText("获取通道状态失败.", Brushes.Red);
                    }
                    else if (channel_arr.Length < (index_tmp + 5 + 1))
                    {
                        UIUtil.AddDebugText("获取通道状态失败.", Brushes.Red);
                    }
                    else
                    {
                        // The header is skipped, then five consecutive parts are taken for
                        // channels A to E. setConStatus runs only after all five are stored, so it
                        // never sees a partial update.
                        index_tmp += 1;
                        UtilParam.channelStatus.channelAStatus = channel_arr[index_tmp++];
                        UtilParam.channelStatus.channelBStatus = channel_arr[index_tmp++];
                        UtilParam.channelStatus.channelCStatus = channel_arr[index_tmp++];
                        UtilParam.channelStatus.channelDStatus = channel_arr[index_tmp++];
                        UtilParam.channelStatus.channelEStatus = channel_arr[index_tmp++];
                        MainService.setConStatus();
                    }

                }


                //判断返回值是否正确
                if (!isReplyOk)
                {
                    /*更新失败界面提示*/
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            // The failure message uses the entry's info_str. The save entry
                            // therefore reports failure under its own label even when every group
                            // before the closing command succeeded.
                            write_lb_status(UtilParam.WriteATOrderList[index].info_str + "失败.", Colors.Red);
                        }
                        catch (Exception ex)
                        {

                        }
                    }));

                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                    UtilParam.is_uart_rev_show = true;
                    return;
                }


                // This is reached only after a good reply. The receive display comes back on
                // before the UI is tidied.
                UtilParam.is_uart_rev_show = true;
                /*更新实际配置界面返回参数*/
                this.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        // Setting the progress-bar row height to zero hides the bar.
                        // DevCodeSet_SizeChanged is then called directly with null sender and
                        // arguments, so its body must not rely on either.
                        ProgressBar_set.Height = new GridLength(0);
                        DevCodeSet_SizeChanged(null, null);
                    }
                    catch (Exception ex)
                    {
                    }

                }));


                if (index == (int)ATSetCmdIndex.Save)
                {

                    // A last progress step for the save entry, taken after the closing command has
                    // succeeded.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        try
                        {
                            progressBarSetShow.Value = 100d * ((double)(DebugParam.readCount + 1) / UtilParam.setATQty);
                        }
                        catch (Exception ex)
                        {
                            // The rethrow leaves the lambda, and Dispatcher.Invoke passes the
                            // exception back to this thread. The outer catch then reports a
                            // general failure, so the completion message below does not appear.
                            throw;
                        }

                    }));
                }
                // Success is shown in blue with the entry's label, then the buttons and workStatus
                // are restored. is_uart_rev_show was already set to true above.
                write_lb_status(UtilParam.WriteATOrderList[index].info_str + "完成.", Colors.Blue);
                MainService.setBtnEnable(this, true);
                UtilParam.workStatus = 0;

            }
            catch (Exception e1)
            {
                 // Any exception not handled above ends here: the receive display is turned back
                 // on, a generic red failure is shown, the buttons are restored and workStatus is
                 // cleared. The exception itself is not shown, so the message does not say which
                 // step failed.
                 UtilParam.is_uart_rev_show = true;
                write_lb_status("配置失败.", Colors.Red);
                MainService.setBtnEnable(this, true);
                UtilParam.workStatus = 0;
            }
        }
        #endregion
    }

}
