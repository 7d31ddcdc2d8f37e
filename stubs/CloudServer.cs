// Stands in for the cloud registration server: POST /prod-api/iot/snManager/addSn with
// {"sn","model","key"} registers a device serial number, as MainWindow.Cloud (AddDev_cloud_m) does.
using System.Net;
using System.Text;
using System.Text.Json;

static class CloudServer
{
    public static void Run(int port, string key)
    {
        var known = new HashSet<string>();
        using var listener = new HttpListener();
        // "localhost" rather than 127.0.0.1: on Windows a localhost prefix needs no administrator
        // rights. The program's server setting must then be http://localhost:PORT.
        listener.Prefixes.Add($"http://localhost:{port}/");
        listener.Start();
        Console.WriteLine($"cloud server listening on http://localhost:{port}/, key {key}");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            int status;
            string reply;
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/prod-api/iot/snManager/addSn")
            {
                status = 404;
                reply = "{\"code\":404,\"msg\":\"not found\"}";
            }
            else
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                Console.WriteLine("addSn " + body);
                try
                {
                    JsonElement json = JsonDocument.Parse(body).RootElement;
                    string sn = json.GetProperty("sn").GetString();
                    if (json.GetProperty("key").GetString() != key)
                    {
                        status = 403;
                        reply = "{\"code\":403,\"msg\":\"KEY错误\"}";
                    }
                    else if (known.Add(sn))
                    {
                        status = 200;
                        reply = "{\"code\":200,\"msg\":\"操作成功\"}";
                    }
                    else
                    {
                        status = 200;
                        reply = "{\"code\":500,\"msg\":\"SN已存在,未被使用\"}";
                    }
                }
                catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
                {
                    status = 400;
                    reply = "{\"code\":400,\"msg\":\"bad request\"}";
                }
            }
            Console.WriteLine($"  -> {status} {reply}");
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json;charset=UTF-8";
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }
}
