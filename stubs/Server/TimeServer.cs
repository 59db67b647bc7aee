// Stand-in for the public time server that TimeMag asks (it can't be reached here): a small HTTP
// server on this machine whose /api/server/_stm answers {"server_time":<ms>} from this machine's clock.
// GAME_HOSTS points the host that TimeMag names at it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class TimeServer
    {
        static HttpListener listener;

        // The clock it answers from; tests may move it to stand for time away.
        public static Func<DateTimeOffset> Clock = () => DateTimeOffset.UtcNow;

        // Starts the server on a free loopback port once, and returns its address (host:port).
        public static string Start()
        {
            if (listener != null) return Address;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Address = "127.0.0.1:" + port;
            Task.Run(Serve);
            return Address;
        }

        public static string Address { get; private set; }

        static async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                byte[] body;
                if (ctx.Request.Url.AbsolutePath == "/api/server/_stm")
                {
                    body = Encoding.UTF8.GetBytes("{\"server_time\":" + Clock().ToUnixTimeMilliseconds() + "}");
                    ctx.Response.ContentType = "application/json";
                }
                else
                {
                    ctx.Response.StatusCode = 404;
                    body = new byte[0];
                }
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }
    }
}
