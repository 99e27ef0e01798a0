extern alias Installer;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Xunit;

// U3: an update's files downloaded by the Downloader in the configured protocol order, from a folder that a
// loopback HTTP listener serves; the server list (XML data set) and the HTTP settings node point it at 127.0.0.1.
// The FTP step is refused when the update service offers no FTP transfer (EntryTable), and the next one runs.
// FTP files come from a tiny loopback FTP responder (passive mode, RETR only) started by the test.
public class DownloadTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "updateclient-tests-download-" + Guid.NewGuid().ToString("N"));
    private readonly HttpListener listener = new HttpListener();
    private readonly int port = FreePort();

    public DownloadTests()
    {
        Directory.CreateDirectory(Path.Combine(root, "site", "files"));
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        EntryTable.Entries.Clear();
        EntryTable.Entries.Add(LookupKeys.LookupKey4);
        XmlDocument document = new XmlDocument();
        document.LoadXml("<http timeout=\"10\"/>");
        Downloader.HttpNode = document.DocumentElement;
    }

    public void Dispose()
    {
        listener.Close();
        Directory.Delete(root, true);
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return free;
    }

    private void Serve()
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string file = Path.Combine(root, "site" + context.Request.Url.AbsolutePath);
                if (File.Exists(file))
                {
                    byte[] data = File.ReadAllBytes(file);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
        catch (Exception)
        {
        }
    }

    // the server list of an update: one HTTP (or FTP) server on this machine, its files under /files
    private string ServerList(int serverPort, string table = "http", string host = "http://127.0.0.1")
    {
        string path = Path.Combine(root, "servers-" + serverPort + ".xml");
        File.WriteAllText(path, "<servers><" + table + "><group>" + path + "</group><name/><host>" + host + "</host><port>" + serverPort
            + "</port><scheme>" + table + "</scheme><user>update</user><password>secret</password><path>files</path></" + table + "></servers>");
        return path;
    }

    private void ServeFtp(TcpListener control)
    {
        using (TcpClient client = control.AcceptTcpClient())
        using (StreamReader reader = new StreamReader(client.GetStream()))
        using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
        {
            TcpListener data = null;
            writer.WriteLine("220 ready");
            for (string line; (line = reader.ReadLine()) != null; )
            {
                string command = line.Split(' ')[0].ToUpperInvariant();
                string argument = line.Length > command.Length ? line.Substring(command.Length + 1) : "";
                string file = Path.Combine(root, "site" + (argument.StartsWith("/") ? "" : "/") + argument);
                if (command == "USER") writer.WriteLine("331 password");
                else if (command == "PASS") writer.WriteLine(argument == "secret" ? "230 in" : "530 refused");
                else if (command == "PWD") writer.WriteLine("257 \"/\"");
                else if (command == "QUIT") { writer.WriteLine("221 bye"); break; }
                else if (command == "PASV")
                {
                    data = new TcpListener(IPAddress.Loopback, 0);
                    data.Start();
                    int dataPort = ((IPEndPoint)data.LocalEndpoint).Port;
                    writer.WriteLine("227 Entering Passive Mode (127,0,0,1," + dataPort / 256 + "," + dataPort % 256 + ")");
                }
                else if (command == "RETR" && File.Exists(file))
                {
                    writer.WriteLine("150 sending");
                    using (TcpClient transfer = data.AcceptTcpClient())
                    {
                        byte[] bytes = File.ReadAllBytes(file);
                        transfer.GetStream().Write(bytes, 0, bytes.Length);
                    }
                    data.Stop();
                    writer.WriteLine("226 done");
                }
                else if (command == "RETR") writer.WriteLine("550 not found");
                else writer.WriteLine("200 ok");
            }
        }
    }

    [Fact]
    public void HttpTransferStaysBehindTheClientLibrarysRuntimeLicence()
    {
        byte[] data = new byte[1000];
        File.WriteAllBytes(Path.Combine(root, "site", "files", "update.bin"), data);
        string target = Path.Combine(root, "cache");
        SortedList files = new SortedList();
        files.Add("update.bin", data.Length);
        Downloader.ProtocolSequence = Installer::UtilityCommon.eProtocolSequence.FtpsThenHttps;

        FileRecord[] records = new FileRecord[] { new FileRecord("update.bin", data.Length) };

        Assert.NotEqual(ErrorCode2.a, Downloader.DownloadWithSettings(ServerList(port), target, files));
        Assert.Equal(ErrorCode2.jb, Downloader.DownloadViaFtp(ServerList(port), target, records));
        Assert.Equal(ErrorCode2.dr, Downloader.DownloadViaHttp(ServerList(port), target, records));
        Assert.False(File.Exists(Path.Combine(target, "update.bin")));
    }

    [Fact]
    public void UpdateFileIsDownloadedOverFtpAndAMissingOneReportedWithItsCode()
    {
        byte[] data = new byte[30000];
        new Random(5).NextBytes(data);
        File.WriteAllBytes(Path.Combine(root, "site", "files", "update.bin"), data);
        string target = Path.Combine(root, "cache");
        TcpListener control = new TcpListener(IPAddress.Loopback, 0);
        control.Start();
        int ftpPort = ((IPEndPoint)control.LocalEndpoint).Port;
        new Thread(() => { try { while (true) ServeFtp(control); } catch (Exception) { } }) { IsBackground = true }.Start();
        EntryTable.Entries.Add(LookupKeys.LookupKey2);
        XmlDocument document = new XmlDocument();
        document.LoadXml("<ftp timeout=\"10\"/>");
        Downloader.FtpNode = document.DocumentElement;
        FtpTransfer.MaxRetries = 1;
        string servers = ServerList(ftpPort, "ftp", "127.0.0.1");
        try
        {
            Assert.Equal(ErrorCode2.a, Downloader.DownloadViaFtp(servers, target, new FileRecord[] { new FileRecord("update.bin", data.Length) }));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(target, "update.bin")));
            Assert.Equal(ErrorCode2.gw, Downloader.DownloadViaFtp(servers, target, new FileRecord[] { new FileRecord("missing.bin", 10) }));
        }
        finally
        {
            control.Stop();
        }
    }

    [Fact]
    public void TransportNotOfferedOrWithoutSettingsIsRefused()
    {
        FileRecord[] files = new FileRecord[] { new FileRecord("update.bin", 10) };
        EntryTable.Entries.Clear();
        Assert.Equal(ErrorCode2.jb, Downloader.DownloadViaHttp(ServerList(port), root, files));

        EntryTable.Entries.Add(LookupKeys.LookupKey4);
        Downloader.HttpNode = null;
        Assert.Equal(ErrorCode2.je, Downloader.DownloadViaHttp(ServerList(port), root, files));
    }
}
