/*
 * Builds the main window: during construction it creates the view model and makes it the data
 * context, registers itself with the main service, adds the version to the title, creates the
 * child forms, and loads parameters and local device info. Once loaded, it hooks the Win32 message
 * loop so that while the frame is dragged, bitmap scaling drops to low quality and the debug
 * receive text is hidden. A floating sub-panel is sized and centred inside the window border
 * through the dispatcher. Mouse handlers then drag it by adding the pointer offset to its starting
 * position.
 */
using MiniDtu_Pro.Common;
using System.Collections.Generic;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows;
using System.IO.Ports;
using System.Windows.Threading;
using System.Windows.Interop;
using Path = System.IO.Path;
using File = System.IO.File;
using MiniDtu_Pro.View;
using System.Runtime.InteropServices;
using MiniDtu_Pro.Frm;
using MiniDtu_Pro.Service;
using MiniDtu_Pro.Entity;
using System.Dynamic;
using System.Windows.Media.TextFormatting;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Reflection.Emit;
using MiniDtu_Pro.Enum;
using System.Windows.Forms;
using Thread = System.Threading.Thread;
using Button = System.Windows.Controls.Button;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;
using ComboBox = System.Windows.Controls.ComboBox;
using Cursors = System.Windows.Input.Cursors;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Ellipse = System.Windows.Shapes.Ellipse;
using Size = System.Windows.Size;
using Window = System.Windows.Window;

namespace MiniDtu_Pro
{
    /// <summary>
    /// UI界面逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns the HRESULT from DWM as an int; the preference is passed by reference together
        /// with its size in bytes.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref DWM_WINDOW_CORNER_PREFERENCE preference, uint size);

        private const int DWMWA_WINDOW_CORNER_PREFERENCE = 33;
        
        private Dictionary<string, string> map = new Dictionary<string, string>();
        public PollCustomFrm pollCustomFrm;
        public ChildWindowIndex childWindowIndex;

        public MainWindow()
        {
            InitializeComponent();
            AttachLayoutHandlers();
            ApplyNumberInputStyle();
            // The view model must exist before it becomes the DataContext, so that bindings
            // resolve against it.
            viewModel = new View.ViewModel();
            DataContext = viewModel;
            // The static reference lets service code reach this window instance.
            MainService.mainWindow_ = this;
            windowTitle.Text = windowTitle.Text + " " + UtilParam.ver;
            pollCustomFrm = new PollCustomFrm();
            otherSetFrm= new OtherSetFrm();
            initParam();
            readLocalDevInfo();
            Closed += Window_Closed;
            viewModel.GroupBackground = "white";
            // 添加消息钩子
            Loaded += (c,e) =>
            {
                // The window handle is only available once the window has a Win32 source, so the
                // hook is added in Loaded rather than earlier in the constructor.
                HwndSource hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                hwndSource.AddHook(WndProc);
            };
        }

        private bool _isResizing = false;
        /// <summary>
        /// Always returns zero and never sets handled, so both messages still reach default
        /// processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // This message is sent when the user starts dragging the frame or the title bar,
                // so a plain move triggers it as well as a resize.
                case 0x0231: // WM_ENTERSIZEMOVE
                    _isResizing = true;
                    OnResizingStateChanged(_isResizing);
                    debug_rec_txt.Visibility = Visibility.Hidden;
                    break;

