// Starts one of the stand-ins that let the program run without its real surroundings:
//   device <serial port> [data file]  the DTU modem on a serial port (DtuDevice.cs)
//   cloud <http port> <key>           the cloud registration server (CloudServer.cs)
//   printer [udp port]                the label-print service (LabelPrinter.cs)

Console.OutputEncoding = System.Text.Encoding.UTF8;

switch (args.Length > 0 ? args[0] : "")
{
    case "device" when args.Length >= 2:
        new DtuDevice(args[1], args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "dtu-device.txt")).Run();
        break;
    case "cloud" when args.Length >= 3:
        CloudServer.Run(int.Parse(args[1]), args[2]);
        break;
    case "printer":
        LabelPrinter.Run(args.Length > 1 ? int.Parse(args[1]) : 9300);
        break;
    default:
        Console.WriteLine("usage: device <serial port> [data file] | cloud <http port> <key> | printer [udp port]");
        return 1;
}
return 0;
