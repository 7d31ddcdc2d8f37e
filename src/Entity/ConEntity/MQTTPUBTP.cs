using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// MQTT-PUB配置类
    /// </summary>
    [Serializable]
    class MQTTPUBTP
    {

        /// <summary>
        /// MQTT-PUBTP使能
        /// </summary>
        public string enable;
        /// <summary>
        /// 发布主题
        /// </summary>
        public string theme;
        /// <summary>
        /// 发布保证方式
        /// </summary>
        public string qos;
        /// <summary>
        /// 保留消息
        /// </summary>
        public string resv;
        /// <summary>
        /// 初始化
        /// </summary>
        public MQTTPUBTP()
        {
            // Every field starts empty, so a publish entry with no settings still serializes every
            // field.
            this.enable = "";
            this.theme = "";
            this.qos = "";
            this.resv = "";
        }
    }
}
