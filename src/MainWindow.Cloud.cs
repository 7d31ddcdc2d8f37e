/*
 * Handles the main window's device-cloud and production actions over the serial link, the five
 * channel radio buttons, the debug-log toggles and the placement of a reused settings window. Each
 * of the five handlers that start a worker first checks that no job is running and that the port
 * is open. It then disables the buttons, marks UtilParam.workStatus as Busy and starts a thread.
 * That worker clears UtilParam.ringBufferRev, writes a fixed 7-byte request and collects exactly
 * 53 reply bytes, from which it cuts a serial string and a module string; it then opens a QR
 * window, sends a UDP message or posts to the cloud service. Each worker sets workStatus back to 0
 * and re-enables the buttons on success, timeout and exception, and the next click's busy check
 * relies on that. The debug-save toggle opens or closes the FileStream and StreamWriter shared
 * through UtilParam.fs and UtilParam.sr.
 */
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Frm;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Tool;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Threading;
using MiniDtu_Pro.Models;

namespace MiniDtu_Pro
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared view model: the workers read SendCustViewE.ShowRevTimestamp from it, and the
        /// "device not open" branches write StatusText and its brush.
        /// </summary>
        public View.ViewModel viewModel;
        /// <summary>
        /// PrintProCode_Click sets this to 0 and PrintProCodeUnify_Click sets it to 1, just before
        /// Send_Dev_cloud_m starts; that method sends the value as the IsNeutral number in its UDP
        /// message.
        /// </summary>
        public int mode_print = 0;// 是否通用模式
        /// <summary>
        /// One settings window reused by the location, offline-cache, low-power and cloud-key
        /// handlers. Each handler calls setCtrHide, sets ctrTypeEnum, then sizes and places the
        /// window, and most then show it with one panel made visible.
        /// </summary>
        public OtherSetFrm otherSetFrm;


        /// <summary>
        /// Sets all five channel buttons to unchecked with black text, so a click handler can then
        /// mark just one. ChannelSelection is left unchanged.
        /// </summary>
        public void rb_channel_default_set()
        {
            rb_channel_a.IsChecked = false;
            rb_channel_b.IsChecked = false;
            rb_channel_c.IsChecked = false;
            rb_channel_d.IsChecked = false;
            rb_channel_e.IsChecked = false;

            rb_channel_a.Foreground = Brushes.Black;
            rb_channel_b.Foreground = Brushes.Black;
            rb_channel_c.Foreground = Brushes.Black;
            rb_channel_d.Foreground = Brushes.Black;
            rb_channel_e.Foreground = Brushes.Black;

        }
        /// <summary>
        /// All five channel handlers follow this pattern, with a to e mapping to indices 0 to 4:
        /// reset all buttons, check this one and colour it blue, set
        /// ChannelSelection.SelectedIndex, then call Channel_mode_sel_SelectionChanged directly
        /// with a null sender and null args, so that handler has to work without them.
        /// </summary>
        public void Rb_channel_a_Click(object sender, RoutedEventArgs e)
        {
            rb_channel_default_set();

            rb_channel_a.IsChecked = true;
            rb_channel_a.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));

            ChannelSelection.SelectedIndex = 0;
            Channel_mode_sel_SelectionChanged(null, null);
        }
        private void Rb_channel_b_Click(object sender, RoutedEventArgs e)
        {
            rb_channel_default_set();
            rb_channel_b.IsChecked = true;
            rb_channel_b.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            ChannelSelection.SelectedIndex = 1;
            Channel_mode_sel_SelectionChanged(null, null);
        }
        private void Rb_channel_c_Click(object sender, RoutedEventArgs e)
        {
            rb_channel_default_set();
            rb_channel_c.IsChecked = true;
            rb_channel_c.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            ChannelSelection.SelectedIndex = 2;
            Channel_mode_sel_SelectionChanged(null, null);
        }
        private void Rb_channel_d_Click(object sender, RoutedEventArgs e)
        {
            rb_channel_default_set();
            rb_channel_d.IsChecked = true;
            rb_channel_d.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            ChannelSelection.SelectedIndex = 3;
            Channel_mode_sel_SelectionChanged(null, null);
        }
        private void Rb_channel_e_Click(object sender, RoutedEventArgs e)
        {
            rb_channel_default_set();
            rb_channel_e.IsChecked = true;
            rb_channel_e.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            ChannelSelection.SelectedIndex = 4;
            Channel_mode_sel_SelectionChanged(null, null);
        }

       
        /// <summary>
        /// Worker-thread body for Dev_cloud_Click and ShowProCode_Click: reads the serial and
        /// module from the device, builds a JSON string from them and opens DevCloudFrm on the UI
        /// thread with QR codes of that string.
        /// </summary>
        public void Dev_cloud_m()
        {

            string code_info;
            try
            {

                int p = 0;

                // The same 7 bytes are sent by all three worker methods, so a change here has to
                // be repeated in Send_Dev_cloud_m and AddDev_cloud_m.
                byte[] request = new byte[7];
                request[p++] = 0x68;
                request[p++] = 0x4A;
                request[p++] = 0x52;
                request[p++] = 0x0;
                request[p++] = 0x0;
                request[p++] = 0x45;
                request[p++] = 0x2e;




                // The hex text only goes to the debug log; the raw array is what gets written to
                // the port.
                string real_str = FormatConvert.ByteToHexStrTrim(request, request.Length);

                if (viewModel.SendCustViewE.ShowRevTimestamp)
                {
                    UIUtil.AddDebugText(">[Tx->][" + Util.getCurTimeNoDate() + "][hex]", Brushes.Blue);
                }
                UIUtil.AddDebugText(real_str, Brushes.Blue);

                // Clearing the queue keeps bytes that came before this request out of the reply.
                UtilParam.ringBufferRev.Clear();
                // The write runs synchronously on this worker thread. An exception here, such as a
                // closed port, jumps to the catch, which restores the idle state.
                UtilParam.serialOperateService.Serial.Write(request, 0, request.Length);
                code_info = "";

                int bufLen = 0;
                // The countdown runs from revTimeOut to -1, one poll per step. That is about
                // revTimeOut + 2 polls, with a short delay between each. The real wait time
                // depends on how long delayMs actually takes.
                int timeOut = UtilParam.revTimeOut;
                bool status = false;
                // The reply must reach exactly 53 bytes; the loop stops only on that count or on
                // the timeout.
                int real_len = 53;
                List<byte> real_msg = new List<byte>();
                while (true)
                {

                    // Count is read once per pass and exactly that many bytes are dequeued, so
                    // bytes that arrive during the copy wait for the next pass.
                    bufLen = UtilParam.ringBufferRev.Count;

                    if (bufLen > 0)
                    {

                        for (int n = 0; n < bufLen; n++)
                        {
                            real_msg.Add(UtilParam.ringBufferRev.Dequeue());
                        }


                    }

                    // The length test comes before the timeout test, so a reply completed on the
                    // last poll still counts as success.
                    if (real_msg.Count == real_len)
                    {
                        status = true;
                        break;
                    }

                    if (timeOut < 0)
                    {
                        Console.WriteLine("超时退");
                        status = false; ;
                        break;
                    }
                    timeOut--;
                    Util.delayMs(1);//1毫秒
                }

                if (status)
                {


                    string sn = "";
                    // Worked example with 53 bytes: this loop reads indices 3 up to 34 (53 - 2 -
                    // 16 = 35, exclusive), so the serial is at most 32 characters. It stops early
                    // at the first 0x00, and each byte becomes one char by a direct cast.
                    for (int n = (3); n < real_msg.Count - 2 - 16; n++)
                    {
                        if (real_msg[n] == 0x00)
                            break;

                        sn += (char)real_msg[n];
                    }
                    string module = "";
                    // The module loop reads indices 35 up to 50 (53 - 2 = 51, exclusive), at most
                    // 16 characters, and again ends at the first 0x00. Bytes 0 to 2 and 51 to 52
                    // are never copied into either string.
                    for (int n = (35); n < real_msg.Count - 2; n++)
                    {
                        if (real_msg[n] == 0x00)
                            break;
                        module += (char)real_msg[n];
                    }

                    // The QR payload is a JSON object with type, sn and m fields, built by string
                    // concatenation.
                    code_info = "{\"type\":\"AdGw\",\"sn\":\"" + sn + "\",\"m\":\"" + module + "\"}";
                    write_lb_status("获取完成.", Colors.Blue);
                    // Buttons and workStatus are reset before the window opens, so the user can
                    // start another job while DevCloudFrm is showing.
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;


                    // Windows must be created on the UI thread, so the worker hands this block to
                    // the Dispatcher. Invoke blocks the worker until the block finishes.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        DevCloudFrm devCloudFrm = new DevCloudFrm();
                        devCloudFrm.Width = 460;
                        devCloudFrm.Height = 490;
                        // main_xp is the main window's Left unless the window is maximized, in
                        // which case it is 0; main_yp stays 0.
                        double main_xp = 0;
                        double main_yp = 0;
                        if (this.WindowState != WindowState.Maximized) //当前窗体不是最大化时，
                        {
                            main_xp = this.Left;
                        }
                        devCloudFrm.setTitle("设备上云二维码");
                        devCloudFrm.sn = sn;
                        // 主窗体的中心在屏幕上点X
                        devCloudFrm.Left = (int)(main_xp + this.GetSystemParm().AreaWidth / 2 - devCloudFrm.Width / 2);
                        // Worked example: with AreaWidth 1920 and main Left 100, the Left above is
                        // 100 + 960 - 230 = 830 after the int cast. Top is AreaHeight / 2 - 245 +
                        // 100, which places the 490-high form 100 pixels below centre.
                        devCloudFrm.Top = (int)(main_yp + this.GetSystemParm().AreaHeight / 2 - devCloudFrm.Height / 2 + 100);

                        // The same code_info goes to both QR methods, once at 100 by 100 and once
                        // at 300 by 300.
                        devCloudFrm.QRCodeCreatorToLabelPrint(code_info, 100, 100);// 显示在 label中
                        devCloudFrm.QRCodeCreator(code_info, 300, 300);
                        // With Owner set, WPF keeps the form above the main window and minimizes
                        // it along with the main window.
                        devCloudFrm.Owner = this;
                        devCloudFrm.Show();

                    }));//  
                }

                else
                {
                    // On timeout no window is opened; only the status text and the idle state
                    // change.
                    write_lb_status("获取超时.", Colors.Red);
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                }



            }
            catch (Exception e2)
            {
                // Any exception in the write, the wait, the parsing or the Dispatcher call ends
                // here and restores the idle state, so the buttons are re-enabled.
                write_lb_status("获取失败.", Colors.Red);
                MainService.setBtnEnable(this, true);
                UtilParam.workStatus = 0;
            }
        }

        /// <summary>
        /// Worker for both print buttons. It reads the same 53-byte reply as Dev_cloud_m and sends
        /// a UDP JSON message built from sn, module and mode_print. It then asks the UI thread to
        /// run AddCloud_Click, so the serial is also added to the cloud.
        /// </summary>
        public void Send_Dev_cloud_m()
        {
            try
            {

                int p = 0;

                byte[] request = new byte[7];
                request[p++] = 0x68;
                request[p++] = 0x4A;
                request[p++] = 0x52;
                request[p++] = 0x0;
                request[p++] = 0x0;
                request[p++] = 0x45;
                request[p++] = 0x2e;




                string real_str = FormatConvert.ByteToHexStrTrim(request, request.Length);

                if (viewModel.SendCustViewE.ShowRevTimestamp)
                {
                    UIUtil.AddDebugText(">[Tx->][" + Util.getCurTimeNoDate() + "][hex]", Brushes.Blue);
                }
                UIUtil.AddDebugText(real_str, Brushes.Blue);

                // As in Dev_cloud_m, stale bytes must not count toward the 53.
                UtilParam.ringBufferRev.Clear();
                UtilParam.serialOperateService.Serial.Write(request, 0, request.Length);


                string sn = "";
                string module = "";

                int bufLen = 0;
                int timeOut = UtilParam.revTimeOut;
                bool status = false;
                int real_len = 53;
                List<byte> real_msg = new List<byte>();
                while (true)
                {

                    bufLen = UtilParam.ringBufferRev.Count;

                    if (bufLen > 0)
                    {

                        for (int n = 0; n < bufLen; n++)
                        {
                            real_msg.Add(UtilParam.ringBufferRev.Dequeue());
                        }


                    }

                    if (real_msg.Count == real_len)
                    {
                        status = true;
                        break;
                    }

                    if (timeOut < 0)
                    {
                        Console.WriteLine("超时退");
                        status = false; ;
                        break;
                    }
                    timeOut--;
                    Util.delayMs(1);//1毫秒
                }

                if (status)
                {
                    sn = "";
                    // Same slicing as Dev_cloud_m: sn comes from bytes 3 to 34 and module from
                    // bytes 35 to 50, each cut at the first 0x00.
                    for (int n = (3); n < real_msg.Count - 2 - 16; n++)
                    {
                        if (real_msg[n] == 0x00)
                            break;

                        sn += (char)real_msg[n];
                    }
                    module = "";
                    for (int n = (35); n < real_msg.Count - 2; n++)
                    {
                        if (real_msg[n] == 0x00)
                            break;
                        module += (char)real_msg[n];
                    }

                    string code_info = "{\"type\":\"AdGw\",\"sn\":\"" + sn + "\",\"m\":\"" + module + "\"}";
                    write_lb_status("读取信息完成.", Colors.Blue);
                    MainService.setBtnEnable(this, true);
                    // Resetting workStatus here, before AddCloud_Click runs below, is what lets
                    // that handler's busy check pass and start AddDev_cloud_m.
                    UtilParam.workStatus = 0;
                    // UdpUtil.init runs again on every print, right before sendData.
                    UdpUtil.init();
                    // Every "GCOM" is removed for the Imei field, so "GCOM123" becomes "123"; the
                    // full sn still goes in the SN field.
                    string sn_mns = sn.Replace("GCOM", "");
                    // IsNeutral carries mode_print as a bare number (0 from PrintProCode_Click, 1
                    // from PrintProCodeUnify_Click). Id, Mac and Bakup are sent empty, and
                    // PrintType is always 1.
                    UdpUtil.sendData(Encoding.UTF8.GetBytes("{\"Type\":\"GCOM\",\"ProductName\":\"" + module + "\",\"Imei\":\"" + sn_mns + "\",\"Id\":\"\",\"SN\":\"" + sn + "\",\"Mac\":\"\",\"IsNeutral\":" + mode_print + ",\"PrintType\":1,\"Bakup\":\"\"}"));
                    write_lb_status("操作完成.", Colors.Blue);

                    // Logged once sendData returns; this method waits for no UDP reply.
                    UIUtil.AddDebugText("\r\n打印二维码完成\r\n", Brushes.Blue);

                    //TRY添加
                    this.Dispatcher.Invoke(new Action(() =>
                    {

                        // The inner catch keeps an exception from AddCloud_Click out of Invoke.
                        // Without it, the exception would reach the outer catch and show 操作失败
                        // after 操作完成 had already been shown.
                        try
                        {
                            // AddCloud_Click checks the busy and connection state itself and then
                            // reads the device again on a new AddDev_cloud_m thread.
                            AddCloud_Click(null, null);
                        }
                        catch (Exception e3)
                        {

                        }

                    }));

                    // Success returns here; the timeout branch below is the only other normal
                    // exit.
                    return;
                }

                else
                {
                    write_lb_status("操作超时.", Colors.Red);
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                }


            }
            catch (Exception e2)
            {
                // Exceptions from the write, the wait, the UDP send or the Dispatcher call all
                // land here.
                write_lb_status("操作失败.", Colors.Red);
                MainService.setBtnEnable(this, true);
                UtilParam.workStatus = 0;
            }
        }


        /// <summary>
        /// Registers the serial number with the cloud service using the production key and
        /// reports the answer. Runs on a worker thread, for 添加到云 (AddDev_cloud_m) and for the
        /// upload button of the device-cloud window.
        /// </summary>
        public void AddSnToCloud(string sn)
        {
            write_lb_status("设备添加到云中...", Colors.Gray);

            // The cloud request always uses this fixed model string, not the module text read from
            // the device.
            string module = "ZALDETEC-GCOM";
            // The body holds sn, model and UtilParam.ProductionKey as JSON built by concatenation.
            // The call runs synchronously on the caller's thread, which is a worker thread in both
            // uses described above.
            string str = HttpServer.createPost("/prod-api/iot/snManager/addSn", "{\"sn\":\"" + sn + "\",\"model\":\"" + module + "\",\"key\":\"" + UtilParam.ProductionKey + "\"}");

            // An empty reply counts as failure before any text is matched.
            if (str.Equals(""))
            {
                write_lb_status("操作失败,请检查.", Colors.Red);
                UIUtil.AddDebugText("\r\n添加云操作失败,请检查.\r\n", Brushes.Red);
            }
            else if (str.IndexOf("操作成功") != -1)
            {
                // The reply is matched by substring in a fixed order: the success text first, then
                // the "already exists, unused" text. Anything else is reported as a key problem.
                write_lb_status("设备已添加到云.", Colors.Blue);
                UIUtil.AddDebugText("\r\n设备已添加到云.\r\n", Brushes.Blue);
            }
            else if (str.IndexOf("SN已存在,未被使用") != -1)
            {
                write_lb_status("该设备已存在云平台.", Colors.Blue);
                UIUtil.AddDebugText("\r\n该设备已存在云平台.\r\n", Brushes.Blue);
            }
            else
            {
                write_lb_status("操作失败,请检查KEY是否正确.", Colors.Red);
                UIUtil.AddDebugText("\r\n添加云操作失败,请检查KEY是否正确.\r\n", Brushes.Red);
            }
        }

        /// <summary>
        /// Worker for AddCloud_Click: reads the serial from the device the same way as the other
        /// workers, then calls AddSnToCloud with it on this same thread.
        /// </summary>
        public void AddDev_cloud_m()
        {
            try
            {

                int p = 0;

                // Identical request bytes to the other two workers.
                byte[] request = new byte[7];
                request[p++] = 0x68;
                request[p++] = 0x4A;
                request[p++] = 0x52;
                request[p++] = 0x0;
                request[p++] = 0x0;
                request[p++] = 0x45;
                request[p++] = 0x2e;




                string real_str = FormatConvert.ByteToHexStrTrim(request, request.Length);

                if (viewModel.SendCustViewE.ShowRevTimestamp)
                {
                    UIUtil.AddDebugText(">[Tx->][" + Util.getCurTimeNoDate() + "][hex]", Brushes.Blue);
                }
                UIUtil.AddDebugText(real_str, Brushes.Blue);

                UtilParam.ringBufferRev.Clear();
                UtilParam.serialOperateService.Serial.Write(request, 0, request.Length);




                int bufLen = 0;
                int timeOut = UtilParam.revTimeOut;
                bool status = false;
                int real_len = 53;
                List<byte> real_msg = new List<byte>();
                while (true)
                {

                    bufLen = UtilParam.ringBufferRev.Count;

                    if (bufLen > 0)
                    {

                        for (int n = 0; n < bufLen; n++)
                        {
                            real_msg.Add(UtilParam.ringBufferRev.Dequeue());
                        }


                    }

                    if (real_msg.Count == real_len)
                    {
                        status = true;
                        break;
                    }

                    if (timeOut < 0)
                    {
                        Console.WriteLine("超时退");
                        status = false; ;
                        break;
                    }
                    timeOut--;
                    Util.delayMs(1);//1毫秒
                }

                // sn stays empty when status is false, but it is only used in the success branch.
                string sn = "";
                string module = "";

                if (status)
                {

                    sn = "";
                    // Same offsets as the other workers: bytes 3 to 34 for sn and bytes 35 to 50
                    // for module.
                    for (int n = (3); n < real_msg.Count - 2 - 16; n++)
                    {
                        if (real_msg[n] == 0x00)
                            break;

                        sn += (char)real_msg[n];
                    }
                    module = "";
                    for (int n = (35); n < real_msg.Count - 2; n++)
                    {
                        if (real_msg[n] == 0x00)
                            break;
                        module += (char)real_msg[n];
                    }

                    string code_info = "{\"type\":\"AdGw\",\"sn\":\"" + sn + "\",\"m\":\"" + module + "\"}";
                    // The status text and idle state are set before the HTTP call, and
                    // AddSnToCloud's own status text then replaces 操作完成.
                    write_lb_status("操作完成.", Colors.Blue);
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;


                    AddSnToCloud(sn);


                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                }

                else
                {
                    // Timeout: AddSnToCloud is not called.
                    write_lb_status("操作超时.", Colors.Red);
                    MainService.setBtnEnable(this, true);
                    UtilParam.workStatus = 0;
                }


            }
            catch (Exception e2)
            {
                write_lb_status("操作失败.", Colors.Red);
                MainService.setBtnEnable(this, true);
                UtilParam.workStatus = 0;
            }
        }












        /// <summary>
        /// Guard-and-start pattern shared by the five worker buttons. A busy click is ignored, a
        /// closed port only sets the status text, and otherwise a worker thread starts.
        /// </summary>
        private void Dev_cloud_Click(object sender, RoutedEventArgs e)
        {



            // A running worker leaves workStatus at Busy, so extra clicks are dropped until that
            // worker resets it.
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
                return;

            // This if has no braces, so the whole Dispatcher.Invoke statement is its body and the
            // else further down belongs to it. Because the handler already runs on the UI thread,
            // Invoke runs the delegate at once.
            if (UtilParam.conStatus != (int)ConnectStatus.Open)
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception e1)
                    {

                    }
                }));




            else
            {




                // Both steps run on the UI thread before the thread starts, so a second click
                // cannot slip in between them and start another worker.
                MainService.setBtnEnable(this, false);
                UtilParam.workStatus = (int)WorkStatus.Busy;
                // A new thread per click keeps the polling loop off the UI thread. A plain Thread
                // is a foreground thread, so the process waits for it when closing.
                Thread get_dev_info1 = new Thread(Dev_cloud_m);
                get_dev_info1.Start();
            }







        }

        /// <summary>
        /// A new DebugSetFrm is created on each click, whereas otherSetFrm is reused.
        /// </summary>
        private void Menu_debug_set_Click(object sender, RoutedEventArgs e)
        {

            DebugSetFrm debugSetFrm = new DebugSetFrm();
            debugSetFrm.Width = 590;
            debugSetFrm.Height = 390;
            double main_xp = 0;
            double main_yp = 0;
            if (this.WindowState != WindowState.Maximized) //当前窗体不是最大化时，
            {
                main_xp = this.Left;
            }
            debugSetFrm.setTitle("调试设置");
            // 主窗体的中心在屏幕上点X
            debugSetFrm.Left = (int)(main_xp + this.Width / 2 - debugSetFrm.Width / 2);
            // Worked example with main Left 100, Width 1200 and Height 800: the Left above is 100
            // + 600 - 295 = 405, and Top = 0 + 400 - 195 + 100 = 305. The main window's own Top is
            // not added.
            debugSetFrm.Top = (int)(main_yp + this.Height / 2 - debugSetFrm.Height / 2 + 100);
            debugSetFrm.Owner = this;
            debugSetFrm.Show();
        }
        /// <summary>
        /// Copies the check state into UtilParam.isScrollPaused. An unchecked or indeterminate
        /// (null) IsChecked both give false.
        /// </summary>
        private void Debug_rec_scroll_pause_Click(object sender, RoutedEventArgs e)
        {
            UtilParam.isScrollPaused = false;
            if (debug_rec_scroll_pause.IsChecked == true)
            {
                UtilParam.isScrollPaused = true;
            }
        }
        /// <summary>
        /// Same mapping for UtilParam.isScroll: only an explicit true turns it on.
        /// </summary>
        private void Debug_rec_scroll_Click(object sender, RoutedEventArgs e)
        {
            UtilParam.isScroll = false;
            if (debug_rec_scroll.IsChecked == true)
            {
                UtilParam.isScroll = true;
            }
        }
        /// <summary>
        /// Checking the box picks a folder and opens the log file; unchecking closes it.
        /// UtilParam.fs and sr stay open between the two clicks.
        /// </summary>
        private void Debug_rec_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (debug_rec_save.IsChecked == true)
                {
                    // Windows Forms folder dialog, which opens on the folder chosen last time.
                    System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
                    folder.SelectedPath = UtilParam.save_debug_rec_folder;
                    folder.Description = "请选择保存所在文件夹";
                    if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // An empty path unchecks the box again and keeps saving off, so the check
                        // state and isSaveDebugRec agree.
                        if (string.IsNullOrEmpty(folder.SelectedPath))
                        {
                            debug_rec_save.IsChecked = false;
                            MessageBox.Show(this, "文件夹路径不能为空", "提示");
                            UtilParam.isSaveDebugRec = false;
                            return;
                        }
                        // The chosen folder is kept for the next time the dialog opens.
                        UtilParam.save_debug_rec_folder = folder.SelectedPath;
                        UtilParam.isSaveDebugRec = true;



                        // The file name is made once from GetSaveFileTimestamp and reused for
                        // later saves, until the file is found locked.
                        if (UtilParam.save_debug_rec_folder_url.Equals(""))
                        {
                            UtilParam.save_debug_rec_folder_url = Util.GetSaveFileTimestamp() + "";

                        }

                        // Full path is the folder, a backslash, the stored name and ".txt".
                        string path_cur = UtilParam.save_debug_rec_folder + "\\" + UtilParam.save_debug_rec_folder_url + ".txt";
                        //防止重复。
                        if (Util.IsFileLocked(path_cur))
                        {

                            UtilParam.save_debug_rec_folder_url = Util.GetSaveFileTimestamp() + "";
                            path_cur = UtilParam.save_debug_rec_folder + "\\" + UtilParam.save_debug_rec_folder_url + ".txt";

                        }
                        {


                            // FileMode.Append keeps what an earlier save in this session wrote to
                            // the same file. The log is written in GB2312 encoding.
                            UtilParam.fs = new System.IO.FileStream(path_cur, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                            //定义一个StreamWriter对象，然后启用GB2312编码表，进行文本输写
                            UtilParam.sr = new System.IO.StreamWriter(UtilParam.fs, Encoding.GetEncoding("GB2312"));
                        }



                    }
                    else
                    {
                        // Cancelling the dialog unchecks the box so it matches isSaveDebugRec.
                        debug_rec_save.IsChecked = false;
                        UtilParam.isSaveDebugRec = false;
                    }
                }
                else
                {
                    // The flag is cleared first so code that checks isSaveDebugRec stops using sr.
                    // The writer is then closed before the stream so its buffered text is flushed
                    // into fs; with fs closed first, that flush would fail.
                    UtilParam.isSaveDebugRec = false;
                    UtilParam.sr.Close();
                    UtilParam.fs.Close();
                }
            }
            catch (Exception e1)
            {
                // Any failure, such as a file that cannot be opened, turns saving off and unchecks
                // the box. The null checks cover a writer or stream that was never created.
                UtilParam.isSaveDebugRec = false;
                debug_rec_save.IsChecked = false;
                if (UtilParam.sr != null)
                    UtilParam.sr.Close();
                if (UtilParam.fs != null)
                    UtilParam.fs.Close();
            }
        }


        //定位设置
        private void LocationSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Hides the other child windows and all panels of otherSetFrm before the location
            // panel is set up.
            setChildFrmHide();
            otherSetFrm.setCtrHide();
            otherSetFrm.ctrTypeEnum = Enum.OtherSetFrmCtrTypeEnum.locate;


            // The window is hidden before it is retitled, resized and moved, so a copy already
            // open on another panel does not visibly jump.
            otherSetFrm.Hide();
            otherSetFrm.setTitle("定位 设置");

            otherSetFrm.Width = 500;
            otherSetFrm.Height = 202;



            double main_xp = 0;
            double main_yp = 0;
            if (this.WindowState != WindowState.Maximized) //当前窗体不是最大化时，
            {
                main_xp = this.Left;
            }

            // 主窗体的中心在屏幕上点X
            otherSetFrm.Left = (int)(main_xp + this.Width / 2 - otherSetFrm.Width / 2);
            // Left centres the window horizontally on the main window, and Top puts its top edge
            // at half the main window's height. Example: with Width 1000 and Left 50, Left = 50 +
            // 500 - 250 = 300.
            otherSetFrm.Top = (int)(main_yp + this.Height / 2);
            otherSetFrm.Owner = this;
            otherSetFrm.Show();

            // The locate panel is made visible only after Show.
            otherSetFrm.locate.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Parameterless overload: sets up the same location state at 450 wide instead of 500, but
        /// does not call Show or make the locate panel visible.
        /// </summary>
        private void LocationSet_MouseLeftButtonDown()
        {

            setChildFrmHide();
            otherSetFrm.setCtrHide();
            otherSetFrm.ctrTypeEnum = Enum.OtherSetFrmCtrTypeEnum.locate;


            otherSetFrm.Hide();
            otherSetFrm.setTitle("定位 设置");

            otherSetFrm.Width = 450;
            otherSetFrm.Height = 202;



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
        }

        //离线缓存
        private void SerialPortDataBufferSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            setChildFrmHide();
            otherSetFrm.setCtrHide();
            // ctrTypeEnum is set to the offline-cache value before the window is shown again.
            otherSetFrm.ctrTypeEnum = Enum.OtherSetFrmCtrTypeEnum.SerialPortDataBufferSet;


            otherSetFrm.Hide();
            otherSetFrm.setTitle("离线缓存 设置");

            // 360 by 138 for the offline-cache panel; the position uses the same formula as the
            // location panel.
            otherSetFrm.Width = 360;
            otherSetFrm.Height = 138;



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

            // As with the other panels, visibility is set after Show.
            otherSetFrm.serialPortDataBufferSet.Visibility = Visibility.Visible;
        }


        private void Pmconf_Click(object sender, RoutedEventArgs e)
        {

            setChildFrmHide();
            otherSetFrm.setCtrHide();
            // Low-power panel: same hide, title, resize and place steps as the location panel, at
            // 360 by 330.
            otherSetFrm.ctrTypeEnum = Enum.OtherSetFrmCtrTypeEnum.pmconf;


            otherSetFrm.Hide();
            otherSetFrm.setTitle("低功耗 设置");

            otherSetFrm.Width = 360;
            otherSetFrm.Height = 330;



            double main_xp = 0;
            double main_yp = 0;
            if (this.WindowState != WindowState.Maximized) //当前窗体不是最大化时，
            {
                main_xp = this.Left;
            }


            // Runs otherSetFrm's low-power mode selection handler with null arguments before
            // showing, so that handler has to accept nulls.
            otherSetFrm.PMMODE_SelectionChanged(null, null);
            // 主窗体的中心在屏幕上点X
            otherSetFrm.Left = (int)(main_xp + this.Width / 2 - otherSetFrm.Width / 2);
            otherSetFrm.Top = (int)(main_yp + this.Height / 2);
            otherSetFrm.Owner = this;
            otherSetFrm.Show();

            otherSetFrm.pmconf.Visibility = Visibility.Visible;
        }



        /// <summary>
        /// Same guard and thread start as Dev_cloud_Click, and it also runs Dev_cloud_m.
        /// </summary>
        private void ShowProCode_Click(object sender, RoutedEventArgs e)
        {
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
                return;

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception e1)
                    {

                    }
                }));




            else
            {




                MainService.setBtnEnable(this, false);
                UtilParam.workStatus = (int)WorkStatus.Busy;
                Thread get_dev_info1 = new Thread(Dev_cloud_m);
                get_dev_info1.Start();
            }
        }


        /// <summary>
        /// Send_Dev_cloud_m also calls this handler through the Dispatcher with null arguments,
        /// which works because neither argument is read.
        /// </summary>
        private void AddCloud_Click(object sender, RoutedEventArgs e)
        {
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
                return;

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception e1)
                    {

                    }
                }));




            else
            {




                MainService.setBtnEnable(this, false);
                UtilParam.workStatus = (int)WorkStatus.Busy;
                Thread get_dev_info1 = new Thread(AddDev_cloud_m);
                get_dev_info1.Start();
            }
        }


        /// <summary>
        /// mode_print is written on the UI thread before the worker starts, and the worker reads it
        /// when it builds the UDP message.
        /// </summary>
        private void PrintProCode_Click(object sender, RoutedEventArgs e)
        {
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
                return;

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception e1)
                    {

                    }
                }));




            else
            {
                mode_print = 0;

                MainService.setBtnEnable(this, false);
                UtilParam.workStatus = (int)WorkStatus.Busy;
                Thread get_dev_info1 = new Thread(Send_Dev_cloud_m);
                get_dev_info1.Start();
            }
        }
        /// <summary>
        /// Differs from PrintProCode_Click only in setting mode_print to 1.
        /// </summary>
        private void PrintProCodeUnify_Click(object sender, RoutedEventArgs e)
        {
            if (UtilParam.workStatus == (int)WorkStatus.Busy)
                return;

            if (UtilParam.conStatus != (int)ConnectStatus.Open)
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception e1)
                    {

                    }
                }));




            else
            {
                mode_print = 1;

                MainService.setBtnEnable(this, false);
                UtilParam.workStatus = (int)WorkStatus.Busy;
                Thread get_dev_info1 = new Thread(Send_Dev_cloud_m);
                get_dev_info1.Start();
            }
        }


        /// <summary>
        /// Unlike the other otherSetFrm handlers, this one does not call setChildFrmHide, and it
        /// sets ctrTypeEnum before calling setCtrHide.
        /// </summary>
        private void SetProKey_Click(object sender, RoutedEventArgs e)
        {

            otherSetFrm.ctrTypeEnum = Enum.OtherSetFrmCtrTypeEnum.productSetCloudKey;
            otherSetFrm.setCtrHide();

            otherSetFrm.Hide();
            otherSetFrm.setTitle("设置上传云相关");

            otherSetFrm.Width = 450;
            otherSetFrm.Height = 175;



            double main_xp = 0;
            double main_yp = 0;
            if (this.WindowState != WindowState.Maximized) //当前窗体不是最大化时，
            {
                main_xp = this.Left;
            }

            // 主窗体的中心在屏幕上点X
            otherSetFrm.Left = (int)(main_xp + this.Width / 2 - otherSetFrm.Width / 2);
            // Here Top also subtracts half the form height, so the window is centred vertically on
            // the main window.
            otherSetFrm.Top = (int)(main_yp + this.Height / 2 - otherSetFrm.Height / 2);
            otherSetFrm.Owner = this;
            otherSetFrm.Show();
            // The text boxes are filled after Show from UtilParam.ProductionKey, the key that
            // AddSnToCloud sends, and from HttpServer.baseUrl.
            otherSetFrm.ProductionKey.Text = UtilParam.ProductionKey;
            otherSetFrm.productSetCloudKey.Visibility = Visibility.Visible;
            // Among the handlers shown here, only this panel makes confirmRow visible.
            otherSetFrm.confirmRow.Visibility = Visibility.Visible;

            otherSetFrm.ProductionServer.Text = HttpServer.baseUrl; 

        }
    }
}
