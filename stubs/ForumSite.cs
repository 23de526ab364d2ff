// Stand-in for the forum site that ForumAnalyzer reads, since these machines have no internet; it
// is not the site. An HTTP proxy on 127.0.0.1 that answers the board and Lounge addresses with pages
// computed from a posts file, one post a line: <board number or Lounge> <member id> <display name>.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace ForumSiteStub
{
    public sealed class ForumSite : IDisposable
    {
        #region Fields
        private readonly ILookup<string, string[]> posts;
        private readonly TcpListener listener;
        #endregion

        #region Constructor
        /// <summary>
        /// Reads the posts file and listens on 127.0.0.1 at port, or at a free port when it is 0.
        /// </summary>
        public ForumSite(string postsFile, int port)
        {
            this.posts = File.ReadLines(postsFile)
                .Where(line => line.Trim().Length > 0)
                .Select(line => line.Split(' ', 3))
                .ToLookup(fields => fields[0]);
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.listener.Start();
            Task.Run(this.Serve);
        }
        #endregion

        #region Public Properties
        public int Port { get { return ((IPEndPoint)this.listener.LocalEndpoint).Port; } }
        #endregion

        #region Public Methods
        public static void Main(string[] args)
        {
            using (var site = new ForumSite(args[0], args.Length > 1 ? int.Parse(args[1]) : 8080))
            {
                Console.WriteLine("Forum site stand-in listening on http://127.0.0.1:{0}/", site.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
        public void Dispose()
        {
            this.listener.Stop();
        }
        #endregion

        #region Private Methods
        private async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await this.listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }

                try
                {
                    using (client)
                    using (var stream = client.GetStream())
                    {
                        // A proxy's request line carries the full address: GET http://host/path?query HTTP/1.1
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        var target = reader.ReadLine().Split(' ')[1];
                        while (!string.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }

                        var page = this.GetPage(new Uri(new Uri("http://localhost/"), target));
                        var body = Encoding.UTF8.GetBytes(page ?? string.Empty);
                        var head = string.Format("HTTP/1.1 {0}\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n",
                            page == null ? "404 Not Found" : "200 OK", body.Length);
                        stream.Write(Encoding.ASCII.GetBytes(head));
                        stream.Write(body);
                    }
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine(exception.Message);
                }
            }
        }
        /// <summary>
        /// Builds the page of posts from fr, at most mpp of them, for a board's or the Lounge's
        /// address; null for any other path.
        /// </summary>
        private string GetPage(Uri address)
        {
            var match = Regex.Match(address.AbsolutePath, @"^/(?:Forums/(\d+)/codeproject\.aspx|Lounge\.aspx)$");
            if (!match.Success)
                return null;

            var board = this.posts[match.Groups[1].Success ? match.Groups[1].Value : "Lounge"].ToList();
            var query = HttpUtility.ParseQueryString(address.Query);
            var from = int.Parse(query["fr"]);
            var perPage = int.Parse(query["mpp"]);
            var shown = board.Skip(from - 1).Take(perPage).ToList();

            // No whitespace between the navbar's cells: the total is read from its third child.
            var html = new StringBuilder("<html><body><table><tr class=\"forum-navbar\"><td></td><td></td><td>");
            html.AppendFormat(CultureInfo.InvariantCulture, "{0} to {1} of {2:N0} ({3} pages)</td></tr>",
                from, from + shown.Count - 1, board.Count, (board.Count + perPage - 1) / perPage);
            foreach (var post in shown)
            {
                html.AppendFormat("<tr><td class=\"Frm_MsgAuthor\"><a href=\"/Members/View.aspx?mid={0}\">{1}</a></td></tr>",
                    post[1], WebUtility.HtmlEncode(post[2]));
            }
            return html.Append("</table></body></html>").ToString();
        }
        #endregion
    }
}
