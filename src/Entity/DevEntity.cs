using MiniDtu_Pro.Entity.ConEntity;
using System;

namespace MiniDtu_Pro.Entity
{
    /// <summary>
    /// 设备实体类
    /// </summary>
    [Serializable]
    class DevEntity
    {
        public Uart uart;
        public APN aPN;
        public Poll poll;
        public Locate locate;
        public PMCONF pMCONF;
        public SerialPortDataBuffer serialPortDataBuffer;
        /// <summary>
        /// 通道A-E
        /// </summary>
        public ChannelEntity[] channelEntityArr;
        public string sdpEnable;
        public string netATEnable;
        public string uartATEnable;
        public string simUseMode;
        public string rstim;

        /// <summary>
        /// 初始化
        /// </summary>
        public DevEntity()
        {
            // Every nested settings object and all channel entries are created here, so a new
            // instance has no null members.
            uart = new Uart();
            aPN = new APN();
            poll = new Poll();
            locate = new Locate();
            pMCONF = new PMCONF();
            serialPortDataBuffer = new SerialPortDataBuffer();
            // The length is fixed at five, indexes 0 to 4, and the loop below fills every slot.
            channelEntityArr = new ChannelEntity[5];
            for (int i = 0; i < channelEntityArr.Length; i++)
            {
                channelEntityArr[i] = new ChannelEntity();
            }
            // The string settings start empty rather than null.
            sdpEnable = "";
            netATEnable = "";
            uartATEnable = "";
            simUseMode = "";
            rstim = "";
        }
    }
}
