/*
 * Builds the static tables of AT command entries used by the rest of the service, resets the
 * shared device model, and checks whether the device answers a bare AT. default_set replaces
 * UtilParam.devEntity and UtilParam.devEntitRecordConfig with new objects, then switches the first
 * five channels of devEntity off. pack_ReadAT appends one query entry per setting to
 * UtilParam.ReadATOrderList, numbering them with a running counter, and stores where the socket
 * block starts and ends in two static fields. pack_WriteAT appends the control commands to
 * UtilParam.WriteATOrderList under fixed ATSetCmdIndex values. CheckIfInAtMode sends nothing
 * unless mainWindow_ has been assigned and the serial port is open.
 */
using System;
using System.IO.Ports;
using MiniDtu_Pro.Common;
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Entity.ConEntity;
using MiniDtu_Pro.Enum;
using MiniDtu_Pro.Models;

namespace MiniDtu_Pro.Service
{
    partial class MainService
    {
        /// <summary>
        /// MainWindow
        /// </summary>
        public static MainWindow mainWindow_;


        /// <summary>
        /// 定义开始读sockey索引位
        /// </summary>
        public static int start_socket_index;

        /// <summary>
        /// 定义结束读socket索引位
        /// </summary>
        public static int end_socket_index;


        /// <summary>
        /// 缺省参数设置
        /// </summary>
        public static void default_set()
        {
            

            //设备对象
            UtilParam.devEntity = new DevEntity();

            //设备对象-记录前参数对象
            UtilParam.devEntitRecordConfig = new DevEntity();
          
            // Only channel slots 0 to 4 are reset. The loop indexes channelEntityArr directly, so
            // the freshly built DevEntity must supply at least five non-null channel entries or
            // this throws. Only devEntity gets these values; devEntitRecordConfig keeps whatever
            // its constructor set.
            for (int i = 0; i < 5; i++)
            {
                // Channel state is kept as text, not booleans: the channel is disabled with "OFF",
                // its connection type is cleared with "NONE", and sending of info is switched off
                // with "OFF".
                UtilParam.devEntity.channelEntityArr[i].enable = "OFF";
                UtilParam.devEntity.channelEntityArr[i].con_type = "NONE";
                UtilParam.devEntity.channelEntityArr[i].send_info_enable = "OFF";
            }
        }




        /// <summary>
        /// 打包解析和配置
        /// </summary>
        public static void pack_ReadAT()
        {
            // A single counter numbers every read entry. Each block takes the current value and
            // post-increments it, so entries get 0, 1, 2 and so on in the order they are added.
            // These numbers match list positions only when ReadATOrderList is empty on entry. A
            // second call appends another full set numbered again from 0, which produces duplicate
            // indices.
            int index = 0;

            // One variable is reused, but each block assigns a new ATOrder before filling it.
            // Every list element is therefore a separate object, and changing one entry later does
            // not touch another.
            ATOrder atOrder;

            // Each entry carries the command text in order_str, a Chinese description in info_str,
            // back_len, and KeyInstruction. KeyInstruction is always the command name with the
            // "AT+" prefix, any "?" and the trailing CRLF removed, e.g. "AT+UARTFL?\r\n" gives
            // "UARTFL".
            atOrder = new ATOrder();
            atOrder.index = index++;
            // Every ReadATEnum value used in this method appears exactly once, so readATEnum and
            // index each identify a single entry within one call's worth of entries.
            atOrder.readATEnum = ReadATEnum.AT_VER;
            // The first six entries (VER, SN, ICCID, IMEI, CSQ, MODEL) send the bare command
            // without "?". Every entry from UART on uses the query form "AT+NAME?\r\n". All of
            // them end in CRLF.
            atOrder.order_str = "AT+VER\r\n";
            atOrder.info_str = "固件版本";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "VER";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // SN takes index 1. The counter has already moved past VER's 0.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_SN;
            atOrder.order_str = "AT+SN\r\n";
            atOrder.info_str = "SN";
            atOrder.KeyInstruction = "SN";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // ICCID, IMEI, CSQ and MODEL follow at 2, 3, 4 and 5.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_ICCID;
            atOrder.order_str = "AT+ICCID\r\n";
            atOrder.info_str = "ICCID";
            atOrder.KeyInstruction = "ICCID";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_IMEI;
            atOrder.order_str = "AT+IMEI\r\n";
            atOrder.info_str = "IMEI";
            atOrder.KeyInstruction = "IMEI";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_CSQ;
            atOrder.order_str = "AT+CSQ\r\n";
            atOrder.info_str = "信号值";
            atOrder.KeyInstruction = "CSQ";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MODEL;
            atOrder.order_str = "AT+MODEL\r\n";
            atOrder.info_str = "MODEL";
            atOrder.KeyInstruction = "MODEL";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);


