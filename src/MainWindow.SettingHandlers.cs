/*
 * Copies each edit made in the settings controls into the shared device configuration
 * UtilParam.devEntity, with one event handler per control. Handlers for MQTT, HTTP, websocket, TCP
 * and heartbeat-pack settings write into channelEntityArr at ChannelSelection.SelectedIndex.
 * Polling, APN and rstim settings are held once on the device object, whichever channel is
 * selected. Text boxes are stored verbatim as strings. Combo boxes and checkboxes are mapped to
 * fixed string codes, usually by writing a default first and overriding it for specific indices. A
 * few handlers also recolour or enable related controls, and several read controls on
 * pollCustomFrm instead of this window's own.
 */
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using MiniDtu_Pro.Common;
using ZXing;

namespace MiniDtu_Pro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Mqtt发布配置事件
        /// <summary>
        /// 主题四的状态
        /// </summary>
        private void MQTTPUB4Switch_Click(object sender, RoutedEventArgs e)
        {
            // Casting IsChecked to bool needs the checkbox to be in a true or false state; a null
            // value would make the cast throw before either flag is written. Publish topic four is
            // slot 3 of MQTTPUBTP_arr, and topic one is slot 0.
            if ((bool)MQTTPUB4Switch.IsChecked)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].enable = "OFF";
            }
        }
        /// <summary>
        /// QOS设置
        /// </summary>
        private void MQTTSUB4Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writing "0" first means any index other than 1 or 2 leaves QoS 0, including -1 when
            // nothing is selected. For example, SelectedIndex 2 ends as "2". This targets
            // subscribe slot 3, the same slot that MQTTSUB4Theme writes.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos = "0";
            if (MQTTSUB4Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos = "1";
            }
            else if (MQTTSUB4Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos = "2";
            }
        }
        /// <summary>
        /// 主题一保存
        /// </summary>
        private void MQTTSUB1Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The channel written is whichever one ChannelSelection shows when the event fires.
            // Setting a TextBox's Text from code also raises TextChanged. So if channel values are
            // loaded into these boxes after the selection changes, each load writes the same text
            // straight back into the newly selected channel's entry.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].theme = MQTTSUB1Theme.Text;
        }
        /// <summary>
        /// Subscribe topics two to four follow the same pattern, with one array slot per topic
        /// (slots 1, 2 and 3).
        /// </summary>
        private void MQTTSUB2Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].theme = MQTTSUB2Theme.Text;
        }

        private void MQTTSUB3Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].theme = MQTTSUB3Theme.Text;
        }

        private void MQTTSUB4Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].theme = MQTTSUB4Theme.Text;
        }

        /// <summary>
        /// Publish topic names go to MQTTPUBTP_arr, which is a separate array from the subscribe
        /// topics but uses the same slot numbering.
        /// </summary>
        private void MQTTPUB1Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].theme = MQTTPUB1Theme.Text;
        }

        private void MQTTPUB2Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].theme = MQTTPUB2Theme.Text;
        }

        private void MQTTPUB3Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].theme = MQTTPUB3Theme.Text;
        }

        private void MQTTPUB4Theme_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].theme = MQTTPUB4Theme.Text;
        }

        /// <summary>
        /// Uses the same default-then-override mapping as the subscribe QoS handler: index 1 gives
        /// "1", index 2 gives "2", and anything else gives "0". The four publish QoS handlers
        /// differ only in the slot they write.
        /// </summary>
        private void MQTTPUB1Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos = "0";
            if (MQTTPUB1Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos = "1";
            }
            else if (MQTTPUB1Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos = "2";
            }
        }

        private void MQTTPUB2Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos = "0";
            if (MQTTPUB2Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos = "1";
            }
            else if (MQTTPUB2Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos = "2";
            }
        }

        private void MQTTPUB3Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos = "0";
            if (MQTTPUB3Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos = "1";
            }
            else if (MQTTPUB3Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos = "2";
            }
        }

        private void MQTTPUB4Qos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos = "0";
            if (MQTTPUB4Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos = "1";
            }
            else if (MQTTPUB4Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos = "2";
            }
        }

        #endregion
        #region 数据轮询配置
        #region 工作模式和轮询配置
        /// <summary>
        /// Index 1 selects "POLL" and any other index selects "TRANS". PollEnable_SelectionChanged
        /// also sets PollEnableSet's colour. Whichever of the two handlers ran last decides whether
        /// the label shows blue or grey, regardless of the other setting's value.
        /// </summary>
        private void WorkMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.poll.WKMOD = "TRANS";
            PollEnableSet.Foreground = Brushes.Gray;
            if (WorkMode.SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.WKMOD = "POLL";
                PollEnableSet.Foreground = Brushes.Blue;
            }

        }

        private void PollEnable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Defaults to "OFF" with a grey label, so a cleared selection or any index other than
            // 1 turns polling off.
            UtilParam.devEntity.poll.enable = "OFF";
            PollEnableSet.Foreground = Brushes.Gray;
            // Tests the handler's own combo: index 1 means "ON".
            if (((ComboBox)sender).SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.enable = "ON";
                PollEnableSet.Foreground = Brushes.Blue;
            }
        }

        private void Poll_AutoOptPollingEnabled_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only index 1 stores "ON" in AutoOptPollingEnabled; every other index stores "OFF".
            UtilParam.devEntity.poll.pollSmart.AutoOptPollingEnabled = "OFF";
            if (Poll_AutoOptPollingEnabled.SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.pollSmart.AutoOptPollingEnabled = "ON";
            }
        }

        private void Poll_POLLWARN_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unlike the neighbouring handlers, this one makes no default assignment. An index
            // outside 0–2, such as -1 when the selection is cleared, leaves the previously stored
            // POLLWARN value untouched.
            if (Poll_POLLWARN.SelectedIndex == 0)
            {
                UtilParam.devEntity.poll.POLLWARN = "OFF";
            }
            else if (Poll_POLLWARN.SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.POLLWARN = "INRANGE";
            }
            else if (Poll_POLLWARN.SelectedIndex == 2)
            {
                UtilParam.devEntity.poll.POLLWARN = "OUTRANGE";
            }
        }

        private void Poll_POLLERRVALUE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 and any unmatched index give "MAX", 1 gives "MIN", and 2 gives "LAST". While
            // Poll_JsonFormat is at index 0 this combo is disabled, but its stored value is kept,
            // not reset.
            UtilParam.devEntity.poll.POLLERRVALUE = "MAX";
            if (Poll_POLLERRVALUE.SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.POLLERRVALUE = "MIN";
            }
            else if (Poll_POLLERRVALUE.SelectedIndex == 2)
            {
                UtilParam.devEntity.poll.POLLERRVALUE = "LAST";
            }
        }
        #region 智能优化轮询
        /// <summary>
        /// 最短轮询时间
        /// </summary>
        private void Poll_MinInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stored as typed, with no numeric check and no comparison against MaxInterval. An
            // empty box stores an empty string.
            UtilParam.devEntity.poll.pollSmart.MinInterval = Poll_MinInterval.Text;
        }
        /// <summary>
        /// 最长轮询时间
        /// </summary>
        private void Poll_MaxInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Like MinInterval, the text is copied on every keystroke. Intermediate values, such
            // as "1" while "100" is being typed, are therefore stored briefly.
            UtilParam.devEntity.poll.pollSmart.MaxInterval = Poll_MaxInterval.Text;
        }

        private void Poll_PRECISE_NUM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index itself becomes the value, converted to text: index 3 stores "3",
            // and a cleared selection stores "-1". The combo's item order therefore defines the
            // stored numbers.
            UtilParam.devEntity.poll.PRECISE_NUM = Poll_PRECISE_NUM.SelectedIndex + "";
        }
        #endregion
        #endregion
        #region Json格式
        /// <summary>
        /// Index 0, and any other unmatched index, selects "ZALDETEC". In that case the error-value
        /// combo is disabled and greyed.
        /// </summary>
        private void Poll_JsonFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting everything first means only the two non-default branches need to undo it.
            // Indices 1 and 2 apply identical control states and differ only in the stored format
            // string. The second test is a separate if rather than else-if, which behaves the same
            // because one index cannot match both.
            UtilParam.devEntity.poll.JsonFormat = "ZALDETEC";
            Poll_POLLERRVALUE.IsEnabled = false;
            PollCustomJsonSet.Foreground = Brushes.Gray;
            Poll_POLLERRVALUE.Foreground = Brushes.Gray;
            if (Poll_JsonFormat.SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.JsonFormat = "DEFAULT";
                Poll_POLLERRVALUE.IsEnabled = true;
                PollCustomJsonSet.Foreground = Brushes.Blue;
                Poll_POLLERRVALUE.Foreground = Brushes.Black;
            }
            if (Poll_JsonFormat.SelectedIndex == 2)
            {
                UtilParam.devEntity.poll.JsonFormat = "CUSTOM";
                Poll_POLLERRVALUE.IsEnabled = true;
                PollCustomJsonSet.Foreground = Brushes.Blue;
                Poll_POLLERRVALUE.Foreground = Brushes.Black;
            }
        }
        #endregion
        #region 全轮询间隔时间设置
        /// <summary>
        /// The four interval and timeout fields are copied as raw strings. No units or valid ranges
        /// are enforced here.
        /// </summary>
        private void Poll_FullPollingInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.poll.FullPollingInterval = Poll_FullPollingInterval.Text;
        }

        private void Poll_EachMessageInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.poll.EachMessageInterval = Poll_EachMessageInterval.Text;
        }

        private void Poll_UploadInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.poll.UploadInterval = Poll_UploadInterval.Text;
        }

        private void Poll_Timeout_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.poll.Timeout = Poll_Timeout.Text;
        }
        #endregion

        #region 网络存活周期时间
        private void rstim_TextChanged(object sender, TextChangedEventArgs e)
        {
            // rstim is stored once on devEntity, not per channel, so ChannelSelection has no
            // effect on where it goes.
            UtilParam.devEntity.rstim = rstim.Text;
        }

        #endregion

        #endregion
        #region APN配置相关操作
        private void ApnAccessPoint_TextChanged(object sender, TextChangedEventArgs e)
        {
            // APN settings are stored once on devEntity.aPN, regardless of the selected channel.
            UtilParam.devEntity.aPN.accessPoint = ApnAccessPoint.Text;
        }

        private void ApnUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.aPN.username = ApnUserName.Text;
        }

        private void ApnPwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.aPN.pwd = ApnPwd.Text;
        }

        private void ApnType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // As with PRECISE_NUM, the stored value is the selected index as text; for example,
            // index 1 becomes "1". ApnIsPrivateNetwork below uses the same conversion.
            UtilParam.devEntity.aPN.type = ApnType.SelectedIndex + "";
        }

        private void ApnIsPrivateNetwork_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.aPN.IsPrivateNetwork = ApnIsPrivateNetwork.SelectedIndex + "";
        }

        #endregion
        #region 自定义协议内容保存
        private void Poll_CustJsonUploadReferenceFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text comes from a RichTextBox on pollCustomFrm, not from a control of this
            // window. A TextRange from ContentStart to ContentEnd yields the whole document as
            // plain text, dropping formatting and turning paragraph breaks into line breaks. That
            // string replaces UploadReferenceFormat on each change.
            var textRange = new TextRange(pollCustomFrm.UploadReferenceFormat.Document.ContentStart, pollCustomFrm.UploadReferenceFormat.Document.ContentEnd);
            UtilParam.devEntity.poll.pollCustomJson.UploadReferenceFormat = textRange.Text;
        }
        #endregion
        #region CRC函数

        private void PollCrc_Polynomial_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The CRC fields are also read from pollCustomFrm's controls. They are stored
            // unparsed, so the value is kept in whatever notation was typed.
            UtilParam.devEntity.poll.pollCrc.Polynomial = pollCustomFrm.PollCrc_Polynomial.Text;
        }

        private void PollCrc_InitialValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.poll.pollCrc.InitialValue = pollCustomFrm.PollCrc_InitialValue.Text;
        }

        private void PollCrc_FinalXorValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.poll.pollCrc.FinalXorValue = pollCustomFrm.PollCrc_FinalXorValue.Text;
        }

        private void PollCrc_IsCrcInputReversed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A reversal flag is "1" only for index 1; index 0, -1 or any other index gives "0".
            // The output-reversal handler below applies the same rule.
            UtilParam.devEntity.poll.pollCrc.IsCrcInputReversed = "0";
            if (pollCustomFrm.PollCrc_IsCrcInputReversed.SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.pollCrc.IsCrcInputReversed = "1";
            }
        }

        private void PollCrc_IsCrcOutputReversed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.poll.pollCrc.IsCrcOutputReversed = "0";
            if (pollCustomFrm.PollCrc_IsCrcOutputReversed.SelectedIndex == 1)
            {
                UtilParam.devEntity.poll.pollCrc.IsCrcOutputReversed = "1";
            }
        }
        #endregion
        #region Mqtt
        /// <summary>
        /// Mqtt主服务器ip地址
        /// </summary>
        private void MqttServerIp_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Sets the main MQTT server address for the selected channel. The backup address and
            // port are set by the MqttBackUp handlers further down.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSVRIP = MqttServerIp.Text;
        }
        #endregion
        #region HTTP
        /// <summary>
        /// Http主服务器ip地址
        /// </summary>
        private void HttpServerIp_TextChanged(object sender, TextChangedEventArgs e)
        {
            // HTTP fields go to the selected channel's httpEntity. Port and timeout are stored as
            // text, without range checks.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.serverIp = HttpServerIp.Text;
        }

        private void HttpServerPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.port = HttpServerPort.Text;
        }

        private void HttpMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any index other than 1 is stored as "GET".
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.method = "GET";
            if (HttpMethod.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.method = "POST";
            }
        }

        private void HttpHeadMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 stores "ON" in pk, and any other index stores "OFF".
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.pk = "OFF";
            if (HttpHeadMode.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.pk = "ON";
            }
        }

        private void HttpUrlContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.URL = HttpUrlContent.Text;
        }

        private void HttpTimeOut_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.tim = HttpTimeOut.Text;
        }

        private void HttpHeader_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.head = HttpHeader.Text;
        }
        #endregion

        private void HttpHBackupEnable_Click(object sender, RoutedEventArgs e)
        {
            // Note the similar names: HttpHBackupEnable sets httpEntity's backup flag, while
            // HttpBackupEnable in the TCP region sets tcpEntity's backup flag. Both map the
            // checkbox state to "ON" or "OFF".
            if ((bool)HttpHBackupEnable.IsChecked)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.backUpEnable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.backUpEnable = "OFF";
            }
        }

        private void HttpHBackUpServerIp_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.backUpServerIp = HttpHBackUpServerIp.Text;
        }

        private void HttpHBackUpServerPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].httpEntity.backUpPort = HttpHBackUpServerPort.Text;
        }

        private void MqttBackupEnable_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same checkbox-to-"ON"/"OFF" mapping, written to the selected channel's
            // mqttEntity backup flag.
            if ((bool)MqttBackupEnable.IsChecked)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MqttBackupEnable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MqttBackupEnable = "OFF";
            }
        }

        private void MqttBackUpServerIp_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MqttBackUpServerIp = MqttBackUpServerIp.Text;
        }

        private void MqttBackUpServerPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MqttBackUpPort = MqttBackUpServerPort.Text;
        }
        #region Websocket
        private void WebsocketPackType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 selects "TXT"; every other index, including -1, falls back to "BIN".
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].webSocketEntity.pack_type = "BIN";
            if (WebsocketPackType.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].webSocketEntity.pack_type = "TXT";
            }
        }

        private void WebsocketMainUrl_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The main and backup websocket URLs are copied exactly as typed. Neither handler
            // checks the scheme or format.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].webSocketEntity.main_server_url = WebsocketMainUrl.Text;
        }

        private void WebsocketBakupUrl_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].webSocketEntity.backups_server_url = WebsocketBakupUrl.Text;
        }

        private void WebsocketMainUrlEnable_Click(object sender, RoutedEventArgs e)
        {
            // Despite the control's name, the value written is the entity's backups_server_enable
            // field, not a main-URL setting.
            if ((bool)WebsocketMainUrlEnable.IsChecked)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].webSocketEntity.backups_server_enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].webSocketEntity.backups_server_enable = "OFF";
            }
        }

        #endregion
        #region TCP
        private void HttpConType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handlers in this region carry Http names, but every one writes the selected
            // channel's tcpEntity. Index 1 stores "UDP" and any other index stores "TCP". The
            // backup connection type below follows the same rule.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.type = "TCP";
            if (HttpConType.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.type = "UDP";
            }
        }

        private void HttpBackupEnable_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)HttpBackupEnable.IsChecked)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.backUpEnable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.backUpEnable = "OFF";
            }
        }

        private void HttpBackUpConType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.backUptype = "TCP";
            if (HttpBackUpConType.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.backUptype = "UDP";
            }
        }

        private void HttpBackUpTargetPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The backup target port and address parallel HttpTargetPort and HttpTargetAddr, and
            // are stored as raw text.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.backUpport = HttpBackUpTargetPort.Text;
        }

        private void HttpBackUpTargetAddr_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.backUpserverIp = HttpBackUpTargetAddr.Text;
        }

        /// <summary>
        /// 保活TCP设置
        /// </summary>
        private void HttpKLEnable_Click(object sender, RoutedEventArgs e)
        {
            // The KL flag is stored as "ON" or "OFF". The three KL text fields that follow are
            // written independently of this flag, so they keep their values while it is off.
            if ((bool)HttpKLEnable.IsChecked)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.KLEnable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.KLEnable = "OFF";
            }
        }

        private void HttpKLIdleTimeInSeconds_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.KLIdleTimeInSeconds = HttpKLIdleTimeInSeconds.Text;
        }

        private void HttpKLSendInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.KLSendInterval = HttpKLSendInterval.Text;
        }

        private void HttpKLSendCount_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.KLSendCount = HttpKLSendCount.Text;
        }

        private void HttpTargetPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.port = HttpTargetPort.Text;
        }

        private void HttpTargetAddr_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].tcpEntity.serverIp = HttpTargetAddr.Text;
        }
        #endregion
        #region 跳包设置
        private void JumpData_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The pack contents are stored exactly as typed; no encoding or length check happens
            // here.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.data = JumpData.Text;
        }

        private void JumpSendInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.interval = JumpSendInterval.Text;
        }

        private void JumpSendType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 and the default branch both give "COM", so only index 1 yields "NET". A
            // cleared selection (-1) also lands on "COM".
            switch (JumpSendType.SelectedIndex)
            {
                case 0:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.sendType = "COM";
                    break;
                case 1:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.sendType = "NET";
                    break;
                default:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.sendType = "COM";
                    break;
            }
        }
        #endregion
    }
}
