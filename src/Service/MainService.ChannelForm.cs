/*
 * Copies one channel's stored settings from UtilParam.devEntity into the main window's channel
 * form, so the form shows the channel at the given index. change_channel walks the parts of
 * channelEntityArr[channel_index] in a fixed order: TCP target and backup, HTTP, WebSocket,
 * register pack, jump pack, then MQTT with its subscribe, publish and will entries. It turns
 * stored strings such as "ON", "TCP" or "1" into check states, combo box indexes or text. Every
 * control write goes through mainWindow_.Dispatcher.Invoke, which runs the delegate on the UI
 * thread and blocks the caller until it returns, so the writes land in source order and later
 * steps can read controls set by earlier ones. The method finishes by calling setConStatus, which
 * is reached only when no exception escapes the earlier steps.
 */
using MiniDtu_Pro.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Drawing;
using System.Windows.Controls.Primitives;
using MiniDtu_Pro.Entity;
using ZXing.Common;
using ZXing.QrCode;
using ZXing;


namespace MiniDtu_Pro.Service
{
    partial class MainService
    {
        /// <summary>
        /// Loads the channel at channel_index into the form controls, one setting at a time.
        /// Because every UI write is wrapped in Dispatcher.Invoke, a worker thread can call this
        /// directly. channel_index must be within channelEntityArr's bounds. Otherwise the array
        /// access in the guard throws, the outer catch ends the call and no control is touched.
        /// Each mapping compares strings with Equals, which is ordinal and case-sensitive, so "on"
        /// does not count as "ON".
        /// </summary>
        public static void change_channel(int channel_index)
        {
            // This try catches anything thrown on the calling thread outside the per-control
            // delegates. Examples are an out-of-range channel_index, or a null sub-entity or null
            // string field whose Equals is called here. Such an exception skips every later step,
            // including setConStatus. The form then stays partly updated: controls written before
            // the failure show the new channel, and the rest keep their old values.
            try
            {
                // The guard needs the device, the channel slot, its tcpEntity and that entity's
                // serverIp to be non-null. If any of them is null, the whole block is skipped and
                // the method goes straight to setConStatus, so the form keeps showing whatever it
                // showed before. The guard does not cover httpEntity, webSocketEntity,
                // registerPackEntity, jumpPackEntity or mqttEntity. A null in one of those throws
                // when it is first read below.
                if (UtilParam.devEntity != null && UtilParam.devEntity.channelEntityArr[channel_index] != null && UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity != null && UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.serverIp != null)
                {
                    // Only the exact string "ON" selects index 1 of channel_send_info_enable; any
                    // other non-null text selects index 0. A null send_info_enable throws here,
                    // outside any delegate, and is handled by the outer catch.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].send_info_enable.Equals("ON"))
                    {
                        // Invoke is synchronous, so this call returns only after the UI thread has
                        // applied the selection. The empty catch inside the delegate discards any
                        // exception from the assignment, which keeps one failing control from
                        // stopping the remaining steps. The same pattern is used for every
                        // dispatcher call in this method.
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.channel_send_info_enable.SelectedIndex = 1;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.channel_send_info_enable.SelectedIndex = 0;
                            }
                            catch (Exception) { }
                        }));
                    }

