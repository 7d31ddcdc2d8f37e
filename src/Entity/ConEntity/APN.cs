using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// APN接入点
    /// </summary>
    [Serializable]
    class APN
    {
        /// <summary>
        /// APN使能
        /// </summary>
        public string enable;
        /// <summary>
        /// 接入点字符
        /// </summary>
        public string accessPoint;
        /// <summary>
        /// 接入账户
        /// </summary>
        public string username;
        /// <summary>
        /// 接入密码
        /// </summary>
        public string pwd;
        /// <summary>
        /// 接入类型
        /// </summary>
        public string type;
        /// <summary>
        /// 接入网络属性
        /// </summary>
        public string IsPrivateNetwork;

        /// <summary>
        /// 初始化
        /// </summary>
        public APN()
        {
            // Every field starts empty rather than null, so a new APN serializes with all fields
            // present. The password is held as plain text in this object.
            this.enable = "";
            this.accessPoint = "";
            this.username = "";
            this.pwd = "";
            this.type = "";
            this.IsPrivateNetwork = "";
        }


    }
}