            atOrder = new ATOrder();
            // UART, UARTFL and UARTFT take 6, 7 and 8. They are the last entries before the socket
            // block starts.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_UART;
            atOrder.order_str = "AT+UART?\r\n";
            atOrder.info_str = "串口基础信息";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "UART";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_UARTFL;
            atOrder.order_str = "AT+UARTFL?\r\n";
            atOrder.info_str = "串口打包长度";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "UARTFL";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_UARTFT;
            atOrder.order_str = "AT+UARTFT?\r\n";
            atOrder.info_str = "串口打包时间";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "UARTFT";

            UtilParam.ReadATOrderList.Add(atOrder);

            // Nine entries, numbered 0 to 8, precede this line. The post-increment therefore
            // stores 9 in start_socket_index and advances the counter to 10. This keeps the TCP
            // entry inside the same consecutive sequence rather than leaving a gap.
            start_socket_index = index++;  //留出来的给TCP SOCKET 的 索引下标
            atOrder = new ATOrder();
            // Reusing the saved value instead of another index++ gives TCP the same number that
            // start_socket_index records. Inserting or removing entries above shifts both
            // together.
            atOrder.index = start_socket_index;
            atOrder.readATEnum = ReadATEnum.AT_TCP;
            atOrder.order_str = "AT+TCP?\r\n";
            atOrder.info_str = "TCP连接信息";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "TCP";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // TCPBK follows at 10. The HTTP entries below, HTPTP through HTPBKSV, take 11 to 16.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_TCPBK;
            atOrder.order_str = "AT+TCPBK?\r\n";
            atOrder.info_str = "TCP备份参数";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "TCPBK";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HTPTP;
            atOrder.order_str = "AT+HTPTP?\r\n";
            atOrder.info_str = "HTTP连接方式";
            atOrder.KeyInstruction = "HTPTP";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HTPHD;
            atOrder.order_str = "AT+HTPHD?\r\n";
            atOrder.info_str = "HTTP HEAD 信息";
            atOrder.KeyInstruction = "HTPHD";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HTPSV;
            atOrder.order_str = "AT+HTPSV?\r\n";
            atOrder.KeyInstruction = "HTPSV";
            atOrder.info_str = "HTTP 服务器地址和端口";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HTPPK;
            atOrder.order_str = "AT+HTPPK?\r\n";
            atOrder.KeyInstruction = "HTPPK";
            atOrder.info_str = "HTTP 是否使能过滤包头";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HTPTIM;
            atOrder.order_str = "AT+HTPTIM?\r\n";
            atOrder.KeyInstruction = "HTPTIM";
            atOrder.info_str = "HTTP 超时时间";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HTPBKSV;
            atOrder.order_str = "AT+HTPBKSV?\r\n";
            atOrder.KeyInstruction = "HTPBKSV";
            atOrder.info_str = "HTTP 设置备用参数";
            atOrder.back_len = 0;
            UtilParam.ReadATOrderList.Add(atOrder);
            //mqtt

            atOrder = new ATOrder();
            // The MQTT group starts here at 17 with MQTTSVR. It runs through WEBSOCKET at 28, with
            // SSLEN at 24 and SSLAUTH at 27 inside it.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTSVR;
            atOrder.order_str = "AT+MQTTSVR?\r\n";
            atOrder.info_str = "MQTT 服务器地址和端口";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTSVR";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTUSER;
            atOrder.order_str = "AT+MQTTUSER?\r\n";
            atOrder.info_str = "MQTT 用户名";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTUSER";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // MQTTUSER is 18, MQTTPSW 19 and MQTTCID 20.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTPSW;
            atOrder.order_str = "AT+MQTTPSW?\r\n";
            atOrder.info_str = "MQTT 密码";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTPSW";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTCID;
            atOrder.order_str = "AT+MQTTCID?\r\n";
            atOrder.info_str = "MQTT 客户端 ID";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTCID";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // MQTTWILL takes 21, MQTTSUBTP 22 and MQTTPUBTP 23.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTWILL;
            atOrder.order_str = "AT+MQTTWILL?\r\n";
            atOrder.info_str = "MQTT 客户端 ID";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTWILL";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTSUBTP;
            atOrder.order_str = "AT+MQTTSUBTP?\r\n";
            atOrder.info_str = "MQTT 订阅主题";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTSUBTP";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTPUBTP;
            atOrder.order_str = "AT+MQTTPUBTP?\r\n";
            atOrder.info_str = "MQTT 发布主题";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTPUBTP";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_SSLEN;
            atOrder.order_str = "AT+SSLEN?\r\n";
            atOrder.info_str = "MQTT SSL 加密使能";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "SSLEN";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // MQTTBKSV takes 25 and MQTTCFG 26, between the two SSL entries.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTBKSV;
            atOrder.order_str = "AT+MQTTBKSV?\r\n";
            atOrder.info_str = "MQTT 备份服务器和端口";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTBKSV";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_MQTTCFG;
            atOrder.order_str = "AT+MQTTCFG?\r\n";
            atOrder.info_str = "MQTT 心跳时间和清除会话标志使能状态";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "MQTTCFG";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_SSLAUTH;
            atOrder.order_str = "AT+SSLAUTH?\r\n";
            atOrder.info_str = "MQTT SSL 认证方式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "SSLAUTH";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_WEBSOCKET;
            atOrder.order_str = "AT+WEBSOCKET?\r\n";
            atOrder.info_str = "WEBSOCKET";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "WEBSOCKET";
            UtilParam.ReadATOrderList.Add(atOrder);

