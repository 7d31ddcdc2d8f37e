using MiniDtu_Pro.Service;

namespace MiniDtu_Pro.Entity
{
    /// <summary>
    /// 实时定位信息(AT+LOCA?)
    /// </summary>
    class RealTimeLocationInformationEntity
    {
        /// <summary>
        /// 纬度
        /// </summary>
        public string lat = "";
        /// <summary>
        /// 经度
        /// </summary>
        public string lon = "";
        /// <summary>
        /// 定位方式
        /// </summary>
        public string support_location_type = "";

        /// <summary>
        /// 在主界面显示定位信息(UI线程)
        /// </summary>
        public void refreshUI()
        {
            MainService.mainWindow_.gps.Text = support_location_type + " " + lon + "," + lat;
        }
    }
}
