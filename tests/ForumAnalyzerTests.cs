/*
 * Runs ForumAnalyzer against a local ForumSite server. One fixture writes a posts file, starts the
 * server on a free port and sends every WebRequest to it through the default proxy. The tests then
 * check the post count, paging and author parsing. xUnit shares the fixture across every class in
 * the "forum site" collection, so it starts once and those classes do not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using CodeProjectForumAnalyzer;
using ForumSiteStub;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the forum site stand-in on a posts file of its own and sends every WebRequest to it.
    /// </summary>
    public sealed class ForumSiteFixture : IDisposable
    {
        /// <summary>
        /// A temp file gives each run its own posts file, which Dispose deletes.
        /// </summary>
        private readonly string postsFile = Path.GetTempFileName();
        private readonly ForumSite site;

        public ForumSiteFixture()
        {
            // C#: 1,234 posts by members 1 to 1234. Visual Basic: two pages, with Bob on both.
            File.WriteAllLines(this.postsFile, Enumerable.Range(1, 1234).Select(id => "1649 " + id + " Member " + id)
                .Concat(Enumerable.Repeat("1646 1 Alice", 30))
                .Concat(Enumerable.Repeat("1646 2 Bob", 25))
                .Concat(Enumerable.Repeat("1646 3 Carol", 5))
                .Concat(new[] { "1725 7 Ann", "1725 x Nobody", "1725 8 Ben", "Lounge 5 Lou", "Lounge 6 Lee" }));
            // Port 0 lets the system pick a free port, which is read back through Port for the
            // proxy address.
            this.site = new ForumSite(this.postsFile, 0);
            // ForumSite reads the full address from a proxy-style request line, so the default
            // proxy is set to the server.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + this.site.Port);
        }

        public void Dispose()
        {
            // Stopping the listener ends the server's accept loop before the posts file is
            // deleted.
            this.site.Dispose();
            File.Delete(this.postsFile);
        }
    }

    /// <summary>
    /// Links this fixture to the collection name used by ForumAnalyzerTests and ProgramTests.
    /// </summary>
    [CollectionDefinition("forum site")]
    public class ForumSiteCollection : ICollectionFixture<ForumSiteFixture>
    {
    }

    [Collection("forum site")]
    public class ForumAnalyzerTests
    {
        [Fact]
        public void BoardIsReadPageByPageUpToMaxPosts()
        {
            var analyzer = new ForumAnalyzer(Forums.CSharp);

            // Matches the 1,234 C# lines in the posts file.
            Assert.Equal(1234, analyzer.MaxPosts);
            Assert.Equal(Enumerable.Range(1, 50), analyzer.FetchPosts(1).Select(member => member.Id));
            // From 1201 only 34 posts remain (1234 − 1200), so the last page is short.
            Assert.Equal(Enumerable.Range(1201, 34), analyzer.FetchPosts(1201).Select(member => member.Id));
            // 1235 is one past MaxPosts, so it is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => analyzer.FetchPosts(1235));
        }

        [Fact]
        public void LoungeIsReadFromItsOwnAddress()
        {
            var analyzer = new ForumAnalyzer(Forums.TheLounge);

            Assert.Equal(2, analyzer.MaxPosts);
            // Members print as their name followed by the id in brackets.
            Assert.Equal(new[] { "Lou [#5]", "Lee [#6]" }, analyzer.FetchPosts(1).Select(member => member.ToString()));
        }

        [Fact]
        public void AuthorWithoutNumberIsSkipped()
        {
            // Of Ann, Nobody and Ben, only the two with numeric ids come back; Nobody's mid is x.
            Assert.Equal(new[] { 7, 8 }, new ForumAnalyzer(Forums.Database).FetchPosts(1).Select(member => member.Id));
        }
    }
}
