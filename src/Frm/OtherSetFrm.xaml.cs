/*
 * Edits device settings held in the shared UtilParam.devEntity through one reusable dialog:
 * location reporting, sleep (power management) options, the serial pass-through buffer,
 * per-channel MQTT SSL certificate settings, and a product cloud key with its server address. Most
 * handlers write the new value into the shared entity on every keystroke or selection change, so
 * the entity is already updated before Confirm is pressed. Confirm_Click commits only the
 * cloud-key and MQTT SSL fields, choosing between them by ctrTypeEnum. The caller sets
 * ctrTypeEnum, channel_cur and mainWindow. Closing or confirming hides the window instead of
 * closing it, so the same instance can be shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Enum;

namespace MiniDtu_Pro.Frm
{
    /// <summary>
    /// OtherSetFrm.xaml 的交互逻辑
    /// </summary>
    public partial class OtherSetFrm : Window
    {
        /// <summary>
        /// Selects which group Confirm_Click commits. With the default value locate, Confirm only
        /// hides the window, because the location fields are already written live by their
        /// TextChanged handlers.
        /// </summary>
        public OtherSetFrmCtrTypeEnum ctrTypeEnum = OtherSetFrmCtrTypeEnum.locate;
        /// <summary>
        /// Index into UtilParam.devEntity.channelEntityArr, read by Confirm_Click and by the four
        /// certificate file buttons. It must be a valid index into that array when those run.
        /// </summary>
        public int channel_cur = 0;
        /// <summary>
        /// May be null. When it is set, its _isMouseDown flag is cleared each time this window is
        /// hidden by Close or Confirm.
        /// </summary>
        public MainWindow mainWindow;
        public OtherSetFrm()
        {
            InitializeComponent();
            // Handlers are attached after InitializeComponent, so values set from XAML during
            // construction do not trigger writes into the shared entity.
            locate_UploadTarget.TextChanged += Locate_UploadTarget_TextChanged;
            locate_UploadInterval.TextChanged += Locate_UploadInterval_TextChanged;
            locate_LocationInterval.TextChanged += Locate_LocationInterval_TextChanged;
            PMMODE.SelectionChanged += PMMODE_SelectionChanged;
            PINWAKEUP.SelectionChanged += PINWAKEUP_SelectionChanged;
            UARTWAKEUP.SelectionChanged += UARTWAKEUP_SelectionChanged;
            PMPOWEROUT.SelectionChanged += PMPOWEROUT_SelectionChanged;
            PMAUTOSLEEP.SelectionChanged += PMAUTOSLEEP_SelectionChanged;
            PMHEARTBEAT.TextChanged += PMHEARTBEAT_TextChanged;
            PMWAKETIM.TextChanged += PMWAKETIM_TextChanged;
            PMSLEEPTIM.TextChanged += PMSLEEPTIM_TextChanged;
            serialPortDataBufferCount.TextChanged += serialPortDataBufferCount_TextChanged;
            serialPortDataBufferSendInterval.TextChanged += serialPortDataBufferSendInterval_TextChanged;
            // All six upload-target checkboxes share one handler. It rebuilds the whole mask from
            // their current states, so the order of clicks does not affect the result.
            locate_UploadTarget_Uart.Click += Locate_UploadTarget_Uart_Click;
            locate_UploadTarget_channelA.Click += Locate_UploadTarget_Uart_Click;
            locate_UploadTarget_channelB.Click += Locate_UploadTarget_Uart_Click;
            locate_UploadTarget_channelC.Click += Locate_UploadTarget_Uart_Click;
            locate_UploadTarget_channelD.Click += Locate_UploadTarget_Uart_Click;
            locate_UploadTarget_channelE.Click += Locate_UploadTarget_Uart_Click;

            MQTTSSLCRTVerificationMode.SelectionChanged += MQTTSSLCRTVerificationMode_SelectionChanged;
        }

        /// <summary>
        /// Builds the upload-target bit mask: UART is 0x8000 and channels A to E are 0x0001,
        /// 0x0002, 0x0004, 0x0008 and 0x0010. Each flag is a distinct bit added at most once, so
        /// the additions act like a bitwise OR. For example, UART plus channel B gives 0x8000 +
        /// 0x0002 = 32770.
        /// </summary>
        private void Locate_UploadTarget_Uart_Click(object sender, RoutedEventArgs e)
        {
            int uploadTarget = 0;
            if (locate_UploadTarget_Uart.IsChecked == true)
            {
                uploadTarget += 0x8000;
            }
            if (locate_UploadTarget_channelA.IsChecked == true)
            {
                uploadTarget += 0x0001;
            }
            if (locate_UploadTarget_channelB.IsChecked == true)
            {
                uploadTarget += 0x0002;
            }
            if (locate_UploadTarget_channelC.IsChecked == true)
            {
                uploadTarget += 0x0004;
            }
            if (locate_UploadTarget_channelD.IsChecked == true)
            {
                uploadTarget += 0x0008;
            }
            if (locate_UploadTarget_channelE.IsChecked == true)
            {
                uploadTarget += 0x0010;
            }
            // The mask is written as a decimal string, for example "32770". Setting Text raises
            // Locate_UploadTarget_TextChanged, which copies the value into the entity.
            locate_UploadTarget.Text = "" + uploadTarget;
        }

        /// <summary>
        /// Collapses every section panel and the confirm row. A caller must make the wanted section
        /// visible again afterwards.
        /// </summary>
        public void setCtrHide() {
            locate.Visibility = Visibility.Collapsed;
            pmconf.Visibility = Visibility.Collapsed;
            productSetCloudKey.Visibility = Visibility.Collapsed;
            serialPortDataBufferSet.Visibility = Visibility.Collapsed;
            MQTTSSLVerificationMode.Visibility = Visibility.Collapsed;
            ContainerShow.Visibility = Visibility.Collapsed;
            confirmRow.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 工具位置，设置定位间隔
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Locate_LocationInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The raw text is stored without parsing, so empty or non-numeric input reaches the
            // entity unchanged.
            UtilParam.devEntity.locate.LocationInterval = locate_LocationInterval.Text;
        }
        /// <summary>
        /// 工具位置，设置上传间隔
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Locate_UploadInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any value other than exactly "0" unchecks the boot-report box. The comparison is a
            // string comparison, so "00" or " 0" count as non-zero. A value of "0" leaves the box
            // as it is and never re-checks it.
            UtilParam.devEntity.locate.UploadInterval = locate_UploadInterval.Text;
            if (!UtilParam.devEntity.locate.UploadInterval.Equals("0")) {
                locate_BootReportOperation.IsChecked = false;
            }
        }
        /// <summary>
        /// 工具位置，设置上传目标改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Locate_UploadTarget_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Receives both typed input and the decimal mask written by
            // Locate_UploadTarget_Uart_Click.
            UtilParam.devEntity.locate.UploadTarget = locate_UploadTarget.Text;
        }

        /// <summary>
        /// 休眠设置，心跳时间改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PMHEARTBEAT_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This handler, like the wake, sleep and buffer handlers below, runs on every
            // keystroke, so partial input such as "1" on the way to "120" is stored too.
            UtilParam.devEntity.pMCONF.PMHEARTBEAT = PMHEARTBEAT.Text;
        }
        /// <summary>
        /// 休眠设置，唤醒时长
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PMWAKETIM_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.pMCONF.PMWAKETIM = PMWAKETIM.Text;
        }
        /// <summary>
        /// 休眠设置，睡眠时长
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PMSLEEPTIM_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.pMCONF.PMSLEEPTIM = PMSLEEPTIM.Text;
        }

        /// <summary>
        /// 透传数据池设置， serialPortDataBufferCount
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPortDataBufferCount_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stored as raw text with no range check.
            UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferCount = serialPortDataBufferCount.Text;
        }
        /// <summary>
        /// 透传数据池设置， serialPortDataBufferSendInterval
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPortDataBufferSendInterval_TextChanged(object sender, TextChangedEventArgs e)
        {
            UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferSendInterval = serialPortDataBufferSendInterval.Text;
        }

        /// <summary>
        /// 休眠配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PMMODE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every dependent panel is disabled and the mode is reset to "0" first. Any index
            // other than 1 or 2, including -1 for no selection, therefore ends in mode "0" with
            // all panels disabled. Disabling a panel does not clear values its controls already
            // wrote into the entity.
            PMWAKETIM_SP.IsEnabled = false;
            PMSLEEPTIM_SP.IsEnabled = false;
            PMAUTOSLEEP_SP.IsEnabled = false;
            PINWAKEUP_SP.IsEnabled = false;
            UARTWAKEUP_SP.IsEnabled = false;
            PMHEARTBEAT_SP.IsEnabled = false;
            PMPOWEROUT_SP.IsEnabled = false;
            UtilParam.devEntity.pMCONF.PMMODE = "0";
            // Mode 1 enables pin and UART wakeup, power output and heartbeat. Mode 2 enables the
            // same wakeup and power-output options plus auto-sleep and the wake and sleep
            // durations, but not heartbeat.
            if (PMMODE.SelectedIndex == 1)
            {
                UtilParam.devEntity.pMCONF.PMMODE = "1";
                PINWAKEUP_SP.IsEnabled = true;
                UARTWAKEUP_SP.IsEnabled = true;
                PMPOWEROUT_SP.IsEnabled = true;
                PMHEARTBEAT_SP.IsEnabled = true;
            }
            else if (PMMODE.SelectedIndex == 2)
            {
                UtilParam.devEntity.pMCONF.PMMODE = "2";
                PINWAKEUP_SP.IsEnabled = true;
                UARTWAKEUP_SP.IsEnabled = true;
                PMPOWEROUT_SP.IsEnabled = true;
                PMAUTOSLEEP_SP.IsEnabled = true;
                PMWAKETIM_SP.IsEnabled = true;
                PMSLEEPTIM_SP.IsEnabled = true;
            }
        }
        /// <summary>
        /// 休眠配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PINWAKEUP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only index 1 means "ON". Index 0, any other index and -1 (no selection) all store
            // "OFF".
            UtilParam.devEntity.pMCONF.PINWAKEUP = "OFF";
            if (PINWAKEUP.SelectedIndex == 1)
            {
                UtilParam.devEntity.pMCONF.PINWAKEUP = "ON";
            }
        }
        /// <summary>
        /// 休眠配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UARTWAKEUP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same index-1-means-ON rule as PINWAKEUP.
            UtilParam.devEntity.pMCONF.UARTWAKEUP = "OFF";
            if (UARTWAKEUP.SelectedIndex == 1)
            {
                UtilParam.devEntity.pMCONF.UARTWAKEUP = "ON";
            }
        }
        /// <summary>
        /// 休眠配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PMPOWEROUT_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same index-1-means-ON rule as PINWAKEUP.
            UtilParam.devEntity.pMCONF.PMPOWEROUT = "OFF";
            if (PMPOWEROUT.SelectedIndex == 1)
            {
                UtilParam.devEntity.pMCONF.PMPOWEROUT = "ON";
            }
        }

        /// <summary>
        /// 休眠配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PMAUTOSLEEP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same index-1-means-ON rule as PINWAKEUP.
            UtilParam.devEntity.pMCONF.PMAUTOSLEEP = "OFF";
            if (PMAUTOSLEEP.SelectedIndex == 1)
            {
                UtilParam.devEntity.pMCONF.PMAUTOSLEEP = "ON";
            }
        }


        public void setTitle(String title)
        {
            // Sets the text of the in-window windowTitle element, not Window.Title.
            windowTitle.Text = title;
        }

      

        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the window. Values already pushed into the entity by the live handlers
            // are kept; closing does not roll them back.
            this.Hide();
            if (mainWindow != null) {
                mainWindow._isMouseDown = false;
            }
        }

        /// <summary>
        /// 设置产品云key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Stores the key globally and replaces HttpServer.baseUrl with the typed text as
            // entered.
            if (ctrTypeEnum == OtherSetFrmCtrTypeEnum.productSetCloudKey) {
                UtilParam.ProductionKey = this.ProductionKey.Text;
                HttpServer.baseUrl = this.ProductionServer.Text;
            }

            if (ctrTypeEnum == OtherSetFrmCtrTypeEnum.MQTTSSLVerificationMode)
            {
                // The array order must match the combo box items (index 0 = NONE, 1 = PEER, 2 =
                // ALL). SelectedIndex must be 0 to 2 when Confirm is pressed.
                String[] MQTTSSLCRTVerificationMode_temp = new String[] { "NONE", "PEER", "ALL" };
                UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTVerificationMode = MQTTSSLCRTVerificationMode_temp[MQTTSSLCRTVerificationMode.SelectedIndex];
                // All four text fields are copied regardless of which panels the selected mode
                // left enabled.
                UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTCACert = MQTTSSLCRTCACert.Text;
                UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTClientCert = MQTTSSLCRTClientCert.Text;
                UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTSecretKey = MQTTSSLCRTSecretKey.Text;
                UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTPassword = MQTTSSLCRTPassword.Text;
            }
            
            // Runs for every ctrTypeEnum value, after any commit above.
            this.Hide();
            if (mainWindow != null)
            {
                mainWindow._isMouseDown = false;
            }
        }


        /// <summary>
        /// Enables certificate inputs by mode: 0 (NONE) enables none, 1 (PEER) enables only the CA
        /// certificate, and 2 (ALL) enables the CA certificate, client certificate, secret key and
        /// password. Disabled inputs keep their text.
        /// </summary>
        public void MQTTSSLCRTVerificationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SP_MQTTSSLCRTCACert.IsEnabled = false;
            SP_MQTTSSLCRTClientCert.IsEnabled = false;
            SP_MQTTSSLCRTSecretKey.IsEnabled = false;
            SP_MQTTSSLCRTPassword.IsEnabled = false;


            if (MQTTSSLCRTVerificationMode.SelectedIndex == 1)
            {
                SP_MQTTSSLCRTCACert.IsEnabled = true;
            }
            else if (MQTTSSLCRTVerificationMode.SelectedIndex == 2)
            {
                SP_MQTTSSLCRTCACert.IsEnabled = true;
                SP_MQTTSSLCRTClientCert.IsEnabled = true;
                SP_MQTTSSLCRTSecretKey.IsEnabled = true;
                SP_MQTTSSLCRTPassword.IsEnabled = true;
            }

        }

        /// <summary>
        /// Lets the user pick a CA certificate file and stores its path, not its contents. The
        /// stream is opened only to confirm the file can be opened and is then disposed. A
        /// cancelled dialog changes nothing, and any exception shows the error message.
        /// </summary>
        private void Btn_MQTTSSLCRTCACert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // 设置文件类型 
                ofd.Filter = "所有文件(*.*)|*.*";
                String[] files = null;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.IO.Stream myStream;
                    if ((myStream = ofd.OpenFile()) != null)
                    {
                        files = ofd.FileNames;
                        // The path goes into the channel entity immediately, so it remains there
                        // even if the dialog is later closed without Confirm. Confirm_Click would
                        // overwrite it with the text box value anyway.
                        UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTCACert = files[0];
                        MQTTSSLCRTCACert.Text = files[0];
                        myStream.Dispose();
                    }
                    else
                    {
                        MessageBox.Show("读取文件异常.");
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("读取文件异常.");
            }
            
        }

        /// <summary>
        /// Same flow as the CA certificate button, but for the client certificate. The text box is
        /// refreshed from the entity after the stream is disposed.
        /// </summary>
        private void Btn_MQTTSSLCRTClientCert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // 设置文件类型 
                ofd.Filter = "所有文件(*.*)|*.*";
                String[] files = null;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.IO.Stream myStream;
                    if ((myStream = ofd.OpenFile()) != null)
                    {
                        files = ofd.FileNames;
                        UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTClientCert = files[0];
                        myStream.Dispose();
                        MQTTSSLCRTClientCert.Text = UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTClientCert;
                    }
                    else
                    {
                        MessageBox.Show("读取文件异常.");
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("读取文件异常.");
            }
        }

        /// <summary>
        /// Same flow as the CA certificate button, but storing the selected file's path as the
        /// secret key.
        /// </summary>
        private void Btn_MQTTSSLCRTSecretKey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // 设置文件类型 
                ofd.Filter = "所有文件(*.*)|*.*";
                String[] files = null;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.IO.Stream myStream;
                    if ((myStream = ofd.OpenFile()) != null)
                    {
                        files = ofd.FileNames;
                        UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTSecretKey = files[0];
                        
                        myStream.Dispose();
                        MQTTSSLCRTSecretKey.Text = UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTSecretKey;
                    }
                    else
                    {
                        MessageBox.Show("读取文件异常.");
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("读取文件异常.");
            }
        }

        /// <summary>
        /// Same flow again, storing the selected file's path in the password field.
        /// </summary>
        private void Btn_MQTTSSLCRTPassword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // 设置文件类型 
                ofd.Filter = "所有文件(*.*)|*.*";
                String[] files = null;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.IO.Stream myStream;
                    if ((myStream = ofd.OpenFile()) != null)
                    {
                        files = ofd.FileNames;
                        UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTPassword = files[0];

                        myStream.Dispose();
                        MQTTSSLCRTPassword.Text = UtilParam.devEntity.channelEntityArr[channel_cur].mqttEntity.MQTTSSLCRTPassword;
                    }
                    else
                    {
                        MessageBox.Show("读取文件异常.");
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("读取文件异常.");
            }
        }

        /// <summary>
        /// Checking the box forces the upload interval to "0". The resulting TextChanged stores
        /// "0", which leaves the box checked. Unchecking does not restore the previous interval.
        /// </summary>
        private void Locate_BootReportOperation_Click(object sender, RoutedEventArgs e)
        {
            if (locate_BootReportOperation.IsChecked == true)
            {
                locate_UploadInterval.Text = "0";
            }
        }
    }
}
