/*
 * A WPF window with a settable title text. Its close button hides it instead of closing it, so the
 * same instance can be shown again.
 */
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Enum;
using MiniDtu_Pro.Service;
using System.Windows;
using System.Windows.Controls;
namespace MiniDtu_Pro.Frm
{
    /// <summary>
    /// PollCustomFrm.xaml 的交互逻辑
    /// </summary>
    public partial class PollCustomFrm : Window
    {
        public MainWindow mainWindow=null;
        public PollCustomFrm()
        {
            InitializeComponent();
          
        }
        public void setTitle(string title)
        {
            windowTitle.Text = title;
        }
        /// <summary>
        /// Clears the main window's _isMouseDown flag after hiding, but only when a main window has
        /// been assigned.
        /// </summary>
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
          
            Hide();
            if (mainWindow != null)
            {
                mainWindow._isMouseDown = false;
            }
           
        }
     
    }
}
