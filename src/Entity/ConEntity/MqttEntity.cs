using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// MQTT服务器配置类
    /// </summary>
    [Serializable]
    class MqttEntity
    {
        /// <summary>
        /// Every setting is held as text and starts as an empty string rather than null, including
        /// the port, keep-alive and the enable flags.
        /// </summary>
        public string MQTTSVRIP = "";
        public string MQTTSVRPORT = "";
        public string MQTTUSER = "";
        public string MQTTPSW = "";
        public string MQTTCID = "";
        public string MqttKeepLive = "";
        public string MqttClearSession = "";
        public string MQTTSSLEN = "";
        public string MQTTSSLCRTVerificationMode = "";
        public string MQTTSSLCRTCACert = "";
        public string MQTTSSLCRTClientCert = "";
        public string MQTTSSLCRTSecretKey = "";
        public string MQTTSSLCRTPassword = "";
        public string MqttBackupEnable = "";
        public string MqttBackUpServerIp = "";
        public string MqttBackUpPort = "";
        public MQTTWILL MQTTWILL = new MQTTWILL();
        /// <summary>
        /// Always four subscribe and four publish entries; the constructor fills all eight slots,
        /// so indexes 0 to 3 never meet null.
        /// </summary>
        public MQTTSUBTP[] MQTTSUBTP_arr = new MQTTSUBTP[4];
        public MQTTPUBTP[] MQTTPUBTP_arr = new MQTTPUBTP[4];

        /// <summary>
        /// 初始化
        /// </summary>
        public MqttEntity()
        {
            for (int i = 0; i < 4; i++)
            {
                MQTTSUBTP_arr[i] = new MQTTSUBTP();
                MQTTPUBTP_arr[i] = new MQTTPUBTP();
            }
        }
    }
}
