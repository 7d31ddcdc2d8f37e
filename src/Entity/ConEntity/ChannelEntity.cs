using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// 通道实体类
    /// </summary>
   [Serializable]
    class ChannelEntity
    {
        /// <summary>
        /// tcp服务器配置类
        /// </summary>
        public TcpEntity tcpEntity;

        /// <summary>
        /// http服务器配置类
        /// </summary>
        public HttpEntity httpEntity;

        /// <summary>
        /// mqtt服务器配置类
        /// </summary>
        public MqttEntity mqttEntity;
        /// <summary>
        /// websocket服务器配置类
        /// </summary>
        public WebSocketEntity webSocketEntity;
        /// <summary>
        /// 注册包模板
        /// </summary>
        public RegisterPackEntity registerPackEntity;
        /// <summary>
        /// 心跳包模板
        /// </summary>
        public JumpPackEntity jumpPackEntity;

        /// <summary>
        /// 网络使能
        /// </summary>
        public string enable="";
        /// <summary>
        /// 服务器类型
        /// </summary>
        public string con_type="";

        /// <summary>
        /// 数据流属性
        /// </summary>
        public string send_info_enable="";

        /// <summary>
        /// 初始化
        /// </summary>
        public ChannelEntity()
        {
            // Each sub-entity is created up front, so a new channel never has a null server
            // section, whatever con_type selects.
            tcpEntity = new TcpEntity();
            httpEntity = new HttpEntity();
            mqttEntity = new MqttEntity();
            webSocketEntity = new WebSocketEntity();
            registerPackEntity = new RegisterPackEntity();
            jumpPackEntity = new JumpPackEntity();
        }
    }

   /// <summary>
   /// Every setting is a string, so port numbers and flags are not checked here; checking and
   /// parsing are up to the code that reads them.
   /// </summary>
   [Serializable]
   class HttpEntity
   {
       /// <summary>
       /// 方法
       /// </summary>
       public string method;
       /// <summary>
       /// URL
       /// </summary>
       public string URL;
       /// <summary>
       /// HEAD
       /// </summary>
       public string head;
       /// <summary>
       /// 服务器IP
       /// </summary>
       public string serverIp;
       /// <summary>
       /// 服务器端口
       /// </summary>
       public string port;
       /// <summary>
       /// 是否携带设备名
       /// </summary>
       public string pk;
       /// <summary>
       /// 是否携带数据包时间戳
       /// </summary>
       public string tim;

        /// <summary>
        /// 备用服务器使能
        /// </summary>
        public string backUpEnable;
        /// <summary>
        /// 备用服务器IP
        /// </summary>
        public string backUpServerIp;

        /// <summary>
        /// 备用服务器端口
        /// </summary>
        public string backUpPort;

       /// <summary>
       /// 初始化
       /// </summary>
       public HttpEntity()
       {
           // All fields start empty, so the backup server fields exist even when backUpEnable is
           // not set.
           this.method = "";
           this.URL = "";
           this.head = "";
           this.serverIp = "";
           this.port = "";
           this.pk = "";
           this.tim = "";
           this.backUpEnable = "";
           this.backUpServerIp = "";
           this.backUpPort = "";
       }
   }


   /// <summary>
   /// 跳转配置实体类
   /// </summary>
   [Serializable]
   class JumpPackEntity
   {
       /// <summary>
       /// 跳转包使能
       /// </summary>
       public string enable="";
       /// <summary>
       /// 发送方式
       /// </summary>
       public string sendType = "";
       /// <summary>
       /// 跳转包数据
       /// </summary>
       public string data="";
       /// <summary>
       /// 跳转包间隔
       /// </summary>
       public string interval="";

       /// <summary>
       /// 跳转包帧类型
       /// </summary>
       public string data_type="";

       /// <summary>
       /// 跳转包类型(文本或者十六进制)
       /// </summary>
       public string isHex;

       /// <summary>
       /// 初始化
       /// </summary>
       public JumpPackEntity()
       {
           // The field initializers above already set these to empty; repeating it here only
           // matters for isHex, which has no initializer.
           this.enable = "";
           this.sendType = "";
           this.data = "";
           this.interval = "";
           this.data_type = "";
           this.isHex = "";
       }

   }

   /// <summary>
   /// 注册包配置类
   /// </summary>
   [Serializable]
   class RegisterPackEntity
   {

       /// <summary>
       /// 注册包类型
       /// </summary>
       public string enable = "";
       /// <summary>
       /// 注册包内容类型
       /// </summary>
       public string contentType="";

       /// <summary>
       /// 自定义
       /// </summary>
       public string custInfo="";

       /// <summary>
       /// 注册包帧类型
       /// </summary>
       public string sendType="";
       
       /// <summary>
       /// 是否是十六进制
       /// </summary>
       public string isHex;

       /// <summary>
       /// 初始化
       /// </summary>
       public RegisterPackEntity()
       {
           // As above, only isHex lacks a field initializer, so this line is what keeps it from
           // being null.
           this.enable = "";
           this.contentType = "";
           this.custInfo = "";
           this.sendType = "";
           this.isHex = "";
       }
   }
}
