using System.Net.Sockets;

namespace MiniDtu_Pro.Tool
{
    /// <summary>
    /// Sends label jobs to the label-print service on this machine, one datagram per job.
    /// </summary>
    class UdpUtil
    {
        public static string host = "127.0.0.1";
        public static int port = 9300;
        private static UdpClient client;

        /// <summary>
        /// Opens the sending socket once; later calls keep it.
        /// </summary>
        public static void init()
        {
            if (client == null)
            {
                client = new UdpClient();
            }
        }

        public static void sendData(byte[] data)
        {
            init();
            client.Send(data, data.Length, host, port);
        }
    }
}
