using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// 串口数据打包控制
    /// </summary>
    [Serializable]
    class SerialPortDataBuffer
    {
        /// <summary>
        /// 串口数据缓存区使能标记
        /// </summary>
        public string serialPortDataBufferEnable;
        /// <summary>
        /// 串口数据缓存区大小
        /// </summary>
        public string serialPortDataBufferCount;
        /// <summary>
        /// 串口数据发送间隔
        /// </summary>
        public string serialPortDataBufferSendInterval;

        /// <summary>
        /// 初始化
        /// </summary>
        public SerialPortDataBuffer()
        {
            // The three settings start empty; the size and the interval are stored as text.
            this.serialPortDataBufferEnable = "";
            this.serialPortDataBufferCount = "";
            this.serialPortDataBufferSendInterval ="";
        }
    }
}
