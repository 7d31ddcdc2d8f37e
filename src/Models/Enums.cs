namespace MiniDtu_Pro.Models
{
    /// <summary>
    /// 工作状态(UtilParam.workStatus)
    /// </summary>
    public enum WorkStatus
    {
        Busy = 1
    }

    /// <summary>
    /// 连接状态(UtilParam.conStatus)
    /// </summary>
    public enum ConnectStatus
    {
        Open = 1
    }

    /// <summary>
    /// WriteATOrderList 中的位置
    /// </summary>
    public enum ATSetCmdIndex
    {
        OverSet = 0,
        Reset = 1,
        Default = 2,
        Save = 3,
        QueryPar = 4,
        QueryLink = 5
    }

    /// <summary>
    /// ReadATOrderList 中的位置
    /// </summary>
    public enum ATSelectCmdIndex
    {
        GetIMEI = 3,
        GetCSQ = 4
    }
}
