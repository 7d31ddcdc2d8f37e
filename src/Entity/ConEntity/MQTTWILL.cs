using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// MQTT-WILL遗嘱配置类
    /// </summary>
    [Serializable]
    class MQTTWILL
    {
        /// <summary>
        /// 遗嘱使能
        /// </summary>
        public string enable;
        /// <summary>
        /// 遗嘱主题
        /// </summary>
        public string theme;
        /// <summary>
        /// 遗嘱保证方式
        /// </summary>
        public string qos;
        /// <summary>
        /// 遗嘱保留信息
        /// </summary>
        public string isResv;
        /// <summary>
        /// 遗嘱内容
        /// </summary>
        public string content;
        /// <summary>
        /// 初始化
        /// </summary>
        public MQTTWILL()
        {
            // Every field starts empty; content is held as free text.
            this.enable = "";
            this.theme = "";
            this.qos = "";
            this.isResv = "";
            this.content = "";
        }

    }

}
