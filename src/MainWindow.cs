/*
 * Runs the main window's serial connect button, parameter read button, window buttons and debug
 * log view. The connect and read handlers start new threads (BtnCon_m,
 * MainService.Btn_GetParam_m). Those threads touch controls only through Dispatcher.Invoke and
 * share state through static UtilParam fields such as conStatus, workStatus, AutoBaudStatus and
 * the receive timeouts. Opening needs conStatus 0. It uses either a fixed baud rate or an
 * automatic baud trial that a second click can cancel, and then derives timeouts from the rate.
 * debugRecordShowM is an endless polling loop that moves records from
 * UtilParam.ringBufferDebugRecord into the rich text box, and can also save them, colour errors
 * and trim old paragraphs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MiniDtu_Pro.View;
using MiniDtu_Pro.Common;
using System.Threading;
using System.IO.Ports;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using MiniDtu_Pro.Entity.Debug;
using MiniDtu_Pro.Service;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using MiniDtu_Pro.Tool;
using MiniDtu_Pro.Models;

namespace MiniDtu_Pro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /* *********************************** 方法区 */
        //申请打开串口
        public void BtnCon_m()
        {
            // conStatus 0 means the port is closed, so this branch opens it; any other value takes
            // the close branch at the bottom. This method runs on the thread started by BtnCon, so
            // every control access goes through Dispatcher.Invoke.
            if (UtilParam.conStatus == 0)           //当前串口关闭状态
            {
                String com = "";
                // ComPort is a UI control and cannot be read directly from this worker thread.
                // Invoke is synchronous, so com holds the text before the check below; if reading
                // throws, com stays "" and the empty-name error is reported.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        com = ComPort.Text;
                    }
                    catch (Exception) { }
                }), null);

                // Spaces are stripped first, so a name made only of spaces counts as empty.
                // Setting btn_con.IsEnabled back to true here and on the other early returns
                // undoes the disable done in BtnCon before this thread started.
                if (com.Replace(" ", "").Equals("")) //串口号不能为空
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            viewModel.StatusText = "串口号不能为空,请检查.";
                            viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            btn_con.IsEnabled = true;
                        }
                        catch (Exception) { }
                    }), null);

                    return;
                }

                // With "AUTO" selected, baud stays 0 and is passed on unchanged; after a
                // successful trial the rate is read back from the opened port instead.
                int baud = 0;
                if (!viewModel.ConSerialViewE.SelectedConComBaudRate.Equals("AUTO"))
                {
                    try
                    {
                        // Convert.ToInt32 throws on text that is not a whole number, which lands
                        // in the catch and reports a baud error. A value such as 300 parses but is
                        // then rejected by the 600 floor.
                        baud = Convert.ToInt32(viewModel.ConSerialViewE.SelectedConComBaudRate);
                        if (baud < 600)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "波特率不能低于600,请检查.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                    btn_con.IsEnabled = true;
                                }
                                catch (Exception) { }
                            }), null);
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                viewModel.StatusText = "波特率错误,请检查.";
                                viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                btn_con.IsEnabled = true;
                            }
                            catch (Exception) { }
                        }), null);
                        return;
                    }
                }


                Parity parity;
                // Selection index 0, 1 or 2 maps to None, Odd or Even parity; any other index,
                // including -1 for no selection, falls back to None.
                switch (viewModel.ConSerialViewE.SelectedConComPrity)
                {
                    case 0: parity = Parity.None; break;
                    case 1: parity = Parity.Odd; break;
                    case 2: parity = Parity.Even; break;
                    default: parity = Parity.None; break;
                }

                int dataBits = 0;
                // Index 0, 1 or 2 gives 7, 8 or 9 data bits; any other index gives 8.
                switch (viewModel.ConSerialViewE.SelectedConComDataBit)
                {
                    case 0: dataBits = 7; break;
                    case 1: dataBits = 8; break;
                    case 2: dataBits = 9; break;
                    default: dataBits = 8; break;
                }

                StopBits stopBits;
                // Index 0, 1 or 2 gives One, OnePointFive or Two stop bits; any other index gives
                // One.
                switch (viewModel.ConSerialViewE.SelectedConStopBit)
                {
                    case 0: stopBits = StopBits.One; break;
                    case 1: stopBits = StopBits.OnePointFive; break;
                    case 2: stopBits = StopBits.Two; break;
                    default: stopBits = StopBits.One; break;
                }



                //打开串口
                if (viewModel.ConSerialViewE.SelectedConComBaudRate.Equals("AUTO"))
                {
                    UtilParam.IsAutoBaud = true;
                }
                else
                {
                    UtilParam.IsAutoBaud = false;
                }

                // AutoBaudStatus true means an earlier click's thread is still blocked in
                // testConBaud. Because btn_con stays enabled during a trial, a second click runs
                // on its own thread, arrives here and cancels instead of starting a second trial.
                if (UtilParam.IsAutoBaud)//自动尝试
                {
                    //判断是否已经是打开状态
                    if (UtilParam.AutoBaudStatus)//此时应该关闭尝试
                    {
                        UtilParam.AutoBaudStatus = false;

                        Thread.Sleep(10);//让子线程先关闭串口

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                viewModel.StatusText = "已关闭尝试.";
                                viewModel.StatusTextForeground = new SolidColorBrush(Colors.Blue);

                                btn_con.Background = new SolidColorBrush(Colors.WhiteSmoke);
                                btn_con_text.Text = "打开串口";
                                btn_con.IsEnabled = true;
                                btn_con_img.Source = new BitmapImage(new Uri("Resource/Img/btn/circleRadiusOpen.png", UriKind.Relative));
                                try
                                {
                                    UtilParam.serialOperateService.CloseSerial();
                                }
                                catch (Exception) { }
                            }
                            catch (Exception) { }
                        }), null);

                        return;
                    }
                    else//此时应该打开尝试
                    {

                        //打开串口
                        UtilParam.AutoBaudStatus = true;
                        // The button is relabelled as a cancel button and left enabled, which is
                        // what lets the user stop the trial while this thread blocks in
                        // testConBaud.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                btn_con.Background = new SolidColorBrush(Colors.WhiteSmoke);
                                btn_con_text.Text = "关闭尝试";
                                btn_con.IsEnabled = true;
                                btn_con_img.Source = new BitmapImage(new Uri("Resource/Img/btn/circleRadiusIng.png", UriKind.Relative));
                            }
                            catch (Exception) { }
                        }), null);


                        // Blocks this thread until the trial returns; it receives baud 0 because
                        // AUTO was selected.
                        bool state = testConBaud(com, baud, parity, dataBits, stopBits);

                        if (state)//打开成功
                        {
                            // Cleared on success so that a later AUTO open starts a fresh trial
                            // rather than being taken as a cancel request.
                            UtilParam.AutoBaudStatus = false;

                            setConBtn_Enable(false);

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "串口已打开.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Colors.Blue);

                                    btn_con.Background = new SolidColorBrush(Colors.GreenYellow);
                                    btn_con_text.Text = "关闭串口";
                                    btn_con.IsEnabled = true;
                                    btn_con_img.Source = new BitmapImage(new Uri("Resource/Img/btn/circleRadiusClose2.png", UriKind.Relative));
                                }
                                catch (Exception) { }
                            }), null);


                            UtilParam.conStatus = (int)ConnectStatus.Open;
                            UtilParam.is_uart_rev_show = true;//打开debug信息

                            //打开串口后设置接收超时值
                            if (UtilParam.serialOperateService.Serial.BaudRate < 9600)//9600波特率以上 采用时间低
                            {
                                // The rate comes from the opened port because baud is still 0 on
                                // this path. Below 9600 all three timeouts shrink linearly as the
                                // rate rises, and multiplying before dividing keeps integer
                                // precision. For example, 4800 gives revTimeOut 5000-2500=2500,
                                // packageIntervalPeriod 40-20=20 and revTimeOutT 500-250=250.
                                UtilParam.revTimeOut = 5000 - 5000 * UtilParam.serialOperateService.Serial.BaudRate / 9600;
                                UtilParam.packageIntervalPeriod = 40 - 40 * UtilParam.serialOperateService.Serial.BaudRate / 9600;
                                UtilParam.revTimeOutT = 500 - 500 * UtilParam.serialOperateService.Serial.BaudRate / 9600;
                            }
                            else
                            {
                                // At 9600 and above, fixed values replace the linear formula.
                                UtilParam.revTimeOutT = 20;
                                UtilParam.revTimeOut = 1200;
                                UtilParam.packageIntervalPeriod = 5;
                            }
                        }
                        else
                        {
                            // A failed trial resets the button the same way as a user cancel, and
                            // calls CloseSerial on the UI thread.
                            UtilParam.AutoBaudStatus = false;
                            Thread.Sleep(10);//让子线程先关闭串口
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    viewModel.StatusText = "已关闭尝试.";
                                    viewModel.StatusTextForeground = new SolidColorBrush(Colors.Blue);

                                    btn_con.Background = new SolidColorBrush(Colors.WhiteSmoke);
                                    btn_con_text.Text = "打开串口";
                                    btn_con.IsEnabled = true;
                                    btn_con_img.Source = new BitmapImage(new Uri("Resource/Img/btn/circleRadiusOpen.png", UriKind.Relative));
                                    try
                                    {
                                        UtilParam.serialOperateService.CloseSerial();
                                    }
                                    catch (Exception) { }
                                }
                                catch (Exception) { }
                            }), null);
                        }
                    }
                }
                else
                {
                    //打开串口
                    if (UtilParam.serialOperateService.OpenSerial(
                        com, baud, parity, dataBits, stopBits)) //打开成功
                    {
                        // setConBtn_Enable is called with false while the port is open and with
                        // true again after it closes.
                        setConBtn_Enable(false);

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                viewModel.StatusText = "串口已打开.";
                                viewModel.StatusTextForeground = new SolidColorBrush(Colors.Blue);

                                btn_con.Background = new SolidColorBrush(Colors.GreenYellow);
                                btn_con_text.Text = "关闭串口";
                                btn_con.IsEnabled = true;
                                btn_con_img.Source = new BitmapImage(new Uri("Resource/Img/btn/circleRadiusClose2.png", UriKind.Relative));
                            }
                            catch (Exception) { }
                        }), null);



                        UtilParam.conStatus = (int)ConnectStatus.Open;
                        UtilParam.is_uart_rev_show = true;//打开debug信息



                        //打开串口后设置接收超时值
                        if (baud < 9600)//9600波特率以上 采用时间低
                        {
                            // Same formula as the AUTO path, but using the selected rate. For
                            // example, 2400 gives revTimeOut 5000-1250=3750, packageIntervalPeriod
                            // 40-10=30 and revTimeOutT 500-125=375. At the 600 floor, revTimeOut
                            // is 5000-312=4688, because 3000000/9600 truncates 312.5.
                            UtilParam.revTimeOut = 5000 - 5000 * baud / 9600;
                            UtilParam.packageIntervalPeriod = 40 - 40 * baud / 9600;
                            UtilParam.revTimeOutT = 500 - 500 * baud / 9600;
                        }
                        else
                        {
                            UtilParam.revTimeOutT = 20;
                            UtilParam.revTimeOut = 1200;
                            UtilParam.packageIntervalPeriod = 5;
                        }

                        System.Console.WriteLine(UtilParam.revTimeOut);
                    }
                    else//打开失败
                    {
                        // On failure conStatus stays 0, so the next click tries to open again with
                        // whatever settings are then selected.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                viewModel.StatusText = "串口打开失败，请检查.";
                                viewModel.StatusTextForeground = new SolidColorBrush(Colors.Red);

                                btn_con.Background = new SolidColorBrush(Colors.WhiteSmoke);
                                btn_con_text.Text = "打开串口";
                                btn_con.IsEnabled = true;
                                btn_con_img.Source = new BitmapImage(new Uri("Resource/Img/btn/circleRadiusOpen.png", UriKind.Relative));
                            }
                            catch (Exception) { }
                        }), null);
                    }
                }

            }
            else//关闭串口
            {
                // A failed close returns before any flag changes, so the port is still treated as
                // open and the next click retries the close.
                bool isCloseSucess = UtilParam.serialOperateService.CloseSerial();
                if (!isCloseSucess)//关闭失败
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            viewModel.StatusText = "串口关闭失败，请检查.";
                            viewModel.StatusTextForeground = new SolidColorBrush(Colors.Red);
                            btn_con.IsEnabled = true;
                        }
                        catch (Exception) { }
                    }), null);
                    return;
                }

                this.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            btn_con.Background = new SolidColorBrush(Colors.WhiteSmoke);
                            viewModel.StatusText = "串口已关闭.";
                            viewModel.StatusTextForeground = new SolidColorBrush(Colors.Blue);
                            btn_con_text.Text = "打开串口";
                            btn_con.IsEnabled = true;
                            btn_con_img.Source = new BitmapImage(new Uri("Resource/Img/btn/circleRadiusOpen.png", UriKind.Relative));
                        }
                        catch (Exception) { }
                    }), null);

                //恢复串口按钮可操作
                setConBtn_Enable(true);

                //恢复一些全局变量
                UtilParam.is_uart_rev_show = true;
                // Resetting conStatus lets the next click open again. Resetting workStatus
                // releases any Busy state, since Btn_GetParam refuses to start while Busy.
                UtilParam.conStatus = 0;
                UtilParam.workStatus = 0;
                

                //恢复控制台按钮可操作
                MainService.setBtnEnable(this, true);
            }
        }

        //页面事件区        

        private void BtnCon(object sender, RoutedEventArgs e)
        {
            // Disabling first stops a double click from starting two BtnCon_m threads at once; the
            // worker re-enables the button on the path it takes. Each click gets its own thread,
            // which is how a click during an auto trial reaches the cancel branch.
            btn_con.IsEnabled = false;
            Thread t = new Thread(BtnCon_m);
            t.Start();
        }

        private void BtnMin(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 最大化还原按钮
        /// </summary>
        private void BtnMax(object sender, RoutedEventArgs e)
        {
            // Toggles between Maximized and Normal, then picks one of two glyphs for the button
            // from the resulting state.
            this.WindowState = (WindowState == System.Windows.WindowState.Maximized) ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
            if (this.WindowState == System.Windows.WindowState.Maximized)
                btnMax.Content = "\uE60F";
            else
                btnMax.Content = "\uE600";
        }

        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process even while threads created with new Thread, which
            // are foreground by default, are still running endless loops.
            Close();
            Environment.Exit(0);
        }

        /// <summary>
        /// Callable from any thread. The synchronous Invoke means the status is set by the time the
        /// method returns, and errors while setting it are swallowed.
        /// </summary>
        public void write_lb_status(string value, Color color)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    viewModel.StatusText = value;
                    viewModel.StatusTextForeground = new SolidColorBrush(color);
                }
                catch (Exception) { }
            }), null);
        }


        private void Btn_GetParam(object sender, RoutedEventArgs e)//读取参数
        {
            // A click while a read is running is ignored silently, with no status message.
            if (UtilParam.workStatus == (int)WorkStatus.Busy)//当前工作状态为 正在工作
            {
                return;
            }

            if (UtilParam.conStatus != (int)ConnectStatus.Open)//当前无串口
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        viewModel.StatusText = "设备未打开.";
                        viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                    catch (Exception) { }
                }), null);
                return;
            }

            // A row height of 15 makes the progress bar visible. DevCodeSet_SizeChanged is then
            // called directly with null arguments to rerun its sizing code for the new layout.
            ProgressBar_set.Height = new GridLength(15);
            DevCodeSet_SizeChanged(null, null);



            // The read counter and progress value are reset before the worker starts, so progress
            // from an earlier read does not carry over.
            DebugParam.readCount = 0;
            progressBarSetShow.Value = 0;


            //禁止参数设置页的按钮共功能
            MainService.setBtnEnable(this, false);
            // Busy is set on the UI thread before the worker starts, so a second click that
            // arrives before the worker runs is already rejected by the check above.
            UtilParam.workStatus = (int)WorkStatus.Busy;

            UtilParam.is_uart_rev_show = true;//打开debug信息



            Thread t = new Thread(MainService.Btn_GetParam_m);
            t.Start();
        }

        //调试页面事件区
        public void debugRecordShowM()
        {
            // The try wraps the whole loop, so any exception not caught inside ends the loop
            // silently and no further records are shown.
            try
            {
                int count = 0;
                while (true)
                {
                    // Count is read once per pass, so records queued during a pass wait for the
                    // next pass.
                    count = UtilParam.ringBufferDebugRecord.Count;

                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            DebugRecord record = UtilParam.ringBufferDebugRecord.Dequeue();
                            // When saving is on, a true return from WriteDebugRecToFile is handled
                            // as a failed save. The save checkbox is unchecked, its click handler
                            // is run to apply that, and a red message is appended.
                            if (UtilParam.isSaveDebugRec && UIUtil.WriteDebugRecToFile(record.str))//保存日志
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        debug_rec_save.IsChecked = false;
                                        Debug_rec_save_Click(null, null);
                                        UIUtil.AppendColoredText(debug_rec_txt, "保存文件失败.", Brushes.Red);
                                    }
                                    catch (Exception) { }
                                }), null);

                            }

                            // While paused, records are still dequeued and saved but are neither
                            // displayed nor counted in countLine, so they never appear in the box.
                            if (!UtilParam.isScrollPaused)
                            {
                                // A record is shown in red only if it contains "CMD ERROR" and
                                // does not contain "OK"; a text holding both keeps the record's
                                // own brush.
                                if (record.str.IndexOf("CMD ERROR") != -1 && record.str.IndexOf("OK") == -1)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            UIUtil.AppendColoredText(debug_rec_txt, record.str, Brushes.Red);
                                        }
                                        catch (Exception) { }
                                    }), null);
                                }
                                else
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            UIUtil.AppendColoredText(debug_rec_txt, record.str, record.solidColorBrush);
                                        }
                                        catch (Exception) { }
                                    }), null);
                                }



                                //生产模式下串口打开成功时自动触发测试
                                if (UtilParam.IsProductionMode && UtilParam.ProductTestEnable)
                                {
                                    // In production mode with testing enabled, a log line
                                    // containing "open com success" runs ProductTest_Click on the
                                    // UI thread, so the test starts without a click.
                                    if(record.str.IndexOf("open com success") > -1)
                                    {
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {                        
                                                ProductTest_Click(null, null);
                                            }
                                            catch (Exception) { }
                                        }), null);
                                    }                 
                                }

                                //行计数自增
                                countLine++;
                                //清除
                                if (countLine > MaxLines)
                                {
                                    //考虑到频繁清除的问题，因此，超过最大行数时一次清除多行

                                    for (int j = 0; j < countLine / 2; j++)
                                    {
                                        // The bound countLine / 2 is re-evaluated after each
                                        // decrement, so about a third of the lines go: countLine
                                        // 101 removes 34 paragraphs and ends at 67. Each removal
                                        // is a separate Invoke. Only a first block that is a
                                        // Paragraph is removed, but countLine is decremented
                                        // either way.
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            try
                                            {
                                                if (debug_rec_txt.Document.Blocks.FirstBlock is Paragraph paragraph)
                                                {
                                                    debug_rec_txt.Document.Blocks.Remove(paragraph);
                                                }
                                            }
                                            catch (Exception) { }
                                        }), null);
                                        countLine--;
                                    }
                                }
                            }


                        }

                        // Scrolls once per batch rather than once per record, and only when not
                        // paused and auto-scroll is on.
                        if (!UtilParam.isScrollPaused && UtilParam.isScroll)
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    debug_rec_txt.ScrollToEnd();
                                }
                                catch (Exception) { }
                            }), null);
                    }
                    else if (UtilParam.is_triger_debug_rec_scroll == true)
                    {
                        // With nothing queued, a pending scroll request is served here. The flag
                        // is cleared even when scrolling is paused or off, so such a request is
                        // dropped rather than kept.
                        if (!UtilParam.isScrollPaused && UtilParam.isScroll)
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    debug_rec_txt.ScrollToEnd();
                                }
                                catch (Exception) { }
                            }), null);

                        UtilParam.is_triger_debug_rec_scroll = false;
                    }


                    // Sets the polling interval: a queued record appears about 400 ms after
                    // queuing at most, plus the time to process the batch ahead of it.
                    System.Threading.Thread.Sleep(400);
                }
            }
            catch (Exception) { }
        }

        private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private int GetLineCount(RichTextBox richTextBox)
        {
            // 获取 RichTextBox 的文本范围
            TextRange textRange = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
            // TextRange.Text returns the document's plain text, with paragraph breaks written as
            // line breaks.
            string text = textRange.Text;

            // 计算行数
            string[] lines = text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
            // Every break style is normalised to "\n" before splitting, so each break adds one
            // element. An empty document yields 1, and a trailing break yields an extra empty
            // element.
            return lines.Length;
        }
    }
}