                    // serverIp is known to be non-null from the guard. port is read on the UI
                    // thread inside the delegate, so a problem reading it is swallowed by the
                    // inner catch rather than reaching the outer one.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.HttpTargetAddr.Text = UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.serverIp;
                            mainWindow_.HttpTargetPort.Text = UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.port;
                        }
                        catch (Exception) { }

                    }));


                    // -1 means the stored type matched neither known value. Only "TCP" and "UDP"
                    // are recognised, mapped to indexes 0 and 1 of HttpConType.
                    int selectTypeIndex = -1;
                    if (UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.type.Equals("TCP"))
                        selectTypeIndex = 0;
                    else if (UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.type.Equals("UDP"))
                        selectTypeIndex = 1;

                    // For an unrecognised type, HttpConType is left untouched and keeps the
                    // selection it had before this call. That matters later, because the TCP
                    // branch of the mode selection reads HttpConType.SelectedIndex back.
                    if (selectTypeIndex != -1)
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpConType.SelectedIndex = selectTypeIndex;
                            }
                            catch (Exception) { }

                        }));
                    }


                    // The primary TCP backup checkbox is checked only for the exact "ON"; a null
                    // backUpEnable throws to the outer catch.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.backUpEnable.Equals("ON"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpBackupEnable.IsChecked = true;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpBackupEnable.IsChecked = false;
                            }
                            catch (Exception) { }
                        }));
                    }
                    // The backup connection type is written as raw text, unlike the primary type
                    // above, which is mapped to a SelectedIndex. The three backup fields are read
                    // inside the delegate, so a null tcpEntity field here is swallowed rather than
                    // aborting the method.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.HttpBackUpConType.Text = UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.backUptype;
                            mainWindow_.HttpBackUpTargetPort.Text = UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.backUpport;
                            mainWindow_.HttpBackUpTargetAddr.Text = UtilParam.devEntity.channelEntityArr[channel_index].tcpEntity.backUpserverIp;

                        }
                        catch (Exception) { }

                    }));

                    // These two HTTP values are copied into locals on the calling thread before
                    // the delegate runs. A null httpEntity therefore throws here and reaches the
                    // outer catch, skipping everything after this point, including setConStatus.
                    string serverIp = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.serverIp;
                    string port = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.port;
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.HttpServerIp.Text = serverIp;
                            mainWindow_.HttpServerPort.Text = port;
                        }
                        catch (Exception) { }

                    }));

                    // method is read now and compared outside the delegate. A null method passes
                    // this line, but its Equals call a few lines below throws to the outer catch.
                    string method = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.method;
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            // HttpMethod is reset to index 0 first, so any method other than "GET"
                            // or "POST" ends up showing index 0 rather than a leftover selection.
                            // For example, a stored "PUT" leaves index 0, while "POST" overwrites
                            // it with 1 in the next step.
                            mainWindow_.HttpMethod.SelectedIndex = 0;
                        }
                        catch (Exception) { }

                    }));
                    // An empty method skips the mapping, and the reset above already chose index
                    // 0. The GET branch sets the same index again, so only POST changes the
                    // outcome.
                    if (!method.Equals(""))
                    {
                        if (method.Equals("GET"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.HttpMethod.SelectedIndex = 0;
                                }
                                catch (Exception) { }

                            }));
                        }
                        else if (method.Equals("POST"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.HttpMethod.SelectedIndex = 1;
                                }
                                catch (Exception) { }

                            }));
                        }
                    }

                    // urlContent is captured on the calling thread. Both branches write the text
                    // box, so a stored empty URL clears it and no previous channel's URL stays
                    // visible. A null URL throws at the Equals check below and goes to the outer
                    // catch.
                    string urlContent = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.URL;
                    if (!urlContent.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpUrlContent.Text = urlContent;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpUrlContent.Text = "";
                            }
                            catch (Exception) { }

                        }));
                    }

                    // pk maps "OFF" to index 0 and "ON" to index 1 of HttpHeadMode, and an empty
                    // value also gives 0. Any other non-empty value, such as "on", matches no
                    // branch and leaves HttpHeadMode at its previous selection.
                    string pk = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.pk;
                    if (!pk.Equals(""))
                    {
                        if (pk.Equals("OFF"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.HttpHeadMode.SelectedIndex = 0;
                                }
                                catch (Exception) { }

                            }));
                        }
                        else if (pk.Equals("ON"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.HttpHeadMode.SelectedIndex = 1;
                                }
                                catch (Exception) { }
                            }));
                        }
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpHeadMode.SelectedIndex = 0;
                            }
                            catch (Exception) { }

                        }));
                    }

                    // The timeout is shown as text exactly as stored, with no parsing or range
                    // check. An empty value clears the box; a null value throws at Equals and
                    // reaches the outer catch.
                    string tim = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.tim;
                    if (!tim.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpTimeOut.Text = tim;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpTimeOut.Text = "";
                            }
                            catch (Exception) { }

                        }));
                    }

                    // The header text is copied unchanged. Both branches write the box, so
                    // switching to a channel with no header clears the old one.
                    string head = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.head;
                    if (!head.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpHeader.Text = head;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpHeader.Text = "";
                            }
                            catch (Exception) { }

                        }));
                    }


                    // The HTTP backup checkbox is separate from the TCP one above and is checked
                    // only for exactly "ON" in httpEntity.backUpEnable.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.backUpEnable.Equals("ON"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpHBackupEnable.IsChecked = true;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.HttpHBackupEnable.IsChecked = false;
                            }
                            catch (Exception) { }

                        }));
                    }
                    // Only the HTTP backup address is shown; it is read on the UI thread, so a
                    // failure here is swallowed by the inner catch.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.HttpHBackUpServerIp.Text = UtilParam.devEntity.channelEntityArr[channel_index].httpEntity.backUpServerIp;
                        }
                        catch (Exception) { }

                    }));
                    // Unlike the HTTP fields, the WebSocket fields are checked for null before
                    // Equals. A null value therefore takes the else branch instead of throwing. A
                    // null webSocketEntity still throws on this read.
                    string pack_type = UtilParam.devEntity.channelEntityArr[channel_index].webSocketEntity.pack_type;
                    if (pack_type != null && !pack_type.Equals(""))
                    {
                        // Only "TXT" selects index 1 of WebsocketPackType. Every other non-empty
                        // value falls to the default case and selects 0, the same as an empty or
                        // null pack_type. For example, "HEX" or "BIN" both show index 0.
                        switch (pack_type)
                        {
                            case "TXT":
                                mainWindow_.Dispatcher.Invoke(new Action(delegate
                                {
                                    try
                                    {
                                        mainWindow_.WebsocketPackType.SelectedIndex = 1;
                                    }
                                    catch (Exception) { }

                                }));
                                break;
                            default:
                                mainWindow_.Dispatcher.Invoke(new Action(delegate
                                {
                                    try
                                    {
                                        mainWindow_.WebsocketPackType.SelectedIndex = 0;
                                    }
                                    catch (Exception) { }

                                }));
                                break;

                        }
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.WebsocketPackType.SelectedIndex = 0;
                            }
                            catch (Exception) { }

                        }));
                    }


                    // A null or empty main URL clears WebsocketMainUrl, so the box never keeps the
                    // previous channel's address.
                    string main_server_url = UtilParam.devEntity.channelEntityArr[channel_index].webSocketEntity.main_server_url;
                    if (main_server_url != null && !main_server_url.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.WebsocketMainUrl.Text = main_server_url;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.WebsocketMainUrl.Text = "";
                            }
                            catch (Exception) { }

                        }));
                    }

                    // The backup URL follows the same rule: a null or empty value becomes an empty
                    // text box.
                    string backups_server_url = UtilParam.devEntity.channelEntityArr[channel_index].webSocketEntity.backups_server_url;
                    if (backups_server_url != null && !backups_server_url.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.WebsocketBakupUrl.Text = backups_server_url;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.WebsocketBakupUrl.Text = "";
                            }
                            catch (Exception) { }

                        }));
                    }

                    // WebsocketMainUrlEnable is driven by backups_server_enable, checked only for
                    // exactly "ON". There is no null check here, so a null backups_server_enable
                    // throws to the outer catch, even though the URL fields above tolerate null.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].webSocketEntity.backups_server_enable.Equals("ON"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.WebsocketMainUrlEnable.IsChecked = true;
                            }
                            catch (Exception) { }

                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.WebsocketMainUrlEnable.IsChecked = false;
                            }
                            catch (Exception) { }

                        }));
                    }


                    // Register pack enable maps "OFF" to unchecked and "ON" to checked; null or
                    // empty also unchecks. Any other non-empty string matches no branch and leaves
                    // RegisterPackEnable as it was.
                    string enable = UtilParam.devEntity.channelEntityArr[channel_index].registerPackEntity.enable;
                    if (enable != null && !enable.Equals(""))
                    {
                        if (enable.Equals("OFF"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.RegisterPackEnable.IsChecked = false;
                                }
                                catch (Exception) { }

                            }));
                        }
                        else if (enable.Equals("ON"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.RegisterPackEnable.IsChecked = true;
                                }
                                catch (Exception) { }
                            }));
                        }
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.RegisterPackEnable.IsChecked = false;
                            }
                            catch (Exception) { }

                        }));
                    }

                    // The send type maps LINK to 0, DATA to 1 and LINK&DATA to 2 in
                    // RegisterSendType. Unlike most mappings here, an unrecognised non-empty value
                    // is reset to 0 rather than left unchanged. For example, "DATA" selects 1,
                    // while "link" selects 0 because the comparison is case-sensitive.
                    string sendType = UtilParam.devEntity.channelEntityArr[channel_index].registerPackEntity.sendType;
                    if (sendType != null && !sendType.Equals(""))
                    {
                        if (sendType.Equals("LINK"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.RegisterSendType.SelectedIndex = 0;
                                }
                                catch (Exception) { }
                            }));
                        }
                        else if (sendType.Equals("DATA"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.RegisterSendType.SelectedIndex = 1;
                                }
                                catch (Exception) { }
                            }));
                        }
                        else if (sendType.Equals("LINK&DATA"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.RegisterSendType.SelectedIndex = 2;
                                }
                                catch (Exception) { }
                            }));
                        }
                        else
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.RegisterSendType.SelectedIndex = 0;
                                }
                                catch (Exception) { }
                            }));
                        }
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.RegisterSendType.SelectedIndex = 0;
                            }
                            catch (Exception) { }

                        }));
                    }

                    // The content type maps ICCID to 0, IMEI to 1 and USER to 2 in
                    // RegisterDataType.
                    string contentType = UtilParam.devEntity.channelEntityArr[channel_index].registerPackEntity.contentType;
                    if (contentType != null && !contentType.Equals(""))
                    {
                        // -1 marks a value that matched none of the three cases; in that case the
                        // control is not written at all.
                        int RegisterDataType_index = -1;
                        switch (contentType)
                        {
                            case "ICCID":
                                RegisterDataType_index = 0;
                                break;
                            case "IMEI":
                                RegisterDataType_index = 1;
                                break;
                            case "USER":
                                RegisterDataType_index = 2;
                                break;
                        }
                        // For an unknown non-empty content type, RegisterDataType keeps its
                        // previous selection. Only a null or empty value forces index 0 through
                        // the else branch.
                        if (RegisterDataType_index != -1)
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.RegisterDataType.SelectedIndex = RegisterDataType_index;
                                }
                                catch (Exception) { }
                            }));
                        }

                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.RegisterDataType.SelectedIndex = 0;
                            }
                            catch (Exception) { }

                        }));
                    }

                    // The custom register data is shown as stored; a null or empty value clears
                    // RegisterData.
                    string RegisterData = UtilParam.devEntity.channelEntityArr[channel_index].registerPackEntity.custInfo;
                    if (RegisterData != null && !RegisterData.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.RegisterData.Text = RegisterData;
                            }
                            catch (Exception) { }
                        }));

                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.RegisterData.Text = "";
                            }
                            catch (Exception) { }
                        }));
                    }

                    // Only the exact text "True" checks RegisterDataHEX, so "true" or "ON" leave
                    // it unchecked. A null isHex throws to the outer catch because it has no null
                    // check.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].registerPackEntity.isHex.Equals("True"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.RegisterDataHEX.IsChecked = true;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.RegisterDataHEX.IsChecked = false;
                            }
                            catch (Exception) { }
                        }));
                    }
                    // Jump pack enable follows the same rule as register enable. "OFF" or
                    // null/empty unchecks, "ON" checks, and any other string leaves JumpPackEnable
                    // unchanged.
                    string jumpEnable = UtilParam.devEntity.channelEntityArr[channel_index].jumpPackEntity.enable;
                    if (jumpEnable != null && !jumpEnable.Equals(""))
                    {
                        if (jumpEnable.Equals("OFF"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.JumpPackEnable.IsChecked = false;
                                }
                                catch (Exception) { }
                            }));
                        }
                        else if (jumpEnable.Equals("ON"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.JumpPackEnable.IsChecked = true;
                                }
                                catch (Exception) { }
                            }));
                        }
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpPackEnable.IsChecked = false;
                            }
                            catch (Exception) { }
                        }));
                    }


                    // The interval is displayed as text without validation; null or empty clears
                    // JumpSendInterval.
                    string jumpInterval = UtilParam.devEntity.channelEntityArr[channel_index].jumpPackEntity.interval;
                    if (jumpInterval != null && !jumpInterval.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpSendInterval.Text = jumpInterval;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpSendInterval.Text = "";
                            }
                            catch (Exception) { }
                        }));
                    }

                    // "COM" selects 0 and "NET" selects 1 in JumpSendType, and null or empty
                    // selects 0. An unrecognised non-empty value leaves the previous selection,
                    // unlike the register send type, which resets to 0.
                    string jumpSendType = UtilParam.devEntity.channelEntityArr[channel_index].jumpPackEntity.sendType;
                    if (jumpSendType != null && !jumpSendType.Equals(""))
                    {
                        if (jumpSendType.Equals("COM"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.JumpSendType.SelectedIndex = 0;
                                }
                                catch (Exception) { }
                            }));
                        }
                        else if (jumpSendType.Equals("NET"))
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.JumpSendType.SelectedIndex = 1;
                                }
                                catch (Exception) { }
                            }));

                        }
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpSendType.SelectedIndex = 0;
                            }
                            catch (Exception) { }
                        }));
                    }


                    // The jump data type accepts the three register content types plus LBS and
                    // GPS, mapped in order to indexes 0 to 4. For example, "GPS" selects index 4,
                    // while an unknown value such as "TEMP" keeps the -1 sentinel and skips the
                    // write.
                    string data_type = UtilParam.devEntity.channelEntityArr[channel_index].jumpPackEntity.data_type;
                    if (data_type != null && !data_type.Equals(""))
                    {
                        int data_type_index = -1;
                        switch (data_type)
                        {
                            case "ICCID":
                                data_type_index = 0;
                                break;
                            case "IMEI":
                                data_type_index = 1;
                                break;
                            case "USER":
                                data_type_index = 2;
                                break;
                            case "LBS":
                                data_type_index = 3;
                                break;
                            case "GPS":
                                data_type_index = 4;
                                break;
                        }
                        // Only a recognised data type writes JumpDataType. Unknown non-empty
                        // values leave it unchanged; null or empty is forced to 0 in the else
                        // branch.
                        if (data_type_index != -1)
                        {
                            mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                                try
                                {
                                    mainWindow_.JumpDataType.SelectedIndex = data_type_index;
                                }
                                catch (Exception) { }
                            }));
                        }
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpDataType.SelectedIndex = 0;
                            }
                            catch (Exception) { }
                        }));
                    }

                    // The jump payload is shown as stored; null or empty clears JumpData.
                    string data = UtilParam.devEntity.channelEntityArr[channel_index].jumpPackEntity.data;
                    if (data != null && !data.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpData.Text = data;
                            }
                            catch (Exception) { }
                        }));

                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                            {
                            try
                            {
                                mainWindow_.JumpData.Text = "";
                            }
                            catch (Exception) { }
                        }));
                    }

                    // As with the register pack, only the exact "True" checks JumpDataHEX, and a
                    // null isHex throws to the outer catch.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].jumpPackEntity.isHex.Equals("True"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpDataHEX.IsChecked = true;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.JumpDataHEX.IsChecked = false;
                            }
                            catch (Exception) { }
                        }));
                    }

                    // The MQTT server address and port are read inside the delegate. A null
                    // mqttEntity here is swallowed by the inner catch, but the next read, on the
                    // calling thread, will throw and reach the outer catch.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.MqttServerIp.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSVRIP;
                            mainWindow_.MqttServerPort.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSVRPORT;
                        }
                        catch (Exception) { }
                    }));
                    // Each optional MQTT text field is null-checked before Equals and shows an
                    // empty box for null or empty input, so stale values from another channel are
                    // cleared.
                    string MQTTUSER = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTUSER;
                    if (MQTTUSER != null && !MQTTUSER.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttUsername.Text = MQTTUSER;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttUsername.Text = "";
                            }
                            catch (Exception) { }
                        }));
                    }

                    // The stored MQTTPSW value is copied as plain text into MqttPwd, with the same
                    // null-or-empty-to-empty rule.
                    string MqttPwd = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPSW;
                    if (MqttPwd != null && !MqttPwd.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttPwd.Text = MqttPwd;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttPwd.Text = "";
                            }
                            catch (Exception) { }
                        }));
                    }

                    // The client id follows the same rule: any non-empty value is shown as is,
                    // otherwise the box is cleared.
                    string MqttClientId = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTCID;
                    if (MqttClientId != null && !MqttClientId.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttClientId.Text = MqttClientId;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttClientId.Text = "";
                            }
                            catch (Exception) { }
                        }));
                    }

                    // The keep-alive value is shown as text without any numeric parsing or range
                    // check.
                    string MqttKeepLive = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MqttKeepLive;
                    if (MqttKeepLive != null && !MqttKeepLive.Equals(""))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttKeepLive.Text = MqttKeepLive;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttKeepLive.Text = "";
                            }
                            catch (Exception) { }
                        }));
                    }
                    // Clear-session is stored as "1" for checked; any other non-null value,
                    // including "ON", unchecks MqttClearSession. A null value throws to the outer
                    // catch.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MqttClearSession.Equals("1"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttClearSession.IsChecked = true;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttClearSession.IsChecked = false;
                            }
                            catch (Exception) { }
                        }));
                    }

                    // This certificate verification combo box lives on mainWindow_.otherSetFrm,
                    // not directly on the main window. "PEER" selects 1, "ALL" selects 2, and
                    // anything else non-null selects 0. The value has no null check, so a null
                    // mode throws at the first Equals.
                    string MQTTSSLCRTVerificationMode = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSSLCRTVerificationMode;
                    if (MQTTSSLCRTVerificationMode.Equals("PEER"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.otherSetFrm.MQTTSSLCRTVerificationMode.SelectedIndex = 1;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else if (MQTTSSLCRTVerificationMode.Equals("ALL"))
                    {

                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.otherSetFrm.MQTTSSLCRTVerificationMode.SelectedIndex = 2;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.otherSetFrm.MQTTSSLCRTVerificationMode.SelectedIndex = 0;
                            }
                            catch (Exception) { }
                        }));
                    }



                    // Besides the checkbox, the label MQTTSSLENSet is coloured blue when SSL is
                    // "ON" and gray otherwise. Both changes happen in one delegate, so the colour
                    // always matches the check state. If the checkbox assignment throws, neither
                    // change applies.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSSLEN.Equals("ON"))
                    {

                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MQTTSSLEN.IsChecked = true;
                                mainWindow_.MQTTSSLENSet.Foreground = System.Windows.Media.Brushes.Blue;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {

                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MQTTSSLEN.IsChecked = false;
                                mainWindow_.MQTTSSLENSet.Foreground = System.Windows.Media.Brushes.Gray;
                            }
                            catch (Exception) { }
                        }));
                    }

                    // The MQTT backup checkbox is checked only for exactly "ON"; a null
                    // MqttBackupEnable throws to the outer catch.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MqttBackupEnable.Equals("ON"))
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttBackupEnable.IsChecked = true;
                            }
                            catch (Exception) { }
                        }));
                    }
                    else
                    {
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.MqttBackupEnable.IsChecked = false;
                            }
                            catch (Exception) { }
                        }));
                    }
                    // The backup server address and port are written together. If the first
                    // assignment throws, the port is skipped as well, because both share one inner
                    // try.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            mainWindow_.MqttBackUpServerIp.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MqttBackUpServerIp;
                            mainWindow_.MqttBackUpServerPort.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MqttBackUpPort;
                        }
                        catch (Exception) { }
                    }));
                    // All four subscriptions are filled inside a single try. An exception partway
                    // through, such as an MQTTSUBTP_arr shorter than four entries or a null
                    // enable, stops the remaining subscriptions, while the ones already written
                    // stay updated. Indexes 0 to 3 of the array map one-to-one to the controls
                    // numbered 1 to 4.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            // Each subscription switch is checked only when its entry's enable is
                            // exactly "ON".
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[0].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTSUB1Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB1Switch.IsChecked = false;
                            }
                            // The topic text is copied unchanged from the entry's theme field.
                            mainWindow_.MQTTSUB1Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[0].theme;
                            // QoS strings map "1" to index 1 and "2" to index 2; any other value,
                            // such as "0" or an empty string, selects index 0. For example, a
                            // stored "2" shows the third item of MQTTSUB1Qos. The same three-way
                            // mapping is repeated for every subscription, publish entry and the
                            // will.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[0].qos.Equals("1"))
                            {
                                mainWindow_.MQTTSUB1Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[0].qos.Equals("2"))
                            {
                                mainWindow_.MQTTSUB1Qos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB1Qos.SelectedIndex = 0;
                            }
                            // The second subscription uses MQTTSUBTP_arr[1] with the same enable,
                            // topic and QoS rules as the first.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[1].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTSUB2Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB2Switch.IsChecked = false;
                            }
                            mainWindow_.MQTTSUB2Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[1].theme;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[1].qos.Equals("1"))
                            {
                                mainWindow_.MQTTSUB2Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[1].qos.Equals("2"))
                            {
                                mainWindow_.MQTTSUB2Qos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB2Qos.SelectedIndex = 0;
                            }

                            // The third subscription reads MQTTSUBTP_arr[2]; an exception here
                            // leaves subscription four untouched.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[2].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTSUB3Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB3Switch.IsChecked = false;
                            }
                            mainWindow_.MQTTSUB3Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[2].theme;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[2].qos.Equals("1"))
                            {
                                mainWindow_.MQTTSUB3Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[2].qos.Equals("2"))
                            {
                                mainWindow_.MQTTSUB3Qos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB3Qos.SelectedIndex = 0;
                            }

                            // The fourth subscription uses index 3, the last entry the form shows.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[3].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTSUB4Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB4Switch.IsChecked = false;
                            }
                            mainWindow_.MQTTSUB4Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[3].theme;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[3].qos.Equals("1"))
                            {
                                mainWindow_.MQTTSUB4Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTSUBTP_arr[3].qos.Equals("2"))
                            {
                                mainWindow_.MQTTSUB4Qos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTSUB4Qos.SelectedIndex = 0;
                            }
                        }
                        catch (Exception) { }
                    }));

                    // The publish entries share one try the same way the subscriptions do, so a
                    // failure on one entry skips the later ones but keeps the earlier writes. Each
                    // publish entry sets a switch, a topic, a QoS and a retain-style Reserve
                    // selection.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            // The publish switch is checked only for an exact "ON" in the entry's
                            // enable.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[0].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTPUB1Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB1Switch.IsChecked = false;
                            }
                            mainWindow_.MQTTPUB1Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[0].theme;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[0].qos.Equals("1"))
                            {
                                mainWindow_.MQTTPUB1Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[0].qos.Equals("2"))
                            {
                                mainWindow_.MQTTPUB1Qos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB1Qos.SelectedIndex = 0;
                            }
                            // resv maps "1" to index 1 of the Reserve combo box; every other value
                            // selects 0.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[0].resv.Equals("1"))
                            {
                                mainWindow_.MQTTPUB1Reserve.SelectedIndex = 1;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB1Reserve.SelectedIndex = 0;
                            }


                            // The second publish entry reads MQTTPUBTP_arr[1] and applies the same
                            // four mappings.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[1].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTPUB2Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB2Switch.IsChecked = false;
                            }
                            mainWindow_.MQTTPUB2Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[1].theme;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[1].qos.Equals("1"))
                            {
                                mainWindow_.MQTTPUB2Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[1].qos.Equals("2"))
                            {
                                mainWindow_.MQTTPUB2Qos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB2Qos.SelectedIndex = 0;
                            }
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[1].resv.Equals("1"))
                            {
                                mainWindow_.MQTTPUB2Reserve.SelectedIndex = 1;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB2Reserve.SelectedIndex = 0;
                            }


                            // The third publish entry reads MQTTPUBTP_arr[2]; the mappings are the
                            // same as for the entries above.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[2].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTPUB3Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB3Switch.IsChecked = false;
                            }
                            mainWindow_.MQTTPUB3Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[2].theme;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[2].qos.Equals("1"))
                            {
                                mainWindow_.MQTTPUB3Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[2].qos.Equals("2"))
                            {
                                mainWindow_.MQTTPUB3Qos.SelectedIndex = 2;
                            }

                            else
                            {
                                mainWindow_.MQTTPUB3Qos.SelectedIndex = 0;
                            }
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[2].resv.Equals("1"))
                            {
                                mainWindow_.MQTTPUB3Reserve.SelectedIndex = 1;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB3Reserve.SelectedIndex = 0;
                            }

                            // The fourth publish entry reads MQTTPUBTP_arr[3], the last one shown
                            // on the form.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[3].enable.Equals("ON"))
                            {
                                mainWindow_.MQTTPUB4Switch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB4Switch.IsChecked = false;
                            }
                            mainWindow_.MQTTPUB4Theme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[3].theme;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[3].qos.Equals("1"))
                            {
                                mainWindow_.MQTTPUB4Qos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[3].qos.Equals("2"))
                            {
                                mainWindow_.MQTTPUB4Qos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB4Qos.SelectedIndex = 0;
                            }
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTPUBTP_arr[3].resv.Equals("1"))
                            {
                                mainWindow_.MQTTPUB4Reserve.SelectedIndex = 1;
                            }
                            else
                            {
                                mainWindow_.MQTTPUB4Reserve.SelectedIndex = 0;
                            }
                        }
                        catch (Exception) { }
                    }));

                    // The will settings come from the single MQTTWILL object rather than an array.
                    // Its switch, topic, content, QoS and reserve selection are written in one
                    // try, so a null MQTTWILL skips all of them silently.
                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                    {
                        try
                        {
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTWILL.enable.Equals("ON"))
                            {
                                mainWindow_.MQTTWILLSwitch.IsChecked = true;
                            }
                            else
                            {
                                mainWindow_.MQTTWILLSwitch.IsChecked = false;
                            }
                            // The will topic and message content are copied as plain text with no
                            // null-to-empty conversion.
                            mainWindow_.MQTTWILLTheme.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTWILL.theme;
                            mainWindow_.MQTTWILLContent.Text = UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTWILL.content;
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTWILL.qos.Equals("1"))
                            {
                                mainWindow_.MQTTWILLQos.SelectedIndex = 1;
                            }
                            else if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTWILL.qos.Equals("2"))
                            {
                                mainWindow_.MQTTWILLQos.SelectedIndex = 2;
                            }
                            else
                            {
                                mainWindow_.MQTTWILLQos.SelectedIndex = 0;
                            }
                            // Here the reserve flag is named isResv, but it maps the same way as
                            // the publish entries' resv: "1" gives index 1, otherwise 0.
                            if (UtilParam.devEntity.channelEntityArr[channel_index].mqttEntity.MQTTWILL.isResv.Equals("1"))
                            {
                                mainWindow_.MQTTWILLReserve.SelectedIndex = 1;
                            }
                            else
                            {
                                mainWindow_.MQTTWILLReserve.SelectedIndex = 0;
                            }
                        }
                        catch (Exception) { }
                    }));
                    // The mode selector is set last, because its TCP case reads HttpConType, which
                    // was set earlier in this method. A disabled channel, meaning anything but
                    // exactly "ON", always selects mode 0.
                    if (UtilParam.devEntity.channelEntityArr[channel_index].enable.Equals("ON"))
                    {
                        // An enabled channel with con_type "NONE" skips the switch entirely, so
                        // channel_mode_sel keeps whatever it showed before this call rather than
                        // being reset.
                        if (!UtilParam.devEntity.channelEntityArr[channel_index].con_type.Equals("NONE"))
                        {
                            switch (UtilParam.devEntity.channelEntityArr[channel_index].con_type)
                            {
                                // A TCP channel splits into two modes according to the transport
                                // shown in HttpConType. The selected index there was set from
                                // tcpEntity.type earlier in this method, unless that type was
                                // unrecognised.
                                case "TCP":
                                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                                    {
                                        try
                                        {
                                            // This reads the control back instead of
                                            // tcpEntity.type. It only reflects this channel
                                            // because the earlier synchronous Invoke has already
                                            // applied selectTypeIndex. For example, type "UDP"
                                            // gives HttpConType 1, so the mode becomes 2; type
                                            // "TCP" gives 0, so the mode becomes 1. An
                                            // unrecognised type uses whatever HttpConType held
                                            // before.
                                            if (mainWindow_.HttpConType.SelectedIndex == 1)
                                            {
                                                mainWindow_.channel_mode_sel.SelectedIndex = 2;
                                            }
                                            else
                                            {
                                                mainWindow_.channel_mode_sel.SelectedIndex = 1;
                                            }
                                        }
                                        catch (Exception) { }
                                    }));

                                    break;
                                // MQTT channels select mode 3 regardless of any TCP setting.
                                case "MQTT":
                                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                                    {
                                        try
                                        {
                                            mainWindow_.channel_mode_sel.SelectedIndex = 3;
                                        }
                                        catch (Exception) { }
                                    }));

                                    break;
                                // HTTP channels select mode 4.
                                case "HTTP":
                                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                                    {
                                        try
                                        {
                                            mainWindow_.channel_mode_sel.SelectedIndex = 4;
                                        }
                                        catch (Exception) { }
                                    }));

                                    break;
                                // WebSocket channels select mode 5.
                                case "WEBSOCKET":
                                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                                    {
                                        try
                                        {
                                            mainWindow_.channel_mode_sel.SelectedIndex = 5;
                                        }
                                        catch (Exception) { }
                                    }));

                                    break;
                                // Any other con_type selects mode 0, the same as a disabled
                                // channel. Unlike "NONE", an unknown value does reset the
                                // selector.
                                default:
                                    mainWindow_.Dispatcher.Invoke(new Action(delegate
                                    {
                                        try
                                        {
                                            mainWindow_.channel_mode_sel.SelectedIndex = 0;
                                        }
                                        catch (Exception) { }
                                    }));
                                    break;

                            }
                        }
                    }
                    else
                    {
                        // A channel whose enable is not exactly "ON" shows mode 0; a null enable
                        // would throw at the Equals above instead and reach the outer catch.
                        mainWindow_.Dispatcher.Invoke(new Action(delegate
                        {
                            try
                            {
                                mainWindow_.channel_mode_sel.SelectedIndex = 0;
                            }
                            catch (Exception) { }
                        }));
                    }

                }

                // Runs whether or not the guard passed, but only when nothing threw before it.
                // Because every Invoke above is synchronous, all form updates are already applied
                // when setConStatus starts.
                setConStatus();
            }
            catch (Exception)
            {
                // Only a fixed message is written to the console; the exception type and details
                // are not recorded, and the form keeps whatever partial update it received.
                Console.WriteLine("exception");
            }
        }
    }
}
