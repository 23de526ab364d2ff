using System;
using System.Collections.Generic;
using System.Linq;
using WpfEnumExtensions;

namespace CodeProjectForumAnalyzer
{
    /// <summary>
    /// The start: with no argument it lists the boards by their labels; with a board's label it
    /// reads that board page by page and ranks its members by number of posts.
    /// </summary>
    internal static class Program
    {
        #region Constants
        private const int postsPerPage = 50;
        #endregion

        #region Private Methods
        private static int Main(string[] args)
        {
            var boards = Enum.GetValues<Forums>().Select(forum => ExtendedEnum<Forums>.GetValue(forum)).ToList();
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: CodeProjectForumAnalyzer <board label> [posts]");
                ListBoards(boards);
                return 0;
            }

            var board = boards.FirstOrDefault(b => b.ToString() == args[0]);
            if (board == null)
            {
                Console.WriteLine("No board is labelled \"{0}\".", args[0]);
                ListBoards(boards);
                return 1;
            }

            var analyzer = new ForumAnalyzer(board);
            Console.WriteLine("{0}: {1} posts", board, analyzer.MaxPosts);

            // Never past MaxPosts, since FetchPosts refuses a position above it.
            var posts = args.Length > 1 ? Math.Min(int.Parse(args[1]), analyzer.MaxPosts) : analyzer.MaxPosts;
            var members = new List<Member>();
            for (var from = 1; from <= posts; from += postsPerPage)
            {
                members.AddRange(analyzer.FetchPosts(from));
            }

            // Grouping uses Member's own equality, so members are counted by id.
            foreach (var group in members.Take(posts).GroupBy(member => member).OrderByDescending(group => group.Count()))
            {
                Console.WriteLine("{0} {1}", group.Count(), group.Key);
            }
            return 0;
        }
        private static void ListBoards(IEnumerable<ExtendedEnum<Forums>> boards)
        {
            foreach (var board in boards)
            {
                Console.WriteLine(board);
            }
        }
        #endregion
    }
}
