/*
 * Checks that UdpUtil.sendData delivers a label job as one whole datagram. A receiving UdpClient
 * is bound first on a free loopback port, and UdpUtil's static port is pointed at it before
 * sending.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using MiniDtu_Pro.Tool;
using Xunit;

namespace MiniDtu_Pro.Tests
{
    public class UdpUtilTests
    {
        [Fact]
        public void SendData_DeliversWholeDatagramToItsPort()
        {
            byte[] job = Encoding.UTF8.GetBytes("{\"Type\":\"DTU\",\"ProductName\":\"DTU-4G\",\"Imei\":\"861234567890123\",\"Id\":\"\",\"SN\":\"SN0861234567890123\",\"Mac\":\"\",\"IsNeutral\":0,\"PrintType\":1,\"Bakup\":\"\"}");
            using (UdpClient printer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Without a timeout, a lost datagram would block Receive forever instead of
                // failing.
                printer.Client.ReceiveTimeout = 10000;
                UdpUtil.port = ((IPEndPoint)printer.Client.LocalEndPoint).Port;

                // Calling init twice shows that a repeated call still leaves sending working.
                UdpUtil.init();
                UdpUtil.init();
                UdpUtil.sendData(job);

                IPEndPoint from = null;
                // Receive returns exactly one datagram, so equality proves the job was not split.
                Assert.Equal(job, printer.Receive(ref from));
            }
        }
    }
}
