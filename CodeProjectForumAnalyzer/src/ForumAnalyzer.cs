/*
 * Collects the authors of forum messages by downloading forum listing pages over HTTP and scraping
 * them with HtmlAgilityPack. Construction fetches the first page, then reads the total message
 * count from its navigation bar into maxPosts, which later calls to FetchPosts check their start
 * offset against. Each page fetch builds a URL from the chosen forum and offset, downloads it with
 * one shared cookie container, and turns every author cell whose link ends in "=number" into a
 * Member.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using HtmlAgilityPack;

namespace CodeProjectForumAnalyzer
{   
    /// <summary>
    /// Identifies a forum member; two values are equal when their Ids match, whatever their display
    /// names.
    /// </summary>
    public struct Member
    {
        #region Properties
        public string DisplayName { get; private set; }
        public int Id { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Chaining to this() assigns the struct's hidden backing fields before the auto-property
        /// setters run.
        /// </summary>
        public Member(int id, string displayName) : this()
        {
            this.Id = id;
            this.DisplayName = displayName;
        }
        #endregion

        #region Public Methods
        public override bool Equals(object obj)
        {
            if (obj is Member) return ((Member)obj).Id == Id;
            return false;
        }
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
        public override string ToString()
        {
            // For example, id 42 and name "Bob" give "Bob [#42]".
            return string.Format("{0} [#{1}]", DisplayName, Id);
        }
        #endregion
    }

    public class ForumAnalyzer
    {
        #region Constants
        /// <summary>
        /// WebRequest.Timeout is in milliseconds, so the default is 15 seconds.
        /// </summary>
        private const int defaultTimeOut = 15000;
        #endregion

        #region Fields
        private readonly int timeOut;
        private readonly Forums forum;
        /// <summary>
        /// Starts at 1 so the constructor's FetchPosts(1) passes the range check before
        /// InitMaxPosts has run.
        /// </summary>
        private int maxPosts = 1;
        /// <summary>
        /// Shared by every request, so cookies set by one response are sent with the later ones.
        /// </summary>
        private CookieContainer cookieContainer = new CookieContainer();
        #endregion

        #region Constructor
        public ForumAnalyzer(Forums forum, int timeOut = defaultTimeOut)
        {
            this.forum = forum;
            this.timeOut = timeOut;

            // Must run while maxPosts is still 1; InitMaxPosts then downloads page 1 again to read
            // the count.
            FetchPosts(1);
            InitMaxPosts();
        }
        #endregion

        #region Public Properties
        public int MaxPosts { get { return this.maxPosts; } }
        #endregion

        #region Private Methods
        /// <summary>
        /// Leaves maxPosts unchanged if the navigation bar or its third child is missing, or the
        /// "of" or "(" markers are absent.
        /// </summary>
        private void InitMaxPosts()
        {
            var page = GetHttpPage(GetFetchUrl(1), this.timeOut);

            var htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(page);

            var navbarNodes = htmlDocument.DocumentNode.SelectNodes("//tr[@class='forum-navbar']");
            if (navbarNodes == null) return;

            var titleNode = navbarNodes.FirstOrDefault();
            if (titleNode == null) return;

            if (titleNode.ChildNodes.Count <= 2) return;
            var thirdChild = titleNode.ChildNodes[2];

            var value = thirdChild.InnerText;
            var start = value.IndexOf("of");
            if (start == -1) return;

            var end = value.IndexOf('(', start);
            if (end == -1) return;

            if (end - start - 2 <= 0) return;

            // For text like "1 to 50 of 1,234 (x)", this takes " 1,234 ", which parses with
            // thousands separators to 1234.
            var maxValue = value.Substring(start + 2, end - start - 2);

            // If parsing fails, int.TryParse sets maxPosts to 0, after which FetchPosts throws for
            // any start above 0.
            int.TryParse(maxValue.Trim(), NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxPosts);
        }
        /// <summary>
        /// Reads the integer after the last '=', so "...?id=123" gives 123; false when there is no
        /// '=', it ends the string, or the tail is not an integer.
        /// </summary>
        private bool TryParse(string input, out int id)
        {
            var returnValue = false;
            id = -1;

            var index = input.LastIndexOf('=');
            if (index != -1 && index != input.Length - 1)
            {
                returnValue = int.TryParse(input.Substring(index + 1), out id);
            }

            return returnValue;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns an empty collection when no author cells exist, skips cells without a linked
        /// first child or a numeric id, and keeps duplicate members.
        /// </summary>
        public ICollection<Member> FetchPosts(int from)
        {
            if (from > maxPosts)
                throw new ArgumentOutOfRangeException("from");

            var page = GetHttpPage(GetFetchUrl(from), this.timeOut);

            var htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(page);

            var memberNodes = htmlDocument.DocumentNode.SelectNodes("//td[@class='Frm_MsgAuthor']");

            var members = new Collection<Member>();
            if (memberNodes == null)
                return members;

            foreach (var authorNode in memberNodes)
            {
                if (authorNode.ChildNodes.Count <= 0)
                    continue;

                var childNode = authorNode.ChildNodes[0];

                if (!childNode.Attributes.Contains("href"))
                    continue;

                int id;
                if (!TryParse(childNode.Attributes["href"].Value, out id))
                    continue;

                members.Add(new Member(id, childNode.InnerText));
            }
            return members;
        }
        #endregion

        #region Private Methods
        private string GetFetchUrl(int from)
        {
            // The Lounge has its own path; any other forum puts its enum value in the path, so
            // CSharp from 51 gives ".../Forums/1649/codeproject.aspx?fr=51&mpp=50&df=10000".
            return this.forum == Forums.TheLounge ?
                string.Format("http://www.codeproject.com/Lounge.aspx?fr={0}&mpp=50&df=10000", from) :
                string.Format("http://www.codeproject.com/Forums/{0}/codeproject.aspx?fr={1}&mpp=50&df=10000", (int)this.forum, from);
        }
        private String GetHttpPage(string url, int timeout)
        {
            var request = WebRequest.Create(new Uri(url, UriKind.Absolute));
            request.Timeout = timeout;

            // The cast succeeds only for HTTP or HTTPS URIs, which GetFetchUrl always produces.
            var webRequest = (HttpWebRequest)request;
            webRequest.CookieContainer = this.cookieContainer;

            using (var response = request.GetResponse())
            {
                using (var stream = response.GetResponseStream())
                {
                    using (var sr = new StreamReader(stream))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }
        #endregion
    }
}
