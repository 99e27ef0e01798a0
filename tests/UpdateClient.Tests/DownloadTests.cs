extern alias Installer;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

// U3: an update's files downloaded by the Downloader in the configured protocol order, from a folder that a
// loopback HTTP listener serves; the server list (XML data set) points it at 127.0.0.1. A transfer is refused when
// the update service does not offer it (EntryTable: the offered kinds would come with the sign-in, which is refused).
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

    // the server list's table and column names and the transfer kinds are hidden texts that read as the placeholder:
    // FTP and HTTP are one kind, offered together, and their server is not found in the list
    [Fact]
    public void TransferStopsAtTheServerListWhoseNamesAreHiddenTexts()
    {
        byte[] data = new byte[1000];
        File.WriteAllBytes(Path.Combine(root, "site", "files", "update.bin"), data);
        string target = Path.Combine(root, "cache");
        SortedList files = new SortedList();
        files.Add("update.bin", data.Length);
        Downloader.ProtocolSequence = Installer::UtilityCommon.eProtocolSequence.FtpsThenHttps;

        FileRecord[] records = new FileRecord[] { new FileRecord("update.bin", data.Length) };

        Assert.NotEqual(ErrorCode2.a, Downloader.DownloadWithSettings(ServerList(port), target, files));
        Assert.Equal(ErrorCode2.jd, Downloader.DownloadViaFtp(ServerList(port), target, records));
        Assert.Equal(ErrorCode2.jd, Downloader.DownloadViaHttp(ServerList(port), target, records));
        Assert.False(File.Exists(Path.Combine(target, "update.bin")));
    }

    // the files go smallest first; a list of over a hundred keeps every one of them
    [Fact]
    public void LongFileListIsOrderedBySizeAndKeepsEveryFile()
    {
        SortedList files = new SortedList();
        for (int i = 0; i <= 100; i++)
        {
            files.Add("f" + i.ToString("000"), new FileRecord("f" + i.ToString("000"), i == 0 ? 1 : 0));
        }
        SortedList ordered = (SortedList)typeof(Downloader).GetMethod("OrderBySize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { files });
        Assert.Equal(101, ordered.Count);
        Assert.Equal("f000", ((FileRecord)ordered.GetByIndex(100)).GetRecordFileName());
    }

    [Fact]
    public void TransportNotOfferedIsRefused()
    {
        FileRecord[] files = new FileRecord[] { new FileRecord("update.bin", 10) };
        EntryTable.Entries.Clear();
        Assert.Equal(ErrorCode2.jb, Downloader.DownloadViaHttp(ServerList(port), root, files));
        Assert.Equal(ErrorCode2.jb, Downloader.DownloadViaFtp(ServerList(port), root, files));
    }
}