                case 0x0232: // WM_EXITSIZEMOVE
                    _isResizing = false;
                    OnResizingStateChanged(_isResizing);
                    debug_rec_txt.Visibility = Visibility.Visible;
                    break;
            }
            return IntPtr.Zero;
        }

        private void OnResizingStateChanged(bool isResizing)
        {
            // 调整UI元素的渲染模式
            RenderOptions.SetBitmapScalingMode(this, 
                isResizing ? BitmapScalingMode.LowQuality : BitmapScalingMode.HighQuality);
        }
        private void ApplyWin11Rounding()
        {
            // Build 22000 is the first Windows 11 build; on earlier systems no attribute is set.
            if (Environment.OSVersion.Version.Build >= 22000)
            {
                DWM_WINDOW_CORNER_PREFERENCE preference = DWM_WINDOW_CORNER_PREFERENCE.DWMWCP_ROUND;
                // The size of 4 matches the int-sized enum that is passed by reference.
                DwmSetWindowAttribute(new WindowInteropHelper(this).Handle,
                DWMWA_WINDOW_CORNER_PREFERENCE,
                ref preference, 4);
            }
        }

        public void showSubContent(string title,int width,int height) {
            // Invoke blocks the caller until the UI thread has run the action, so this can be
            // called from worker threads; any exception raised by layout is swallowed.
            Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Centres the panel using the new width and height.
                    Canvas.SetLeft(SubShowContent, (PanelAreaWidth() - width) / 2);
                    // Example: with a border of 800x600 and a panel of 400x300, left becomes 200
                    // and top becomes 150. Before layout, ActualWidth is 0, so the offsets turn
                    // negative.
                    Canvas.SetTop(SubShowContent, (PanelAreaHeight() - height) / 2);
                    SubShowContent.Width = width;
                    SubShowContent.Height = height;
                    // The inner control is kept two pixels narrower than the panel, so a width of
                    // 400 gives 398.
                    SubShowCtr.Width = width - 2;

                    SubShowTitle.Content = title;
                }
                catch (Exception)
                {
                }
            }));
        }

        public bool _isMouseDown;
        private Point _mouseDownPosition;
        private Point _mouseDownControlPosition;

        /// <summary>
        /// Stores the pointer position relative to the window and the panel's current canvas
        /// position, then captures the mouse so that moves outside the panel still arrive.
        /// </summary>
        private void Button_MouseDown(object sender = default(object), MouseButtonEventArgs e = default(MouseButtonEventArgs)) {
            var canvas = SubShowContent;
            _isMouseDown = true;
            _mouseDownPosition = e.GetPosition(this);
            var left = Canvas.GetLeft(canvas);
            var top = Canvas.GetTop(canvas);

            // Canvas.Left and Canvas.Top are NaN when they were never set, so they are treated as
            // 0.
            _mouseDownControlPosition = new Point(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top);
            canvas.CaptureMouse();
        }
        private void Button_MouseMove(object sender = default(object), System.Windows.Input.MouseEventArgs e = default(System.Windows.Input.MouseEventArgs)) {
            if (!_isMouseDown)
                return;
            var canvas = SubShowContent;
            var currentPosition = e.GetPosition(this);
            // Example: pressed at (100,50) with the panel at (200,150); the pointer moves to
            // (130,40), so the offset is (30,-10) and the panel moves to (230,140).
            var offset = currentPosition - _mouseDownPosition;
            Canvas.SetLeft(canvas, _mouseDownControlPosition.X + offset.X);
            Canvas.SetTop(canvas, _mouseDownControlPosition.Y + offset.Y);
        }
        private void Button_MouseUp(object sender = default(object), MouseButtonEventArgs e = default(MouseButtonEventArgs)) {
            var canvas = SubShowContent;
            // Clearing the flag makes later move events return early until the next press.
            _isMouseDown = false;
            canvas.ReleaseMouseCapture();
        }
        private DispatcherTimer _resizeTimer;
        private int countLine = 0;
        
        private Queue<Paragraph> paragraphQueue = new Queue<Paragraph>();
        
        /// <summary>
        /// The value is read from UtilParam once, when the window is constructed.
        /// </summary>
        private int MaxLines = UtilParam.DebugMaxLines;
        private UpgFrm upgFrm;
        private int ShowSet_Ctr_;

        /// <summary>
        /// 浮动面板所在区域的宽度
        /// </summary>
        private double PanelAreaWidth()
        {
            // The border's rendered width is the area used to centre the sub-panel.
            return window_border.ActualWidth;
        }

        /// <summary>
        /// 浮动面板所在区域的高度
        /// </summary>
        private double PanelAreaHeight()
        {
            return window_border.ActualHeight;
        }

        /// <summary>
        /// 主窗体的显示区域，用于居中子窗体
        /// </summary>
        public SystemParm GetSystemParm()
        {
            // Uses the whole window's size rather than the border's, so it can differ from
            // PanelAreaWidth and PanelAreaHeight.
            return new SystemParm { AreaWidth = ActualWidth, AreaHeight = ActualHeight };
        }

        public class SystemParm
        {
            public double AreaWidth;
            public double AreaHeight;
        }
    }
}
