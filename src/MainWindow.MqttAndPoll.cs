/*
 * Keeps the selected channel's MQTT topic settings and the Modbus-style poll list in step with the
 * main window. setMQTTAbout copies four subscribe slots and four publish slots from their controls
 * into the channel entity chosen by ChannelSelection. The add, delete and clear buttons share one
 * pattern: the click handler checks the shared UtilParam.workStatus flag, marks it Busy and
 * disables its button. It then starts a worker thread, which does its UI work through
 * Dispatcher.Invoke and finally clears the flag and re-enables the button. The mouse handlers show
 * one reused poll dialog in its JSON or CRC layout, centred on this window, and Upg_Click opens
 * the upgrade dialog only while the serial port is open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net.Sockets;
using System.Threading;
using System.IO.Ports;
using System.Windows.Threading;
using ZXing;
using ZXing.Common;

using MiniDtu_Pro.Entity.ConEntity;
using MiniDtu_Pro.Common;
using System.Collections.ObjectModel;
using MiniDtu_Pro.Tool;
using MiniDtu_Pro.Frm;
using System.Windows.Ink;
using System.Windows.Input;
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Models;

namespace MiniDtu_Pro
{
    public partial class MainWindow
    {
            /***************************************************MQTT相关*/
        //字符输入显示MQTT数据
        public void setMQTTAbout()
        {
            // Each slot takes three values from its controls: enable, theme and qos. Publish slots
            // also take resv. ChannelSelection.SelectedIndex is read again for every assignment,
            // so it must be a valid index into channelEntityArr throughout; a negative index (no
            // channel selected) throws before anything is stored.
            if (MQTTSUB1Switch.IsChecked == true)
            {
                // Only an IsChecked of exactly true gives "ON"; unchecked and the indeterminate
                // null state of a three-state toggle both give "OFF".
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].enable = "OFF";
            }


            // Both branches store the box text, so an empty box is stored as "" and any other text
            // is copied unchanged; no trimming or checking is done.
            if (!MQTTSUB1Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].theme = MQTTSUB1Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].theme = "";
            }

            // The combo index maps to a QoS string: index 1 gives "1", index 2 gives "2", and
            // anything else gives "0". That includes index 0 and -1, where -1 means nothing is
            // selected. For example, SelectedIndex 2 stores "2", and an empty selection stores
            // "0".
            if (MQTTSUB1Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos = "1";
            }
            else if (MQTTSUB1Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[0].qos = "0";
            }


            //second
            if (MQTTSUB2Switch.IsChecked == true)
            {
                // The second subscribe slot follows the same rules and writes to MQTTSUBTP_arr[1].
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].enable = "OFF";
            }

            if (!MQTTSUB2Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].theme = MQTTSUB2Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].theme = "";
            }

            if (MQTTSUB2Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos = "1";
            }
            else if (MQTTSUB2Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[1].qos = "0";
            }


            //third
            if (MQTTSUB3Switch.IsChecked == true)
            {
                // The third subscribe slot follows the same rules and writes to MQTTSUBTP_arr[2].
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].enable = "OFF";
            }

            if (!MQTTSUB3Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].theme = MQTTSUB3Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].theme = "";
            }

            if (MQTTSUB3Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos = "1";
            }
            else if (MQTTSUB3Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[2].qos = "0";
            }
            // The fourth subscribe slot writes to MQTTSUBTP_arr[3], so the subscribe array must
            // hold at least four entries or this step throws.
            if (MQTTSUB4Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].enable = "OFF";
            }

            if (!MQTTSUB4Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].theme = MQTTSUB4Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].theme = "";
            }

            if (MQTTSUB4Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos = "1";
            }
            else if (MQTTSUB4Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTSUBTP_arr[3].qos = "0";
            }
            /********************************************************/

            if (MQTTPUB1Switch.IsChecked == true)
            {
                // Publish slots repeat the subscribe rules for enable, theme and qos against
                // MQTTPUBTP_arr, which also needs four entries.
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].enable = "OFF";
            }

            if (!MQTTPUB1Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].theme = MQTTPUB1Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].theme = "";
            }

            if (MQTTPUB1Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos = "1";
            }
            else if (MQTTPUB1Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].qos = "0";
            }

            // Reserve is a two-way flag: combo index 1 stores "1", and every other index,
            // including no selection, stores "0".
            if (MQTTPUB1Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].resv = "1";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[0].resv = "0";
            }
            //second
            if (MQTTPUB2Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].enable = "OFF";
            }

            if (!MQTTPUB2Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].theme = MQTTPUB2Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].theme = "";
            }

            if (MQTTPUB2Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos = "1";
            }
            else if (MQTTPUB2Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].qos = "0";
            }

            // Second publish slot reserve flag; the same 1 → "1", otherwise "0" rule applies.
            if (MQTTPUB2Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].resv = "1";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[1].resv = "0";
            }

            //third
            if (MQTTPUB3Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].enable = "OFF";
            }

            if (!MQTTPUB3Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].theme = MQTTPUB3Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].theme = "";
            }

            if (MQTTPUB3Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos = "1";
            }
            else if (MQTTPUB3Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].qos = "0";
            }


            // Third publish slot reserve flag, written to MQTTPUBTP_arr[2].
            if (MQTTPUB3Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].resv = "1";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[2].resv = "0";
            }
            //four
            if (MQTTPUB4Switch.IsChecked == true)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].enable = "ON";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].enable = "OFF";
            }

            if (!MQTTPUB4Theme.Text.Equals(""))
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].theme = MQTTPUB4Theme.Text;
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].theme = "";
            }

            if (MQTTPUB4Qos.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos = "1";
            }
            else if (MQTTPUB4Qos.SelectedIndex == 2)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos = "2";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].qos = "0";
            }


            // Fourth publish slot reserve flag, the last value copied; nothing here sends or saves
            // the entity.
            if (MQTTPUB4Reserve.SelectedIndex == 1)
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].resv = "1";
            }
            else
            {
                UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].mqttEntity.MQTTPUBTP_arr[3].resv = "0";
            }
        }

        //设备信息子窗体的确认按钮单击事件
        private void SubShowConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the panel's layout space, unlike Collapsed, so the surrounding layout
            // does not shift when the panel is dismissed.
            SubShow.Visibility = Visibility.Hidden;
            _isMouseDown = false;
        }
        private void PollCustomJson_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A SolidColorBrush is compared by reference here, so the click is ignored only when
            // Foreground holds the very Brushes.Gray instance; a separately created grey brush
            // would not match.
            if (PollCustomJsonSet.Foreground == Brushes.Gray)
            {
                return;
            }
            // The shared dialog is hidden first so it can be resized, re-titled and re-centred
            // before Show brings it back with the JSON layout.
            pollCustomFrm.Hide();

            pollCustomFrm.setTitle("自定义JSON 设置");
            // The dialog gets a reference back to this window; the CRC handler below does not set
            // it.
            pollCustomFrm.mainWindow = this;
            pollCustomFrm.Poll_Crc.Visibility = Visibility.Hidden;
            pollCustomFrm.Poll_Custom_Json.Visibility = Visibility.Visible;

            // The JSON layout uses a smaller 430x200 size than the CRC layout.
            pollCustomFrm.Width = 430;
            pollCustomFrm.Height = 200;
            double main_left = 0;
            double main_top = 0;
            // In WPF, Left and Top of a maximized window keep its restored position, so the screen
            // origin 0,0 is used instead.
            if (WindowState != WindowState.Maximized)
            {
                main_left = Left;
                main_top = Top;
            }
            // The dialog is centred on this window. For example, with Left 100, Width 1200 and a
            // dialog width of 430, Left becomes 100 + 600 - 215 = 485. The (int) cast drops any
            // fraction.
            pollCustomFrm.Left = (int)(main_left + this.Width / 2 - pollCustomFrm.Width / 2);
            pollCustomFrm.Top = (int)(main_top + this.Height / 2 - pollCustomFrm.Height / 2);
            pollCustomFrm.Show();

            // _isMouseDown is cleared after the dialog is shown, as in the other click handlers in
            // this file.
            _isMouseDown = false;
        }

        //轮询子项里的CRC设置
        private void Poll_Crc_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This opens the same shared dialog in its CRC layout, at 700x290, with only the
            // Poll_Crc panel visible.
            pollCustomFrm.Hide();

            pollCustomFrm.setTitle("自定义CRC 设置");
            pollCustomFrm.Width = 700;
            pollCustomFrm.Height = 290;
            double main_left = 0;
            double main_top = 0;
            // When not maximized, the dialog is centred on the main window's position.
            if (WindowState != WindowState.Maximized)
            {
                main_left = Left;
                main_top = Top;
            }
            // Centring works as in the JSON handler, but uses the 700-wide dialog. For example,
            // with main Left 100 and Width 1200, Left becomes 100 + 600 - 350 = 350.
            pollCustomFrm.Left = (int)(main_left + this.Width / 2 - pollCustomFrm.Width / 2);
            pollCustomFrm.Top = (int)(main_top + this.Height / 2 - pollCustomFrm.Height / 2);
            pollCustomFrm.Poll_Crc.Visibility = Visibility.Visible;
            pollCustomFrm.Poll_Custom_Json.Visibility = Visibility.Hidden;
            pollCustomFrm.Show();

            _isMouseDown = false;
        }

        //添加轮询子项
        public void AddPollChild_m()
        {
            // Runs on the worker thread started by AddPollChild_Click. Every exit path, whether
            // success, limit reached or exception, resets workStatus to 0 and re-enables
            // AddPollChild, so that further clicks are accepted.
            try
            {
                // A short pause through Util.delayMs comes before the collection is touched.
                Util.delayMs(5);

                // On the first add, the list is created and the same instance is handed to the
                // view model, so pollChildrenCur and PollChildS refer to one collection from then
                // on.
                if (UtilParam.pollChildrenCur == null)
                {
                    UtilParam.pollChildrenCur = new ObservableCollection<PollChild>();
                    viewModel.PollChildS = UtilParam.pollChildrenCur;
                }

                // Because of >=, a limit of 100 accepts the add that brings the count from 99 to
                // 100 and rejects the next one, showing the limit in red.
                if (UtilParam.pollChildrenCur.Count >= UtilParam.pollChildsQty)
                {
                    // Dispatcher.Invoke runs the delegate on the UI thread and blocks this worker
                    // until it finishes. This is needed because view-model text and the button
                    // belong to the UI thread.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            viewModel.StatusText = "添加失败,已达到最大数量(" + UtilParam.pollChildsQty.ToString() + "条).";
                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            UtilParam.workStatus = 0;
                            AddPollChild.IsEnabled = true;
                        }
                        catch (Exception)
                        {

                        }
                        return;
                    }
                    ), null);
                    // This return leaves the worker after the limit message, so no row is built.
                    return;
                }

                // A new row starts enabled with slave address 1, function code 3, USHORT type,
                // scale k = 1 and offset b = 0, and fixed placeholder templates and warning
                // bounds.
                PollChild tempPollChild = new PollChild();
                tempPollChild.Enable = "ON";
                tempPollChild.SlaveAddr = "1";
                tempPollChild.Code = "3";
                // The register address defaults to the number of rows before the add, so the first
                // row reads register 0, the second register 1, and so on.
                tempPollChild.RegisterAddress = "" + UtilParam.pollChildrenCur.Count.ToString();
                tempPollChild.VariableType = "USHORT";
                tempPollChild.Formula_k = "1.000";
                tempPollChild.Formula_b = "0.000";
                tempPollChild.ReplacementKey = "$ ";
                tempPollChild.ReplacementVal = " $";
                tempPollChild.KeyValueTemplate = "$ : $";
                tempPollChild.Warm_Min = "0.000";
                tempPollChild.Warm_Max = "0.000";
                // Key and Id are numbered from 1 based on the current count. With 4 existing rows,
                // the new row gets Key "key_005" (padded to three digits) and Id "5"; beyond 999
                // the key simply grows longer.
                tempPollChild.Key = "key_" + (UtilParam.pollChildrenCur.Count + 1).ToString().PadLeft(3, '0');
                tempPollChild.Id = "" + (UtilParam.pollChildrenCur.Count + 1);

                this.Dispatcher.Invoke(new Action(delegate
                {
                    try
                    {
                        // The row is appended through PollChildS, and its index is read back from
                        // pollChildrenCur. Both give the new row's position because they refer to
                        // the same collection.
                        viewModel.PollChildS.Add(tempPollChild);
                        // ItemsSource is set again on every add, so the grid is bound to the
                        // current PollChildS even if that property was replaced elsewhere.
                        pollChilds.ItemsSource = viewModel.PollChildS;
                        int itemIndex = UtilParam.pollChildrenCur.Count - 1;
                        pollChilds.SelectedIndex = itemIndex;
                        // The list's first visual child is a Decorator wrapping the ScrollViewer,
                        // so scrolling to the end brings the new item into view. The
                        // child count check and null-conditional calls skip the scroll if the
                        // template is not built yet.
                        Decorator decorator = VisualTreeHelper.GetChildrenCount(pollChilds) > 0 ? VisualTreeHelper.GetChild(pollChilds, 0) as Decorator : null;
                        ScrollViewer scrollViewer = decorator?.Child as ScrollViewer;
                        scrollViewer?.ScrollToEnd();
                        // The busy flag is released on the UI thread before the status text is
                        // set, so another click is possible as soon as this delegate returns.
                        UtilParam.workStatus = 0;
                        AddPollChild.IsEnabled = true;
                        // The success message only appears if the grid shows at least one item.
                        if (pollChilds.Items.Count != 0)
                        {
                            this.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    viewModel.StatusText = "添加完成.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                                }
                                catch (Exception)
                                {

                                }
                                return;
                            }
                            ), null);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    return;
                }
                ), null);
            }
            catch (System.Exception)
            {
                // This outer catch handles failures on the worker thread itself, outside the UI
                // delegates. It reports in red and releases the busy state so the button is not
                // left disabled.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    try
                    {
                        viewModel.StatusText = "添加失败,请重试.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        UtilParam.workStatus = 0;
                        AddPollChild.IsEnabled = true;
                    }
                    catch (Exception)
                    {

                    }
                    return;
                }), null);
            }
        }

        //添加
        private void AddPollChild_Click(object sender, RoutedEventArgs e)
        {
            // Add, delete and clear all share UtilParam.workStatus, so a click is ignored while
            // any of them, or other work that sets Busy, is still running.
            try
            {
                if (UtilParam.workStatus == (int)WorkStatus.Busy)
                    return;
                AddPollChild.IsEnabled = false;
                UtilParam.workStatus = (int)WorkStatus.Busy;
                // The add runs on a new thread so the click handler returns at once;
                // AddPollChild_m owns resetting the flag and button from here on.
                Thread thd = new Thread(AddPollChild_m);
                thd.Start();
            }
            catch (Exception)
            {
                // This is reached only if disabling the button or starting the thread fails; it
                // undoes both changes at once.
                viewModel.StatusText = "添加失败,请重试.";
                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                UtilParam.workStatus = 0;
                AddPollChild.IsEnabled = true;
            }
        }

        //删除轮询子项
        public void DelPollChild_m()
        {
            // Runs on the worker thread from DelPollChild_Click. All list work happens inside one
            // Dispatcher.Invoke, so the removal, renumbering and rebinding happen together on the
            // UI thread.
            try
            {
                Util.delayMs(1);

                this.Dispatcher.Invoke(new Action(delegate
                {
                    try
                    {
                        // With no row selected (-1), nothing is removed and the busy state is
                        // simply released without a message.
                        int selectedIndex = pollChilds.SelectedIndex;
                        if (-1 == selectedIndex)
                        {
                            UtilParam.workStatus = 0;
                            DelPollChild.IsEnabled = true;
                        }
                        else
                        {
                            // Removing through PollChildS also changes pollChildrenCur, because
                            // both names refer to the same instance. The loop below then renumbers
                            // Id as 1..n in the new order. PollChild raises no change notice, so
                            // the grid is given the renumbered list as a new collection.
                            viewModel.PollChildS.RemoveAt(selectedIndex);
                            ObservableCollection<PollChild> pollChildren_new = new ObservableCollection<PollChild>();
                            for (int i = 0; i < UtilParam.pollChildrenCur.Count; i++)
                            {
                                // Ids are rewritten in list order. Deleting row Id 2 from Ids
                                // 1,2,3,4 leaves rows numbered 1,2,3; Key and RegisterAddress are
                                // left as they were.
                                UtilParam.pollChildrenCur[i].Id = "" + (i + 1);
                                pollChildren_new.Add(UtilParam.pollChildrenCur[i]);
                                viewModel.PollChildS[i].Id = "" + (i + 1);
                            }
                            UtilParam.pollChildrenCur = pollChildren_new;
                            viewModel.PollChildS = UtilParam.pollChildrenCur;
                            pollChilds.ItemsSource = viewModel.PollChildS;
                            // The selection stays at the same position, which now shows the row
                            // that followed the deleted one. When the last row was deleted, the
                            // selection moves up by one. For example, deleting index 4 of 5 leaves
                            // 4 rows, and index 3 is selected. An emptied list gets no selection.
                            if (UtilParam.pollChildrenCur.Count > 0)
                            {
                                if (selectedIndex < UtilParam.pollChildrenCur.Count)
                                {
                                    pollChilds.SelectedIndex = selectedIndex;
                                }
                                else if (selectedIndex == UtilParam.pollChildrenCur.Count)
                                {
                                    pollChilds.SelectedIndex = selectedIndex - 1;
                                }
                            }
                            // The busy flag and button are restored only on the path that actually
                            // removed a row; the -1 path above restores them separately.
                            UtilParam.workStatus = 0;
                            DelPollChild.IsEnabled = true;

                            if (pollChilds.Items.Count != 0)
                            {
                                this.Dispatcher.Invoke(new Action(delegate
                                {
                                    try
                                    {
                                        viewModel.StatusText = "删除完成.";
                                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    return;
                                }
                                ), null);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    return;
                }
                ), null);
            }
            catch (Exception)
            {
                this.Dispatcher.Invoke(new Action(delegate
                {
                    try
                    {
                        viewModel.StatusText = "删除失败,请重试.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        UtilParam.workStatus = 0;
                        DelPollChild.IsEnabled = true;
                    }
                    catch (Exception)
                    {

                    }
                    return;
                }
                ), null);
            }
        }

        //删除
        private void DelPollChild_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UtilParam.workStatus == (int)WorkStatus.Busy)
                    return;
                DelPollChild.IsEnabled = false;
                UtilParam.workStatus = (int)WorkStatus.Busy;
                Thread thd = new Thread(DelPollChild_m);
                thd.Start();
            }
            catch (Exception)
            {
                viewModel.StatusText = "删除失败,请重试.";
                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                UtilParam.workStatus = 0;
                DelPollChild.IsEnabled = true;
            }
        }

        //清空
        public void ClearPollChild_m()
        {
            // Runs on the worker thread from ClearPollChild_Click and empties the bound list on
            // the UI thread. The collection instance is kept, so later adds reuse it rather than
            // creating a new one.
            try
            {
                Util.delayMs(1);
                this.Dispatcher.Invoke(new Action(delegate
                {
                    // A list that was never created is skipped. The clear still counts as done,
                    // and "清空完成." is shown.
                    if (viewModel.PollChildS != null)
                        viewModel.PollChildS.Clear();
                    // Unlike add and delete, this delegate has no inner try, so an exception here
                    // reaches Dispatcher.Invoke and is caught by the outer catch below.
                    UtilParam.workStatus = 0;
                    ClearPollChild.IsEnabled = true;
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        viewModel.StatusText = "清空完成.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                    }
                    ), null);
                }
                ), null);
            }
            catch (Exception)
            {
                this.Dispatcher.Invoke(new Action(delegate
                {
                    viewModel.StatusText = "清空失败,请重试.";
                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    UtilParam.workStatus = 0;
                    ClearPollChild.IsEnabled = true;
                }
                ), null);
            }
        }

        //清空
        private void ClearPollChild_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The busy check comes before the button is disabled, so a second click during a
                // running operation leaves everything untouched.
                if (UtilParam.workStatus == (int)WorkStatus.Busy)
                    return;
                    ClearPollChild.IsEnabled = false;
                UtilParam.workStatus = (int)WorkStatus.Busy;
                // ClearPollChild_m resets workStatus and re-enables the button when it ends,
                // whether it succeeds or fails.
                Thread thd = new Thread(ClearPollChild_m);
                thd.Start();
            }
            catch (Exception)
            {
                viewModel.StatusText = "删除失败,请重试.";
                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                UtilParam.workStatus = 0;
                ClearPollChild.IsEnabled = true;
            }
        }

        private void Upg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The upgrade dialog opens only when a serial port object exists and is open.
                // Otherwise a red status is shown, the buttons are re-enabled through
                // MainService.setBtnEnable and the busy flag is cleared.
                if (UtilParam.serialOperateService.Serial == null || !UtilParam.serialOperateService.Serial.IsOpen)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            viewModel.StatusText = "设备未打开，请先打开.";
                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }
                        catch (Exception)
                        {

                        }
                        return;
                    }
                    ), null);
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                    return;
                }
                // An existing dialog is reused only while it is still visible; a missing or
                // no-longer-visible one is replaced with a new instance, since a closed WPF window
                // cannot be shown again.
                if (upgFrm == null)
                {
                    upgFrm = new UpgFrm();
                }
                else if (!upgFrm.IsVisible)
                {
                    upgFrm = new UpgFrm();
                }
                upgFrm.Width = 460;
                upgFrm.Height = 300;
                double main_left = 0;
                double main_top = 0;//获取主窗口的坐标
                if (WindowState != WindowState.Maximized)//最大化状态下会出现问题
                {
                    main_left = Left;
                }
                upgFrm.setTitle("固件升级");
                // Left is centred like the poll dialogs, using the 460-wide size. The + 100 on Top
                // moves the dialog down from the position the centring formula gives.
                upgFrm.Left = (int)(main_left + this.Width / 2 - upgFrm.Width / 2);
                upgFrm.Top = (int)(main_top + this.Height / 2 - upgFrm.Height / 2 + 100);
                // Setting Owner keeps the dialog above this window and minimizes it along with it;
                // Show does not block, so this handler returns at once.
                upgFrm.Owner = this;
                upgFrm.Show();
            }
            catch (Exception)
            {
                viewModel.StatusText = "打开升级失败,请重试.";
                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
        }
    }
}