            //------自定义注册包
            atOrder = new ATOrder();
            // The registration-packet entries REGEN, REGTP, REGDT and REGSND take 29 to 32.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_REGEN;
            atOrder.order_str = "AT+REGEN?\r\n";
            atOrder.info_str = "注册包使能";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "REGEN";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_REGTP;
            atOrder.order_str = "AT+REGTP?\r\n";
            atOrder.info_str = "注册包内容类型";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "REGTP";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_REGDT;
            atOrder.order_str = "AT+REGDT?\r\n";
            atOrder.info_str = "自定义注册信息";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "REGDT";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_REGSND;
            atOrder.order_str = "AT+REGSND?\r\n";
            atOrder.info_str = "注册包发送方式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "REGSND";
            UtilParam.ReadATOrderList.Add(atOrder);

            //------自定义心跳包
            atOrder = new ATOrder();
            // The heartbeat entries HEARTEN, HEARTTP, HEARTDT, HEARTTM, HEARTSORT and HEART take
            // 33 to 38.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HEARTEN;
            atOrder.order_str = "AT+HEARTEN?\r\n";
            atOrder.info_str = "心跳包使能";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "HEARTEN";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HEARTTP;
            atOrder.order_str = "AT+HEARTTP?\r\n";
            atOrder.info_str = "心跳包的发送方式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "HEARTTP";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HEARTDT;
            atOrder.order_str = "AT+HEARTDT?\r\n";
            atOrder.info_str = "心跳包数据";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "HEARTDT";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HEARTTM;
            atOrder.order_str = "AT+HEARTTM?\r\n";
            atOrder.info_str = "心跳包发送间隔";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "HEARTTM";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HEARTSORT;
            atOrder.order_str = "AT+HEARTSORT?\r\n";
            atOrder.info_str = "心跳包数据类型";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "HEARTSORT";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_HEART;
            atOrder.order_str = "AT+HEART?\r\n";
            atOrder.info_str = "心跳包参数";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "HEART";
            UtilParam.ReadATOrderList.Add(atOrder);

            //----socket
            end_socket_index = 37;

            //------APN 和 SDP
            atOrder = new ATOrder();
            // end_socket_index above is a literal, not read from the counter. At this point the
            // counter holds 39, and 37 is the index that AT_HEARTSORT received. Adding or removing
            // entries earlier in the method moves start_socket_index automatically but leaves this
            // end value where it is. APN now takes 39 and SDPEN takes 40.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_APN;
            atOrder.order_str = "AT+APN?\r\n";
            atOrder.info_str = "APN 信息";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "APN";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_SDPEN;
            atOrder.order_str = "AT+SDPEN?\r\n";
            atOrder.info_str = "套接字分发协议使能";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "SDPEN";
            UtilParam.ReadATOrderList.Add(atOrder);
            
            //------NAT 和 UAT
            atOrder = new ATOrder();
            // NATEN takes 41 and UATEN 42.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_NATEN;
            atOrder.order_str = "AT+NATEN?\r\n";
            atOrder.info_str = "网络AT使能";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "NATEN";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_UATEN;
            atOrder.order_str = "AT+UATEN?\r\n";
            atOrder.info_str = "串口AT使能";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "UATEN";
            UtilParam.ReadATOrderList.Add(atOrder);

