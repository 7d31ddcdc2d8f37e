/*
 * Event handlers of the main window that copy choices from combo boxes, check boxes and text boxes
 * into the shared device configuration in UtilParam.devEntity, mostly into the channel picked by
 * ChannelSelection, and that open configuration panels. The MQTT will, subscribe and publish
 * handlers fill their panel's controls from the selected channel's mqttEntity and show it in the
 * in-window SubShow overlay, recording which panel is open in childWindowIndex. The APN and
 * edge-computing handlers instead move their panel into otherSetFrm's ContainerShow and show that
 * window centred horizontally over this one. Every per-channel handler indexes channelEntityArr
 * with ChannelSelection.SelectedIndex, so a valid channel selection is needed before any of them
 * runs.
 */
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Enum;
using MiniDtu_Pro.Frm;
using MiniDtu_Pro.Service;
using System;
using System.IO.Ports;using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;using ZXing;
using ZXing.QrCode;

namespace MiniDtu_Pro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region HomeWork**************************************************************
        /// <summary>
        /// 透传 建立连接 事项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JumpDataType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both user-data boxes are disabled first and only the USER case enables them again,
            // so switching to any other type locks them.
            JumpData.IsEnabled = false;
            JumpDataHEX.IsEnabled = false;
            // Index maps to type by combo order: 0 ICCID, 1 IMEI, 2 USER, 3 LBS, 4 GPS; for
            // example selecting index 4 stores "GPS" in the selected channel's jumpPackEntity.
            switch (JumpDataType.SelectedIndex)
            {
                case 0:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.data_type = "ICCID";
                    break;
                case 1:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.data_type = "IMEI";
                    break;
                case 2:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.data_type = "USER";
                    JumpData.IsEnabled = true;
                    JumpDataHEX.IsEnabled = true;
                    break;
                case 3:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.data_type = "LBS";
                    break;
                case 4:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.data_type = "GPS";
                    break;
                // Any other index, including -1 when the box has no selection, falls back to
                // ICCID.
                default:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.data_type = "ICCID";
                    break;
            }
        }

        private void sim_use_mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Concatenating with an empty string stores the mode as text; it is set to "0" first,
            // so every index other than 1 or 2, including -1, ends as "0".
            UtilParam.devEntity.simUseMode = "" + 0;
            if (sim_use_mode.SelectedIndex == 1)
            {
                UtilParam.devEntity.simUseMode = "" + 1;
            }
            else if (sim_use_mode.SelectedIndex == 2)
            {
                UtilParam.devEntity.simUseMode = "" + 2;
            }
        }

        private void channel_send_info_enable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Starts at "OFF" and becomes "ON" only for index 1, so any other index, including no
            // selection, stores "OFF".
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].send_info_enable = "OFF";
            if (channel_send_info_enable.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].send_info_enable = "ON";
            }
        }

        /// <summary>
        /// 注册包 是否启用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegisterPackEnable_Click(object sender, RoutedEventArgs e)
        {

            // IsChecked is a nullable bool, so comparing with true maps both unchecked and the
            // indeterminate null state to "OFF".
            if (RegisterPackEnable.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.enable = "OFF";
            }
        }

        /// <summary>
        /// 建立连接后发送 是否启用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JumpPackEnable_Click(object sender, RoutedEventArgs e)
        {
            // Same mapping as the register pack: only a checked box stores "ON", here in the
            // selected channel's jumpPackEntity.
            if (JumpPackEnable.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.enable = "OFF";
            }
        }




        /// <summary>
        /// 发送方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegisterSendType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 stores "LINK", 1 "DATA", 2 "LINK&DATA"; anything else, such as -1, falls
            // back to "LINK".
            switch (RegisterSendType.SelectedIndex)
            {
                case 0:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.sendType = "LINK";
                    break;
                case 1:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.sendType = "DATA";
                    break;
                case 2:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.sendType = "LINK&DATA";
                    break;
                default:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.sendType = "LINK";
                    break;
            }
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegisterDataType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // As with the jump data type, the register data boxes are locked first and unlocked
            // only by USER at index 2; index 0 gives ICCID, 1 IMEI, and any other index ICCID.
            RegisterData.IsEnabled = false;
            RegisterDataHEX.IsEnabled = false;
            switch (RegisterDataType.SelectedIndex)
            {
                case 0:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.contentType = "ICCID";
                    break;
                case 1:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.contentType = "IMEI";
                    break;
                case 2:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.contentType = "USER";
                    RegisterData.IsEnabled = true;
                    RegisterDataHEX.IsEnabled = true;
                    break;
                default:
                    UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.contentType = "ICCID";
                    break;

            }

        }

        /// <summary>
        /// 数据内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegisterData_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change, so custInfo of the currently selected channel tracks the
            // box whatever content type is chosen.
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.custInfo = RegisterData.Text;
        }


        #endregion



        /// <summary>
        /// Hides the other panels through MainService.ctr_hide, shows the will panel in the SubShow
        /// overlay at 500 by 230, then loads the selected channel's will settings into it.
        /// </summary>
        private void MqttWill_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainService.ctr_hide();
            MQTT_WILL_CTR.Visibility = Visibility.Visible;
            for (int i = 0; i < 2; i++)
            {
                showSubContent("MQTT 遗嘱 配置", 500, 230);
                SubShow.Visibility = Visibility.Visible;
            }
            // Records the will panel as the open sub content.
            childWindowIndex = ChildWindowIndex.MQTT_WILL;
            // 加载值
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.enable.Equals("ON"))
            {
                MQTTWILLSwitch.IsChecked = true;
            }
            else
            {
                MQTTWILLSwitch.IsChecked = false;
            }
            // Topic and content are copied as stored; enable, qos and isResv are compared with
            // Equals, so none of them may be null, as nothing here catches the exception.
            MQTTWILLTheme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.theme;
            MQTTWILLContent.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.content;
            // QoS "1" and "2" select items 1 and 2; any other text, including empty, selects item
            // 0.
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.qos.Equals("1"))
            {
                MQTTWILLQos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.qos.Equals("2"))
            {
                MQTTWILLQos.SelectedIndex = 2;
            }
            else
            {
                MQTTWILLQos.SelectedIndex = 0;
            }
            // Only "1" selects index 1 of the retain box; any other value selects 0.
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTWILL.isResv.Equals("1"))
            {
                MQTTWILLReserve.SelectedIndex = 1;
            }
            else
            {
                MQTTWILLReserve.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Loads the four subscription rows of the selected channel's mqttEntity into the subscribe
        /// panel and then shows it in the SubShow overlay at 600 by 470.
        /// </summary>
        private void MqttSub_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainService.ctr_hide();
            MQTT_SUB_CTR.Visibility = Visibility.Visible;
            // Each switch is cleared before its check, so a row whose enable is not exactly "ON"
            // shows as off instead of keeping the state left from an earlier load.
            MQTTSUB1Switch.IsChecked = false;
            // Each of the four subscription rows is loaded from MQTTSUBTP_arr[0..3], every box set
            // straight to the stored value (an empty topic empty, QoS "0" the first item), so no
            // change handler stores another value into the channel. The array must hold at least
            // four entries.
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].enable.Equals("ON"))
            {
                MQTTSUB1Switch.IsChecked = true;
            }
            MQTTSUB1Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].theme;
            // Same QoS mapping as the will panel: "1" and "2" give items 1 and 2, anything else
            // item 0.
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos.Equals("1"))
            {
                MQTTSUB1Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos.Equals("2"))
            {
                MQTTSUB1Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTSUB1Qos.SelectedIndex = 0;
            }

            // Rows 2 to 4 repeat row 1 with array indexes 1, 2 and 3.
            MQTTSUB2Switch.IsChecked = false;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].enable.Equals("ON"))
            {
                MQTTSUB2Switch.IsChecked = true;
            }
            MQTTSUB2Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].theme;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos.Equals("1"))
            {
                MQTTSUB2Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos.Equals("2"))
            {
                MQTTSUB2Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTSUB2Qos.SelectedIndex = 0;
            }

            MQTTSUB3Switch.IsChecked = false;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].enable.Equals("ON"))
            {
                MQTTSUB3Switch.IsChecked = true;
            }
            MQTTSUB3Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].theme;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos.Equals("1"))
            {
                MQTTSUB3Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos.Equals("2"))
            {
                MQTTSUB3Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTSUB3Qos.SelectedIndex = 0;
            }

            MQTTSUB4Switch.IsChecked = false;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].enable.Equals("ON"))
            {
                MQTTSUB4Switch.IsChecked = true;
            }
            MQTTSUB4Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].theme;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos.Equals("1"))
            {
                MQTTSUB4Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos.Equals("2"))
            {
                MQTTSUB4Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTSUB4Qos.SelectedIndex = 0;
            }


            for (int i = 0; i < 2; i++)
            {
                showSubContent("MQTT 订阅 配置", 600, 470);
                SubShow.Visibility = Visibility.Visible;
            }
            // Set after the overlay is shown, marking the subscribe panel as the open one.
            childWindowIndex = ChildWindowIndex.MQTT_SUB;

        }

        /// <summary>
        /// MQTT 发布
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MqttPub_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the same overlay size as the subscribe panel, with an extra retain box per row.
            MainService.ctr_hide();
            MQTT_PUB_CTR.Visibility = Visibility.Visible;
            // The four publish rows are loaded the same way as subscriptions, over
            // MQTTPUBTP_arr[0..3], and also load the retain flag, where only "1" selects index 1.
            MQTTPUB1Switch.IsChecked = false;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].enable.Equals("ON"))
            {
                MQTTPUB1Switch.IsChecked = true;
            }
            MQTTPUB1Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].theme;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos.Equals("1"))
            {
                MQTTPUB1Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos.Equals("2"))
            {
                MQTTPUB1Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTPUB1Qos.SelectedIndex = 0;
            }
            // resv is compared with Equals like enable and qos, so it must not be null; for
            // example "1" puts the retain box on its second item, "0" or "" on its first.
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].resv.Equals("1"))
            {
                MQTTPUB1Reserve.SelectedIndex = 1;
            }
            else
            {
                MQTTPUB1Reserve.SelectedIndex = 0;
            }

            // Rows 2 to 4 repeat row 1 with array indexes 1, 2 and 3.
            MQTTPUB2Switch.IsChecked = false;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].enable.Equals("ON"))
            {
                MQTTPUB2Switch.IsChecked = true;
            }
            MQTTPUB2Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].theme;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos.Equals("1"))
            {
                MQTTPUB2Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos.Equals("2"))
            {
                MQTTPUB2Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTPUB2Qos.SelectedIndex = 0;
            }
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].resv.Equals("1"))
            {
                MQTTPUB2Reserve.SelectedIndex = 1;
            }
            else
            {
                MQTTPUB2Reserve.SelectedIndex = 0;
            }

            MQTTPUB3Switch.IsChecked = false;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].enable.Equals("ON"))
            {
                MQTTPUB3Switch.IsChecked = true;
            }
            MQTTPUB3Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].theme;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos.Equals("1"))
            {
                MQTTPUB3Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos.Equals("2"))
            {
                MQTTPUB3Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTPUB3Qos.SelectedIndex = 0;
            }
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].resv.Equals("1"))
            {
                MQTTPUB3Reserve.SelectedIndex = 1;
            }
            else
            {
                MQTTPUB3Reserve.SelectedIndex = 0;
            }

            MQTTPUB4Switch.IsChecked = false;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].enable.Equals("ON"))
            {
                MQTTPUB4Switch.IsChecked = true;
            }
            MQTTPUB4Theme.Text = UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].theme;
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos.Equals("1"))
            {
                MQTTPUB4Qos.SelectedIndex = 1;
            }
            else if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos.Equals("2"))
            {
                MQTTPUB4Qos.SelectedIndex = 2;
            }
            else
            {
                MQTTPUB4Qos.SelectedIndex = 0;
            }
            if (UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].resv.Equals("1"))
            {
                MQTTPUB4Reserve.SelectedIndex = 1;
            }
            else
            {
                MQTTPUB4Reserve.SelectedIndex = 0;
            }

            for (int i = 0; i < 2; i++)
            {
                showSubContent("MQTT 发布 配置", 600, 470);
                SubShow.Visibility = Visibility.Visible;
            }
            // Set last, after the overlay already shows the publish panel.
            childWindowIndex = ChildWindowIndex.MQTT_PUB;
        }


        /// <summary>
        /// Opens the APN settings: loads the stored APN values, then moves APN_CTR into otherSetFrm
        /// and shows that window as an owned, non-modal window.
        /// </summary>
        private void Apn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 加载值
            Dispatcher.Invoke(new Action(() =>
            {
                // The handler runs on the UI thread, so Dispatcher.Invoke executes this block at
                // once and finishes before the window is set up.
                try
                {
                    ApnAccessPoint.Text = UtilParam.devEntity.aPN.accessPoint;
                    ApnUserName.Text = UtilParam.devEntity.aPN.username;
                    ApnPwd.Text = UtilParam.devEntity.aPN.pwd;
                    // An empty type leaves the combo box as it is; otherwise the text is read as
                    // the item index, so type "2" selects the third item.
                    if (!UtilParam.devEntity.aPN.type.Equals(""))
                    {
                        ApnType.SelectedIndex = Convert.ToInt32(UtilParam.devEntity.aPN.type);
                    }
                }
                catch (Exception err)
                {
                    // A failure, such as a non-numeric type or a null field, only writes to the
                    // console; fields set before the failure keep their new values and the dialog
                    // still opens.
                    Console.WriteLine("set Vpn err.........");
                }
            }));

            LocationSet_MouseLeftButtonDown();
            setChildFrmHide();
            otherSetFrm.setCtrHide();
            otherSetFrm.ctrTypeEnum = OtherSetFrmCtrTypeEnum.ContainerShow;
            // otherSetFrm is hidden while its title, size and position change, and is shown again
            // below.
            otherSetFrm.Hide();
            otherSetFrm.setTitle("APN 设置");
            otherSetFrm.Width = 380;
            otherSetFrm.Height = 210;
            // A maximized WPF window reports its restore position in Left and Top, so 0, 0 is used
            // instead of those values.
            double main_left = 0;
            double main_top = 0;
            if (this.WindowState != WindowState.Maximized)
            {
                main_left = this.Left;
                main_top = this.Top;
            }
            // Centres horizontally: with Left 100 and Width 1000, the 380-wide dialog gets Left
            // 100 + 500 - 190 = 410.
            otherSetFrm.Left = (int)(main_left + (this.Width / 2 - otherSetFrm.Width / 2));
            // Only the vertical midpoint of the window is used here, so the dialog's top sits at
            // half the window height below the window's top.
            otherSetFrm.Top = (int)((main_top) + (this.Height / 2));


            // Owner keeps the dialog above this window and closes it with this window; Show leaves
            // it non-modal.
            otherSetFrm.Owner = this;
            otherSetFrm.Show();

            // A WPF element can have only one parent, so APN_CTR is detached from the overlay and
            // from ContainerShow before being added; the second Remove also prevents a second add
            // when the dialog is opened again.
            SubShow_parent.Children.Remove(APN_CTR);
            otherSetFrm.ContainerShow.Children.Remove(APN_CTR);
            otherSetFrm.ContainerShow.Children.Add(APN_CTR);
            otherSetFrm.ContainerShow.Visibility = Visibility.Visible;
            MainService.ctr_hide();
            // APN_CTR is made visible after ctr_hide, so that call cannot leave it hidden.
            APN_CTR.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Hides the overlay but leaves the panel contents and childWindowIndex as they are, and
        /// clears _isMouseDown.
        /// </summary>
        private void SubShowClose_Click(object sender, RoutedEventArgs e)
        {
            SubShow.Visibility = Visibility.Hidden;
            _isMouseDown = false;
        }
        /// <summary>
        /// Clears _isMouseDown without closing the overlay.
        /// </summary>
        private void SubShowCustClick(object sender, RoutedEventArgs e)
        {
            _isMouseDown = false;
        }

        private void RegisterData_TextChanged_1(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// ShowDialog blocks until the about window closes; this window is passed to its
        /// constructor.
        /// </summary>
        private void About_Click(object sender, RoutedEventArgs e)
        {
            Abort_Frm abort_Frm = new Abort_Frm(this);
            abort_Frm.ShowDialog();
        }
        // 边缘计算
        private void Poll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The dialog opens only when the work mode is exactly "POLL"; any other mode does
            // nothing. Any exception, including a null WKMOD, is reported in the status bar.
            try
            {
                if (UtilParam.devEntity.poll.WKMOD.Equals("POLL"))
                {
                    LocationSet_MouseLeftButtonDown();
                    setChildFrmHide();
                    otherSetFrm.setCtrHide();
                    otherSetFrm.ctrTypeEnum = OtherSetFrmCtrTypeEnum.ContainerShow;
                    otherSetFrm.Hide();
                    otherSetFrm.setTitle("边缘计算 设置");
                    // With this window at Left 100 and Width 1000, the centring below gives the
                    // 1100-wide dialog Left 100 + 500 - 550 = 50.
                    otherSetFrm.Width = 1100;
                    otherSetFrm.Height = 600;
                    double main_left = 0;
                    double main_top = 0;
                    // As in the APN dialog, a maximized window is treated as being at 0, 0.
                    if (this.WindowState != WindowState.Maximized)
                    {
                        main_left = this.Left;
                        main_top = this.Top;
                    }
                    // POLL_CTR is made visible after ctr_hide, so that call cannot leave it
                    // hidden.
                    MainService.ctr_hide();
                    POLL_CTR.Visibility = Visibility.Visible;
                    otherSetFrm.Left = (int)(main_left + (this.Width / 2 - otherSetFrm.Width / 2));
                    // Unlike the APN dialog, the top is placed 50 units below the window's Top
                    // rather than at its vertical midpoint.
                    otherSetFrm.Top = (int)((main_top) + 50);
                    otherSetFrm.Owner = this;
                    otherSetFrm.ContainerShow.Visibility = Visibility.Visible;
                    // Detaches POLL_CTR from both possible parents before adding it, since an
                    // element may have only one parent and reopening would otherwise add it twice.
                    SubShow_parent.Children.Remove(POLL_CTR);
                    otherSetFrm.ContainerShow.Children.Remove(POLL_CTR);
                    otherSetFrm.ContainerShow.Children.Add(POLL_CTR);
                    // Called directly with null sender and event arguments to update the panel for
                    // the current JSON format before the window shows, so that handler must not
                    // rely on either argument.
                    Poll_JsonFormat_SelectionChanged(null, null);
                    otherSetFrm.Show();
                }
            }
            catch (Exception err)
            {
                // The message is shown in red in the status bar; if the failure comes before Show,
                // otherSetFrm stays hidden.
                write_lb_status("边缘计算 设置打开失败.", System.Windows.Media.Colors.Red);
            }
        }
    }
}
