/*
 * Sets up the main window at startup and restores locally cached settings. initParam loads default
 * parameters, creates the serial service, subscribes the parameter controls to their handlers,
 * sizes layout rows, seeds the device info fields and starts a thread running debugRecordShowM.
 * The size-changed handlers and the resize timer tick recompute control widths and heights from
 * the current panel or window size, and one of them may set UtilParam.is_triger_debug_rec_scroll.
 * readLocalDevInfo reads two files in UtilParam.Local_Connection_Information_Folder: a key:value
 * text file whose entries pass through map into the view model and UtilParam, and a hex-text file
 * turned into UtilParam.saveSet, whose string flags become booleans and checkbox states. Errors
 * are caught and discarded throughout: in initParam one failure ends the rest of the setup, while
 * readLocalDevInfo guards most values separately so one bad entry does not stop the others.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives; // For Selector
using System.IO;
using System.IO.Ports;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Tool;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Entity;
using System.Windows.Threading;
using System.Windows.Shell;
using System.Net.Sockets;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using ZXing;
using ZXing.QrCode.Internal;
using ZXing.Common;
using ZXing.Datamatrix;
using System.Diagnostics;

namespace MiniDtu_Pro
{
    public partial class MainWindow
    {
        #region 实时编辑Windows
        /// <summary>
        /// The order of steps matters. MainService.default_set runs before any handler is attached,
        /// and the serial service is stored in UtilParam before any of the subscribed handlers can
        /// fire.
        /// </summary>
        public void initParam()
        {
            // A single try wraps the whole setup. An exception at any step silently skips every
            // later subscription, the layout row settings, the device placeholders and the start
            // of the debug thread.
            try
            {
                MainService.default_set();//加载缓存的默认参数
                //初始化串口服务
                UtilParam.serialOperateService = new SerialOperateService(this); //串口服务引用

                // Both channel selectors are subscribed before the direct call below, so later
                // user changes go through the same handlers.
                ChannelSelection.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ChannelSelection_SelectionChanged);
                channel_mode_sel.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Channel_mode_sel_SelectionChanged);

                // Runs the channel handler once by hand, with null sender and arguments, so the
                // initially selected channel is applied at startup. That handler must therefore
                // not depend on either argument.
                this.ChannelSelection_SelectionChanged(null, null);

                // Checkboxes here use Click rather than Checked. Click is raised only by user
                // interaction, so setting IsChecked from code does not reach these handlers.
                RegisterPackEnable.Click += new System.Windows.RoutedEventHandler(RegisterPackEnable_Click);
                RegisterSendType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(RegisterSendType_SelectionChanged);
                RegisterDataType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(RegisterDataType_SelectionChanged);
                RegisterData.TextChanged += new System.Windows.Controls.TextChangedEventHandler(RegisterData_TextChanged);

                // The jump-pack group follows the same pattern as the register-pack group, with an
                // extra send-interval text box.
                JumpPackEnable.Click += new System.Windows.RoutedEventHandler(JumpPackEnable_Click);
                JumpSendType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(JumpSendType_SelectionChanged);
                JumpDataType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(JumpDataType_SelectionChanged);
                JumpData.TextChanged += new System.Windows.Controls.TextChangedEventHandler(JumpData_TextChanged);
                JumpSendInterval.TextChanged += new System.Windows.Controls.TextChangedEventHandler(JumpSendInterval_TextChanged);

                // TextChanged fires on every edit, so partial input such as a half-typed port or
                // address reaches the handler and has to be tolerated there.
                HttpConType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(HttpConType_SelectionChanged);
                HttpTargetPort.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpTargetPort_TextChanged);
                HttpTargetAddr.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpTargetAddr_TextChanged);
                HttpKLEnable.Click += new System.Windows.RoutedEventHandler(HttpKLEnable_Click);
                HttpKLIdleTimeInSeconds.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpKLIdleTimeInSeconds_TextChanged);
                HttpKLSendInterval.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpKLSendInterval_TextChanged);
                HttpKLSendCount.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpKLSendCount_TextChanged);
                // The backup link settings have their own enable switch and their own connection
                // type, port and address handlers.
                HttpBackupEnable.Click += new System.Windows.RoutedEventHandler(HttpBackupEnable_Click);
                HttpBackUpConType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(HttpBackUpConType_SelectionChanged);
                HttpBackUpTargetPort.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpBackUpTargetPort_TextChanged);
                HttpBackUpTargetAddr.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpBackUpTargetAddr_TextChanged);

                WebsocketPackType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(WebsocketPackType_SelectionChanged);
                WebsocketMainUrl.TextChanged += new System.Windows.Controls.TextChangedEventHandler(WebsocketMainUrl_TextChanged);
                WebsocketBakupUrl.TextChanged += new System.Windows.Controls.TextChangedEventHandler(WebsocketBakupUrl_TextChanged);
                WebsocketMainUrlEnable.Click += new System.Windows.RoutedEventHandler(WebsocketMainUrlEnable_Click);

                // These are the HTTP request settings: server, method, URL content, header mode,
                // timeout, header text, and an optional backup server.
                HttpServerIp.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpServerIp_TextChanged);
                HttpServerPort.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpServerPort_TextChanged);
                HttpMethod.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(HttpMethod_SelectionChanged);
                HttpUrlContent.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpUrlContent_TextChanged);
                HttpHeadMode.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(HttpHeadMode_SelectionChanged);
                HttpTimeOut.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpTimeOut_TextChanged);
                HttpHeader.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpHeader_TextChanged);
                HttpHBackupEnable.Click += new System.Windows.RoutedEventHandler(HttpHBackupEnable_Click);
                HttpHBackUpServerIp.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpHBackUpServerIp_TextChanged);
                HttpHBackUpServerPort.TextChanged += new System.Windows.Controls.TextChangedEventHandler(HttpHBackUpServerPort_TextChanged);

                // These are the MQTT connection fields, followed by the SSL, keep-alive,
                // clean-session and backup-server controls.
                MqttServerIp.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttServerIp_TextChanged);
                MqttServerPort.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttServerPort_TextChanged);
                MqttUsername.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttUsername_TextChanged);
                MqttPwd.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttPwd_TextChanged);
                MqttClientId.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttClientId_TextChanged);
                MQTTSSLEN.Click += new System.Windows.RoutedEventHandler(MQTTSSLEN_Click);
                MqttKeepLive.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttKeepLive_TextChanged);
                MqttClearSession.Click += new System.Windows.RoutedEventHandler(MqttClearSession_Click);
                MqttBackupEnable.Click += new System.Windows.RoutedEventHandler(MqttBackupEnable_Click);
                MqttBackUpServerIp.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttBackUpServerIp_TextChanged);
                MqttBackUpServerPort.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MqttBackUpServerPort_TextChanged);
                // Checked and Unchecked share one handler, so it has to read MQTTWILLSwitch's own
                // state instead of inferring it from the event. Unlike Click, these events also
                // fire when IsChecked is changed from code.
                MQTTWILLSwitch.Checked += new System.Windows.RoutedEventHandler(MQTTWILLSwitch_Checked);
                MQTTWILLSwitch.Unchecked += new System.Windows.RoutedEventHandler(MQTTWILLSwitch_Checked);
                MQTTWILLTheme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTWILLTheme_TextChanged);
                MQTTWILLContent.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTWILLContent_TextChanged);
                MQTTWILLQos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTWILLQos_SelectionChanged);
                MQTTWILLReserve.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTWILLReserve_SelectionChanged);
                // Subscription and publish slots 1 to 4 each get separate QoS, switch and topic
                // handlers. Adding a slot means adding both the control and a matching handler
                // here.
                MQTTSUB1Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTSUB1Qos_SelectionChanged);
                MQTTSUB2Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTSUB2Qos_SelectionChanged);
                MQTTSUB3Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTSUB3Qos_SelectionChanged);
                MQTTSUB4Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTSUB4Qos_SelectionChanged);
                MQTTSUB1Switch.Click += new System.Windows.RoutedEventHandler(MQTTSUB1Switch_Click);
                MQTTSUB2Switch.Click += new System.Windows.RoutedEventHandler(MQTTSUB2Switch_Click);
                MQTTSUB3Switch.Click += new System.Windows.RoutedEventHandler(MQTTSUB3Switch_Click);
                MQTTSUB4Switch.Click += new System.Windows.RoutedEventHandler(MQTTSUB4Switch_Click);
                MQTTSUB1Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTSUB1Theme_TextChanged);
                MQTTSUB2Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTSUB2Theme_TextChanged);
                MQTTSUB3Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTSUB3Theme_TextChanged);
                MQTTSUB4Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTSUB4Theme_TextChanged);
                MQTTPUB1Switch.Click += new System.Windows.RoutedEventHandler(MQTTPUB1Switch_Click);
                MQTTPUB2Switch.Click += new System.Windows.RoutedEventHandler(MQTTPUB2Switch_Click);
                MQTTPUB3Switch.Click += new System.Windows.RoutedEventHandler(MQTTPUB3Switch_Click);
                MQTTPUB4Switch.Click += new System.Windows.RoutedEventHandler(MQTTPUB4Switch_Click);
                MQTTPUB1Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB1Qos_SelectionChanged);
                MQTTPUB2Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB2Qos_SelectionChanged);
                MQTTPUB3Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB3Qos_SelectionChanged);
                MQTTPUB4Qos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB4Qos_SelectionChanged);
                MQTTPUB1Reserve.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB1Reserve_SelectionChanged);
                MQTTPUB2Reserve.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB2Reserve_SelectionChanged);
                MQTTPUB3Reserve.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB3Reserve_SelectionChanged);
                MQTTPUB4Reserve.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(MQTTPUB4Reserve_SelectionChanged);
                MQTTPUB1Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTPUB1Theme_TextChanged);
                MQTTPUB2Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTPUB2Theme_TextChanged);
                MQTTPUB3Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTPUB3Theme_TextChanged);
                MQTTPUB4Theme.TextChanged += new System.Windows.Controls.TextChangedEventHandler(MQTTPUB4Theme_TextChanged);

                // These are the work mode and polling parameters: intervals, precision, JSON
                // format, upload interval and timeout.
                WorkMode.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(WorkMode_SelectionChanged);
                Poll_AutoOptPollingEnabled.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Poll_AutoOptPollingEnabled_SelectionChanged);
                Poll_MinInterval.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Poll_MinInterval_TextChanged);
                Poll_MaxInterval.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Poll_MaxInterval_TextChanged);
                Poll_PRECISE_NUM.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Poll_PRECISE_NUM_SelectionChanged);
                Poll_JsonFormat.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Poll_JsonFormat_SelectionChanged);
                Poll_FullPollingInterval.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Poll_FullPollingInterval_TextChanged);
                Poll_EachMessageInterval.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Poll_EachMessageInterval_TextChanged);
                Poll_UploadInterval.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Poll_UploadInterval_TextChanged);
                Poll_Timeout.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Poll_Timeout_TextChanged);
                // These controls belong to pollCustomFrm, not to this window. pollCustomFrm must
                // already exist when initParam runs, or the null access aborts the remaining
                // setup.
                pollCustomFrm.UploadReferenceFormat.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Poll_CustJsonUploadReferenceFormat_TextChanged);
                pollCustomFrm.PollCrc_Polynomial.TextChanged += new System.Windows.Controls.TextChangedEventHandler(PollCrc_Polynomial_TextChanged);
                pollCustomFrm.PollCrc_InitialValue.TextChanged += new System.Windows.Controls.TextChangedEventHandler(PollCrc_InitialValue_TextChanged);
                pollCustomFrm.PollCrc_FinalXorValue.TextChanged += new System.Windows.Controls.TextChangedEventHandler(PollCrc_FinalXorValue_TextChanged);
                pollCustomFrm.PollCrc_IsCrcInputReversed.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(PollCrc_IsCrcInputReversed_SelectionChanged);
                pollCustomFrm.PollCrc_IsCrcOutputReversed.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(PollCrc_IsCrcOutputReversed_SelectionChanged);

                sim_use_mode.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(sim_use_mode_SelectionChanged);

                // These are the channel info switch and the APN access settings: access point,
                // user name, password, type and private-network choice.
                channel_send_info_enable.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(channel_send_info_enable_SelectionChanged);
                ApnAccessPoint.TextChanged += new System.Windows.Controls.TextChangedEventHandler(ApnAccessPoint_TextChanged);
                ApnUserName.TextChanged += new System.Windows.Controls.TextChangedEventHandler(ApnUserName_TextChanged);
                ApnPwd.TextChanged += new System.Windows.Controls.TextChangedEventHandler(ApnPwd_TextChanged);
                ApnType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ApnType_SelectionChanged);
                ApnIsPrivateNetwork.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ApnIsPrivateNetwork_SelectionChanged);

                // These are the polling warning and error-value selectors.
                Poll_POLLWARN.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Poll_POLLWARN_SelectionChanged);
                Poll_POLLERRVALUE.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(Poll_POLLERRVALUE_SelectionChanged);

                locate_Enable.Click += new System.Windows.RoutedEventHandler(locate_Enable_Click);

                serialPortDataBufferEnable.Click += new System.Windows.RoutedEventHandler(SerialPortDataBufferEnable_Click);

                // rstim is wired like the other text fields, with its handler running on each
                // edit.
                rstim.TextChanged += new System.Windows.Controls.TextChangedEventHandler(rstim_TextChanged);

                //屏幕适配
                this.SizeChanged += new System.Windows.SizeChangedEventHandler(MainWindow_SizeChanged);
                DevCodeSet.SizeChanged += new System.Windows.SizeChangedEventHandler(DevCodeSet_SizeChanged); //中间界面响应式
                devManage.SizeChanged += new SizeChangedEventHandler(devManage_SizeChanged); //响应式横向滚动

                //不显示进度条
                ProgressBar_set.Height = new GridLength(0);
                //生产模式状态显示
                if (UtilParam.IsProductionMode)
                {
                    // Production mode shows a 30-pixel status row. Otherwise the row collapses to
                    // 0 and its content is removed from layout.
                    ProductMode.Height = new GridLength(30);
                    ProductModeContent.Visibility = Visibility.Visible;
                }
                else
                {
                    ProductMode.Height = new GridLength(0);
                    ProductModeContent.Visibility = Visibility.Collapsed;
                }

                //初始化设备信息
                if (viewModel != null)
                {
                    // These placeholder values show until real device values are assigned. They
                    // are skipped entirely when viewModel is null.
                    viewModel.Model = "...";
                    viewModel.BootVer = "...";
                    viewModel.IMEI = "...";
                    viewModel.ICCID = "...";
                    viewModel.CSQ = "...";
                    viewModel.SN = "...";
                }
                //初始化输出调试信息
                debug_rec_txt.Document.Blocks.Clear();
                countLine = 0;
                // The first log entry is a fixed step-by-step usage guide, drawn in black.
                UIUtil.AddDebugText("一般操作流程：\n1、模块连PC串口, 上电；\n2、打开串口；\n3、点击进入配置；\n4、点击获取参数；\n5、根据需要更改设备配置项；\n6、点击保存设置；\n7、点击重启设备；", System.Windows.Media.Brushes.Black);
                MainService.pack_ReadAT();
                MainService.pack_WriteAT();
                //启动调试信息渲染线程
                Thread t = new Thread(debugRecordShowM);
                // IsBackground is left at its default of false, so this is a foreground thread and
                // keeps the process alive until debugRecordShowM returns.
                t.Start();
            }
            catch (Exception )
            {
            }
        }

        //开启串口数据缓冲渲染
        private void SerialPortDataBufferEnable_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool. Comparing it with true maps both false and the
            // indeterminate null to "OFF". The value is only stored in UtilParam.devEntity here.
            if (serialPortDataBufferEnable.IsChecked == true)
            {
                UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferEnable = "ON";
            }
            else
            {
                UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferEnable = "OFF";
            }
        }

        //定位开启/关闭设置
        private void locate_Enable_Click(object sender, RoutedEventArgs e)
        {
            // The same nullable rule applies: only an explicit check stores "ON" in the locate
            // entity.
            if (locate_Enable.IsChecked == true)
            {
                UtilParam.devEntity.locate.Enable = "ON";
            }
            else
            {
                UtilParam.devEntity.locate.Enable = "OFF";
            }
        }

        /// <summary>
        /// Sizes the channel parameter scroll area from the panel height and adjusts the title
        /// padding to match whether a horizontal scrollbar is visible.
        /// </summary>
        private void devManage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                double devManageHeight = devManage.ActualHeight;
                // The scroll area is the panel height minus 300; for example, 800 gives 500. Below
                // 300 the negative height is rejected by WPF with an exception, and the catch
                // keeps the previous height and padding.
                channel_param_set_scorll.Height = devManageHeight - 300;
                // With the horizontal scrollbar visible, the title gets zero padding. Otherwise,
                // including when devManageScroll is null, negative top and bottom padding (−15 and
                // −20) pulls the title closer to its neighbours.
                if (devManageScroll!=null && devManageScroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                {
                    //是否显示横向滚动条
                    channel_param_set_scorll_title.Padding = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    //通道参数设置标题
                    channel_param_set_scorll_title.Padding = new Thickness(0, -15, 0, -20);
                }
            }
            catch (Exception ex)
            {
                 
            }
        }

        //设备参数界面响应式
        public void DevCodeSet_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Width is clamped to at least 434 before 3 is subtracted, so the log, send box,
                // progress bar and production-mode content are never narrower than 431. For
                // example, ActualWidth 300 gives 431 and 600 gives 597.
                double width = DevCodeSet.ActualWidth;
                if (width < 434)
                {
                    width = 434;
                }
                double height = DevCodeSet.ActualHeight;
                debug_rec_txt.Width = width-3;
                // The progress row height is read through GridLength's text form: a pixel row of 0
                // prints as "0" and 30 as "30". initParam sets this row to 0. An Auto or star row
                // would not convert to a number, and the catch would skip the remaining sizing.
                String pb_s = ProgressBar_set.Height+"";
                // Log height is the panel height minus 345.3 minus the progress row height. For
                // example, 800 with the bar hidden gives 454.7, and with a 30-pixel bar it gives
                // 424.7.
                debug_rec_txt.Height = height - 345.3 - Convert.ToDouble(pb_s);
                send_text.Width = width - 3;
                progressBarSet.Width = width - 3;
                ProductModeContentM.Width = width - 3;
                // The scroll flag is raised only while the progress row is hidden, scrolling is
                // enabled and not paused.
                if (pb_s.Equals("0") && !UtilParam.isScrollPaused && UtilParam.isScroll)
                {
                    UtilParam.is_triger_debug_rec_scroll = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Waits 1200 ms on the calling thread, then scrolls the debug log to its end synchronously
        /// on the UI thread through Dispatcher.Invoke. Called on the UI thread, the sleep would
        /// freeze the window for that time, so it belongs on a worker thread. Any scroll error is
        /// discarded.
        /// </summary>
        public void debug_scroll_end_m() {
            Thread.Sleep(1200);
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    debug_rec_txt.ScrollToEnd();
                }
                catch (Exception)
                {
                }
                return;
            }));
        }

        /*
         * 窗口渲染
         * */
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double width = this.ActualWidth;
            double height = this.ActualHeight;
        }

        // 定时器调整结束后执行的事件处理方法
        private void OnResizeTimerTick(object sender, EventArgs e)
        {
            // Stopping the timer first means it does not tick again until restarted, so the
            // heights below are recomputed once per restart rather than on every interval.
            _resizeTimer.Stop();  // 停止定时器

            double width = this.ActualWidth;
            double height = this.ActualHeight;
            Debug.WriteLine("窗口调整结束，执行操作...");
            // Each communication panel's MaxHeight is the window height minus 592; for example, a
            // 900-high window gives 308.
            comm_mode_tcpUdp.MaxHeight = height - 592;
            comm_mode_http.MaxHeight = height - 592;
            comm_mode_mqtt.MaxHeight = height - 592;
        }

        //串口连接界面数据缓存读取
        public void readLocalDevInfo() {
            //串口连接界面数据
            try
            {
                // The first block handles the key:value file, and the second block further down
                // handles the hex-text file. They are independent try blocks, so a failure in the
                // first still lets the second run. The path is joined with a backslash.
                String serialLocalUrl = UtilParam.Local_Connection_Information_Folder + "\\" + UtilParam.Local_Connection_Information_Folder_URL;
                //文件夹是否存在
                if (!Directory.Exists(UtilParam.Local_Connection_Information_Folder))
                {
                    Directory.CreateDirectory(UtilParam.Local_Connection_Information_Folder);
                }
                //文件是否存在
                if (!File.Exists(serialLocalUrl))
                {
                    // Creating an empty file on first run lets the reader below open it without a
                    // missing-file error. An empty file then leaves conInfo empty, and nothing is
                    // restored.
                    FileStream fs = new FileStream(serialLocalUrl, FileMode.Create, FileAccess.Write);//创建写入文件        
                    StreamWriter sw = new StreamWriter(fs);
                    fs.Flush();    //清空缓存
                    fs.Close();   //关闭文件
                }
                // conInfo ends up holding the last line read, and only a non-empty value lets the
                // restore section below run.
                String conInfo = "";
                System.IO.StreamReader sr = null;
                try
                {
                    //打开文件
                    sr = new System.IO.StreamReader(serialLocalUrl, Encoding.UTF8);
                    //读取
                    String line;
                    // Each line splits at its first colon. For "com_baudrate:115200", the colon is
                    // at index 12, so the key is "com_baudrate" and the value starts at index 13
                    // with length 19 − 12 − 1 = 6, giving "115200". Any later colons stay in the
                    // value.
                    while ((line = sr.ReadLine()) != null)
                    {
                        conInfo = line.ToString();
                        conInfo.Substring(0, conInfo.IndexOf(":"));
                        // A line with no colon makes IndexOf return −1 and Substring throw. The
                        // catch below then ends reading at that line, and entries added before it
                        // are kept.
                        map.Add(conInfo.Substring(0, conInfo.IndexOf(":")), conInfo.Substring(conInfo.IndexOf(":") + 1, conInfo.Length - conInfo.IndexOf(":") - 1));
                    }
                }
                catch (Exception ex1)
                {
                    Console.WriteLine(2);
                }
                finally
                {
                    // sr stays null if opening the file failed, so Close is only called on a
                    // reader that was actually created.
                    if (sr != null) {
                        sr.Close();
                    }                
                }

                //设置值
                try
                {
                    if (!conInfo.Equals(""))
                    {
                        //串口读取
                        String com_Serialport,com_baudrate,com_DataBits,com_ParityBits,com_StopBits;
                        // Each setting below is looked up independently and has its own catch, so
                        // a missing key or a bad value leaves only that one setting unchanged.
                        map.TryGetValue("com_Serialport", out com_Serialport);
                        if (com_Serialport != null)
                        {
                            try
                            {
                                // Finds the saved port name in the current port list. The loop
                                // does not break, so with repeated names the last match wins, and
                                // a port no longer listed leaves the selection unchanged.
                                for (int z = 0; z < viewModel.ConSerialViewE.ComPort.Count; z++)
                                {
                                    if (viewModel.ConSerialViewE.ComPort[z].Equals(com_Serialport))
                                    {
                                        viewModel.ConSerialViewE.SelectedComPort = z;
                                         
                                    }
                                }
                        
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        map.TryGetValue("com_baudrate", out com_baudrate);
                        if (com_baudrate != null)
                        {
                            try
                            {
                                // The baud rate is assigned as the stored string, without numeric
                                // conversion.
                                viewModel.ConSerialViewE.SelectedConComBaudRate = com_baudrate;
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        map.TryGetValue("com_DataBits", out com_DataBits);
                        if (com_DataBits != null)
                        {
                            try
                            {
                                // Data, parity and stop settings are stored as integers.
                                // Non-numeric text makes Convert.ToInt32 throw, and that setting
                                // keeps its current value.
                                viewModel.ConSerialViewE.SelectedConComDataBit = Convert.ToInt32(com_DataBits);
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        map.TryGetValue("com_ParityBits", out com_ParityBits);
                        if (com_ParityBits != null)
                        {
                            try
                            {
                                viewModel.ConSerialViewE.SelectedConComPrity = Convert.ToInt32(com_ParityBits);
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        map.TryGetValue("com_StopBits", out com_StopBits);
                        if (com_StopBits != null)
                        {
                            try
                            {
                                viewModel.ConSerialViewE.SelectedConStopBit = Convert.ToInt32(com_StopBits);
                            }
                            catch (Exception ex1)
                            {

                            }
                        }

                        //升级页面
                        String upg_UpgFileUrl,upg_UpgFileUrlEackPagSize;
                        // The upgrade file path and the per-packet size are restored into
                        // UtilParam for the upgrade page. The size must parse as an int, or it
                        // stays as it was.
                        map.TryGetValue("upg_UpgFileUrl", out upg_UpgFileUrl);
                        if (upg_UpgFileUrl != null)
                        {
                            try
                            {
                                UtilParam.UpgFileUrl = upg_UpgFileUrl;
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        map.TryGetValue("upg_UpgFileUrlEackPagSize", out upg_UpgFileUrlEackPagSize);
                        if (upg_UpgFileUrlEackPagSize != null)
                        {
                            try
                            {
                                UtilParam.UpgFileUrlEackPagSize = Convert.ToInt32(upg_UpgFileUrlEackPagSize);
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        String upg_isUseATCode;
                        map.TryGetValue("upg_isUseATCode", out upg_isUseATCode);
                        if (upg_isUseATCode != null)
                        {
                            try
                            {
                                // The flag is reset to false first, so any stored value other than
                                // the exact, case-sensitive "True" turns the option off.
                                UtilParam.isUseATCode = false;
                                if (upg_isUseATCode.Equals("True"))
                                {
                                    UtilParam.isUseATCode = true;
                                }
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        String isSendNewLine;
                        map.TryGetValue("IsSendNewLine", out isSendNewLine);
                        if (isSendNewLine != null)
                        {
                            try
                            {
                                //下发回车换行
                                IsSendNewLine.IsChecked = false;
                                // The same exact "True" rule decides the send-new-line checkbox
                                // state.
                                if (isSendNewLine.Equals("True"))
                                {
                                    IsSendNewLine.IsChecked = true;
                                }
                            }
                            catch (Exception ex1)
                            {

                            }
                        }
                        String pk;
                        map.TryGetValue("ProductionKey", out pk);
                        if (pk != null)
                        {
                            try
                            {
                                // The production key is restored as the raw stored string.
                                UtilParam.ProductionKey = pk;
                            }
                            catch (Exception ex1)
                            {

                            }
                        }

                        // Keys for channels a to e map by position to channelEntityArr[0] to [4].
                        // Each value holds five '|'-separated fields in this order: verification
                        // mode, CA cert, client cert, secret key, password.
                        string[] channel_mqttssl_set = {"channela_mqttssl_set", "channelb_mqttssl_set",
                            "channelc_mqttssl_set", "channeld_mqttssl_set", "channele_mqttssl_set" };
                        for (int i = 0; i < channel_mqttssl_set.Length; i++)
                        {
                            String channelset;
                            map.TryGetValue(channel_mqttssl_set[i], out channelset);
                            if (channelset != null)
                            {
                                try
                                {
                                    String[] list = channelset.Split('|');
                                    // A value with fewer than five fields throws at the first
                                    // missing index, and fields assigned before it stay set. For
                                    // example, "m|ca" sets only the mode and the CA cert.
                                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTVerificationMode = list[0];
                                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTCACert = list[1];
                                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTClientCert = list[2];
                                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTSecretKey = list[3];
                                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTPassword = list[4];
                                }
                                catch (Exception ex1)
                                {

                                }
                            }
                        }

                        // Same per-channel layout as above: the first field goes to the register
                        // pack's isHex and the second to the jump pack's. Both are kept as raw
                        // strings, and a single-field value sets only the first.
                        string[] channel_fix_str_arr = { "channela_fix_str", "channelb_fix_str", "channelc_fix_str",
                            "channeld_fix_str","channele_fix_str"};
                        for (int i = 0; i < channel_fix_str_arr.Length; i++)
                        {
                            String fix_str_arr;
                            map.TryGetValue(channel_fix_str_arr[i], out fix_str_arr);
                            if (fix_str_arr != null)
                            {
                                try
                                {
                                    String[] list = fix_str_arr.Split('|');
                                    UtilParam.devEntity.channelEntityArr[i].registerPackEntity.isHex = list[0];
                                    UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.isHex = list[1];
                                }
                                catch (Exception ex1)
                                {

                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                     
                }
                
            }
            catch (Exception ex1)
            {

            }

            try
            {
                // The second file's lines are concatenated with no separator into conObj before
                // being decoded.
                String serialLocalUrl = UtilParam.Local_Connection_Information_Folder + "\\" + UtilParam.Local_Connection_Information_OB_Folder_URL;
                //文件夹是否存在
                if (!Directory.Exists(UtilParam.Local_Connection_Information_Folder))
                {
                    Directory.CreateDirectory(UtilParam.Local_Connection_Information_Folder);
                }
                //文件是否存在
                if (!File.Exists(serialLocalUrl))
                {
                    FileStream fs = new FileStream(serialLocalUrl, FileMode.Create, FileAccess.Write);//创建写入文件        
                    StreamWriter sw = new StreamWriter(fs);
                    fs.Flush();    //清空缓存
                    fs.Close();   //关闭文件
                }
                String conObj = "";
                try
                {
                    //打开文件
                    StreamReader sr = new System.IO.StreamReader(serialLocalUrl, Encoding.UTF8);
                    //读取
                    String line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        conObj += line.ToString();
                    }
                    sr.Close();
                }
                catch (Exception ex1)
                {

                }

                //字符串转字节数组，并反序列化获取保存的对象
                String[] strArr = Util.SplitByLen(conObj, 2);
                // byteArr gets one entry per piece returned by Util.SplitByLen with length 2. Each
                // entry is the first byte Util.StrToHexByte produces for that piece.
                byte[] byteArr = new byte[strArr.Length];//声明一个与字符串数组等长的byte数组来存放这些转换后的值
                for (int i = 0; i < strArr.Length; i++)//使用for循环读取字符串数组里的值，
                {
                    byte[] temp = Util.StrToHexByte(strArr[i]);
                    byteArr[i] = temp[0];//并转换为byte类型，存进声明的byte数组里面。
                }
                // UtilParam.saveSet is replaced only if Util.BytesToObject succeeds and the cast
                // to SaveSet holds. Any exception here ends this block before the flags below are
                // applied.
                UtilParam.saveSet = (SaveSet)Util.BytesToObject(byteArr);//反序列化获取保存的对象

                // Each flag is a string. A null value leaves the current UtilParam value as it is,
                // "True" sets it, and anything else clears it.
                if (UtilParam.saveSet.isFullUpdateOnSave != null) {
                    if (UtilParam.saveSet.isFullUpdateOnSave.Equals("True"))
                    {
                        UtilParam.isFullUpdateOnSave = true;
                    }
                    else
                    {
                        UtilParam.isFullUpdateOnSave = false;
                    }
                }
                // The reserved slots carry extra flags under the same rule: resv_1 drives
                // isUpgDefaultSet and resv_2 drives JoinATDefaultBaud.
                if ( UtilParam.saveSet.resv_1 != null)
                {
                    if (UtilParam.saveSet.resv_1.Equals("True"))
                    {
                        UtilParam.isUpgDefaultSet = true;
                    }
                    else
                    {
                        UtilParam.isUpgDefaultSet = false;
                    }
                }
                if (UtilParam.saveSet.resv_2 != null)
                {
                    if (UtilParam.saveSet.resv_2.Equals("True"))
                    {
                        UtilParam.JoinATDefaultBaud = true;
                    }
                    else
                    {
                        UtilParam.JoinATDefaultBaud = false;
                    }
                }
                // resv_3 replaces HttpServer.baseUrl only when it is non-empty. Otherwise the
                // existing base URL stays.
                if (UtilParam.saveSet.resv_3 != null && !UtilParam.saveSet.resv_3.Equals("")) {
                    HttpServer.baseUrl = UtilParam.saveSet.resv_3;
                }
                //云平台使用控制位
                if (UtilParam.saveSet.resv_4 != null && !UtilParam.saveSet.resv_4.Equals(""))
                {
                    // resv_4 can only tick the cloud checkbox; any other value leaves its current
                    // state. resv_5 below differs by setting both the flag and the checkbox either
                    // way.
                    if (UtilParam.saveSet.resv_4.Equals("True"))
                    {
                        zaldetecCloudUseCtrEnable.IsChecked = true;
                    }
                }
                if (UtilParam.saveSet.resv_5 != null && !UtilParam.saveSet.resv_5.Equals(""))
                {
                    if (UtilParam.saveSet.resv_5.Equals("True"))
                    {
                        // UtilParam.ProductTestEnable and its checkbox are set together so the
                        // stored flag and the UI agree.
                        UtilParam.ProductTestEnable = true;
                        ProductTestEnable.IsChecked = true;
                    }
                    else
                    {
                        UtilParam.ProductTestEnable = false;
                        ProductTestEnable.IsChecked = false;
                    }
                }
            }
            catch (Exception ex1)
            {

            }
        }
        #endregion
    }
}
