using System;

namespace MiniDtu_Pro.Enum
{
    //子窗口枚举（可扩展到设置里面又有子窗口）
    public enum ChildWindowIndex
    {
        //遗愿
        MQTT_WILL = 0,
        //订阅
        MQTT_SUB,
        //发布
        MQTT_PUB,
        //IPSecVPN
        VPN
    }
}
