/*
 * Lists the kinds of extra settings panel. Values start at 1 and rise by one, so ContainerShow is
 * 6.
 */
using System;

namespace MiniDtu_Pro.Enum
{
    public enum OtherSetFrmCtrTypeEnum
    {
        //A21的位置精度等 代号locate
        locate = 1,
        //A21的功耗配置 pwrconsumption
        pmconf,
        //A21的云平台配置,主要用于产品密钥（阿里云或腾讯云）
        productSetCloudKey,
        //A21的串口数据缓冲配置
        SerialPortDataBufferSet,
        //MQTTSSL证书校验模式
        MQTTSSLVerificationMode,
        ContainerShow
    }
}
