using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
   /// <summary>
   /// type and backUptype take the codes 0 to 6 listed below, stored as text. Nothing in this class
   /// checks them.
   /// </summary>
   [Serializable]
   class TcpEntity
   {
       /// <summary>
       /// TCP类型(
       /// 0-TCP Clinet长连接
       /// 1-TCP ClinetMQTT长连接
       /// 2-TCP ClinetMQTTWSS长连接
       /// 3-TCP Clinet短连接
       /// 4-TCP ClinetMQTT短连接
       /// 5-TCP ClinetMQTTWSS短连接
       /// 6-TCP Server监听)
       /// </summary>
       public string type;
       /// <summary>
       /// 服务器IP
       /// </summary>
       public string serverIp;
       /// <summary>
       /// port
       /// </summary>
       public string port;

       /// <summary>
       /// TCP是否开启心跳
       /// </summary>
       public string KLEnable;
       /// <summary>
       /// TCP心跳包间隔时间
       /// </summary>
       public string KLIdleTimeInSeconds;
       /// <summary>
       /// TCP心跳包发送出厂
       /// </summary>
       public string KLSendInterval;
       /// <summary>
       /// TCP心跳最大尝试次数
       /// </summary>
       public string KLSendCount;
       /// <summary>
       /// 备用通道使能
       /// </summary>
       public string backUpEnable;
       /// <summary>
       /// 备用通道TCP类型(
       /// 0-TCP Clinet长连接
       /// 1-TCP ClinetMQTT长连接
       /// 2-TCP ClinetMQTTWSS长连接
       /// 3-TCP Clinet短连接
       /// 4-TCP ClinetMQTT短连接
       /// 5-TCP ClinetMQTTWSS短连接
       /// 6-TCP Server监听
       /// )
       /// </summary>
       public string backUptype;
       /// <summary>
       /// 备用服务器IP
       /// </summary>
       public string backUpserverIp;
       /// <summary>
       /// 备用端口
       /// </summary>
       public string backUpport;

       /// <summary>
       /// 初始化
       /// </summary>
       public TcpEntity()
       {
           // All fields start empty, so the keep-alive and backup settings exist even when they
           // are turned off.
           this.type="";
           this.serverIp="";
           this.port="";
           this.KLEnable="";
           this.KLIdleTimeInSeconds="";
           this.KLSendInterval="";
           this.KLSendCount="";
           this.backUpEnable="";
           this.backUptype="";
           this.backUpserverIp="";
           this.backUpport="";
       }
   }
}
