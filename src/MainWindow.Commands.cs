/*
 * Handles the main window's command buttons, the debug send and receive area, and the
 * network-channel settings. Each device command handler first returns if UtilParam.workStatus is
 * Busy. If UtilParam.conStatus is not Open, it shows a red status and stops. Otherwise it disables
 * the buttons through MainService.setBtnEnable, sets the shared work status to Busy and starts the
 * command on a new thread. The thread argument is either the string "+++" or an ATSetCmdIndex or
 * ATSelectCmdIndex value. The channel and MQTT handlers write each edited control value straight
 * into UtilParam.devEntity.channelEntityArr, at the index of the channel currently selected in
 * ChannelSelection.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Models;
using System.Timers;
using System.Windows.Media.Animation;

namespace MiniDtu_Pro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 设置参数
        /// <summary>
        /// 开始配置按钮网络协议配置部分
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_begin_set_Click(object sender, RoutedEventArgs e)
        {
            // The Busy check comes first, so while another command is running a click does nothing
            // at all, not even a status message.
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            // Every command needs an open connection. When conStatus is not Open, the click only
            // reports the red status and leaves workStatus and the buttons untouched.
            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                // Click handlers already run on the UI thread, so Dispatcher.Invoke executes this
                // block directly before the method goes on to return.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        // Red (255, 0, 0) marks the status line as an error, and every refusal in
                        // this file uses the same colour.
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    {
                    }
                }));
                return;
            }


            // Buttons are disabled and workStatus is set to Busy before the thread starts, so a
            // second click arriving while the worker runs is stopped by the Busy check above.
            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // Unlike the other commands, this one runs MainService.Btn_begin_set_m and passes a
            // string rather than a command index. ParameterizedThreadStart hands it over as
            // object.
            Thread thread = new Thread(new ParameterizedThreadStart(MainService.Btn_begin_set_m));
            string order = "+++";
            // Start returns at once, so the click handler ends while the worker runs, and only the
            // disabled buttons and the Busy flag keep commands from overlapping.
            thread.Start(order);
        }

        /// <summary>
        /// 结束配置按钮网络协议配置部分
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_end_set_Click(object sender, RoutedEventArgs e)
        {

            // Same gating as the begin-configuration handler: the Busy check first, then the
            // connection state.
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    {
                    }
                }));
                return;
            }


            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // Ending configuration goes through this window's own Btn_SendSetATOrder_m, selected
            // by ATSetCmdIndex.OverSet rather than by a string order as on the begin button.
            Thread thread = new Thread(new ParameterizedThreadStart(Btn_SendSetATOrder_m));
            // The enum value is cast to int before boxing, so the worker receives a boxed Int32,
            // not the enum type.
            int index = (int)ATSetCmdIndex.OverSet;
            thread.Start(index);
        }

        /// <summary>
        /// 获取IMEI号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_GetImei_Click(object sender, RoutedEventArgs e)
        {
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    {
                    }
                }));
                return;
            }
            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // Query commands go to MainService.Btn_SendSelectATOrder_m with an ATSelectCmdIndex.
            // The set-style commands here go to Btn_SendSetATOrder_m with an ATSetCmdIndex, so the
            // index must come from the enum that matches the chosen worker.
            Thread thread = new Thread(new ParameterizedThreadStart(MainService.Btn_SendSelectATOrder_m));
            int index = (int)ATSelectCmdIndex.GetIMEI;
            thread.Start(index);
        }

        /// <summary>
        /// 获取CSQ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_GetCSQ_Click(object sender, RoutedEventArgs e)
        {
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    { }
                }));
                return;
            }
            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;


            // Same query worker as the IMEI button; only the ATSelectCmdIndex value differs, so
            // both buttons share one thread entry point.
            Thread thread = new Thread(new ParameterizedThreadStart(MainService.Btn_SendSelectATOrder_m));
            int index = (int)ATSelectCmdIndex.GetCSQ;
            thread.Start(index);
        }

        /// <summary>
        /// 重启模组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Reset_Click(object sender, RoutedEventArgs e)
        {

            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    {
                    }
                }));
                return;
            }

            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // The module reset is sent as a set command, ATSetCmdIndex.Reset, on the window's
            // Btn_SendSetATOrder_m.
            Thread thread = new Thread(new ParameterizedThreadStart(Btn_SendSetATOrder_m));
            int index = (int)ATSetCmdIndex.Reset;
            thread.Start(index);

        }

        /// <summary>
        /// 查看基站参数按钮配置模块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_GetBase_Click(object sender, RoutedEventArgs e)
        {

            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    { }
                }));
                return;
            }

            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // Viewing base-station parameters goes through the set-command worker with
            // ATSetCmdIndex.QueryPar, not through the query worker used for IMEI and CSQ.
            Thread thread = new Thread(new ParameterizedThreadStart(Btn_SendSetATOrder_m));
            int index = (int)ATSetCmdIndex.QueryPar;
            thread.Start(index);
        }

        /// <summary>
        /// 查看当前链路状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_GetLinkStatus_Click(object sender, RoutedEventArgs e)
        {

            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    {
                    }
                }));
                return;
            }

            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // Link status also uses the set-command worker, with ATSetCmdIndex.QueryLink.
            Thread thread = new Thread(new ParameterizedThreadStart(Btn_SendSetATOrder_m));
            int index = (int)ATSetCmdIndex.QueryLink;
            thread.Start(index);
        }

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_default_Click(object sender, RoutedEventArgs e)
        {

            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    { }
                }));
                return;
            }
            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;


            // Factory reset is ATSetCmdIndex.Default on the same set-command worker.
            Thread thread = new Thread(new ParameterizedThreadStart(Btn_SendSetATOrder_m));
            int index = (int)ATSetCmdIndex.Default;
            thread.Start(index);
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {

            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    { }
                }));
                return;
            }
            // Save is the only command that prepares a progress display. The bar row is given a
            // height of 15 to make it visible, and the size-changed handler is called directly
            // with null arguments to recompute the scroll area for the new layout.
            ProgressBar_set.Height = new GridLength(15); //显示进度条
            DevCodeSet_SizeChanged(null, null); //刷新滚动条

            // The read counter and the progress value are zeroed before the worker starts, so
            // every save begins its progress from 0.
            DebugParam.readCount = 0;
            progressBarSetShow.Value = 0;
            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;
            // The flag is set before the thread starts, so it is already true when the save worker
            // begins.
            UtilParam.is_uart_rev_show = true;

            Thread thread = new Thread(new ParameterizedThreadStart(Btn_SendSetATOrder_m));
            int index = (int)ATSetCmdIndex.Save;
            thread.Start(index);
        }

        #endregion

        #region 调试部分数据显示
        /// <summary>
        /// 清除接收区数据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clear_RevData(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clearing the blocks empties the receive box. countLine is reset in the same step so
            // the window's line count matches the now empty document.
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    debug_rec_txt.Document.Blocks.Clear();
                    countLine = 0;
                }
                catch (Exception ex)
                { }
            }));
        }

        /// <summary>
        /// 复位接收字节数事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Reset_RevDataCnt(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {

                    // Only the received-byte counter is reset; the text in the receive area stays
                    // as it is.
                    viewModel.SendCustViewE.ShowRevCnt = 0;
                }
                catch (Exception ex)
                {

                }
            }));
        }

        /// <summary>
        /// 清除发送区数据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clear_SendData(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Setting the bound SendText to an empty string clears the send box and leaves
                    // the sent-byte counter as it is.
                    viewModel.SendCustViewE.SendText = "";
                }
                catch (Exception ex)
                { }
            }));
        }

        /// <summary>
        /// 发送字节区清零事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Reset_SendDataCnt(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Only the sent-byte counter is cleared here, as the received one has its own.
                    viewModel.SendCustViewE.ShowSendCnt = 0;
                }
                catch (Exception ex)
                {
                }
            }));
        }

        /// <summary>
        /// 发送按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_SendCust(object sender, RoutedEventArgs e)
        {

            // A custom send uses the same Busy and connection gating as the command buttons, plus
            // a check for empty input.
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    {
                    }
                }));
                return;
            }

            // This check reads the send_text control rather than the view model. An empty box only
            // produces a red prompt and leaves workStatus unchanged.
            if (send_text.Text.Equals(""))
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = ("请输入发送数据.");
                        viewModel.StatusTextForeground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception ex)
                    { }
                }));
                return;
            }
            // Any earlier error text is cleared before sending, so the status line shows no stale
            // refusal.
            viewModel.StatusText = ("");
            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // The worker takes no argument (ThreadStart), so the text to send is not handed to the
            // thread here.
            Thread thread = new Thread(new ThreadStart(MainService.Btn_SendCust_m));
            thread.Start();
        }

        /// <summary>
        /// 十六进制显示和正常模式之间的转换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowSendHex_CheckedChange(object sender, System.Windows.RoutedEventArgs e)
        {
            // Converts SendText in place between plain text and space-separated hex when the hex
            // checkbox changes. The new checkbox state decides the direction, and any failure
            // leaves the box empty.
            try
            {
                // An empty box has nothing to convert, so the handler returns before reading the
                // checkbox state.
                if (viewModel.SendCustViewE.SendText.Equals("")) { return; }

                if (viewModel.SendCustViewE.ShowSendHex)
                {
                    // To hex, each character becomes its code in at least two upper-case hex
                    // digits followed by a space. For example, "AB" becomes "41 42 " and a newline
                    // becomes "0A ". A character above 0xFF, such as U+4E2D, yields four digits:
                    // "4E2D ".
                    char[] temp = viewModel.SendCustViewE.SendText.ToCharArray();
                    string strtemp = "";
                    for (int i = 0; i < temp.Length; i++)
                    {
                        // temp[i].ToString() is a one-character string, so Select yields one code,
                        // Concat joins it, and the result string grows by one group on each pass.
                        strtemp = strtemp + string.Concat(((temp[i].ToString()).Select(c => Convert.ToInt32(c).ToString("X2")))) + " ";

                    }
                    viewModel.SendCustViewE.SendText = strtemp;
                }
                else
                {
                    // From hex, the spaces are removed first, so "41 42 " reaches StrToHexByte as
                    // "4142".
                    string temp = viewModel.SendCustViewE.SendText.Replace(" ", "");
                    try
                    {
                        // Each byte is cast straight to a char, so bytes map to characters U+0000
                        // to U+00FF, and "41 42" turns back into "AB".
                        byte[] b = Tool.FormatConvert.StrToHexByte(temp);
                        string strtemp = "";
                        for (int i = 0; i < b.Length; i++)
                        { strtemp = strtemp + ((char)b[i]).ToString(); }
                        viewModel.SendCustViewE.SendText = strtemp;
                    }
                    catch (Exception ex)
                    {
                        // If StrToHexByte throws, the box is cleared rather than left holding the
                        // unconverted hex.
                        viewModel.SendCustViewE.SendText = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception also clears the box, for example a null SendText reaching
                // Equals.
                this.viewModel.SendCustViewE.SendText = "";
            }
        }
        #endregion

        #region 网络配置
        /// <summary>
        /// 网络模式切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Channel_mode_sel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The settings pane returns to its top on every mode change, before any panel is shown
            // or hidden.
            channel_param_set_scorll.ScrollToHome();
            // Modes 0 and 3 hide the registration-packet and jump settings, and every other mode
            // shows them. OtherSet is visible in both branches.
            if (this.channel_mode_sel.SelectedIndex == 0 || this.channel_mode_sel.SelectedIndex == 3)
            {
                regPackAndJumpSet.Visibility = Visibility.Collapsed;
                OtherSet.Visibility = Visibility.Visible;
            }
            else
            {
                regPackAndJumpSet.Visibility = Visibility.Visible;
                OtherSet.Visibility = Visibility.Visible;
            }

            // Channel 4 is handled apart from the rest. In mode 3 it shows the cloud control and
            // locks out MQTT. In its other modes it only hides the cloud control and keeps
            // whatever enable states were set before.
            if (this.ChannelSelection.SelectedIndex == 4)
            {
                if (this.channel_mode_sel.SelectedIndex == 3)
                {
                    zaldetecCloudUseCtr.Visibility = Visibility.Visible;
                    comm_mode_websocket.IsEnabled = true;
                    comm_mode_http.IsEnabled = true;
                    // In this combination MQTT and its SSL option are disabled, while websocket,
                    // HTTP and TCP/UDP stay available.
                    comm_mode_mqtt.IsEnabled = false;
                    comm_mode_tcpUdp.IsEnabled = true;
                    regPackAndJumpSet.IsEnabled = true;
                    regPackAndJumpSet.IsEnabled = true;
                    MQTTSSLEnableCtr.IsEnabled = false;
                    // The cloud checkbox handler is run directly with null arguments, so the
                    // controls it governs follow the checkbox's current state at once.
                    ZaldetecCloudUseCtrEnable_Click(null, null);
                }
                else
                {
                    zaldetecCloudUseCtr.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Every channel other than 4 gets all protocol choices and the SSL option enabled
                // again, which undoes the lock applied for channel 4 in mode 3.
                zaldetecCloudUseCtr.Visibility = Visibility.Collapsed;
                //解禁
                comm_mode_websocket.IsEnabled = true;
                comm_mode_http.IsEnabled = true;
                comm_mode_mqtt.IsEnabled = true;
                comm_mode_tcpUdp.IsEnabled = true;
                regPackAndJumpSet.IsEnabled = true;
                regPackAndJumpSet.IsEnabled = true;
                MQTTSSLEnableCtr.IsEnabled = true;
            }
            // change_channel_mode runs after the local visibility and enable changes, on every
            // mode change, with the fixed argument 1.
            MainService.change_channel_mode(1);
        }

        /// <summary>
        /// 通道切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChannelSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // The sub-panels are collapsed and the mouse-down flag is cleared before switching, so
            // no panel shown for the previous channel stays open.
            SubShow.Visibility = Visibility.Collapsed;
            otherSetFrm.Visibility = Visibility.Collapsed;
            pollCustomFrm.Visibility = Visibility.Collapsed;

            _isMouseDown = false;

            // change_channel receives the newly selected index before the cloud-control check. The
            // MQTT handlers below use that same index to pick the channel entry they write.
            MainService.change_channel(ChannelSelection.SelectedIndex);

            // Same check as the mode handler: the cloud control is shown only for channel 4 in
            // mode 3.
            if (this.ChannelSelection.SelectedIndex == 4 && this.channel_mode_sel.SelectedIndex == 3)
            {
                zaldetecCloudUseCtr.Visibility = Visibility.Visible;
            }
            else
            {
                zaldetecCloudUseCtr.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Each MQTT handler writes into the entry of the channel selected when the event fires, so
        /// an edit lands in that channel only. A channel must be selected, since a SelectedIndex of
        /// -1 is not a valid array index.
        /// </summary>
        private void MqttServerPort_TextChanged(object sender, TextChangedEventArgs e) => UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSVRPORT = MqttServerPort.Text;
        private void MqttUsername_TextChanged(object sender, TextChangedEventArgs e) => UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTUSER = MqttUsername.Text;
        private void MqttPwd_TextChanged(object sender, TextChangedEventArgs e) => UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPSW = MqttPwd.Text;
        private void MqttClientId_TextChanged(object sender, TextChangedEventArgs e) => UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTCID = MqttClientId.Text;
        /// <summary>
        /// The SSL setting is stored as the string "ON" or "OFF", and the label beside it turns
        /// blue when on and gray when off.
        /// </summary>
        private void MQTTSSLEN_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTSSLEN.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSSLEN = "ON";
                MQTTSSLENSet.Foreground = Brushes.Blue;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSSLEN = "OFF";
                MQTTSSLENSet.Foreground = Brushes.Gray;
            }
        }
        /// <summary>
        /// The keep-alive value is stored as the raw text, with no numeric check in this handler.
        /// </summary>
        private void MqttKeepLive_TextChanged(object sender, TextChangedEventArgs e) => UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MqttKeepLive = MqttKeepLive.Text;
        /// <summary>
        /// Clear-session is stored as "1" when checked and "0" otherwise, unlike the switches,
        /// which store "ON" and "OFF".
        /// </summary>
        private void MqttClearSession_Click(object sender, RoutedEventArgs e)
        {
            if (MqttClearSession.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MqttClearSession = "1";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MqttClearSession = "0";
            }
        }
        /// <summary>
        /// The will flag is set to "OFF" first and raised to "ON" only if the switch is checked, so
        /// a null IsChecked also stores "OFF".
        /// </summary>
        private void MQTTWILLSwitch_Checked(object sender, RoutedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.enable = "OFF";
            if (MQTTWILLSwitch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.enable = "ON";
            }
        }
        /// <summary>
        /// Will topic and content are copied as typed on every text change.
        /// </summary>
        private void MQTTWILLTheme_TextChanged(object sender, TextChangedEventArgs e) => UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.theme = MQTTWILLTheme.Text;
        private void MQTTWILLContent_TextChanged(object sender, TextChangedEventArgs e) => UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.content = MQTTWILLContent.Text;
        /// <summary>
        /// Will QoS maps index 1 to "1" and index 2 to "2". Index 0 and any other value, including
        /// -1 with nothing selected, store "0".
        /// </summary>
        private void MQTTWILLQos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MQTTWILLQos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.qos = "1";
            }
            else if (MQTTWILLQos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.qos = "0";
            }
        }
        /// <summary>
        /// The will retain flag: "0" is written first and replaced by "1" only for index 1.
        /// </summary>
        private void MQTTWILLReserve_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.isResv = "0";
            if (MQTTWILLReserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.isResv = "1";
            }
        }
        /// <summary>
        /// Publish topics 1 to 4 map to MQTTPUBTP_arr[0] to [3]. Each reserve setting uses the same
        /// write-"0"-then-"1" pattern as the will retain flag.
        /// </summary>
        private void MQTTPUB1Reserve_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].resv = "0";
            if (MQTTPUB1Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].resv = "1";
            }
        }
        private void MQTTPUB2Reserve_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].resv = "0";
            if (MQTTPUB2Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].resv = "1";
            }
        }
        private void MQTTPUB3Reserve_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].resv = "0";
            if (MQTTPUB3Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].resv = "1";
            }
        }
        private void MQTTPUB4Reserve_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].resv = "0";
            if (MQTTPUB4Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].resv = "1";
            }
        }
        /// <summary>
        /// Subscription QoS writes "0" first and overwrites it for index 1 or 2, which gives the
        /// same mapping as the will QoS. For example, index 2 stores "2" and index -1 stores "0".
        /// </summary>
        private void MQTTSUB1Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos = "0";
            if (MQTTSUB1Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos = "1";
            }
            else if (MQTTSUB1Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos = "2";
            }
        }
        private void MQTTSUB2Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos = "0";
            if (MQTTSUB2Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos = "1";
            }
            else if (MQTTSUB2Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos = "2";
            }
        }
        private void MQTTSUB3Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos = "0";
            if (MQTTSUB3Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos = "1";
            }
            else if (MQTTSUB3Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos = "2";
            }
        }
        /// <summary>
        /// Subscription switches 1 to 4 write "ON" or "OFF" into MQTTSUBTP_arr[0] to [3], and a
        /// null IsChecked counts as off.
        /// </summary>
        private void MQTTSUB1Switch_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTSUB1Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].enable = "OFF";
            }
        }
        private void MQTTSUB2Switch_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTSUB2Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].enable = "OFF";
            }
        }
        private void MQTTSUB3Switch_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTSUB3Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].enable = "OFF";
            }
        }
        private void MQTTSUB4Switch_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTSUB4Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].enable = "OFF";
            }
        }
        /// <summary>
        /// Publish switches write "ON" or "OFF" into the MQTTPUBTP_arr entry one below their
        /// number; this first switch writes index 0.
        /// </summary>
        private void MQTTPUB1Switch_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTPUB1Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].enable = "OFF";
            }
        }
        private void MQTTPUB2Switch_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTPUB2Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].enable = "OFF";
            }
        }
        private void MQTTPUB3Switch_Click(object sender, RoutedEventArgs e)
        {
            if (MQTTPUB3Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].enable = "OFF";
            }
        }
        #endregion
    }
}
