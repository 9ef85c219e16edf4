// Stand-in for the game's update server that CheckGameVersion posts to (a game's server, not here):
// a tiny HTTP server on 127.0.0.1 that answers "1" when the posted version is older than the latest
// one it was started with, else "0". The request reaches it through a proxy setting
// (http_proxy=http://127.0.0.1:PORT); the URL in the code stays as it is.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class UpdateServer : IDisposable
{
    private readonly TcpListener listener;
    private readonly float latest;

    public UpdateServer(float latestVersion, int port = 0)
    {
        latest = latestVersion;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        _ = Serve();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    private async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Answer(client);
        }
    }

    private async Task Answer(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            int length = 0;
            string line;
            while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    length = int.Parse(line.Substring(15).Trim());
            var body = new char[length];
            for (int read = 0; read < length;) read += await reader.ReadAsync(body, read, length - read);
            string version = "";
            foreach (string field in new string(body).Split('&'))
                if (field.StartsWith("version=")) version = WebUtility.UrlDecode(field.Substring(8));
            bool older = float.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out float posted) && posted < latest;
            string answer = older ? "1" : "0";
            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 1\r\nConnection: close\r\n\r\n" + answer);
            await stream.WriteAsync(reply, 0, reply.Length);
        }
    }

    public void Dispose() => listener.Stop();
}
