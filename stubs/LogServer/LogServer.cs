// Stand-in for the log collection server that LanriBex's UploadLogger posts to: a small
// working server on a loopback URL. It keeps every JSON record posted to it, answers
// {code, message, localTime} from what it received, prints each record, and lists the
// records it holds as a JSON array on GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LogServer
{
    public class LogCollectionServer
    {
        private readonly HttpListener listener = new HttpListener();

        public readonly List<JObject> Records = new List<JObject>();

        public event Action<JObject> Received;

        /// <summary>Listens on the URL's scheme, host and port (any path).</summary>
        public LogCollectionServer(string url)
        {
            Uri uri = new Uri(url);
            listener.Prefixes.Add(uri.Scheme + "://" + uri.Host + ":" + uri.Port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string answer = context.Request.HttpMethod.Equals("GET", StringComparison.OrdinalIgnoreCase) ? List() : Receive(context.Request);
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string List()
        {
            lock (Records)
            {
                return JsonConvert.SerializeObject(Records);
            }
        }

        private string Receive(HttpListenerRequest request)
        {
            string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            int code;
            string message;
            try
            {
                JObject record = JObject.Parse(text);
                if (record["level"] == null || record["message"] == null)
                {
                    throw new FormatException("a record needs a level and a message");
                }
                int count;
                lock (Records)
                {
                    Records.Add(record);
                    count = Records.Count;
                }
                Received?.Invoke(record);
                code = 200;
                message = string.Format("record {0} ({1}) kept", count, record["level"]);
            }
            catch (Exception e)
            {
                code = 400;
                message = "record refused: " + e.Message;
            }
            return JsonConvert.SerializeObject(new { code, message, localTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") });
        }

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            LogCollectionServer server = new LogCollectionServer(url);
            server.Received += record => Console.WriteLine(record.ToString(Formatting.None));
            server.Start();
            Console.WriteLine("Log collection server stand-in listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
