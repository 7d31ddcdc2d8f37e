/*
 * Describes the poller configuration as a serializable object tree. Poll owns one PollSmart, one
 * PollCrc and one PollCustomJson, plus an array of PollChild entries, one per polled data point.
 * Every setting is kept as a string, and the constructors set each one to empty text except
 * PRECISE_NUM, which starts as "0". The PollChild array is sized from UtilParam.pollChildsQty when
 * each Poll is built, so changing that static only affects Polls created afterwards.
 */
using MiniDtu_Pro.Common;
using System;

namespace MiniDtu_Pro.Entity.ConEntity
{
    /// <summary>
    /// 轮询器配置
    /// </summary>
    [Serializable]
    public  class Poll
    {
        public string enable;
        public PollSmart pollSmart;//智能轮询配置//
        public PollCrc pollCrc;//smartCrc//
        public PollCustomJson pollCustomJson;//customJosn//      
        /// <summary>
        /// The array slots start as null. With the default pollChildsQty of 120 there are 120
        /// entries, indexed 0 to 119, and each must be assigned before its properties are read.
        /// </summary>
        public PollChild[] pollChild;

        /// <summary>
        /// 一次操作等待响应时间
        /// </summary>
        public string Timeout;

        /// <summary>
        /// 连续发送数据时，两次发送间隔时间
        /// </summary>       
        public string EachMessageInterval;

        /// <summary>
        /// 轮询一个完整的数据点集合所需时间，经过测试。
        /// </summary>
        public string  FullPollingInterval;

        /// <summary>
        /// 数据格式（0：1-自定义数据报文。2-powerlink云JSON数据。3-加入SMART的固定格式(推荐)。）
        /// </summary>
        public string JsonFormat;

        /// <summary>
        /// 上传TTU的报文，多少时间打一包有效数据。
        /// </summary>
        public string UploadInterval;

        /// <summary>
        /// 工作模式(0：关闭模式。1：普通模式。2：极速模式。3：批量执行模块，开启智能轮询，IO控制失效)。
        /// </summary>
        public string WKMOD;


        /// <summary>
        /// 自动上传异常告警
        /// </summary>
        public string POLLWARN;

        /// <summary>
        /// 没有告警超限的情况下，配置此参数不为-1则当做异常数据上传
        /// </summary>
        public string POLLERRVALUE;

        /// <summary>
        /// 数据转换后的小数有效长度
        /// </summary>
        public string PRECISE_NUM;


        public Poll()
        {
            this.enable = "";
            this.WKMOD = "";
            this.POLLWARN = "";
            this.POLLERRVALUE = "";
            this.pollSmart = new PollSmart();
            this.pollSmart = new PollSmart();
            this.pollCustomJson = new PollCustomJson();
            this.pollCrc = new PollCrc();
            this.EachMessageInterval = "";
            this.Timeout = "";
            this.FullPollingInterval = "";
            this.UploadInterval = "";
            this.JsonFormat = "";
            // This is the only field given a non-empty default, so a fresh Poll reports zero
            // decimal places rather than empty text.
            this.PRECISE_NUM = "0";
            this.pollChild = new PollChild[UtilParam.pollChildsQty];
        }

    }

    /// <summary>
    /// Holds the three adaptive-polling settings as text. The constructor sets each one to empty,
    /// so an unset PollSmart carries blank values rather than nulls.
    /// </summary>
    [Serializable]
    public  class PollSmart
    {
        /// <summary>
        /// 智能轮询时间策略使能
        /// </summary>
        public string AutoOptPollingEnabled;

        /// <summary>
        /// 智能轮询，发包后，收包等待最短时间(以达到最短时间收到包提早退出等待机制)
        /// </summary>
        public string MinInterval;

        /// <summary>
        /// 智能轮询，发包后，收包等待最大时间(没要收到包的情况下，到达此时间强制退出等待)
        /// </summary>
        public string MaxInterval;
  
        public PollSmart()
        {
            this.AutoOptPollingEnabled = "";
            this.MinInterval = "";
            this.MaxInterval = "";
        }
    }

    /// <summary>
    /// One polled data point, exposed through auto-properties rather than public fields so that WPF
    /// data binding can read it, for example through UtilParam.pollChildrenCur. It has no
    /// constructor, so every property starts as null. The other configuration classes here start
    /// with empty strings instead.
    /// </summary>
    [Serializable]
    public class PollChild
    {
        public String Id { get; set; }//轮询集合里子成员Id
        public String Enable { get; set; }
        public String Key { get; set; }//数据特征符
        public String SlaveAddr { get; set; }
        public String Code { get; set; }
        public String RegisterAddress { get; set; }
        public String VariableType { get; set; }
        public String Formula_k { get; set; }
        public String Formula_b { get; set; }
        public String ReplacementKey { get; set; }
        public String ReplacementVal { get; set; }
        public String KeyValueTemplate { get; set; }
        public String Warm_Min { get; set; }
        public String Warm_Max { get; set; }
    }

    /// <summary>
    /// CRC settings for the fixed SMART frame, kept as text. The constructor sets all five to
    /// empty, so an unconfigured PollCrc holds no polynomial or initial value.
    /// </summary>
    [Serializable]
    public class PollCrc
    { 
        /// <summary>
        /// 加入SMART的固定格式的自定义多项式参数
        /// </summary>
        public string Polynomial;
        /// <summary>
        /// 加入SMART的固定格式的自定义初始值
        /// </summary>
        public string InitialValue;
        /// <summary>
        /// 加入SMART的固定格式的自定义异或值
        /// </summary>
        public string FinalXorValue;
        /// <summary>
        /// 加入SMART的固定格式的自定义是否数据反转
        /// </summary>
        public string IsCrcInputReversed;
        /// <summary>
        /// 加入SMART的固定格式的自定义是否结果反转
        /// </summary>
        public string IsCrcOutputReversed;

        public PollCrc()
        {
            this.Polynomial = "";
            this.InitialValue = "";
            this.FinalXorValue = "";
            this.IsCrcInputReversed = "";
            this.IsCrcOutputReversed = "";
        }
    }

    /// <summary>
    /// Wraps the single upload template string; a new instance holds empty text.
    /// </summary>
    [Serializable]
    public class PollCustomJson
    {
        /// <summary>
        /// 数据上传模板
        /// </summary>
        public string UploadReferenceFormat;

        public PollCustomJson()
        {
            this.UploadReferenceFormat = "";
        }

    }

}
