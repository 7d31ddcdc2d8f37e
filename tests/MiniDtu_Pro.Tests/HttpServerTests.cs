/*
 * Checks HttpServer.createPost against a one-shot HttpListener on a free loopback port. The tests
 * confirm that it sends a POST with the JSON body to baseUrl joined with the path, and that it
 * returns the reply body whether the status is success or error. They also confirm it gives an
 * empty string when baseUrl is empty. HttpServer.baseUrl is static state shared by all three
 * tests, and each test sets it itself before calling createPost.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MiniDtu_Pro.Service;
using Xunit;

namespace MiniDtu_Pro.Tests
{
    public class HttpServerTests
    {
        const string Path = "/prod-api/iot/snManager/addSn";
        const string Json = "{\"sn\":\"SN0861234567890123\",\"model\":\"DTU-4G\",\"key\":\"k1\"}";

        [Fact]
        public void CreatePost_PostsBodyToUrlAndReturnsReply()
        {
            string reply = Exchange(200, "{\"msg\":\"操作成功\"}", out string method, out string path, out string body);

            Assert.Equal("POST", method);
            Assert.Equal(Path, path);
            Assert.Equal(Json, body);
            Assert.Equal("{\"msg\":\"操作成功\"}", reply);
        }

        [Fact]
        public void CreatePost_ReturnsBodyOfErrorStatus()
        {
            // A 403 status still gives back the body text, so createPost does not throw on an
            // error status and callers must read the message themselves.
            Assert.Equal("KEY错误", Exchange(403, "KEY错误", out _, out _, out _));
        }

        [Fact]
        public void CreatePost_ReturnsEmptyWithNoServerSet()
        {
            // Setting the empty value here keeps the result independent of a baseUrl left behind
            // by another test.
            HttpServer.baseUrl = "";

            Assert.Equal("", HttpServer.createPost(Path, Json));
        }

        // Serves one request on a free loopback port. baseUrl ends in a slash and the path starts
        // with one, so the request only reaches Path if createPost joins them with a single slash.
        static string Exchange(int status, string reply, out string method, out string path, out string body)
        {
            // Binding port 0 lets the system choose a free port; the probe is stopped straight
            // away so that HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                HttpServer.baseUrl = "http://127.0.0.1:" + port + "/";
                // createPost blocks until it has the reply, and this thread has to serve that
                // reply, so the call runs on another task.
                Task<string> post = Task.Run(() => HttpServer.createPost(Path, Json));
                Task<HttpListenerContext> next = listener.GetContextAsync();
                // The 10-second limit makes a request that never arrives fail the test instead of
                // hanging it.
                Assert.True(next.Wait(10000));
                HttpListenerContext context = next.Result;
                method = context.Request.HttpMethod;
                path = context.Request.Url.AbsolutePath;
                body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                // post.Result can only finish after Close above has sent the response.
                return post.Result;
            }
        }
    }
}
