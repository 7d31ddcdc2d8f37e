/*
 * Switches the main window between channel-mode panels and polls the serial device for AT command
 * mode. InAtMode sends a two-step poll over the shared serial port in UtilParam. ctr_hide hides
 * five control panels. change_channel_mode shows the panel for the selected channel-mode index
 * and, when mode is 1, writes the matching enable flag and connection type into the selected
 * channel entry of UtilParam.devEntity. All three methods return early when mainWindow_ is null
 * and catch their exceptions.
 */
using System;
using MiniDtu_Pro.Common;

namespace MiniDtu_Pro.Service
{
    partial class MainService
    {
        /// <summary>
        /// Reports whether the device on the open serial port answers the two-step AT poll. It
        /// returns false when there is no window, the port is closed, a write fails, or anything
        /// throws.
        /// </summary>
        public static bool InAtMode()
        {
            try
            {
                if (mainWindow_ == null)
                {
                    return false;
                }
                if (UtilParam.serialOperateService.Serial.IsOpen == false)
                {
                    return false;
                }

                // The "+++" step goes first and "a" second; the order matters because only the i
                // == 0 branch can end the poll early.
                string[] pollCmd = { "+++", "a" };
                bool isATMode = false;
                for (int i = 0; i < pollCmd.Length; i++)
                {

                    // Pauses for UtilParam.packageIntervalPeriod before every write, including the
                    // first.
                    Tool.Util.delayMs(UtilParam.packageIntervalPeriod);
                    string buff = pollCmd[i];
                    string readBuff = "";
                    bool writeResult = false;


                    if (i == 0)
                    {
                        writeResult = writeAT(buff, ref readBuff, "a", 0);
                        // A non-empty reply whose first character is 'O' returns true without
                        // sending "a". The empty check runs first, so ToCharArray()[0] never
                        // indexes an empty array.
                        if (!readBuff.Equals("") && readBuff.ToCharArray()[0] == 'O')
                        {
                            return true;
                        }
                    }
                    else
                    {
                        writeResult = writeAT(buff, ref readBuff, "+ok", 0);
                    }

                    // A failed write returns false at once, so "a" is sent only when the "+++"
                    // write succeeded without an 'O' reply.
                    if (writeResult == false)
                        return writeResult;

                    // Only reaching here on both passes returns true. For example, "+++" gives an
                    // empty reply but writeAT returns true, then the "a" write succeeds, so the
                    // result is true.
                    isATMode = true;
                }

                return isATMode;
            }

            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 隐藏各控制面板
        /// </summary>
        public static void ctr_hide()
        {
            try
            {
                if (mainWindow_ != null)
                {
                    mainWindow_.MQTT_PUB_CTR.Visibility = System.Windows.Visibility.Hidden;
                    mainWindow_.MQTT_SUB_CTR.Visibility = System.Windows.Visibility.Hidden;
                    mainWindow_.MQTT_WILL_CTR.Visibility = System.Windows.Visibility.Hidden;
                    mainWindow_.APN_CTR.Visibility = System.Windows.Visibility.Hidden;
                    mainWindow_.POLL_CTR.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// 通道方式
        /// </summary>
        public static void change_channel_mode(int mode)
        {
            // Any throw in this method is caught below and only printed to the console. That
            // includes indexing channelEntityArr with a ChannelSelection index outside the array.
            try
            {
                if (mainWindow_ == null)
                {
                    return;
                }

                // All five mode panels are hidden and OtherSet is shown first, so exactly one mode
                // panel is visible after the switch.
                mainWindow_.comm_mode_tcpUdp.Visibility = System.Windows.Visibility.Hidden;
                mainWindow_.comm_mode_http.Visibility = System.Windows.Visibility.Hidden;
                mainWindow_.comm_mode_mqtt.Visibility = System.Windows.Visibility.Hidden;
                mainWindow_.comm_mode_websocket.Visibility = System.Windows.Visibility.Hidden;
                mainWindow_.comm_mode_disenable.Visibility = System.Windows.Visibility.Hidden;
                mainWindow_.OtherSet.Visibility = System.Windows.Visibility.Visible;
                switch (MainService.mainWindow_.channel_mode_sel.SelectedIndex)
                {
                    // Indexes 1 and 2 share the TCP/UDP panel. They differ only in the HttpConType
                    // choice written below when mode is 1.
                    case 1:
                        mainWindow_.comm_mode_tcpUdp.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 2:
                        mainWindow_.comm_mode_tcpUdp.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 3:
                        mainWindow_.comm_mode_mqtt.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 4:
                        mainWindow_.comm_mode_http.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 5:
                        mainWindow_.comm_mode_websocket.Visibility = System.Windows.Visibility.Visible;
                        break;
                    // Index 0, -1 (nothing selected) or any index above 5 shows the disabled panel
                    // and also hides OtherSet.
                    default:
                        mainWindow_.comm_mode_disenable.Visibility = System.Windows.Visibility.Visible;
                        mainWindow_.OtherSet.Visibility = System.Windows.Visibility.Hidden;
                        break;
                }

                // Only mode 1 writes the selection back into the device entity; any other mode
                // changes visibility only.
                if (mode != 1)
                    return;

                // The entry is picked by ChannelSelection and the values by channel_mode_sel. For
                // example, channel 2 with mode index 4 sets channelEntityArr[2].enable to "ON" and
                // con_type to "HTTP".
                if (UtilParam.devEntity != null && UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex] != null)
                {
                    switch (mainWindow_.channel_mode_sel.SelectedIndex)
                    {
                        // Turning a channel off leaves its con_type as it was.
                        case 0:
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].enable = "OFF";
                            break;
                        case 1:
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].enable = "ON";
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].con_type = "TCP";
                            // HttpConType is changed through the window Dispatcher so the combo
                            // box is set on the UI thread. Mode index 1 selects item 0, and mode
                            // index 2 selects item 1.
                            mainWindow_.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                mainWindow_.HttpConType.SelectedIndex = 0;
                                            }
                                            catch (Exception ex)
                                            {
                                                throw;
                                            }

                                        }));

                            break;
                        case 2:
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].enable = "ON";
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].con_type = "TCP";
                            mainWindow_.Dispatcher.Invoke(new Action(() =>
                                       {
                                           mainWindow_.HttpConType.SelectedIndex = 1;
                                       }));
                            break;
                        case 3:
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].enable = "ON";
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].con_type = "MQTT";
                            break;
                        case 4:
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].enable = "ON";
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].con_type = "HTTP";
                            break;
                        case 5:
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].enable = "ON";
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].con_type = "WEBSOCKET";
                            break;
                        // Any index outside 0 to 5 is stored as "OFF", the same as index 0.
                        default:
                            UtilParam.devEntity.channelEntityArr[mainWindow_.ChannelSelection.SelectedIndex].enable = "OFF";
                            break;
                    }
                }
                mode = 0;
            }
            catch(Exception ex)
            {
                Console.WriteLine("exception");
            }
        }
    }
}
