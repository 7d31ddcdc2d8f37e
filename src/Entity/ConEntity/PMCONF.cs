using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// 电源管理
    /// </summary>
    [Serializable]
    class PMCONF
    {

       /// <summary>
       /// 电源管理工作模式
       /// </summary>
        public string PMMODE;

        /// <summary>
        /// 不同工作模式下的唤醒时间
        /// </summary>
        public string PMWAKETIM;

        /// <summary>
        /// 不同工作模式下的睡眠时间
        /// </summary>
        public string PMSLEEPTIM;

        /// <summary>
        /// 定时休眠
        /// </summary>
        public string PMAUTOSLEEP;

        /// <summary>
        /// 电平唤醒
        /// </summary>
        public string PINWAKEUP;

        /// <summary>
        /// 数据唤醒
        /// </summary>
        public string UARTWAKEUP;

        /// <summary>
        /// 定时唤醒
        /// </summary>
        public string PMHEARTBEAT;

        /// <summary>
        /// This field has no description; it is initialized with the others and serialized like
        /// them.
        /// </summary>
        public string PMPOWEROUT;

        /// <summary>
        /// 初始化
        /// </summary>
        public PMCONF()
        {
            // The eight fields all start empty, so a newly made PMCONF has no mode and no times
            // set.
            this.PMMODE = "";
            this.PMWAKETIM = "";
            this.PMSLEEPTIM = "";
            this.PMAUTOSLEEP = "";
            this.PINWAKEUP = "";
            this.UARTWAKEUP = "";
            this.PMHEARTBEAT = "";
            this.PMPOWEROUT = "";
        }

    }
}
