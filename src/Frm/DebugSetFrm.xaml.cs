/*
 * Shows three global settings from Common.UtilParam and lets the user edit them: the package
 * interval and two checkboxes. Each edit is written back straight away rather than on close. The
 * window can also send an AT UART-config command to the device, but only when a connection is open
 * and no operation is busy.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiniDtu_Pro.Frm
{
    /// <summary>
    /// DebugSetFrm.xaml 的交互逻辑
    /// </summary>
    public partial class DebugSetFrm : Window
    {

        public DebugSetFrm()
        {
            InitializeComponent();
            // The text is filled before the TextChanged handler is attached, so loading the
            // current value does not write it back.
            eachIntervalTime.Text = "" + Common.UtilParam.packageIntervalPeriod;
            eachIntervalTime.TextChanged += EachIntervalTime_TextChanged;

            isFullUpdateOnSave.IsChecked = Common.UtilParam.isFullUpdateOnSave;
            isJoinATDefaultBaud.IsChecked = Common.UtilParam.JoinATDefaultBaud;
        }

        private void EachIntervalTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty, non-numeric or out-of-range text throws, and the error is ignored, so the
                // previous interval stays in effect.
                Common.UtilParam.packageIntervalPeriod = Convert.ToInt32(eachIntervalTime.Text);
            }
            catch (Exception er)
            {
                return;
            }
        }

        public void setTitle(string title)
        {
            this.windowTitle.Text = title;
        }

        private void Button_close_Click(object sender, RoutedEventArgs e)
        {  //按下关闭按钮
            try
            {
                this.Close();
            }
            catch (Exception er)
            {
                return;
            }

        }

        private void IsFullUpdateOnSave_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so comparing to true treats an indeterminate (null) state as
            // false.
            if (isFullUpdateOnSave.IsChecked == true)
            {
                Common.UtilParam.isFullUpdateOnSave = true;
            }
            else
            {
                Common.UtilParam.isFullUpdateOnSave = false;

            }
        }

        private void IsJoinATDefaultBaud_Click(object sender, RoutedEventArgs e)
        {
            if (isJoinATDefaultBaud.IsChecked == true)
            {
                Common.UtilParam.JoinATDefaultBaud = true;
            }
            else
            {
                Common.UtilParam.JoinATDefaultBaud = false;

            }
        }

        private void BtnJoinATDefaultBaud_Click(object sender, RoutedEventArgs e)
        {
            // Clicking while an operation is Busy does nothing and shows no message.
            if (Common.UtilParam.workStatus != (int)Models.WorkStatus.Busy)
            {
                if (Common.UtilParam.conStatus != (int)Models.ConnectStatus.Open)
                {
                    MessageBox.Show("设备未打开.");
                    return;
                }
                string result = "";
                // The reply that writeAT places in result is not used here.
                Service.MainService.writeAT("AT+UART_CONFIG\r\n", ref result, "", 50);
            }
        }
    }
}
