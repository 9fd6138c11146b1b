// Stand-in for the game's update server: serves the files of a folder over HTTP/1.1 on 127.0.0.1.
// Answers proxy-form ("GET http://updates.example/a/b") and origin-form ("GET /a/b") requests; the path is
// mapped into the folder whatever the host name; 404 when the file is missing or the path leaves the folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UpdateServer
{
    public class LocalUpdateServer
    {
        readonly string _root;
        TcpListener _listener;

        public int Port { get; private set; }
        public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

        public LocalUpdateServer(string folder)
        {
            _root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        // the port of the previous Start, or a free one the first time.
        public void Start()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            _listener = listener;
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = await listener.AcceptTcpClientAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    _ = Task.Run(() => Serve(client));
                }
            });
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Stop();
                _listener = null;
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string target = request.Length > 1 ? request[1] : "/";
                Uri uri;
                string path = Uri.TryCreate(target, UriKind.Absolute, out uri) && uri.Scheme.StartsWith("http") ? uri.AbsolutePath : target.Split('?')[0];
                string file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(path).TrimStart('/')));
                byte[] body = file.StartsWith(_root) && File.Exists(file) ? File.ReadAllBytes(file) : null;
                int status = body == null ? 404 : 200;
                UnityEngine.Debug.Log("server: GET " + path + " " + status);
                string head = "HTTP/1.1 " + (body == null ? "404 Not Found" : "200 OK") + "\r\nContent-Length: " + (body == null ? 0 : body.Length) + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                if (body != null) stream.Write(body, 0, body.Length);
                client.Client.Shutdown(SocketShutdown.Send);
            }
        }
    }
}
