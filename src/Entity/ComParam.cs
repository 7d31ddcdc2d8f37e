/*
 * ComParam lists the choices offered for serial settings: baud rates, parity, stop bits and data
 * bits. The two baud arrays hold the same sixteen values in the same order, so an index means the
 * same rate in both; index 10 is 115200 and index 13 is 256000.
 */
namespace MiniDtu_Pro.Entity
{
    class ComParam
    {
        /* 波特率参数 */
        public int[] baudRates = { 600,
                                   1200,2400,4800,9600,14400,19200,38400,56000,57600,
                                   115200,128000,230400,256000,460800,921600
        };

        /// <summary>
        /// 波特率设置参数
        /// </summary>
        public  int[] baudRates_set = { 600,
                                       1200,2400,4800,9600,14400,19200,38400,56000,57600,
                                       115200,128000,230400,256000,460800,921600                              
        };

        /// <summary>
        /// 校验位参数
        /// </summary>
        public string[] parityStrs = {"NONE","ODD","EVEN" };

        /// <summary>
        /// 停止位
        /// </summary>
        public string[] stopBitStrs = {"1","1.5","2" };

        /// <summary>
        /// 数据位
        /// </summary>
        public string[] dataBitStrs = { "7", "8", "9" };
        /// <summary>
        /// Single-entry list that offers only eight data bits.
        /// </summary>
        public string[] dataBitSStrs = { "8" };

    }

    /// <summary>
    /// Redeclares stopBitStrs and dataBitStrs with the same names, which hides the base fields
    /// rather than replacing them. A reference typed as ComParamDev reads the arrays declared here,
    /// so dataBitStrs holds only "7" and "8". The same object read through a ComParam reference
    /// returns the base arrays instead.
    /// </summary>
    class ComParamDev: ComParam
    {
        /// <summary>
        /// 停止位
        /// </summary>
        public string[] stopBitStrs = { "1", "1.5", "2" };

        /// <summary>
        /// 数据位
        /// </summary>
        public string[] dataBitStrs = { "7", "8" };

    }
}
