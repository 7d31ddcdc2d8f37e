using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Entity.ConEntity;
using MiniDtu_Pro.Entity.Queue;
using MiniDtu_Pro.Service;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MiniDtu_Pro.Common
{
    /// <summary>
    /// Global mutable state shared by the whole application. Some fields are volatile and most are
    /// not; nothing here serializes access to the others.
    /// </summary>
    class UtilParam
    {
        /// <summary>
        /// 串口参数
        /// </summary>
        public static ComParam comParam = new ComParam();

        /// <summary>
        /// 设备串口参数
        /// </summary>
        public static ComParamDev comParamDev = new ComParamDev();

        /// <summary>
        /// 串口操作服务
        /// </summary>
        public static SerialOperateService serialOperateService;

        /// <summary>
        /// 设备实体类
        /// </summary>
        public static DevEntity devEntity;

        /// <summary>
        /// 配置文件记录实体类
        /// </summary>
        public static DevEntity devEntitRecordConfig;

        /// <summary>
        /// 记录页面读取的AT命令
        /// </summary>
        public static List<ATOrder> ReadATOrderList = new List<ATOrder>();

        /// <summary>
        /// 记录页面配置的AT命令
        /// </summary>
        public static List<ATOrder> WriteATOrderList = new List<ATOrder>();

        /// <summary>
        /// 串口等待响应超时时间
        /// </summary>
        public static volatile int revTimeOut = 4000;

        /// <summary>
        /// 接收一个数据的超时退出时间
        /// </summary>
        public static volatile int revTimeOutT = 20;

        /// <summary>
        /// 串口输入buffer
        /// </summary>
        public static RingBufferRev ringBufferRev = new RingBufferRev(5120);

        /// <summary>
        /// 调试日志buffer
        /// </summary>
        public static RingBufferDebugRecord ringBufferDebugRecord = new RingBufferDebugRecord(5120);

        /// <summary>
        /// 是否暂停滚动
        /// </summary>
        public static bool isScrollPaused = false;
        /// <summary>
        /// 控制滚屏
        /// </summary>
        public static bool isScroll = true;

        /// <summary>
        /// 设备连接状态(当设备软重启时，会断开串口连接，此时0:没有连接设备，1：进入AT模式，-1：进入工作模式)
        /// </summary>
        public static volatile int conStatus = 0;

        /// <summary>
        /// 设备模式(0-进入AT模式，1-进入工作模式)
        /// </summary>
        public static volatile int workStatus = -1;
        /// <summary>
        /// 当前软件版本号
        /// </summary>
        public static string ver = "V1.0.1";

        /// <summary>
        /// 配置项文件夹位置
        /// </summary>
        public static string Local_Connection_Information_Folder = "C:\\dalvavik";

        /// <summary>
        /// 配置项文件URL
        /// </summary>
        public static string Local_Connection_Information_Folder_URL = "mini_dtu.ini";

        /// <summary>
        /// A second file name kept next to the .ini path in the same folder.
        /// </summary>
        public static string Local_Connection_Information_OB_Folder_URL = "mini_dtu.ob";

        /// <summary>
        /// 配置文件对象
        /// </summary>
        public static SaveSet saveSet = new SaveSet();

        /// <summary>
        /// 记录升级文件的URL
        /// </summary>
        public static string UpgFileUrl = "";

        /// <summary>
        /// 升级文件一包的大小
        /// </summary>
        public static int UpgFileUrlEackPagSize = 8192;

        /// <summary>
        /// 使用AT而非AT+规范命令(操作高速升级使用此模式)
        /// </summary>
        public static bool isUseATCode = false;

        /// <summary>
        /// 升级时是否恢复出厂
        /// </summary>
        public static bool isUpgDefaultSet = false;

        /// <summary>
        /// 是否在开发模式下运行
        /// </summary>
        public static bool isDebug = true;
        /// <summary>
        /// 衡量串口发送时间
        /// </summary>
        public static double packageIntervalPeriod = 5;

        /// <summary>
        /// 保存的文件夹的目录
        /// </summary>
        public static string save_debug_rec_folder = "";
        /// <summary>
        /// 保存的文件夹的目录
        /// </summary>
        public static string save_debug_rec_folder_url = "";

        /// <summary>
        /// 是否使能debug rec保存
        /// </summary>
        public static bool isSaveDebugRec = false;

        /// <summary>
        /// 调试日志的条数，用来控制滚屏
        /// </summary>
        public static int cntDebugRec = 0;

        /// <summary>
        /// 记录调试日志的最大行数
        /// </summary>
        public static int DebugMaxLines = 2000;
       /// <summary>
       /// 保存时的最大行数
       /// </summary>
       public static int MaxcntDebugRec = 1000000;

       /// <summary>
       /// 开启生产模式
       /// </summary>
        public static bool IsProductionMode = false;
       /// <summary>
       /// 测试模式使能
       /// </summary>
        public static bool ProductTestEnable = true;
       /// <summary>
       /// 生产模式下，所有按钮使用的KEY
       /// </summary>
        public static string ProductionKey = "asdasdasd";
        /// <summary>
        /// 读配置指令
        /// </summary>
        public static int readATQty = 185;

        /// <summary>
        /// 保存配置指令
        /// </summary>
        public static int setATQty = 83;

        /// <summary>
        /// A UI flag with no description; like the other flags, it is plain static state.
        /// </summary>
        public static bool is_show_progressBar_text = false;

        /// <summary>
        /// 是否显示串口打印数据流
        /// </summary>
        public static volatile bool is_uart_rev_show = true;


        /// <summary>
        /// A size limit with no description, apart from revTimeOutT and the 5120-entry ring buffers
        /// above.
        /// </summary>
        public static int MAX_REV_LEG = 4096;
        /// <summary>
        /// 保存时，是否一起更新串口配置(true表示保存不修改，false：会一起修改串口配置，同步修改，上位机与DTU同步修改。默认为True)
        /// </summary>
        public static bool isFullUpdateOnSave = true;
        /// <summary>
        /// 发包超时后，重新发送次数
        /// </summary>
        public static int send_resend = 2;

        /// <summary>
        /// 通道状态
        /// </summary>
        public static ChannelStatus channelStatus = new ChannelStatus();
        /// <summary>
        /// 自动识别波特率位置
        /// </summary>
        public static int AutoBaudIndex = 10;
       /// <summary>
       /// Dtu是否处于自动识别波特率状态
       /// </summary>
        public static bool IsAutoBaud = false;
        /// <summary>
        /// 自动识别波特率状态
        /// </summary>
        public static bool AutoBaudStatus = false;
        /// <summary>
        /// 升级固件波特率
        /// </summary>
        public static int UpgBaudrate = 256000;
        /// <summary>
        /// dtu是否连接到波特率
        /// </summary>
        public static bool JoinATDefaultBaud = false;
        /// <summary>
        /// 串口数据显示(Box中只显示当前pollChilds所在的数据)
        /// </summary>
        public static ObservableCollection<PollChild> pollChildrenCur;
        /// <summary>
        /// 最大轮询集合
        /// </summary>
        public static int pollChildsQty = 120;

        /// <summary>
        /// 调试日志自动滚屏，只滚动一次
        /// </summary>
        public static bool is_triger_debug_rec_scroll = false;
        /// <summary>
        /// 取消工作
        /// </summary>
        public static bool is_stop_work = false;
        /// <summary>
        /// 最大超时时间设置
        /// </summary>
        public static long max_timeout = 30000;
        /// <summary>
        /// 写入用的文件流
        /// </summary>
        public static System.IO.FileStream fs;
        /// <summary>
        /// 写入用的文件流
        /// </summary>
        public static System.IO.StreamWriter sr;

    }
}
