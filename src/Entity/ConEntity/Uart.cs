using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// 串口配置参数
    /// </summary>
    [Serializable]
    class Uart
    {
        /// <summary>
        /// 串口定制参数
        /// </summary>
        public string customParam;
        /// <summary>
        /// 波特率
        /// </summary>
        public string baud;
        /// <summary>
        /// 数据位
        /// </summary>
        public string databit;
        /// <summary>
        /// 停止位
        /// </summary>
        public string stopbit;
        /// <summary>
        /// 校验位
        /// </summary>
        public string parity;
        /// <summary>
        /// 发送超时间
        /// </summary>
        public string uartft;

        /// <summary>
        /// 发送长度
        /// </summary>
        public string uartfl;

       /// <summary>
       /// 初始化
       /// </summary>
       public Uart()
       {
           // Every field starts empty; the values are not checked against ComParam's lists.
           this.customParam = "";
           this.uartft = "";
           this.uartfl = "";
           this.baud = "";
           this.databit = "";
           this.stopbit = "";
           this.parity = "";
       }
    }
}
