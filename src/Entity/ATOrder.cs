using MiniDtu_Pro.Enum;

namespace MiniDtu_Pro.Entity
{
    /// <summary>
    /// AT命令
    /// </summary>
    class ATOrder
    {
        /// <summary>
        /// Plain field holder; no field has a default, so the strings start as null.
        /// </summary>
        public int index;
        public int back_len;
        public string order_str;
        public string info_str;
        public string KeyInstruction;
        public ReadATEnum readATEnum;
    }
}