            //------额外DTU功能
            atOrder = new ATOrder();
            // From WKMOD at 43 onward, every entry has an index above end_socket_index.
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_WKMOD;
            atOrder.order_str = "AT+WKMOD?\r\n";
            atOrder.info_str = "工作模式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "WKMOD";
            UtilParam.ReadATOrderList.Add(atOrder);


            atOrder = new ATOrder();
            atOrder.index = index++;
            // The POLL group runs from POLLWARN at 44 through POLLITEMREPLAY at 53. Within it,
            // POLLERRVALUE is 45, POLLSMART 46, POLL 47 and POLLCUSTOMJSON 48.
            atOrder.readATEnum = ReadATEnum.AT_POLLWARN;
            atOrder.order_str = "AT+POLLWARN?\r\n";
            atOrder.info_str = "警报上传使能";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLWARN";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLLERRVALUE;
            atOrder.order_str = "AT+POLLERRVALUE?\r\n";
            atOrder.info_str = "超时处理";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLERRVALUE";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLLSMART;
            atOrder.order_str = "AT+POLLSMART?\r\n";
            atOrder.info_str = "优化轮询配置";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLSMART";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLL;
            atOrder.order_str = "AT+POLL?\r\n";
            atOrder.info_str = "配置整体poll";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLL";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLLCUSTOMJSON;
            atOrder.order_str = "AT+POLLCUSTOMJSON?\r\n";
            atOrder.info_str = "自定义json";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLCUSTOMJSON";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            // POLLITEM takes 49, POLLFORMULA 50, POLLITEMWARN 51 and POLLREPLAY 52.
            atOrder.readATEnum = ReadATEnum.AT_POLLITEM;
            atOrder.order_str = "AT+POLLITEM?\r\n";
            atOrder.info_str = "配置每一条POLL";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLITEM";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLLFORMULA;
            atOrder.order_str = "AT+POLLFORMULA?\r\n";
            atOrder.info_str = "配置每一条POLL 计算公式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLFORMULA";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLLITEMWARN;
            atOrder.order_str = "AT+POLLITEMWARN?\r\n";
            atOrder.info_str = "配置每一条POLL 阈值";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLITEMWARN";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLLREPLAY;
            atOrder.order_str = "AT+POLLREPLAY?\r\n";
            atOrder.info_str = "配置每一条POLL 替换字符";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLREPLAY";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_POLLITEMREPLAY;
            atOrder.order_str = "AT+POLLITEMREPLAY?\r\n";
            atOrder.info_str = "配置每一条POLL 替换字符下发整体模版";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "POLLITEMREPLAY";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            // LOCATION takes 54, SIMSWITCH 55 and CACHE 56.
            atOrder.readATEnum = ReadATEnum.AT_LOCATION;
            atOrder.order_str = "AT+LOCATION?\r\n";
            atOrder.info_str = "配置定位";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "LOCATION";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_SIMSWITCH;
            atOrder.order_str = "AT+SIMSWITCH?\r\n";
            atOrder.info_str = "SIM 卡使用模式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "SIMSWITCH";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_CACHE;
            atOrder.order_str = "AT+CACHE?\r\n";
            atOrder.info_str = "串口数据缓存";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "CACHE";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            // The power-management entries PMMODE, PMCONF1 and PMCONF2 take 57, 58 and 59.
            atOrder.readATEnum = ReadATEnum.AT_PMMODE;
            atOrder.order_str = "AT+PMMODE?\r\n";
            atOrder.info_str = "低功耗模式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "PMMODE";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_PMCONF1;
            atOrder.order_str = "AT+PMCONF1?\r\n";
            atOrder.info_str = "网络保持模式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "PMCONF1";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_PMCONF2;
            atOrder.order_str = "AT+PMCONF2?\r\n";
            atOrder.info_str = "定时唤醒模式";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "PMCONF2";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            // LOCA, at 60, is an entry separate from LOCATION at 54, with its own command text and
            // KeyInstruction.
            atOrder.readATEnum = ReadATEnum.AT_LOCA;
            atOrder.order_str = "AT+LOCA?\r\n";
            atOrder.info_str = "定位信息";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "LOCA";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            // This query form "AT+CHANNEL?\r\n" takes 61. It is distinct from the write list's
            // "AT+CHANNEL\r\n" without "?".
            atOrder.readATEnum = ReadATEnum.AT_CHANNEL;
            atOrder.order_str = "AT+CHANNEL?\r\n";
            atOrder.info_str = "连接状态信息";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "CHANNEL";
            UtilParam.ReadATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_RSTIM;
            atOrder.order_str = "AT+RSTIM?\r\n";
            atOrder.info_str = "无数据重启时间";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "RSTIM";
            UtilParam.ReadATOrderList.Add(atOrder);

