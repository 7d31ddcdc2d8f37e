using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace MiniDtu_Pro
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These fields are internal, so other classes in the same assembly can read and change the
        /// controls directly.
        /// </summary>
        internal Border window_border;
        internal Canvas SubShow;
        internal Canvas SubShowContent;
        internal Grid SubShow_parent;
        internal Canvas SubShowCtr;
        internal Label SubShowTitle;
        internal StackPanel APN_CTR;
        internal TextBox ApnAccessPoint;
        internal TextBox ApnUserName;
        internal TextBox ApnPwd;
        internal ComboBox ApnType;
        internal ComboBox ApnIsPrivateNetwork;
        internal StackPanel MQTT_PUB_CTR;
        internal StackPanel MQTT_SUB_CTR;
        internal StackPanel MQTT_WILL_CTR;
        internal Grid POLL_CTR;
        internal Button AddPollChild;
        internal Button DelPollChild;
        internal Button ClearPollChild;
        internal ComboBox Poll_AutoOptPollingEnabled;
        internal TextBox Poll_MinInterval;
        internal TextBox Poll_MaxInterval;
        internal ComboBox Poll_PRECISE_NUM;
        internal ComboBox Poll_JsonFormat;
        internal TextBox Poll_FullPollingInterval;
        internal TextBox Poll_EachMessageInterval;
        internal TextBox Poll_UploadInterval;
        internal ComboBox Poll_POLLWARN;
        internal TextBox Poll_Timeout;
        internal ComboBox Poll_POLLERRVALUE;
        internal Label PollCustomJsonSet;
        internal DataGrid pollChilds;
        internal Button btn_min;
        internal Button btnMax;
        internal Run windowTitle;
        internal MenuItem menu_debug;
        internal MenuItem menu_debug_set;
        internal ComboBox ComPort;
        internal Image btn_reflash_com;
        internal ComboBox ComBaudRate;
        internal ComboBox ComDatabit;
        internal ComboBox ComPriay;
        internal ComboBox ComStopBit;
        internal Button btn_con;
        internal Image btn_con_img;
        internal TextBlock btn_con_text;
        internal GroupBox devManage;
        internal ScrollViewer devManageScroll;
        internal Label gpsTitle;
        internal TextBox gps;
        internal TextBox dev_iccid;
        internal TextBox dev_imei;
        internal TextBox dev_sn;
        internal RadioButton rb_channel_a;
        internal RadioButton rb_channel_b;
        internal RadioButton rb_channel_c;
        internal RadioButton rb_channel_d;
        internal RadioButton rb_channel_e;
        internal ComboBox ChannelSelection;
        internal ComboBox channel_mode_sel;
        internal Grid channel_param_set;
        internal GroupBox channel_param_set_scorll_title;
        internal ScrollViewer channel_param_set_scorll;
        internal Border comm_mode_disenable;
        internal StackPanel zaldetecCloudUseCtr;
        internal CheckBox zaldetecCloudUseCtrEnable;
        internal Border comm_mode_websocket;
        internal ComboBox WebsocketPackType;
        internal TextBox WebsocketMainUrl;
        internal Label WebsocketStatus;
        internal CheckBox WebsocketMainUrlEnable;
        internal TextBox WebsocketBakupUrl;
        internal Border comm_mode_http;
        internal TextBox HttpServerIp;
        internal TextBox HttpServerPort;
        internal TextBox HttpUrlContent;
        internal ComboBox HttpMethod;
        internal ComboBox HttpHeadMode;
        internal TextBox HttpTimeOut;
        internal TextBox HttpHeader;
        internal Label HttpHStatus;
        internal CheckBox HttpHBackupEnable;
        internal TextBox HttpHBackUpServerIp;
        internal TextBox HttpHBackUpServerPort;
        internal Border comm_mode_mqtt;
        internal TextBox MqttServerIp;
        internal TextBox MqttServerPort;
        internal TextBox MqttUsername;
        internal TextBox MqttPwd;
        internal TextBox MqttClientId;
        internal TextBox MqttKeepLive;
        internal CheckBox MqttClearSession;
        internal Label MqttStatus;
        internal CheckBox MQTTSUB1Switch;
        internal TextBox MQTTSUB1Theme;
        internal ComboBox MQTTSUB1Qos;
        internal Label MQTTSUB1Status;
        internal CheckBox MQTTSUB2Switch;
        internal TextBox MQTTSUB2Theme;
        internal ComboBox MQTTSUB2Qos;
        internal Label MQTTSUB2Status;
        internal CheckBox MQTTSUB3Switch;
        internal TextBox MQTTSUB3Theme;
        internal ComboBox MQTTSUB3Qos;
        internal Label MQTTSUB3Status;
        internal CheckBox MQTTSUB4Switch;
        internal TextBox MQTTSUB4Theme;
        internal ComboBox MQTTSUB4Qos;
        internal Label MQTTSUB4Status;
        internal CheckBox MQTTPUB1Switch;
        internal TextBox MQTTPUB1Theme;
        internal ComboBox MQTTPUB1Qos;
        internal ComboBox MQTTPUB1Reserve;
        internal CheckBox MQTTPUB2Switch;
        internal TextBox MQTTPUB2Theme;
        internal ComboBox MQTTPUB2Qos;
        internal ComboBox MQTTPUB2Reserve;
        internal CheckBox MQTTPUB3Switch;
        internal TextBox MQTTPUB3Theme;
        internal ComboBox MQTTPUB3Qos;
        internal ComboBox MQTTPUB3Reserve;
        internal CheckBox MQTTPUB4Switch;
        internal TextBox MQTTPUB4Theme;
        internal ComboBox MQTTPUB4Qos;
        internal ComboBox MQTTPUB4Reserve;
        internal CheckBox MQTTWILLSwitch;
        internal TextBox MQTTWILLTheme;
        internal TextBox MQTTWILLContent;
        internal ComboBox MQTTWILLQos;
        internal ComboBox MQTTWILLReserve;
        internal CheckBox MqttBackupEnable;
        internal TextBox MqttBackUpServerIp;
        internal TextBox MqttBackUpServerPort;
        internal Border comm_mode_tcpUdp;
        internal ComboBox HttpConType;
        internal TextBox HttpTargetAddr;
        internal TextBox HttpTargetPort;
        internal Label HttpStatus;
        internal CheckBox HttpKLEnable;
        internal TextBox HttpKLIdleTimeInSeconds;
        internal TextBox HttpKLSendInterval;
        internal TextBox HttpKLSendCount;
        internal CheckBox HttpBackupEnable;
        internal TextBox HttpBackUpTargetAddr;
        internal TextBox HttpBackUpTargetPort;
        internal ComboBox HttpBackUpConType;
        internal GroupBox regPackAndJumpSet;
        internal CheckBox RegisterPackEnable;
        internal ComboBox RegisterSendType;
        internal ComboBox RegisterDataType;
        internal TextBox RegisterData;
        internal CheckBox RegisterDataHEX;
        internal CheckBox JumpPackEnable;
        internal ComboBox JumpSendType;
        internal TextBox JumpSendInterval;
        internal ComboBox JumpDataType;
        internal TextBox JumpData;
        internal CheckBox JumpDataHEX;
        internal GroupBox OtherSet;
        internal ComboBox channel_send_info_enable;
        internal StackPanel MQTTSSLEnableCtr;
        internal CheckBox MQTTSSLEN;
        internal Label MQTTSSLENSet;
        internal ComboBox uart_setBaudRate;
        internal ComboBox uart_setDataBit;
        internal ComboBox uart_setPrity;
        internal ComboBox uart_setStopBit;
        internal TextBox uart_ComPackLen;
        internal TextBox uart_ComPackTime;
        internal CheckBox ApnEnable;
        internal CheckBox locate_Enable;
        internal Label LocationSet;
        internal CheckBox serialPortDataBufferEnable;
        internal Label serialPortDataBufferSet;
        internal TextBox rstim;
        internal ComboBox sim_use_mode;
        internal ComboBox WorkMode;
        internal Label PollEnableSet;
        internal CheckBox SdpEnable;
        internal CheckBox NetATEnable;
        internal CheckBox UartATEnable;
        internal Border DevCodeSet;
        internal Grid DevCodeSet_menu;
        internal RowDefinition ProgressBar_set;
        internal Button btn_getParam;
        internal Button btn_setParam;
        internal Button btn_begin_set;
        internal Button btn_end_set;
        internal Button pmconf;
        internal Button importSet;
        internal Button exportSet;
        internal Border progressBarSet;
        internal ProgressBar progressBarSetShow;
        internal Button stopOpera;
        internal Border debugInfoShow;
        internal Canvas menu_fun;
        internal CheckBox debug_rec_save;
        internal CheckBox debug_rec_scroll;
        internal CheckBox debug_rec_scroll_pause;
        internal Canvas parentGrid;
        internal RichTextBox debug_rec_txt;
        internal Border sendTxCode;
        internal RowDefinition ProductMode;
        internal TextBox send_text;
        internal CheckBox IsSendNewLine;
        internal Button btn_cust_send;
        internal Canvas ProductModeContent;
        internal StackPanel ProductModeContentM;
        internal Label showSet;
        internal CheckBox ProductTestEnable;
        internal Button showProCode;
        internal Button ProductTest;
        internal Button printProCode;
        internal Button printProCodeUnify;
        internal Button addCloud;
        internal Button setProKey;

        /// <summary>
        /// Subscribes each handler exactly once. A second call would add every handler again, and
        /// each click would then run it twice. Every field used here must already be assigned, or
        /// the first null one throws NullReferenceException.
        /// </summary>
        private void AttachLayoutHandlers()
        {
            AddPollChild.Click += AddPollChild_Click;
            DelPollChild.Click += DelPollChild_Click;
            ClearPollChild.Click += ClearPollChild_Click;
            PollCustomJsonSet.MouseLeftButtonDown += PollCustomJson_MouseLeftButtonDown;
            btn_min.Click += BtnMin;
            btnMax.Click += BtnMax;
            menu_debug_set.Click += Menu_debug_set_Click;
            // btn_reflash_com is an Image, and an Image has no Click event, so a mouse press
            // stands in for it. The Label fields below are wired the same way.
            btn_reflash_com.MouseLeftButtonDown += btn_reflash;
            btn_con.Click += BtnCon;
            // The text boxes use the tunnelling Preview event. A TextBox handles
            // MouseLeftButtonDown itself for the caret and selection, so a plain bubbling handler
            // would not be reached.
            gps.PreviewMouseLeftButtonDown += Gps_PreviewMouseLeftButtonDown;
            dev_iccid.PreviewMouseLeftButtonDown += Dev_iccid_PreviewMouseLeftButtonDown;
            dev_imei.PreviewMouseLeftButtonDown += Dev_imei_MouseLeftButtonDown;
            dev_sn.PreviewMouseLeftButtonDown += Dev_sn_PreviewMouseLeftButtonDown;
            // Click is raised only by user action, and also when the button is already checked.
            // Setting IsChecked from code does not raise it, so changing the selected channel
            // programmatically does not run these handlers.
            rb_channel_a.Click += Rb_channel_a_Click;
            rb_channel_b.Click += Rb_channel_b_Click;
            rb_channel_c.Click += Rb_channel_c_Click;
            rb_channel_d.Click += Rb_channel_d_Click;
            rb_channel_e.Click += Rb_channel_e_Click;
            // Checkbox Click handlers run only on user toggles. Setting IsChecked in code bypasses
            // them.
            zaldetecCloudUseCtrEnable.Click += ZaldetecCloudUseCtrEnable_Click;
            RegisterDataHEX.Click += RegisterDataHEX_Click;
            JumpDataHEX.Click += JumpDataHEX_Click;
            MQTTSSLENSet.MouseLeftButtonDown += MQTTSSLENSet_MouseLeftButtonDown;
            LocationSet.MouseLeftButtonDown += LocationSet_MouseLeftButtonDown;
            serialPortDataBufferSet.MouseLeftButtonDown += SerialPortDataBufferSet_MouseLeftButtonDown;
            PollEnableSet.MouseLeftButtonDown += Poll_MouseLeftButtonDown;
            btn_getParam.Click += Btn_GetParam;
            btn_setParam.Click += Btn_Save_Click;
            btn_begin_set.Click += Btn_begin_set_Click;
            btn_end_set.Click += Btn_end_set_Click;
            pmconf.Click += Pmconf_Click;
            importSet.Click += ImportSet_Click;
            exportSet.Click += ExportSet_Click;
            stopOpera.Click += StopOpera_Click;
            debug_rec_save.Click += Debug_rec_save_Click;
            debug_rec_scroll.Click += Debug_rec_scroll_Click;
            debug_rec_scroll_pause.Click += Debug_rec_scroll_pause_Click;
            btn_cust_send.Click += Btn_SendCust;
            showSet.MouseLeftButtonDown += ShowSet_MouseLeftButtonDown;
            ProductTestEnable.Click += ProductTestEnable_Click;
            showProCode.Click += ShowProCode_Click;
            ProductTest.Click += ProductTest_Click;
            printProCode.Click += PrintProCode_Click;
            printProCodeUnify.Click += PrintProCodeUnify_Click;
            addCloud.Click += AddCloud_Click;
            setProKey.Click += SetProKey_Click;
        }

        private Style CreateTextBoxInputStyle()
        {
            // Returns a new Style on every call. A Style is sealed once it is applied, so setters
            // cannot be added to it afterwards.
            Style style = new Style(typeof(TextBox));
            // PreviewTextInput runs before typed text reaches the box, so a handler that marks the
            // event handled can reject input. Pasted text and text set in code do not raise this
            // event.
            style.Setters.Add(new EventSetter(UIElement.PreviewTextInputEvent, new TextCompositionEventHandler(TextBox_PreviewTextInput)));
            // TextChanged runs after every change, including paste, delete and assignments to Text
            // from code. It is the only one of the two events that sees those changes. A handler
            // that writes Text back triggers itself again.
            style.Setters.Add(new EventSetter(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(TextBox_TextChanged)));
            return style;
        }

        /// <summary>
        /// The numbers are read by the Windows desktop window manager as its window corner
        /// preference, so each member must keep its value. Renumbering or reordering them would ask
        /// the system for a different corner style.
        /// </summary>
        private enum DWM_WINDOW_CORNER_PREFERENCE
        {
            DWMWCP_DEFAULT = 0,
            DWMWCP_DONOTROUND = 1,
            DWMWCP_ROUND = 2,
            DWMWCP_ROUNDSMALL = 3
        }
    }
}
