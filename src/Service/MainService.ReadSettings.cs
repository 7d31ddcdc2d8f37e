/*
 * Reads the device's whole configuration over the serial port by sending a fixed list of AT
 * queries and copying each reply into shared state. Btn_GetParam_m checks the port and the
 * configuration mode, then replaces UtilParam.devEntity with a fresh DevEntity, carrying over a
 * few MQTT certificate fields and the hex flags. It then walks UtilParam.ReadATOrderList, sends
 * each order with writeAT and parses the reply according to the entry's ReadATEnum. The orders
 * from start_socket_index to end_socket_index form a per-channel block, which is replayed once for
 * each of five channels after changeChannel switches the device. Status text, debug text and a
 * progress bar on mainWindow_ report each step, and on success the UI is refreshed,
 * SetParameterValues runs and a record copy is kept.
 */
using System;
using System.Windows;
using MiniDtu_Pro.Common;
using System.Windows.Forms;
using MiniDtu_Pro.Tool;
using MiniDtu_Pro.Entity.ConEntity;
using System.Windows.Media;
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Enum;

namespace MiniDtu_Pro.Service
{
    partial class MainService
    {

        /// <summary>
        /// Runs the read from start to finish and blocks the calling thread for it, because
        /// Util.delayMs pauses between packets. It reads and writes static state owned elsewhere:
        /// mainWindow_, UtilParam.devEntity, channelStatus, pollChildsQty, workStatus,
        /// is_uart_rev_show and DebugParam.readCount. It expects ReadATOrderList, readATQty,
        /// start_socket_index and end_socket_index to be set before the call. The poll cases have
        /// an order rule: AT_POLLITEM must come before AT_POLLACTIVE, AT_POLLFORMULA,
        /// AT_POLLITEMWARN, AT_POLLREPLAY and AT_POLLITEMREPLAY in the list. Those later cases use
        /// the child count and the pollChild array that AT_POLLITEM sets.
        /// </summary>
        public static void Btn_GetParam_m()
        {
            try
            {
                // Without a window there is nowhere to report status, so the method returns at
                // once. This is the one exit that leaves workStatus and the buttons as they were;
                // every later exit resets both.
                if (mainWindow_ == null)
                {
                    return;
                }

                // The port state is checked before anything is sent, because writeAT and
                // changeChannel would have no open port to use. Nothing has been sent or changed
                // at this point, so returning here leaves devEntity exactly as the previous read
                // left it.
                if (!UtilParam.serialOperateService.Serial.IsOpen)
                {
                    // Dispatcher.Invoke runs the delegate on the window's dispatcher thread and
                    // waits for it to finish. The inner try/catch drops any exception from the
                    // view model, so a UI error cannot skip the cleanup that follows.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.viewModel.StatusText = ("设备连接异常，请重新连接.");
                            mainWindow_.viewModel.StatusTextForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }
                        catch (Exception) { }
                    }));
                    // setBtnEnable(…, true) and workStatus = 0 appear as a pair on every exit path
                    // below. A new exit path needs both, or the buttons stay disabled and
                    // workStatus keeps whatever value it had during the read.
                    setBtnEnable(mainWindow_, true);
                    UtilParam.workStatus = 0;
                    return;
                }

                mainWindow_.write_lb_status("检测设备是否进入配置...", Colors.Gray);
                // CheckIfInAtMode decides whether the device will answer configuration queries.
                // When it returns false, no query has been sent and devEntity has not yet been
                // replaced, so the data from the last read survives this failure.
                if (!CheckIfInAtMode())
                {
                    setBtnEnable(mainWindow_, true);
                    UtilParam.workStatus = 0;
                    mainWindow_.write_lb_status("设备未进入配置中，请先进入配置后操作.", Colors.Red);
                    return;
                }
                // The pause given by UtilParam.packageIntervalPeriod spaces this first query from
                // the mode check. The same pause goes before each channel switch, after it, and
                // after each parsed reply, so every packet on the port is separated from the one
                // before.
                Util.delayMs(UtilParam.packageIntervalPeriod);

                // The three arrays are indexed together by i_socket: socketStr holds the query
                // sent to switch channel, channelStr the key that marks that query's reply line,
                // and channelName the label used in the failure message. Each has five entries,
                // and the per-channel block runs once per entry.
                string[] channelStr = new string[] { "CHANNELA", "CHANNELB", "CHANNELC", "CHANNELD", "CHANNELE" };
                string[] channelName = new string[] { "通道A", "通道B", "通道C", "通道D", "智嵌云" };
                string[] socketStr = new string[] { "AT+CHANNELA?\r\n", "AT+CHANNELB?\r\n", "AT+CHANNELC?\r\n", "AT+CHANNELD?\r\n", "AT+CHANNELE?\r\n" };
                // The old channel array is kept in a local before devEntity is replaced, because a
                // few fields are copied from it into the new entity below. Once the loop finishes,
                // nothing else reads from the old array.
                var channelEntityArrOld = UtilParam.devEntity.channelEntityArr;
                // Every parsed value from here on lands in this new instance. A field whose query
                // is skipped, or whose reply is rejected, keeps the starting value of a new
                // DevEntity rather than the value from the previous read.
                UtilParam.devEntity = new DevEntity();
                // The loop runs over the old array's length and uses the same index on the new
                // array, so the new channelEntityArr must be at least as long. A shorter one
                // throws, and the read ends in the outer catch.
                for (int i = 0; i < channelEntityArrOld.Length; i++)
                {
                    // The five MQTTSSLCRT fields are carried over unchanged for each channel.
                    // MQTTSSLCRTVerificationMode can still be overwritten later in the same read
                    // by a successful AT_SSLAUTH reply for that channel.
                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTCACert = channelEntityArrOld[i].mqttEntity.MQTTSSLCRTCACert;
                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTClientCert = channelEntityArrOld[i].mqttEntity.MQTTSSLCRTClientCert;
                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTSecretKey = channelEntityArrOld[i].mqttEntity.MQTTSSLCRTSecretKey;
                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTPassword = channelEntityArrOld[i].mqttEntity.MQTTSSLCRTPassword;
                    UtilParam.devEntity.channelEntityArr[i].mqttEntity.MQTTSSLCRTVerificationMode = channelEntityArrOld[i].mqttEntity.MQTTSSLCRTVerificationMode;
                    // The isHex flags of registerPackEntity and jumpPackEntity are carried over
                    // too. None of the cases below sets isHex, so without this copy both flags
                    // would drop to the new entity's starting value after every read.
                    UtilParam.devEntity.channelEntityArr[i].registerPackEntity.isHex = channelEntityArrOld[i].registerPackEntity.isHex;
                    UtilParam.devEntity.channelEntityArr[i].jumpPackEntity.isHex = channelEntityArrOld[i].jumpPackEntity.isHex;
                }

                // is_uart_rev_show stays false for the whole loop. It is set back to true after
                // the loop finishes and in the outer catch block.
                UtilParam.is_uart_rev_show = false;
                mainWindow_.write_lb_status("获取设备信息中...", Colors.Gray);
                // i_socket selects the channel the per-channel block is filling. It starts at 0
                // and rises by one each time end_socket_index is passed. It indexes socketStr,
                // channelStr, channelName and channelEntityArr.
                var i_socket = 0;
                // The body also changes i: it is reset to start_socket_index - 1 after the block.
                // So the loop visits the per-channel orders five times and every other order once.
                // Orders before start_socket_index run before any channel switch, and orders after
                // end_socket_index run only after the fifth pass.
                for (int i = 0; i < UtilParam.ReadATOrderList.Count; i++)
                {
                    string dataStr = UtilParam.ReadATOrderList[i].order_str;
                    // Both status lines are shown only when is_show_progressBar_text is set.
                    // Inside the per-channel range, the second message replaces the first with one
                    // that includes the i_socket number.
                    if(UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[i].info_str + "中...", System.Windows.Media.Colors.Gray);
                    if (i >= start_socket_index && i <= end_socket_index && UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取 通道" + i_socket.ToString() + " " + UtilParam.ReadATOrderList[i].info_str + "中...", System.Windows.Media.Colors.Gray);

                    // This is true only at the first order of the block, which comes round once
                    // per pass because of the reset at the end of the block. So the device is
                    // switched to the next channel before any of that channel's orders are sent.
                    if (i == start_socket_index)
                    {
                        // The pause before the switch spaces it from the last reply of the
                        // previous pass, or from the last order before the block on the first
                        // pass.
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                        string readDatastr = "";
                        // changeChannel sends socketStr[i_socket] and fills readDatastr through
                        // the ref parameter. Its bool result alone decides whether the read may
                        // continue; the text is only used to fill three channel fields.
                        var isSwitchSucess = changeChannel(socketStr[i_socket], ref readDatastr);
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                // The bar value uses readCount + 1 before the counter is raised,
                                // so it already includes the step just done. For example,
                                // readCount 9 and readATQty 40 give 100 × 10 / 40 = 25. Channel
                                // switches and AT orders are both counted, so the bar shows 100
                                // when their combined count reaches readATQty.
                                mainWindow_.progressBarSetShow.Value = 100.0 * (DebugParam.readCount + 1) / UtilParam.readATQty;
                            }
                            catch (Exception) { }
                        }));
                        DebugParam.readCount++;
                        // A failed switch aborts the whole read. The channels not yet read and
                        // every later order are skipped, and devEntity keeps only what was parsed
                        // before this point. The final refresh and the record copy do not happen.
                        if (!isSwitchSucess)
                        {
                            mainWindow_.write_lb_status("切换 " + channelName[i_socket] + " " + UtilParam.ReadATOrderList[i].info_str + "失败.", Colors.Red);
                            setBtnEnable(mainWindow_, true);
                            UtilParam.workStatus = 0;
                            return;
                        }
                        // An empty reply skips parsing. The channel's enable, con_type and
                        // send_info_enable then keep the new entity's starting values.
                        if (!readDatastr.Equals(""))
                        {
                            // Replacing \r\n with the single character ∷ lets Split(char) break
                            // the reply into lines. For example, a reply
                            // "A\r\n+CHANNELB:1,2,3\r\nOK" becomes the pieces A, +CHANNELB:1,2,3
                            // and OK. Two line breaks in a row leave an empty piece between them,
                            // and a ∷ already present in the reply would also split.
                            string[] dataArr1 = readDatastr.Replace("\r\n", "∷").Split('∷');
                            string dataArrStr1 = "";
                            for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                            {
                                // IndexOf finds +CHANNELx: anywhere in a piece, and the first
                                // matching piece is used.
                                if (dataArr1[i_data].IndexOf("+" + channelStr[i_socket] + ":") != -1)
                                {
                                    dataArrStr1 = dataArr1[i_data];
                                    break;
                                }
                            }
                            // Replace removes every occurrence of the prefix, not only a leading
                            // one, and the rest is split on commas. If no piece matched,
                            // dataArrStr1 is still empty and Split returns a single empty field,
                            // so the length test below fails and nothing is assigned.
                            string[] dataArrSub1 = dataArrStr1.Replace("+" + channelStr[i_socket] + ":", "").Split(',');
                            // Only a line with exactly three fields is stored, as enable, con_type
                            // and send_info_enable in that order. Any other count is dropped
                            // without a message, unlike most rejections inside the switch.
                            if (dataArrSub1.Length == 3)
                            {
                                UtilParam.devEntity.channelEntityArr[i_socket].enable = dataArrSub1[0];
                                UtilParam.devEntity.channelEntityArr[i_socket].con_type = dataArrSub1[1];
                                UtilParam.devEntity.channelEntityArr[i_socket].send_info_enable = dataArrSub1[2];
                            }
                        }

                  
                        // A second pause separates the channel switch from the first order of the
                        // block.
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }
                    string readData = "";
                    // writeAT sends the order's command text and fills readData with the reply. A
                    // false result goes to the else branch at the end of the loop, which aborts
                    // the read. A true result goes to the parser, even if the reply holds no
                    // usable line.
                    var isWriteSucess = writeAT(dataStr, ref readData);
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.progressBarSetShow.Value = 100.0 * (DebugParam.readCount + 1) / UtilParam.readATQty;
                        }
                        catch (Exception) { }
                    }));
                    // This is the same progress step as after a channel switch. Each AT order and
                    // each switch adds exactly one to DebugParam.readCount.
                    DebugParam.readCount++;
                    if (isWriteSucess) 
                    {
                        // index_i is the entry's own index field, not the loop variable. The
                        // success status and KeyInstruction are taken from the entry at that
                        // position, while the failure messages use entry i. If the two positions
                        // refer to different entries, a case searches this reply for the other
                        // entry's key.
                        int index_i = UtilParam.ReadATOrderList[i].index;
                        ReadATEnum readATEnum_i = UtilParam.ReadATOrderList[i].readATEnum;
                        // Each case follows one pattern: split the reply into lines, take the
                        // first line holding +KeyInstruction:, strip that prefix, split on commas,
                        // check the field count and copy fields by position. A missing key line or
                        // a wrong count adds red debug text, leaves the target fields alone and
                        // lets the loop continue. Cases that write channelEntityArr[i_socket] fill
                        // the channel of the current pass. A value not in the switch is sent and
                        // counted but not parsed.
                        switch (readATEnum_i)
                        {
                            // This case builds a separate RealTimeLocationInformationEntity
                            // instead of writing devEntity, and hands it to the UI through
                            // refreshUI. The key line is read as comma-separated key/value text
                            // with no count check. Field 0 gives the latitude, field 1 the
                            // longitude and field 5 the location type, so a line with fewer than
                            // six fields throws and ends the read in the outer catch.
                            case ReadATEnum.AT_LOCA:
                                {
                                    var info_l = new RealTimeLocationInformationEntity();
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    // For example, with KeyInstruction K, a reply
                                    // "X\r\n+K:a,b\r\nOK" splits into X, +K:a,b and OK, and the
                                    // loop below selects +K:a,b as the key line.
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    // An empty dataArrStr1 means no piece held the key, for
                                    // example an empty or unrelated reply. The failure goes only
                                    // to the debug text, and the status bar still shows the
                                    // completion message set above.
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    { 
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        // Each field still carries its own key text, so the
                                        // replaces strip the quoted key name, the quote marks and
                                        // the closing brace. For example, the field
                                        // "support_location_type":"BD"} becomes BD.
                                        info_l.support_location_type = dataArrSub1[5].Replace("\"support_location_type\":", "").Replace("\"", "").Replace("}", "");
                                        info_l.lon = dataArrSub1[1].Replace("\"longitude\":", "").Replace("\"", "");
                                        // Latitude is field 0, so it also carries the opening
                                        // brace of the whole line. That is why its replace pattern
                                        // starts with {.
                                        info_l.lat = dataArrSub1[0].Replace("{\"latitude\":", "").Replace("\"", "");
                                        // The two known codes are replaced with their display
                                        // labels. Any other value is shown as it arrived, because
                                        // the switch has no default.
                                        switch (info_l.support_location_type)
                                        {
                                            case "BD":
                                                info_l.support_location_type = "北斗";
                                                break;
                                            case "LBS":
                                                info_l.support_location_type = "基站";
                                                break;

                                        }
                                        // Invoke runs refreshUI on the dispatcher thread and waits
                                        // for it, so the location is shown before the next order
                                        // is sent.
                                        mainWindow_.Dispatcher.Invoke(new Action(info_l.refreshUI));
                                    }
                                    break;
                                }
                            // This case reads the five status lines after the key line, not the
                            // fields of the key line itself, and stores them in
                            // UtilParam.channelStatus as channels A to E in order. The else-if
                            // needs at least lineIndex + 6 pieces. For example, a key line at
                            // index 2 means pieces 3 to 7 are read, so 8 pieces are needed.
                            case ReadATEnum.AT_CHANNEL: 
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    // A missing key line and a reply too short for five following
                                    // lines both produce the same debug message, so the text does
                                    // not say which check failed.
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else if (dataArr1.Length < lineIndex + 5 + 1)
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {

                                        // The first increment steps past the key line. Each
                                        // post-increment then reads one line and moves on, so A
                                        // gets piece lineIndex + 1 and E gets piece lineIndex + 5.
                                        lineIndex++;
                                        UtilParam.channelStatus.channelAStatus = dataArr1[lineIndex++];
                                        UtilParam.channelStatus.channelBStatus = dataArr1[lineIndex++];
                                        UtilParam.channelStatus.channelCStatus = dataArr1[lineIndex++];
                                        UtilParam.channelStatus.channelDStatus = dataArr1[lineIndex++];
                                        UtilParam.channelStatus.channelEStatus = dataArr1[lineIndex++];
                                    }
                                    break;
                                }
                            // The whole text after the prefix, commas included, is stored as one
                            // string in devEntity.rstim, with no count check.
                            case ReadATEnum.AT_RSTIM:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        lineIndex++;
                                        UtilParam.devEntity.rstim = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }
                                    break;
                                }
                            // This uses the same whole-line handling as AT_RSTIM and stores the
                            // result in devEntity.poll.PRECISE_NUM. A remainder containing commas
                            // is kept as it is.
                            case ReadATEnum.AT_PRECISE_NUM:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        lineIndex++;
                                        UtilParam.devEntity.poll.PRECISE_NUM = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }
                                    break;
                                }
                            // This case and the next four (AT_SN, AT_MODEL, AT_ICCID, AT_IMEI)
                            // write the whole text after the prefix straight to
                            // mainWindow_.viewModel properties, not to devEntity. Nothing is
                            // checked beyond finding the key line.
                            case ReadATEnum.AT_VER:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        // A key line with nothing after the prefix stores an empty
                                        // string, which replaces whatever the view model held
                                        // before.
                                        mainWindow_.viewModel.BootVer = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }
                                    break;
                                }
                            // Same handling as AT_VER. The whole remainder becomes viewModel.SN,
                            // with no comma split.
                            case ReadATEnum.AT_SN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        mainWindow_.viewModel.SN = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }
                                    break;
                                }
                            // Same handling again, into viewModel.Model.
                            case ReadATEnum.AT_MODEL:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        mainWindow_.viewModel.Model = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }

                                    break;
                                }
                            // Whole remainder into viewModel.ICCID. A remainder that keeps
                            // trailing spaces or other characters is stored with them.
                            case ReadATEnum.AT_ICCID:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        mainWindow_.viewModel.ICCID = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }
                                    break;
                                }
                            // Whole remainder into viewModel.IMEI, like the four cases before it.
                            case ReadATEnum.AT_IMEI:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        mainWindow_.viewModel.IMEI = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }
                                    break;
                                }
                            // Only the first comma field is kept, with no count check. For
                            // example, a remainder of 20,99 sets CSQ to 20, while a remainder with
                            // no comma is stored whole.
                            case ReadATEnum.AT_CSQ:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        // Split always returns at least one element, so [0] cannot
                                        // go out of range even for an empty remainder.
                                        mainWindow_.viewModel.CSQ = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',')[0];
                                    }
                                    break;
                                }
                            // The whole remainder is kept in customParam and also split by
                            // position into baud, databit, stopbit and parity. There is no count
                            // check, so fewer than four fields throws and ends the read in the
                            // outer catch. Fields beyond the fourth survive only inside
                            // customParam.
                            case ReadATEnum.AT_UART:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        // customParam is written before the split fields. So if
                                        // the indexing below throws, customParam already holds the
                                        // new text while baud and the others keep their starting
                                        // values.
                                        UtilParam.devEntity.uart.customParam = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        UtilParam.devEntity.uart.baud = dataArrSub1[0];
                                        UtilParam.devEntity.uart.databit = dataArrSub1[1];
                                        UtilParam.devEntity.uart.stopbit = dataArrSub1[2];
                                        UtilParam.devEntity.uart.parity = dataArrSub1[3];
                                    }
                                    break;
                                }
                            // Takes field 0 only, like AT_CSQ, so anything after the first comma
                            // is dropped without a message.
                            case ReadATEnum.AT_UARTFL:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        UtilParam.devEntity.uart.uartfl = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',')[0];
                                    }
                                    break;
                                }
                            // Same first-field handling as AT_UARTFL, stored in uartft.
                            case ReadATEnum.AT_UARTFT:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        UtilParam.devEntity.uart.uartft = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',')[0];
                                    }
                                    break;
                                }
                            // Fills the current channel's tcpEntity with type, serverIp and port,
                            // in that order. Exactly three fields are required. Any other count
                            // logs a parameter-count failure and leaves all three fields at their
                            // starting values, not just the missing ones.
                            case ReadATEnum.AT_TCP:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.type = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.serverIp = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.port = dataArrSub1[2];
                                        }
                                    }
                                    break;
                                }
                            // Four fields go to the current channel's tcpEntity in order:
                            // KLEnable, KLIdleTimeInSeconds, KLSendInterval and KLSendCount. All
                            // four are stored as the device's text, without range checks.
                            case ReadATEnum.AT_KEEPALIVE:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 4)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.KLEnable = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.KLIdleTimeInSeconds = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.KLSendInterval = dataArrSub1[2];
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.KLSendCount = dataArrSub1[3];
                                        }
                                    }
                                    break;
                                }
                            // A single field goes to tcpEntity.backUpEnable. AT_TCPBK below writes
                            // the same field, so when both orders are in the list, whichever
                            // parses later for a channel decides the value.
                            case ReadATEnum.AT_TCPBKEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.backUpEnable = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // Three fields: backUpEnable, backUpserverIp and backUpport. Because
                            // backUpEnable is shared with AT_TCPBKEN, a successful parse here
                            // overwrites that case's value if this order comes later in the block.
                            case ReadATEnum.AT_TCPBK:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.backUpEnable = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.backUpserverIp = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].tcpEntity.backUpport = dataArrSub1[2];
                                        }
                                    }
                                    break;
                                }
                            // Two fields go to the current channel's httpEntity: backUpEnable,
                            // then backUpServerIp. Unlike the TCP backup, no port field is read.
                            case ReadATEnum.AT_HTPBKSV:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 2)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.backUpEnable = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.backUpServerIp = dataArrSub1[1];
                                        }
                                    }
                                    break;
                                }
                            // Three fields go to the current channel's mqttEntity:
                            // MqttBackupEnable, MqttBackUpServerIp and MqttBackUpPort.
                            case ReadATEnum.AT_MQTTBKSV:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MqttBackupEnable = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MqttBackUpServerIp = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MqttBackUpPort = dataArrSub1[2];
                                        }
                                    }
                                    break;
                                }
                            // Two fields, MqttKeepLive then MqttClearSession. A third field is
                            // rejected, not ignored.
                            case ReadATEnum.AT_MQTTCFG:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 2)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MqttKeepLive = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MqttClearSession = dataArrSub1[1];
                                        }
                                    }
                                    break;
                                }
                            // One field goes into MQTTSSLCRTVerificationMode. A successful parse
                            // replaces the value carried over from the previous devEntity, so the
                            // device's value wins. A failed parse keeps the carried-over value.
                            case ReadATEnum.AT_SSLAUTH:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTSSLCRTVerificationMode = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // The single-field cases from here through AT_HTPTIM reject any
                            // remainder that contains a comma. A method, URL, header or other
                            // value with a comma splits into several fields and is logged as a
                            // count mismatch.
                            case ReadATEnum.AT_HTPTP:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.method = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // A URL is stored only if it has no comma. Query strings with
                            // comma-separated values are rejected by the exact-one-field check.
                            case ReadATEnum.AT_HTPURL:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.URL = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // A header value is subject to the same no-comma rule.
                            case ReadATEnum.AT_HTPHD:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.head = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // Two fields go to the current channel's httpEntity: serverIp, then
                            // port.
                            case ReadATEnum.AT_HTPSV:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 2)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.serverIp = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.port = dataArrSub1[1];
                                        }
                                    }
                                    break;
                                }
                            // A single field goes into httpEntity.pk. An empty remainder passes
                            // and stores an empty string.
                            case ReadATEnum.AT_HTPPK:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.pk = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // A single field goes into httpEntity.tim, kept as the device's text.
                            case ReadATEnum.AT_HTPTIM:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].httpEntity.tim = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // Four fields go into webSocketEntity in order: pack_type,
                            // main_server_url, backups_server_enable and backups_server_url. A
                            // comma inside either URL changes the count and rejects the whole
                            // line.
                            case ReadATEnum.AT_WEBSOCKET:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 4)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].webSocketEntity.pack_type = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].webSocketEntity.main_server_url = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].webSocketEntity.backups_server_enable = dataArrSub1[2];
                                            UtilParam.devEntity.channelEntityArr[i_socket].webSocketEntity.backups_server_url = dataArrSub1[3];
                                            Console.Write("httpEntity-websocket");
                                        }
                                    }
                                    break;
                                }
                            // The four AT_REG cases each take one field into the current channel's
                            // registerPackEntity: enable, contentType, custInfo and sendType.
                            // isHex for the same entity is not read here and keeps the value
                            // carried over at the start.
                            case ReadATEnum.AT_REGEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].registerPackEntity.enable = dataArrSub1[0];
                                            Console.Write("registerPackEntity-enable");
                                        }
                                    }
                                    break;
                                }
                            // contentType for the current channel, one field only.
                            case ReadATEnum.AT_REGTP:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].registerPackEntity.contentType = dataArrSub1[0];
                                            Console.Write("registerPackEntity-AT_REGTP");
                                        }
                                    }
                                    break;
                                }
                            // custInfo is rejected if it contains a comma, because the check
                            // demands exactly one field.
                            case ReadATEnum.AT_REGDT:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].registerPackEntity.custInfo = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // sendType for the current channel's register packet, one field.
                            case ReadATEnum.AT_REGSND:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].registerPackEntity.sendType = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // The five AT_HEART cases fill the current channel's jumpPackEntity
                            // one field each: enable, sendType, data, interval and data_type. As
                            // with the register packet, isHex comes from the carried-over value.
                            case ReadATEnum.AT_HEARTEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].jumpPackEntity.enable = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // sendType for the current channel's jumpPackEntity.
                            case ReadATEnum.AT_HEARTTP:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].jumpPackEntity.sendType = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // data is rejected if it contains a comma, for the same reason as
                            // custInfo.
                            case ReadATEnum.AT_HEARTDT:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].jumpPackEntity.data = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // interval is stored as text. No numeric check is made here.
                            case ReadATEnum.AT_HEARTTM:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].jumpPackEntity.interval = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // data_type for the current channel, one field.
                            case ReadATEnum.AT_HEARTSORT:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].jumpPackEntity.data_type = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // Six fields go into devEntity.aPN, which is device-wide rather than
                            // per channel: enable, accessPoint, username, pwd, type and
                            // IsPrivateNetwork. Empty fields still count. For example, 1,x,,,0,0
                            // passes and stores empty strings for username and pwd.
                            case ReadATEnum.AT_APN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 6)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.aPN.enable = dataArrSub1[0];
                                            UtilParam.devEntity.aPN.accessPoint = dataArrSub1[1];
                                            UtilParam.devEntity.aPN.username = dataArrSub1[2];
                                            UtilParam.devEntity.aPN.pwd = dataArrSub1[3];
                                            UtilParam.devEntity.aPN.type = dataArrSub1[4];
                                            UtilParam.devEntity.aPN.IsPrivateNetwork = dataArrSub1[5];
                                            Console.Write("apn");
                                        }
                                    }
                                    break;
                                }
                            // Checks that the remainder has no comma, then stores the whole
                            // remainder string, which is the same text as field 0. AT_NATEN and
                            // AT_UATEN below do the same for netATEnable and uartATEnable.
                            case ReadATEnum.AT_SDPEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                        if (dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',').Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.sdpEnable = dataArrSub1;
                                        }
                                    }
                                    break;
                                }
                            // Same check-then-store as AT_SDPEN, into devEntity.netATEnable. Its
                            // mismatch message text differs slightly from the other cases.
                            case ReadATEnum.AT_NATEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                        if (dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',').Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度错误).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.netATEnable = dataArrSub1;
                                        }
                                    }
                                    break;
                                }
                            // Same check-then-store, into devEntity.uartATEnable.
                            case ReadATEnum.AT_UATEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                        if (dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',').Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.uartATEnable = dataArrSub1;
                                        }
                                    }
                                    break;
                                }
                            // Two fields, MQTTSVRIP and MQTTSVRPORT. Unlike most counted cases, a
                            // wrong count is skipped without a debug message, so a rejected reply
                            // shows up only as unchanged values.
                            case ReadATEnum.AT_MQTTSVR:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length == 2)
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTSVRIP = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTSVRPORT = dataArrSub1[1];
                                        }
                                        Console.Write("MQTTSVR");
                                    }
                                    break;
                                }
                            // MQTTUSER, MQTTPSW and MQTTCID take the whole remainder with no comma
                            // split, so a value containing commas is kept intact.
                            case ReadATEnum.AT_MQTTUSER:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTUSER = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                        Console.Write("MQTTUSER");
                                    }
                                    break;
                                }
                            // The password is stored as plain text in the entity, exactly as the
                            // device returned it.
                            case ReadATEnum.AT_MQTTPSW:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTPSW = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                        Console.Write("MQTTPSW");
                                    }
                                    break;
                                }
                            // Whole remainder into MQTTCID for the current channel.
                            case ReadATEnum.AT_MQTTCID:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTCID = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    }
                                    break;
                                }
                            // Five fields go into MQTTWILL: enable, theme, qos, isResv and
                            // content. As with AT_MQTTSVR, any other count is skipped silently. A
                            // comma inside content pushes the count above five, and none of the
                            // five is stored.
                            case ReadATEnum.AT_MQTTWILL:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length == 5)
                                        {
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTWILL.enable = dataArrSub1[0];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTWILL.theme = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTWILL.qos = dataArrSub1[2];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTWILL.isResv = dataArrSub1[3];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTWILL.content = dataArrSub1[4];
                                        }
                                    }
                                    break;
                                }
                            // The topic data sits on the lines after the key line; the key line
                            // only marks where they begin. Both this case and AT_MQTTPUBTP write
                            // arrays whose slots must already exist in the new channel entity.
                            case ReadATEnum.AT_MQTTSUBTP:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    var lineIndex = 0;
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else if (dataArr1.Length < lineIndex + 4 + 1)
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        // The four topic lines follow the key line, so the array
                                        // needs at least lineIndex + 5 pieces. For example, a key line at
                                        // index 1 uses indexes 2 to 5 and needs 6 pieces. Each
                                        // line fills the topic slot with the same position.
                                        string channelInfo1 = dataArr1[lineIndex + 1];
                                        string channelInfo2 = dataArr1[lineIndex + 2];
                                        string channelInfo3 = dataArr1[lineIndex + 3];
                                        string channelInfo4 = dataArr1[lineIndex + 4];
                                        string[] channelInfoArr = new string[] { channelInfo1, channelInfo2, channelInfo3,  channelInfo4 };
                                        for (int i_channelInfo = 0; i_channelInfo < channelInfoArr.Length; i_channelInfo++)
                                        {
                                            // Field 0 of each line is skipped and fields 1 to 3
                                            // are stored, with no count check on the line. A line
                                            // with fewer than four fields throws and ends the read
                                            // in the outer catch. Extra fields are ignored.
                                            var dataArrSub1 = channelInfoArr[i_channelInfo].Split(',');
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTSUBTP_arr[i_channelInfo].enable = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTSUBTP_arr[i_channelInfo].theme = dataArrSub1[2];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTSUBTP_arr[i_channelInfo].qos = dataArrSub1[3];
                                        }
                                    }
                                    break;
                                }
                            // Publish topics follow the same layout as subscribe topics, with one
                            // more field per line.
                            case ReadATEnum.AT_MQTTPUBTP:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    var lineIndex = 0;
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else if (dataArr1.Length < lineIndex + 4 + 1)
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        // Same layout as the subscribe case: four lines after the
                                        // key line, needing at least lineIndex + 5 pieces.
                                        string channelInfo1 = dataArr1[lineIndex + 1];
                                        string channelInfo2 = dataArr1[lineIndex + 2];
                                        string channelInfo3 = dataArr1[lineIndex + 3];
                                        string channelInfo4 = dataArr1[lineIndex + 4];
                                        string[] channelInfoArr = new string[] { channelInfo1, channelInfo2, channelInfo3, channelInfo4 };
                                        for (int i_channelInfo = 0; i_channelInfo < channelInfoArr.Length; i_channelInfo++)
                                        {
                                            // Fields 1 to 4 go to enable, theme, qos and resv, so
                                            // each publish line needs at least five fields. A
                                            // shorter line throws into the outer catch, possibly
                                            // after earlier slots were already filled.
                                            var dataArrSub1 = channelInfoArr[i_channelInfo].Split(',');
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTPUBTP_arr[i_channelInfo].enable = dataArrSub1[1];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTPUBTP_arr[i_channelInfo].theme = dataArrSub1[2];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTPUBTP_arr[i_channelInfo].qos = dataArrSub1[3];
                                            UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTPUBTP_arr[i_channelInfo].resv = dataArrSub1[4];
                                        }
                                        Console.Write("MQTTPUBTP");
                                    }
                                    break;
                                }
                            // The whole remainder goes into MQTTSSLEN, without a split or count
                            // check.
                            case ReadATEnum.AT_SSLEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        UtilParam.devEntity.channelEntityArr[i_socket].mqttEntity.MQTTSSLEN = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                        Console.Write("MQTTSSLEN");
                                    }
                                    break;
                                }
                            // The next four cases each take a single field into devEntity.poll:
                            // enable, WKMOD, POLLWARN and POLLERRVALUE. Poll settings are
                            // device-wide, so i_socket plays no part.
                            case ReadATEnum.AT_POLLEN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.poll.enable = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // WKMOD, one field. Its mismatch message text differs slightly from
                            // the others.
                            case ReadATEnum.AT_WKMOD:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.poll.WKMOD = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // POLLWARN, one field, stored as text.
                            case ReadATEnum.AT_POLLWARN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.poll.POLLWARN = dataArrSub1[0];
                                            Console.Write("AT_POLLWARN");
                                        }
                                    }
                                    break;
                                }
                            // POLLERRVALUE, one field. An empty remainder passes and stores an
                            // empty string.
                            case ReadATEnum.AT_POLLERRVALUE:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败（参数长度不一致）.", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.poll.POLLERRVALUE = dataArrSub1[0];
                                            Console.Write("AT_POLLERRVALUE");
                                        }
                                    }
                                    break;
                                }
                            // Three fields go into poll.pollSmart: AutoOptPollingEnabled,
                            // MinInterval and MaxInterval. They are stored as text, with no check
                            // that the minimum is below the maximum.
                            case ReadATEnum.AT_POLLSMART:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.poll.pollSmart.AutoOptPollingEnabled = dataArrSub1[0];
                                            UtilParam.devEntity.poll.pollSmart.MinInterval = dataArrSub1[1];
                                            UtilParam.devEntity.poll.pollSmart.MaxInterval = dataArrSub1[2];
                                        }
                                    }
                                    break;
                                }
                            // Five fields in order: EachMessageInterval, Timeout,
                            // FullPollingInterval, UploadInterval and JsonFormat.
                            case ReadATEnum.AT_POLL:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 5)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.poll.EachMessageInterval = dataArrSub1[0];
                                            UtilParam.devEntity.poll.Timeout = dataArrSub1[1];
                                            UtilParam.devEntity.poll.FullPollingInterval = dataArrSub1[2];
                                            UtilParam.devEntity.poll.UploadInterval = dataArrSub1[3];
                                            UtilParam.devEntity.poll.JsonFormat = dataArrSub1[4];
                                        }
                                    }
                                    break;
                                }
                            // Five fields go into pollCrc: Polynomial, InitialValue,
                            // FinalXorValue, IsCrcInputReversed and IsCrcOutputReversed. They are
                            // kept as the strings the device sent, with no number parsing.
                            case ReadATEnum.AT_POLLCRC:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 5)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.poll.pollCrc.Polynomial = dataArrSub1[0];
                                            UtilParam.devEntity.poll.pollCrc.InitialValue = dataArrSub1[1];
                                            UtilParam.devEntity.poll.pollCrc.FinalXorValue = dataArrSub1[2];
                                            UtilParam.devEntity.poll.pollCrc.IsCrcInputReversed = dataArrSub1[3];
                                            UtilParam.devEntity.poll.pollCrc.IsCrcOutputReversed = dataArrSub1[4];
                                        }
                                    }
                                    break;
                                }
                            // Unlike every other case, this one neither splits lines nor looks for
                            // the key line. It removes three fixed pieces from the raw reply and
                            // keeps the rest, so commas and line breaks inside the value survive.
                            // No failure is ever logged.
                            case ReadATEnum.AT_POLLCUSTOMJSON:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    // Removes the echoed query and the blank line after it,
                                    // wherever they occur. If that exact text is absent, nothing
                                    // is removed and it stays in the stored value.
                                    string dataArrStr1 = readData.Replace("AT+POLLCUSTOMJSON?\r\n\r\n", "");
                                    // Removes the key prefix, and any repeat of it inside the
                                    // value as well.
                                    dataArrStr1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "");
                                    // Removes the trailing OK block. For example, with
                                    // KeyInstruction K,
                                    // "AT+POLLCUSTOMJSON?\r\n\r\n+K:{..}\r\n\r\nOK\r\n" leaves
                                    // {..}. A reply that ends differently keeps its tail in the
                                    // value.
                                    dataArrStr1 = dataArrStr1.Replace("\r\n\r\nOK\r\n", "");
                                    // An empty reply stores an empty string here, because no check
                                    // guards this assignment.
                                    UtilParam.devEntity.poll.pollCustomJson.UploadReferenceFormat = dataArrStr1;
                                  
                                    break;
                                }
                            // Builds the list of poll children that the later poll cases index by
                            // position. It sets UtilParam.pollChildsQty and replaces
                            // poll.pollChild with a new array of that size. The key-line search
                            // only sets lineIndex, because a missing key line is not reported in
                            // this case.
                            case ReadATEnum.AT_POLLITEM:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    // The child count is the number of pieces minus six. For
                                    // example, 10 pieces give 4 children. Fewer than six pieces
                                    // give a negative size, the array creation below throws, and
                                    // the read ends in the outer catch.
                                    UtilParam.pollChildsQty = dataArr1.Length - 6;
                                    // The new array replaces any children from before, and every
                                    // slot starts null.
                                    UtilParam.devEntity.poll.pollChild = new PollChild[UtilParam.pollChildsQty];
                                    string[] pollChildRsponse = new string[UtilParam.pollChildsQty];
                                    for (int i_pollChildRsponse = 0; i_pollChildRsponse < pollChildRsponse.Length; i_pollChildRsponse++)
                                    {
                                        // Takes the pieces that follow the key line in order. If
                                        // the key line was not found, lineIndex stays 0 and the pieces
                                        // are taken from index 1 on. If the reply has fewer pieces
                                        // than lineIndex + 1 + pollChildsQty, the index runs past the
                                        // end, which throws and ends the read in the outer catch.
                                        pollChildRsponse[i_pollChildRsponse] = dataArr1[lineIndex + 1 + i_pollChildRsponse];
                                    }
                                    // Parses the collected pieces in order. The first empty piece,
                                    // or the first piece without exactly seven fields, logs a
                                    // message and stops the loop. That slot and every later one
                                    // stay null.
                                    for (int i_pollChild = 0; i_pollChild < pollChildRsponse.Length; i_pollChild++)
                                    {
                                        dataArrStr1 = pollChildRsponse[i_pollChild];
                                        if (dataArrStr1.Equals(""))
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 7)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        // Every slot is still null here, because the array was
                                        // created just above, so each parsed piece gets a new
                                        // PollChild.
                                        if (UtilParam.devEntity.poll.pollChild[i_pollChild] == null)
                                        {
                                            UtilParam.devEntity.poll.pollChild[i_pollChild] = new PollChild();
                                        }
                                        // The seven fields are taken by position as Id, Enable,
                                        // Key, SlaveAddr, Code, RegisterAddress and VariableType.
                                        UtilParam.devEntity.poll.pollChild[i_pollChild].Id = dataArrSub1[0];
                                        UtilParam.devEntity.poll.pollChild[i_pollChild].Enable = dataArrSub1[1];
                                        UtilParam.devEntity.poll.pollChild[i_pollChild].Key = dataArrSub1[2];
                                        UtilParam.devEntity.poll.pollChild[i_pollChild].SlaveAddr = dataArrSub1[3];
                                        UtilParam.devEntity.poll.pollChild[i_pollChild].Code = dataArrSub1[4];
                                        UtilParam.devEntity.poll.pollChild[i_pollChild].RegisterAddress = dataArrSub1[5];
                                        UtilParam.devEntity.poll.pollChild[i_pollChild].VariableType = dataArrSub1[6];
                                    }
                                    break;
                                }
                            // Reads pollChildsQty lines after the key line and checks that each
                            // has exactly two fields. It stops at the first empty or malformed
                            // line after logging it.
                            case ReadATEnum.AT_POLLACTIVE:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    // The array length comes from pollChildsQty set by
                                    // AT_POLLITEM. Each piece after the key line is taken by
                                    // position, and a reply shorter than lineIndex + 1 + pollChildsQty
                                    // pieces throws and ends the read in the outer catch.
                                    string[] devPollActiveArr = new string[UtilParam.pollChildsQty];
                                    for (int i_pollActive = 0; i_pollActive < devPollActiveArr.Length; i_pollActive++)
                                    {
                                        devPollActiveArr[i_pollActive] = dataArr1[lineIndex + 1 + i_pollActive];
                                    }

                                    // An empty line counts as a failure here, so a blank line
                                    // inside the reply stops the check early.
                                    for (int i_pollActive = 0; i_pollActive < devPollActiveArr.Length; i_pollActive++)
                                    {
                                        dataArrStr1 = devPollActiveArr[i_pollActive];
                                        if (dataArrStr1.Equals(""))
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 2)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                    }
                                    break;
                                }
                            // Relies on AT_POLLITEM having run first: line n of this reply is
                            // applied to pollChild[n]. Field 0 is not stored; fields 1 and 2
                            // become Formula_k and Formula_b.
                            case ReadATEnum.AT_POLLFORMULA:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    // As in AT_POLLACTIVE, a reply with fewer than lineIndex + 1 +
                                    // pollChildsQty pieces throws while the lines are copied, and
                                    // the read ends in the outer catch.
                                    string[] devPollFormulaArr = new string[UtilParam.pollChildsQty];
                                    for (int i_pollFormula = 0; i_pollFormula < devPollFormulaArr.Length; i_pollFormula++)
                                    {
                                        devPollFormulaArr[i_pollFormula] = dataArr1[lineIndex + 1 + i_pollFormula];
                                    }

                                    // The first bad line stops the loop, and children after it
                                    // keep their Formula_k and Formula_b starting values.
                                    for (int i_pollFormula = 0; i_pollFormula < devPollFormulaArr.Length; i_pollFormula++)
                                    {
                                        dataArrStr1 = devPollFormulaArr[i_pollFormula];
                                        if (dataArrStr1.Equals(""))
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        // A slot left null because AT_POLLITEM stopped early makes
                                        // this assignment throw, which ends the read in the outer
                                        // catch.
                                        UtilParam.devEntity.poll.pollChild[i_pollFormula].Formula_k = dataArrSub1[1];
                                        UtilParam.devEntity.poll.pollChild[i_pollFormula].Formula_b = dataArrSub1[2];
                                    }
                                    break;
                                }
                            // Uses the same positional scheme as AT_POLLFORMULA. Fields 1 and 2
                            // become Warm_Min and Warm_Max of the child at the same index, and
                            // field 0 is not stored.
                            case ReadATEnum.AT_POLLITEMWARN:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    // This array is sized by pollChildsQty from AT_POLLITEM, so a
                                    // reply with more lines than children has its extra lines
                                    // ignored.
                                    string[] devPollItemArr = new string[UtilParam.pollChildsQty];
                                    for (int i_pollItem = 0; i_pollItem < devPollItemArr.Length; i_pollItem++)
                                    {
                                        devPollItemArr[i_pollItem] = dataArr1[lineIndex + 1 + i_pollItem];
                                    }

                                    for (int i_pollItem = 0; i_pollItem < devPollItemArr.Length; i_pollItem++)
                                    {
                                        dataArrStr1 = devPollItemArr[i_pollItem];
                                        if (dataArrStr1.Equals(""))
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        // As with the formula values, this line throws if the
                                        // matching child was never created.
                                        UtilParam.devEntity.poll.pollChild[i_pollItem].Warm_Min = dataArrSub1[1];
                                        UtilParam.devEntity.poll.pollChild[i_pollItem].Warm_Max = dataArrSub1[2];
                                    }
                                    break;
                                }
                            // The same scheme again, with fields 1 and 2 going to ReplacementKey
                            // and ReplacementVal of the child at the same position.
                            case ReadATEnum.AT_POLLREPLAY:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    string[] devPollReplayArr = new string[UtilParam.pollChildsQty];
                                    for (int i_pollReplay = 0; i_pollReplay < devPollReplayArr.Length; i_pollReplay++)
                                    {
                                        devPollReplayArr[i_pollReplay] = dataArr1[lineIndex + 1 + i_pollReplay];
                                    }

                                    for (int i_pollReplay = 0; i_pollReplay < devPollReplayArr.Length; i_pollReplay++)
                                    {
                                        dataArrStr1 = devPollReplayArr[i_pollReplay];
                                        if (dataArrStr1.Equals(""))
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        // The child must exist, or this throws into the outer
                                        // catch like the formula case.
                                        UtilParam.devEntity.poll.pollChild[i_pollReplay].ReplacementKey = dataArrSub1[1];
                                        UtilParam.devEntity.poll.pollChild[i_pollReplay].ReplacementVal = dataArrSub1[2];
                                    }
                                    break;
                                }
                            // Also positional, but the count check is a minimum of two fields
                            // rather than an exact count, because everything after field 0 is
                            // rebuilt into one template string.
                            case ReadATEnum.AT_POLLITEMREPLAY:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    var lineIndex = 0;
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            lineIndex = i_data;
                                            break;
                                        }
                                    }
                                    string[] devPollItemArr = new string[UtilParam.pollChildsQty];
                                    for (int i_pollItem = 0; i_pollItem < devPollItemArr.Length; i_pollItem++)
                                    {
                                        devPollItemArr[i_pollItem] = dataArr1[lineIndex + 1 + i_pollItem];
                                    }

                                    for (int i_pollItem = 0; i_pollItem < devPollItemArr.Length; i_pollItem++)
                                    {
                                        dataArrStr1 = devPollItemArr[i_pollItem];
                                        if (dataArrStr1.Equals(""))
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        // A line with no comma gives one field and is rejected,
                                        // which stops the loop. Any line with two or more fields
                                        // passes.
                                        if (dataArrSub1.Length < 2)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                            break;
                                        }
                                        string KeyValueTemplate = "";
                                        // Every field after the first is joined back with the commas
                                        // the split removed. For example, fields "2", "x" and "y" give
                                        // the template "x,y".
                                        for (int i_dataArrSub1 = 1; i_dataArrSub1 < dataArrSub1.Length; i_dataArrSub1++)
                                        {
                                            KeyValueTemplate += (i_dataArrSub1 > 1 ? "," : "") + dataArrSub1[i_dataArrSub1];
                                        }
                                        // A line of exactly two fields gives a template equal to
                                        // field 1 with no comma. An empty field 1 stores an empty
                                        // template.
                                        UtilParam.devEntity.poll.pollChild[i_pollItem].KeyValueTemplate = KeyValueTemplate;
                                    }
                                    break;
                                }
                            // Four fields go into devEntity.locate: Enable, UploadTarget,
                            // UploadInterval and LocationInterval. This is separate from AT_LOCA,
                            // which reads a position for the UI instead of storing it in
                            // devEntity.
                            case ReadATEnum.AT_LOCATION:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 4)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.locate.Enable = dataArrSub1[0];
                                            UtilParam.devEntity.locate.UploadTarget = dataArrSub1[1];
                                            UtilParam.devEntity.locate.UploadInterval = dataArrSub1[2];
                                            UtilParam.devEntity.locate.LocationInterval = dataArrSub1[3];
                                            Console.Write("AT_LOCATION");
                                        }
                                    }
                                    break;
                                }
                            // One field goes into devEntity.simUseMode, a device-wide value
                            // unaffected by the current channel pass.
                            case ReadATEnum.AT_SIMSWITCH:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.simUseMode = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // Three fields go into serialPortDataBuffer:
                            // serialPortDataBufferEnable, serialPortDataBufferCount and
                            // serialPortDataBufferSendInterval.
                            case ReadATEnum.AT_CACHE:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 3)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferEnable = dataArrSub1[0];
                                            UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferCount = dataArrSub1[1];
                                            UtilParam.devEntity.serialPortDataBuffer.serialPortDataBufferSendInterval = dataArrSub1[2];
                                            Console.Write("AT_CACHE");
                                        }
                                    }
                                    break;
                                }
                            // One field goes into pMCONF.PMMODE. The two PMCONF cases below share
                            // three target fields, so whichever of them parses later sets those.
                            case ReadATEnum.AT_PMMODE:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 1)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.pMCONF.PMMODE = dataArrSub1[0];
                                        }
                                    }
                                    break;
                                }
                            // Four fields: PINWAKEUP, UARTWAKEUP, PMPOWEROUT and PMHEARTBEAT.
                            case ReadATEnum.AT_PMCONF1:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 4)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.pMCONF.PINWAKEUP = dataArrSub1[0];
                                            UtilParam.devEntity.pMCONF.UARTWAKEUP = dataArrSub1[1];
                                            UtilParam.devEntity.pMCONF.PMPOWEROUT = dataArrSub1[2];
                                            UtilParam.devEntity.pMCONF.PMHEARTBEAT = dataArrSub1[3];
                                            Console.Write("AT_PMCONF1");
                                        }
                                    }
                                    break;
                                }
                            // Six fields. The first three go to the same pMCONF fields that
                            // AT_PMCONF1 writes, followed by PMAUTOSLEEP, PMWAKETIM and
                            // PMSLEEPTIM. If both orders are in the list and both parse, the later
                            // one decides PINWAKEUP, UARTWAKEUP and PMPOWEROUT.
                            case ReadATEnum.AT_PMCONF2:
                                {
                                    if (UtilParam.is_show_progressBar_text) mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[index_i].info_str + "完成.", Colors.Blue);
                                    string[] dataArr1 = readData.Replace("\r\n", "∷").Split('∷');
                                    string dataArrStr1 = "";
                                    for (int i_data = 0; i_data < dataArr1.Length; i_data++)
                                    {
                                        if (dataArr1[i_data].IndexOf("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":") != -1)
                                        {
                                            dataArrStr1 = dataArr1[i_data];
                                            break;
                                        }
                                    }
                                    if (dataArrStr1.Equals(""))
                                    {
                                        UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", System.Windows.Media.Brushes.Red);
                                    }
                                    else
                                    {
                                        string[] dataArrSub1 = dataArrStr1.Replace("+" + UtilParam.ReadATOrderList[index_i].KeyInstruction + ":", "").Split(',');
                                        if (dataArrSub1.Length != 6)
                                        {
                                            UIUtil.AddDebugText("获取" + UtilParam.ReadATOrderList[i].info_str + "失败(参数长度不一致).", System.Windows.Media.Brushes.Red);
                                        }
                                        else
                                        {
                                            UtilParam.devEntity.pMCONF.PINWAKEUP = dataArrSub1[0];
                                            UtilParam.devEntity.pMCONF.UARTWAKEUP = dataArrSub1[1];
                                            UtilParam.devEntity.pMCONF.PMPOWEROUT = dataArrSub1[2];
                                            UtilParam.devEntity.pMCONF.PMAUTOSLEEP = dataArrSub1[3];
                                            UtilParam.devEntity.pMCONF.PMWAKETIM = dataArrSub1[4];
                                            UtilParam.devEntity.pMCONF.PMSLEEPTIM = dataArrSub1[5];
                                            Console.Write("AT_PMCONF2");
                                        }
                                    }
                                    break;
                                }
                        }
                        // Runs after the last order of the per-channel block has been handled,
                        // whether or not its reply was accepted.
                        if (i == end_socket_index)
                        {
                            Console.WriteLine(UtilParam.ReadATOrderList[i]);
                            // Moves on to the next channel. After the fifth pass i_socket is 5,
                            // equal to socketStr.Length, so the loop continues with the orders
                            // after the block.
                            i_socket++;
                            if (i_socket >= socketStr.Length)
                            {
                                Console.WriteLine(UtilParam.ReadATOrderList[i]);
                            }
                            else
                            {
                                // Setting i one below the block start makes the loop's i++ land on
                                // start_socket_index, which triggers the channel switch again. For
                                // example, with the block at 10 to 20, i becomes 9 after order 20,
                                // and the next iteration is order 10 with i_socket one higher.
                                i = start_socket_index - 1;
                            }
                        }


                        // Pauses after each successful order before the next one is sent.
                        Util.delayMs(UtilParam.packageIntervalPeriod);
                    }
                    else
                    {
                        int ringBufferRevCount = UtilParam.ringBufferRev.Count;
                        // A failed writeAT ends the whole read at this order. Values parsed so far
                        // stay in devEntity, but the final UI refresh, SetParameterValues and the
                        // record copy are skipped.
                        mainWindow_.write_lb_status("获取" + UtilParam.ReadATOrderList[i].info_str + "失败.", Colors.Red);
                        setBtnEnable(mainWindow_, true);
                        UtilParam.workStatus = 0;
                        return;
                    }
                }
                // Reached only when the loop runs to the end, with every order sent and every
                // channel switch successful.
                UtilParam.is_uart_rev_show = true;
                Console.WriteLine(DebugParam.readCount.ToString());
                // The inner catch drops errors from these UI calls, so the remaining steps after
                // the Invoke still run.
                mainWindow_.Dispatcher.Invoke(new Action(delegate
                {
                    try
                    {
                        // Going through index 1 first means index 0 is set as a change even when
                        // it was already selected.
                        mainWindow_.ChannelSelection.SelectedIndex = 1;
                        mainWindow_.ChannelSelection.SelectedIndex = 0;
                        // The click handler is called directly with a null sender and null
                        // arguments, so it must not rely on either.
                        mainWindow_.Rb_channel_a_Click(null, null);
                        // A row height of 0 collapses the row that holds the progress bar now that
                        // the read is done.
                        mainWindow_.ProgressBar_set.Height = new GridLength(0);
                        // Also called directly with null arguments, after the progress row has
                        // been collapsed.
                        mainWindow_.DevCodeSet_SizeChanged(null,null);
                    }
                    catch (Exception) { }
                }));
                // SetParameterValues runs once devEntity holds the whole read and the UI steps
                // above have finished.
                SetParameterValues();
                // devEntitRecordConfig receives Util.DeepCopy of the values just read. It is set
                // only on this success path, so an aborted or failed read leaves the previous
                // record in place.
                UtilParam.devEntitRecordConfig = Util.DeepCopy(UtilParam.devEntity);
                mainWindow_.write_lb_status("获取设备信息完成.", System.Windows.Media.Colors.Blue);
                setBtnEnable(mainWindow_, true);
                UtilParam.workStatus = 0;
            }
            catch (System.Exception ex)
            {
                // Any exception in the read ends up here: index errors from replies with too few
                // fields or lines, a negative poll child count, or a missing poll child. devEntity
                // keeps the partly filled new entity, and devEntitRecordConfig is not updated.
                UtilParam.is_uart_rev_show = true;
                Console.WriteLine(ex.Message + ">>>");
                // The exception text goes only to the console; the user sees a general failure
                // message.
                mainWindow_.write_lb_status("获取设备信息异常.", System.Windows.Media.Colors.Red);
                setBtnEnable(mainWindow_, true);
                UtilParam.workStatus = 0;
                return;
            }


        }







    }
}
