using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    [Serializable]
    class WebSocketEntity
    {
        /// <summary>
        /// 包类型
        /// </summary>
        public string pack_type;
        /// <summary>
        /// 主服务器URL
        /// </summary>
        public string main_server_url;
        /// <summary>
        /// 备用服务器使能
        /// </summary>
        public string backups_server_enable;
        /// <summary>
        /// 备用服务器URL
        /// </summary>
        public string backups_server_url; 

        /// <summary>
        /// 初始化
        /// </summary>
       public WebSocketEntity()
       {
           // Every field starts empty, including backups_server_enable.
           pack_type="";
           main_server_url="";
           backups_server_url="";
           backups_server_enable="";
       }
    }
}
