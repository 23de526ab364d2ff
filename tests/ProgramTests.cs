/*
 * Runs the analyzer's Main through the assembly entry point with console output captured. It
 * checks three cases: the board list printed with no argument, the ranking for one board across
 * pages, and exit code 1 for an unknown label. It joins the "forum site" collection so that
 * ForumSiteFixture's proxy setting is in place.
 */
using System;
using System.IO;
using CodeProjectForumAnalyzer;
using Xunit;

namespace Tests
{
    [Collection("forum site")]
    public class ProgramTests
    {
        [Fact]
        public void NoArgumentListsBoardsByLabel()
        {
            var output = Run(out var exitCode);

            Assert.Equal(0, exitCode);
            Assert.Contains("C#", output);
            Assert.Contains("Silverlight / WPF", output);
        }

        [Fact]
        public void BoardLabelRanksMembersOverPages()
        {
            var output = Run(out var exitCode, "Visual Basic");

            Assert.Equal(0, exitCode);
            // Bob's 25 posts fall 20 on the first 50-post page and 5 on the second, yet grouping
            // adds them into one count.
            Assert.Equal(new[] { "Visual Basic: 60 posts", "30 Alice [#1]", "25 Bob [#2]", "5 Carol [#3]" }, output);
        }

        [Fact]
        public void UnknownLabelExitsWithOne()
        {
            var output = Run(out var exitCode, "No Such Board");

            Assert.Equal(1, exitCode);
            Assert.Contains("The Lounge", output);
        }

        private static string[] Run(out int exitCode, params string[] args)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Main is private, so it is reached by reflection; its int result is the exit
                // code.
                exitCode = (int)typeof(ForumAnalyzer).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restoring in finally gives later tests the real console even if Main throws.
                Console.SetOut(console);
            }
            // Empty entries are dropped, so the array holds only printed lines.
            return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
