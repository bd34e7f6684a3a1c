// Stand-in for the game's server (the real one is not rebuilt): the files it serves over HTTP on loopback.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// From &lt;folder&gt; (data/server): /version.txt (version.txt with "{host}" replaced by this server's
/// host:port), /res.zip (res.zip if present, else a zip of the res/ folder, empty without one) and
/// /update.apk.
/// </summary>
public class Http
{
    public int Port { get; private set; }
    private HttpListener listener;

    /// <summary>
    /// Serves on 127.0.0.1 (port 0: a free port, then in Port).
    /// </summary>
    public void Start(int port, string folder)
    {
        Port = port == 0 ? GameServer.FreePort() : port;
        string host = "127.0.0.1:" + Port;
        byte[] version = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(folder, "version.txt")).Replace("{host}", host));
        byte[] zip = File.Exists(Path.Combine(folder, "res.zip")) ? File.ReadAllBytes(Path.Combine(folder, "res.zip")) : Zip(Path.Combine(folder, "res"));
        listener = new HttpListener();
        listener.Prefixes.Add("http://" + host + "/");
        listener.Start();
        HttpListener serving = listener;
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await serving.GetContextAsync(); }
                catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath;
                string apk = Path.Combine(folder, "update.apk");
                byte[] body = path == "/version.txt" ? version : path == "/res.zip" ? zip : path == "/update.apk" && File.Exists(apk) ? File.ReadAllBytes(apk) : null;
                context.Response.StatusCode = body == null ? 404 : 200;
                try { context.Response.OutputStream.Write(body ?? Array.Empty<byte>()); }
                catch (Exception) { }
                context.Response.Close();
            }
        });
    }

    public void Stop()
    {
        listener?.Close();
    }

    private static byte[] Zip(string folder)
    {
        MemoryStream stream = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
        {
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) zip.CreateEntryFromFile(file, Path.GetRelativePath(folder, file).Replace('\\', '/'));
            }
        }
        return stream.ToArray();
    }
}
