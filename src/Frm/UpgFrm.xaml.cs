/*
 * Sends an in-memory firmware image to a device over the shared serial port from a worker thread.
 * Btn_upg_Click checks the loaded bytes, locks the controls and starts upgBoot, which moves a step
 * field through five stages: get the device ready and send begin, send the image page by page,
 * wait for the success reply after restart, re-enter AT mode, then finish. The worker and the UI
 * share upg_ing, where 2 ends the loop, and they read replies from UtilParam.ringBufferRev. The
 * port runs at UtilParam.UpgBaudrate for begin and page writes and is set back to ConBaud before
 * each exit.
 */
using Microsoft.Win32;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Enum;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Tool;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace MiniDtu_Pro.Frm
{
    /// <summary>
    /// UpgFrm.xaml 的交互逻辑
    /// </summary>
    public partial class UpgFrm : Window
    {
        /// <summary>
        /// Holds the whole image as read by setFileUpgSize. Step B copies pages out of it, and
        /// Btn_upg_Click refuses to start while it is null or empty.
        /// </summary>
        private byte[] binchar;
        //进度计时器

        private long starttimestarp = 0;
        private long endtimestarp = 0;
        /// <summary>
        /// Holds the port baud rate captured when the window is built. AT commands run at this
        /// rate, and upgBoot and the close handler set the port back to it.
        /// </summary>
        private int ConBaud = 0;
        public MainWindow mainWindow = null;



        //升级状态 ing是正在升级
        private int upg_ing = 0;

        //升级步骤
        private const byte STEP_CFG_A_UPDATE = 1;
        private const byte STEP_CFG_B_UPDATE = 2;
        private const byte STEP_CFG_C_UPDATE = 3;
        private const byte STEP_CFG_D_UPDATE = 4;
        private const byte STEP_CFG_E_UPDATE = 5;
        /// <summary>
        /// Current stage of upgBoot: 1 gets the device ready and sends begin, 2 sends pages, 3
        /// waits for the post-restart success reply, 4 re-enters AT mode, 5 finishes. upgBoot
        /// resets it to 1 on each start.
        /// </summary>
        private byte step = UpgFrm.STEP_CFG_A_UPDATE;

        /// <summary>
        /// Zero-based index of the page step B is sending; it is also shown in the progress label.
        /// </summary>
        private ushort firm_cur_num = 0;

        /// <summary>
        /// Counts failures in a row in step A, or on the last page in step B. Once it reaches 3,
        /// the next failure takes the fallback or failure path.
        /// </summary>
        private int errorCount = 0;
        //0需要启动升级线程，1正在升级中，2已结束
        private int up_status = 0;

        /// <summary>
        /// Worker running upgBoot. A new one is created for each start, and the stop handler waits
        /// for it to end.
        /// </summary>
        private System.Threading.Thread thread_upg;
        public UpgFrm()
        {
            InitializeComponent();
            // The boxes are filled from UtilParam, which the handlers below write back to, so a
            // reopened window shows the last path, page size and options.
            UpgFileUrl.Text = UtilParam.UpgFileUrl;
            UpgFileUrlEackPagSize.Text = UtilParam.UpgFileUrlEackPagSize + "";

            cb_isATCodeUse.IsChecked = UtilParam.isUseATCode;
            cb_default_set.IsChecked = UtilParam.isUpgDefaultSet;
            // The rate in use now is the rate restored after any upgrade, stop or close.
            this.ConBaud = UtilParam.serialOperateService.Serial.BaudRate;
            if (UtilParam.UpgFileUrl != null && !UtilParam.UpgFileUrl.Equals(""))
            {
                // Loads a previously chosen file at once, so an upgrade can start without browsing
                // again.
                setFileUpgSize();
            }
            lb_status.Content = "";
            // The handlers are attached after the initial Text and IsChecked are set, so filling
            // the boxes does not run them.
            UpgFileUrlEackPagSize.TextChanged += UpgFileUrlEackPagSize_TextChanged;
            cb_default_set.Click += Cb_default_set_Click;
            btn_test.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Mirrors the box into UtilParam.isUpgDefaultSet, which step E reads to decide whether to
        /// send AT+CLEAR.
        /// </summary>
        private void Cb_default_set_Click(object sender, RoutedEventArgs e)
        {
            if (cb_default_set.IsChecked ==true)
            {
                UtilParam.isUpgDefaultSet = true;
            }
            else
            {
                UtilParam.isUpgDefaultSet = false;
            }
        }

        private void UpgFileUrlEackPagSize_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A value that does not parse as a positive integer is rejected and the box reverts
                // to the last good value.
                int pagSize = Convert.ToInt32(UpgFileUrlEackPagSize.Text);
                if (pagSize <= 0)
                {
                    // Restoring Text raises this handler again; there the stored value parses and
                    // is written back unchanged.
                    UpgFileUrlEackPagSize.Text = UtilParam.UpgFileUrlEackPagSize + "";
                    return;
                }
                UtilParam.UpgFileUrlEackPagSize = pagSize;
            }
            catch (Exception)
            {
                UpgFileUrlEackPagSize.Text = UtilParam.UpgFileUrlEackPagSize + "";
                return;
            }
        }
        public void setTitle(string title)
        {
            windowTitle.Text = title;
        }
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            // Each cleanup step has its own try, so a failure in one, such as on a closed port,
            // still lets the later ones run before Close.
            try
            {
                try
                {
                    // Resets up_status before calling stop; the stop handler waits on the worker
                    // thread itself.
                    up_status = 0;
                    Btn_stop_upg_Click(null,null);
                }
                catch (Exception)
                {
                }
                try
                {
                    // Drops any bytes still queued for sending before the rate is changed back.
                    UtilParam.serialOperateService.Serial.DiscardOutBuffer();
                }
                catch (Exception)
                {
                }


                UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                Close();
            }
            catch (Exception)
            {
            }
            
        }

       /// <summary>
       /// Reads the whole file at UtilParam.UpgFileUrl into binchar and shows its byte count. On
       /// any error, binchar and the label both keep their previous values.
       /// </summary>
       public void setFileUpgSize()
        {
            try
            {
                FileStream fileStream = new FileStream(UtilParam.UpgFileUrl, FileMode.Open, FileAccess.Read);
                // The encoding given to BinaryReader plays no part, since only ReadBytes is used.
                BinaryReader br = new BinaryReader(fileStream, System.Text.Encoding.UTF8);
                int len = (int)fileStream.Length;
                binchar = br.ReadBytes(len);
                // Closing the reader also closes the file stream.
                br.Close();
                lbFileSize.Content = len;
            }
            catch (Exception)
            {
            }
        }

        private void BtnBrowerUpgFileUrl_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = "所有文件(*.*)|*.*";
                string[] localFilePath = null;

                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.IO.Stream myStream = null;
                    // Opening the file checks that it can be read before its path is stored. The
                    // stream is only a probe: it is disposed, and setFileUpgSize then reads the
                    // file again.
                    if ((myStream = openFileDialog.OpenFile()) != null)
                    {
                        localFilePath = openFileDialog.FileNames;
                        UpgFileUrl.Text = localFilePath[0];
                        // Stored in UtilParam so the constructor can reload it next time.
                        UtilParam.UpgFileUrl =localFilePath[0];
                        myStream.Dispose();
                        setFileUpgSize();

                    }
                    else
                    {
                        lb_status.Content = "读取升级文件异常.";
                        lb_status.Foreground = Brushes.Red;
                        //读取升级文件异常
                    }
                }
            }
            catch (Exception)
            {
                lb_status.Content = "读取升级文件异常.";
                lb_status.Foreground = Brushes.Red;
                //读取升级文件异常
            }
        }

        /// <summary>
        /// Sends AT+INTOOTA at ConBaud and returns true as soon as any bytes arrive in the receive
        /// ring buffer, whatever they say. It returns false on timeout or on an exception. The
        /// bytes are taken out of the shared buffer, so later reads do not see them.
        /// </summary>
        public bool requestIntoOta()
        {
            try
            {
                UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                //获取模式
                string sendData = "AT+INTOOTA" + System.Environment.NewLine;
                UtilParam.serialOperateService.Serial.Write(sendData);
                string st = "";
                int len = 0;
                int cnt = UtilParam.revTimeOut;
                bool ret = false;
                while (true)
                {
                    len = UtilParam.ringBufferRev.Count;
                    if (len > 0)
                    {
                        for (int i = 0; i < len; i++)
                        {
                            // Each byte becomes one char by value, so ASCII replies read as text.
                            st += "" + (char)UtilParam.ringBufferRev.Dequeue();
                        }
                    }

                    if (st.Length > 0)
                    {
                        ret = true;
                        break;
                    }
                    // cnt starts at revTimeOut and counts down once per Util.delayMs(1) poll, so
                    // the wait lasts about revTimeOut polls.
                    if (cnt < 0)
                    {
                        Console.WriteLine("超时退");
                        ret = false;
                        break;
                    }
                    // With revTimeOut 3, cnt is checked at 3, 2, 1, 0 and -1, so four delays run
                    // before the timeout breaks out.
                    cnt--;
                    Util.delayMs(1);
                }

                return ret;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        /// <summary>
        /// Worker body started by Btn_upg_Click. It runs the step machine until upg_ing becomes 2,
        /// then leaves up_status at 2 and the port at ConBaud.
        /// </summary>
        public void upgBoot()
        {
            up_status = 1;
            try
            {
                // The page count rounds up, so a short tail becomes its own page: 2500 bytes with
                // page size 1024 gives 3 pages. The size is read here and again in step B, and the
                // box that changes it is disabled while the upgrade runs.
                int pageCount = (int)Math.Ceiling((double)binchar.Length / UtilParam.UpgFileUrlEackPagSize);

                // Shown before a page is sent. The label counts pages done, while the bar already
                // counts the page in flight: for page 0 of 3 that is 0/3 and 33.3.
                Action actionLoding = () =>
                {
                    try
                    {
                        lb_prograss.Content = firm_cur_num + "/" + pageCount;
                        UpgFileProgressBar.Value = 100 * ((double)(firm_cur_num + 1) / pageCount);
                    }
                    catch (Exception ex)
                    {
                    }
                };

                // Shown after a page is sent: for page 0 of 3 the label becomes 1/3.
                Action actionSuccess = () =>
                {
                    try
                    {
                        lb_prograss.Content = (firm_cur_num + 1) + "/" + pageCount;
                        UpgFileProgressBar.Value = 100 * ((double)(firm_cur_num + 1) / pageCount);
                    }
                    catch (Exception ex)
                    {
                    }
                };

                // Reset on every start, so a run after a stop begins again from the first page and
                // step A.
                firm_cur_num = 0;
                errorCount = 0;
                step = STEP_CFG_A_UPDATE;

                // Btn_upg_Click sets upg_ing to 1. The stop handler, or a finishing path here,
                // sets it to 2, which ends this loop at the top of the next pass.
                while (upg_ing!=2)
                {
                    // UI controls are touched only through Dispatcher.Invoke, which blocks this
                    // thread until the UI thread has run the action.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            lb_status.Content = "升级中...";
                            lb_status.Foreground = Brushes.Blue;
                        }
                        catch (Exception ex)
                        {
                        }
                    }), null);








                    switch (step)
                    {
                        // Step A: from AT mode, request OTA, then send begin at the upgrade rate
                        // and move on to step B.
                        case STEP_CFG_A_UPDATE:
                            //升级开始

                            bool cb_isATCodeUsetemp = false;
                            //检测请求升级
                            this.Dispatcher.Invoke(new Action(() => {
                                // The checkbox is read on the UI thread into a captured local,
                                // which holds its value once Invoke returns. Btn_upg_Click ticks
                                // the box before starting, so a run from that button takes the AT
                                // path below.
                                try
                                {
                                    if (cb_isATCodeUse.IsChecked == true)
                                    {

                                        cb_isATCodeUsetemp =true;
                                    }
                                }
                                catch (Exception)
                                {
                                }


                            }
                             ), null);
                            // AT commands go out at the rate the port used before the upgrade.
                            UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                            if (cb_isATCodeUsetemp)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {

                                    try
                                    {
                                        lb_status.Content = "设备进入AT模式中，请等待...";
                                        lb_status.Foreground = Brushes.Blue;
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }), null);



                                MainService.InAtMode();
                                Util.delayMs(UtilParam.packageIntervalPeriod);

                                // A failed request is retried from InAtMode while errorCount is
                                // below 3. Failures at counts 0, 1 and 2 raise it to 3, so the
                                // fourth failure falls through to sending begin anyway.
                                if (!requestIntoOta())
                                {
                                    if (errorCount >= 3)
                                    {
                                        // Fallback after four failed requests: begin is sent at
                                        // the upgrade rate and, unlike the other paths, its reply
                                        // decides whether to go on.
                                        UtilParam.serialOperateService.Serial.BaudRate = UtilParam.UpgBaudrate;
                                        string retString = "";
                                        //退出AT模式
                                        bool beginReplied = MainService.writeAT("begin", ref retString,"begin", 600);

                                        UtilParam.serialOperateService.Serial.BaudRate = ConBaud;

                                        // No begin reply ends the upgrade: the controls are
                                        // restored, and upg_ing and up_status are set to 2 before
                                        // returning.
                                        if (!beginReplied)
                                        {
                                            step = STEP_CFG_A_UPDATE;
                                            UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                                            this.Dispatcher.Invoke(new Action(() =>
                                            {
                                                try
                                                {
                                                    cb_isATCodeUse.IsEnabled = true;
                                                    cb_default_set.IsEnabled = true;
                                                    btn_upg.IsEnabled = true;
                                                    btn_stop_upg.IsEnabled = false;
                                                    BtnBrowerUpgFileUrl.IsEnabled = true;
                                                    UpgFileUrlEackPagSize.IsEnabled = true;
                                                    lb_status.Content = "升级失败(设备未打开串口或AT模式未打开),请重试.";
                                                    lb_status.Foreground = Brushes.Red;
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }), null);
                                            upg_ing = 2;
                                            up_status = 2;
                                            return;
                                        }
                                        step = STEP_CFG_B_UPDATE;
                                    }
                                    else
                                    {
                                        errorCount++;
                                        step = STEP_CFG_A_UPDATE;
                                    }
                                }
                                else
                                {
                                    // OTA accepted: begin is sent at the upgrade rate without
                                    // checking its reply, and errorCount is cleared for step B.
                                    UtilParam.serialOperateService.Serial.BaudRate = UtilParam.UpgBaudrate;
                                    string retString = "";
                                    MainService.writeAT("begin", ref retString, "begin", 600);
                                    UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                                    step = STEP_CFG_B_UPDATE;
                                    errorCount = 0;
                                }
                            }
                            else
                            {
                                // Without the AT path, begin is sent straight away and its reply
                                // is not checked.
                                UtilParam.serialOperateService.Serial.BaudRate = UtilParam.UpgBaudrate;
                                string retString = "";
                                MainService.writeAT("begin", ref retString, "begin", 600);
                                UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                                step = STEP_CFG_B_UPDATE;
                            }

                            break;
                        // Step B: send page firm_cur_num at the upgrade rate. Only the last page
                        // waits for a reply; the others move on right after the write.
                        case STEP_CFG_B_UPDATE:
                            {
                            UtilParam.serialOperateService.Serial.BaudRate = UtilParam.UpgBaudrate;
                            //发送升级包
                            this.Dispatcher.Invoke(new Action(actionLoding), null);
                            byte[] ouByte;
                            string str_expection;
                            if (firm_cur_num == pageCount - 1)
                            {
                                // The last page takes the remainder. For 2500 bytes at 1024 that
                                // is 2500 - 2*1024 = 452 bytes, and it is a full page when the
                                // length divides evenly.
                                ouByte = new byte[binchar.Length - (pageCount - 1) * UtilParam.UpgFileUrlEackPagSize];
                                str_expection = "success";
                            }
                            else
                            {
                                str_expection = "loading";
                                ouByte = new byte[UtilParam.UpgFileUrlEackPagSize];
                            }
                            //发送升级包
                            for (int j = 0; j < ouByte.Length; j++)
                            {
                                // Copies from byte offset firm_cur_num times the page size; with
                                // size 1024, page 2 starts at byte 2048.
                                ouByte[j] = binchar[firm_cur_num * UtilParam.UpgFileUrlEackPagSize + j];
                            }
                            //这里处理第一包特别处理下。
                            if(firm_cur_num==0)
                            {
                                // Before the first page, 1000 polls of Util.delayMs(1) pass after
                                // begin; a stop ends this pause early.
                                for (int i = 0; i < 1000; i++)
                                {
                                    if (upg_ing == 2)
                                    {

                                        upg_ing = 2;
                                        up_status = 2;
                                        break;
                                    }
                                    Util.delayMs(1);
                                }
                            }
                            if (UtilParam.serialOperateService.Serial != null && UtilParam.serialOperateService.Serial.IsOpen)
                            {
                                UtilParam.serialOperateService.Serial.Write(ouByte, 0, ouByte.Length);
                            }
                            // Reply wait for the last page: up to 3000 polls for success, ending
                            // early on fail, on a stop, or on timeout.
                            if (firm_cur_num >= pageCount - 1)
                            {
                                
                                string st = "";
                                int len = 0;
                                int cnt = 3000;
                                bool ret = false;
                                while (true)
                                {
                                    len = UtilParam.ringBufferRev.Count;
                                    if (len > 0)
                                    {
                                        for (int i = 0; i < len; i++)
                                        {
                                            st += "" + (char)UtilParam.ringBufferRev.Dequeue();
                                        }
                                    }

                                    // Matching uses the text gathered since this wait began, so a
                                    // reply split across reads still matches. Success is checked
                                    // before fail.
                                    if (st.IndexOf(str_expection) != -1)
                                    {
                                        ret = true;
                                        break;
                                    }

                                    if (st.IndexOf("fail") != -1)
                                    {
                                        ret = false;
                                        break;
                                    }
                                    if (cnt < 0)
                                    {
                                        Console.WriteLine("超时退");
                                        ret = false;
                                        break;
                                    }

                                    // A stop leaves ret false, so the failure handling below runs
                                    // once before the outer loop sees upg_ing and ends.
                                    if (upg_ing == 2)
                                    {

                                        upg_ing = 2;
                                        up_status = 2;
                                        break;
                                    }

                                    cnt--;
                                    Util.delayMs(1);
                                }

                                // The last page is resent while errorCount is below 3, and the
                                // next failure after that ends the upgrade. Starting from 0, the
                                // page is sent at most four times.
                                if (!ret)
                                {
                                    if (errorCount >= 3)
                                    {
                                        step = STEP_CFG_A_UPDATE;
                                        UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                cb_isATCodeUse.IsEnabled = true;
                                                cb_default_set.IsEnabled = true;
                                                btn_upg.IsEnabled = true;
                                                btn_stop_upg.IsEnabled = false;
                                                BtnBrowerUpgFileUrl.IsEnabled = true;
                                                UpgFileUrlEackPagSize.IsEnabled = true;
                                                lb_status.Content = "升级失败,请重试.";
                                                lb_status.Foreground = Brushes.Red;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }), null);
                                        upg_ing = 2;
                                        up_status = 2;
                                        return;
                                    }
                                    else
                                    {
                                        errorCount++;
                                        step = STEP_CFG_B_UPDATE;
                                        break;
                                    }
                                }
                            }
                            // Reached after each middle page, and after a last page that got
                            // success; the progress then shows the page as done.
                            errorCount = 0;
                            this.Dispatcher.Invoke(new Action(actionSuccess), null);
                            // After the last page, move to step C; otherwise advance the index so
                            // the next pass sends the following page.
                            if (firm_cur_num == pageCount - 1)
                            {
                                step = STEP_CFG_C_UPDATE;
                            }
                            else
                            {
                                firm_cur_num++;
                            }
                            break;
                            }
                        // Step C: back at ConBaud, wait for the device to report success after it
                        // restarts. Until that text arrives, the step stays at C and the wait
                        // repeats on the next pass.
                        case STEP_CFG_C_UPDATE:
                            {
                            //检测升级是否成功(成功则自动重启设备)
                            Action actionUpgLoad = () =>
                            {
                                try
                                {
                                    lb_status.Content = "设备重启中，请等待...";
                                    lb_status.Foreground = Brushes.Blue;
                                }
                                catch (Exception ex)
                                {
                                }
                            };
                            UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                            this.Dispatcher.Invoke(new Action(actionUpgLoad), null);
                            // A short pause of 15 polls, which returns at once on a stop.
                            for (int j = 0; j < 15; j++)
                            {
                                if (upg_ing == 2)
                                {

                                    upg_ing = 2;
                                    up_status = 2;
                                    return;
                                }
                                Util.delayMs(1);
                            }

                            string st = "";
                            int len = 0;
                            // Text read in a pass that times out is dropped, so the success text
                            // must arrive within a single wait.
                            int cnt = UtilParam.revTimeOut;
                            bool ret = false;
                            string str_expection = "success";
                            while (true)
                            {
                                len = UtilParam.ringBufferRev.Count;
                                if (len > 0)
                                {
                                    for (int i = 0; i < len; i++)
                                    {
                                        st += "" + (char)UtilParam.ringBufferRev.Dequeue();
                                    }
                                }

                                if (st.IndexOf(str_expection) != -1)
                                {
                                    ret = true;
                                    break;
                                }

                                if (cnt < 0)
                                {
                                    Console.WriteLine("超时退");
                                    ret = false;
                                    break;
                                }

                                if (upg_ing == 2)
                                {

                                    upg_ing = 2;
                                    up_status = 2;
                                    break;
                                }

                                cnt--;
                                Util.delayMs(1);
                            }

                            if (ret)
                            {

                                step = STEP_CFG_D_UPDATE;
                                // Pauses for UtilParam.packageIntervalPeriod before step D tries
                                // to enter AT mode.
                                Util.delayMs(UtilParam.packageIntervalPeriod);
                            }
                            break;
                            }
                        // Step D: after a one-second sleep, try to enter AT mode. The step stays
                        // at D, repeating the sleep and the try, until InAtMode returns true or a
                        // stop ends the loop.
                        case STEP_CFG_D_UPDATE:
                            //进入AT模式
                            this.Dispatcher.Invoke(new Action(() =>
                            {

                                try
                                {
                                    lb_status.Content = "设备进入AT模式中，请等待...";
                                    lb_status.Foreground = Brushes.Blue;
                                }
                                catch (Exception ex)
                                {
                                }
                            }), null);
                            Thread.Sleep(1000);
                            if (MainService.InAtMode())
                            {
                                step = STEP_CFG_E_UPDATE;
                            }
                            break;
                        // Step E: optionally clear settings, then re-enable the controls, report
                        // completion and end the worker.
                        case STEP_CFG_E_UPDATE:
                            //升级成功处理
                            //恢复出厂
                            if (UtilParam.isUpgDefaultSet)
                            {
                                string retString = "";
                                // Runs only when cb_default_set was ticked as the upgrade started,
                                // since the box is disabled meanwhile. The empty expected text and
                                // zero wait go to MainService.writeAT as given.
                                MainService.writeAT("AT+CLEAR\r\n", ref retString,"", 0);

                                //恢复出厂即不再退出AT模式，默认是模式下的
                            }

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    cb_isATCodeUse.IsEnabled =true;
                                    cb_default_set.IsEnabled = true;
                                    btn_upg.IsEnabled = true;
                                    btn_stop_upg.IsEnabled = false;
                                    BtnBrowerUpgFileUrl.IsEnabled = true;
                                    UpgFileUrlEackPagSize.IsEnabled = true;
                                    lb_status.Content = "升级完成.";
                                    lb_status.Foreground = Brushes.Blue;
                                }
                                catch (Exception)
                                {
                                }
                            }), null);
                            upg_ing = 2;
                            up_status = 2;
                            return;
                    }
                }
                //线程已经结束了 
                // A stop can end the loop while the port is at the upgrade rate.
                UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                // Marks the worker finished after a stop ended the loop; the stop handler waits
                // for the thread to end, not for these values.
                upg_ing = 2;
                up_status = 2;
            }
            catch (Exception)
            {
                // Any exception, including one from a missing image or a serial error, ends the
                // upgrade as failed, with the controls re-enabled and the port back at ConBaud.
                step = STEP_CFG_A_UPDATE;
                UtilParam.serialOperateService.Serial.BaudRate = ConBaud;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        cb_isATCodeUse.IsEnabled = true;
                        cb_default_set.IsEnabled = true;
                        btn_upg.IsEnabled = true;
                        btn_stop_upg.IsEnabled = false;
                        BtnBrowerUpgFileUrl.IsEnabled = true;
                        UpgFileUrlEackPagSize.IsEnabled = true;
                        lb_status.Content = "升级失败,请重试.";
                        lb_status.Foreground = Brushes.Red;
                    }
                    catch (Exception)
                    {
                    }
                }), null);

                up_status = 2;
                upg_ing = 2;
            }
        }

        //升级
        private void Btn_upg_Click(object sender, RoutedEventArgs e)
        {
            // An empty or unloaded image is refused before anything is locked.
            if (binchar==null || binchar.Length ==0)
            {
                lb_status.Content = "升级文件无数据，请检查.";
                lb_status.Foreground = Brushes.Red;
                return;
            }
            // The option is taken from the box now; the box is disabled below, so it cannot change
            // during the run.
            UtilParam.isUpgDefaultSet = false;
            if (cb_default_set.IsChecked == true)
            {
                UtilParam.isUpgDefaultSet = true;
            }


            // The AT path is forced on; upgBoot reads this box to choose it.
            UtilParam.isUseATCode = true;
            cb_isATCodeUse.IsChecked = true;
            cb_default_set.IsEnabled = true;

            lb_status.Content = "";
            lb_status.Foreground = Brushes.Blue;


            // Everything that could change the file, page size or options is disabled until an end
            // path re-enables it; only stop stays active.
            cb_isATCodeUse.IsEnabled = false;
            cb_default_set.IsEnabled = false;

            btn_upg.IsEnabled = false;
            BtnBrowerUpgFileUrl.IsEnabled = false;
            UpgFileUrlEackPagSize.IsEnabled = false;
            btn_stop_upg.IsEnabled = true;
            // upg_ing 1 keeps upgBoot's loop running. up_status 0 is the not-yet-started state,
            // which upgBoot sets to 1 at once.
            upg_ing = 1;
            up_status = 0;

            // A new thread is created for each run; upgBoot reaches the UI only through the
            // dispatcher.
            thread_upg = new System.Threading.Thread(new System.Threading.ThreadStart(upgBoot));
            UtilParam.is_stop_work = false;
            thread_upg.Start();
        }
       

        /// <summary>
        /// Also called with null arguments from the close handler.
        /// </summary>
        private void Btn_stop_upg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
               
                // Signals the worker, then waits until its thread has ended; the worker's Dispatcher
                // calls are let through meanwhile, so a write or delay already begun still finishes.
                upg_ing = 2;
                while (thread_upg != null && thread_upg.IsAlive)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                }
            }
            catch (Exception)
            {
            }
            // This status replaces whatever the worker last showed, including a completion or
            // failure message.
            this.Dispatcher.Invoke(new Action(() =>
            {

                try
                {
                    cb_isATCodeUse.IsEnabled = true;
                    cb_default_set.IsEnabled = true;
                    BtnBrowerUpgFileUrl.IsEnabled = true;
                    btn_upg.IsEnabled = true;
                    btn_stop_upg.IsEnabled = false;
                    UpgFileUrlEackPagSize.IsEnabled = true;
                    lb_status.Content = "升级已停止.";
                    lb_status.Foreground = Brushes.Blue;
                }
                catch (Exception)
                {
                }
            }), null);
        }

        /// <summary>
        /// Bound to a button that the constructor hides. An abort raised in upgBoot lands in its
        /// catch, which restores the controls and the baud rate.
        /// </summary>
        private void Btn_test_Click(object sender, RoutedEventArgs e)
        {
            thread_upg.Abort();
        }
    }
}
