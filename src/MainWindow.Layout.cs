/*
 * Wires the window's controls to their event handlers, builds a TextBox style that routes typing
 * and text changes to shared handlers, and declares the corner-rounding values used with the
 * Windows Desktop Window Manager. The handler methods it refers to live in other parts of the
 * partial MainWindow class; this part only connects them.
 */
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
        /// Each call adds a further subscription with +=, so calling it a second time makes every
        /// listed handler run twice per event.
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
            btn_reflash_com.MouseLeftButtonDown += btn_reflash;
            btn_con.Click += BtnCon;
            // These Preview events tunnel down before the element's own bubbling mouse-down
            // handling, so these handlers still run even when the control itself marks the
            // mouse-down as handled.
            gps.PreviewMouseLeftButtonDown += Gps_PreviewMouseLeftButtonDown;
            dev_iccid.PreviewMouseLeftButtonDown += Dev_iccid_PreviewMouseLeftButtonDown;
            dev_imei.PreviewMouseLeftButtonDown += Dev_imei_MouseLeftButtonDown;
            dev_sn.PreviewMouseLeftButtonDown += Dev_sn_PreviewMouseLeftButtonDown;
            rb_channel_a.Click += Rb_channel_a_Click;
            rb_channel_b.Click += Rb_channel_b_Click;
            rb_channel_c.Click += Rb_channel_c_Click;
            rb_channel_d.Click += Rb_channel_d_Click;
            rb_channel_e.Click += Rb_channel_e_Click;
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

        /// <summary>
        /// Any TextBox given this style sends its input through two shared handlers.
        /// PreviewTextInput fires before the typed text is inserted, so TextBox_PreviewTextInput
        /// can reject characters, and TextChanged fires after the content changes.
        /// </summary>
        private Style CreateTextBoxInputStyle()
        {
            Style style = new Style(typeof(TextBox));
            style.Setters.Add(new EventSetter(UIElement.PreviewTextInputEvent, new TextCompositionEventHandler(TextBox_PreviewTextInput)));
            style.Setters.Add(new EventSetter(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(TextBox_TextChanged)));
            return style;
        }

        /// <summary>
        /// The numeric values match the Windows DWM corner preference constants passed to
        /// DwmSetWindowAttribute, so they must stay unchanged when cast to an integer.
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
