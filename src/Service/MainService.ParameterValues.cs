/*
 * Loads the device configuration held in UtilParam.devEntity into the main window's view model and
 * controls, and refreshes the connection status labels for the channel picked in ChannelSelection.
 * SetParameterValues first sets the serial settings on DevConSerialView on the calling thread,
 * turning text values into combo indexes. It then runs a chain of Dispatcher.Invoke blocks, one
 * per settings group, each with its own catch so a failure in one group does not stop the later
 * ones. Because Invoke waits for the UI thread, the groups are applied in the order written.
 * setConStatus resets every status label to gray, splits the status string of the selected
 * channel, and turns green only the labels whose fields report a connection. Both methods read the
 * shared static state in UtilParam and mainWindow_, and rely on that state being filled in first.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Service;

namespace MiniDtu_Pro.Service
{
    partial class MainService
    {
        /// <summary>
        /// Sets the serial properties on the view model directly, without a dispatcher hop. Every
        /// later access to window controls goes through mainWindow_.Dispatcher.Invoke, which blocks
        /// until the UI thread has run each block, so the method returns only after every group has
        /// been applied.
        /// </summary>
        public static void SetParameterValues()
        {
            // The baud rate is copied as stored. The other serial fields below are instead turned
            // into combo indexes.
            mainWindow_.viewModel.DevConSerialView.SelectedConComBaudRate = UtilParam.devEntity.uart.baud;

            string databit = UtilParam.devEntity.uart.databit;
            // Data bits map to a combo index: "7" gives 0 and "8" gives 1. Any other text leaves
            // the current selection as it was.
            if (databit.Equals("7"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConComDataBit = 0;
            }
            else if (databit.Equals("8"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConComDataBit = 1;
            }

            string stopbit = UtilParam.devEntity.uart.stopbit;
            // Stop bits "1", "1.5" and "2" map to indexes 0, 1 and 2. Any other value leaves the
            // selection unchanged.
            if (stopbit.Equals("1"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConStopBit = 0;
            }
            else if (stopbit.Equals("1.5"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConStopBit = 1;
            }
            else if (stopbit.Equals("2"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConStopBit = 2;
            }

            string parity = UtilParam.devEntity.uart.parity;
            // Parity NONE, ODD and EVEN map to 0, 1 and 2. string.Equals is ordinal and
            // case-sensitive, so a value such as "none" matches nothing and the selection stays as
            // it was.
            if (parity.Equals("NONE"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConComPrity = 0;
            }
            else if (parity.Equals("ODD"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConComPrity = 1;
            }
            else if (parity.Equals("EVEN"))
            {
                mainWindow_.viewModel.DevConSerialView.SelectedConComPrity = 2;
            }
            // An empty packet length is written back into devEntity as "0", which changes the
            // stored configuration itself. It also gives Convert.ToInt32 parsable text, so "" ends
            // as ComPackLen 0.
            if (UtilParam.devEntity.uart.uartfl.Equals(""))
            {
                UtilParam.devEntity.uart.uartfl = "0";
            }
            // This conversion sits outside any try. Non-numeric text makes Convert.ToInt32 throw
            // here, and then none of the dispatcher groups below run.
            mainWindow_.viewModel.DevConSerialView.ComPackLen = Convert.ToInt32(UtilParam.devEntity.uart.uartfl);
            // Same rule as the packet length: an empty pack time is stored back as "0" before it
            // is converted.
            if (UtilParam.devEntity.uart.uartft.Equals(""))
            {
                UtilParam.devEntity.uart.uartft = "0";
            }
            mainWindow_.viewModel.DevConSerialView.ComPackTime = Convert.ToInt32(UtilParam.devEntity.uart.uartft);
            // APN group. The outer try means an exception at any step skips the rest of this group
            // only. The next Invoke still runs.
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Only the exact text "ON" checks the box. Any other value, including "on",
                    // unchecks it.
                    if (UtilParam.devEntity.aPN.enable.Equals("ON"))
                    {
                        mainWindow_.ApnEnable.IsChecked = true;
                    }
                    else
                    {
                        mainWindow_.ApnEnable.IsChecked = false;
                    }
                    mainWindow_.ApnAccessPoint.Text = UtilParam.devEntity.aPN.accessPoint;
                    mainWindow_.ApnUserName.Text = UtilParam.devEntity.aPN.username;
                    mainWindow_.ApnPwd.Text = UtilParam.devEntity.aPN.pwd;
                    
                    // An empty type leaves ApnType's selection untouched. Numeric text is used
                    // directly as the index, so "2" selects the third item.
                    if (!UtilParam.devEntity.aPN.type.Equals(""))
                    {
                        try
                        {
                            mainWindow_.ApnType.SelectedIndex = Convert.ToInt32(UtilParam.devEntity.aPN.type);
                        }
                        catch (Exception ex)
                        {
                            // Text that Convert.ToInt32 cannot parse falls back to the first item.
                            // The rest of the APN group still runs.
                            mainWindow_.ApnType.SelectedIndex = 0;
                        }
                    }
                    // "1" selects index 1 and every other value selects 0.
                    if (UtilParam.devEntity.aPN.IsPrivateNetwork.Equals("1"))
                    {
                        mainWindow_.ApnIsPrivateNetwork.SelectedIndex = 1;
                    }
                    else
                    {
                        mainWindow_.ApnIsPrivateNetwork.SelectedIndex =0;
                    }
                }
                catch (Exception ex)
                {
                    // The failure is only written to the console. Controls set before the
                    // exception keep their new values.
                    Console.WriteLine("set Apn err.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // The socket enable box is checked only for the exact text "ON".
                    if (UtilParam.devEntity.sdpEnable.Equals("ON"))
                    {
                        mainWindow_.SdpEnable.IsChecked = true;
                    }
                    else
                    {
                        mainWindow_.SdpEnable.IsChecked = false;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set 套接字 err.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // The network AT enable box follows the same "ON"-or-unchecked rule.
                    if (UtilParam.devEntity.netATEnable.Equals("ON"))
                    {
                        mainWindow_.NetATEnable.IsChecked = true;
                    }
                    else
                    {
                        mainWindow_.NetATEnable.IsChecked = false;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set 网络AT使能 err.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // The serial AT enable box follows the same "ON"-or-unchecked rule.
                    if (UtilParam.devEntity.uartATEnable.Equals("ON"))
                    {
                        mainWindow_.UartATEnable.IsChecked = true;
                    }
                    else
                    {
                        mainWindow_.UartATEnable.IsChecked = false;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set 串口AT使能 err.........");
                }
            }));
            // 模式
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // WKMOD "POLL" selects index 1. Any other mode, including empty text, selects
                    // 0.
                    if (UtilParam.devEntity.poll.WKMOD.Equals("POLL"))
                    {
                        mainWindow_.WorkMode.SelectedIndex = 1;
                    }   
                    else
                    {
                        mainWindow_.WorkMode.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set POLL使能.........");
                }
            }));
            // 警报
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // POLLWARN maps INRANGE to 1 and OUTRANGE to 2. Anything else selects 0.
                    if (UtilParam.devEntity.poll.POLLWARN.Equals("INRANGE"))
                    {
                        mainWindow_.Poll_POLLWARN.SelectedIndex = 1;
                    }
                    else if (UtilParam.devEntity.poll.POLLWARN.Equals("OUTRANGE"))
                    {
                        mainWindow_.Poll_POLLWARN.SelectedIndex = 2;
                    }
                    else
                    {
                        mainWindow_.Poll_POLLWARN.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("警报使能.........");
                }
            }));
            // 超时处理
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // POLLERRVALUE maps MIN to 1 and LAST to 2. Anything else selects 0.
                    if (UtilParam.devEntity.poll.POLLERRVALUE.Equals("MIN"))
                    {
                        mainWindow_.Poll_POLLERRVALUE.SelectedIndex = 1;
                    }
                    else if (UtilParam.devEntity.poll.POLLERRVALUE.Equals("LAST"))
                    {
                        mainWindow_.Poll_POLLERRVALUE.SelectedIndex = 2;
                    }
                    else
                    {
                        mainWindow_.Poll_POLLERRVALUE.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("超时处理.........");
                }
            }));
            // 通道列表
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Builds a fresh collection of the leading enabled channels. The loop stops at
                    // the first entry whose Enable is "OFF", so enabled entries after it are not
                    // shown. For example, ON, ON, OFF, ON gives two rows.
                    UtilParam.pollChildrenCur = new ObservableCollection<Entity.ConEntity.PollChild>();
                    for (int i = 0; i < UtilParam.devEntity.poll.pollChild.Length; i++)
                    {
                        if (UtilParam.devEntity.poll.pollChild[i].Enable.Equals("OFF"))
                        {
                            break;
                        }
                        else
                        {
                            UtilParam.pollChildrenCur.Add(UtilParam.devEntity.poll.pollChild[i]);
                        }
                    }
                    // Empties the collection the view model held before the new instance replaces
                    // it. Since a new collection was built just above, only the old instance is
                    // cleared.
                    if (mainWindow_.viewModel.PollChildS != null)
                    {
                        mainWindow_.viewModel.PollChildS.Clear();

                    }
                    // The view model and UtilParam.pollChildrenCur now refer to the same
                    // collection. Later changes through either one are seen by both and by the
                    // bound list.
                    mainWindow_.viewModel.PollChildS = UtilParam.pollChildrenCur;

                    // The list is bound explicitly to the new collection, so it does not keep
                    // showing the old instance.
                    mainWindow_.pollChilds.ItemsSource = mainWindow_.viewModel.PollChildS;
                    // Selects the last row. With zero rows the index is -1, which means no
                    // selection.
                    mainWindow_.pollChilds.SelectedIndex = UtilParam.pollChildrenCur.Count - 1;
                    // Scrolls only when there is more than one row. It expects the first visual
                    // child to be a Decorator whose Child is a ScrollViewer. If the template
                    // differs, either cast gives null and scrolling is skipped.
                    if (UtilParam.pollChildrenCur.Count > 1)
                    {
                        var bd = VisualTreeHelper.GetChildrenCount(mainWindow_.pollChilds) > 0 ? VisualTreeHelper.GetChild(mainWindow_.pollChilds, 0) as Decorator : null;
                        if (bd != null)
                        {
                            ScrollViewer sv = bd.Child as ScrollViewer;
                            if (sv != null)
                            {
                                sv.ScrollToEnd();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set POLL item.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {

                    // AutoOptPollingEnabled "ON" selects index 1 and anything else selects 0.
                    if (UtilParam.devEntity.poll.pollSmart.AutoOptPollingEnabled.Equals("ON"))
                    {
                        mainWindow_.Poll_AutoOptPollingEnabled.SelectedIndex = 1;
                    }
                    else
                    {
                        mainWindow_.Poll_AutoOptPollingEnabled.SelectedIndex = 0;
                    }
                    // The interval and timeout values are copied as text, without parsing or range
                    // checks.
                    mainWindow_.Poll_MinInterval.Text = UtilParam.devEntity.poll.pollSmart.MinInterval;
                    mainWindow_.Poll_MaxInterval.Text = UtilParam.devEntity.poll.pollSmart.MaxInterval;
                    mainWindow_.Poll_Timeout.Text = UtilParam.devEntity.poll.Timeout;
                    mainWindow_.Poll_EachMessageInterval.Text = UtilParam.devEntity.poll.EachMessageInterval;
                    mainWindow_.Poll_FullPollingInterval.Text = UtilParam.devEntity.poll.FullPollingInterval;
                    mainWindow_.Poll_UploadInterval.Text = UtilParam.devEntity.poll.UploadInterval;
                    // JsonFormat DEFAULT selects 1 and CUSTOM selects 2. Any other value selects
                    // 0.
                    if (UtilParam.devEntity.poll.JsonFormat.Equals("DEFAULT"))
                    {
                        mainWindow_.Poll_JsonFormat.SelectedIndex = 1;
                    }
                    else if (UtilParam.devEntity.poll.JsonFormat.Equals("CUSTOM"))
                    {
                        mainWindow_.Poll_JsonFormat.SelectedIndex = 2;
                    }
                    else
                    {
                        mainWindow_.Poll_JsonFormat.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set POLL item.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // 组包格式
                    string UploadReferenceFormat = UtilParam.devEntity.poll.pollCustomJson.UploadReferenceFormat;
                    // RichTextBox.AppendText adds to the end of the existing content. The blocks
                    // are cleared first so the box holds only the stored format.
                    mainWindow_.pollCustomFrm.UploadReferenceFormat.Document.Blocks.Clear();
                    mainWindow_.pollCustomFrm.UploadReferenceFormat.AppendText(UploadReferenceFormat);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set POLL CUSTOM JSON.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // 校验信息
                    mainWindow_.pollCustomFrm.PollCrc_Polynomial.Text = UtilParam.devEntity.poll.pollCrc.Polynomial;
                    // The CRC parameters are shown as stored text. Nothing here checks their
                    // format.
                    mainWindow_.pollCustomFrm.PollCrc_InitialValue.Text = UtilParam.devEntity.poll.pollCrc.InitialValue;
                    mainWindow_.pollCustomFrm.PollCrc_FinalXorValue.Text = UtilParam.devEntity.poll.pollCrc.FinalXorValue;
                    // The reversal flags use "1" for index 1. Every other value gives 0.
                    if (UtilParam.devEntity.poll.pollCrc.IsCrcInputReversed.Equals("1"))
                    {
                        mainWindow_.pollCustomFrm.PollCrc_IsCrcInputReversed.SelectedIndex = 1;
                    }
                    else
                    {
                        mainWindow_.pollCustomFrm.PollCrc_IsCrcInputReversed.SelectedIndex = 0;
                    }
                    if (UtilParam.devEntity.poll.pollCrc.IsCrcOutputReversed.Equals("1"))
                    {
                        mainWindow_.pollCustomFrm.PollCrc_IsCrcOutputReversed.SelectedIndex = 1;
                    }
                    else
                    {
                        mainWindow_.pollCustomFrm.PollCrc_IsCrcOutputReversed.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set POLL CUSTOM JSON.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // The location upload target is shown both as raw text and, further down, as
                    // the channel checkboxes decoded from it.
                    mainWindow_.otherSetFrm.locate_UploadTarget.Text = UtilParam.devEntity.locate.UploadTarget;
                    mainWindow_.otherSetFrm.locate_UploadInterval.Text = UtilParam.devEntity.locate.UploadInterval;
                    mainWindow_.otherSetFrm.locate_LocationInterval.Text = UtilParam.devEntity.locate.LocationInterval;
                    // The boot report box is checked exactly when UploadInterval is the text "0".
                    // Its check state is derived from that field.
                    if (UtilParam.devEntity.locate.UploadInterval.Equals("0"))
                    {
                        mainWindow_.otherSetFrm.locate_BootReportOperation.IsChecked = true;
                    }
                    else
                    {
                        mainWindow_.otherSetFrm.locate_BootReportOperation.IsChecked = false;
                    }
                    // Unlike the other location fields, the enable box is on the main window
                    // rather than on otherSetFrm.
                    if (UtilParam.devEntity.locate.Enable.Equals("ON"))
                    {
                        mainWindow_.locate_Enable.IsChecked = true;
                    }
                    else
                    {
                        mainWindow_.locate_Enable.IsChecked = false;
                    }

                    // All six target boxes are cleared first, so only the bits in the current
                    // value end up checked. The old state is not kept.
                    mainWindow_.otherSetFrm.locate_UploadTarget_Uart.IsChecked = false;
                    mainWindow_.otherSetFrm.locate_UploadTarget_channelA.IsChecked = false;
                    mainWindow_.otherSetFrm.locate_UploadTarget_channelB.IsChecked = false;
                    mainWindow_.otherSetFrm.locate_UploadTarget_channelC.IsChecked = false;
                    mainWindow_.otherSetFrm.locate_UploadTarget_channelD.IsChecked = false;
                    mainWindow_.otherSetFrm.locate_UploadTarget_channelE.IsChecked = false;
                    // An empty target leaves every target box unchecked.
                    if (!UtilParam.devEntity.locate.UploadTarget.Equals(""))
                    {
                        try
                        {
                            // The target is a bit mask. Bits 0 to 4 select channels A to E and bit
                            // 15 (0x8000) selects the serial port. For example, "32771" is 0x8003,
                            // which checks A, B and Uart.
                            int UploadTarget = Convert.ToInt32(UtilParam.devEntity.locate.UploadTarget);
                            if ((UploadTarget & 1) == 1)
                            {
                                 mainWindow_.otherSetFrm.locate_UploadTarget_channelA.IsChecked = true;
                            }
                            if ((UploadTarget & 2) == 2)
                            {
                                mainWindow_.otherSetFrm.locate_UploadTarget_channelB.IsChecked = true;
                            }

                            if ((UploadTarget & 4) == 4)
                            {
                                mainWindow_.otherSetFrm.locate_UploadTarget_channelC.IsChecked = true;
                            }
                            if ((UploadTarget & 8) == 8)
                            {
                                mainWindow_.otherSetFrm.locate_UploadTarget_channelD.IsChecked = true;
                            }
                            if ((UploadTarget & 16) == 16)
                            {
                                mainWindow_.otherSetFrm.locate_UploadTarget_channelE.IsChecked = true;
                            }
                            if ((UploadTarget & 0x8000) == 0x8000)
                            {
                                mainWindow_.otherSetFrm.locate_UploadTarget_Uart.IsChecked = true;
                            }
                            // This return leaves only the lambda. The Invoke calls that follow
                            // still run.
                            return;
                        }
                        catch (Exception ex) { }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set Location.........");
                }
            }));

            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                // sim卡使用方式
                try
                {

                    // simUseMode "1" and "2" select those indexes. Anything else selects 0.
                    if (UtilParam.devEntity.simUseMode.Equals("1"))
                    {
                        mainWindow_.sim_use_mode.SelectedIndex = 1;
                    }
                    else if (UtilParam.devEntity.simUseMode.Equals("2"))
                    {
                        mainWindow_.sim_use_mode.SelectedIndex = 2;
                    }
                    else
                    {
                        mainWindow_.sim_use_mode.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set sim_use_mode.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                // 串口数据缓存配置
                try
                {

                    // The serial data buffer box is checked only for "ON".
                    if (UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferEnable.Equals("ON"))
                    {
                        mainWindow_.serialPortDataBufferEnable.IsChecked = true;
                    }
                    else
                    {
                        mainWindow_.serialPortDataBufferEnable.IsChecked = false;
                    }

                    // The buffer count and send interval are copied as text.
                    mainWindow_.otherSetFrm.serialPortDataBufferCount.Text = UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferCount;
                    mainWindow_.otherSetFrm.serialPortDataBufferSendInterval.Text = UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferSendInterval;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set 串口数据缓存配置.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                // 低功耗配置
                try
                {
                    // The heartbeat, wake and sleep times of the low-power settings are copied as
                    // text.
                    mainWindow_.otherSetFrm.PMHEARTBEAT.Text = UtilParam.devEntity.pMCONF.PMHEARTBEAT;
                    mainWindow_.otherSetFrm.PMWAKETIM.Text = UtilParam.devEntity.pMCONF.PMWAKETIM;
                    mainWindow_.otherSetFrm.PMSLEEPTIM.Text = UtilParam.devEntity.pMCONF.PMSLEEPTIM;
                    // PMMODE "1" and "2" select those indexes. Anything else selects 0.
                    if (UtilParam.devEntity.pMCONF.PMMODE.Equals("1"))
                    {
                        mainWindow_.otherSetFrm.PMMODE.SelectedIndex = 1;
                    }
                    else if (UtilParam.devEntity.pMCONF.PMMODE.Equals("2"))
                    {
                        mainWindow_.otherSetFrm.PMMODE.SelectedIndex = 2;
                    }
                    else
                    {

                        mainWindow_.otherSetFrm.PMMODE.SelectedIndex = 0;
                    }
                    // The four wake, power-out and auto-sleep combos each use "ON" for index 1 and
                    // 0 for any other value.
                    if (UtilParam.devEntity.pMCONF.PINWAKEUP.Equals("ON"))
                    {
                        mainWindow_.otherSetFrm.PINWAKEUP.SelectedIndex = 1;
                    }
                    else
                    {

                        mainWindow_.otherSetFrm.PINWAKEUP.SelectedIndex = 0;
                    }
                    if (UtilParam.devEntity.pMCONF.UARTWAKEUP.Equals("ON"))
                    {
                        mainWindow_.otherSetFrm.UARTWAKEUP.SelectedIndex = 1;
                    }
                    else
                    {

                        mainWindow_.otherSetFrm.UARTWAKEUP.SelectedIndex = 0;
                    }
                    if (UtilParam.devEntity.pMCONF.PMPOWEROUT.Equals("ON"))
                    {
                        mainWindow_.otherSetFrm.PMPOWEROUT.SelectedIndex = 1;
                    }
                    else
                    {

                        mainWindow_.otherSetFrm.PMPOWEROUT.SelectedIndex = 0;
                    }
                    if (UtilParam.devEntity.pMCONF.PMAUTOSLEEP.Equals("ON"))
                    {
                        mainWindow_.otherSetFrm.PMAUTOSLEEP.SelectedIndex = 1;
                    }
                    else
                    {

                        mainWindow_.otherSetFrm.PMAUTOSLEEP.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("set 低功耗设置.........");
                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // A null or empty restart time is stored back into devEntity as "0" before it
                    // is shown.
                    if (UtilParam.devEntity.rstim == null || UtilParam.devEntity.rstim.Equals(""))
                    {
                        UtilParam.devEntity.rstim = "0";
                    }
                       // The restart time is shown as stored, after the empty case has been turned
                       // into "0".
                       mainWindow_.rstim.Text = UtilParam.devEntity.rstim;
                }
                catch (Exception ex)
                {

                }
            }));
            mainWindow_.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // An empty PRECISE_NUM selects 8, but execution continues. Convert.ToInt32("")
                    // then throws, and the catch selects 8 again. A null poll likewise ends in the
                    // catch, so both cases give index 8.
                    if (UtilParam.devEntity.poll == null || UtilParam.devEntity.poll.PRECISE_NUM.Equals(""))
                    {
                        mainWindow_.Poll_PRECISE_NUM.SelectedIndex = 8;
                    }
                    int len =Convert.ToInt32(UtilParam.devEntity.poll.PRECISE_NUM);
                    // The value is clamped so that anything outside 0 to 8 becomes 8. For example,
                    // "3" gives 3, and both "12" and "-1" give 8.
                    if (len > 8 || len < 0)
                    {
                        len = 8;
                    }
                        mainWindow_.Poll_PRECISE_NUM.SelectedIndex = len;
                }
                catch (Exception ex)
                {
                    // Any parse or access failure in this group selects index 8.
                    mainWindow_.Poll_PRECISE_NUM.SelectedIndex = 8;
                }
            }));


        }
        /// <summary>
        /// Shows the connection state of the channel picked in ChannelSelection. It first resets
        /// every protocol and subscription label, then marks as connected only those that the
        /// channel's status fields report.
        /// </summary>
        public static void setConStatus()
        {
            // Any exception not handled further in ends the method silently. The labels keep
            // whatever they showed at that moment.
            try
            {
                mainWindow_.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // All labels are reset to the not-connected text and gray first. Without
                        // this, a label lit for an earlier channel or state would stay green.
                        mainWindow_.MqttStatus.Content = "未连接";
                        mainWindow_.WebsocketStatus.Content = "未连接";
                        mainWindow_.HttpHStatus.Content = "未连接";
                        mainWindow_.HttpStatus.Content = "未连接";
                        mainWindow_.MqttStatus.Foreground = Brushes.Gray;
                        mainWindow_.WebsocketStatus.Foreground = Brushes.Gray;
                        mainWindow_.HttpHStatus.Foreground = Brushes.Gray;
                        mainWindow_.HttpStatus.Foreground = Brushes.Gray;



                        mainWindow_.MQTTSUB1Status.Content = "未连接";
                        mainWindow_.MQTTSUB2Status.Content = "未连接";
                        mainWindow_.MQTTSUB3Status.Content = "未连接";
                        mainWindow_.MQTTSUB4Status.Content = "未连接";
                        mainWindow_.MQTTSUB1Status.Foreground = Brushes.Gray;
                        mainWindow_.MQTTSUB2Status.Foreground = Brushes.Gray;
                        mainWindow_.MQTTSUB3Status.Foreground = Brushes.Gray;
                        mainWindow_.MQTTSUB4Status.Foreground = Brushes.Gray;
                    }
                    catch (Exception ex)
                    {
                    }   
                }));



                // The five status strings are read from UtilParam.channelStatus on the calling
                // thread. SelectedIndex 0 to 4 picks channel A to E.
                string[] channelCtrStatus = new string[] {
                    UtilParam.channelStatus.channelAStatus,
                    UtilParam.channelStatus.channelBStatus,
                    UtilParam.channelStatus.channelCStatus,
                    UtilParam.channelStatus.channelDStatus,
                    UtilParam.channelStatus.channelEStatus
                };
                // Starts empty and is filled inside the Invoke below, which has finished by the
                // time it returns. If the split throws, for example because SelectedIndex is -1,
                // the array stays empty. The index of 2 then throws, and the outer catch ends the
                // method with all labels gray.
                string[] selectedStatusArr = new string[] { };
                mainWindow_.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // Fields are comma-separated. Index 1 holds the connection state, index 2
                        // the protocol, and indexes 3 to 6 the MQTT subscription results. The
                        // first field is not read here.
                        selectedStatusArr = channelCtrStatus[mainWindow_.ChannelSelection.SelectedIndex].Split(',');
                    }
                        catch (Exception ex)
                    {
                    }
                }));

                // Both TCP and TCP_UDP light the HttpStatus label. If the state is not
                // "Connected", the method returns with the reset labels.
                if (selectedStatusArr[2].Equals("TCP")  || selectedStatusArr[2].Equals("TCP_UDP"))
                {
                    if (selectedStatusArr[1].Equals("Connected"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                mainWindow_.HttpStatus.Content = "已连接";
                                mainWindow_.HttpStatus.Foreground = Brushes.Green;
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                    }
                    else
                    {
                        return;
                    }

                }
                else if (selectedStatusArr[2].Equals("MQTT"))
                {
                    // For MQTT, the connection label and the subscription labels are checked
                    // separately. The subscription fields are still examined when field 1 is not
                    // "Connected".
                    if (selectedStatusArr[1].Equals("Connected"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {

                                mainWindow_.MqttStatus.Content = "已连接";
                                mainWindow_.MqttStatus.Foreground = Brushes.Green;
                            }
                            catch (Exception ex)
                            {
                            }
                        }));

                    }
                    // Exactly seven fields are required before fields 3 to 6 are read. Any other
                    // count leaves all subscription labels gray.
                    if (selectedStatusArr.Length != 7)
                    {
                        return;
                    }
                    // Each subscription label turns green only when its own field is exactly "OK".
                    // For example, with OK, FAIL, OK, OK, SUB1, SUB3 and SUB4 turn green.
                    if (selectedStatusArr[3].Equals("OK"))
                    {   
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                mainWindow_.MQTTSUB1Status.Content = "已连接";
                                mainWindow_.MQTTSUB1Status.Foreground = Brushes.Green;
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                    }
                    if (selectedStatusArr[4].Equals("OK"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                mainWindow_.MQTTSUB2Status.Content = "已连接";
                                mainWindow_.MQTTSUB2Status.Foreground = Brushes.Green;
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                    }
                    if (selectedStatusArr[5].Equals("OK"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                mainWindow_.MQTTSUB3Status.Content = "已连接";
                                mainWindow_.MQTTSUB3Status.Foreground = Brushes.Green;
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                    }
                    // The return inside this lambda ends only the lambda. The else branch returns
                    // from the method, which has no work left after this point in any case.
                    if (selectedStatusArr[6].Equals("OK"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                mainWindow_.MQTTSUB4Status.Content = "已连接";
                                mainWindow_.MQTTSUB4Status.Foreground = Brushes.Green;
                                return;
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                    }
                    else
                    {
                        return;
                    }
                    
                }
                else  if (selectedStatusArr[2].Equals("WEBSOCKET"))
                {
                    // WebSocket status lights only WebsocketStatus, and only when field 1 is
                    // "Connected".
                    if (selectedStatusArr[1].Equals("Connected"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                mainWindow_.WebsocketStatus.Content = "已连接";
                                mainWindow_.WebsocketStatus.Foreground = Brushes.Green;
                            }
                            catch (Exception ex)
                            {
                            }
                        }));
                    }
                    else
                    {
                        return;
                    }

                }
                else if (selectedStatusArr[2].Equals("HTTP"))
                {
                    // HTTP uses the HttpHStatus label, not HttpStatus. This block has no inner
                    // try, so an exception propagates out of Invoke and is caught by the outer
                    // catch.
                    if (selectedStatusArr[1].Equals("Connected"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(() =>
                        {
                            mainWindow_.HttpHStatus.Content = "已连接";
                            mainWindow_.HttpHStatus.Foreground = Brushes.Green;
                        }));
                    }
                    else
                    {
                        return;
                    }

                }

            }
            catch (Exception ex)
            {

            }
        }
    }
}
