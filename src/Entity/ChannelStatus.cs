namespace MiniDtu_Pro.Entity
{
    /// <summary>
    /// 通道状态
    /// </summary>
   public class ChannelStatus
    {
        /// <summary>
        /// 通道A
        /// </summary>
        public string channelAStatus;
        /// <summary>
        /// 通道B
        /// </summary>
        public string channelBStatus;
        /// <summary>
        /// 通道C
        /// </summary>
        public string channelCStatus;
        /// <summary>
        /// 通道D
        /// </summary>
        public string channelDStatus;
        /// <summary>
        /// 通道E
        /// </summary>
        public string channelEStatus;

        /// <summary>
        /// 初始化
        /// </summary>
       public ChannelStatus()
       {
           // Every status starts as an empty string, not null, so callers can compare or
           // concatenate without null checks before the first status arrives.
           this.channelAStatus ="";
           this.channelBStatus = "";
           this.channelCStatus = "";
           this.channelDStatus = "";
           this.channelEStatus = "";
       }
    }
}
