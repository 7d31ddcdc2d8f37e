// Stands in for the label-print service: the program's UdpUtil sends each label job as one UDP
// datagram to 127.0.0.1 (port 9300 unless changed there), and this prints every job it receives.
using System.Net;
using System.Net.Sockets;
using System.Text;

static class LabelPrinter
{
    public static void Run(int port)
    {
        using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        Console.WriteLine($"label printer listening on udp 127.0.0.1:{port}");
        while (true)
        {
            IPEndPoint from = null;
            byte[] job = udp.Receive(ref from);
            Console.WriteLine($"label job ({job.Length} bytes): {Encoding.UTF8.GetString(job)}");
        }
    }
}
