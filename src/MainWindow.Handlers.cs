using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Entity.ConEntity;
using MiniDtu_Pro.Models;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Tool;

namespace MiniDtu_Pro
{
    /// <summary>
    /// Handlers that AttachLayoutHandlers, CreateTextBoxInputStyle, debugRecordShowM and
    /// Channel_mode_sel_SelectionChanged refer to.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 设备信息复制
        private void Gps_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyBoxText(gps, "GPS");
        }

        private void Dev_iccid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyBoxText(dev_iccid, "ICCID");
        }

        private void Dev_imei_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyBoxText(dev_imei, "IMEI");
        }

        private void Dev_sn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CopyBoxText(dev_sn, "SN");
        }

        /// <summary>
        /// Copies the box's text to the clipboard and says so in the status line. An empty box
        /// leaves the clipboard as it is. The event is not marked handled, so the box still gets
        /// the click for its caret and selection.
        /// </summary>
        private void CopyBoxText(TextBox box, string name)
        {
            try
            {
                if (string.IsNullOrEmpty(box.Text))
                {
                    return;
                }
                Clipboard.SetText(box.Text);
                write_lb_status(name + " 已复制: " + box.Text, Colors.Blue);
            }
            catch (Exception)
            {
                // The clipboard can be held open by another program.
                write_lb_status(name + " 复制失败.", Colors.Red);
            }
        }
        #endregion

        #region 通道设置
        /// <summary>
        /// Channel E in MQTT mode belongs to the cloud, so the MQTT panel and SSL switch are
        /// locked (Channel_mode_sel_SelectionChanged sets that default before calling this). A
        /// checked box unlocks them for the user's own settings.
        /// </summary>
        private void ZaldetecCloudUseCtrEnable_Click(object sender, RoutedEventArgs e)
        {
            bool unlocked = zaldetecCloudUseCtrEnable.IsChecked == true;
            comm_mode_mqtt.IsEnabled = unlocked;
            MQTTSSLEnableCtr.IsEnabled = unlocked;
        }

        /// <summary>
        /// Stored as "True" or "False"; the readers compare with "True".
        /// </summary>
        private void RegisterDataHEX_Click(object sender, RoutedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].registerPackEntity.isHex = RegisterDataHEX.IsChecked.ToString();
        }

        private void JumpDataHEX_Click(object sender, RoutedEventArgs e)
        {
            UtilParam.devEntity.channelEntityArr[ChannelSelection.SelectedIndex].jumpPackEntity.isHex = JumpDataHEX.IsChecked.ToString();
        }

        //MQTT SSL 证书设置
        private void MQTTSSLENSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            setChildFrmHide();
            otherSetFrm.setCtrHide();
            otherSetFrm.ctrTypeEnum = Enum.OtherSetFrmCtrTypeEnum.MQTTSSLVerificationMode;
            // Confirm_Click and the certificate buttons write into this channel.
            otherSetFrm.channel_cur = ChannelSelection.SelectedIndex;

            otherSetFrm.Hide();
            otherSetFrm.setTitle("MQTT SSL 设置");

            otherSetFrm.Width = 460;
            otherSetFrm.Height = 290;

            // Same mapping as the channel refresh: PEER is 1, ALL is 2, anything else 0.
            Entity.ConEntity.MqttEntity mqttEntity = UtilParam.devEntity.channelEntityArr[otherSetFrm.channel_cur].mqttEntity;
            if (mqttEntity.MQTTSSLCRTVerificationMode.Equals("PEER"))
            {
                otherSetFrm.MQTTSSLCRTVerificationMode.SelectedIndex = 1;
            }
            else if (mqttEntity.MQTTSSLCRTVerificationMode.Equals("ALL"))
            {
                otherSetFrm.MQTTSSLCRTVerificationMode.SelectedIndex = 2;
            }
            else
            {
                otherSetFrm.MQTTSSLCRTVerificationMode.SelectedIndex = 0;
            }
            // Called directly so the certificate rows follow the mode even when the index did not
            // change.
            otherSetFrm.MQTTSSLCRTVerificationMode_SelectionChanged(null, null);
            otherSetFrm.MQTTSSLCRTCACert.Text = mqttEntity.MQTTSSLCRTCACert;
            otherSetFrm.MQTTSSLCRTClientCert.Text = mqttEntity.MQTTSSLCRTClientCert;
            otherSetFrm.MQTTSSLCRTSecretKey.Text = mqttEntity.MQTTSSLCRTSecretKey;
            otherSetFrm.MQTTSSLCRTPassword.Text = mqttEntity.MQTTSSLCRTPassword;

            double main_xp = 0;
            double main_yp = 0;
            if (this.WindowState != WindowState.Maximized) //当前窗体不是最大化时，
            {
                main_xp = this.Left;
            }

            // 主窗体的中心在屏幕上点X
            otherSetFrm.Left = (int)(main_xp + this.Width / 2 - otherSetFrm.Width / 2);
            otherSetFrm.Top = (int)(main_yp + this.Height / 2);
            otherSetFrm.Owner = this;
            otherSetFrm.Show();

            otherSetFrm.MQTTSSLVerificationMode.Visibility = Visibility.Visible;
            // The settings are only stored by Confirm_Click, so the OK row is shown as well.
            otherSetFrm.confirmRow.Visibility = Visibility.Visible;
        }
        #endregion

        #region 导入导出
        /// <summary>
        /// Writes UtilParam.devEntity to a file as hex text, the same way mini_dtu.ob is written,
        /// after taking in what only the window holds, from where Save takes it: the serial
        /// settings and the poll rows (the slots after them OFF, as Save sends them).
        /// </summary>
        private void ExportSet_Click(object sender, RoutedEventArgs e)
        {
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "配置文件(*.ob)|*.ob|所有文件(*.*)|*.*";
                if (sfd.ShowDialog(this) != true)
                {
                    return;
                }
                CopyDevUartFromView();
                UtilParam.devEntity.uart.uartfl = uart_ComPackLen.Text ?? "";
                UtilParam.devEntity.uart.uartft = uart_ComPackTime.Text ?? "";
                int pollRows = UtilParam.pollChildrenCur == null ? 0 : UtilParam.pollChildrenCur.Count;
                for (int i = 0; i < UtilParam.devEntity.poll.pollChild.Length; i++)
                {
                    UtilParam.devEntity.poll.pollChild[i] = i < pollRows ? UtilParam.pollChildrenCur[i] : new PollChild() { Id = "" + (i + 1), Enable = "OFF" };
                }
                byte[] arrayBefor = Util.ObjectToBytes(UtilParam.devEntity);
                string hexset = Util.ByteToHexStr(arrayBefor, arrayBefor.Length);
                FileStream file = new FileStream(sfd.FileName, FileMode.Create, FileAccess.Write);
                StreamWriter wr = new StreamWriter(file);
                wr.Write(hexset);
                wr.Close();
                file.Close();
                write_lb_status("导出配置完成.", Colors.Blue);
            }
            catch (Exception)
            {
                write_lb_status("导出配置失败.", Colors.Red);
            }
        }

        /// <summary>
        /// Reads a file written by ExportSet_Click, the same way readLocalDevInfo reads
        /// mini_dtu.ob, and shows it as after a device read. devEntitRecordConfig is left as the
        /// last read from the device, so a later save sends the imported values that differ from
        /// the device.
        /// </summary>
        private void ImportSet_Click(object sender, RoutedEventArgs e)
        {
            // A running read or save works on UtilParam.devEntity.
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
            {
                return;
            }
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "配置文件(*.ob)|*.ob|所有文件(*.*)|*.*";
                if (ofd.ShowDialog(this) != true)
                {
                    return;
                }
                String conObj = "";
                StreamReader sr = new StreamReader(ofd.FileName, Encoding.UTF8);
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    conObj += line.ToString();
                }
                sr.Close();

                //字符串转字节数组，并反序列化获取保存的对象
                String[] strArr = Util.SplitByLen(conObj, 2);
                byte[] byteArr = new byte[strArr.Length];
                for (int i = 0; i < strArr.Length; i++)
                {
                    byte[] temp = Util.StrToHexByte(strArr[i]);
                    byteArr[i] = temp[0];
                }
                // The cast fails for any other object, before devEntity is replaced.
                UtilParam.devEntity = (DevEntity)Util.BytesToObject(byteArr);

                // Same refresh as the end of MainService.Btn_GetParam_m.
                ChannelSelection.SelectedIndex = 1;
                ChannelSelection.SelectedIndex = 0;
                Rb_channel_a_Click(null, null);
                MainService.SetParameterValues();
                write_lb_status("导入配置完成.", Colors.Blue);
            }
            catch (Exception)
            {
                write_lb_status("导入配置失败.", Colors.Red);
            }
        }
        #endregion

        #region 停止操作
        /// <summary>
        /// Both writeAT loops end the current command as failed while is_stop_work is set, and the
        /// running operation then stops the way it does on a failed command.
        /// </summary>
        private void StopOpera_Click(object sender, RoutedEventArgs e)
        {
            UtilParam.is_stop_work = true;
        }
        #endregion

        #region 生产模式
        private void ProductTestEnable_Click(object sender, RoutedEventArgs e)
        {
            UtilParam.ProductTestEnable = ProductTestEnable.IsChecked == true;
        }

        /// <summary>
        /// Also started with null arguments from debugRecordShowM. Reads IMEI and then CSQ from the
        /// device, with the same guards as the query buttons.
        /// </summary>
        private void ProductTest_Click(object sender, RoutedEventArgs e)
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
                    catch (Exception)
                    {
                    }
                }));
                return;
            }
            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;

            // Cleared so the result shows this device's values, not those of the one before.
            viewModel.IMEI = "";
            viewModel.CSQ = "";

            Thread thread = new Thread(new ThreadStart(ProductTest_m));
            thread.Start();
        }

        /// <summary>
        /// Runs on a worker thread. Enters configuration mode first, as 进入配置 does, since the
        /// automatic test starts while the device is in transparent mode. Btn_SendSelectATOrder_m
        /// re-enables the buttons and clears Busy when it ends, so Busy is taken again before the
        /// CSQ query.
        /// </summary>
        private void ProductTest_m()
        {
            if (!MainService.InAtMode())
            {
                write_lb_status("生产测试失败: 进入配置模式失败.", Colors.Red);
                MainService.setBtnEnable(this, true);
                UtilParam.workStatus = 0;
                return;
            }

            MainService.Btn_SendSelectATOrder_m((int)ATSelectCmdIndex.GetIMEI);
            if (string.IsNullOrEmpty(viewModel.IMEI))
            {
                write_lb_status("生产测试失败: 获取IMEI失败.", Colors.Red);
                return;
            }

            MainService.setBtnEnable(this, false);
            UtilParam.workStatus = (int)WorkStatus.Busy;
            MainService.Btn_SendSelectATOrder_m((int)ATSelectCmdIndex.GetCSQ);
            if (string.IsNullOrEmpty(viewModel.CSQ))
            {
                write_lb_status("生产测试失败: 获取CSQ失败.", Colors.Red);
                return;
            }

            write_lb_status("生产测试完成. IMEI: " + viewModel.IMEI + " CSQ: " + viewModel.CSQ, Colors.Blue);
        }

        private void ShowSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetProKey_Click(null, null);
        }
        #endregion

        #region 数字输入框
        /// <summary>
        /// Set while TextBox_TextChanged writes Text back, so the TextChanged that write raises
        /// returns at once.
        /// </summary>
        private bool isNumberTextUpdating = false;

        private static bool IsDigits(string text)
        {
            return text.All(c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// Refuses typed text that is not digits.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsDigits(e.Text);
        }

        /// <summary>
        /// Reduces pasted text (and spaces, which PreviewTextInput does not see) to its digits.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isNumberTextUpdating)
            {
                return;
            }
            TextBox textBox = sender as TextBox;
            if (textBox == null || IsDigits(textBox.Text))
            {
                return;
            }
            int caret = textBox.CaretIndex;
            string digits = new string(textBox.Text.Where(c => c >= '0' && c <= '9').ToArray());
            isNumberTextUpdating = true;
            try
            {
                textBox.Text = digits;
            }
            finally
            {
                isNumberTextUpdating = false;
            }
            textBox.CaretIndex = Math.Min(caret, digits.Length);
        }

        /// <summary>
        /// Gives the boxes whose values the save path sends as numbers the digits-only input
        /// style. One Style instance is shared; it is sealed when first applied, which only stops
        /// it being changed. Call once, after InitializeComponent.
        /// </summary>
        private void ApplyNumberInputStyle()
        {
            Style numberStyle = CreateTextBoxInputStyle();
            TextBox[] numberBoxes = new TextBox[]
            {
                uart_ComPackLen, uart_ComPackTime, rstim,
                HttpTargetPort, HttpBackUpTargetPort,
                HttpServerPort, HttpTimeOut,
                MqttServerPort, MqttKeepLive, MqttBackUpServerPort,
                JumpSendInterval,
                Poll_MinInterval, Poll_MaxInterval, Poll_EachMessageInterval,
                Poll_FullPollingInterval, Poll_UploadInterval, Poll_Timeout
            };
            foreach (TextBox box in numberBoxes)
            {
                box.Style = numberStyle;
            }
        }
        #endregion
    }
}
