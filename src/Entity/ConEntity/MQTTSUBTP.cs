using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// MQTT-SUB订阅配置类
    /// </summary>
    [Serializable]
    class MQTTSUBTP
    {
        /// <summary>
        /// MQTT-SUBTP使能
        /// </summary>
        public string enable;

        /// <summary>
        /// 订阅主题
        /// </summary>
        public string theme;
        /// <summary>
        /// 订阅保证方式
        /// </summary>
        public string qos;

        /// <summary>
        /// 初始化
        /// </summary>
        public MQTTSUBTP()
        {
            // Every field starts empty, so a subscribe entry with no settings still serializes
            // every field.
            this.enable = "";
            this.theme = "";
            this.qos = "";
        }
    }
}
