using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// GPS定位信息
    /// </summary>
    [Serializable]
    class Locate
    {

        /// <summary>
        /// 位置上传使能
        /// </summary>
        public string Enable;

        /// <summary>
        /// 语音定位上传
        /// </summary>
        public string UploadTarget;
        /// <summary>
        /// 定位上传间隔
        /// </summary>
        public string UploadInterval;
        /// <summary>
        /// 定位间隔
        /// </summary>
        public string LocationInterval;
        /// <summary>
        /// 初始化
        /// </summary>
        public Locate()
        {
            // Intervals are kept as text; their unit and range are not checked here.
            this.Enable = "";
            this.UploadTarget = "";
            this.UploadInterval = "";
            this.LocationInterval = "";
        }
    }

}