            // PRECISE_NUM is the last entry, at 63. Starting from an empty list, one call leaves
            // 64 read entries, and the counter ends at 64 but is discarded with the local. Its
            // KeyInstruction keeps the underscore.
            atOrder = new ATOrder();
            atOrder.index = index++;
            atOrder.readATEnum = ReadATEnum.AT_PRECISE_NUM;
            atOrder.order_str = "AT+PRECISE_NUM?\r\n";
            atOrder.info_str = "精确小数点位数";
            atOrder.back_len = 0;
            atOrder.KeyInstruction = "PRECISE_NUM";
            UtilParam.ReadATOrderList.Add(atOrder);
        }

        /// <summary>
        /// 打包写功能
        /// </summary>
        public static void pack_WriteAT()
        {
            // Write entries get fixed ATSetCmdIndex indices 0 to 5 in the order they are added. Their
            // indices equal their list positions only when WriteATOrderList starts empty. Calling
            // this again appends duplicates with the same indices.
            ATOrder atOrder;

            atOrder = new ATOrder();
            // OverSet is paired with AT+ENTM. The index comes from the enum, not a counter, so it
            // does not depend on how many entries precede it.
            atOrder.index = (int)ATSetCmdIndex.OverSet;
            // Unlike the read entries, write entries set neither readATEnum nor KeyInstruction, so
            // both keep whatever ATOrder defaults to.
            atOrder.order_str = "AT+ENTM\r\n";
            atOrder.info_str = "退出配置";
            atOrder.back_len = 0;
            UtilParam.WriteATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // Reset sends AT+Z and Default sends AT+CLEAR. Both are plain commands without "?".
            atOrder.index = (int)ATSetCmdIndex.Reset;
            atOrder.order_str = "AT+Z\r\n";
            atOrder.info_str = "重启";
            atOrder.back_len = 0;
            UtilParam.WriteATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = (int)ATSetCmdIndex.Default;
            atOrder.order_str = "AT+CLEAR\r\n";
            atOrder.info_str = "恢复出厂";
            atOrder.back_len = 0;
            UtilParam.WriteATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // Save is paired with AT+S.
            atOrder.index = (int)ATSetCmdIndex.Save;
            atOrder.order_str = "AT+S\r\n";
            atOrder.info_str = "保存配置";
            atOrder.back_len = 0;
            UtilParam.WriteATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            // QueryPar is paired with AT+LBS, and QueryLink with AT+CHANNEL without "?". The read
            // list uses the separate query form "AT+CHANNEL?\r\n" for its CHANNEL entry.
            atOrder.index = (int)ATSetCmdIndex.QueryPar;
            atOrder.order_str = "AT+LBS\r\n";
            atOrder.info_str = "查询基站配置";
            atOrder.back_len = 0;
            UtilParam.WriteATOrderList.Add(atOrder);

            atOrder = new ATOrder();
            atOrder.index = (int)ATSetCmdIndex.QueryLink;
            atOrder.order_str = "AT+CHANNEL\r\n";
            atOrder.info_str = "查询连接状态";
            atOrder.back_len = 0;
            UtilParam.WriteATOrderList.Add(atOrder);
        }

        /// <summary>
        /// 检查是否为AT模式
        /// </summary>
        /// <returns>true 是</returns>
        /// <returns>false 否</returns>
        public static bool CheckIfInAtMode()
        {
            // Every failure path returns false instead of throwing. That covers a missing window,
            // a closed port, and any exception raised while reading the port state or sending,
            // such as a null serialOperateService or a null Serial.
            try
            {
                // mainWindow_ is a static field assigned outside this method. Until it is set, the
                // check reports false without touching the port.
                if (mainWindow_ == null)
                {
                    return false;
                }
                // Checking IsOpen first means nothing is written to a closed port; the method
                // simply returns false.
                if (!UtilParam.serialOperateService.Serial.IsOpen)
                {
                    return false;
                }
                // Sends the bare "AT" with an empty third argument and 200 as the last argument.
                // The reply written into response is never read, so the result rests only on the
                // boolean that writeAT returns.
                string cmd = "AT";
                string response = "";
                return writeAT(cmd, ref response, "", 200);
            }
            catch (Exception)
            {
                // Callers cannot tell an exception apart from a closed port or a missing window,
                // since every one of these cases yields the same false.
                return false;
            }
        }
    }
}
