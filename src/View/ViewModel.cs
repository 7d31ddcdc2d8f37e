using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity.ConEntity;
using MiniDtu_Pro.Tool;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace MiniDtu_Pro.View
{
    /// <summary>
    /// 属性变更通知(界面绑定，工作线程也会赋值)
    /// </summary>
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// There is no equality check, so every assignment raises PropertyChanged and refreshes
        /// bound controls, even when the value is unchanged.
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            // The event is raised on the assigning thread. WPF bindings accept this for plain
            // properties, but PollChildS items must still be added or removed on the UI thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 主界面数据
    /// </summary>
    public class ViewModel : NotifyBase
    {
        private string statusText = "";
        private Brush statusTextForeground = Brushes.Black;
        private string groupBackground = "white";
        private string model = "", bootVer = "", imei = "", iccid = "", csq = "", sn = "";
        private ObservableCollection<PollChild> pollChildS = new ObservableCollection<PollChild>();

        public string StatusText { get => statusText; set => Set(ref statusText, value); }
        public Brush StatusTextForeground { get => statusTextForeground; set => Set(ref statusTextForeground, value); }
        public string GroupBackground { get => groupBackground; set => Set(ref groupBackground, value); }
        public string Model { get => model; set => Set(ref model, value); }
        public string BootVer { get => bootVer; set => Set(ref bootVer, value); }
        public string IMEI { get => imei; set => Set(ref imei, value); }
        public string ICCID { get => iccid; set => Set(ref iccid, value); }
        public string CSQ { get => csq; set => Set(ref csq, value); }
        public string SN { get => sn; set => Set(ref sn, value); }
        public ObservableCollection<PollChild> PollChildS { get => pollChildS; set => Set(ref pollChildS, value); }

        /// <summary>
        /// 本机串口设置
        /// </summary>
        public ConSerialView ConSerialViewE { get; } = new ConSerialView();
        /// <summary>
        /// 设备串口设置
        /// </summary>
        public ConSerialView DevConSerialView { get; } = new ConSerialView();
        /// <summary>
        /// 自定义发送与收发计数
        /// </summary>
        public SendCustView SendCustViewE { get; } = new SendCustView();

        public ViewModel()
        {
            // The port list is read once here, so a port plugged in later appears only if ComPort
            // is replaced.
            ConSerialViewE.ComPort = new ObservableCollection<string>(Util.getComPort());
            // UtilParam must already be set up, and AutoBaudIndex must be a valid index into
            // baudRates, or the constructor throws.
            ConSerialViewE.SelectedConComBaudRate = UtilParam.comParam.baudRates[UtilParam.AutoBaudIndex].ToString();
            // This is a dropdown index, not a bit count. Both serial views start on the second
            // item; every other selection starts at 0, the first item.
            ConSerialViewE.SelectedConComDataBit = 1;
            DevConSerialView.SelectedConComDataBit = 1;
        }
    }

    /// <summary>
    /// 串口参数(选择项均为下拉框索引，波特率为文本)
    /// </summary>
    public class ConSerialView : NotifyBase
    {
        private ObservableCollection<string> comPort = new ObservableCollection<string>();
        /// <summary>
        /// All of these start at 0, meaning the first dropdown item, or no pack length or time.
        /// </summary>
        private int selectedComPort, selectedConComDataBit, selectedConComPrity, selectedConStopBit, comPackLen, comPackTime;
        private string selectedConComBaudRate = "";

        public ObservableCollection<string> ComPort { get => comPort; set => Set(ref comPort, value); }
        public int SelectedComPort { get => selectedComPort; set => Set(ref selectedComPort, value); }
        public string SelectedConComBaudRate { get => selectedConComBaudRate; set => Set(ref selectedConComBaudRate, value); }
        public int SelectedConComDataBit { get => selectedConComDataBit; set => Set(ref selectedConComDataBit, value); }
        public int SelectedConComPrity { get => selectedConComPrity; set => Set(ref selectedConComPrity, value); }
        public int SelectedConStopBit { get => selectedConStopBit; set => Set(ref selectedConStopBit, value); }
        public int ComPackLen { get => comPackLen; set => Set(ref comPackLen, value); }
        public int ComPackTime { get => comPackTime; set => Set(ref comPackTime, value); }
    }

    /// <summary>
    /// 自定义发送
    /// </summary>
    public class SendCustView : NotifyBase
    {
        private string sendText = "";
        /// <summary>
        /// Long counters, so running totals do not overflow in a long session.
        /// </summary>
        private long showRevCnt, showSendCnt;
        private bool showRevHex, showRevTimestamp, showSendHex;

        public string SendText { get => sendText; set => Set(ref sendText, value); }
        public long ShowRevCnt { get => showRevCnt; set => Set(ref showRevCnt, value); }
        public long ShowSendCnt { get => showSendCnt; set => Set(ref showSendCnt, value); }
        public bool ShowRevHex { get => showRevHex; set => Set(ref showRevHex, value); }
        public bool ShowRevTimestamp { get => showRevTimestamp; set => Set(ref showRevTimestamp, value); }
        public bool ShowSendHex { get => showSendHex; set => Set(ref showSendHex, value); }
    }
}
