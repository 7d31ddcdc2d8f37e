// Stands in for the 4G DTU modem on the serial port, answering as shared/dtu-protocol.md
// describes: transparent and AT modes, AT+KEY? / AT+KEY=..., the 53-byte identity frame and
// the firmware upgrade. Its starting values come from a data file (dtu-device.txt).
// A command is what arrives before the line goes quiet for a few milliseconds, since the
// program waits for each reply and some commands carry multi-line text.
using System.IO.Ports;
using System.Text;

class DtuDevice
{
    // Keys kept once per channel (A to E), for the channel last named by AT+CHANNELx? or =.
    static readonly HashSet<string> ChannelKeys = new()
    {
        "TCP", "TCPBK", "HTPTP", "HTPHD", "HTPSV", "HTPPK", "HTPTIM", "HTPBKSV",
        "MQTTSVR", "MQTTUSER", "MQTTPSW", "MQTTCID", "MQTTWILL", "MQTTSUBTP", "MQTTPUBTP",
        "SSLEN", "SSLCRT", "SSLAUTH", "WEBSOCKET", "REGEN", "REGTP", "REGDT", "REGSND",
        "HEARTEN", "HEARTTP", "HEARTDT", "HEARTTM", "HEARTSORT", "MQTTBKSV", "MQTTCFG",
    };
    static readonly byte[] IdentityRequest = { 0x68, 0x4A, 0x52, 0x00, 0x00, 0x45, 0x2E };
    const string Ok = "\r\nOK\r\n";

    readonly SerialPort port;
    readonly Dictionary<string, string> factory;
    Dictionary<string, string> saved, current;
    string mode = "work"; // work (transparent), plus (after +++), at, upgrade
    string channel = "A";

    public DtuDevice(string portName, string dataFile)
    {
        factory = Load(dataFile);
        saved = new(factory);
        current = new(factory);
        port = new SerialPort(portName, 115200);
    }

    public void Run()
    {
        port.Open();
        Console.WriteLine($"DTU device on {port.PortName}, SN {current["SN"]}, in transparent mode");
        byte[] buffer = new byte[4096];
        var command = new MemoryStream();
        while (true)
        {
            // Wait without limit for a first byte; after it, a quiet line ends the command.
            // Firmware pages may come with short gaps, so the upgrade waits longer.
            port.ReadTimeout = command.Length == 0 ? SerialPort.InfiniteTimeout : mode == "upgrade" ? 500 : 5;
            try
            {
                command.Write(buffer, 0, port.Read(buffer, 0, buffer.Length));
            }
            catch (TimeoutException)
            {
                Handle(command.ToArray());
                command.SetLength(0);
            }
        }
    }

    void Handle(byte[] data)
    {
        if (mode == "upgrade")
        {
            Console.WriteLine($"< firmware, {data.Length} bytes");
            Send("success\r\n");
            // Restarts with the new firmware, then reports it.
            Thread.Sleep(500);
            mode = "work";
            Send("upgrade success\r\n");
            return;
        }
        if (data.AsSpan().SequenceEqual(IdentityRequest))
        {
            Console.WriteLine("< identity request");
            byte[] frame = new byte[53];
            IdentityRequest.AsSpan(0, 3).CopyTo(frame);
            Encoding.ASCII.GetBytes(current["SN"]).AsSpan().CopyTo(frame.AsSpan(3, 32));
            Encoding.ASCII.GetBytes(current["MODEL"]).AsSpan().CopyTo(frame.AsSpan(35, 16));
            port.Write(frame, 0, frame.Length);
            return;
        }
        string cmd = Encoding.UTF8.GetString(data).Trim('\r', '\n');
        if (cmd == "")
        {
            return;
        }
        Console.WriteLine("< " + cmd.ReplaceLineEndings("\\n"));
        if (cmd == "begin")
        {
            mode = "upgrade";
            Send("begin\r\n");
        }
        else if (mode != "at")
        {
            if (cmd == "+++")
            {
                mode = "plus";
                Send("a");
            }
            else if (mode == "plus" && cmd == "a")
            {
                mode = "at";
                Send("+ok");
            }
            else
            {
                mode = "work";
                Console.WriteLine("  (data in transparent mode, not answered)");
            }
        }
        else if (cmd == "+++")
        {
            Send("OK\r\n");
        }
        else
        {
            Send(cmd + "\r\n" + Answer(cmd));
            if (cmd == "AT+Z")
            {
                // The restarted device announces itself (production mode starts its test on it).
                Thread.Sleep(500);
                Send("open com success\r\n");
            }
        }
    }

    string Answer(string cmd)
    {
        switch (cmd)
        {
            case "AT":
            case "AT+INTOOTA":
            case "AT+UART_CONFIG":
                return Ok;
            case "AT+ENTM":
                mode = "work";
                return Ok;
            case "AT+S":
                saved = new(current);
                return Ok;
            case "AT+Z":
                current = new(saved);
                mode = "work";
                return Ok;
            case "AT+CLEAR":
                current = new(factory);
                saved = new(factory);
                return Ok;
        }
        if (!cmd.StartsWith("AT+"))
        {
            return "\r\nCMD ERROR\r\n";
        }
        string body = cmd.Substring(3);
        int eq = body.IndexOf('=');
        string key = (eq < 0 ? body : body.Substring(0, eq)).TrimEnd('?');
        if (key.Length == 8 && key.StartsWith("CHANNEL") && key[7] >= 'A' && key[7] <= 'E')
        {
            channel = key.Substring(7);
        }
        string name = ChannelKeys.Contains(key) ? channel + "." + key : key;
        if (!current.TryGetValue(name, out string value))
        {
            return "\r\nCMD ERROR\r\n";
        }
        if (eq < 0)
        {
            return "\r\n+" + key + ":" + value + "\r\n" + Ok;
        }
        string written = body.Substring(eq + 1);
        if (value.StartsWith("\r\n"))
        {
            // A list key (value starting with an empty line) keeps one line per item number:
            // AT+KEY=n,... replaces item n.
            string id = written.Split(',')[0];
            var items = value.Split("\r\n").Skip(1).Where(line => line.Split(',')[0] != id).Append(written);
            written = "\r\n" + string.Join("\r\n", items.OrderBy(line => int.TryParse(line.Split(',')[0], out int n) ? n : 0));
        }
        current[name] = written;
        return Ok;
    }

    void Send(string text)
    {
        Console.WriteLine("> " + text.ReplaceLineEndings("\\n"));
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        port.Write(bytes, 0, bytes.Length);
    }

    // Lines KEY=value; a line starting with | continues the value above on a new line; # starts
    // a comment. A channel key applies to every channel, unless given as B.KEY=value.
    static Dictionary<string, string> Load(string path)
    {
        var values = new Dictionary<string, string>();
        string last = null;
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.StartsWith('|'))
            {
                values[last] += "\r\n" + line.Substring(1);
            }
            else if (line.Trim() != "" && !line.StartsWith('#'))
            {
                int eq = line.IndexOf('=');
                last = line.Substring(0, eq);
                values[last] = line.Substring(eq + 1);
            }
        }
        foreach (string key in values.Keys.Where(ChannelKeys.Contains).ToList())
        {
            foreach (char c in "ABCDE")
            {
                values.TryAdd(c + "." + key, values[key]);
            }
            values.Remove(key);
        }
        return values;
    }
}
