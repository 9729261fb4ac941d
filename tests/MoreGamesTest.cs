/*
 * Checks the more-games panel against a local HTTP server reached through http_proxy. Server
 * serves a two-game list with a given version for any path not ending in .png and a 2x2 PNG for
 * pictures, and records every requested path. The tests compare the stored "MoreVersion" with the
 * server's: a changed version is saved and its pictures cached under the data path, an unchanged
 * one fetches only the list, and a failed download keeps the stored version. Open loads the "more"
 * scene, and Panel finds children of the panel.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoreGamesTest : GameTest
{
    /// <summary>Serves the more-games list (games a and b) and their pictures on 127.0.0.1, reached through http_proxy.</summary>
    sealed class Server : IDisposable
    {
        /// <summary>
        /// Port 0 makes the system choose a free port, which is then written into http_proxy.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly ConcurrentQueue<string> paths = new ConcurrentQueue<string>();

        public Server(string version)
        {
            listener.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            // Each game's DownLoadPath is the store id, for example "com.b", which the store test
            // expects in the opened URL.
            var list = Encoding.UTF8.GetBytes("[" + string.Join(",", new[] { "a", "b" }.Select(id =>
                "{\"mainID\":\"" + id + "\",\"ChineseInfo\":\"\",\"EnglishInfo\":\"" + id + "\",\"DownLoadPath\":\"com." + id + "\",\"Version\":\"" + version + "\"}")) + "]");
            var png = new Texture2D(2, 2).EncodeToPNG();
            Task.Run(async () =>
            {
                while (true)
                {
                    using var client = await listener.AcceptTcpClientAsync();
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    // Through a proxy the request line carries an absolute URL, so parsing it as a
                    // Uri gives the path alone.
                    var path = new Uri(reader.ReadLine().Split(' ')[1]).AbsolutePath;
                    // The headers are read up to the blank line before replying, so the client has
                    // sent its full request.
                    while (reader.ReadLine() != "") { }
                    paths.Enqueue(path);
                    var body = path.EndsWith(".png") ? png : list;
                    // Connection close and disposing the client after each reply end every
                    // request, so one client is handled at a time.
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                    stream.Write(body);
                }
            });
        }

        public void Dispose() => listener.Stop();
    }

    static void Open()
    {
        LoadScene("more");
        Host.Run(0.1f);
    }

    static Transform Panel(string path) => Find<Transform>("moreGames").Find(path);

    [Fact]
    public void ChangedVersionIsCachedAndPanelShowsItRotatesAndOpensStore()
    {
        PlayerPrefs.SetString("MoreVersion", "1");
        using var server = new Server("2");
        Open();
        // Before the download the panel shows the 3 bundled games.
        Assert.Equal(3, Panel("more/Rect/Content_h").childCount);
        Assert.True(Host.RunUntil(() => moreInfo.instance.isFinishUpdate, 10));
        Assert.Equal("2", PlayerPrefs.GetString("MoreVersion"));
        // The new version is stored only once the update is finished, and the pictures of both
        // kinds for game b sit under the test's data folder.
        Assert.True(File.Exists(Path.Combine(dataPath, "MoreImage", "logo", "b.png")));
        Assert.True(File.Exists(Path.Combine(dataPath, "MoreImage", "bg", "b.png")));
        Open();
        var cells = Panel("more/Rect/Content_h");
        Assert.Equal(new[] { "a", "b" }, cells.Cast<Transform>().Select(t => t.name));
        Host.Run(3.1f);
        var icon = Panel("btn_more").GetComponent<Image>().sprite;
        Assert.NotNull(icon);
        // After 3.1 s the more button shows game b's picture, having moved on from the first game.
        Assert.Same(cells.Find("b/bg_icon").GetComponent<Image>().sprite, icon);
        Host.Click("moreGames/btn_more");
        Host.Click(cells.Find("b/btn_more").gameObject);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.b", Application.lastOpenedURL);
    }

    [Fact]
    public void UnchangedVersionDownloadsNoPictures()
    {
        PlayerPrefs.SetString("MoreVersion", "2");
        using var server = new Server("2");
        Open();
        Assert.True(Host.RunUntil(() => moreInfo.instance.isFinishUpdate, 10));
        // With the same version only the list is requested, and nothing is written to
        // more_googleplay.txt.
        Assert.Equal(new[] { "/MoreGame/test2.php" }, server.paths);
        Assert.False(File.Exists(Path.Combine(dataPath, "more_googleplay.txt")));
    }

    [Fact]
    public void FailedListDownloadKeepsVersionAndBundledList()
    {
        PlayerPrefs.SetString("MoreVersion", "1");
        // Nothing listens on port 1, so the list request fails with a refused connection.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
        Open();
        Assert.True(Host.RunUntil(() => Logged("refused"), 10));
        Host.Run(0.1f);
        Assert.False(Logged("Exception:"));
        Assert.False(moreInfo.instance.isFinishUpdate);
        // After the failure no exception is logged, the update is not finished and the stored
        // version stays at 1.
        Assert.Equal("1", PlayerPrefs.GetString("MoreVersion"));
    }

    [Fact]
    public void PortraitChinesePanelListsBundledGamesVertically()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "ChineseSimplified");
        // A portrait screen makes the panel use its vertical content, to which the ScrollRect is
        // pointed.
        Host.SetScreen(1080, 1920);
        using var server = new Server("1");
        Open();
        var cells = Panel("more/Rect/Content_v");
        Assert.Equal(3, cells.childCount);
        Assert.Same(cells, Panel("more/Rect").GetComponent<ScrollRect>().content);
        Assert.Equal("和小动物一起学数数", cells.Find("game1/txt_info").GetComponent<Text>().text);
        Assert.Equal("下载", cells.Find("game1/bg_download/txt_download").GetComponent<Text>().text);
    }
}
